/*
 * Reads rows of the camera monitoring view for display. A read-only list fetches the rows through
 * the CSLA DataPortal, building a SELECT from a caller-supplied filter, a sort order and an
 * optional row window. Each reader row becomes a read-only child item. When there is no paging,
 * the total row count is the number of rows read; a paged fetch runs a separate count query, which
 * lets CSLA data sources show paging. Two small commands return a count or a single Id for a
 * filter, and the Try methods return a Mensagem instead of throwing.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;
using OtimizaCoreSF;
using Otimiza;

namespace SIV.Library.MonitorarEspacoCameras.RegistroMonitoramentoCameras
{
    /// <summary>
    /// Read-only snapshot of one view row; every field is set once from the reader, and none of the
    /// properties has a setter.
    /// </summary>
    [Serializable]
    public class RegistroMonitoramentoCameraViewChildInfo : ReadOnlyBase<RegistroMonitoramentoCameraViewChildInfo>
    {
        #region [ Properties ]

        #region [ Variáveis ]

        /// <summary>
        /// Holds Guid.Empty and empty dates until Fetch reads the row.
        /// </summary>
        private System.Guid _id = System.Guid.Empty;
        [DataObjectField(true, false)]
        public System.Guid Id
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// SmartDate(true) is an empty date. Its EmptyIsMin flag is passed to GetSmartDate, so a
        /// NULL column gives an empty date whose text is empty.
        /// </summary>
        private SmartDate _dataHoraInicio = new SmartDate(true);
        public System.DateTime DataHoraInicio
        {
            get { return _dataHoraInicio.Date; }
        }
        public string DataHoraInicioString
        {
            get { return _dataHoraInicio.Text; }
        }

        /// <summary>
        /// Same handling as the start time, so an unfinished run shows an empty end time.
        /// </summary>
        private SmartDate _dataHoraFinalizacao = new SmartDate(true);
        public System.DateTime DataHoraFinalizacao
        {
            get { return _dataHoraFinalizacao.Date; }
        }
        public string DataHoraFinalizacaoString
        {
            get { return _dataHoraFinalizacao.Text; }
        }

        private string _nomeMaquinaExecucao = string.Empty;
        public string NomeMaquinaExecucao
        {
            get
            {
                return _nomeMaquinaExecucao;
            }
        }

        private string _versaoAplicacaoExecucao = string.Empty;
        public string VersaoAplicacaoExecucao
        {
            get
            {
                return _versaoAplicacaoExecucao;
            }
        }

        private string _versaoModuloMELMELINExecucao = string.Empty;
        public string VersaoModuloMELMELINExecucao
        {
            get
            {
                return _versaoModuloMELMELINExecucao;
            }
        }

        private string _tempoGastoVerificacao = string.Empty;
        public string TempoGastoVerificacao
        {
            get
            {
                return _tempoGastoVerificacao;
            }
        }

        #endregion

        #endregion

        #region [ Overrides ]

        /// <summary>
        /// Identity for CSLA equality, matching the Id of the editable object.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region [ Factory Methods ]

        /// <summary>
        /// The list calls this once per row; the reader must already be positioned on that row.
        /// </summary>
        internal static RegistroMonitoramentoCameraViewChildInfo Get(SafeDataReader dr)
        {
            return new RegistroMonitoramentoCameraViewChildInfo(dr);
        }

        private RegistroMonitoramentoCameraViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region [ DataPortal ]

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        /// <summary>
        /// Uses the same column names as the editable object's fetch, and errors become
        /// DataReaderException. No rules are checked, because the object is read-only.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _dataHoraInicio = dr.GetSmartDate("DataHoraInicio", _dataHoraInicio.EmptyIsMin, DateTimeKind.Local);
                _dataHoraFinalizacao = dr.GetSmartDate("DataHoraFinalizacao", _dataHoraFinalizacao.EmptyIsMin, DateTimeKind.Local);
                _nomeMaquinaExecucao = dr.GetString("NomeMaquinaExecucao");
                _versaoAplicacaoExecucao = dr.GetString("VersaoAplicacaoExecucao");
                _versaoModuloMELMELINExecucao = dr.GetString("VersaoModuloMELMELINExecucao");
                _tempoGastoVerificacao = dr.GetString("TempoGastoVerificacao");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {

        }

        #endregion

    }

    /// <summary>
    /// Implements IReportTotalRowCount so that a CSLA data source can count pages from
    /// TotalRowCount rather than from the rows loaded.
    /// </summary>
    [Serializable]
    public class RegistroMonitoramentoCameraViewListInfo : ReadOnlyListBase<RegistroMonitoramentoCameraViewListInfo, RegistroMonitoramentoCameraViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        /// <summary>
        /// Set during the fetch: the number of loaded rows when not paged, or the count for the
        /// whole filter when paged.
        /// </summary>
        private int _totalRowCount;

        private RegistroMonitoramentoCameraViewListInfo()
        {
            /* Force use of factory methods. */
        }

        /// <summary>
        /// Uses an empty sort and a row window of 0, 0, which ExecuteFetch treats as no paging.
        /// </summary>
        public static RegistroMonitoramentoCameraViewListInfo Get(string filter)
        {
            return RegistroMonitoramentoCameraViewListInfo.Get(filter, string.Empty);
        }

        public static RegistroMonitoramentoCameraViewListInfo Get(string filter, string sortOrder)
        {
            return RegistroMonitoramentoCameraViewListInfo.Get(filter, sortOrder, 0, 0);
        }

        /// <summary>
        /// RetrieveTotalRowCount is always true from here, so every paged fetch also runs the count
        /// query.
        /// </summary>
        public static RegistroMonitoramentoCameraViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            return DataPortal.Fetch<RegistroMonitoramentoCameraViewListInfo>(
                new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        /// <summary>
        /// Builds the filter text with FilterParser.Format. The result is a list, which is empty
        /// when no row matches.
        /// </summary>
        public static RegistroMonitoramentoCameraViewListInfo GetById(System.Guid id)
        {
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        /// <summary>
        /// Returns the Id of the first row the query returns for the filter, or Guid.Empty when
        /// there is none.
        /// </summary>
        public static System.Guid GetId(string filter)
        {
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        /// <summary>
        /// Runs a count over the view with the same filter, independent of any loaded list.
        /// </summary>
        public static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        /// <summary>
        /// Wraps this list in a sortable view for binding.
        /// </summary>
        public SortedBindingList<RegistroMonitoramentoCameraViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<RegistroMonitoramentoCameraViewChildInfo>(this);
        }
        
        /// <summary>
        /// Serializable so it can cross the DataPortal. RowStart and RowEnd are inclusive row
        /// numbers starting at 1, and a RowEnd of 0 means all rows.
        /// </summary>
        [Serializable]
        private class FilterCriteria
        {
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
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
        /// While rows are added, the list is made writable and change events are turned off.
        /// Afterwards it is locked and events are turned back on, so binding sees the finished
        /// list.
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

        /// <summary>
        /// Filter and sort are joined into the SQL text as given, so they must be valid SQL
        /// fragments over the view's columns.
        /// </summary>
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

            string query = string.Empty;
            // Paging branch. For example, RowStart 1 and RowEnd 20 give a SELECT TOP 20 with the
            // filter and the sort.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    query = string.Format("SELECT TOP {0} * FROM dbo.SivWin_RegistroMonitoramentoCameras_View WITH (NOLOCK) {1}{2}",
                        criteria.RowEnd, filter, sortOrder);
                }
                else
                {
                    // Other windows number the rows with ROW_NUMBER over the sort and keep the
                    // rows from RowStart to RowEnd; RowStart 21 and RowEnd 40 return rows 21
                    // through 40. ROW_NUMBER needs an ORDER BY, so an empty sort becomes ORDER BY
                    // (SELECT NULL), which numbers the rows in no defined order.
                    query = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SivWin_RegistroMonitoramentoCameras_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                        sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)", filter, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                // A RowEnd of 0 or less reads every matching row.
                query = string.Format("SELECT * FROM dbo.SivWin_RegistroMonitoramentoCameras_View WITH (NOLOCK) {0}{1}",
                    filter, sortOrder);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = query;

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // Each row becomes one child item through its internal Get.
                    while (dr.Read())
                    {
                        Add(RegistroMonitoramentoCameraViewChildInfo.Get(dr));
                    }
                }
            }

            // A paged fetch needs a separate count for the total, while an unpaged one already
            // holds every matching row.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                {
                    _totalRowCount = GetCount(criteria.Filter);
                }
            }
            else
            {
                _totalRowCount = Count;
            }
        }
        
        /// <summary>
        /// Counts the filtered rows of the view. count(*) comes back as an int, and _count stays 0
        /// if the scalar is null.
        /// </summary>
        [Serializable]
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
                        string query = "SELECT count(*) FROM dbo.SivWin_RegistroMonitoramentoCameras_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                        {
                            query += " WHERE " + _filter;
                        }

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = query;

                        object r = cm.ExecuteScalar();

                        if (r != null)
                        {
                            _count = (int)r;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// ExecuteScalar returns the first column of the first row. With several matches, the Id is
        /// whichever row the server returns first; with no match, Id stays Guid.Empty.
        /// </summary>
        [Serializable]
        private class GetIdCommand : CommandBase
        {
            private string _filter;

            private System.Guid _id = System.Guid.Empty;
            public System.Guid Id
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
                        string query = "SELECT Id FROM dbo.SivWin_RegistroMonitoramentoCameras_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                        {
                            query += " WHERE " + _filter;
                        }

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = query;

                        object r = cm.ExecuteScalar();

                        if (r != null)
                        {
                            _id = (System.Guid)r;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Linear search over the loaded items only. It throws ArgumentException when the Id is not
        /// in this list, even if the row exists in the database.
        /// </summary>
        public RegistroMonitoramentoCameraViewChildInfo FindBy(System.Guid id)
        {
            foreach (RegistroMonitoramentoCameraViewChildInfo item in this)
            {
                if (item.Id.Equals(id)) return item;
            }

            throw new ArgumentException("Elemento não encontrado na lista");
        }

        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        #region [ TryMethods ]

        /// <summary>
        /// The Try overloads mirror the Get overloads: on an exception, CatchGetBlock fills the
        /// message and businessObject stays null.
        /// </summary>
        public static Mensagem TryGet(string filter, out RegistroMonitoramentoCameraViewListInfo businessObject)
        {
            Mensagem exceptionMessage = new Mensagem();

            businessObject = null;

            try
            {
                businessObject = Get(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref exceptionMessage);
            }

            return exceptionMessage;
        }

        public static Mensagem TryGet(string filter, string sortOrder, 
                                      out RegistroMonitoramentoCameraViewListInfo businessObject)
        {
            Mensagem exceptionMessage = new Mensagem();

            businessObject = null;

            try
            {
                businessObject = Get(filter, sortOrder);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref exceptionMessage);
            }

            return exceptionMessage;
        }

        public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd,
                                      out RegistroMonitoramentoCameraViewListInfo businessObject)
        {
            Mensagem exceptionMessage = new Mensagem();

            businessObject = null;

            try
            {
                businessObject = Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref exceptionMessage);
            }

            return exceptionMessage;
        }

        /// <summary>
        /// Uses the same wrapping for GetById; an Id with no row still succeeds and gives an empty
        /// list.
        /// </summary>
        public static Mensagem TryGetById(System.Guid id, out RegistroMonitoramentoCameraViewListInfo businessObject)
        {
            Mensagem exceptionMessage = new Mensagem();

            businessObject = null;

            try
            {
                businessObject = GetById(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref exceptionMessage);
            }

            return exceptionMessage;
        }

        /// <summary>
        /// count stays 0 when the count query fails, and the message then carries the error.
        /// </summary>
        public static Mensagem TryGetCount(string filter, out int count)
        {
            Mensagem exceptionMessage = new Mensagem();

            count = 0;

            try
            {
                count = GetCount(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref exceptionMessage);
            }

            return exceptionMessage;
        }

        #endregion
    }
}
