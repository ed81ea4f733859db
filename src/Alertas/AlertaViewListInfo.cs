/*
 * Loads read-only lists of alert rows from the dbo.SivWin_Alertas_View SQL view, optionally
 * filtered, sorted and paged, through the CSLA data portal. The static Get overloads build a
 * FilterCriteria and call DataPortal.Fetch, which runs DataPortal_Fetch and ExecuteFetch to turn
 * each reader row into an AlertaViewChildInfo. Two nested command objects run single-value
 * queries: a row count, used for the paged total, and the Id of the first matching row. The Try*
 * wrappers call these factories and report any exception in an OtimizaCoreSF.Mensagem instead of
 * throwing it.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using Csla;
using Csla.Data;
using OtimizaCsla;

namespace SIV.Library.Alertas
{
    [Serializable()]
    public class AlertaViewListInfo : ReadOnlyListBase<AlertaViewListInfo, AlertaViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region Business Methods
        #region IReportTotalRowCount Members

        /// <summary>
        /// Holds the full number of matching rows, set by ExecuteFetch; for a paged fetch it can be
        /// larger than Count.
        /// </summary>
        private int _totalRowCount;

        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        #endregion
        #endregion Business Methods

        #region Criteria

        /// <summary>
        /// Carries the fetch parameters across the data portal, so it must be serializable; a
        /// RowEnd of zero or less means no paging.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = string.Empty;

            public string SortOrder = string.Empty;

            public int RowStart = 0;

            public int RowEnd = 0;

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
        /// Counts the rows of the view that match a raw WHERE fragment; an empty filter counts
        /// every row.
        /// </summary>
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
                    catch (Exception e)
                    {
                        throw new DatabaseConnectionException(cn, e);
                    }

                    using (SqlCommand cm = cn.CreateCommand())
                    {

                        string sql = "SELECT count(*) FROM dbo.SivWin_Alertas_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            sql += " WHERE " + _filter;
                        }
                        cm.CommandType = CommandType.Text;
                        cm.CommandText = sql;
                        // SQL Server returns count(*) as int, so the unboxing cast matches; _count
                        // stays 0 if nothing is returned.
                        object result = cm.ExecuteScalar();
                        if (result != null)
                        {
                            _count = (int)result;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the Id of one row that matches the filter, leaving Guid.Empty when the query
        /// yields no row.
        /// </summary>
        [Serializable()]
        private class GetIdCommand : CommandBase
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
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception e)
                    {
                        throw new DatabaseConnectionException(cn, e);
                    }

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string strSql = "SELECT Id FROM dbo.SivWin_Alertas_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            strSql += " WHERE " + _filter;
                        }
                        cm.CommandType = CommandType.Text;
                        cm.CommandText = strSql;
                        // ExecuteScalar returns only the first column of the first row, so with
                        // several matches the result depends on the order the server returns them
                        // in.
                        object result = cm.ExecuteScalar();
                        if (result != null)
                        {
                            _id = (Guid)result;
                        }
                    }
                }
            }
        }

        #endregion Criteria

        #region Factory Methods

        private AlertaViewListInfo() { /* require use of factory methods */ }

        /// <summary>
        /// Every Get overload ends in the four-argument one, with an empty sort order and rowStart
        /// and rowEnd of 0, which fetches all matching rows unpaged.
        /// </summary>
        public static AlertaViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        public static AlertaViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

        public static AlertaViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // The sort order goes through FilterParser.Parse before use, and RetrieveTotalRowCount
            // is always true here, so paged fetches also run a count query.
            return DataPortal.Fetch<AlertaViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        public static AlertaViewListInfo GetById(Guid id)
        {
            // Builds the filter text with FilterParser.Format and returns a list rather than a
            // single item; use FindBy or the indexer to reach the row.
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        /// <summary>
        /// Each call runs the command through the data portal and opens its own connection.
        /// </summary>
        public static Guid GetId(string filter)
        {
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        public static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        public SortedBindingList<AlertaViewChildInfo> GetSortedList()
        {
            // Returns a sorted view over this list rather than a copy of its items.
            return new SortedBindingList<AlertaViewChildInfo>(this);
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // List change events are switched off and IsReadOnly lifted so Add can be called while
            // loading; both are restored once the connection is closed.
            this.RaiseListChangedEvents = false;
            IsReadOnly = false;
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception e)
                {
                    // Connection failures are wrapped in DatabaseConnectionException together with
                    // the connection object.
                    throw new DatabaseConnectionException(cn, e);
                }

                ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string filter = string.Empty;
            if (criteria.Filter != string.Empty)
            {
                filter = " WHERE " + criteria.Filter;
            }
            string sortOrder = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                sortOrder = " ORDER BY " + criteria.SortOrder;
            }
            string strSql = string.Empty;
            // Chooses one of three queries: a plain TOP n when paging starts at row 1, a
            // ROW_NUMBER window for any other start, and an unlimited SELECT when RowEnd is zero
            // or less.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    // With rowStart 1 and rowEnd 30 this yields SELECT TOP 30 * FROM the view,
                    // followed by the filter and sort clauses.
                    strSql = string.Format("SELECT TOP {0} * FROM dbo.SivWin_Alertas_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, filter, sortOrder);
                }
                else
                {
                    // ROW_NUMBER needs an ORDER BY inside OVER, so ORDER BY (SELECT NULL) is used
                    // when no sort was given and row order is then unspecified. For rowStart 11
                    // and rowEnd 20 rows numbered 11 to 20 are kept. A rowStart of 0 also lands
                    // here and acts like 1.
                    strSql = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SivWin_Alertas_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)", filter, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                strSql = string.Format("SELECT * FROM dbo.SivWin_Alertas_View WITH (NOLOCK) {0}{1}", filter, sortOrder);
            }
            using (SqlCommand command = cn.CreateCommand())
            {
                command.CommandType = CommandType.Text;
                command.CommandText = strSql;
                using (SafeDataReader reader = new SafeDataReader(command.ExecuteReader()))
                {
                    while (reader.Read())
                    {
                        // Each reader row becomes one child object; SafeDataReader is the CSLA
                        // reader wrapper around the SqlDataReader.
                        Add(AlertaViewChildInfo.Get(reader));
                    }
                }
            }
            // A paged fetch gets its total from a separate count with the same filter, which opens
            // a second connection; an unpaged fetch already holds every match, so its Count is the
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

        /// <summary>
        /// Linear search over the loaded items; ArgumentException is thrown when the id is not in
        /// this list, even if the row exists in the database.
        /// </summary>
        public AlertaViewChildInfo FindBy(Guid id)
        {
            foreach (AlertaViewChildInfo item in this)
            {
                if (item.Id.Equals(id)) return item;
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        #endregion Factory Methods

        /// <summary>
        /// The TryGet family never throws: on failure businessObject stays null and CatchGetBlock
        /// records the exception in the returned message.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGet(string filter, out AlertaViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem msg = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(filter);
            }
            catch (Exception exc)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(exc, ref msg);
            }

            return msg;
        }

        public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, out AlertaViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem msg = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(filter, sortOrder);
            }
            catch (Exception exc)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(exc, ref msg);
            }

            return msg;
        }

        public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out AlertaViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem msg = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception exc)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(exc, ref msg);
            }

            return msg;
        }

        public static OtimizaCoreSF.Mensagem TryGetById(Guid id, out AlertaViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem msg = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                businessObject = GetById(id);
            }
            catch (Exception exc)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(exc, ref msg);
            }

            return msg;
        }

        public static OtimizaCoreSF.Mensagem TryGetCount(string filter, out int count)
        {
            OtimizaCoreSF.Mensagem msg = new OtimizaCoreSF.Mensagem();
            // count starts at 0 so callers read 0 when the query fails.
            count = 0;

            try
            {
                count = GetCount(filter);
            }
            catch (Exception exc)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(exc, ref msg);
            }

            return msg;
        }

        public static OtimizaCoreSF.Mensagem TryGetAlertasAtivos(out AlertaViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem msg = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            // Matches rows with Reconhecido = 0 whose ValidadeDataHora is later than the current
            // time from Otimiza.InternalDateTime.Now, formatted with the "s" pattern
            // yyyy-MM-ddTHH:mm:ss.
            string filter = string.Format(" Reconhecido = 0 AND ValidadeDataHora > '{0}' ", Otimiza.InternalDateTime.Now.ToString("s"));

            try
            {
                businessObject = Get(filter);
            }
            catch (Exception exc)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(exc, ref msg);
            }

            return msg;
        }

        public static OtimizaCoreSF.Mensagem TryGetUltimos30Alertas(out AlertaViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem msg = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            string filter = string.Empty;
            string sortOrder = " CriadoDataHora DESC ";

            try
            {
                // Rows 1 to 30 in descending CriadoDataHora take the TOP branch of ExecuteFetch,
                // and a separate count query then sets TotalRowCount.
                businessObject = Get(filter, sortOrder, 1, 30);
            }
            catch (Exception exc)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(exc, ref msg);
            }

            return msg;
        }
    }
}
