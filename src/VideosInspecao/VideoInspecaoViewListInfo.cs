/*
 * Loads lists of VideoInspecaoViewChildInfo rows from the dbo.ViewVideoInspecao view and offers
 * in-memory lookups over a loaded list. Every public Get overload funnels into Get(filter,
 * sortOrder, rowStart, rowEnd), which packs a FilterCriteria and hands it to the CSLA DataPortal.
 * DataPortal_Fetch then opens the connection, and ExecuteFetch builds the SELECT, optionally
 * paged, and adds one child per row. Counting and Id lookups run through the nested
 * GetCountCommand and GetIdCommand. The Try methods catch exceptions from these calls and report
 * them through an OtimizaCoreSF.Mensagem. Filters are raw SQL WHERE fragments written against the
 * view's column names.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using ClientDeployment.Library;
using OtimizaCsla;

namespace SIV.Library.VideosInspecao
{
    [Serializable()]
    public class VideoInspecaoViewListInfo : ReadOnlyListBase<VideoInspecaoViewListInfo, VideoInspecaoViewChildInfo>, Csla.Core.IReportTotalRowCount
    {

        #region Atributos/Propriedades
        
        private int _totalRowCount;
        public int TotalRowCount
        {
            get { return this._totalRowCount; }
        }
        
        #endregion

        #region Construtores

        private VideoInspecaoViewListInfo()
        {
            /* disallow direct creation */
        }


        #endregion

        #region Métodos Públicos

        /// <summary>
        /// Pattern shared by the Try methods: the out parameter starts as null and stays null if
        /// loading throws, and the exception and the message are passed to CatchGetBlock; callers
        /// must check the message before using the list.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGetPorInspecaoId(int inspecaoId, out VideoInspecaoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem result = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = GetPorInspecaoId(inspecaoId);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref result);
            }
            return result;
        }

        public static OtimizaCoreSF.Mensagem TryGet(string filter, out VideoInspecaoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem result = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref result);
            }
            return result;
        }

        public static OtimizaCoreSF.Mensagem TryGetNaoCopiados(out VideoInspecaoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem result = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            // Not copied yet means the destination subfolder is null or empty; string.Format has
            // no arguments here and only returns the literal.
            string filtro = string.Format(" ArquivoSubPastaDestino IS NULL OR ArquivoSubPastaDestino = '' ");
            try
            {
                businessObject = Get(filtro);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref result);
            }
            return result;
        }

        /// <summary>
        /// Same not-copied filter as TryGetNaoCopiados, but only the number of rows is fetched
        /// through GetCountCommand; count stays 0 on failure.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGetNaoCopiadosCount(out int count)
        {
            OtimizaCoreSF.Mensagem result = new OtimizaCoreSF.Mensagem();
            count = 0;

            string filtro = string.Format(" ArquivoSubPastaDestino IS NULL OR ArquivoSubPastaDestino = '' ");
            try
            {
                count = GetCount(filtro);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref result);
            }
            return result;
        }

        /// <summary>
        /// agendamento is read before the try block, so a null argument throws instead of being
        /// reported in the message.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGetNaoCopiados(SIV.Library.AgendamentosCopiaVideos.AgendamentoCopiaVideoViewChildInfo agendamento, out VideoInspecaoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem result = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            string filtro = string.Empty;
            // A not-copied row is picked when it has no failure time, failed before today's
            // midnight, or belongs to a different schedule, so a row that failed today under this
            // same schedule is left out until the next day. When the schedule allows it, only
            // files created after midnight of CopiarVideoAPartirDataHora's date are included.
            // Dates use the sortable "s" pattern, yyyy-MM-ddTHH:mm:ss, with a zero time.
            if (agendamento.PermitirCopiarVideoAPartirDataEspecifica)
            {
                filtro = string.Format("((FalhaCopiaDataHora < '{0}' OR FalhaCopiaDataHora is null) OR AgendamentoId <> '{1}') AND ArquivoCriadoDataHora > '{2}' AND (ArquivoSubPastaDestino IS NULL OR ArquivoSubPastaDestino = '')", Otimiza.InternalDateTime.Now.Date.ToString("s"), agendamento.Id, agendamento.CopiarVideoAPartirDataHora.Date.ToString("s"));
            }
            else
            {
                filtro = string.Format("((FalhaCopiaDataHora < '{0}' OR FalhaCopiaDataHora is null) OR AgendamentoId <> '{1}') AND (ArquivoSubPastaDestino IS NULL OR ArquivoSubPastaDestino = '')", Otimiza.InternalDateTime.Now.Date.ToString("s"), agendamento.Id);
            }

            try
            {
                // Rows 1 to 1000 take the TOP path in ExecuteFetch, so at most 1000 rows are
                // returned, highest Id first.
                businessObject = Get(filtro, "Id DESC", 1, 1000);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref result);
            }
            return result;
        }

        public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, out VideoInspecaoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem result = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter, sortOrder);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref result);
            }
            return result;
        }

        public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out VideoInspecaoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem result = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref result);
            }
            return result;
        }

        public static OtimizaCoreSF.Mensagem TryGetById(int id, out VideoInspecaoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem result = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = GetById(id);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref result);
            }
            return result;
        }

        public static OtimizaCoreSF.Mensagem TryGetCount(string filter, out int count)
        {
            OtimizaCoreSF.Mensagem result = new OtimizaCoreSF.Mensagem();
            count = 0;
            try
            {
                count = GetCount(filter);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref result);
            }
            return result;
        }

        public static OtimizaCoreSF.Mensagem TryGetValidarvideosNaoCopiados(out VideoInspecaoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem result = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            string filter = string.Empty;
            // Picks not-copied videos whose inspection happened before today's midnight.
            filter = string.Format("(ArquivoSubPastaDestino IS NULL OR ArquivoSubPastaDestino = '') AND DataHoraInspecao < '{0}'", Otimiza.InternalDateTime.Now.Date.ToString("s"));

            try
            {
                // Row range 1..1 becomes SELECT TOP 1 ordered by Id DESC, so the list holds at
                // most the single matching row with the highest Id.
                businessObject = Get(filter, "Id DESC", 1, 1);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref result);
            }
            return result;
        }

        #endregion

        #region Métodos para Tabelas Filhas

        public static VideoInspecaoViewListInfo GetPorInspecaoId(int inspecaoId)
        {
            // The integer is quoted inside the filter; for example, inspecaoId 42 gives InspecaoId
            // = '42'.
            return VideoInspecaoViewListInfo.Get(string.Format(" InspecaoId = '{0}' ", inspecaoId));
        }

        /// <summary>
        /// Filters the already loaded items in memory, without a database call. The new list is
        /// unlocked only while items are added and is locked again before it is returned, keeping
        /// the read-only contract of ReadOnlyListBase.
        /// </summary>
        public VideoInspecaoViewListInfo ObterListaPorCameraId(Guid cameraGravacaoId)
        {
            VideoInspecaoViewListInfo lista = new VideoInspecaoViewListInfo();
            lista.IsReadOnly = false;
            foreach (VideoInspecaoViewChildInfo item in this)
            {
                if (item.CameraGravacaoId == cameraGravacaoId)
                {
                    lista.Add(item);
                }
            }
            lista.IsReadOnly = true;
            return lista;
        }

        public bool ObterChildPorNome(string nomeArquivo, Guid cameraGravacaoId, out VideoInspecaoViewChildInfo item)
        {
            item = null;
            // The prefix is the first hyphen-separated group of the camera Guid's text, eight hex
            // digits, which is the same prefix VideoSelecionadoChild.CaminhoDestinoCompleto puts
            // before copied file names. Example: a Guid starting "1a2b3c4d-" turns "cam.mp4" into
            // "1a2b3c4dcam.mp4", while a name already starting with the prefix is left as is.
            string identificacao = cameraGravacaoId.ToString().Split('-')[0];
            if (!nomeArquivo.StartsWith(identificacao))
            {
                nomeArquivo = string.Format("{0}{1}", identificacao, nomeArquivo);
            }
            // Both name and camera must match; the first match wins and true is returned,
            // otherwise item stays null and the method returns false.
            foreach (VideoInspecaoViewChildInfo childItem in this)
            {
                if (childItem.ArquivoNome == nomeArquivo && childItem.CameraGravacaoId == cameraGravacaoId)
                {
                    item = childItem;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Scans every item for the earliest and latest ArquivoCriadoDataHora. With an empty list
        /// the outputs keep their starting values, MaxValue and MinValue, so the first date ends up
        /// after the last one; the return value is true in both cases.
        /// </summary>
        public bool ObterDataArquivos(out DateTime dataHoraPrimeiroVideo, out DateTime dataHoraUltimoVideo)
        {
            dataHoraPrimeiroVideo = DateTime.MaxValue;
            dataHoraUltimoVideo = DateTime.MinValue;

            foreach (VideoInspecaoViewChildInfo item in this)
            {
                if (item.ArquivoCriadoDataHora < dataHoraPrimeiroVideo)
                {
                    dataHoraPrimeiroVideo = item.ArquivoCriadoDataHora;
                }

                if (item.ArquivoCriadoDataHora > dataHoraUltimoVideo)
                {
                    dataHoraUltimoVideo = item.ArquivoCriadoDataHora;
                }
            }

            return true;
        }

        #endregion

        #region Regras de Negócio

        #endregion

        #region Métodos de Obtenção de Lista
        public static VideoInspecaoViewListInfo Get(string filter)
        {
            return VideoInspecaoViewListInfo.Get(filter, String.Empty);
        }

        public static VideoInspecaoViewListInfo Get(string filter, string sortOrder)
        {
            return VideoInspecaoViewListInfo.Get(filter, sortOrder, 0, 0);
        }

        /// <summary>
        /// rowStart and rowEnd are 1-based and inclusive, and rowEnd 0 disables paging. The sort
        /// order passes through FilterParser.Parse before it reaches ExecuteFetch, while the filter
        /// is passed on unchanged and becomes the WHERE clause.
        /// </summary>
        public static VideoInspecaoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {

            // Create the criteria object and invoke the DP_Fetch
            FilterCriteria criteria = new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true);
            // DataPortal.Fetch creates the list through the private constructor and calls
            // DataPortal_Fetch with this criteria.
            return DataPortal.Fetch<VideoInspecaoViewListInfo>(criteria);
        }

        public static VideoInspecaoViewListInfo GetById(int id)
        {
            return VideoInspecaoViewListInfo.Get(FilterParser.Format(@"Id = {0}", id));
        }

        /// <summary>
        /// Returns the Id from the first row the query yields, in no set order, or 0 when no row
        /// matches.
        /// </summary>
        public static int GetId(string filter)
        {
            // Create the criteria object and invoke the DP_Executa
            GetIdCommand criteria = new GetIdCommand(filter);
            return DataPortal.Execute(criteria).Id;
        }

        /// <summary>
        /// count(*) always yields one row, so the result is the number of matching rows, or 0 for
        /// none.
        /// </summary>
        public static int GetCount(string filter)
        {
            // Create the criteria object and invoke the DP_Executa
            GetCountCommand criteria = new GetCountCommand(filter);
            return DataPortal.Execute(criteria).Count;
        }

        public SortedBindingList<VideoInspecaoViewChildInfo> GetSortedList()
        {
            // Wraps this list in a CSLA SortedBindingList so that bound controls can sort it.
            return new SortedBindingList<VideoInspecaoViewChildInfo>(this);
        }

        #endregion

        #region data access

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // List change events are muted and the read-only lock is lifted only while rows are
            // added, so bound controls are not notified once per row; both are restored after the
            // connection closes.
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
                    // A failure to open is wrapped in DatabaseConnectionException together with
                    // the connection, which separates it from query errors raised later by
                    // ExecuteFetch.
                    throw new DatabaseConnectionException(cn, ex);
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
                filter = " WHERE " + criteria.Filter;

            string sortOrder = string.Empty;
            if (criteria.SortOrder != string.Empty)
                sortOrder = " ORDER BY " + criteria.SortOrder;

            string strSql = string.Empty;
            // Example: with RowStart 21 and RowEnd 40, the filtered view is numbered by the sort
            // order and rows 21 to 40 are kept, up to 20 rows; with RowStart 1 and RowEnd 40, the
            // subquery is skipped and SELECT TOP 40 applies the filter and sort directly.
            if (criteria.RowEnd > 0)
            {

                if (criteria.RowStart == 1)
                {
                    // WITH (NOLOCK) reads without shared locks, so rows from transactions that are
                    // not yet committed may appear.
                    strSql = string.Format("SELECT TOP {0} * " +
                                           "FROM dbo.ViewVideoInspecao WITH (NOLOCK) {1}{2}",
                                            criteria.RowEnd, filter, sortOrder);
                }
                else
                {
                    // ROW_NUMBER needs an ORDER BY inside OVER, so ORDER BY (SELECT NULL) is used
                    // when no sort is given, which numbers the rows in an unspecified order.
                    // sortOrder already carries the ORDER BY keyword, which is why it fits inside
                    // OVER(...) as is.
                    strSql = string.Format("SELECT TOP {3} * " + 
                                           "FROM (SELECT ROW_NUMBER() " +
                                           "OVER ({0}) AS Row, * FROM dbo.ViewVideoInspecao WITH (NOLOCK) {1}) as Result " +
                                           "WHERE Row >= {2} " +
                                           "AND Row <= {3}",
                                           sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)", filter, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                strSql = string.Format("SELECT * " +
                                       "FROM dbo.ViewVideoInspecao WITH (NOLOCK) {0}{1}", filter, sortOrder);
            }

            using (SqlCommand command = cn.CreateCommand())
            {

                // set the query
                command.CommandType = CommandType.Text;
                command.CommandText = strSql;
                // The timeout is 150 seconds, longer than the ADO.NET default of 30.
                command.CommandTimeout = 150;

                using (SafeDataReader data = new SafeDataReader(command.ExecuteReader()))
                {
                    // Each row becomes a child through VideoInspecaoViewChildInfo.Get, which reads
                    // the columns by name while the reader sits on that row.
                    while (data.Read())
                    {
                        this.Add(VideoInspecaoViewChildInfo.Get(data));
                    }
                }
            }
        }

        #endregion

        #region Find
        /// <summary>
        /// Linear search by Id over the loaded items; unlike ObterChildPorNome, it throws
        /// ArgumentException when nothing matches, so call it only for ids known to be in the list.
        /// </summary>
        public VideoInspecaoViewChildInfo FindBy(int id)
        {
            foreach (VideoInspecaoViewChildInfo _videoInspecaoChildInfo in this)
            {
                if (_videoInspecaoChildInfo.Id.Equals(id))
                {
                    return _videoInspecaoChildInfo;
                }
            }

            throw new ArgumentException("Elemento não encontrado na lista");
        }
        #endregion

        #region FilterCriteria ViewListInfo

        /// <summary>
        /// Serializable because DataPortal may carry the criteria to a remote application server
        /// before DataPortal_Fetch runs.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public int RowStart;
            public int RowEnd;
            public bool RetrieveTotalRowCount;
            public string Filter = String.Empty;
            public string SortOrder = String.Empty;

            public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
            {
                Filter = filter;
                SortOrder = sortOrder;
                this.RowStart = rowStart;
                this.RowEnd = rowEnd;
                this.RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }

        #endregion

        #region Implementação da Interface IReportTotalRowCount

        #endregion

        #region CommandBase Classes

        /// <summary>
        /// Run with DataPortal.Execute, which invokes DataPortal_Execute and returns the command,
        /// carrying the filled Count, back to GetCount.
        /// </summary>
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

                    using (SqlCommand command = cn.CreateCommand())
                    {
                        string strSql = "SELECT count(*) " +
                                         "FROM dbo.ViewVideoInspecao WITH (NOLOCK)";

                        // Same filter rule as ExecuteFetch: an empty filter means no WHERE clause,
                        // and every row is counted.
                        if (_filter != string.Empty)
                            strSql += " WHERE " + _filter;

                        // set the query
                        command.CommandType = CommandType.Text;
                        command.CommandText = strSql;
                        object count = command.ExecuteScalar();
                        // ExecuteScalar yields null only when there is no row, which count(*) does
                        // not produce; the result is unboxed straight to int.
                        if (null != count)
                            this._count = (int)count;
                    }
                }

            }
        }

        #endregion

        #region GetIdCommand

        /// <summary>
        /// Works like GetCountCommand, but keeps the Id of the first row the query yields.
        /// </summary>
        [Serializable()]
        private class GetIdCommand : CommandBase
        {
            private int _id;
            private string _filter;


            public int Id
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

                    using (SqlCommand command = cn.CreateCommand())
                    {
                        string strSql = "SELECT Id " +
                                         "FROM dbo.ViewVideoInspecao WITH (NOLOCK)";

                        if (_filter != string.Empty)
                            strSql += " WHERE " + _filter;

                        // set the query
                        command.CommandType = CommandType.Text;
                        command.CommandText = strSql;
                        object id = command.ExecuteScalar();
                        // With no matching row, ExecuteScalar returns null and Id stays 0.
                        if (null != id)
                            this._id = (int)id;
                    }
                }

            }
        }

        #endregion
    }
}
