/*
 * Loads rows of dbo.ViewInspecoesMecanizadas into a read-only list of
 * InspecaoMecanizadaViewChildInfo items, optionally filtered, sorted and paged. The static Get
 * overloads pack their arguments into a FilterCriteria. The data portal then runs
 * DataPortal_Fetch, which builds the SQL text from the filter and sort strings and adds one child
 * per row. Two command objects run a COUNT and a single ServicoId lookup over the same view with
 * the same filter text, and the paged fetch uses the count to fill TotalRowCount.
 */
using System;
using System.Data.SqlClient;

using Csla;
using Csla.Data;

namespace SIV.Library.InspecoesMecanizadas
{
    [Serializable]
    public class InspecaoMecanizadaViewListInfo : ReadOnlyListBase<InspecaoMecanizadaViewListInfo, InspecaoMecanizadaViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region Business Methods

        /// <summary>
        /// Total number of rows matching the filter, which exceeds Count when only one page was
        /// loaded. It is exposed through IReportTotalRowCount for paging data sources.
        /// </summary>
        private int _totalRowCount = 0;
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        #endregion

        #region Factory Methods

        private InspecaoMecanizadaViewListInfo()
        { 
            /* require use of factory methods */ 
        }

        public static InspecaoMecanizadaViewListInfo Get()
        {
            return Get(string.Empty, string.Empty);
        }

        public static InspecaoMecanizadaViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        public static InspecaoMecanizadaViewListInfo Get(string filter, string sortOrder)
        {
            // RowStart and RowEnd are 0, which ExecuteFetch treats as an unpaged query returning
            // every matching row.
            return DataPortal.Fetch<InspecaoMecanizadaViewListInfo>(new FilterCriteria(filter, sortOrder, 0, 0, false));
        }

        public static InspecaoMecanizadaViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // A RowStart of 0 is refused, and so is a RowEnd below RowStart. A sort is required
            // because ROW_NUMBER() OVER needs an ORDER BY. Get("", "ServicoId", 11, 20) passes and
            // loads rows 11 to 20.
            if (rowStart == 0)
            {
                throw new Exception("RowStart deve ser maior que 0");
            }
            if (rowEnd < rowStart)
            {
                throw new Exception("RowEnd deve ser maior que RowStart");
            }
            if (sortOrder == string.Empty)
            {
                throw new Exception("SortOrder deve ser informado");
            }

            // Paged fetches always ask for the total count, which costs one more query.
            return DataPortal.Fetch<InspecaoMecanizadaViewListInfo>(new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));
        }

        public SortedBindingList<InspecaoMecanizadaViewChildInfo> GetSortedList()
        {
            // Wraps this list in a sorted view; the list itself keeps its loaded order.
            return new SortedBindingList<InspecaoMecanizadaViewChildInfo>(this);
        }
           
        public static int GetCount()
        {
            return GetCount(string.Empty);
        }

        public static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count; 
        }

        public static int GetServicoId(string filter)
        {
            // Returns the ServicoId from the first row the filter matches, or 0 when no row
            // matches.
            return DataPortal.Execute<GetServicoIdCommand>(new GetServicoIdCommand(filter)).ServicoId;
        }
        #endregion

        #region Data Access

        /// <summary>
        /// Load a InspecaoMecanizadaViewListInfo collection from the database, based on given criteria.
        /// </summary>
        /// <param name="criteria">Fetch criteria.</param>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // ReadOnlyListBase refuses Add while IsReadOnly is true, so the list is unlocked for
            // loading. Change events are silenced so bound controls are not notified once per row,
            // and both settings are restored after the connection closes.
            RaiseListChangedEvents = false;
            IsReadOnly = false;
            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                cn.Open();
                ExecuteFetch(cn, criteria);
            }

            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Loads a InspecaoMecanizadaViewListInfo collection from the database, based on given criteria.
        /// </summary>
        /// <param name="cn">The Connection.</param>
        /// <param name="criteria">Fetch criteria.</param>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string whereCondition = string.Empty;
            // Filter and SortOrder are appended as raw SQL text. Callers pass fragments such as
            // ServicoId='42' or ServicoId DESC without the WHERE or ORDER BY keyword.
            if (criteria.Filter != string.Empty)
            {
                whereCondition = " WHERE " + criteria.Filter;
            }
            string orderCondition = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                orderCondition = " ORDER BY " + criteria.SortOrder;
            }
            string commandText = string.Empty;
            // The filter runs inside the derived table, ROW_NUMBER numbers the rows in the
            // requested order, and the outer WHERE keeps the window. With RowStart 11 and RowEnd
            // 20 the text becomes SELECT TOP 20 ... WHERE Row >= 11 AND Row <= 20, giving up to
            // ten rows.
            if (criteria.RowEnd > 0)
            {
                commandText = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.ViewInspecoesMecanizadas WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", orderCondition, whereCondition, criteria.RowStart, criteria.RowEnd);
            }
            else
            {
                commandText = string.Format("SELECT * FROM dbo.ViewInspecoesMecanizadas WITH (NOLOCK) {0}{1}", whereCondition, orderCondition);
            }
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = commandText;
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // Each row becomes a child through InspecaoMecanizadaViewChildInfo.Get while
                    // the reader is positioned on it.
                    while (dr.Read())
                    {
                        Add(InspecaoMecanizadaViewChildInfo.Get(dr));
                    }
                }
            }

            // A paged load counts the full filtered set with a separate query when asked to. An
            // unpaged load already holds every match, so its own Count is the total.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                {
                    this._totalRowCount = GetCount(criteria.Filter);
                }
            }
            else
            {
                this._totalRowCount = this.Count;
            }
        }

        public InspecaoMecanizadaViewChildInfo FindBy(
            int servicoId)
        {
            // Linear scan that returns the first item whose ServicoId matches. When nothing
            // matches it throws ArgumentException rather than returning null.
            foreach (var item in this)
            {
                if (item.ServicoId.Equals(servicoId))
                {
                    return item;
                }
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }
        #endregion

        /// <summary>
        /// Carries the fetch arguments through the data portal; a RowEnd of 0 selects the unpaged
        /// query.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
            public int RowStart;
            public int RowEnd;
            public bool RetrieveTotalRowCount;

            public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
            {
                this.Filter = filter;
                this.SortOrder = sortOrder;
                this.RowStart = rowStart;
                this.RowEnd = rowEnd;
                this.RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }

        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            private int _count;

            public int Count
            {
                get { return _count; }
            }

            private string _filter = string.Empty;

            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            /// <summary>
            /// Counts with the same filter text as the fetch, so TotalRowCount covers the rows that
            /// paging walks through. COUNT(*) returns an int, and a null result leaves _count at 0.
            /// </summary>
            protected override void DataPortal_Execute()
            {
                using (var cn = new SqlConnection(Database.MELMELINConnection))
                {
                    cn.Open();
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string commandText = "SELECT count(*) FROM dbo.ViewInspecoesMecanizadas WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            commandText += " WHERE " + _filter;
                        }
                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = commandText;
                        object count = cm.ExecuteScalar();
                        if (count != null)
                        {
                            _count = (int)count;
                        }
                    }
                }
            }
        }

        [Serializable()]
        private class GetServicoIdCommand : CommandBase
        {
            private int _servicoId;
            private string _filter;

            #region Propriedades
            public int ServicoId
            {
                get { return _servicoId; }
            }
            #endregion

            #region Construtores
            public GetServicoIdCommand(string filter)
            {
                _filter = filter;
            }
            #endregion

            #region Métodos
            protected override void DataPortal_Execute()
            {
                using (var cn = new SqlConnection(Database.MELMELINConnection))
                {
                    cn.Open();
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string commandText = "SELECT ServicoId FROM dbo.ViewInspecoesMecanizadas WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            commandText += " WHERE " + _filter;
                        }
                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = commandText;
                        // ExecuteScalar returns the first column of the first row. With several
                        // matches, the query has no ORDER BY, so which row comes first is up to
                        // the server. With no match the result is null and _servicoId stays 0.
                        object servicoId = cm.ExecuteScalar();
                        if (servicoId != null)
                        {
                            _servicoId = (int)servicoId;
                        }
                    }
                }
            }
            #endregion
        }

        #region Custom

        public static InspecaoMecanizadaViewListInfo ObterPorServicoId(int servicoId)
        {
            // The number is quoted in the filter; for example, servicoId 42 becomes WHERE
            // ServicoId='42'. The unsorted, unpaged Get then runs, and the returned list may hold
            // zero, one or several items.
            return Get(string.Format("ServicoId='{0}'", servicoId));
        }

        #endregion

    }
}
