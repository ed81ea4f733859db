/*
 * Loads a read-only list of copy-video schedule rows from a database view through the CSLA data
 * portal. The SQL text is built from a caller-supplied condition, a sort order and an optional row
 * window. Every Get overload ends in DataPortal.Fetch: DataPortal_Fetch opens a connection, and
 * ExecuteFetch runs the query, adds one child per row and sets TotalRowCount. GetObterAgendamento
 * turns a date into a filter for active schedules on that weekday, and the TryGet methods wrap
 * lookups so that exceptions become a Mensagem. Two nested commands return a single Id or a row
 * count for a filter.
 */
using System;
using Csla;
using Csla.Data;
using System.Data;
using System.Data.SqlClient;
using OtimizaCoreSF;
using OtimizaCsla;
using Csla.Core;
using System.Globalization;
using CoreLibrary;
using Otimiza;

namespace SIV.Library.AgendamentosCopiaVideos
{
    [Serializable()]
    public class AgendamentoCopiaVideoViewListInfo : ReadOnlyListBase<AgendamentoCopiaVideoViewListInfo, AgendamentoCopiaVideoViewChildInfo>, IReportTotalRowCount
    {
        /// <summary>
        /// Total number of matching rows. It is the full count from GetCountCommand when a row
        /// window was requested, and otherwise the number of rows loaded.
        /// </summary>
        int _totalRowCount = 0;

        private AgendamentoCopiaVideoViewListInfo()
        { /* require use of factory methods */ }

        #region Criteria
        /// <summary>
        /// Carries the fetch arguments to DataPortal_Fetch, which CSLA selects by this criteria
        /// type. A RowEnd of 0 means no row window.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public int RowStart = 0;
            public int RowEnd = 0;
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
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

        #region Factory Methods

        public static AgendamentoCopiaVideoViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        public static AgendamentoCopiaVideoViewListInfo Get(string filter, string sortOrder)
        {
            // A rowStart and rowEnd of 0 mean the whole filtered result, without paging.
            return Get(filter, sortOrder, 0, 0);
        }

        public static AgendamentoCopiaVideoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // Only the sort order goes through FilterParser.Parse; the filter passes through as
            // given. This is the only place FilterCriteria is built, so RetrieveTotalRowCount is
            // always true.
            return DataPortal.Fetch<AgendamentoCopiaVideoViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        public static AgendamentoCopiaVideoViewListInfo GetById(Guid id)
        {
            // Returns a list, which is either empty or holds the matching row, not a single item.
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        public static AgendamentoCopiaVideoViewListInfo GetObterAgendamento(DateTime dataHoraAtual)
        {
            CultureInfo ci = new CultureInfo("pt-BR");
            // Gets the weekday name in pt-BR, such as terça-feira or domingo. The switch maps the
            // two names whose accents differ from the column names.
            string diaSemana = ci.DateTimeFormat.GetDayName(dataHoraAtual.DayOfWeek);
            switch (diaSemana)
            {
                case "terça-feira":
                    diaSemana = "Terca";
                    break;
                case "sábado":
                    diaSemana = "Sabado";
                    break;
            }
            // Replace strips "-feira", so Friday gives sexta and a filter of sexta = 1 and Ativo =
            // 1. For Tuesday, the switch has already set Terca, and Replace finds nothing to
            // strip.
            string filter = FilterParser.Format("{0} = 1 and Ativo = 1", diaSemana.Replace("-feira", string.Empty));
            // Sorts by upload limit, lowest first. The time-window TryGet methods below take the
            // first matching row in this order.
            string sortOrder = "UploadMaximo ASC";
            return Get(filter, sortOrder);
        }

        #endregion

        public static Guid GetId(string filter)
        {
            // Returns Guid.Empty when no row matches the filter.
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        public static int GetCount(string filter)
        {
            // The filter is used as a bare condition; GetCountCommand adds WHERE itself.
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        public SortedBindingList<AgendamentoCopiaVideoViewChildInfo> GetSortedList()
        {
            // Wraps this list in a sortable view over the same items, so the list itself keeps its
            // fetch order.
            return new SortedBindingList<AgendamentoCopiaVideoViewChildInfo>(this);
        }

        #region Data Access
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Turns off change notifications and lifts read-only so that ExecuteFetch can add
            // rows; both are restored after the load.
            this.RaiseListChangedEvents = false;
            IsReadOnly = false;
            using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // Rethrows an open failure with the connection attached.
                    throw new DatabaseConnectionException(cn.SqlConnection, ex);
                }
                ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(OtmSqlConnection cn, FilterCriteria criteria)
        {
            string _filter = string.Empty;
            // criteria.Filter must be a bare condition without WHERE. An empty filter selects
            // every row.
            if (criteria.Filter != string.Empty)
                _filter = " WHERE " + criteria.Filter;
            string _sortOrder = string.Empty;
            if (criteria.SortOrder != string.Empty)
                _sortOrder = " ORDER BY " + criteria.SortOrder;

            string _sql = string.Empty;
            // A RowEnd above 0 requests rows RowStart through RowEnd, counted from 1, with both
            // ends included.
            if (criteria.RowEnd > 0)
            {
                // A window starting at row 1 needs only TOP RowEnd, so rows 1 to 20 give TOP 20.
                // Otherwise, ROW_NUMBER numbers the rows by the sort order, or by Id when no order
                // is given, and the outer WHERE keeps rows 21 to 40 when those bounds are
                // requested.
                if (criteria.RowStart == 1)
                    _sql = string.Format("SELECT TOP {0} * FROM dbo.SivWin_AgendamentoCopiaVideo_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, _filter, _sortOrder);
                else
                    _sql = string.Format(
                        "SELECT TOP {3} * " +
                        "FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * " +
                              "FROM dbo.SivWin_AgendamentoCopiaVideo_View WITH (NOLOCK) {1}) as Result " +
                        "WHERE Row >= {2} AND Row <= {3}",
                        _sortOrder != string.Empty ? _sortOrder : " ORDER BY Id", _filter, criteria.RowStart, criteria.RowEnd);
            }
            else
            {
                // With no window, returns every row matching the filter, in sort order if one is
                // given.
                _sql = string.Format("SELECT * FROM dbo.SivWin_AgendamentoCopiaVideo_View WITH (NOLOCK) {0}{1}", _filter, _sortOrder);
            }

            using (OtmSqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = _sql;
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // The child copies its columns while the reader is still on the current
                        // row, so this must run before the next Read.
                        this.Add(AgendamentoCopiaVideoViewChildInfo.Get(dr));
                    }
                }
            }

            // With a window, the list holds only one page, so the total needs a separate count
            // query over the same filter. Without one, the loaded count is the total.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                    _totalRowCount = GetCount(criteria.Filter);
            }
            else
            {
                _totalRowCount = this.Count;
            }
        }
        #endregion

        #region IReportTotalRowCount implementation
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }
        #endregion

        #region Nested classes

        #region Get Id

        /// <summary>
        /// Returns the Id from the first row of the view that matches the filter, through CSLA's
        /// command data portal path.
        /// </summary>
        [Serializable()]
        private class GetIdCommand : CommandBase
        {
            private string _filter;

            private Guid _id = Guid.Empty;
            public Guid Id
            {
                get
                {
                    return _id;
                }
            }

            public GetIdCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cn.SqlConnection, ex);
                    }
                    using (OtmSqlCommand cm = cn.CreateCommand())
                    {
                        string _sql = "SELECT Id FROM dbo.SivWin_AgendamentoCopiaVideo_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                            _sql = _sql + " WHERE " + _filter;
                        cm.CommandType = CommandType.Text;
                        cm.CommandText = _sql;
                        // ExecuteScalar returns the first column of the first row, or null when no
                        // row matches, in which case _id stays Guid.Empty.
                        object result = cm.ExecuteScalar();
                        if (result != null)
                            _id = (Guid)result;
                    }
                }
            }
        }
        #endregion

        #region Get Count
        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            private int _count = 0;
            public int Count
            {
                get { return _count; }
            }

            private string _filter = string.Empty;

            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cn.SqlConnection, ex);
                    }
                    using (OtmSqlCommand cm = cn.CreateCommand())
                    {
                        string _sql = "SELECT count(*) FROM dbo.SivWin_AgendamentoCopiaVideo_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                            _sql = _sql + " WHERE " + _filter;
                        cm.CommandType = CommandType.Text;
                        cm.CommandText = _sql;
                        object result = cm.ExecuteScalar();
                        // count(*) without GROUP BY always returns exactly one row, so the result
                        // holds the count as an int.
                        if (result != null)
                            _count = (int)result;
                    }
                }
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Searches the loaded rows in order with ordinal, case-sensitive string.Equals and returns
        /// the first match, or null when none matches.
        /// </summary>
        public AgendamentoCopiaVideoViewChildInfo FindBy(string nome)
        {
            foreach (AgendamentoCopiaVideoViewChildInfo item in this)
            {
                if (item.Nome.Equals(nome))
                    return item;
            }
            return null;
        }

        #region Métodos TryGet

        /// <summary>
        /// Each TryGet variant leaves the out value null or zero on failure and returns the
        /// Mensagem that ExceptionHandlerBlock.CatchGetBlock filled from the exception, so callers
        /// check the Mensagem instead of catching.
        /// </summary>
        public static Mensagem TryGet(out AgendamentoCopiaVideoViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = AgendamentoCopiaVideoViewListInfo.Get(string.Empty);
            }
            catch (System.Exception exc)
            {
                ExceptionHandlerBlock.CatchGetBlock(exc, ref mensagem);
            }
            return mensagem;
        }

        public static Mensagem TryGet(string filter, out AgendamentoCopiaVideoViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = AgendamentoCopiaVideoViewListInfo.Get(filter);
            }
            catch (System.Exception exc)
            {
                ExceptionHandlerBlock.CatchGetBlock(exc, ref mensagem);
            }
            return mensagem;
        }

        public static Mensagem TryGet(string filter, string sortOrder, out AgendamentoCopiaVideoViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = AgendamentoCopiaVideoViewListInfo.Get(filter, sortOrder);
            }
            catch (System.Exception exc)
            {
                ExceptionHandlerBlock.CatchGetBlock(exc, ref mensagem);
            }
            return mensagem;
        }

        public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out AgendamentoCopiaVideoViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = AgendamentoCopiaVideoViewListInfo.Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (System.Exception exc)
            {
                ExceptionHandlerBlock.CatchGetBlock(exc, ref mensagem);
            }
            return mensagem;
        }

        public static Mensagem TryGetById(Guid id, out AgendamentoCopiaVideoViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = AgendamentoCopiaVideoViewListInfo.GetById(id);
            }
            catch (System.Exception exc)
            {
                ExceptionHandlerBlock.CatchGetBlock(exc, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// count stays 0 when the query fails.
        /// </summary>
        public static Mensagem TryGetCount(string filter, out int count)
        {
            Mensagem mensagem = new Mensagem();
            count = 0;
            try
            {
                count = AgendamentoCopiaVideoViewListInfo.GetCount(filter);
            }
            catch (System.Exception exc)
            {
                ExceptionHandlerBlock.CatchGetBlock(exc, ref mensagem);
            }
            return mensagem;
        }

        public static Mensagem TryGetObterAgendamentos(out AgendamentoCopiaVideoViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                // Loads the active schedules for the current weekday, as read from
                // InternalDateTime.Now.
                businessObject = AgendamentoCopiaVideoViewListInfo.GetObterAgendamento(InternalDateTime.Now);
            }
            catch (System.Exception exc)
            {
                ExceptionHandlerBlock.CatchGetBlock(exc, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// Returns the first of today's active schedules, in UploadMaximo order, whose start-to-end
        /// window contains the current time of day. The out value is null when no window matches or
        /// the load fails.
        /// </summary>
        public static Mensagem TryGetObterAgendamentoValidoDataAtual(out AgendamentoCopiaVideoViewChildInfo businessObject)
        {
            businessObject = null;
            Mensagem mensagem = new Mensagem();
            try
            {
                AgendamentoCopiaVideoViewListInfo list = GetObterAgendamento(InternalDateTime.Now);
                foreach (AgendamentoCopiaVideoViewChildInfo item in list)
                {
                    // Compares only hours, minutes and seconds, so the stored dates do not matter.
                    // Both bounds are inclusive: a window from 08:00 to 18:00 matches at 08:00:00
                    // and at 18:00:00. A window whose end is earlier than its start, such as 22:00
                    // to 02:00, never satisfies this test.
                    TimeSpan tsInicio = new TimeSpan(item.HoraInicio.Hour, item.HoraInicio.Minute, item.HoraInicio.Second);
                    TimeSpan tsFim = new TimeSpan(item.HoraFim.Hour, item.HoraFim.Minute, item.HoraFim.Second);
                    // Reads the current time again on each pass through the loop.
                    TimeSpan tsAtual = new TimeSpan(InternalDateTime.Now.Hour, InternalDateTime.Now.Minute, InternalDateTime.Now.Second);
                    if (tsInicio <= tsAtual && tsFim >= tsAtual)
                    {
                        businessObject = item;
                        break;
                    }
                }
            }
            catch (System.Exception exc)
            {
                ExceptionHandlerBlock.CatchGetBlock(exc, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// Runs the same window search as above but returns the matching row's raw
        /// UploadMaximoBytes. A result of -1 means that no window matched or the load failed.
        /// </summary>
        public static Mensagem TryGetObterTaxaUpload(out int taxaUpload)
        {
            Mensagem mensagem = new Mensagem();
            taxaUpload = -1;
            try
            {
                AgendamentoCopiaVideoViewListInfo list = GetObterAgendamento(InternalDateTime.Now);
                foreach (AgendamentoCopiaVideoViewChildInfo item in list)
                {
                    TimeSpan tsInicio = new TimeSpan(item.HoraInicio.Hour, item.HoraInicio.Minute, item.HoraInicio.Second);
                    TimeSpan tsFim = new TimeSpan(item.HoraFim.Hour, item.HoraFim.Minute, item.HoraFim.Second);
                    TimeSpan tsAtual = new TimeSpan(InternalDateTime.Now.Hour, InternalDateTime.Now.Minute, InternalDateTime.Now.Second);
                    if (tsInicio <= tsAtual && tsFim >= tsAtual)
                    {
                        // Uses the stored value, not UploadMaximo, which is divided by 1024.
                        taxaUpload = item.UploadMaximoBytes;
                        break;
                    }
                }
            }
            catch (System.Exception exc)
            {
                ExceptionHandlerBlock.CatchGetBlock(exc, ref mensagem);
            }
            return mensagem;
        }

        #endregion
    }

}
