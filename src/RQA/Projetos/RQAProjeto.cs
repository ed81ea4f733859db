/*
 * Editable record for one RQA project, stored by the key NomeIdentificacaoRapida and identified in
 * memory by RegistroId. The static factories and Try wrappers send a Criteria through the CSLA
 * DataPortal, which calls the private DataPortal_ methods. Each of those opens its own connection
 * and runs one stored procedure: Get, Add, Update or Delete. The setters trim strings and call
 * PropertyHasChanged only when the value really differs, which marks the object dirty and reruns
 * the rules registered in AddCommonRules. SQL errors on write pass through CheckDataBaseRules, and
 * the Try methods turn every failure into a returned Mensagem instead of an exception.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using Csla;
using Csla.Data;
using Csla.Validation;
using Otimiza;
using OtimizaCsla;
using PrincipalLibrary.Historicos;
using OtimizaCoreSF;

namespace SIV.Library.RQA.Projetos
{
    [Serializable()]
    public class RQAProjeto 
        : HistoricoBusinessBase<RQAProjeto>
    {
        #region Criteria

        /// <summary>
        /// Carries the key across the DataPortal, so it must stay serializable; the DataPortal
        /// picks the DataPortal_ method whose parameter matches this type.
        /// </summary>
        [Serializable()]
        protected class Criteria
        {
            public string NomeIdentificacaoRapida;
            public Criteria(string nomeIdentificacaoRapida)
            {
                NomeIdentificacaoRapida = nomeIdentificacaoRapida;
            }
        }

        #endregion // Criteria

        #region Propriedades

        private string _nomeIdentificacaoRapida = String.Empty;
        /// <summary>
        /// Flagged as the primary key for data binding. It has no setter, so only DataPortal_Create
        /// (from the criteria) and FetchObject (from the reader) ever set it.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public string NomeIdentificacaoRapida
        {
            get
            {
                return _nomeIdentificacaoRapida;
            }
        }

        private Byte[] _relatorio;
        public Byte[] Relatorio
        {
            get
            {
                return _relatorio;
            }
            set
            {
                // Arrays are compared by reference here, so a different array with identical bytes
                // still counts as a change. Any change, including setting null, restamps
                // RelatorioAtualizadoDataHora before the change is announced.
                if (_relatorio == null || !_relatorio.Equals(value))
                {
                    _relatorio = value;
                    _relatorioAtualizadoDataHora.Date = InternalDateTime.Now;
                    PropertyHasChanged("Relatorio");
                }
            }
        }

        private string _nomeProjeto = String.Empty;
        public string NomeProjeto
        {
            get
            {
                return _nomeProjeto;
            }
            set
            {
                // Null becomes empty and spaces are trimmed before comparing, so assigning " X "
                // when the field holds "X" is no change, and an all-blank value ends up empty and
                // fails StringRequired.
                if (value == null)
                    value = string.Empty;
                value = value.Trim();
                if (!_nomeProjeto.Equals(value))
                {
                    _nomeProjeto = value;
                    PropertyHasChanged("NomeProjeto");
                }
            }
        }

        private string _tituloLaudoProjeto = String.Empty;
        public string TituloLaudoProjeto
        {
            get
            {
                return _tituloLaudoProjeto;
            }
            set
            {
                if (value == null)
                    value = string.Empty;
                value = value.Trim();
                if (!_tituloLaudoProjeto.Equals(value))
                {
                    _tituloLaudoProjeto = value;
                    PropertyHasChanged("TituloLaudoProjeto");
                }
            }
        }

        private string _rqa_ClienteSoldarelIdentificacaoRapida = String.Empty;
        public string RQA_ClienteSoldarelIdentificacaoRapida
        {
            get
            {
                return _rqa_ClienteSoldarelIdentificacaoRapida;
            }
            set
            {
                // Same normalisation as NomeProjeto; the 20-character limit in AddCommonRules
                // applies to the trimmed text.
                if (value == null)
                    value = string.Empty;
                value = value.Trim();
                if (!_rqa_ClienteSoldarelIdentificacaoRapida.Equals(value))
                {
                    _rqa_ClienteSoldarelIdentificacaoRapida = value;
                    PropertyHasChanged("RQA_ClienteSoldarelIdentificacaoRapida");
                }
            }
        }

        private bool _engenheiroObrigatorio;
        public bool EngenheiroObrigatorio
        {
            get
            {
                return _engenheiroObrigatorio;
            }
            set
            {
                if (!_engenheiroObrigatorio.Equals(value))
                {
                    _engenheiroObrigatorio = value;
                    PropertyHasChanged("EngenheiroObrigatorio");
                }
            }
        }

        private bool _inspetorObrigatorio;
        public bool InspetorObrigatorio
        {
            get
            {
                return _inspetorObrigatorio;
            }
            set
            {
                if (!_inspetorObrigatorio.Equals(value))
                {
                    _inspetorObrigatorio = value;
                    PropertyHasChanged("InspetorObrigatorio");
                }
            }
        }

        private bool _numeroLaudoSeloObrigatorio;
        public bool NumeroLaudoSeloObrigatorio
        {
            get
            {
                return _numeroLaudoSeloObrigatorio;
            }
            set
            {
                if (!_numeroLaudoSeloObrigatorio.Equals(value))
                {
                    _numeroLaudoSeloObrigatorio = value;
                    PropertyHasChanged("NumeroLaudoSeloObrigatorio");
                }
            }
        }

        private int _validadeValor;
        public int ValidadeValor
        {
            get
            {
                return _validadeValor;
            }
            set
            {
                // No rule constrains this value, so any int, including zero or a negative, is
                // accepted and saved.
                if (!_validadeValor.Equals(value))
                {
                    _validadeValor = value;
                    PropertyHasChanged("ValidadeValor");
                }
            }
        }

        private string _validadeTipo = String.Empty;
        public string ValidadeTipo
        {
            get
            {
                return _validadeTipo;
            }
            set
            {
                if (value == null)
                    value = string.Empty;
                // After trimming, the value must be non-empty and at most 2 characters to pass the
                // rules.
                value = value.Trim();
                if (!_validadeTipo.Equals(value))
                {
                    _validadeTipo = value;
                    PropertyHasChanged("ValidadeTipo");
                }
            }
        }

        private bool _ativoRQA;
        public bool AtivoRQA
        {
            get
            {
                return _ativoRQA;
            }
            set
            {
                if (!_ativoRQA.Equals(value))
                {
                    _ativoRQA = value;
                    PropertyHasChanged("AtivoRQA");
                }
            }
        }

        /// <summary>
        /// A new instance gets a fresh GUID so it has an identity before it is saved. FetchObject
        /// replaces it with the stored value, and GetIdValue returns it as the object's identity.
        /// </summary>
        private Guid _registroId = Guid.NewGuid();
        public Guid RegistroId
        {
            get
            {
                return _registroId;
            }
            set
            {
                if (!_registroId.Equals(value))
                {
                    _registroId = value;
                    PropertyHasChanged("RegistroId");
                }
            }
        }

        /// <summary>
        /// SmartDate(true) treats an empty date as DateTime.MinValue, so the getter returns
        /// MinValue until a report is assigned or a stored time is loaded.
        /// </summary>
        private SmartDate _relatorioAtualizadoDataHora = new SmartDate(true);
        public DateTime RelatorioAtualizadoDataHora
        {
            get
            {
                return _relatorioAtualizadoDataHora.Date;
            }
        }

        /// <summary>
        /// Identity comes from RegistroId, not from the database key NomeIdentificacaoRapida.
        /// </summary>
        protected override object GetIdValue()
        {
            return _registroId;
        }
        #endregion //Propriedades

        #region Regras de Negócios

        private void AddCustomRules()
        {
        }

        /// <summary>
        /// The rules read the stored field values, which the setters have already trimmed. Because
        /// the key has no setter, the CheckRules calls after Create and Fetch are what report a
        /// blank or overlong key.
        /// </summary>
        private void AddCommonRules()
        {
            ValidationRules.AddRule(CommonRules.StringRequired, "NomeIdentificacaoRapida");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NomeIdentificacaoRapida", 20));

            ValidationRules.AddRule(CommonRules.StringRequired, "NomeProjeto");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NomeProjeto", 255));

            ValidationRules.AddRule(CommonRules.StringRequired, "TituloLaudoProjeto");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("TituloLaudoProjeto", 255));

            ValidationRules.AddRule(CommonRules.StringRequired, "RQA_ClienteSoldarelIdentificacaoRapida");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("RQA_ClienteSoldarelIdentificacaoRapida", 20));

            ValidationRules.AddRule(CommonRules.StringRequired, "ValidadeTipo");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("ValidadeTipo", 2));
        }

        /// <summary>
        /// AddCustomRules is empty, so the required and length rules registered here are the only
        /// rules this object checks.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }
        #endregion //Regras de Negócios

        #region Autorização

        /// <summary>
        /// Each check asks the current CSLA user for one named role. The factories in this class
        /// never call these checks, so permission is enforced only where a caller asks for it.
        /// </summary>
        public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("RQAProjetoGet");
        }

        public static bool CanAddObject()
        {
            return Csla.ApplicationContext.User.IsInRole("RQAProjetoAdd");
        }

        public static bool CanUpdateObject()
        {
            return Csla.ApplicationContext.User.IsInRole("RQAProjetoUpdate");
        }

        public static bool CanDeleteObject()
        {
            return Csla.ApplicationContext.User.IsInRole("RQAProjetoDelete");
        }

        public static bool CanObterReport()
        {
            return Csla.ApplicationContext.User.IsInRole("RQAProjetoObterReport");
        }
        #endregion //Autorização

        #region Construtor
        protected RQAProjeto() 
        { /* Require use of factory methods */ }
        #endregion //Construtor

        #region Factory Methods

        /// <summary>
        /// DataPortal_Create is RunLocal, so the new object is built on the client without touching
        /// the database. The key is stored but not checked for existence here.
        /// </summary>
        public static RQAProjeto New(string nomeIdentificacaoRapida)
        {
            return DataPortal.Create<RQAProjeto>(new Criteria(nomeIdentificacaoRapida));
        }

        /// <summary>
        /// Returns an object even when no row matches; in that case the fields keep their defaults,
        /// which is why TryGet tests HasData.
        /// </summary>
        public static RQAProjeto Get(string nomeIdentificacaoRapida)
        {
            return DataPortal.Fetch<RQAProjeto>(new Criteria(nomeIdentificacaoRapida));
        }

        /// <summary>
        /// Deletes by key without loading the object first, so no other field is involved.
        /// </summary>
        public static void Delete(string nomeIdentificacaoRapida)
        {
            DataPortal.Delete(new Criteria(nomeIdentificacaoRapida));
        }
        #endregion //Factory Methods

        #region Server-Side Code

        [RunLocal()]
        private void DataPortal_Create(Criteria criteria)
        {
            _nomeIdentificacaoRapida = criteria.NomeIdentificacaoRapida;

            // Checking the rules at once makes a fresh object invalid until the required fields
            // are filled, so IsValid is false before any property is set.
            ValidationRules.CheckRules();
        }

        private void DataPortal_Fetch(Criteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                // A failure to open the connection is wrapped in DatabaseConnectionException with
                // the connection, keeping it apart from command errors. Every method here that
                // reaches the database opens its connection this way.
                try
                {
                    cn.Open();
                }
                catch (Exception e)
                {
                    throw new DatabaseConnectionException(cn, e);
                }
                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "RQA_Projetos_Get";
                cm.Parameters.AddWithValue("@NomeIdentificacaoRapida", criteria.NomeIdentificacaoRapida);
                // The typed getters of SafeDataReader turn DBNull into empty strings, false, zero
                // or Guid.Empty instead of throwing.
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    if (!ReadData(dr))
                    {
                        // bail out if nothing found
                        ValidationRules.CheckRules();
                        return;
                    }
                    // FetchObject runs the rules itself; FetchChildren is empty.
                    FetchObject(dr);
                    FetchChildren(dr);
                }
            }
        }

        /// <summary>
        /// Shared by ExecuteFetch and GetChild. It assigns the fields directly, so no setter fires,
        /// the object is not marked dirty, and the report timestamp keeps its stored value. Any
        /// read error, such as a missing column or a bad cast, becomes DataReaderException.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _nomeIdentificacaoRapida = dr.GetString("NomeIdentificacaoRapida");
                _relatorio = (byte[])dr["Relatorio"];
                _nomeProjeto = dr.GetString("NomeProjeto");
                _tituloLaudoProjeto = dr.GetString("TituloLaudoProjeto");
                _rqa_ClienteSoldarelIdentificacaoRapida = dr.GetString("RQA_ClienteSoldarelIdentificacaoRapida");
                _engenheiroObrigatorio = dr.GetBoolean("EngenheiroObrigatorio");
                _inspetorObrigatorio = dr.GetBoolean("InspetorObrigatorio");
                _numeroLaudoSeloObrigatorio = dr.GetBoolean("NumeroLaudoSeloObrigatorio");
                _validadeValor = dr.GetInt32("ValidadeValor");
                _validadeTipo = dr.GetString("ValidadeTipo");
                _ativoRQA = dr.GetBoolean("AtivoRQA");
                // Keeps the EmptyIsMin setting of the current field and marks the loaded time as
                // local.
                _relatorioAtualizadoDataHora = dr.GetSmartDate("RelatorioAtualizadoDataHora", _relatorioAtualizadoDataHora.EmptyIsMin, DateTimeKind.Local);
                _registroId = dr.GetGuid("RegistroId");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
            // Checking after loading means a stored row that breaks a current rule, for example a
            // three-character ValidadeTipo, shows as invalid immediately.
            ValidationRules.CheckRules();
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// Runs the add procedure and then UpdateChildren, which is empty; both share the one open
        /// connection.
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
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "RQA_Projetos_Add";
                AddInsertParameters(cm);
                // Only SqlException is routed to CheckDataBaseRules. That method throws on every
                // path, so a failed command never returns normally.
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

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@NomeIdentificacaoRapida", _nomeIdentificacaoRapida);
            // Relatorio gets an explicit VarBinary parameter because ADO.NET does not send a
            // parameter whose Value is null. Replacing null with DBNull.Value passes a typed SQL
            // NULL instead.
            var param_Relatorio = new SqlParameter("@Relatorio", System.Data.SqlDbType.VarBinary);
            cm.Parameters.Add(param_Relatorio).Value = _relatorio;

            if (_relatorio == null)
                param_Relatorio.Value = System.DBNull.Value;

            cm.Parameters.AddWithValue("@NomeProjeto", _nomeProjeto);
            cm.Parameters.AddWithValue("@TituloLaudoProjeto", _tituloLaudoProjeto);
            cm.Parameters.AddWithValue("@RQA_ClienteSoldarelIdentificacaoRapida", _rqa_ClienteSoldarelIdentificacaoRapida);
            cm.Parameters.AddWithValue("@EngenheiroObrigatorio", _engenheiroObrigatorio);
            cm.Parameters.AddWithValue("@InspetorObrigatorio", _inspetorObrigatorio);
            cm.Parameters.AddWithValue("@NumeroLaudoSeloObrigatorio", _numeroLaudoSeloObrigatorio);
            cm.Parameters.AddWithValue("@ValidadeValor", _validadeValor);
            cm.Parameters.AddWithValue("@ValidadeTipo", _validadeTipo);
            cm.Parameters.AddWithValue("@AtivoRQA", _ativoRQA);
            // DBValue is DBNull while the SmartDate is empty, so a project that never had a report
            // saved stores NULL for this time.
            cm.Parameters.AddWithValue("@RelatorioAtualizadoDataHora", _relatorioAtualizadoDataHora.DBValue);
            cm.Parameters.AddWithValue("@RegistroId", _registroId);
        }

        protected override void DataPortal_Update()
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
                // When nothing changed, the update procedure is skipped but UpdateChildren still
                // runs, so saving a clean object opens a connection and sends no command.
                if (IsDirty)
                    ExecuteUpdate(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "RQA_Projetos_Update";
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
        /// Sends the same parameters as AddInsertParameters. The key parameter is the loaded
        /// NomeIdentificacaoRapida, which cannot change after the object is loaded.
        /// </summary>
        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@NomeIdentificacaoRapida", _nomeIdentificacaoRapida);
            var param_Relatorio = new SqlParameter("@Relatorio", System.Data.SqlDbType.VarBinary);
            cm.Parameters.Add(param_Relatorio).Value = _relatorio;

            if (_relatorio == null)
                param_Relatorio.Value = System.DBNull.Value;

            cm.Parameters.AddWithValue("@NomeProjeto", _nomeProjeto);
            cm.Parameters.AddWithValue("@TituloLaudoProjeto", _tituloLaudoProjeto);
            cm.Parameters.AddWithValue("@RQA_ClienteSoldarelIdentificacaoRapida", _rqa_ClienteSoldarelIdentificacaoRapida);
            cm.Parameters.AddWithValue("@EngenheiroObrigatorio", _engenheiroObrigatorio);
            cm.Parameters.AddWithValue("@InspetorObrigatorio", _inspetorObrigatorio);
            cm.Parameters.AddWithValue("@NumeroLaudoSeloObrigatorio", _numeroLaudoSeloObrigatorio);
            cm.Parameters.AddWithValue("@ValidadeValor", _validadeValor);
            cm.Parameters.AddWithValue("@ValidadeTipo", _validadeTipo);
            cm.Parameters.AddWithValue("@AtivoRQA", _ativoRQA);
            cm.Parameters.AddWithValue("@RelatorioAtualizadoDataHora", _relatorioAtualizadoDataHora.DBValue);
            cm.Parameters.AddWithValue("@RegistroId", _registroId);
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }

        /// <summary>
        /// Reuses the criteria path with the loaded key, so deleting through Save and through
        /// Delete(key) run the same procedure.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new Criteria(_nomeIdentificacaoRapida));
        }

        private void DataPortal_Delete(Criteria criteria)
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
                ExecuteDelete(cn, criteria);
            }
        }

        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "RQA_Projetos_Delete";
                cm.Parameters.AddWithValue("@NomeIdentificacaoRapida", criteria.NomeIdentificacaoRapida);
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
        #endregion //Server-Side Code

        #region Métodos internos

        /// <summary>
        /// Builds an object from a reader row supplied by a caller, without opening a connection of
        /// its own. MarkOld makes a later save take the update path instead of insert, and
        /// FetchChildren is not called here.
        /// </summary>
        internal static RQAProjeto GetChild(SafeDataReader dr)
        {
            RQAProjeto child = new RQAProjeto();
            child.FetchObject(dr);
            child.MarkOld();
            return child;
        }

        /// <summary>
        /// Deletes only an object that is both dirty and already stored; a new object has no row,
        /// and a clean one is left alone. Afterwards MarkNew flags it as not stored, so a later
        /// save would insert it again.
        /// </summary>
        internal void DeleteChild(SqlConnection cn)
        {
            if (!IsDirty)
                return;
            if (IsNew)
                return;
            ExecuteDelete(
                cn,
                new Criteria(_nomeIdentificacaoRapida));
            MarkNew();
        }
        #endregion // Métodos internos

        #region Salvar

        /// <summary>
        /// Overrides only to keep the typed return. The result may be a different instance from the
        /// one saved, so callers must keep using the returned object.
        /// </summary>
        public override RQAProjeto Save()
        {
            return base.Save();
        }

        #endregion // Salvar

        #region Verificações de restrições de banco de dados

        /// <summary>
        /// Matches the foreign-key name in the message text. For example, a client key with no
        /// matching client gives a message naming this project and that client. Errors numbered
        /// 50000 pass their own text through, and any other error is rethrown.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            if (ex.Message.Contains("FK_RQA_Projetos_RQA_ClientesSoldarel"))
            {
                throw new DatabaseValidationException(
                   string.Format(
                   MensagemRestricao.FK_RQA_Projetos_RQA_ClientesSoldarel,
                   _nomeIdentificacaoRapida,
                   _rqa_ClienteSoldarelIdentificacaoRapida));
            }

            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(ex.Message);
            }

            throw ex;
        }

        #endregion // Verificações de restrições de banco de dados

        #region Try

        /// <summary>
        /// Never throws for a failed Get: CatchGetBlock fills the returned message and
        /// businessObject stays null. With verificarHasData set, an object without data yields a
        /// not-found message naming the type, while businessObject still holds that empty object.
        /// </summary>
        public static Mensagem TryGet(string nomeIdentificacaoRapida, out RQAProjeto businessObject, bool verificarHasData)
        {
            Mensagem retorno = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = RQAProjeto.Get(nomeIdentificacaoRapida);

            }
            catch (Exception e)
            {
                ExceptionHandlerBlock.CatchGetBlock(e, ref retorno);
                return retorno;
            }

            if (verificarHasData)
            {
                if (!businessObject.HasData)
                {
                    retorno = new Mensagem(
                        String.Format(
                        MensagemErroSF.RegistroNaoEncontrado,
                        businessObject.GetType().Name));
                    return retorno;
                }
            }
            return retorno;
        }

        /// <summary>
        /// Defaults to treating an object without data as not found.
        /// </summary>
        public static Mensagem TryGet(string nomeIdentificacaoRapida, out RQAProjeto businessObject)
        {
            return TryGet(nomeIdentificacaoRapida, out businessObject, true);
        }

        /// <summary>
        /// On failure businessObject stays null and the message comes from CatchNewBlock.
        /// </summary>
        public static Mensagem TryNew(string nomeIdentificacaoRAPIDA, out RQAProjeto businessObject)
        {
            Mensagem retorno = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = RQAProjeto.New(nomeIdentificacaoRAPIDA);
            }
            catch (Exception e)
            {
                ExceptionHandlerBlock.CatchNewBlock(e, ref retorno);
            }
            return retorno;
        }

        public static Mensagem TryDelete(string nomeIdentificacaoRapida)
        {
            Mensagem retorno = new Mensagem();
            try
            {
                RQAProjeto.Delete(nomeIdentificacaoRapida);
            }
            catch (Exception e)
            {
                ExceptionHandlerBlock.CatchDeleteBlock(e, ref retorno);
            }
            return retorno;
        }

        /// <summary>
        /// A null argument is reported as a message carrying the stack trace rather than thrown. An
        /// invalid object returns the broken rules without saving. Otherwise ApplyEdit commits any
        /// open edit level before Save. If Save throws, businessObject keeps the old reference,
        /// because the assignment happens only after Save returns.
        /// </summary>
        public static Mensagem TrySave(ref RQAProjeto businessObject)
        {
            Mensagem retorno = new Mensagem();

            try
            {
                if (businessObject == null)
                {
                    throw new ArgumentNullException("businessObject");
                }
            }
            catch (Exception e)
            {
                retorno = new Mensagem(
                    String.Format(
                    MensagemDefeitoSF.ArgumentoNulo, e.StackTrace));
                return retorno;
            }

            try
            {
                if (!businessObject.IsValid)
                {
                    retorno = new Mensagem(
                        string.Format(
                        MensagemErroSF.ObjetoNaoValido,
                        businessObject.BrokenRulesCollection.ToString()));
                    return retorno;
                }

                businessObject.ApplyEdit();

                businessObject = businessObject.Save();

            }
            catch (Exception e)
            {
                ExceptionHandlerBlock.CatchSaveBlock(e, ref retorno);
            }
            return retorno;
        }
        #endregion

    }
}
