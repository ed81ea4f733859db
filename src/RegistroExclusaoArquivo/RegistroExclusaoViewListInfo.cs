/*
 * Loads read-only lists of rows from the ViewRegistroExclusaoArquivo view by building SELECT text
 * from a caller's filter and sort, with optional paging through TOP or ROW_NUMBER. Every Get
 * overload ends in DataPortal_Fetch, which fills the list through
 * RegistroExclusaoViewChildInfo.Get and records TotalRowCount, either from the rows read or from a
 * separate count query when paging. Two small commands return a count or a single Id for a filter
 * without building the list. The Try methods wrap the same calls, catch every exception into a
 * Mensagem and leave the out value null or zero on failure.
 */
using System;
using Csla;
using Csla.Data;
using Otimiza;
using OtimizaCsla;
using System.Data.SqlClient;
using OtimizaCoreSF;

namespace SIV.Library.RegistroExclusaoArquivo
{
    /// <summary>
    /// IReportTotalRowCount is implemented by TotalRowCount, which reports the full match count
    /// even when only one page is loaded.
    /// </summary>
    [Serializable()]
    public class RegistroExclusaoViewListInfo : ReadOnlyListBase<RegistroExclusaoViewListInfo, RegistroExclusaoViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region [ Construtores ]

        private RegistroExclusaoViewListInfo()
        {
            /* Força o uso de fatory methods */
        }

        #endregion
        #region [ Factory Methods ]

        public static RegistroExclusaoViewListInfo Get(string filter)
        {
            return Get(filter, String.Empty);
        }

        public static RegistroExclusaoViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

        /// <summary>
        /// The shorter overloads pass an empty sort and rowStart and rowEnd of 0, which means no
        /// paging. Total-row-count retrieval is always requested.
        /// </summary>
        public static RegistroExclusaoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            return DataPortal.Fetch<RegistroExclusaoViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        /// <summary>
        /// Builds an equality filter on the Id column with FilterParser.Format and returns a list
        /// holding the matching rows.
        /// </summary>
        public static RegistroExclusaoViewListInfo GetById(Guid id)
        {
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        /// <summary>
        /// Returns the Id of one matching row without loading the list.
        /// </summary>
        public static Guid GetId(string filter)
        {
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        public static Int32 GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        /// <summary>
        /// Returns a sortable view over this list rather than a sorted copy.
        /// </summary>
        public SortedBindingList<RegistroExclusaoViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<RegistroExclusaoViewChildInfo>(this);
        }

        #endregion
        #region [ Data Access ]

        [Serializable()]
        private class FilterCriteria
        {
            public String Filter = String.Empty;
            public String SortOrder = String.Empty;
            public int RowStart;
            public int RowEnd;
            public bool RetrieveTotalRowCount;

            public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
            {
                Filter = filter;
                SortOrder = sortOrder;
                RowStart = rowStart;
                RowEnd = rowEnd;
                RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }

        /// <summary>
        /// The list is opened for writing and change events are muted while rows are added, then
        /// made read-only and event-raising again.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            this.RaiseListChangedEvents = false;
            this.IsReadOnly = false;
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }

                ExecuteFetch(cn, criteria);
            }
            this.IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {

            string queryWhere = String.Empty;
            // Filter is appended as the WHERE clause text and SortOrder as the ORDER BY text, so
            // both must be valid SQL against the view's columns.
            if (criteria.Filter != String.Empty)
            {
                queryWhere = " WHERE " + criteria.Filter;
            }

            string querySortOrder = String.Empty;
            if (criteria.SortOrder != String.Empty)
                querySortOrder = " ORDER BY " + criteria.SortOrder;

            string queryString = string.Empty;
            // Paging applies only when rowEnd is above 0. Example: start 1, end 20 gives SELECT
            // TOP 20. Start 21, end 40 numbers the rows and keeps rows 21 to 40. End 0 selects
            // every matching row. Start and end are both inclusive.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    queryString = string.Format("SELECT TOP {0} * FROM dbo.{1} WITH (NOLOCK) {2}{3}", criteria.RowEnd, "ViewRegistroExclusaoArquivo", queryWhere, querySortOrder);
                }
                else
                {
                    // ROW_NUMBER needs an ORDER BY inside OVER, so ORDER BY (SELECT NULL) stands
                    // in when no sort was given; page boundaries then follow whatever order the
                    // server returns.
                    queryString = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.{4} WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", querySortOrder != String.Empty ? querySortOrder : " ORDER BY (SELECT NULL)", queryWhere, criteria.RowStart, criteria.RowEnd, "ViewRegistroExclusaoArquivo");
                }
            }
            else
            {
                queryString = string.Format("SELECT * FROM dbo.{2} WITH (NOLOCK) {0}{1}", queryWhere, querySortOrder, "ViewRegistroExclusaoArquivo");
            }


            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = queryString;

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(RegistroExclusaoViewChildInfo.Get(dr));
                    }
                }

                // When paging, the total comes from GetCount with the same filter, a second query
                // on its own connection. Without paging, the rows read already form the full
                // total.
                if (criteria.RowEnd > 0)
                {
                    if (criteria.RetrieveTotalRowCount)
                    {
                        _totalRowCount = RegistroExclusaoViewListInfo.GetCount(criteria.Filter);
                    }
                }
                else
                {
                    _totalRowCount = this.Count;
                }
            }
        }

        /// <summary>
        /// Counts matching view rows with SELECT count(*) using the same filter text as the fetch.
        /// </summary>
        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            private string _filter = String.Empty;

            public GetCountCommand(string filter)
            {
                this._filter = filter;
            }

            private Int32 _count;

            public Int32 Count
            {
                get { return _count; }
            }

            protected override void DataPortal_Execute()
            {
                using (SqlConnection cm = new SqlConnection(Database.MELMELINConnection))
                {
                    try
                    {
                        cm.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cm, ex);
                    }

                    using (SqlCommand cmd = cm.CreateCommand())
                    {

                        string queryWhere = "SELECT count(*) FROM dbo.{0} WITH (NOLOCK)";
                        if (_filter != String.Empty)
                        {
                            queryWhere = queryWhere + " WHERE " + _filter;
                        }

                        queryWhere = string.Format(queryWhere, "ViewRegistroExclusaoArquivo");

                        cmd.CommandType = System.Data.CommandType.Text;
                        cmd.CommandText = queryWhere;

                        object resultado = cmd.ExecuteScalar();
                        // count(*) returns an int, so the direct cast holds; without a result
                        // Count stays 0.
                        if (resultado != null) _count = (Int32)resultado;

                    }
                }
            }
        }

        /// <summary>
        /// Returns the Id from the first row the server returns for the filter; when several rows
        /// match, which one comes first is not fixed because no ORDER BY is used.
        /// </summary>
        [Serializable()]
        private class GetIdCommand : CommandBase
        {
            private string _filter;

            public GetIdCommand(string filter)
            {
                this._filter = filter;
            }

            private Guid _id = Guid.Empty;

            public Guid Id
            {
                get { return _id; }
            }

            protected override void DataPortal_Execute()
            {
                using (SqlConnection cm = new SqlConnection(Database.MELMELINConnection))
                {
                    try
                    {
                        cm.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cm, ex);
                    }

                    using (SqlCommand cmd = cm.CreateCommand())
                    {

                        string queryWhere = "SELECT Id FROM dbo.{0} WITH (NOLOCK)";
                        if (_filter != String.Empty)
                        {
                            queryWhere = queryWhere + " WHERE " + _filter;
                        }

                        queryWhere = string.Format(queryWhere, "ViewRegistroExclusaoArquivo");

                        cmd.CommandType = System.Data.CommandType.Text;
                        cmd.CommandText = queryWhere;

                        object resultado = cmd.ExecuteScalar();
                        // With no matching row ExecuteScalar returns null and Id keeps its initial
                        // value.
                        if (resultado != null) _id = (Guid)resultado;
                    }
                }
            }
        }

        #endregion

        #region " Implementação IReportTotalRowCount "

        private int _totalRowCount;
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        #endregion

        /// <summary>
        /// Linear search by Id; throws ArgumentException instead of returning null when no row
        /// matches.
        /// </summary>
        public RegistroExclusaoViewChildInfo FindBy(Guid id)
        {
            foreach (RegistroExclusaoViewChildInfo child in this)
            {
                if (child.Id.Equals(id))
                {
                    return child;
                }
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        #region [ TryPattern ]

        /// <summary>
        /// Each Try method returns a Mensagem; on any exception CatchGetBlock fills the message and
        /// the out list stays null, so callers check the message before using the list.
        /// </summary>
        public static Mensagem TryGet(string filter, out RegistroExclusaoViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = RegistroExclusaoViewListInfo.Get(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        public static Mensagem TryGet(string filter, string sortOrder, out RegistroExclusaoViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = RegistroExclusaoViewListInfo.Get(filter, sortOrder);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out RegistroExclusaoViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = RegistroExclusaoViewListInfo.Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        public static Mensagem TryGetById(Guid id, out RegistroExclusaoViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = RegistroExclusaoViewListInfo.GetById(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        /// <summary>
        /// On failure count stays 0, the same value a real empty result gives, so the message tells
        /// the two apart.
        /// </summary>
        public static Mensagem TryGetCount(string filter, out Int32 count)
        {
            Mensagem msg = new Mensagem();
            count = 0;
            try
            {
                count = RegistroExclusaoViewListInfo.GetCount(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        #endregion

        #region [ Método sob medida ]

        /// <summary>
        /// With rowStart 1 and rowEnd 1 the TOP branch is taken and the RegistroDataHora DESC sort
        /// is requested, so the list holds at most one row: the latest by that column. It is empty
        /// when the view has no rows.
        /// </summary>
        public static Mensagem TryGetUltimaExclusao(out RegistroExclusaoViewListInfo obj)
        {
            Mensagem msg = new Mensagem();
            obj = null;
            try
            {
                obj = RegistroExclusaoViewListInfo.Get(string.Empty, " RegistroDataHora DESC ", 1, 1);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        #endregion
    }
}
