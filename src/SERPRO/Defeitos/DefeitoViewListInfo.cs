/*
 * Loads read-only lists of DefeitoViewChildInfo rows from SivWin_Defeitos_View using SQL filter
 * text, with an optional sort order and row range; it can also return a single Id or a row count
 * for a filter. Every Get overload ends in the four-argument Get, which sends a FilterCriteria
 * through the CSLA data portal to DataPortal_Fetch. DataPortal_Fetch opens a connection, and
 * ExecuteFetch builds one of three SELECT forms, adds one child per row and works out
 * TotalRowCount. GetId and GetCount run their own command objects on their own connections. The
 * TryGet methods call the same factories and turn any exception into a returned Mensagem instead
 * of throwing.
 */
using System;

using OtimizaCsla;
using Csla.Validation;
using OtimizaCsla;
using OtimizaCoreSF;
using Csla.Data;
using System.Resources;
using System.Data.SqlClient;
using Csla;
using Otimiza;

using System.Linq;


namespace SIV.Library.SERPRO.Defeitos
{
    [Serializable()]
    public class DefeitoViewListInfo : ReadOnlyListBase<DefeitoViewListInfo, DefeitoViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region "construtor privado"
        private DefeitoViewListInfo() { }
        #endregion

        #region "criteria classes"

        /// <summary>
        /// Serializable because it travels through the data portal to DataPortal_Fetch. RowStart
        /// and RowEnd are 1-based row numbers, and a RowEnd of zero or less means no paging.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = String.Empty;
            public string SortOrder = String.Empty;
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
        #endregion

        #region "factory methods"

        /// <summary>
        /// Shortcut with no sort order and no paging.
        /// </summary>
        public static DefeitoViewListInfo Get(string filter)
        {
            return Get(filter, String.Empty);
        }

        public static DefeitoViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

        /// <summary>
        /// The sort text goes through FilterParser.Parse before use, and a total row count is
        /// always requested.
        /// </summary>
        public static DefeitoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            return DataPortal.Fetch<DefeitoViewListInfo>(new FilterCriteria(filter, OtimizaCsla.FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        /// <summary>
        /// Builds an Id filter through FilterParser.Format. The result is still a list, and it is
        /// empty when no row matches.
        /// </summary>
        public static DefeitoViewListInfo GetById(Guid id)
        {
            return Get(OtimizaCsla.FilterParser.Format("Id = '{0}'", id.ToString()));
        }


        /// <summary>
        /// Filters on InspecaoId with no sort order, so the row order is whatever the server
        /// returns.
        /// </summary>
        public static DefeitoViewListInfo GetByInspecao(int InspecaoId)
        {
            return DefeitoViewListInfo.Get(OtimizaCsla.FilterParser.Format("InspecaoId = {0}", InspecaoId));
        }

        /// <summary>
        /// Returns Guid.Empty when no row matches the filter.
        /// </summary>
        public static Guid GetId(string filter)
        {
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        public static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }
        #endregion

        #region "funcionalidade e data access"
        /// <summary>
        /// Wraps this list in a SortedBindingList, so it can be sorted for display without
        /// reordering the list itself.
        /// </summary>
        public SortedBindingList<DefeitoViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<DefeitoViewChildInfo>(this);
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // The list is unlocked and its change events silenced only while rows are added; both
            // are restored after the connection closes.
            this.RaiseListChangedEvents = false;
            this.IsReadOnly = false;

            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // An open failure is rethrown as a DatabaseConnectionException built from the
                    // connection and the original error.
                    throw new DatabaseConnectionException(cn, ex);
                }

                ExecuteFetch(cn, criteria);

            }
            this.IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            //Adiciona os filtros dinamicamente para a busca
            string vFilter = String.Empty;

            // An empty filter or sort text adds no clause; otherwise the text is appended as
            // given.
            if (criteria.Filter != String.Empty)
            {
                vFilter = " WHERE " + criteria.Filter;
            }

            string vOrderBy = String.Empty;

            if (criteria.SortOrder != String.Empty)
            {
                vOrderBy = " ORDER BY " + criteria.SortOrder;
            }

            string vSqlCommand = String.Empty;

            // A RowEnd above zero chooses a paged query. A RowStart of 1 needs only TOP, while any
            // other start uses ROW_NUMBER.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    vSqlCommand = String.Format(
                        "SELECT TOP {0} * FROM dbo.SivWin_Defeitos_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, vFilter, vOrderBy);
                }
                else
                {
                    // ROW_NUMBER needs an ORDER BY inside OVER, so ORDER BY (SELECT NULL) is used
                    // when no sort is given. For example, RowStart 21 and RowEnd 40 number the
                    // filtered rows and keep rows 21 to 40, with TOP 40 only an upper bound. A
                    // RowStart of 0 acts like 1, since no row is numbered 0.
                    vSqlCommand = String.Format(
                        "SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SivWin_Defeitos_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3} ORDER BY Row",
                        vOrderBy == String.Empty ? " ORDER BY (SELECT NULL)" : vOrderBy, vFilter, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                // Without paging, every matching row is returned.
                vSqlCommand = String.Format(
                        "SELECT * FROM dbo.SivWin_Defeitos_View WITH (NOLOCK) {0}{1}", vFilter, vOrderBy);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = vSqlCommand;
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(DefeitoViewChildInfo.Get(dr));
                    }
                }
            }

            // By default the total is the number of rows loaded.
            _totalRowCount = this.Count;

            // Only a range of more than one row is adjusted; when RowStart equals RowEnd, the
            // total stays at the loaded count.
            if (criteria.RowStart > 0 && criteria.RowEnd > 0 && criteria.RowStart != criteria.RowEnd)
            {
                // A full page means more rows may follow, so a separate count query runs; a short
                // page is the last one, so the total is already known. For example, rows 21 to 40
                // returning 7 rows give 7 + 21 - 1 = 27, while a full 20 rows trigger GetCount.
                if ((criteria.RowEnd - criteria.RowStart + 1) == this.Count)
                {
                    if (criteria.RetrieveTotalRowCount)
                        _totalRowCount = GetCount(criteria.Filter);
                }
                else
                {
                    _totalRowCount = this.Count + criteria.RowStart - 1;
                }
            }
        }
        #endregion

        #region "métodos utilitários"

        //Encontra um elemento na coleção
        public DefeitoViewChildInfo FindBy(Guid id)
        {
            // Linear scan that returns the first item with that Id; a missing Id throws
            // ArgumentException rather than returning null.
            foreach (DefeitoViewChildInfo item in this)
            {
                if (item.Id.Equals(id))
                    return item;
            }

            throw new ArgumentException("Elemento não encontrado na lista");
        }
        
        private int _totalRowCount = 0;
        /// <summary>
        /// Reported through IReportTotalRowCount so paging data sources know the full size; only
        /// ExecuteFetch sets it.
        /// </summary>
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }
        
        #endregion

        #region "métodos de criação se forma segura"

        /// <summary>
        /// On any exception the out list stays null, and the exception is passed to
        /// ExceptionHandlerBlock.CatchGetBlock with the message by reference. Check the returned
        /// Mensagem before using the list.
        /// </summary>
        public static Mensagem TryGet(string filter, out DefeitoViewListInfo businessObject)
        {
            Mensagem pMensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref pMensagem);
            }
            return pMensagem;
        }
        
        public static Mensagem TryGet(string filter, string sortOrder, out DefeitoViewListInfo businessObject)
        {
            Mensagem pMensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter, sortOrder);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref pMensagem);
            }
            return pMensagem;
        }

        public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out DefeitoViewListInfo businessObject)
        {
            Mensagem pMensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref pMensagem);
            }
            return pMensagem;
        }
        
        public static Mensagem TryGetById(Guid id, out DefeitoViewListInfo businessObject)
        {
            Mensagem pMensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = GetById(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref pMensagem);
            }
            return pMensagem;
        }
        /// <summary>
        /// On failure count stays 0, which looks the same as a real zero unless the returned
        /// Mensagem is checked.
        /// </summary>
        public static Mensagem TryGetCount(string filter, out int count)
        {
            Mensagem pMensagem = new Mensagem();
            count = 0;
            try
            {
                count = GetCount(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref pMensagem);
            }
            return pMensagem;
        }

        public static Mensagem TryGetInspecao(int inspecaoId, out DefeitoViewListInfo businessObject)
        {
            Mensagem pMensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = GetByInspecao(inspecaoId);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref pMensagem);
            }
            return pMensagem;
        }
        #endregion

        #region " command classes "

        /// <summary>
        /// Serializable so the data portal can run the command and carry Id back to the caller.
        /// </summary>
        [Serializable()]
        private class GetIdCommand : Csla.CommandBase
        {
            private string _filter;
            private Guid _id = Guid.Empty;
            public Guid Id
            {
                get { return _id; }
            }

            public GetIdCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
                {
                    try { cn.Open(); }
                    catch (Exception ex) { throw new DatabaseConnectionException(cn, ex); }

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string sqlCommand = "SELECT Id FROM dbo.SivWin_Defeitos_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                            sqlCommand += " WHERE " + _filter;

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = sqlCommand;
                        // ExecuteScalar gives the first column of the first row, or null when no
                        // row matches. With several matches and no ORDER BY, which Id comes back
                        // is not fixed.
                        object result = cm.ExecuteScalar();

                        if (result != null)
                            _id = (Guid)result;
                    }
                }
            }
        }


        [Serializable()]
        private class GetCountCommand : Csla.CommandBase
        {
            private string _filter = String.Empty;
            private int _count;
            public int Count
            {
                get { return _count; }
            }

            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
                {
                    try { cn.Open(); }
                    catch (Exception ex) { throw new DatabaseConnectionException(cn, ex); }

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string sqlCommand = "SELECT count(*) FROM dbo.SivWin_Defeitos_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                            sqlCommand += " WHERE " + _filter;

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = sqlCommand;
                        // count(*) returns an int, so the unboxing cast matches the column type.
                        object result = cm.ExecuteScalar();

                        if (result != null)
                            _count = (int)result;
                    }
                }
            }
        }
        #endregion
    }
}
