using System;
using Csla;
using Csla.Data;
using Csla.Serialization;
using Csla.Serialization.Mobile;
using Csla.Validation;
using Otimiza;
using PrincipalLibrary.Historicos;
using System.Data.SqlClient;
using System.Data;

namespace SIV.Library.Alertas
{
    /// <summary>
    /// Editable alert persisted through the SivWin_Alertas stored procedures; identity is a
    /// client-generated Guid, so inserts never wait on the database for a key.
    /// </summary>
    [Serializable]
    public class Alerta : HistoricoBusinessBase<Alerta>
    {
        # region Atributos e Propriedades

        private bool _reconhecido = false;

        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        public bool Reconhecido
        {
            get
            {
                return _reconhecido;
            }

            set
            {
                if (!_reconhecido.Equals(value))
                {
                    _reconhecido = value;
                    PropertyHasChanged("Reconhecido");
                }
            }
        }

        public string Descricao
        {
            get { return _descricao; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_descricao.Equals(value))
                {
                    _descricao = value;
                    PropertyHasChanged("Descricao");
                }
            }
        }

        public string CriadoNomeMaquina
        {
            get { return _criadoNomeMaquina; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_criadoNomeMaquina.Equals(value))
                {
                    _criadoNomeMaquina = value;
                    PropertyHasChanged("CriadoNomeMaquina");
                }
            }
        }
       
        public DateTime CriadoDataHora
        {
            // The getter returns only the Date of the SmartDate, so a value read back and set
            // again compares equal and does not mark the object dirty.
            get { return _criadoDataHora.Date; }
            set
            {
                // The comparison is against the stored Date, so assigning the same DateTime does
                // not raise PropertyHasChanged or dirty the object.
                if (!_criadoDataHora.Date.Equals(value))
                {
                    _criadoDataHora = new SmartDate(value);
                    PropertyHasChanged("CriadoDataHora");
                }
            }
        }

        public string CriadoDataHoraString
        {
            // Text view of the same SmartDate as CriadoDataHora; both properties read and write
            // one field, so changing either changes the other.
            get { return _criadoDataHora.Text; }
            set
            {
                if (value == null) value = string.Empty;
                // SmartDate is compared with the raw text here, so a string equal to the current
                // date is treated as unchanged only if SmartDate's own comparison accepts it.
                if (!_criadoDataHora.Equals(value))
                {
                    // Setting Text parses the string into the SmartDate; an empty string yields an
                    // empty date, which the StringRequired rule on CriadoDataHoraString then
                    // flags.
                    _criadoDataHora.Text = value;
                    PropertyHasChanged("CriadoDataHoraString");
                }
            }
        }

        public DateTime ReconhecidoDataHora
        {
            get { return _reconhecidoDataHora.Date; }
            set
            {
                if (!_reconhecidoDataHora.Date.Equals(value))
                {
                    _reconhecidoDataHora = new SmartDate(value);
                    PropertyHasChanged("ReconhecidoDataHora");
                }
            }
        }

        public string ReconhecidoDataHoraString
        {
            get { return _reconhecidoDataHora.Text; }
            set
            {
                // Null becomes an empty string before parsing, so clearing the text leaves an
                // empty acknowledgement date instead of throwing.
                if (value == null) value = string.Empty;
                if (!_reconhecidoDataHora.Equals(value))
                {
                    _reconhecidoDataHora.Text = value;
                    PropertyHasChanged("ReconhecidoDataHoraString");
                }
            }
        }

        public DateTime ValidadeDataHora
        {
            get { return _validadeDataHora.Date; }
            set
            {
                if (!_validadeDataHora.Date.Equals(value))
                {
                    _validadeDataHora = new SmartDate(value);
                    PropertyHasChanged("ValidadeDataHora");
                }
            }
        }

        public string ValidadeDataHoraString
        {
            get { return _validadeDataHora.Text; }
            set
            {
                // An empty string gives an empty validity date; the required rule on
                // ValidadeDataHoraString then makes the object invalid until a date is given.
                if (value == null) value = string.Empty;
                if (!_validadeDataHora.Equals(value))
                {
                    _validadeDataHora.Text = value;
                    PropertyHasChanged("ValidadeDataHoraString");
                }
            }
        }

        public string ReconhecidoUsuarioNome
        {
            get { return _reconhecidoUsuarioNome; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_reconhecidoUsuarioNome.Equals(value))
                {
                    _reconhecidoUsuarioNome = value;
                    PropertyHasChanged("ReconhecidoUsuarioNome");
                }
            }
        }

        # endregion

        #region Funções de apoio...

        /// <summary>
        /// Id doubles as the CSLA identity used for equality and list lookups.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        /// <summary>
        /// Método para criação de regras de negócio particulares.
        /// </summary>
        private void AddCustomRules()
        {
        }

        /// <summary>
        /// Método para criação de regras de negócio comuns.
        /// </summary>
        private void AddCommonRules()
        {
            // Limits here should match the column sizes the stored procedures accept: 255 for
            // Descricao, 50 for the machine name, 255 for the user name.
            ValidationRules.AddRule(CommonRules.StringRequired, "Descricao");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Descricao", 255));
            //Regras para Máquina
            ValidationRules.AddRule(CommonRules.StringRequired, "CriadoNomeMaquina");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("CriadoNomeMaquina", 50));
            //Regras para Criado Data Hora
            ValidationRules.AddRule(CommonRules.StringRequired, "CriadoDataHoraString");
            // Changing the DateTime property re-runs the rules of its string twin, so the required
            // check stays in step whichever property the UI binds to.
            ValidationRules.AddDependantProperty("CriadoDataHora", "CriadoDataHoraString", true);
            //Regras para Validade Data Hora
            ValidationRules.AddRule(CommonRules.StringRequired, "ValidadeDataHoraString");
            ValidationRules.AddDependantProperty("ValidadeDataHora", "ValidadeDataHoraString", true);
            //Regras para Usuario reconhecido
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("ReconhecidoUsuarioNome", 255));
        }

        /// <summary>
        /// Método interno e padrão para criação de regras de negócio.
        /// </summary>
        protected override void AddBusinessRules()
        {
            // Common rules are registered before custom ones, so custom rules see the same
            // property rules already in place.
            AddCommonRules();
            AddCustomRules();
        }

        #region Autorização

        /// <summary>
        /// Each Can* method checks one role of the current ApplicationContext user; nothing here
        /// enforces them, so callers must check before acting.
        /// </summary>
        public static bool CanGetObject()
        {
            if (ApplicationContext.User.IsInRole("SivWin_AlertasGet"))
                return true;
            else
                return false;
        }

        public static bool CanAddObject()
        {
            if (ApplicationContext.User.IsInRole("SivWin_AlertasAdd"))
                return true;
            else
                return false;
        }

        public static bool CanUpdateObject()
        {
            if (ApplicationContext.User.IsInRole("SivWin_AlertasUpdate"))
                return true;
            else
                return false;
        }

        public static bool CanDeleteObject()
        {
            if (ApplicationContext.User.IsInRole("SivWin_AlertasDelete"))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Acknowledging alerts uses its own Execute role, separate from the Update role.
        /// </summary>
        public static bool CanReconhecerAlertas()
        {
            if (ApplicationContext.User.IsInRole("SivWin_AlertasExecute"))
                return true;
            else
                return false;
        }

        #endregion        

        #region Fatory Methods

        /// <summary>
        /// Field initialisers run for every construction path, including GetChild, so a new alert
        /// starts with a fresh Guid and the creation date set to InternalDateTime.Now.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        private string _descricao = string.Empty;        
        private string _criadoNomeMaquina = string.Empty;
        private SmartDate _criadoDataHora = new SmartDate(InternalDateTime.Now);
        /// <summary>
        /// SmartDate(true) means empty sorts as the minimum; the acknowledgement and validity dates
        /// start empty until set.
        /// </summary>
        private SmartDate _reconhecidoDataHora = new SmartDate(true);
        private string _reconhecidoUsuarioNome = string.Empty;
        private SmartDate _validadeDataHora = new SmartDate(true);        

        protected Alerta()
        {
        }

        /// <summary>
        /// Cria uma nova instância do objeto.
        /// </summary>
        public static Alerta New()
        {
            // Goes through DataPortal_Create, which runs locally and only checks rules, so the new
            // object starts with its broken rules already known (e.g. empty Descricao).
            return DataPortal.Create<Alerta>();
        }

        /// <summary>
        /// Obtém o objeto pelo seu Id.
        /// </summary>
        /// <param name="id">Id do objeto a ser pesquisado.</param>
        public static Alerta Get(Guid id)
        {
            return DataPortal.Fetch<Alerta>(new Criteria(id));
        }

        /// <summary>
        /// Exclui o objeto pelo seu Id.
        /// </summary>
        /// <param name="id">Id do objeto a ser excluído.</param>
        public static void Delete(Guid id)
        {
            DataPortal.Delete(new Criteria(id));
        }

        /// <summary>
        /// Método de construção do objeto.
        /// Como usado o criterio "RunLocalAttribute" irá apenas verificar as propriedades do objeto.
        /// </summary>
        [RunLocal]
        protected override void DataPortal_Create()
        {
            // Checking rules at creation makes IsValid false for a blank alert before the user
            // edits anything.
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Método de consulta de objetos.
        /// </summary>
        /// <param name="criteria">Critério utilizado para impor eventuais restrições a retornar o objeto.</param>
        private void DataPortal_Fetch(Criteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    // Necesitamos haver aberto uma conexão para poder fazer a consulta.
                    cn.Open();
                }
                catch (Exception e)
                {
                    // Connection failures are wrapped so callers can tell them apart from command
                    // errors.
                    throw new DatabaseConnectionException(cn, e);
                }
                ExecuteFetch(cn, criteria);
            }
        }

        /// <summary>
        /// Método de execução da pesquisa.
        /// Invoca a procedure para buscar os dados.
        /// </summary>
        /// <param name="cn">Conexão aberta que poderá ser utilizada pela execução da pesquisa.</param>
        /// <param name="criteria">Critério utilizado para impor eventuais restrições a retornar o objeto.</param>
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SivWin_Alertas_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // When no row comes back the object keeps its defaults, including the fresh
                    // Guid, and is not marked as read; TryGet relies on HasData to report the
                    // missing record.
                    if (ReadData(dr))
                    {
                        FetchObject(dr);
                        FetchChildren(dr);
                    }
                    else
                    {
                        // Rules are checked on the empty object so a not-found fetch still reports
                        // its broken rules.
                        ValidationRules.CheckRules();
                    }
                }
            }
        }

        /// <summary>
        /// Método de carregamento do objeto.
        /// </summary>
        /// <param name="dr">Registro com os dados retornados pelo banco.</param>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _reconhecido = dr.GetBoolean("Reconhecido");
                _descricao = dr.GetString("Descricao");                
                _criadoNomeMaquina = dr.GetString("CriadoNomeMaquina");
                // EmptyIsMin is passed from the current field, so database nulls load as empty
                // SmartDates with the same empty-as-min behaviour as the defaults.
                _criadoDataHora = dr.GetSmartDate("CriadoDataHora", _criadoDataHora.EmptyIsMin, DateTimeKind.Local);
                _reconhecidoDataHora = dr.GetSmartDate("ReconhecidoDataHora", _reconhecidoDataHora.EmptyIsMin, DateTimeKind.Local);
                _reconhecidoUsuarioNome = dr.GetString("ReconhecidoUsuarioNome");
                _validadeDataHora = dr.GetSmartDate("ValidadeDataHora", _validadeDataHora.EmptyIsMin, DateTimeKind.Local);                
            }
            catch (Exception e)
            {
                // Any column read failure, such as a missing or mistyped column, is reported as a
                // DataReaderException.
                throw new Csla.DataReaderException(e);
            }

            // Rules are re-run after loading because the data was assigned straight to fields,
            // bypassing the property setters that would trigger them.
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Método de carregamento objetos filhos ao objeto principal.
        /// </summary>
        /// <param name="dr">Registro com os dados retornados pelo banco.</param>
        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// Método chamado da classe pai que irá inserir os dados do objeto na base.
        /// </summary>
        protected override void DataPortal_Insert()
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

                ExecuteInsert(cn);
                // UpdateChildren runs on the same open connection after the insert; it is empty
                // for now, so only the alert row is written.
                UpdateChildren(cn);
            }
        }

        /// <summary>
        /// Método de execução da inserção do objeto.
        /// Invoca a procedure de inserção dos dados do objeto na base.
        /// </summary>
        /// <param name="cn">Conexão aberta que poderá ser utilizada pela execução da pesquisa.</param>
        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SivWin_Alertas_Add";
                AddInsertParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules always throws, so a failed insert never returns normally.
                    CheckDataBaseRules(ex);
                }
            }
        }

        /// <summary>
        /// Método que popula parâmetros que serão utilizados no Insert.
        /// </summary>
        /// <param name="cm">Comando executado na base de dados.</param>
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Reconhecido", _reconhecido);
            cm.Parameters.AddWithValue("@Descricao", _descricao);
            cm.Parameters.AddWithValue("@CriadoNomeMaquina", _criadoNomeMaquina);
            // DBValue gives DBNull for an empty SmartDate, so a date that was not set is stored as
            // NULL rather than as a minimum date.
            cm.Parameters.AddWithValue("@CriadoDataHora", _criadoDataHora.DBValue);
            cm.Parameters.AddWithValue("@ReconhecidoDataHora", _reconhecidoDataHora.DBValue);
            cm.Parameters.AddWithValue("@ReconhecidoUsuarioNome", _reconhecidoUsuarioNome);
            cm.Parameters.AddWithValue("@ValidadeDataHora", _validadeDataHora.DBValue);            
        }

        /// <summary>
        /// Método chamado da classe pai que irá editar os dados do objeto na base.
        /// </summary>
        protected override void DataPortal_Update()
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    // Apenas para ilistrar que o objeto pode ser atualizado através da connexão padrão fornecida pelo banco.
                    cn.Open();
                }
                catch (Exception e)
                {
                    throw new DatabaseConnectionException(cn, e);
                }

                // A clean object skips the update procedure; children are still saved, so a call
                // with no changes sends no alert row.
                if (IsDirty)
                {
                    ExecuteUpdate(cn);
                }

                UpdateChildren(cn);
            }
        }

        /// <summary>
        /// Método de execução da edição do objeto.
        /// Invoca a procedure de modificação dos dados do objeto na base.
        /// </summary>
        /// <param name="cn">Conexão aberta que poderá ser utilizada pela execução da pesquisa.</param>
        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SivWin_Alertas_Update";
                AddUpdateParameters(cm);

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

        /// <summary>
        /// Método que popula parâmetros que serão utilizados no Update.
        /// </summary>
        /// <param name="cm">Comando executado na base de dados.</param>
        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Reconhecido", _reconhecido);
            cm.Parameters.AddWithValue("@Descricao", _descricao);
            cm.Parameters.AddWithValue("@CriadoNomeMaquina", _criadoNomeMaquina);
            cm.Parameters.AddWithValue("@CriadoDataHora", _criadoDataHora.DBValue);
            cm.Parameters.AddWithValue("@ReconhecidoDataHora", _reconhecidoDataHora.DBValue);
            cm.Parameters.AddWithValue("@ReconhecidoUsuarioNome", _reconhecidoUsuarioNome);
            cm.Parameters.AddWithValue("@ValidadeDataHora", _validadeDataHora.DBValue);            
        }

        /// <summary>
        /// Método utilizado para atualização de objetos filhos.
        /// </summary>
        /// <param name="cn">Conexão aberta que poderá ser utilizada pela execução da pesquisa.</param>
        private void UpdateChildren(SqlConnection cn)
        {
        }

        /// <summary>
        /// Método chamado da classe pai que irá excluir os dados do objeto na base.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            // Delete goes through the same Criteria path as the static Delete, keyed only by _id.
            DataPortal_Delete(new Criteria(_id));
        }

        /// <summary>
        /// Método que chama procedure para excluir o objeto.
        /// </summary>
        /// <param name="criteria">Critério passado para impor restrição na hora da seleção do registro que será removido.</param>
        private void DataPortal_Delete(Criteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    // Apenas para ilustrar que o objeto pode ser deletado através da connexão padrão fornecida pelo banco.
                    cn.Open();
                }
                catch (Exception e)
                {
                    throw new DatabaseConnectionException(cn, e);
                }
                ExecuteDelete(cn, criteria);
            }
        }

        /// <summary>
        /// Remove os dados do objeto na base.
        /// </summary>
        /// <param name="cn">Conexão aberta que poderá ser utilizada pela execução da pesquisa.</param>
        /// <param name="criteria">Critério passado para impor restrição na hora da seleção do registro que será removido.</param>
        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SivWin_Alertas_Delete";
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

        #region AddFactoryMethods

        /// <summary>
        /// Builds an alert from the parent's reader; MarkOld makes a later save run an update
        /// rather than an insert.
        /// </summary>
        internal static Alerta GetChild(SafeDataReader dr)
        {
            var obj = new Alerta();
            obj.FetchObject(dr);
            obj.MarkOld();
            return obj;
        }

        /// <summary>
        /// Método interno que remove objeto filho.
        /// </summary>
        /// <param name="cn">Conexão aberta que poderá ser utilizada pela execução da pesquisa.</param>
        internal void DeleteChild(SqlConnection cn)
        {
            // Only an object that is dirty and already stored reaches the delete procedure; new
            // objects have no row to remove.
            if (!IsDirty)
                return;

            if (IsNew)
                return;

            ExecuteDelete(cn, new Criteria(_id));
            // MarkNew after deletion means a later save would insert the row again.
            MarkNew();
        }
        #endregion        

        /// <summary>
        /// Salva o objeto na base de dados.
        /// </summary>
        public override Alerta Save()
        {
            return base.Save();
        }

        [Serializable()]
        protected class Criteria
        {
            public Guid Id;

            public Criteria(Guid id)
            {                
                Id = id;
            }
        }

        private void CheckDataBaseRules(SqlException ex)
        {
            // SQL error number 50000 comes from RAISERROR without a message number, so the stored
            // procedures' own validation messages become DatabaseValidationException; other errors
            // are rethrown.
            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(ex.Message);
            }
            else
            {
                // Using throw ex resets the stack trace to this method.
                throw ex;
            }            
        }

        /// <summary>
        /// Tenta obter a informação do objeto filho do parâmetro.
        /// </summary>
        /// <param name="id">Id do objeto filho que será utilizada para pesquisar a base de dados.</param>
        /// <param name="businessObject">Objeto filho de tipo negócio,a ser preenchido com o resultado da pesquisa. Contendo valores ou não, de acordo com o resultado. Contendo null se ocorreu uma exceção.</param>
        /// <param name="verificarHasData">Informa se a instancia do objeto deve ser verificada qual o resultado que ela retornou.</param>
        /// <returns>OtimizaCoreSF.Mensagem</returns>
        public static OtimizaCoreSF.Mensagem TryGet(Guid id, out Alerta businessObject, bool verificarHasData)
        {
            OtimizaCoreSF.Mensagem mensagemRetorno = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                businessObject = Alerta.Get(id);
            }
            catch (Exception ex)
            {
                // On failure the out object stays null and the message carries the error; callers
                // must check the message before using the object.
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagemRetorno);
                return mensagemRetorno;
            }

            if (verificarHasData)
            {
                // With verificarHasData, a fetch that found no row returns a not-found message
                // while the out object is still set to the empty instance.
                if (!businessObject.HasData)
                {
                    mensagemRetorno = new OtimizaCoreSF.Mensagem(string.Format(OtimizaCoreSF.MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                    return mensagemRetorno;
                }
            }

            return mensagemRetorno;
        }

        /// <summary>
        /// Tenta obter a informação do objeto filho do parâmetro.
        /// </summary>
        /// <param name="id">Id do objeto filho que será utilizada para pesquisar a base de dados.</param>
        /// <param name="businessObject">Objeto filho de tipo negócio,a ser preenchido com o resultado da pesquisa. Contendo valores ou não, de acordo com o resultado. Contendo null se ocorreu uma exceção.</param>
        /// <returns>OtimizaCoreSF.Mensagem</returns>
        public static OtimizaCoreSF.Mensagem TryGet(Guid id, out Alerta businessObject)
        {
            return TryGet(id, out businessObject, true);
        }

        /// <summary>
        /// Tenta criar uma nova instancia do objeto filho do parâmetro.
        /// </summary>
        /// <param name="businessObject">Objeto filho de tipo negócio,a ser criado o novo objeto. Contendo null se ocorreu uma exceção.</param>
        /// <returns>OtimizaCoreSF.Mensagem</returns>
        public static OtimizaCoreSF.Mensagem TryNew(out Alerta businessObject)
        {
            OtimizaCoreSF.Mensagem mensagemRetorno = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                businessObject = Alerta.New();
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagemRetorno);
            }

            return mensagemRetorno;
        }

        /// <summary>
        /// Tenta excluir um objeto filho na base de dados.
        /// </summary>
        /// <param name="id">Id do objeto filho que será utilizada para excluir algum registro na base de dados.</param>
        /// <returns>OtimizaCoreSF.Mensagem</returns>
        public static OtimizaCoreSF.Mensagem TryDelete(Guid id)
        {
            OtimizaCoreSF.Mensagem mensagemRetorno = new OtimizaCoreSF.Mensagem();

            try
            {
                Alerta.Delete(id);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagemRetorno);
            }

            return mensagemRetorno;
        }

        /// <summary>
        /// Tenta salvar um objeto na base de dados.
        /// </summary>
        /// <param name="businessObject">Objeto a ser salvo na base de dados.</param>
        /// <returns>OtimizaCoreSF.Mensagem</returns>
        public static OtimizaCoreSF.Mensagem TrySave(ref Alerta businessObject)
        {
            OtimizaCoreSF.Mensagem mensagemRetorno = new OtimizaCoreSF.Mensagem();

            try
            {
                if (businessObject == null)
                    throw new ArgumentNullException("businessObject");
            }
            catch (Exception ex)
            {
                mensagemRetorno = new OtimizaCoreSF.Mensagem(string.Format(OtimizaCoreSF.MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return mensagemRetorno;
            }

            try
            {
                // Validation is checked before ApplyEdit and Save, so an invalid object returns
                // the broken rules as a message without touching the database.
                if (!businessObject.IsValid)
                {
                    mensagemRetorno = new OtimizaCoreSF.Mensagem(string.Format(OtimizaCoreSF.MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return mensagemRetorno;
                }

                businessObject.ApplyEdit();
                // Save returns a new instance; ref lets the caller's reference point to it, and on
                // an exception the caller keeps the old instance.
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagemRetorno);
            }

            return mensagemRetorno;
        }
    }
}
