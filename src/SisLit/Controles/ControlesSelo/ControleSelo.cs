using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using System.ComponentModel;
using System.Linq;
using System.Text;

using OtimizaCsla;
using CoreLibrary;
using OtimizaCoreSF;
using SIVWinMensagens;
using OtimizaCsla.Core;
using System.Security.Principal;

namespace SIV.Library.SisLit.Controles.ControlesSelo
{
    /// <summary>
    /// Classe ControleSelo. Objeto de negócio.
    /// </summary>
    [Serializable]
    public class ControleSelo : PrincipalLibrary.Historicos.HistoricoBusinessBase<ControleSelo>
    {

        #region Atributos

        /// <summary>
        /// Default connection. Rows loaded through the internal Get take the caller's connection
        /// string instead.
        /// </summary>
        private string _databaseConnection = Database.MELMELINConnection;

        /// <summary>
        /// A new Guid is made for each instance. Fetched rows overwrite it with the stored Id.
        /// </summary>
        private System.Guid _id = System.Guid.NewGuid();
        private Guid _empresaId = Guid.Empty;

        private long _numero;
        private string _status = string.Empty;
        private string _motivo = string.Empty;
        private string _usuarioNome = string.Empty;
        private SmartDate _incluidoDataHora = new SmartDate(Otimiza.InternalDateTime.Now);
        private SmartDate _ultimaAlteracaoDataHora = new SmartDate(Otimiza.InternalDateTime.Now);

        /// <summary>
        /// When set, insert, update and delete run on this open connection and do not open or close
        /// their own. The caller owns it and any transaction on it.
        /// </summary>
        private OtmSqlConnection _existingConnection = null;
        #endregion

        #region Propriedades

        //Essa propriedade foi inserida para possibilitar que alguns
        //dos Save() possam receber uma conexao com transacao previamente
        //existente
        public OtmSqlConnection ExistingConnection
        {
            get { return _existingConnection; }
            set { _existingConnection = value; }
        }

        [System.ComponentModel.DataObjectField(true, false)]
        [NotNotifyPropertyChange]
        public System.Guid Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Propriedade que indica o ID da Empresa do certificado.
        /// </summary>		
        [NotNotifyPropertyChange]
        public Guid EmpresaId
        {
            get { return _empresaId; }
            set
            {
                if (!_empresaId.Equals(value))
                {
                    _empresaId = value;
                    PropertyHasChanged("EmpresaId");
                }
            }
        }

        /// <summary>
        /// Propriedade que indica o seqüência numérica do selo.
        /// </summary>
        [DisplayName("Número")]
        public long Numero
        {
            get { return _numero; }
            set
            {
                if (!_numero.Equals(value))
                {
                    _numero = value;
                    PropertyHasChanged("Numero");
                }
            }
        }

        /// <summary>
        /// Propriedade que indica o status do selo.
        /// </summary>
        [DisplayName("Status")]
        public string StatusString
        {
            // Converts code to enum to display text. An unknown code shows as "Disponível".
            get { return StatusCertificadoListValue.GetValor(StatusCertificadoListValue.GetEnum(_status)); }
        }

        [NotNotifyPropertyChange]
        public StatusCertificado Status
        {
            get { return StatusCertificadoListValue.GetEnum(_status); }
            // Always raises PropertyHasChanged, even when the value is unchanged, so setting
            // Status marks the object dirty.
            set
            {
                this._status = StatusCertificadoListValue.GetCodigo(value);
                PropertyHasChanged("Status");
            }
        }

        /// <summary>
        /// Propriedade que indica o motivo.
        /// </summary>
        public string Motivo
        {
            get { return _motivo; }
            set
            {
                if (value == null) value = string.Empty;
                // Text is trimmed before comparing, so values that differ only in outer spaces do
                // not mark the object dirty.
                value = value.Trim();
                if (!_motivo.Equals(value))
                {
                    _motivo = value;
                    PropertyHasChanged("Motivo");
                }
            }
        }

        /// <summary>
        /// Propriedade que indica o nome do usuário que realizou a cópia do certificado.
        /// </summary>
        [DisplayName("Usuário")]
        public string UsuarioNome
        {
            get { return _usuarioNome; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_usuarioNome.Equals(value))
                {
                    _usuarioNome = value;
                    PropertyHasChanged("UsuarioNome");
                }
            }
        }

        /// <summary>
        /// Propriedade que indica o campo incluido data e hora
        /// </summary>
        [NotNotifyPropertyChange]
        public System.DateTime IncluidoDataHora
        {
            get { return _incluidoDataHora.Date; }
            set
            {
                if (!(_incluidoDataHora.Date.Equals(value)))
                {
                    _incluidoDataHora = new SmartDate(value);
                    PropertyHasChanged("IncluidoDataHora");
                }
            }
        }

        /// <summary>
        /// Propriedade que indica o campo incluido data e hora
        /// </summary>
        [DisplayName("Data de Inclusão")]
        public string IncluidoDataHoraString
        {
            get
            {
                return _incluidoDataHora.Text;
            }
            set
            {
                if (value == null) value = string.Empty;
                // This compares the SmartDate with the raw string. Setting Text goes through
                // SmartDate's own parsing.
                if (!(_incluidoDataHora.Equals(value)))
                {
                    _incluidoDataHora.Text = value;
                    PropertyHasChanged("IncluidoDataHoraString");
                }
            }
        }


        /// <summary>
        /// Propriedade que indica o campo ultima alteração data e hora
        /// </summary>
        [NotNotifyPropertyChange]
        public System.DateTime UltimaAlteracaoDataHora
        {
            get { return _ultimaAlteracaoDataHora.Date; }
            set
            {
                if (!(_ultimaAlteracaoDataHora.Date.Equals(value)))
                {
                    _ultimaAlteracaoDataHora = new SmartDate(value);
                    PropertyHasChanged("UltimaAlteracaoDataHora");
                }
            }
        }

        /// <summary>
        /// Propriedade que indica o campo ultima alteração data e hora
        /// </summary>
        [DisplayName("Data da Última Alteração")]
        public string UltimaAlteracaoDataHoraString
        {
            get
            {
                return _ultimaAlteracaoDataHora.Text;
            }
            set
            {
                if (value == null) value = string.Empty;
                if (!(_ultimaAlteracaoDataHora.Equals(value)))
                {
                    _ultimaAlteracaoDataHora.Text = value;
                    PropertyHasChanged("UltimaAlteracaoDataHoraString");
                }
            }
        }

        #endregion

        #region Casos de uso

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Regras

        #region Comuns

        /// <summary>
        /// Método responsável por adicionar as regras comuns.
        /// </summary>
        private void AddCommonRules()
        {
            // StatusString is never empty after an enum lookup, so this rule only fails if the
            // list's display text is empty.
            ValidationRules.AddRule(CommonRules.StringRequired, "StatusString");

            ValidationRules.AddRule(CommonRules.StringRequired, "UsuarioNome");
            // The 72-character limit applies after trimming.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("UsuarioNome", 72));
        }

        #endregion

        #region Especificas

        /// <summary>
        /// Método responsável por adicionar as regras específicas do formulário.
        /// </summary>
        private void AddCustomRules()
        {
            // Regras de validação customizadas entre propriedades.
        }

        /// <summary>
        /// Método responsável por carregar as regras de validação.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #endregion

        #region Autorização

        /// <summary>
        /// Método responsável por verificar se o usuário pode recuperar informações.
        /// </summary>
        /// <returns>True caso autorizado, do contrário, False.</returns>
        public static bool CanGetObject()
        {
            // Utiliza as permissões através da identidade do Csla [Exemplo: IsInRole("ObjectGet")] 
            return ApplicationContext.User.IsInRole("ControleSeloGet");
        }

        /// <summary>
        /// Método responsável por verificar se o usuário pode adicionara informações.
        /// </summary>
        /// <returns>True caso autorizado, do contrário, False.</returns>
        public static bool CanAddObject()
        {
            // Utiliza as permissões através da identidade do Csla [Exemplo: IsInRole("ObjectAdd")] 
            return ApplicationContext.User.IsInRole("ControleSeloAdd");
        }

        /// <summary>
        /// Método responsável por verificar se o usuário pode alterar informações.
        /// </summary>
        /// <returns>True caso autorizado, do contrário, False.</returns>
        public static bool CanUpdateObject()
        {
            // Utiliza as permissões através da identidade do Csla [Exemplo: IsInRole("ObjectUpdate")] 
            return ApplicationContext.User.IsInRole("ControleSeloUpdate");
        }

        /// <summary>
        /// Método responsável por verificar se o usuário pode excluir informações.
        /// </summary>
        /// <returns>True caso autorizado, do contrário, False.</returns>
        public static bool CanDeleteObject()
        {
            // Utiliza as permissões através da identidade do Csla [Exemplo: IsInRole("ObjectDelete")] 
            return ApplicationContext.User.IsInRole("ControleSeloDelete");
        }

        #endregion

        #region Construtores

        /// <summary>
        /// Método construtor.
        /// </summary>
        protected ControleSelo() { /* Operações de inicialização */ }

        #endregion

        #region Métodos estáticos

        /// <summary>
        /// Método para pegar uma nova instância do tipo ControleSelo.
        /// </summary>
        /// <returns>Uma nova instãncia do tipo ControleSelo.</returns>
        public static ControleSelo New()
        {
            return DataPortal.Create<ControleSelo>();
        }

        public static ControleSelo Get(Guid id)
        {
            return DataPortal.Fetch<ControleSelo>(new Criteria(id));
        }

        /// <summary>
        /// Método estático para apagar um objeto.
        /// </summary>
        /// <param name="id">Código que será apagado.</param>
        public static void Delete(Guid id)
        {
            DataPortal.Delete(new Criteria(id));
        }

        #endregion

        #region Métodos internos

        /// <summary>
        /// Método interno para popular os objetos atraves de um datareader.
        /// </summary>
        /// <param name="dr">DataReader com os campos para popular os objetos.</param>
        /// <returns>Um novo objeto do tipo ControleSelo.</returns>
        internal static ControleSelo Get(string databaseConnection, SafeDataReader dr)
        {
            ControleSelo controleSelo = new ControleSelo();
            controleSelo._databaseConnection = databaseConnection;

            controleSelo.FetchObject(dr);
            controleSelo.FetchChildren(dr);

            controleSelo.MarkOld();

            if (controleSelo != null) ((INoticeable)controleSelo).StoreFields();
            return controleSelo;
        }

        /// <summary>
        /// Método interno para apagar o objeto atual da base de dados.
        /// </summary>
        /// <param name="cn">Conexão.</param>
        internal void Delete(OtmSqlConnection cn)
        {
            // Returns without deleting when the object has no pending changes or was never saved.
            if (!this.IsDirty) return;

            if (IsNew) return;

            ExecuteDelete(cn, new Criteria(_id));

            if (this != null)
            {
                ((INoticeable)this).NotifyDeleted();
                ((INoticeable)this).StoreFields();
            }
            // After deleting, the object is marked new, so a later Save would insert it again.
            MarkNew();
        }

        #endregion

        #region Métodos do DataPortal

        [RunLocal]
        protected override void DataPortal_Create()
        {
            ValidationRules.CheckRules();
        }

        private void DataPortal_Fetch(Criteria criteria)
        {
         
            // Fetch always opens its own connection and ignores ExistingConnection.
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

                ExecuteFetch(cn, criteria);

            }
        }

        private void ExecuteFetch(OtmSqlConnection cn, Criteria criteria)
        {
            using (OtmSqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SISLIT_ControleSelo_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    _databaseConnection = cn.ConnectionString;
                    // With no row, the object keeps its new Id and default values. TryGet tells
                    // this case apart through HasData.
                    if (!ReadData(dr))
                    {
                        ValidationRules.CheckRules();
                        return;
                    }
                    this.FetchObject(dr);
                    this.FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _empresaId = dr.GetGuid("EmpresaId");
                _numero = dr.GetInt64("Numero");
                _status = dr.GetString("Status");
                _motivo = dr.GetString("Motivo");
                _usuarioNome = dr.GetString("UsuarioNome");
                // An empty SmartDate is kept as empty or min according to the current field's
                // setting, and the value is read as local time.
                _incluidoDataHora = dr.GetSmartDate("IncluidoDataHora", _incluidoDataHora.EmptyIsMin, System.DateTimeKind.Local);
                _ultimaAlteracaoDataHora = dr.GetSmartDate("UltimaAlteracaoDataHora", _ultimaAlteracaoDataHora.EmptyIsMin, System.DateTimeKind.Local);
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }

            ValidationRules.CheckRules();
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// Insert sends only the stored fields. The timestamps are not passed as parameters.
        /// </summary>
        protected override void DataPortal_Insert()
        {

            if (_existingConnection != null)
            {
                this.ExecuteInsert(this._existingConnection);
                UpdateChildren(this._existingConnection);
            }
            else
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

                    this.ExecuteInsert(cn);
                    UpdateChildren(cn);
                }
            }
        }

        private void ExecuteInsert(OtmSqlConnection cn)
        {
            using (OtmSqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SISLIT_ControleSelo_Add";
                this.AddInsertParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                    this._databaseConnection = cn.ConnectionString;
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void AddInsertParameters(OtmSqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@EmpresaId", _empresaId);
            cm.Parameters.AddWithValue("@Numero", _numero);
            cm.Parameters.AddWithValue("@Status", _status);
            cm.Parameters.AddWithValue("@Motivo", _motivo);
            cm.Parameters.AddWithValue("@UsuarioNome", _usuarioNome);
        }

        protected override void DataPortal_Update()
        {

            if (_existingConnection != null)
            {
                // With no changes, the update procedure is skipped, but children are still
                // processed.
                if (base.IsDirty)
                {
                    this.ExecuteUpdate(this._existingConnection);
                }
                UpdateChildren(this._existingConnection);
            }
            else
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

                    if (base.IsDirty)
                    {
                        ExecuteUpdate(cn);
                    }
                    UpdateChildren(cn);

                }
            }
        }

        private void ExecuteUpdate(OtmSqlConnection cn)
        {
            using (OtmSqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SISLIT_ControleSelo_Update";
                this.AddUpdateParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void AddUpdateParameters(OtmSqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@EmpresaId", _empresaId);
            cm.Parameters.AddWithValue("@Numero", _numero);
            cm.Parameters.AddWithValue("@Status", _status);
            cm.Parameters.AddWithValue("@Motivo", _motivo);
            cm.Parameters.AddWithValue("@UsuarioNome", _usuarioNome);
        }

        private void UpdateChildren(OtmSqlConnection cn)
        {
        }

        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new Criteria(_id));
        }

        private void DataPortal_Delete(Criteria criteria)
        {
            if (_existingConnection != null)
            {
                ExecuteDelete(_existingConnection, criteria);
            }
            else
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

                    ExecuteDelete(cn, criteria);
                }
            }
        }

        private void ExecuteDelete(OtmSqlConnection cn, Criteria criteria)
        {
            using (OtmSqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SISLIT_ControleSelo_Delete";
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            }
        }

        #endregion

        #region Métodos Save

        public override ControleSelo Save()
        {
            return base.Save();
        }    

        #endregion

        #region Helper

        /// <summary>
        /// Turns SQL errors into validation errors. A violation of the unique index on Numero
        /// becomes the duplicate-certificate message, and number 50000 is the default number for a
        /// RAISERROR with a message text, so its text is passed on as is. Any other error is
        /// rethrown.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            if (ex.Message.Contains("IX_SISLIT_ControleSelo_Numero"))
            {
                throw new DatabaseValidationException(System.String.Format(MensagemErro.CertificadoJaCadastrado, "Selo", _numero));
            }
            else if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(ex.Message);
            }
            else
            {
                throw ex;
            }
        }
        #endregion

        #region Criteria

        /// <summary>
        /// Classe interna para passar o criteria.
        /// </summary>
        [Serializable]
        protected class Criteria
        {
            public System.Guid Id;
            public Criteria(System.Guid id)
            {
                this.Id = id;
            }
        }
        #endregion

        #region TestSave & Co.

        /// <summary>
        /// Método para consultar uma instancia do objeto a ser retornada.
        /// </summary>
        /// <param name="id">Chave primária do objeto.</param>
        /// <param name="businessObject">Instancia do objeto consultado.</param>
        /// <param name="verificarHasData">Flag que informa como esperar tratar o caso de nao ter registros retornados ( por default true )</param>
        /// <returns>Mensagem com informações de erro.</returns>
        public static Mensagem TryGet(System.Guid id, out ControleSelo businessObject, bool verificarHasData)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                return mensagem;
            }

            // When verificarHasData is set, an empty fetch is reported as not found, and the
            // unfilled object is still returned through the out parameter.
            if (verificarHasData && !businessObject.HasData)
            {
                mensagem = new Mensagem(System.String.Format(MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                return mensagem;
            }

            return mensagem;
        }

        /// <summary>
        /// Método para consultar uma instancia do objeto a ser retornada.
        /// </summary>
        /// <param name="id">Chave primária do objeto.</param>
        /// <param name="businessObject">Instancia do objeto consultado.</param>
        /// <returns>Mensagem com informações de erro.</returns>
        public static Mensagem TryGet(System.Guid id, out ControleSelo businessObject)
        {
            return TryGet(id, out businessObject, true);
        }

        /// <summary>
        /// Método para incluir uma nova instancia do objeto.
        /// </summary>
        /// <param name="businessObject">Instancia instanciada do objeto.</param>
        /// <returns>Mensagem com informações de erro.</returns>
        public static Mensagem TryNew(out ControleSelo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = ControleSelo.New();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        /// <summary>
        /// Método para excluir uma instancia do objeto.
        /// </summary>
        /// <param name="id">Chave primária do objeto.</param>
        /// <returns>Mensagem com informações de erro.</returns>
        public static Mensagem TryDelete(System.Guid id)
        {
            Mensagem mensagem = new Mensagem();

            try
            {
                Delete(id);
            }
            catch (Exception e)
            {
                ExceptionHandlerBlock.CatchDeleteBlock(e, ref mensagem);
            }

            return mensagem;
        }

        /// <summary>
        /// Método para salvar uma instancia do objeto.
        /// </summary>
        /// <param name="businessObject">Instancia válida do objeto.</param>
        /// <returns>Mensagem com informações de erro.</returns>
        public static Mensagem TrySave(ref ControleSelo businessObject)
        {
            Mensagem mensagem = new Mensagem();

            //Escopo de validação da instancia a ser salva
            try
            {
                // A null argument is reported as a message, not thrown to the caller.
                if (businessObject == null)
                {
                    throw new System.ArgumentNullException("businessObject");
                }
            }
            catch (Exception ex)
            {
                mensagem = new Mensagem(System.String.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return mensagem;
            }
            //Fim do escopo de validação da instancia a ser salva

            try
            {
                // Invalid objects are never sent to Save. The broken rules are returned in the
                // message.
                if (!businessObject.IsValid)
                {
                    mensagem = new Mensagem(System.String.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return mensagem;
                }

                businessObject.ApplyEdit();
                // Save returns a new instance, so the ref parameter is replaced. On an exception
                // the caller keeps the old instance.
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
