/*
 * Holds one IP camera's settings as an editable CSLA business object and loads, inserts, updates
 * and deletes it through stored procedures on the MELMELIN connection. Callers use the static
 * factories (New, Get, Delete) or their Try wrappers, which turn exceptions into a Mensagem. The
 * factories go through DataPortal, which calls the matching DataPortal_ method. Property setters
 * normalise and compare before calling PropertyHasChanged, so only real changes mark the object
 * dirty and rerun its rules. Insert and update send the same field set, while
 * IdentificadorSequencial is only read back on fetch. Insert, update and delete pass SQL errors to
 * CheckDataBaseRules, which turns error 50000 into a DatabaseValidationException.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.ComponentModel;
using Csla;
using Csla.Data;
using Csla.Validation;
using OtimizaCsla;
using OtimizaCoreSF;
using PrincipalLibrary.Historicos;


namespace SIV.Library.MPI.Configuracoes.CamerasIP
{
    [Serializable]
    public class MPICameraIP : HistoricoBusinessBase<MPICameraIP>
    {
        #region Attributes

        private Guid _id = Guid.NewGuid();
        private string _nome = string.Empty;
        private string _urlCamera = string.Empty;
        /// <summary>
        /// The defaults in these fields apply only to objects made by New or the constructor;
        /// FetchObject overwrites every one of them from the row.
        /// </summary>
        private int _connectionTimeout = 10000;
        private int _receiveTimeout = 5000;
        private string _userName = string.Empty;
        private string _password = string.Empty;
        private bool _ativo = true;
        private bool _zoom = false;
        private int _zoomValor = 1000;
        private int _zoomXCenter = 0;
        private int _zoomYCenter = 0;
        private bool _utilizarConexaoPortaPTZ = false;
        private int _portaPTZ = 8091;
        private bool _obterImagemPorUrl = false;
        private string _urlObterImagem = string.Empty;
        /// <summary>
        /// Stays 0 on a new object: insert and update never send it, and FetchObject is the only
        /// place it is set.
        /// </summary>
        private int _identificadorSequencial = 0;

        #endregion
        #region Public Properties

        /// <summary>
        /// Marks Id as the primary key for data-binding tools. It has no setter, so only
        /// construction and FetchObject change it.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        public string Nome
        {
            get { return _nome; }
            // Null becomes empty and the text is trimmed before comparing. Setting "  Cam 1 " over
            // "Cam 1" is therefore no change and the object stays clean. Only a real difference
            // calls PropertyHasChanged, which marks the object dirty and rechecks the Nome rules.
            set
            {
                if (value == null) { value = string.Empty; }
                value = value.Trim();
                if (!_nome.Equals(value))
                {
                    _nome = value;
                    PropertyHasChanged("Nome");
                }
            }
        }
        public string UrlCamera
        {
            get { return _urlCamera; }
            set
            {
                if (value == null) { value = string.Empty; }
                value = value.Trim();
                if (!_urlCamera.Equals(value))
                {
                    _urlCamera = value;
                    PropertyHasChanged("UrlCamera");
                }
            }
        }
        public int ConnectionTimeout
        {
            get { return _connectionTimeout; }
            set
            {
                // Comparing with Equals means that assigning the current value leaves IsDirty
                // untouched; the boolean and integer properties below follow the same pattern.
                if (!_connectionTimeout.Equals(value))
                {
                    _connectionTimeout = value;
                    PropertyHasChanged("ConnectionTimeout");
                }
            }
        }
        public int ReceiveTimeout
        {
            get { return _receiveTimeout; }
            set
            {
                if (!_receiveTimeout.Equals(value))
                {
                    _receiveTimeout = value;
                    PropertyHasChanged("ReceiveTimeout");
                }
            }
        }
        public string UserName
        {
            get { return _userName; }
            set
            {
                if (value == null) { value = string.Empty; }
                value = value.Trim();
                if (!_userName.Equals(value))
                {
                    _userName = value;
                    PropertyHasChanged("UserName");
                }
            }
        }
        public string Password
        {
            get { return _password; }
            set
            {
                if (value == null) { value = string.Empty; }
                value = value.Trim();
                if (!_password.Equals(value))
                {
                    _password = value;
                    PropertyHasChanged("Password");
                }
            }
        }
        public bool Ativo
        {
            get { return _ativo; }
            set
            {
                if (!_ativo.Equals(value))
                {
                    _ativo = value;
                    PropertyHasChanged("Ativo");
                }
            }
        }
        /// <summary>
        /// Realizar o zoom na imagem da camera ou não
        /// </summary>
        public bool Zoom
        {
            get { return _zoom; }
            set
            {
                if (!_zoom.Equals(value))
                {
                    _zoom = value;
                    PropertyHasChanged("Zoom");
                }
            }
        }
        public int ZoomValor
        {
            get { return _zoomValor; }
            set
            {
                if (!_zoomValor.Equals(value))
                {
                    _zoomValor = value;
                    PropertyHasChanged("ZoomValor");
                }
            }
        }
        public int ZoomXCenter
        {
            get { return _zoomXCenter; }
            set
            {
                if (!_zoomXCenter.Equals(value))
                {
                    _zoomXCenter = value;
                    PropertyHasChanged("ZoomXCenter");
                }
            }
        }
        public int ZoomYCenter
        {
            get { return _zoomYCenter; }
            set
            {
                if (!_zoomYCenter.Equals(value))
                {
                    _zoomYCenter = value;
                    PropertyHasChanged("ZoomYCenter");
                }
            }
        }
        public bool UtilizarConexaoPortaPTZ
        {
            get { return _utilizarConexaoPortaPTZ; }
            set
            {
                if (!_utilizarConexaoPortaPTZ.Equals(value))
                {
                    _utilizarConexaoPortaPTZ = value;
                    PropertyHasChanged("UtilizarConexaoPortaPTZ");
                }
            }
        }
        public int PortaPTZ
        {
            get { return _portaPTZ; }
            set
            {
                if (!_portaPTZ.Equals(value))
                {
                    _portaPTZ = value;
                    PropertyHasChanged("PortaPTZ");
                }
            }
        }
        public bool ObterImagemPorUrl
        {
            get { return _obterImagemPorUrl; }
            set
            {
                if (!_obterImagemPorUrl.Equals(value))
                {
                    _obterImagemPorUrl = value;
                    PropertyHasChanged("ObterImagemPorUrl");
                }
            }
        }
        public string UrlObterImagem
        {
            get { return _urlObterImagem; }
            // Unlike the other string properties, this value is not trimmed. Null becomes empty,
            // but leading or trailing spaces are stored and count as a change.
            set
            {
                if (value == null) { value = string.Empty; }
                if (!_urlObterImagem.Equals(value))
                {
                    _urlObterImagem = value;
                    PropertyHasChanged("UrlObterImagem");
                }
            }
        }
        /// <summary>
        /// Sequencial automatico do banco de dados. Ele sempre sera incrementado ao adicionar um novo registro para gerar uma ordenajem por ordem de cadastro.
        /// </summary>
        public int IdentificadorSequencial
        {
            get { return _identificadorSequencial; }
        }

        #endregion
        #region IHistoricoBusinessBase

            /// <summary>
            /// Returns the Id so the CSLA base class has a key that identifies this object.
            /// </summary>
            protected override object GetIdValue()
            {
                return _id;
            }

        #endregion
        #region Business Rules

        private void AddCustomRules()
        {
        }

        /// <summary>
        /// Nome and UrlCamera are required and capped at 100 and 255 characters. UserName and
        /// Password may be empty but are capped at 50, and UrlObterImagem at 255. Lengths are
        /// counted after the setters trim, except for UrlObterImagem.
        /// </summary>
        private void AddCommonRules()
        {
            ValidationRules.AddRule(CommonRules.StringRequired, "Nome");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Nome", 100));
            ValidationRules.AddRule(CommonRules.StringRequired, "UrlCamera");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("UrlCamera", 255));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("UserName", 50));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Password", 50));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("UrlObterImagem", 255));
        }

        /// <summary>
        /// Called by CSLA to register the rules that PropertyHasChanged and CheckRules evaluate.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion
        #region Code Generation

        /// <summary>
        /// Protected so callers go through New, Get or GetChild; DataPortal and GetChild still
        /// construct it.
        /// </summary>
        protected MPICameraIP() { /* Require use of factory methods */ }

        #region Factory Methods

        public static MPICameraIP New()
        {
            // Runs DataPortal_Create, so the returned object already carries its broken rules.
            // With Nome and UrlCamera empty, IsValid stays false until both are set.
            return DataPortal.Create<MPICameraIP>();
        }

        public static MPICameraIP Get(Guid id)
        {
            // DataPortal routes the Criteria to DataPortal_Fetch. The result is a loaded object,
            // or an object with default fields when ReadData finds nothing.
            return DataPortal.Fetch<MPICameraIP>(new Criteria(id));
        }

        public static void Delete(Guid id)
        {
            // Deletes by key through DataPortal_Delete without loading the object first.
            DataPortal.Delete(new Criteria(id));
        }

        #endregion
        #region Data Access - Create

        /// <summary>
        /// RunLocal keeps creation on the calling side, because it needs no database: it only
        /// evaluates the rules against the field defaults.
        /// </summary>
        [RunLocal]
        protected override void DataPortal_Create()
        {
            ValidationRules.CheckRules();
        }

        #endregion
        #region Data Access - Fetch

        private void DataPortal_Fetch(Criteria criteria)
        {
            // The using block disposes the connection whether the fetch succeeds or throws.
            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // A failure to open is wrapped together with the connection into a
                    // DatabaseConnectionException. Errors later in ExecuteFetch pass through
                    // unwrapped.
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "MPICameraip_Get";

                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // ReadData decides whether a row is present. When it returns false, the fields
                    // keep their constructor values (a fresh Guid and the defaults) and only the
                    // rules are rechecked; TryGet detects this case through HasData.
                    if (ReadData(dr))
                    {
                        FetchObject(dr);
                        FetchChildren(dr);
                    }
                    else
                    {
                        ValidationRules.CheckRules();
                    }
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            // value properties
            try
            {
                // Every column is read inside one try, so a missing column or a wrong type stops
                // the load and surfaces as a DataReaderException. Fields assigned before the
                // failure keep their new values.
                _id = dr.GetGuid("Id");
                _nome = dr.GetString("Nome");
                _urlCamera = dr.GetString("UrlCamera");
                _connectionTimeout = dr.GetInt32("ConnectionTimeout");
                _receiveTimeout = dr.GetInt32("ReceiveTimeout");
                _userName = dr.GetString("UserName");
                _password = dr.GetString("Password");
                _ativo = dr.GetBoolean("Ativo");
                _zoom = dr.GetBoolean("Zoom");
                _zoomValor = dr.GetInt32("ZoomValor");
                _zoomXCenter = dr.GetInt32("ZoomXCenter");
                _zoomYCenter = dr.GetInt32("ZoomYCenter");
                _utilizarConexaoPortaPTZ = dr.GetBoolean("UtilizarConexaoPortaPTZ");
                _portaPTZ = dr.GetInt32("PortaPTZ");
                _obterImagemPorUrl = dr.GetBoolean("ObterImagemPorUrl");
                _urlObterImagem = dr.GetString("UrlObterImagem");
                _identificadorSequencial = dr.GetInt32("IdentificadorSequencial");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }

            // Rules are checked after all fields are set, so BrokenRulesCollection reflects the
            // stored data; for example, a row with an empty Nome loads as invalid.
            ValidationRules.CheckRules();
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion
        #region Data Access - Insert

        /// <summary>
        /// Called by Save for a new object, and the stored procedure receives the client-generated
        /// Id. CSLA then marks the object old, so the next save goes to DataPortal_Update.
        /// </summary>
        protected override void DataPortal_Insert()
        {
            using (var cn = new SqlConnection(Database.MELMELINConnection))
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
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "MPICameraip_Add";
                AddInsertParameters(cm);

                try
                {
                    // Failures from MPICameraip_Add go to CheckDataBaseRules, which rethrows in
                    // both of its branches, so a failed insert always reaches the caller.
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            }
        }

        /// <summary>
        /// Sends every field except IdentificadorSequencial, which is never written from this
        /// class.
        /// </summary>
        private void AddInsertParameters(SqlCommand cm)
        {
            // value properties
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Nome", _nome);
            cm.Parameters.AddWithValue("@UrlCamera", _urlCamera);
            cm.Parameters.AddWithValue("@ConnectionTimeout", _connectionTimeout);
            cm.Parameters.AddWithValue("@ReceiveTimeout", _receiveTimeout);
            cm.Parameters.AddWithValue("@UserName", _userName);
            cm.Parameters.AddWithValue("@Password", _password);
            cm.Parameters.AddWithValue("@Ativo", _ativo);
            cm.Parameters.AddWithValue("@Zoom", _zoom);
            cm.Parameters.AddWithValue("@ZoomValor", _zoomValor);
            cm.Parameters.AddWithValue("@ZoomXCenter", _zoomXCenter);
            cm.Parameters.AddWithValue("@ZoomYCenter", _zoomYCenter);
            cm.Parameters.AddWithValue("@UtilizarConexaoPortaPTZ", _utilizarConexaoPortaPTZ);
            cm.Parameters.AddWithValue("@PortaPTZ", _portaPTZ);
            cm.Parameters.AddWithValue("@ObterImagemPorUrl", _obterImagemPorUrl);
            cm.Parameters.AddWithValue("@UrlObterImagem", _urlObterImagem);
        }

        #endregion
        #region Data Access - Update

        protected override void DataPortal_Update()
        {
            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
                // The update procedure runs only when a property really changed. Saving an
                // unchanged object still opens the connection and calls UpdateChildren.
                if (IsDirty)
                    ExecuteUpdate(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "MPICameraip_Update";
                // AddUpdateParameters sends the same fields as AddInsertParameters, with @Id
                // selecting the row to change.
                AddUpdateParameters(cm);

                try
                {
                    cm.ExecuteReader();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void AddUpdateParameters(SqlCommand cm)
        {
            // value properties
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Nome", _nome);
            cm.Parameters.AddWithValue("@UrlCamera", _urlCamera);
            cm.Parameters.AddWithValue("@ConnectionTimeout", _connectionTimeout);
            cm.Parameters.AddWithValue("@ReceiveTimeout", _receiveTimeout);
            cm.Parameters.AddWithValue("@UserName", _userName);
            cm.Parameters.AddWithValue("@Password", _password);
            cm.Parameters.AddWithValue("@Ativo", _ativo);
            cm.Parameters.AddWithValue("@Zoom", _zoom);
            cm.Parameters.AddWithValue("@ZoomValor", _zoomValor);
            cm.Parameters.AddWithValue("@ZoomXCenter", _zoomXCenter);
            cm.Parameters.AddWithValue("@ZoomYCenter", _zoomYCenter);
            cm.Parameters.AddWithValue("@UtilizarConexaoPortaPTZ", _utilizarConexaoPortaPTZ);
            cm.Parameters.AddWithValue("@PortaPTZ", _portaPTZ);
            cm.Parameters.AddWithValue("@ObterImagemPorUrl", _obterImagemPorUrl);
            cm.Parameters.AddWithValue("@UrlObterImagem", _urlObterImagem);
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }

        #endregion
        #region Data Access - Delete

        /// <summary>
        /// Called by Save when the object is marked deleted. It reuses the criteria path, so both
        /// deletion routes run the same procedure.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new Criteria(_id));
        }

        private void DataPortal_Delete(Criteria criteria)
        {
            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }

                // delete the object itself
                ExecuteDelete(cn, criteria);
            }
        }

        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "MPICameraip_Delete";

                // Only the key is sent. An error 50000 raised while deleting becomes a
                // DatabaseValidationException through CheckDataBaseRules.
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

        #region Child Data Access

        // called to load data from SafeDataReader into child object
        internal static MPICameraIP GetChild(SafeDataReader dr)
        {
            // Built directly from a reader the caller supplies, without DataPortal. FetchObject
            // reads the reader's current row, so the caller must already have advanced the reader
            // to it.
            var child = new MPICameraIP();
            child.FetchObject(dr);
            // MarkOld flags the child as existing and clean, so a later save updates it instead of
            // inserting it.
            child.MarkOld();
            return child;
        }

        // called when updating object to delete the child's data (used with o-o relationships)
        internal void DeleteChild(SqlConnection cn)
        {
            // Skips the delete when nothing changed or when the row was never saved. After
            // deleting, MarkNew lets a later save insert the object again.
            if (!IsDirty) return;
            if (IsNew) return;
            ExecuteDelete(cn, new Criteria(_id));
            MarkNew();
        }

        #endregion
        #region Save
        public override MPICameraIP Save()
        {
            return base.Save();
        }
        #endregion
        #endregion
        #region Exceptions Handlers

        private void CheckDataBaseRules(SqlException ex)
        {
            // Verifica se foi levantado regra de negócio na BD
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
        #region TryFactory Methods

        /// <summary>
        /// Never throws for fetch errors: an empty Mensagem means success. An exception becomes a
        /// message through CatchGetBlock, with businessObject left null.
        /// </summary>
        public static Mensagem TryGet(Guid id, out MPICameraIP businessObject, bool verificarHasData)
        {
            Mensagem gridMensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref gridMensagem);
                return gridMensagem;
            }
            if (verificarHasData)
            {
                // A fetch that found no row still returns an object, so HasData is checked. In
                // that case businessObject is set, but the message reports RegistroNaoEncontrado
                // with the type name MPICameraIP.
                if (!businessObject.HasData)
                {
                    gridMensagem = new Mensagem(string.Format(MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                    return gridMensagem;
                }
            }
            return gridMensagem;
        }

        public static Mensagem TryGet(Guid id, out MPICameraIP businessObject)
        {
            // Passes verificarHasData as true, so a missing row is reported as an error.
            return TryGet(id, out businessObject, true);
        }

        public static Mensagem TryNew(out MPICameraIP businessObject)
        {
            Mensagem gridMensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = New();
            }
            catch (Exception ex)
            {
                // On failure businessObject stays null and the message carries the error.
                ExceptionHandlerBlock.CatchNewBlock(ex, ref gridMensagem);
            }
            return gridMensagem;
        }

        public static Mensagem TryDelete(Guid id)
        {
            Mensagem gridMensagem = new Mensagem();
            try
            {
                Delete(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref gridMensagem);
            }
            return gridMensagem;
        }

        public static Mensagem TrySave(ref MPICameraIP businessObject)
        {
            Mensagem gridMensagem = new Mensagem();

            try
            {
                // The null check throws into its own catch, so a null argument becomes a message
                // built from the stack trace and never reaches the save block.
                if (businessObject == null)
                {
                    throw new ArgumentNullException("businessObject");
                }
            }
            catch (Exception ex)
            {
                gridMensagem = new Mensagem(string.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return gridMensagem;
            }

            try
            {
                // Invalid objects are not sent. The message lists the broken rules (for example an
                // empty Nome), and businessObject is left unchanged.
                if (!businessObject.IsValid)
                {
                    gridMensagem = new Mensagem(string.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return gridMensagem;
                }
                // ApplyEdit first commits any open BeginEdit levels, because CSLA refuses to save
                // an object that is still being edited.
                businessObject.ApplyEdit();
                // Save returns the object that came back from the data portal, so the ref is
                // reassigned. If Save throws, the caller keeps the pre-save instance.
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref gridMensagem);
            }
            return gridMensagem;
        }

        #endregion
        #region Criteria

        /// <summary>
        /// Serializable so DataPortal can carry it to a remote data portal; it holds only the key.
        /// </summary>
        [Serializable]
        protected class Criteria
        {
            public Guid Id;

            public Criteria(Guid id)
            {
                Id = id;
            }
        }

        #endregion
    }
}
