/*
 * Loads rows of the web-service log view into a read-only list of child info objects, with
 * optional filtering, sorting and row-range paging. The static Get overloads chain into one that
 * packs the arguments into a FilterCriteria and hands it to the CSLA data portal. The portal calls
 * DataPortal_Fetch, which opens a connection, builds a SELECT from the criteria and adds one child
 * per row read. Filter and sort text are placed into the SQL as given. Two nested commands run
 * scalar queries on the same view for a first Id and a row count; after a paged fetch, the count
 * also feeds TotalRowCount.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCoreSF;
using OtimizaCsla;

namespace SIV.Library.WebServiceLog
{
    [Serializable()]
    public class WebServiceLogViewListInfo : ReadOnlyListBase<WebServiceLogViewListInfo, WebServiceLogViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        /// <summary>
        /// Reported through TotalRowCount for IReportTotalRowCount: the full match count after a
        /// paged fetch, otherwise the number of rows loaded.
        /// </summary>
        int _totalRowCount = 0;

        #region Factory Methods

        private WebServiceLogViewListInfo() { }

        public static bool CanGetObject()
        {
            // True when the current user holds the named role.
            return ApplicationContext.User.IsInRole("WebServiceLogGet");
        }

        public static WebServiceLogViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        /// <summary>
        /// Row bounds of zero mean no paging, so every matching row is loaded.
        /// </summary>
        public static WebServiceLogViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

        public static WebServiceLogViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // Sort text passes through FilterParser.Parse before it is stored.
            // RetrieveTotalRowCount is always true from here, so every paged fetch also runs the
            // count query.
            FilterCriteria criteria = new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true);
            return DataPortal.Fetch<WebServiceLogViewListInfo>(criteria);
        }

        public static WebServiceLogViewListInfo GetById(Guid id)
        {
            // Returns a list, not a single item; the list is empty when no row has this Id.
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        public static Guid GetId(string filter)
        {
            GetIdCommand comando = new GetIdCommand(filter);
            // The command returned by Execute is the one read, since the data portal hands back
            // the executed command with its result.
            comando = DataPortal.Execute<GetIdCommand>(comando);
            return comando.Id;
        }


        public static int GetCount(string filter)
        {
            GetCountCommand comando = new GetCountCommand(filter);
            comando = DataPortal.Execute<GetCountCommand>(comando);
            return comando.Count;
        }

        public SortedBindingList<WebServiceLogViewChildInfo> GetSortedList()
        {
            // Gives a sortable view over this list; the list itself stays read-only and keeps its
            // order.
            return new SortedBindingList<WebServiceLogViewChildInfo>(this);
        }

        #endregion

        #region Criteria

        [Serializable]
        private class FilterCriteria
        {
            /// <summary>
            /// RowStart and RowEnd are 1-based, inclusive row bounds; a RowEnd of zero or less
            /// turns paging off.
            /// </summary>
            public int RowStart;
            public int RowEnd;
            public bool RetrieveTotalRowCount;

            public string Filter = string.Empty;
            public string SortOrder = string.Empty;

            public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
            {
                this.Filter = filter;
                this.SortOrder = sortOrder;
                this.RowStart = rowStart;
                this.RowEnd = rowEnd;
                this.RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }

        #endregion

        #region DataPortal

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Change events are silenced and the read-only lock is lifted so rows can be added
            // without a notification each; both are restored once loading ends.
            this.RaiseListChangedEvents = false;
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
                // Runs inside the using block, so the connection is closed whether reading
                // finishes or throws.
                ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string filter = string.Empty;
            // An empty filter adds no WHERE, so every row of the view matches.
            if (criteria.Filter != string.Empty)
                filter = " WHERE " + criteria.Filter;

            string sortOrder = string.Empty;
            if (criteria.SortOrder != string.Empty)
                sortOrder = " ORDER BY " + criteria.SortOrder;

            string select = string.Empty;
            // A positive RowEnd turns on paging.
            if (criteria.RowEnd > 0)
            {
                // Starting at row 1, TOP RowEnd with the sort already gives the first page. Any
                // other start numbers rows with ROW_NUMBER, which needs an ORDER BY, hence ORDER
                // BY (SELECT NULL) when no sort is given. For example, RowStart 21 and RowEnd 40
                // return rows 21 to 40 (20 rows), and RowStart 0 behaves like 1.
                if (criteria.RowStart == 1)
                    select = string.Format(@"SELECT TOP {0} * FROM dbo.SivWin_WebServiceLog_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, filter, sortOrder);
                else
                    select = string.Format(@"SELECT TOP {3} * FROM (
                        SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SivWin_WebServiceLog_View WITH (NOLOCK) {1}) as Result
                        WHERE Row >= {2} AND Row <= {3}", sortOrder == string.Empty ? " ORDER BY (SELECT NULL)" : sortOrder, filter, criteria.RowStart, criteria.RowEnd);
            }
            else
            {
                // Without paging, the whole filtered and sorted view is read in one query.
                select = string.Format(@"SELECT * FROM dbo.SivWin_WebServiceLog_View WITH (NOLOCK) {0}{1}", filter, sortOrder);
            }
            using (SqlCommand command = cn.CreateCommand())
            {
                command.CommandType = System.Data.CommandType.Text;
                command.CommandText = select;
                // Each row read becomes one child through WebServiceLogViewChildInfo.Get, in the
                // order the query returns rows.
                using (SafeDataReader dr = new SafeDataReader(command.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(WebServiceLogViewChildInfo.Get(dr));
                    }
                }
            }
            // A paged fetch holds only part of the matches, so the total comes from a separate
            // count with the same filter, run over its own connection. Unpaged, the loaded count
            // already is the total.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                    _totalRowCount = GetCount(criteria.Filter);
            }
            else
                _totalRowCount = this.Count;
        }

        /// <summary>
        /// Linear scan by Id; throws ArgumentException rather than returning null when no item
        /// matches.
        /// </summary>
        public WebServiceLogViewChildInfo FindBy(Guid id)
        {
            foreach (WebServiceLogViewChildInfo item in this)
            {
                if (item.Id.Equals(id))
                {
                    return item;
                }
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        /// <summary>
        /// Locates the item by Id, then takes its position from IndexOf; throws ArgumentException
        /// when no item matches.
        /// </summary>
        public int GetIndexOf(Guid id)
        {
            foreach (WebServiceLogViewChildInfo item in this)
            {
                if (item.Id.Equals(id))
                {
                    return this.IndexOf(item);
                }
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }
        
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }
        #region Métodos TryGet
        /// <summary>
        /// Each TryGet returns true with the list, or false with businessObject null and the error
        /// described in mensagem by ExceptionHandlerBlock.CatchGetBlock.
        /// </summary>
        public static bool TryGet(string filter, out WebServiceLogViewListInfo businessObject, out Mensagem mensagem)
        {
            mensagem = null;
            businessObject = null;
            try
            {
                businessObject = Get(filter);
                return true;
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                return false;
            }
        }

        public static bool TryGet(string filter, string sortOrder, out WebServiceLogViewListInfo businessObject, out Mensagem mensagem)
        {
            mensagem = null;
            businessObject = null;
            try
            {
                businessObject = Get(filter, sortOrder);
                return true;
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                return false;
            }
        }

        public static bool TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out WebServiceLogViewListInfo businessObject, out Mensagem mensagem)
        {
            mensagem = null;
            businessObject = null;
            try
            {
                businessObject = Get(filter, sortOrder, rowStart, rowEnd);
                return true;
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                return false;
            }
        }

        public static bool TryGetById(Guid id, out WebServiceLogViewListInfo businessObject, out Mensagem mensagem)
        {
            // Unlike the other wrappers, mensagem starts here as a new instance rather than null
            // before CatchGetBlock receives it by ref.
            mensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = GetById(id);
                return true;
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                return false;
            }
        }

        /// <summary>
        /// On failure, count stays 0 and the result is false.
        /// </summary>
        public static bool TryGetCount(string filter, out int count, out Mensagem mensagem)
        {
            mensagem = null;
            count = 0;
            try
            {
                count = GetCount(filter);
                return true;
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                return false;
            }
        }
        #endregion
        #endregion

        #region -- GetIdCommand

        [Serializable()]
        private class GetIdCommand : CommandBase
        {
            public Guid Id
            {
                get { return _id; }
            }
            private Guid _id = Guid.Empty;

            private string _filter;

            public GetIdCommand(string filter)
            {
                _filter = filter;
            }

            /// <summary>
            /// ExecuteScalar yields the first column of the first row, so with several matches the
            /// Id is whichever row the server returns first. With no rows the result is null, and
            /// Id stays Guid.Empty.
            /// </summary>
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
                        string select = @"SELECT Id FROM dbo.SivWin_WebServiceLog_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                            select += " WHERE " + _filter;
                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = select;
                        object result = cm.ExecuteScalar();
                        if (result != null)
                            _id = (Guid)result;
                    }
                }
            }
        }

        #endregion

        #region -- GetCountCommand

        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            public int Count
            {
                get { return _count; }
            }
            private int _count = 0;

            private string _filter = string.Empty;
            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            /// <summary>
            /// Uses the same WHERE text as a fetch with that filter, so the count matches what an
            /// unpaged Get would load; SQL Server returns count(*) as an int, which the unboxing
            /// cast expects.
            /// </summary>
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
                        string select = @"SELECT count(*) FROM dbo.SivWin_WebServiceLog_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                            select += " WHERE " + _filter;
                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = select;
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
