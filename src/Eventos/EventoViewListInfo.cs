/*
 * Loads rows of dbo.SivWin_Eventos_View through the CSLA data portal into a read-only list of
 * EventoViewChildInfo items. The public Get overloads funnel into one that builds a
 * FilterCriteria. DataPortal_Fetch opens the connection, and ExecuteFetch composes the SELECT,
 * optionally paged, reads each row and sets TotalRowCount. The TryGet wrappers catch failures and
 * report them through a Mensagem instead of throwing. Two private commands run a count query and a
 * single-Id query with the same filter text. Filter text goes into the WHERE clause as given, so
 * callers supply a complete SQL predicate.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Otimiza;
using OtimizaCoreSF;
using OtimizaCsla;

namespace SIV.Library.Eventos
{
    [Serializable()]
    public class EventoViewListInfo : ReadOnlyListBase<EventoViewListInfo, EventoViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region Return Messages

        /// <summary>
        /// On failure the exception goes to CatchGetBlock together with the message, and
        /// businessObject stays null, so callers must check it or the returned Mensagem before use.
        /// </summary>
        public static Mensagem TryGet(string filter, out EventoViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        public static Mensagem TryGetPorOperacao(OperacaoEventoEnum operacao, out EventoViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                // Uses the enum member's name as an equality filter; a member named X yields "
                // Operacao = 'X' ".
                businessObject = Get(string.Format(
                    " Operacao = '{0}' ", operacao.ToString()));
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        public static Mensagem TryGet(string filter, string sortOrder, out EventoViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter, sortOrder);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out EventoViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        public static Mensagem TryGetById(Guid id, out EventoViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = GetById(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        public static Mensagem TryGetCount(string filter, out int count)
        {
            Mensagem mensagem = new Mensagem();
            // The count stays 0 when the query fails.
            count = 0;
            try
            {
                count = GetCount(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        #endregion

        #region Criteria

        /// <summary>
        /// Carries the fetch parameters to DataPortal_Fetch, which CSLA selects by this parameter
        /// type. Serializable lets the criteria cross the data portal.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
            /// <summary>
            /// RowStart and RowEnd are 1-based, inclusive row positions, and a RowEnd of 0 means no
            /// paging.
            /// </summary>
            public int RowStart;
            public int RowEnd;
            /// <summary>
            /// Read only on paged fetches, where true costs an extra count query.
            /// </summary>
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

        #region Constructor

        private EventoViewListInfo() { /* require use of factory method */ }

        #endregion

        #region Factory Methods

        public static EventoViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        public static EventoViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

        /// <summary>
        /// Every overload ends here, and a rowStart and rowEnd of 0 load all rows. The sort text
        /// passes through FilterParser.Parse while the filter is used as given, and a total row
        /// count is always requested.
        /// </summary>
        public static EventoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            return DataPortal.Fetch<EventoViewListInfo>(
                new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        public static EventoViewListInfo GetById(Guid id)
        {
            // Builds the filter "Id = '<guid>'" through FilterParser.Format and returns a list
            // that is empty when no row has that Id.
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        public static Guid GetId(string filter)
        {
            // ExecuteScalar reads the first column of the first row, so with several matches the
            // result is the Id of whichever row SQL Server returns first. With no match the result
            // is Guid.Empty.
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        public static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            private string _filter = string.Empty;
            private int _count;

            public int Count
            {
                get { return _count; }
            }

            public GetCountCommand(string filter)
            {
                this._filter = filter;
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
                        string query;
                        query = "SELECT count(*) FROM dbo.SivWin_Eventos_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            query += " WHERE " + _filter;
                        }
                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = query;

                        // count(*) without GROUP BY returns exactly one row, so the null test only
                        // guards the cast, which expects an int result.
                        object count = cm.ExecuteScalar();
                        if (count != null)
                            _count = (int)count;
                    }
                }
            }
        }

        [Serializable()]
        private class GetIdCommand : CommandBase
        {
            private string _filter;
            private Guid _id = System.Guid.Empty;

            public Guid Id
            {
                get { return _id; }
            }

            public GetIdCommand(string filter)
            {
                this._filter = filter;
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
                        string query;
                        query = "SELECT Id FROM dbo.SivWin_Eventos_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            query += " WHERE " + _filter;
                        }
                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = query;

                        // Null when no row matches, which leaves _id at Guid.Empty.
                        object id = cm.ExecuteScalar();
                        if (id != null)
                            _id = (Guid)id;
                    }
                }
            }
        }

        #endregion

        #region Sorted List

        public SortedBindingList<EventoViewChildInfo> GetSortedList()
        {
            // Wraps this list in a CSLA sorting view rather than building a sorted copy of it.
            return new SortedBindingList<EventoViewChildInfo>(this);
        }

        #endregion

        #region Criteria & Data Access

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Change notifications stay off while rows are added. IsReadOnly is lifted because the
            // read-only base rejects Add otherwise. Both settings are restored once the connection
            // is closed.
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
                    // A connection failure surfaces as a DatabaseConnectionException built from
                    // the connection and the original error.
                    throw new DatabaseConnectionException(cn, ex);
                }

                ExecuteFetch(cn, criteria);
            }
            this.IsReadOnly = true;

            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string filterClause = string.Empty;
            if (criteria.Filter != string.Empty)
            {
                filterClause = " WHERE " + criteria.Filter;
            }

            string sortClause = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                sortClause = " ORDER BY " + criteria.SortOrder;
            }

            string query = string.Empty;
            // Paging example: RowStart 1 and RowEnd 20 give SELECT TOP 20 with the filter and
            // sort. RowStart 21 and RowEnd 40 number the filtered rows with ROW_NUMBER() in sort
            // order and keep Rows 21 to 40, which is twenty rows, while TOP only caps the count.
            // ROW_NUMBER needs an ORDER BY, so without a sort order ORDER BY (SELECT NULL) is
            // supplied and the numbering follows no set order.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    query = String.Format(
                        "SELECT TOP {0} * FROM dbo.SivWin_Eventos_View WITH (NOLOCK) {1}{2}",
                        criteria.RowEnd, filterClause, sortClause);
                }
                else
                {
                    query = String.Format(
                        "SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SivWin_Eventos_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                        sortClause != string.Empty ? sortClause : " ORDER BY (SELECT NULL)", filterClause, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                // Without paging, the whole filtered view is read in the requested order.
                query = "SELECT * FROM dbo.SivWin_Eventos_View WITH (NOLOCK) " +
                    filterClause + sortClause;
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = query;

                using (Csla.Data.SafeDataReader dr = new Csla.Data.SafeDataReader(cm.ExecuteReader()))
                {
                    // Each row becomes one child item built from the reader's current position.
                    while (dr.Read())
                    {
                        this.Add(EventoViewChildInfo.Get(dr));
                    }
                }
            }

            // A paged load holds only one page, so the total comes from a separate count query
            // with the same filter. An unpaged load holds every match, so its own count is the
            // total.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                {
                    _totalRowCount = GetCount(criteria.Filter);
                }
            }
            else
            {
                _totalRowCount = this.Count;
            }
        }

        #endregion

        #region FindBy Methods

        /// <summary>
        /// Linear scan by Id that throws ArgumentException when no item matches instead of
        /// returning null.
        /// </summary>
        public EventoViewChildInfo FindBy(System.Guid id)
        {
            foreach (EventoViewChildInfo item in this)
            {
                if (item.Id.Equals(id))
                {
                    return item;
                }
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        public int GetIndexOf(System.Guid id)
        {
            foreach (EventoViewChildInfo item in this)
            {
                if (item.Id.Equals(id))
                {
                    // IndexOf scans again from the start, so a match costs two passes. The result
                    // is the position in this list, not in a sorted view of it.
                    return this.IndexOf(item);
                }
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        #endregion

        #region [IReportTotalRowCount]

        /// <summary>
        /// Set by ExecuteFetch, and stays 0 for a paged load that skips the count.
        /// </summary>
        private int _totalRowCount = 0;

        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        #endregion
    }
}
