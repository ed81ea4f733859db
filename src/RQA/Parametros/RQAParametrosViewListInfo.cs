/*
 * Loads read-only lists of rows from dbo.RQA_Parametros_View, optionally filtered, sorted and
 * paged, and answers count and single-Id queries. Every Get overload ends in one FilterCriteria
 * passed to DataPortal.Fetch. DataPortal_Fetch unlocks the list, and ExecuteFetch builds a SELECT
 * text from the criteria and adds one RQAParametrosViewChildInfo per row before the list is locked
 * again. Count and Id lookups run as separate CommandBase objects through DataPortal.Execute. The
 * filter string is appended to the SQL text as given, so it must already be a valid SQL condition.
 * The Try methods wrap each call and return an OtimizaCoreSF.Mensagem instead of throwing.
 */
namespace SIV.Library.RQA.Parametros
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using Csla;
    using Csla.Data;
    using OtimizaCsla;



    /// <summary>
    /// Classe: RQAParametros (Tabela: RQA_Parametros)
    /// </summary>
    [Serializable()]
    public class RQAParametrosViewListInfo : ReadOnlyListBase<RQAParametrosViewListInfo, RQAParametrosViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region var


        /// <summary>
        /// Set by ExecuteFetch. For paged fetches it holds the total number of matching rows, and
        /// otherwise the number of rows loaded.
        /// </summary>
        private int _totalRowCount;



        #endregion

        #region Construtor
        private RQAParametrosViewListInfo()
        { /* require use of factory methods */ }
        #endregion

        #region Factory Methods

        public static RQAParametrosViewListInfo Get(string filter)
        {
            // Defaults: an empty sort order, then rowStart and rowEnd of 0, which means no paging.
            return Get(filter, string.Empty);
        }

        public static RQAParametrosViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

        public static RQAParametrosViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {


            // Only the sort order goes through FilterParser.Parse; the filter is passed on
            // unchanged. RetrieveTotalRowCount is always true here, so every paged fetch also runs
            // a count query.
            string filtro = OtimizaCsla.FilterParser.Parse(sortOrder);
            return DataPortal.Fetch<RQAParametrosViewListInfo>(new FilterCriteria(filter, filtro, rowStart, rowEnd, true));
        }

        public static RQAParametrosViewListInfo GetById(Guid id)
        {
            // Returns a list, not a single item, and the list is empty when no row has that Id.
            return Get(OtimizaCsla.FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        public static Guid GetId(string filter)
        {
            // Returns Guid.Empty when no row matches the filter.
            GetIdCommand cmd = DataPortal.Execute(new GetIdCommand(filter));

            return cmd.Id;
        }

        public static int GetCount(string filter)
        {
            GetCountCommand cmd = DataPortal.Execute(new GetCountCommand(filter));
            return cmd.Count;
        }

        /// <summary>
        /// Wraps this list in a SortedBindingList so it can be sorted.
        /// </summary>
        public SortedBindingList<RQAParametrosViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<RQAParametrosViewChildInfo>(this);
        }

        #endregion

        #region DataPortal

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // A read-only list rejects Add, so IsReadOnly is lowered while loading. List change
            // events are turned off so bound controls are not notified once per row, and both
            // settings are restored after the connection is closed.
            RaiseListChangedEvents = false;
            IsReadOnly = false;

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

            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            // Treina um filtro, caso ele exista
            string filter = string.Empty;
            // An empty filter adds no WHERE clause, and an empty sort order adds no ORDER BY.
            if (criteria.Filter != string.Empty)
            {
                filter = " WHERE " + criteria.Filter;
            }

            // Treina a ordenação, caso ela exista
            string order = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                order = " ORDER BY " + criteria.SortOrder;
            }

            string sql = string.Empty;
            // A RowEnd of 0 or less means no paging, so every matching row is read.
            if (criteria.RowEnd > 0)
            {
                // Example: rowStart 1 and rowEnd 20 give SELECT TOP 20 * with the filter and order
                // appended.
                if (criteria.RowStart == 1)
                {
                    sql = string.Format(
                        "SELECT TOP {0} * FROM dbo.RQA_Parametros_View WITH (NOLOCK) {1}{2}",
                                     criteria.RowEnd, filter, order);

                }
                else
                {
                    // Example: rowStart 11 and rowEnd 20 number the filtered rows in the requested
                    // order and keep Row 11 through 20, ten rows. ROW_NUMBER requires an ORDER BY,
                    // hence the ORDER BY (SELECT NULL) fallback. A rowStart of 0 also lands here
                    // and returns rows 1 through rowEnd. The extra Row column is ignored because
                    // the child reads columns by name.
                    sql = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.RQA_Parametros_View WITH (NOLOCK) {1}) as Result "
                                       + "WHERE Row >= {2} AND Row <= {3}", order != string.Empty ? order : " ORDER BY (SELECT NULL)", filter, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                sql = string.Format("SELECT * FROM dbo.RQA_Parametros_View WITH (NOLOCK) {0}{1}", filter, order);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = sql;

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each row becomes a child object through its own fetch, which reads the
                        // view's columns by name.
                        this.Add(RQAParametrosViewChildInfo.Get(dr));
                    }
                }
            }

            if (criteria.RowEnd > 0)
            {
                //Se retrieveTotalRowCount = true
                if (criteria.RetrieveTotalRowCount)
                {
                    // The total comes from a separate count query with the same filter, so it
                    // counts every matching row rather than just the page. Example: with 45
                    // matches, page 11 to 20 loads 10 items and TotalRowCount is 45.
                    _totalRowCount = GetCount(criteria.Filter);
                }
            }
            else
            {
                // Without paging, the total equals the number of items just loaded.
                _totalRowCount = this.Count;
            }
        }

        /// <summary>
        /// Serializable so it can travel through DataPortal.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
            public int RowStart;
            public int RowEnd;
            public bool RetrieveTotalRowCount;

            public FilterCriteria(
                string filter,
                string sortOrder,
                int rowStart, int rowEnd,
                bool retrieveTotalRowCount)
            {
                Filter = filter;
                SortOrder = sortOrder;
                RowStart = rowStart;
                RowEnd = rowEnd;
                RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }


        [Serializable()]
        private class GetCountCommand : CommandBase
        {

            private int _count;
            public int Count
            {
                get
                {
                    return _count;
                }
            }

            private string _filter = string.Empty;

            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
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

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        // monta SQL
                        string sql = "SELECT count(*) FROM dbo.RQA_Parametros_View WITH (NOLOCK)";
                        // The same filter text used by the list query is appended here, so count
                        // and list agree on which rows match.
                        if (_filter != string.Empty)
                        {
                            sql += " WHERE " + _filter;
                        }

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = sql;

                        object result = cm.ExecuteScalar();
                        if (result != null)
                        {
                            // count(*) yields an int, so the direct cast holds. _count stays 0
                            // when nothing is returned.
                            _count = (int)result;
                        }
                    }
                }
            }

        }

        [Serializable()]
        private class GetIdCommand : CommandBase
        {
            private string _filter;

            /// <summary>
            /// Chave que será encontrada na seleção. Caso haja duplicidade somente a primeira será retornada.
            /// </summary>
            public Guid Id
            {
                get
                {
                    return _id;
                }
            }
            private Guid _id = Guid.Empty;

            /// <summary>
            /// Construtor do command.
            /// </summary>
            /// <param name="filter">Parâmetro para o where.</param>
            public GetIdCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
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

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        // ExecuteScalar returns the first column of the first row. The query has
                        // no ORDER BY, so which matching row comes first is decided by the server.
                        string sql = "SELECT Id FROM dbo.RQA_Parametros_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                            sql = sql + " WHERE " + _filter;

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = sql;

                        object result = cm.ExecuteScalar();
                        // When no row matches, ExecuteScalar returns null and Id stays Guid.Empty.
                        if (result != null)
                            _id = (Guid)result;
                    }
                }
            }

        }

        #endregion


        #region ReportTotalRowCount

        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }
        #endregion

        #region FindBy

        /// <summary>
        /// Searches the loaded items one by one. An absent Id throws ArgumentException instead of
        /// returning null.
        /// </summary>
        public RQAParametrosViewChildInfo FindBy(Guid id)
        {
            foreach (RQAParametrosViewChildInfo item in this)
                if (item.Id.Equals(id))
                    return item;

            throw new ArgumentException("Elemento não encontrado na lista");
        }

        #endregion

        #region TryAll

        /// <summary>
        /// On success the message is empty. On an exception CatchGetBlock fills it and
        /// businessObject is left null; the overloads below behave the same way.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGet(string filter, out RQAParametrosViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                businessObject = RQAParametrosViewListInfo.Get(filter);
            }
            catch (Exception ex)
            {
                //Tratar exceções
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, out RQAParametrosViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                businessObject = RQAParametrosViewListInfo.Get(filter, sortOrder);
            }
            catch (Exception ex)
            {
                //Tratar exceções
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out RQAParametrosViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                businessObject = RQAParametrosViewListInfo.Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception ex)
            {
                //Tratar exceções
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        public static OtimizaCoreSF.Mensagem TryGetById(Guid id, out RQAParametrosViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                businessObject = RQAParametrosViewListInfo.GetById(id);
            }
            catch (Exception ex)
            {
                //Tratar exceções
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }
        /// <summary>
        /// count stays 0 when GetCount throws, and the message then describes the error.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGetCount(string filter, out int count)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            count = 0;

            try
            {
                count = RQAParametrosViewListInfo.GetCount(filter);
            }
            catch (Exception ex)
            {
                //Tratar exceções
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        #endregion
    }

}
