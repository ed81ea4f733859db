/*
 * Represents one inspection video record as a CSLA editable business object, holding where the
 * file came from and where it was copied to, its dates, size and duration, and any copy failure.
 * Each setter normalises its input and reports the change, so the framework tracks dirtiness and
 * re-runs rules. Instances come from New, Get or GetChild: New and Get go through the DataPortal,
 * which calls the DataPortal_ methods that open a SQL connection and run stored procedures. Save
 * inserts or updates depending on whether the object is new, and both delete routes end in the
 * same delete procedure. The Try methods wrap the factory calls and return a Mensagem instead of
 * letting exceptions escape.
 */
using System;
using System.ComponentModel;
using Csla;
using Csla.Data;
using Csla.Validation;
using PrincipalLibrary;
using CoreLibrary;
using System.Data.SqlClient;
using OtimizaCoreSF;
using PrincipalLibrary.Historicos;
using OtimizaCsla;

namespace SIV.Library.VideosInspecao
{
    /// <summary>
    /// Serializable so the DataPortal can move the object between client and server.
    /// </summary>
    [Serializable]
    public class VideoInspecao : HistoricoBusinessBase<VideoInspecao>
    {
        #region Properties

        [NotNotifyPropertyChange, DataObjectField(true, true)]
        public int Id
        {
            get { return _id; }
        }
        private int _id = 0;
        [NotNotifyPropertyChange]
        public int InspecaoId
        {
            get { return _inspecaoId; }
            set
            {
                if (!_inspecaoId.Equals(value))
                {
                    _inspecaoId = value;
                    PropertyHasChanged("InspecaoId");
                }
            }
        }
        private int _inspecaoId = 0;
        [NotNotifyPropertyChange]
        public string ArquivoCaminhoOrigem
        {
            get { return _arquivoCaminhoOrigem; }
            set
            {
                // Null becomes empty and surrounding spaces are removed, so "  a.mp4 " and "a.mp4"
                // count as the same value and raise no change. The other trimmed string setters
                // use the same normalisation.
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_arquivoCaminhoOrigem.Equals(value))
                {
                    _arquivoCaminhoOrigem = value;
                    PropertyHasChanged("ArquivoCaminhoOrigem");
                }
            }
        }
        private string _arquivoCaminhoOrigem = string.Empty;
        [NotNotifyPropertyChange]
        public string ArquivoSubPastaDestino
        {
            get { return _arquivoSubPastaDestino; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_arquivoSubPastaDestino.Equals(value))
                {
                    _arquivoSubPastaDestino = value;
                    PropertyHasChanged("ArquivoSubPastaDestino");
                }
            }
        }
        private string _arquivoSubPastaDestino = string.Empty;

        public string ArquivoNome
        {
            get { return _arquivoNome; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_arquivoNome.Equals(value))
                {
                    _arquivoNome = value;
                    PropertyHasChanged("ArquivoNome");
                }
            }
        }
        private string _arquivoNome = string.Empty;
        /// <summary>
        /// Getter and setter work on the SmartDate's DateTime, which is DateTime.MinValue while the
        /// date is empty. The setter replaces the whole SmartDate rather than changing it in place.
        /// </summary>
        [NotNotifyPropertyChange]
        public DateTime ArquivoCopiadoDataHora
        {
            get { return _arquivoCopiadoDataHora.Date; }
            set
            {
                if (!_arquivoCopiadoDataHora.Date.Equals(value))
                {
                    _arquivoCopiadoDataHora = new SmartDate(value);
                    PropertyHasChanged("ArquivoCopiadoDataHora");
                }
            }
        }
        /// <summary>
        /// Starts as an empty SmartDate with EmptyIsMin true. FetchObject reuses that flag, and
        /// DBValue turns the empty value into a database null on insert and update.
        /// </summary>
        private SmartDate _arquivoCopiadoDataHora = new SmartDate(DateTime.MinValue, true);
        /// <summary>
        /// Text view of the same backing field as ArquivoCopiadoDataHora. Assigning it makes the
        /// SmartDate parse the string, so both properties change together, which is why
        /// AddCommonRules links them as dependent properties.
        /// </summary>
        [NotNotifyPropertyChange]
        public string ArquivoCopiadoDataHoraString
        {
            get { return _arquivoCopiadoDataHora.Text; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_arquivoCopiadoDataHora.Equals(value))
                {
                    _arquivoCopiadoDataHora.Text = value;
                    PropertyHasChanged("ArquivoCopiadoDataHoraString");
                }
            }
        }
        /// <summary>
        /// Same pattern as the copy date, over its own SmartDate field, with a paired string
        /// property below.
        /// </summary>
        [NotNotifyPropertyChange]
        public DateTime ArquivoCriadoDataHora
        {
            get { return _arquivoCriadoDataHora.Date; }
            set
            {
                if (!_arquivoCriadoDataHora.Date.Equals(value))
                {
                    _arquivoCriadoDataHora = new SmartDate(value);
                    PropertyHasChanged("ArquivoCriadoDataHora");
                }
            }
        }
        private SmartDate _arquivoCriadoDataHora = new SmartDate(DateTime.MinValue, true);
        [NotNotifyPropertyChange]
        public string ArquivoCriadoDataHoraString
        {
            get { return _arquivoCriadoDataHora.Text; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_arquivoCriadoDataHora.Equals(value))
                {
                    _arquivoCriadoDataHora.Text = value;
                    PropertyHasChanged("ArquivoCriadoDataHoraString");
                }
            }
        }
        /// <summary>
        /// Unlike the other text setters this one does not trim, so leading or trailing spaces are
        /// kept and count toward the 10-character limit in AddCommonRules.
        /// </summary>
        [NotNotifyPropertyChange]
        public string ArquivoDuracao
        {
            get { return _arquivoDuracao; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_arquivoDuracao.Equals(value))
                {
                    _arquivoDuracao = value;
                    PropertyHasChanged("ArquivoDuracao");
                }
            }
        }
        private string _arquivoDuracao = string.Empty;
        /// <summary>
        /// Read-only: set from the CreateCriteria in DataPortal_Create or from the reader, never
        /// through a setter.
        /// </summary>
        [NotNotifyPropertyChange]
        public Guid CameraGravacaoId
        {
            get { return _cameraGravacaoId; }
        }
        private Guid _cameraGravacaoId = Guid.Empty;
        [NotNotifyPropertyChange]
        public double SegundosGastosCopia
        {
            get { return _segundosGastosCopia; }
            set
            {
                if (!_segundosGastosCopia.Equals(value))
                {
                    _segundosGastosCopia = value;
                    PropertyHasChanged("SegundosGastosCopia");
                }
            }
        }
        private double _segundosGastosCopia = 0;
        [NotNotifyPropertyChange]
        public double TamanhoArquivo
        {
            get { return _tamanhoArquivo; }
            set
            {
                if (!_tamanhoArquivo.Equals(value))
                {
                    _tamanhoArquivo = value;
                    PropertyHasChanged("TamanhoArquivo");
                }
            }
        }
        private double _tamanhoArquivo = 0;
        public string UsuarioNomeCopiouVideo
        {
            get { return _usuarioNomeCopiouVideo; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_usuarioNomeCopiouVideo.Equals(value))
                {
                    _usuarioNomeCopiouVideo = value;
                    PropertyHasChanged("UsuarioNomeCopiouVideo");
                }
            }
        }
        private string _usuarioNomeCopiouVideo = string.Empty;
        [NotNotifyPropertyChange]
        public Guid AgendamentoId
        {
            get { return _agendamentoId; }
            set
            {
                if (!_agendamentoId.Equals(value))
                {
                    _agendamentoId = value;
                    PropertyHasChanged("AgendamentoId");
                }
            }
        }
        private Guid _agendamentoId = Guid.Empty;
        /// <summary>
        /// No rule ties this flag to FalhaCopiaDescricao or FalhaCopiaDataHora; the three values
        /// are stored independently.
        /// </summary>
        [NotNotifyPropertyChange]
        public bool OcorreuFalhaCopia
        {
            get { return _ocorreuFalhaCopia; }
            set
            {
                if (!_ocorreuFalhaCopia.Equals(value))
                {
                    _ocorreuFalhaCopia = value;
                    PropertyHasChanged("OcorreuFalhaCopia");
                }
            }
        }
        private bool _ocorreuFalhaCopia = false;
        [NotNotifyPropertyChange]
        public string FalhaCopiaDescricao
        {
            get { return _falhaCopiaDescricao; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_falhaCopiaDescricao.Equals(value))
                {
                    _falhaCopiaDescricao = value;
                    PropertyHasChanged("FalhaCopiaDescricao");
                }
            }
        }
        private string _falhaCopiaDescricao = string.Empty;
        [NotNotifyPropertyChange]
        public DateTime FalhaCopiaDataHora
        {
            get { return _falhaCopiaDataHora.Date; }
            set
            {
                if (!_falhaCopiaDataHora.Date.Equals(value))
                {
                    _falhaCopiaDataHora = new SmartDate(value);
                    PropertyHasChanged("FalhaCopiaDataHora");
                }
            }
        }
        private SmartDate _falhaCopiaDataHora = new SmartDate(DateTime.MinValue, true);
        /// <summary>
        /// Read-only and formatted with a fixed day-first pattern instead of SmartDate.Text. An
        /// empty date still yields DateTime.MinValue, shown as 01/01/0001 00:00:00, and the slashes
        /// and colons follow the current culture's separators.
        /// </summary>
        public string FalhaCopiaDataHoraString
        {
            get
            {
                return _falhaCopiaDataHora.Date.ToString("dd/MM/yyyy HH:mm:ss");
            }
        }
        /// <summary>
        /// Read-only; it is the value GetIdValue returns, so the framework identifies the object by
        /// it rather than by Id.
        /// </summary>
        [NotNotifyPropertyChange]
        public Guid RegistroId
        {
            get { return _registroId; }
        }
        private Guid _registroId = Guid.Empty;

        #endregion

        #region Override Methods

        /// <summary>
        /// Returns RegistroId, not the database Id, so the object already has an identity right
        /// after New, before any insert assigns Id.
        /// </summary>
        protected override object GetIdValue()
        {
            return _registroId;
        }

        #endregion

        #region Validation Rules

        /// <summary>
        /// Rotina que adiciona as regras customizadas.
        /// </summary>
        private void AddCustomRules()
        {

        }

        /// <summary>
        /// Rotina que adiciona as regras comuns.
        /// </summary>
        private void AddCommonRules()
        {
            // ArquivoCaminhoOrigem, ArquivoNome and ArquivoDuracao are required, so an object
            // fresh from New is invalid until all three are filled. ArquivoSubPastaDestino may
            // stay empty but is limited to 50 characters.
            ValidationRules.AddRule(CommonRules.StringRequired, "ArquivoCaminhoOrigem");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("ArquivoCaminhoOrigem", 255));

            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("ArquivoSubPastaDestino", 50));

            ValidationRules.AddRule(CommonRules.StringRequired, "ArquivoNome");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("ArquivoNome", 100));

            // The third argument makes the link two-way: a change to either the date or its string
            // form re-checks the rules of the other, since both read one SmartDate.
            ValidationRules.AddDependantProperty("ArquivoCopiadoDataHora", "ArquivoCopiadoDataHoraString", true);

            ValidationRules.AddDependantProperty("ArquivoCriadoDataHora", "ArquivoCriadoDataHoraString", true);

            ValidationRules.AddRule(CommonRules.StringRequired, "ArquivoDuracao");
            // Limit of 10 characters; a value such as 00:12:34 uses 8.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("ArquivoDuracao", 10));
        }

        /// <summary>
        /// Rotina que adiciona as regras básicas.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region Authorization Rules

        /// <summary>
        /// Regra para Copiar Vídeos.
        /// </summary>
        public static bool CanCopiarVideos()
        {
            // Each authorization check is a single role membership test on the current CSLA user,
            // with the role name used exactly as written.
            if (ApplicationContext.User.IsInRole("CopiarVideosValidadosGet")) return true;

            return false;
        }

        /// <summary>
        /// Regra para Excluir Vídeos.
        /// </summary>
        public static bool CanExcluirVideos()
        {
            if (ApplicationContext.User.IsInRole("ExluirVideosValidadosGet")) return true;

            return false;
        }

        /// <summary>
        /// Regras para pegar um object.
        /// </summary>
        public static bool CanGetObject()
        {
            if (ApplicationContext.User.IsInRole("VideosGet")) return true;

            return false;
        }

        /// <summary>
        /// Regras para adicionar um object.
        /// </summary>
        public static bool CanAddObject()
        {
            if (ApplicationContext.User.IsInRole("VideosAdd")) return true;

            return false;
        }

        /// <summary>
        /// Regras para alterar um object.
        /// </summary>
        public static bool CanUpdateObject()
        {
            if (ApplicationContext.User.IsInRole("VideosUpdate")) return true;

            return false;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Construtor de VideoInspecao.
        /// </summary>
        protected VideoInspecao() { /* Require use of factory methods */ }

        /// <summary>
        /// Retorna um novo object VideoInspecao.
        /// </summary>
        public static VideoInspecao New(Guid registroId, Guid cameraGravacaoId)
        {
            // DataPortal.Create ends in DataPortal_Create, which stores the two ids; every other
            // field keeps its default.
            return DataPortal.Create<VideoInspecao>(new CreateCriteria(registroId, cameraGravacaoId));
        }

        /// <summary>
        /// Retorna um object VideoInspecao.
        /// </summary>
        public static VideoInspecao Get(int id)
        {
            // DataPortal.Fetch ends in DataPortal_Fetch with this Id; a missing row does not throw
            // here (see ExecuteFetch).
            return DataPortal.Fetch<VideoInspecao>(new Criteria(id));
        }

        /// <summary>
        /// Rotina que deleta o VideosInspecao.
        /// </summary>
        public static void Delete(int id)
        {
            // Deletes by Id without loading the object first; the Criteria routes to
            // DataPortal_Delete.
            DataPortal.Delete(new Criteria(id));
        }

        #endregion

        #region DataPortal Methods

        /// <summary>
        /// RunLocal keeps creation on the calling machine, since it only copies the criteria and
        /// needs no database. CheckRules runs at the end so the required-field rules are already
        /// broken on the new object.
        /// </summary>
        [RunLocal]
        private void DataPortal_Create(CreateCriteria criteria)
        {
            this._registroId = criteria.RegistroId;
            this._cameraGravacaoId = criteria.CameraGravacaoId;

            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Rotina que faz a carga.
        /// </summary>
        /// <param name="criteria">Critérios de carga.</param>
        private void DataPortal_Fetch(Criteria criteria)
        {
            // Opening failures are wrapped in DatabaseConnectionException together with the
            // connection. Insert, update and delete repeat the same open-and-wrap pattern.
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
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cmd = cn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.CommandText = "GetVideoInspecao";
                cmd.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    // ReadData decides whether a row is present. When it returns false, the object
                    // keeps its default values, rules are checked so the required fields show as
                    // broken, and no exception is raised, so the caller gets an object rather than
                    // an error.
                    if (!ReadData(dr))
                    {
                        ValidationRules.CheckRules();

                        return;
                    }
                    // FetchObject and FetchChildren must run inside this using block, while the
                    // reader is still open.
                    FetchObject(dr);
                    FetchChildren(dr);
                }
            }
        }
        /// <summary>
        /// Rotina que carrega o objeto através do DataReader.
        /// </summary>
        /// <param name="dr">DataReader.</param>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                // SafeDataReader turns database nulls into defaults (0, empty string, Guid.Empty,
                // false), so nullable columns load without errors. A missing column or a wrong
                // type still throws and is wrapped below.
                _id = dr.GetInt32("Id");
                _inspecaoId = dr.GetInt32("InspecaoId");
                _arquivoCaminhoOrigem = dr.GetString("ArquivoCaminhoOrigem");
                _arquivoSubPastaDestino = dr.GetString("ArquivoSubPastaDestino");
                _arquivoNome = dr.GetString("ArquivoNome");
                // Passing the field's current EmptyIsMin keeps the same empty convention as the
                // initialiser, so a null column comes back as an empty date at DateTime.MinValue.
                _arquivoCopiadoDataHora = dr.GetSmartDate("ArquivoCopiadoDataHora", _arquivoCopiadoDataHora.EmptyIsMin, DateTimeKind.Local);
                _arquivoCriadoDataHora = dr.GetSmartDate("ArquivoCriadoDataHora", _arquivoCriadoDataHora.EmptyIsMin, DateTimeKind.Local);
                _arquivoDuracao = dr.GetString("ArquivoDuracao");
                _cameraGravacaoId = dr.GetGuid("CameraGravacaoId");
                _segundosGastosCopia = dr.GetDouble("SegundosGastosCopia");
                _tamanhoArquivo = dr.GetDouble("TamanhoArquivo");
                _usuarioNomeCopiouVideo = dr.GetString("UsuarioNomeCopiouVideo");
                _agendamentoId = dr.GetGuid("AgendamentoId");
                _ocorreuFalhaCopia = dr.GetBoolean("OcorreuFalhaCopia");
                _falhaCopiaDescricao = dr.GetString("FalhaCopiaDescricao");
                _falhaCopiaDataHora = dr.GetSmartDate("FalhaCopiaDataHora", _falhaCopiaDataHora.EmptyIsMin, DateTimeKind.Local);
                _registroId = dr.GetGuid("RegistroId");
            }
            catch (Exception ex)
            {
                // Any read failure becomes a DataReaderException built from the original
                // exception.
                throw new DataReaderException(ex);
            }

            // Rules are checked after loading, so a stored row that breaks them is reported as
            // invalid. For example, an ArquivoNome over 100 characters would fail its rule.
            ValidationRules.CheckRules();
        }
        /// <summary>
        /// Rotina que carrega os filhos através do DataReader.
        /// </summary>
        /// <param name="dr">DataReader.</param>
        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// Insere o objeto no banco de dados.
        /// </summary>
        protected override void DataPortal_Insert()
        {
            // Called through Save for a new object; the insert and the child update share one
            // connection.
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
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cmd = cn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.CommandText = "AddVideoInspecao";

                AddInsertParameters(cmd);

                try
                {
                    // Any SqlException goes to CheckDataBaseRules, which always throws, so @NewId
                    // below is read only after a successful insert.
                    cmd.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
                // The procedure must set @NewId, because a null output would make the int cast
                // throw. This key is what later updates and deletes use.
                _id = (int)cmd.Parameters["@NewId"].Value;
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            // Every field except Id is sent. Dates use DBValue so empty SmartDates reach the
            // database as null.
            cm.Parameters.AddWithValue("@InspecaoId", _inspecaoId);
            cm.Parameters.AddWithValue("@ArquivoCaminhoOrigem", _arquivoCaminhoOrigem);
            cm.Parameters.AddWithValue("@ArquivoSubPastaDestino", _arquivoSubPastaDestino);
            cm.Parameters.AddWithValue("@ArquivoNome", _arquivoNome);
            cm.Parameters.AddWithValue("@ArquivoCopiadoDataHora", _arquivoCopiadoDataHora.DBValue);
            cm.Parameters.AddWithValue("@ArquivoCriadoDataHora", _arquivoCriadoDataHora.DBValue);
            cm.Parameters.AddWithValue("@ArquivoDuracao", _arquivoDuracao);
            cm.Parameters.AddWithValue("@CameraGravacaoId", _cameraGravacaoId);
            cm.Parameters.AddWithValue("@SegundosGastosCopia", _segundosGastosCopia);
            cm.Parameters.AddWithValue("@TamanhoArquivo", _tamanhoArquivo);
            cm.Parameters.AddWithValue("@UsuarioNomeCopiouVideo", _usuarioNomeCopiouVideo);
            cm.Parameters.AddWithValue("@AgendamentoId", _agendamentoId);
            cm.Parameters.AddWithValue("@OcorreuFalhaCopia", _ocorreuFalhaCopia);
            cm.Parameters.AddWithValue("@FalhaCopiaDescricao", _falhaCopiaDescricao);
            cm.Parameters.AddWithValue("@FalhaCopiaDataHora", _falhaCopiaDataHora.DBValue);
            cm.Parameters.AddWithValue("@RegistroId", _registroId);

            // Output parameter that the procedure fills with the generated key, read back in
            // ExecuteInsert.
            cm.Parameters.Add("@NewId", System.Data.SqlDbType.Int);
            cm.Parameters["@NewId"].Direction = System.Data.ParameterDirection.Output;
        }

        /// <summary>
        /// Atualiza o objeto no banco de dados.
        /// </summary>
        protected override void DataPortal_Update()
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

                // Only a changed object runs UpdateVideoInspecao; UpdateChildren is called either
                // way.
                if (IsDirty)
                {
                    ExecuteUpdate(cn);
                }
                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cmd = cn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.CommandText = "UpdateVideoInspecao";

                AddUpdateParameters(cmd);

                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void AddUpdateParameters(SqlCommand cm)
        {
            // @Id selects the row; the other parameters mirror AddInsertParameters, without the
            // @NewId output.
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@InspecaoId", _inspecaoId);
            cm.Parameters.AddWithValue("@ArquivoCaminhoOrigem", _arquivoCaminhoOrigem);
            cm.Parameters.AddWithValue("@ArquivoSubPastaDestino", _arquivoSubPastaDestino);
            cm.Parameters.AddWithValue("@ArquivoNome", _arquivoNome);
            cm.Parameters.AddWithValue("@ArquivoCopiadoDataHora", _arquivoCopiadoDataHora.DBValue);
            cm.Parameters.AddWithValue("@ArquivoCriadoDataHora", _arquivoCriadoDataHora.DBValue);
            cm.Parameters.AddWithValue("@ArquivoDuracao", _arquivoDuracao);
            cm.Parameters.AddWithValue("@CameraGravacaoId", _cameraGravacaoId);
            cm.Parameters.AddWithValue("@SegundosGastosCopia", _segundosGastosCopia);
            cm.Parameters.AddWithValue("@TamanhoArquivo", _tamanhoArquivo);
            cm.Parameters.AddWithValue("@UsuarioNomeCopiouVideo", _usuarioNomeCopiouVideo);
            cm.Parameters.AddWithValue("@AgendamentoId", _agendamentoId);
            cm.Parameters.AddWithValue("@OcorreuFalhaCopia", _ocorreuFalhaCopia);
            cm.Parameters.AddWithValue("@FalhaCopiaDescricao", _falhaCopiaDescricao);
            cm.Parameters.AddWithValue("@FalhaCopiaDataHora", _falhaCopiaDataHora.DBValue);
            cm.Parameters.AddWithValue("@RegistroId", _registroId);
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }

        # region DeleteSelf

        /// <summary>
        /// Método chamado quando deseja-se excluir.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            // Deleting a loaded object reuses the criteria path with its own Id, so both deletion
            // routes run DeleteVideoInspecao.
            DataPortal_Delete(new VideoInspecao.Criteria(_id));
        }

        private void DataPortal_Delete(Criteria criteria)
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
                ExecuteDelete(cn, criteria);
            }
        }

        /// <summary>
        /// Shared by DataPortal_Delete and DeleteChild; the caller owns and opens the connection.
        /// </summary>
        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cmd = cn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.CommandText = "DeleteVideoInspecao";
                cmd.Parameters.AddWithValue("@Id", criteria.Id);

                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            }
        }
        #endregion

        /// <summary>
        /// Builds an instance from a reader row supplied by the caller, without the DataPortal.
        /// MarkOld makes a later save update rather than insert, and FetchObject has already
        /// checked the rules.
        /// </summary>
        internal static VideoInspecao GetChild(SafeDataReader dr)
        {
            VideoInspecao child = new VideoInspecao();
            child.FetchObject(dr);
            child.MarkOld();

            return child;
        }

        internal void DeleteChild(SqlConnection cn)
        {
            // Nothing is deleted unless the object is dirty and already stored; a new object has
            // no row to remove.
            if (!IsDirty) return;
            if (IsNew) return;
            ExecuteDelete(cn, new VideoInspecao.Criteria(_id));
            // Once the row is gone the object is marked new, so saving it again would insert a
            // fresh row instead of updating a missing one.
            MarkNew();
        }

        public override VideoInspecao Save()
        {
            return base.Save();
        }

        private void CheckDataBaseRules(SqlException ex)
        {
            // SQL Server reports error 50000 for a RAISERROR with a message text. Here it is
            // treated as a business validation failure and turned into DatabaseValidationException
            // carrying that message. Any other SqlException is rethrown, so this method never
            // returns normally.
            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(ex.Message);
            }
            else
            {
                throw ex;
            }
        }

        #endregion

        #region Critério

        /// <summary>
        /// Serializable so the DataPortal can pass it across. Its type picks which DataPortal_
        /// method receives it: Fetch and Delete here.
        /// </summary>
        [Serializable]
        protected class Criteria
        {
            public int Id;
            public Criteria(int id)
            {
                this.Id = id;
            }
        }

        #endregion

        #region CreateCriteria

        /// <summary>
        /// A type separate from Criteria so DataPortal.Create reaches the method that takes the two
        /// Guids.
        /// </summary>
        [Serializable]
        protected class CreateCriteria
        {
            public Guid RegistroId;
            public Guid CameraGravacaoId;

            public CreateCriteria(Guid registroId, Guid cameraGravacaoId)
            {
                this.RegistroId = registroId;
                this.CameraGravacaoId = cameraGravacaoId;
            }
        }

        #endregion

        #region TryGet

        /// <summary>
        /// Rotina que recupera o objeto tratando as exceções.
        /// </summary>
        public static Mensagem TryGet(int id, out VideoInspecao businessObject, bool verificarHasData)
        {
            // An empty Mensagem signals success. On an exception the handler fills it and
            // businessObject stays null.
            Mensagem mensagem = new Mensagem();

            businessObject = null;

            try
            {
                businessObject = VideoInspecao.Get(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);

                return mensagem;
            }

            // When HasData is false the message names the type, VideoInspecao, yet businessObject
            // is still returned non-null. A caller cannot judge success by the out value alone.
            if (verificarHasData && !businessObject.HasData)
            {
                mensagem = new Mensagem(string.Format(MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));

                return mensagem;
            }

            return mensagem;
        }

        /// <summary>
        /// Rotina que recupera o objeto tratando as exceções.
        /// </summary>
        public static Mensagem TryGet(int id, out VideoInspecao businessObject)
        {
            // The two-argument form always checks HasData.
            return TryGet(id, out businessObject, true);
        }

        #endregion TryGet

        #region TryNew

        /// <summary>
        /// Rotina que Cria a novo objeto tratando as exceções.
        /// </summary>
        public static Mensagem TryNew(Guid registroId, Guid cameraGravacaoId, out VideoInspecao businessObject)
        {
            Mensagem mensagem = new Mensagem();

            businessObject = null;

            try
            {
                businessObject = VideoInspecao.New(registroId, cameraGravacaoId);
            }
            catch (Exception ex)
            {
                // On failure the message is filled and businessObject stays null; no HasData check
                // applies here.
                ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        #endregion TryNew

        #region TryDelete

        /// <summary>
        /// Rotina que exclui o objeto tratando as exceções.
        /// </summary>
        public static Mensagem TryDelete(int id)
        {
            Mensagem mensagem = new Mensagem();

            try
            {
                VideoInspecao.Delete(id);
            }
            catch (Exception ex)
            {
                // Any exception from the delete, including DatabaseValidationException from
                // CheckDataBaseRules, is passed to the handler and becomes part of the returned
                // message.
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagem);
            }

            return mensagem;
        }
        #endregion TryDelete

        #region TrySave

        /// <summary>
        /// Rotina que salva o objeto tratando as exceções.
        /// </summary>
        public static Mensagem TrySave(ref VideoInspecao businessObject)
        {
            Mensagem mensagem = new Mensagem();

            try
            {
                // A null argument is reported through the catch below, which puts the stack trace
                // into the message.
                if (businessObject == null) throw new ArgumentNullException("businessObject");
            }
            catch (Exception ex)
            {
                mensagem = new Mensagem(string.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));

                return mensagem;
            }

            try
            {
                // An invalid object is not saved; the message lists the broken rules.
                if (!businessObject.IsValid)
                {
                    mensagem = new Mensagem(string.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));

                    return mensagem;
                }

                // ApplyEdit commits any open edit level before saving.
                businessObject.ApplyEdit();
                // Save returns a new instance, so the ref argument is replaced with it. If Save
                // throws, the caller keeps the original object.
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagem);
            }

            return mensagem;
        }
        #endregion
    }
}
