using System;
using System.Data;
using System.Data.SqlClient;

using Csla;
using Csla.Core;
using Csla.Data;
using Csla.Validation;
using SIV.Library;

namespace SIV.Library.MPI.Configuracoes
{
    /// <summary>
    /// Parâmetros de capturas de vídeo principal.
    /// Para cada linha de inspecção uma nova instância de MPIVideoGrabber deve ser criado.
    /// </summary>    
    [Serializable]
    public class MPIVideoGrabber : BusinessBase<MPIVideoGrabber>
    {
        #region Atributos

        /// <summary>
        /// Cached per process; holds the configuration for the line named by the LinhaInspecao app
        /// setting, and stays until InvalidateInstance clears it.
        /// </summary>
        private static MPIVideoGrabber _instance = null;

        private int _id = 0;
        private int _linhaInspecao = 0;
        private int _taxaFrames = 30;
        private string _cameraLocalizacao = String.Empty;
        private SIV.Library.MPI.Preferencias.Aquisicao.ModosControleSaida _modoControle = SIV.Library.MPI.Preferencias.Aquisicao.ModosControleSaida.NaEntradaSaida;
        private int _gravaAtraso = 3;
        private int _desligaAtraso = 10;

        private SIV.Library.MPI.Preferencias.Aquisicao.FormatoVideo _formatoGravacaoVideo;
        private Byte[] _registroVersao;

        #endregion

        #region Propriedades

        /// <summary>
        /// Instância atual de MPIVideoGrabber para o configuracusto desta aplicação.
        /// </summary>
        /// <remarks>
        /// The instance is created when first needed by obtaining an existing
        /// instance from the data repository or by creating a new object
        /// if no saved instance can be found.
        /// </remarks>
        public static MPIVideoGrabber Instance
        {
            get 
			{ 
                // The check and assignment are not locked, so two threads reaching here at once
                // may each load their own instance; the last assignment wins.
                if (_instance == null)
                {
                    // Get the instance based on the application configuration
                    String linhaInspecaoNumero = System.Configuration.ConfigurationManager.AppSettings["LinhaInspecaoNumero"];
                    // A missing or empty setting stops here with a message instead of failing
                    // later inside Convert.ToInt32; a value that is not a number still throws
                    // FormatException.
                    if (String.IsNullOrEmpty(linhaInspecaoNumero))
                    {
                        throw new Exception(SIVWinMensagens.MensagemErro.LinhaInspecaoNaoInformada);
                    }
                    try
                    {
                        // Get raises RowNotFoundException from FetchObject when the line has no
                        // saved row; the data portal wraps it, which is why the catch inspects
                        // BusinessException.
                        _instance = MPIVideoGrabber.Get(Convert.ToInt32(linhaInspecaoNumero));
                    }
                    catch (DataPortalException ex)
                    {
                        // Any other data portal failure is rethrown, leaving _instance null,
                        // so the next call tries again.
                        if (ex.BusinessException is RowNotFoundException)
                        {
                            // The new object is not saved; it keeps its field defaults until
                            // something calls Save on it.
                            _instance = MPIVideoGrabber.New(Convert.ToInt32(linhaInspecaoNumero));
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
                return _instance;
			}
        }

        /// <summary>
        /// Invalida a instância atual de MPIVideoGrabber; a próxima chamada a este objeto
        /// deve obter a instância do banco de dados.
        /// </summary>
        public static void InvalidateInstance()
        {
            // Nothing is reloaded here; the database is read on the next access to Instance.
            _instance = null;
        }

        /// <summary>
        /// Id.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, true)]
        public int Id
        {
            get
            {
                return _id;
            }
        }
        /// <summary>
        /// Linha de Inspeção.
        /// </summary>
        public int LinhaInspecao
        {
            get { return _linhaInspecao; }
            set
            {
                if (!_linhaInspecao.Equals(value))
                {
                    _linhaInspecao = value;
                    this.PropertyHasChanged("LinhaInspecao");
                }
            }
        }
        /// <summary>
        /// Quantas frames por segundo deve ser capturado.
        /// </summary>
        public int TaxaFrames
        {
            get { return _taxaFrames; }
            set
            {
                if (!_taxaFrames.Equals(value))
                {
                    _taxaFrames = value;
                    this.PropertyHasChanged("TaxaFrames");
                }
            }
        }
        /// <summary>
        /// Informação do hardware de aquisição.
        /// </summary>
        public string CameraLocalizacao
        {
            get { return _cameraLocalizacao; }
            set
            {
                // Null is stored as an empty string so the Equals call below never runs on null
                // and the value written to the database is never null.
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_cameraLocalizacao.Equals(value))
                {
                    _cameraLocalizacao = value;
                    this.PropertyHasChanged("CameraLocalizacao");
                }
            }
        }
        /// <summary>
        /// Modo de controle de gravação das câmeras de vídeo principal.
        /// </summary>
        public SIV.Library.MPI.Preferencias.Aquisicao.ModosControleSaida ModoControle
        {
            get { return _modoControle; }
            set
            {
                if (!_modoControle.Equals(value))
                {
                    _modoControle = value;
                    this.PropertyHasChanged("ModoControle");
                }
            }
        }
        /// <summary>
        /// Quantos segundos o veículo entra na zona de inspeção e a camera começa gravar.
        /// </summary>
        public int GravaAtraso
        {
            get { return _gravaAtraso; }
            set
            {
                if (!_gravaAtraso.Equals(value))
                {
                    _gravaAtraso = value;
                    this.PropertyHasChanged("GravaAtraso");
                }
            }
        }
        /// <summary>
        /// Quantos segundos a gravação deve continua depois que o veículo deixou a zona de inspeção.
        /// </summary>
        public int DesligaAtraso
        {
            get { return _desligaAtraso; }
            set
            {
                if (!_desligaAtraso.Equals(value))
                {
                    _desligaAtraso = value;
                    this.PropertyHasChanged("DesligaAtraso");
                }
            }
        }
        /// <summary>
        /// Formato de gravação do vídeo (.avi/.mp4 MPEG-4).
        /// </summary>
        public SIV.Library.MPI.Preferencias.Aquisicao.FormatoVideo FormatoGravacaoVideo
        {
            get { return _formatoGravacaoVideo; }
            set
            {
                if (!_formatoGravacaoVideo.Equals(value))
                {
                    _formatoGravacaoVideo = value;
                    this.PropertyHasChanged("FormatoGravacaoVideo");
                }
            }
        }
        /// <summary>
        /// Reistro de versão do registro.
        /// </summary>
        public byte[] RegistroVersao
        {
            get { return _registroVersao; }
        }
        #endregion

        #region Serialização

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Regras Específicas

        private void AddCustomRules() { }

        private void AddCommonRules()
        {
            // Both delays must be at least 1 second; a value of 0 or less leaves the object
            // invalid, so Save is refused until it is corrected.
            ValidationRules.AddRule(CommonRules.IntegerMinValue, new CommonRules.IntegerMinValueRuleArgs("GravaAtraso", 1, "Grava atraso deve ser maior que zero."));
            ValidationRules.AddRule(CommonRules.IntegerMinValue, new CommonRules.IntegerMinValueRuleArgs("DesligaAtraso", 1, "Desliga atraso deve ser maior que zero."));
        }

        protected override void AddBusinessRules()
        {
            this.AddCommonRules();
            this.AddCustomRules();
        }
        #endregion

        #region Construtor
  
        /// <summary>
        /// Private so that objects come only from New and Get, which go through the data portal and
        /// keep the CSLA new, old and dirty state consistent.
        /// </summary>
        private MPIVideoGrabber() { /* require use of factory methods */ }
        #endregion

        #region Métodos de Fábrica

        public static MPIVideoGrabber New(int linhaInspecao)
        {
            // Criteria carries the inspection line number; DataPortal_Create only copies it and
            // checks rules, without touching the database.
            return DataPortal.Create<MPIVideoGrabber>(new Criteria(linhaInspecao));
        }

        public static MPIVideoGrabber Get(int linhaInspecao)
        {
            return DataPortal.Fetch<MPIVideoGrabber>(new Criteria(linhaInspecao));
        }

        public static void Delete(int id)
        {
            // The id is passed through Criteria.LinhaInspecao, the same field the other factory
            // methods use for the line number.
            DataPortal.Delete(new Criteria(id));
        }

        #endregion

        #region Métodos de Acesso a Dados

        /// <summary>
        /// Cria um novo objeto com valores representativos as de negócio
        /// ou que a aplicação determinar
        /// </summary>
        [RunLocal]
        private void DataPortal_Create(Criteria criteria)
        {
            _linhaInspecao = criteria.LinhaInspecao;
            // Runs the rules on the default values so IsValid already reflects GravaAtraso 3 and
            // DesligaAtraso 10 before any edit.
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Carrega os dados do objeto a partir do banco de dados.
        /// </summary>
        private void DataPortal_Fetch(Criteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // A failed Open is rethrown wrapped with the connection so callers see a
                    // connection error, not a raw SqlException.
                    throw new DatabaseConnectionException(cn, ex);
                }
                this.ExecuteFetch(cn, criteria);
            }
        }

        /// <summary>
        /// Carrega os dados do objeto a partir do banco de dados.
        /// </summary>
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "GetMPIVideoGrabber";
                cm.Parameters.AddWithValue("LinhaInspecao", criteria.LinhaInspecao);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // FetchObject throws when the procedure returns no row, which the Instance
                    // property relies on to create a new object.
                    this.FetchObject(dr);
                    ValidationRules.CheckRules();
                    this.FetchChildren(dr);
                }
            }
        }

        /// <summary>
        /// Carrega os dados do objeto a partir do banco de dados.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            if (!dr.Read())
            {
                throw new RowNotFoundException();
            }
            try
            {
                _id = dr.GetInt32("Id");
                _linhaInspecao = dr.GetInt32("LinhaInspecao");
                _taxaFrames = dr.GetInt32("TaxaFrames");
                _cameraLocalizacao = dr.GetString("CameraLocalizacao");
                // The column is read as a byte, so enum values must fit 0 to 255 to round-trip.
                _modoControle = (SIV.Library.MPI.Preferencias.Aquisicao.ModosControleSaida)dr.GetByte("ModoControle");
                _gravaAtraso = dr.GetInt32("GravaAtraso");
                _desligaAtraso = dr.GetInt32("DesligaAtraso");
                _formatoGravacaoVideo = (SIV.Library.MPI.Preferencias.Aquisicao.FormatoVideo)dr.GetByte("FormatoGravacaoVideo");
                // The row version is kept so the update can send it back for the concurrency check
                // against the stored row.
                _registroVersao = (Byte[])dr["RegistroVersao"];
                _linhaInspecao = dr.GetInt32("LinhaInspecao");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        /// <summary>
        /// Carrega os dados do objeto a partir do banco de dados.
        /// </summary>
        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// Inseri os dados do objeto no banco de dados.
        /// </summary>
        protected override void DataPortal_Insert()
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
                this.ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        /// <summary>
        /// Inseri os dados do objeto no banco de dados.
        /// </summary>
        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "AddMPIVideoGrabber";

                this.AddInsertParameters(cm);
                cm.ExecuteNonQuery();
                // The stored procedure returns the generated key and new row version through
                // output parameters; both are needed before the object can later be updated.
                _id = (int)cm.Parameters["@NewId"].Value;
                _registroVersao = (Byte[])cm.Parameters["@NewRegistroVersao"].Value;
            }
        }
        /// <summary>
        /// Inseri os dados do objeto no banco de dados.
        /// </summary>
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@LinhaInspecao", _linhaInspecao);
            cm.Parameters.AddWithValue("@TaxaFrames", _taxaFrames);
            cm.Parameters.AddWithValue("@CameraLocalizacao", _cameraLocalizacao);
            // The enum is passed as its boxed value; ADO.NET maps it to the enum's underlying
            // integer type.
            cm.Parameters.AddWithValue("@ModoControle", _modoControle);
            cm.Parameters.AddWithValue("@GravaAtraso", _gravaAtraso);
            cm.Parameters.AddWithValue("@DesligaAtraso", _desligaAtraso);
            cm.Parameters.AddWithValue("@FormatoGravacaoVideo", _formatoGravacaoVideo);

            cm.Parameters.Add("@NewId", SqlDbType.Int);
            cm.Parameters["@NewId"].Direction = ParameterDirection.Output;

            // Timestamp output type matches the rowversion column, giving the 8-byte value read
            // back after the call.
            cm.Parameters.Add("@NewRegistroVersao", SqlDbType.Timestamp);
            cm.Parameters["@NewRegistroVersao"].Direction = ParameterDirection.Output;
        }

        /// <summary>
        /// Atualiza os dados do objeto no banco de dados.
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
                // A clean object skips the update command, so saving unchanged settings sends no
                // UPDATE.
                if (base.IsDirty)
                {
                    this.ExecuteUpdate(cn);
                }
                this.UpdateChildren(cn);
            }
        }

        /// <summary>
        /// Atualiza os dados do objeto no banco de dados.
        /// </summary>
        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "UpdateMPIVideoGrabber";

                this.AddUpdateParameters(cm);
                cm.ExecuteNonQuery();
                // The new row version replaces the old one; without it the next save would send a
                // stale version.
                _registroVersao = (Byte[])cm.Parameters["@NewRegistroVersao"].Value;
            }
        }
        /// <summary>
        /// Atualiza os dados do objeto no banco de dados.
        /// </summary>
        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@LinhaInspecao", _linhaInspecao);
            cm.Parameters.AddWithValue("@TaxaFrames", _taxaFrames);
            cm.Parameters.AddWithValue("@CameraLocalizacao", _cameraLocalizacao);
            cm.Parameters.AddWithValue("@ModoControle", _modoControle);
            cm.Parameters.AddWithValue("@GravaAtraso", _gravaAtraso);
            cm.Parameters.AddWithValue("@DesligaAtraso", _desligaAtraso);
            // The version read at fetch or last save; the procedure compares it with the stored
            // row.
            cm.Parameters.AddWithValue("@RegistroVersao", _registroVersao);
            cm.Parameters.AddWithValue("@FormatoGravacaoVideo", _formatoGravacaoVideo);

            cm.Parameters.Add("@NewRegistroVersao", SqlDbType.Timestamp);
            cm.Parameters["@NewRegistroVersao"].Direction = ParameterDirection.Output;
        }

        /// <summary>
        /// Actualiza os dados dos objectos filhos no banco de dados.
        /// </summary>
        private void UpdateChildren(SqlConnection cn)
        {
        }

        /// <summary>
        /// Exclui o objeto do banco de dados.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            // Delete by the loaded id, routed through the same path as the static Delete.
            this.DataPortal_Delete(new Criteria(_id));
        }

        /// <summary>
        /// Exclui o objeto do banco de dados.
        /// </summary>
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
                this.ExecuteDelete(cn, criteria);
            }
        }

        /// <summary>
        /// Exclui o objeto do banco de dados.
        /// </summary>
        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "DeleteMPIVideoGrabber";

                // The id travels in Criteria.LinhaInspecao.
                cm.Parameters.AddWithValue("@Id", criteria.LinhaInspecao);
                cm.ExecuteNonQuery();
            }
        }

        #endregion

        #region Sub-Class

        /// <summary>
        /// Serializable because the data portal may carry the criteria across a process boundary.
        /// </summary>
        [Serializable]
        private class Criteria
        {
            public int LinhaInspecao;

            public Criteria(int linhaInspecao)
            {
                LinhaInspecao = linhaInspecao;
            }

            /// <summary>
            /// Parameterless constructor kept for serialization and frameworks that create the type
            /// by reflection.
            /// </summary>
            public Criteria() { }
        }

        #endregion
    }
}
