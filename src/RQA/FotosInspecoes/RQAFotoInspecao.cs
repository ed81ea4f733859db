/*
 * Represents one inspection photo record as an editable Csla business object. It holds file
 * metadata (type, subfolder, MD5 hex hash, masking flag, upload flag) linked to an inspection and
 * a project image. Factory methods go through the DataPortal to the private DataPortal_* methods,
 * which open a connection and call the stored procedures RQA_FotoInspecao_Get, _Add, _Update and
 * _Delete. Property setters normalize input and call PropertyHasChanged, so Csla marks the object
 * dirty and re-runs the rules registered in AddCommonRules. The Try* methods wrap the factories
 * and Save, and turn exceptions into OtimizaCoreSF.Mensagem results instead of throwing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PrincipalLibrary.Historicos;
using Csla;
using Csla.Data;
using Csla.Validation;
using Otimiza;
using OtimizaCoreSF;

namespace SIV.Library.RQA.FotosInspecoes
{
    /// <summary>
    /// Serializable because the DataPortal may carry the object across process boundaries, so every
    /// field must be serializable, including the SmartDate.
    /// </summary>
    [Serializable()]
    public class RQAFotoInspecao : HistoricoBusinessBase<RQAFotoInspecao>
    {
        #region Cached Properties
        private Guid _id = Guid.NewGuid();
        private int _inspecaoId = 0;
        private string _tipoArquivo = string.Empty;
        private string _subPasta = string.Empty;
        private bool _imagemTarjada = false;
        /// <summary>
        /// Stamps the inclusion time when the object is constructed, so a new record's
        /// InclusaoDataHoraString is not empty and passes its required rule without the caller
        /// setting it.
        /// </summary>
        private SmartDate _inclusaoDataHora = new SmartDate(InternalDateTime.Now);
        private string _hash = string.Empty;
        private string _rqa_ProjetoNomeIdentificacaoRapida = string.Empty;
        private Guid _rqa_ProjetosImagensId = Guid.Empty;
        private bool _arquivoEnviadoWS = false;
        #endregion

        #region Business Properties
        /// <summary>
        /// Flags Id as the primary key for data-binding designers. It has no setter, so only field
        /// initialization and FetchObject assign it.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        public int InspecaoId
        {
            get { return _inspecaoId; }
            set
            {
                // Every setter raises PropertyHasChanged only when the value actually differs, so
                // assigning the same value again leaves IsDirty untouched.
                if (!_inspecaoId.Equals(value))
                {
                    _inspecaoId = value;
                    PropertyHasChanged("InspecaoId");
                }
            }
        }

        public string TipoArquivo
        {
            get { return _tipoArquivo; }
            set
            {
                // Null becomes empty and surrounding blanks are removed before the comparison. So
                // " JPG " and "JPG" count as the same value, and the 3-character limit measures
                // the trimmed text.
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_tipoArquivo.Equals(value))
                {
                    _tipoArquivo = value;
                    PropertyHasChanged("TipoArquivo");
                }
            }
        }

        public string SubPasta
        {
            get { return _subPasta; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_subPasta.Equals(value))
                {
                    _subPasta = value;
                    PropertyHasChanged("SubPasta");
                }
            }
        }

        public bool ImagemTarjada
        {
            get { return _imagemTarjada; }
            set
            {
                if (!_imagemTarjada.Equals(value))
                {
                    _imagemTarjada = value;
                    PropertyHasChanged("ImagemTarjada");
                }
            }
        }

        public DateTime InclusaoDataHora
        {
            get { return _inclusaoDataHora.Date; }
            set
            {
                // Comparing against SmartDate.Date means an equal DateTime is not reported as a
                // change. A different one replaces the whole SmartDate.
                if (!_inclusaoDataHora.Date.Equals(value))
                {
                    _inclusaoDataHora = new SmartDate(value);
                    PropertyHasChanged("InclusaoDataHora");
                }
            }
        }

        /// <summary>
        /// A string view over the same SmartDate that backs InclusaoDataHora. Unlike the other
        /// string setters, this one does not trim, and the text is handed to SmartDate to parse.
        /// </summary>
        public string InclusaoDataHoraString
        {
            get { return _inclusaoDataHora.Text; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_inclusaoDataHora.Equals(value))
                {
                    _inclusaoDataHora.Text = value;
                    PropertyHasChanged("InclusaoDataHoraString");
                }
            }
        }

        public string Hash
        {
            get { return _hash; }
            set
            {
                // Gets the same null-to-empty and trim treatment. CalcularHash produces exactly 32
                // hex characters, which matches the 32-character limit on Hash.
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_hash.Equals(value))
                {
                    _hash = value;
                    PropertyHasChanged("Hash");
                }
            }
        }

        public string RQA_ProjetoNomeIdentificacaoRapida
        {
            get { return _rqa_ProjetoNomeIdentificacaoRapida; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_rqa_ProjetoNomeIdentificacaoRapida.Equals(value))
                {
                    _rqa_ProjetoNomeIdentificacaoRapida = value;
                    PropertyHasChanged("RQA_ProjetoNomeIdentificacaoRapida");
                }
            }
        }

        public Guid RQA_ProjetosImagensId
        {
            get { return _rqa_ProjetosImagensId; }
            set
            {
                if (!_rqa_ProjetosImagensId.Equals(value))
                {
                    _rqa_ProjetosImagensId = value;
                    PropertyHasChanged("RQA_ProjetosImagensId");
                }
            }
        }

        public bool ArquivoEnviadoWS
        {
            get { return _arquivoEnviadoWS; }
            set
            {
                if (!_arquivoEnviadoWS.Equals(value))
                {
                    _arquivoEnviadoWS = value;
                    PropertyHasChanged("ArquivoEnviadoWS");
                }
            }
        }
        #endregion

        #region Business & Validation Rules
        /// <summary>
        /// Empty hook, registered after the common rules, for rules beyond the required and length
        /// checks.
        /// </summary>
        private void AddCustomRules()
        {
        }

        /// <summary>
        /// Adds required and max-length rules. Because setters trim first, a whitespace-only string
        /// becomes empty and fails StringRequired.
        /// </summary>
        private void AddCommonRules()
        {
            ValidationRules.AddRule(CommonRules.StringRequired, "TipoArquivo");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("TipoArquivo", 3));
            ValidationRules.AddRule(CommonRules.StringRequired, "SubPasta");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("SubPasta", 255));
            ValidationRules.AddRule(CommonRules.StringRequired, "InclusaoDataHoraString");
            // Only the string form of the date has a rule. This makes a change to InclusaoDataHora
            // re-check InclusaoDataHoraString too.
            ValidationRules.AddDependantProperty("InclusaoDataHora", "InclusaoDataHoraString", true);
            ValidationRules.AddRule(CommonRules.StringRequired, "Hash");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Hash", 32));
            ValidationRules.AddRule(CommonRules.StringRequired, "RQA_ProjetoNomeIdentificacaoRapida");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("RQA_ProjetoNomeIdentificacaoRapida", 20));
        }

        protected override void AddBusinessRules()
        {
            // Common rules are registered before custom ones.
            AddCommonRules();
            AddCustomRules();
        }
        #endregion

        #region Authorization Rules
        /// <summary>
        /// Role checks against the current Csla principal, with one role name per operation. The
        /// factory methods below do not call them.
        /// </summary>
        public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("RQAFotoInspecaoGet");
        }

        public static bool CanAddObject()
        {
            return Csla.ApplicationContext.User.IsInRole("RQAFotoInspecaoAdd");
        }

        public static bool CanUpdateObject()
        {
            return Csla.ApplicationContext.User.IsInRole("RQAFotoInspecaoUpdate");
        }

        public static bool CanDeleteObject()
        {
            return Csla.ApplicationContext.User.IsInRole("RQAFotoInspecaoDelete");
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Protected so instances come from New, Get or GetChild, each of which leaves the object
        /// in the matching new or stored state.
        /// </summary>
        protected RQAFotoInspecao()
        { /* force use of factory methods */ }

        /// <summary>
        /// Packs the arguments into CreateCriteria for DataPortal_Create. No database call is made.
        /// </summary>
        public static RQAFotoInspecao New(int inspecaoId, string projetoNomeIdentificacao, Guid projetoImagemId)
        {
            return DataPortal.Create<RQAFotoInspecao>(new CreateCriteria(inspecaoId, projetoNomeIdentificacao, projetoImagemId));
        }

        /// <summary>
        /// Loads through DataPortal_Fetch. When ReadData reports false, ExecuteFetch returns
        /// without loading columns instead of throwing.
        /// </summary>
        public static RQAFotoInspecao Get(Guid id)
        {
            return DataPortal.Fetch<RQAFotoInspecao>(new Criteria(id));
        }

        /// <summary>
        /// Deletes by key through DataPortal_Delete without fetching the object first.
        /// </summary>
        public static void Delete(Guid id)
        {
            DataPortal.Delete(new Criteria(id));
        }

        /// <summary>
        /// RunLocal keeps creation on the calling side. The three fields are assigned directly, so
        /// the setters' null-to-empty conversion and trimming are skipped. CheckRules then records
        /// the broken rules of the fresh object, for example the empty TipoArquivo, SubPasta and
        /// Hash.
        /// </summary>
        [RunLocal()]
        private void DataPortal_Create(CreateCriteria criteria)
        {
            this._inspecaoId = criteria.InspecaoId;
            this._rqa_ProjetoNomeIdentificacaoRapida = criteria.ProjetoNomeIdentificacaoRapida;
            this._rqa_ProjetosImagensId = criteria.ProjetoImagemId;

            ValidationRules.CheckRules();
        }

        private void DataPortal_Fetch(Criteria criteria)
        {
            // A failure to open is wrapped in DatabaseConnectionException. The using block closes
            // the connection whether ExecuteFetch finishes or throws.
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
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "RQA_FotoInspecao_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // If ReadData reports false, no columns are read. The object keeps its
                    // constructor defaults, including a fresh Id rather than the requested one,
                    // and rules are checked on those defaults.
                    if (!this.ReadData(dr))
                    {
                        ValidationRules.CheckRules();
                        return;
                    }

                    // FetchChildren has no body, so only this row's columns are loaded.
                    FetchObject(dr);
                    FetchChildren(dr);
                }
            }
        }

        /// <summary>
        /// Copies one reader row into the fields, bypassing the setters so no change notifications
        /// fire. Any read error is wrapped in DataReaderException. GetChild uses this too for rows
        /// of a parent list.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                this._id = dr.GetGuid("Id");
                this._inspecaoId = dr.GetInt32("InspecaoId");
                this._tipoArquivo = dr.GetString("TipoArquivo");
                this._subPasta = dr.GetString("SubPasta");
                this._imagemTarjada = dr.GetBoolean("ImagemTarjada");
                // Passes the current SmartDate's EmptyIsMin so a NULL column is mapped with the
                // same empty handling as the default value, in local time.
                this._inclusaoDataHora = dr.GetSmartDate("InclusaoDataHora", this._inclusaoDataHora.EmptyIsMin, System.DateTimeKind.Local);
                this._hash = dr.GetString("Hash");
                this._rqa_ProjetoNomeIdentificacaoRapida = dr.GetString("RQA_ProjetoNomeIdentificacaoRapida");
                this._rqa_ProjetosImagensId = dr.GetGuid("RQA_ProjetosImagensId");
                this._arquivoEnviadoWS = dr.GetBoolean("ArquivoEnviadoWS");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
            // Rules run after loading so IsValid reflects the stored data, for example a Hash
            // longer than 32 characters.
            ValidationRules.CheckRules();
        }

        private void FetchChildren(SafeDataReader dr)
        {

        }

        /// <summary>
        /// Save calls this for new objects. UpdateChildren has no body, so only this row is
        /// written.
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

                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "RQA_FotoInspecao_Add";
                AddInsertParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // Every SqlException goes through CheckDataBaseRules, which always throws, so
                    // a failed insert still surfaces to the caller.
                    CheckDataBaseRules(ex);
                }
            }
        }

        /// <summary>
        /// Sends the same parameter set as AddUpdateParameters. A new column has to be added to
        /// both lists.
        /// </summary>
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", this._id);
            cm.Parameters.AddWithValue("@InspecaoId", this._inspecaoId);
            cm.Parameters.AddWithValue("@TipoArquivo", this._tipoArquivo);
            cm.Parameters.AddWithValue("@SubPasta", this._subPasta);
            cm.Parameters.AddWithValue("@ImagemTarjada", this._imagemTarjada);
            // DBValue turns an empty SmartDate into DBNull, so an empty date is stored as NULL.
            cm.Parameters.AddWithValue("@InclusaoDataHora", this._inclusaoDataHora.DBValue);
            cm.Parameters.AddWithValue("@Hash", this._hash);
            cm.Parameters.AddWithValue("@RQA_ProjetoNomeIdentificacaoRapida", this._rqa_ProjetoNomeIdentificacaoRapida);
            cm.Parameters.AddWithValue("@RQA_ProjetosImagensId", this._rqa_ProjetosImagensId);
            cm.Parameters.AddWithValue("@ArquivoEnviadoWS", this._arquivoEnviadoWS);
        }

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


                // Skips the UPDATE call when nothing changed, but still opens a connection and
                // calls UpdateChildren.
                if (this.IsDirty)
                {
                    ExecuteUpdate(cn);
                }
                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "RQA_FotoInspecao_Update";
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

        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", this._id);
            cm.Parameters.AddWithValue("@InspecaoId", this._inspecaoId);
            cm.Parameters.AddWithValue("@TipoArquivo", this._tipoArquivo);
            cm.Parameters.AddWithValue("@SubPasta", this._subPasta);
            cm.Parameters.AddWithValue("@ImagemTarjada", this._imagemTarjada);
            cm.Parameters.AddWithValue("@InclusaoDataHora", this._inclusaoDataHora.DBValue);
            cm.Parameters.AddWithValue("@Hash", this._hash);
            cm.Parameters.AddWithValue("@RQA_ProjetoNomeIdentificacaoRapida", this._rqa_ProjetoNomeIdentificacaoRapida);
            cm.Parameters.AddWithValue("@RQA_ProjetosImagensId", this._rqa_ProjetosImagensId);
            cm.Parameters.AddWithValue("@ArquivoEnviadoWS", this._arquivoEnviadoWS);
        }

        private void UpdateChildren(SqlConnection cn)
        {

        }

        /// <summary>
        /// Save on an object marked for deletion lands here, and it reuses the delete-by-key path
        /// with the object's own Id.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new Criteria(this._id));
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

        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "RQA_FotoInspecao_Delete";
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // Same translation as for insert: a database validation error becomes
                    // DatabaseValidationException, and anything else is rethrown.
                    CheckDataBaseRules(ex);
                }
            }
        }

        /// <summary>
        /// Builds an instance from the current reader row for a parent list, without the
        /// DataPortal. MarkOld flags it as already stored, so a later save updates instead of
        /// inserting.
        /// </summary>
        internal static RQAFotoInspecao GetChild(SafeDataReader dr)
        {
            RQAFotoInspecao child = new RQAFotoInspecao();
            child.FetchObject(dr);

            child.MarkOld();
            return child;
        }

        internal void DeleteChild(SqlConnection cn)
        {
            // Only a dirty object that is already stored gets its row deleted. Afterwards MarkNew
            // flags it as not stored, so a later save would insert it again.
            if (!base.IsDirty)
                return;

            if (base.IsNew)
                return;

            ExecuteDelete(cn, new Criteria(this._id));
            base.MarkNew();
        }

        /// <summary>
        /// Overridden to return the typed object. Callers must continue with the returned instance,
        /// as TrySave does through its ref parameter.
        /// </summary>
        public override RQAFotoInspecao Save()
        {
            return base.Save();
        }

        protected override object GetIdValue()
        {
            // Csla uses this value for object identity, so two instances with the same Id compare
            // as the same object.
            return _id;
        }
        #endregion

        #region Criteria
        [Serializable()]
        protected class Criteria 
        {
            /// <summary>
            /// Key-only criteria shared by fetch and delete. It is Serializable because it crosses
            /// the DataPortal.
            /// </summary>
            public Guid Id;

            public Criteria(Guid id) 
            {
                this.Id = id;
            }
        }

        [Serializable()]
        protected class CreateCriteria 
        {
            /// <summary>
            /// Carries the three New arguments to DataPortal_Create, which copies them into the
            /// fields without normalizing them.
            /// </summary>
            public int InspecaoId;
            public string ProjetoNomeIdentificacaoRapida;
            public Guid ProjetoImagemId;

            public CreateCriteria(int inspecaoId, string projetoNomeIdentificacao, Guid projetoImagemId) 
            {
                this.InspecaoId = inspecaoId;
                this.ProjetoNomeIdentificacaoRapida = projetoNomeIdentificacao;
                this.ProjetoImagemId = projetoImagemId;
            }
        }
        #endregion

        #region DataAccess Error Handling
        private void CheckDataBaseRules(SqlException ex)
        {
            // Regra validada no banco de dados.
            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(ex.Message);
            }

            throw ex;
        }
        #endregion

        #region Service Methods

        /// <summary>
        /// On an exception, businessObject stays null and the message comes from CatchGetBlock.
        /// When verificarHasData is true and HasData is false, a not-found message is returned, yet
        /// businessObject still holds the loaded object.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGet(Guid id, out RQAFotoInspecao businessObject, bool verificarHasData)
        {
            OtimizaCoreSF.Mensagem ret = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(id);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref ret);
                return ret;
            }

            if (verificarHasData && !businessObject.HasData)
            {
                ret = new OtimizaCoreSF.Mensagem(string.Format(OtimizaCoreSF.MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                return ret;
            }

            return ret;
        }

        public static OtimizaCoreSF.Mensagem TryGet(Guid id, out RQAFotoInspecao businessObject)
        {
            // This overload always performs the HasData check.
            return TryGet(id, out businessObject, true);
        }

        public static OtimizaCoreSF.Mensagem TryNew(int inspecaoId, string projetoNomeIdentificacao, Guid projetoImagemId, out RQAFotoInspecao businessObject)
        {
            OtimizaCoreSF.Mensagem ret = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                // If New throws, businessObject stays null and CatchNewBlock fills the message.
                businessObject = New(inspecaoId, projetoNomeIdentificacao, projetoImagemId);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchNewBlock(ex, ref ret);
            }
            return ret;
        }

        public static OtimizaCoreSF.Mensagem TryDelete(Guid id)
        {
            OtimizaCoreSF.Mensagem ret = new OtimizaCoreSF.Mensagem();
            try
            {
                // Failures, including a database validation error from the delete procedure, are
                // reported through CatchDeleteBlock instead of being thrown.
                Delete(id);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchDeleteBlock(ex, ref ret);
            }
            return ret;
        }

        /// <summary>
        /// Validates and saves in one call. businessObject is replaced by the instance Save
        /// returns, and is left as it was when validation fails or Save throws.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TrySave(ref RQAFotoInspecao businessObject)
        {
            OtimizaCoreSF.Mensagem ret = new OtimizaCoreSF.Mensagem();

            // validations
            try
            {
                // The null check throws and catches at once so the message can include
                // ex.StackTrace.
                if (businessObject == null)
                {
                    throw new ArgumentNullException("businessObject");
                }
            }
            catch (Exception ex)
            {
                ret = new OtimizaCoreSF.Mensagem(string.Format(OtimizaCoreSF.MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return ret;
            }

            // try to save
            try
            {
                // An invalid object is never sent to the database. The message lists the
                // BrokenRulesCollection instead.
                if (!businessObject.IsValid)
                {
                    ret = new OtimizaCoreSF.Mensagem(string.Format(OtimizaCoreSF.MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return ret;
                }

                // ApplyEdit closes any open BeginEdit level first, since Csla refuses to save an
                // object with pending edits.
                businessObject.ApplyEdit();
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchSaveBlock(ex, ref ret);
            }
            return ret;
        }

        /// <summary>
        /// Returns the MD5 of the buffer as lowercase hex. The 16 hash bytes become 32 characters
        /// through the x2 format; for example, a byte of 10 becomes "0a" and 255 becomes "ff".
        /// </summary>
        public static string CalcularHash(byte[] buffer)
        {
            System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            byte[] hashValue = md5.ComputeHash(buffer);
            string ret = string.Empty;
            foreach (byte item in hashValue)
            {
                ret += string.Format("{0:x2}", item);
            }

            return ret;
        }
        #endregion
    }
}
