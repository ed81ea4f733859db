/*
 * Holds one editable record (company id, number, status code, reason, user name and two
 * timestamps) and saves it through stored procedures for get, add, update and delete. The static
 * factories and the Try wrappers go through DataPortal, which calls the DataPortal_ methods here,
 * and each of those runs a single stored procedure. Insert, update and delete reuse
 * ExistingConnection when it is set and otherwise open their own connection, while fetch always
 * opens its own. SQL errors from writes pass through CheckDataBaseRules, which always rethrows,
 * turning a duplicate number or a user-raised error into DatabaseValidationException. The Try
 * methods catch exceptions and report them in a Mensagem instead of throwing.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using Otimiza;
using OtimizaCsla;
using OtimizaCsla.Core;
using OtimizaCoreSF;
using CoreLibrary;
using PrincipalLibrary;
using PrincipalLibrary.Historicos;

namespace SIV.Library.SisLit.Controles.ControlesPlacaInspecao {
    [Serializable]
    public class ControlePlacaInspecao : HistoricoBusinessBase<ControlePlacaInspecao> {
        #region Propriedades do Formulário

        /// <summary>
        /// When non-null, insert, update and delete run on this connection instead of opening one;
        /// the code here neither opens nor disposes it, so the caller keeps ownership and must have
        /// it open.
        /// </summary>
        private CoreLibrary.OtmSqlConnection _existingConnection = null;

        public CoreLibrary.OtmSqlConnection ExistingConnection {
            get { return this._existingConnection; }
            set { this._existingConnection = value; }
        }

        /// <summary>
        /// Starts as the configured connection and is overwritten with the live connection string
        /// after a fetch, after a successful insert, or by the reader-based Get.
        /// </summary>
        private string _databaseConnection = Database.MELMELINConnection;
        /// <summary>
        /// A fresh Guid per instance gives a new object its key before it is ever inserted; a fetch
        /// replaces it with the stored id, and Id has no setter.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        private Guid _empresaId = Guid.Empty;
        private long _numero = 0;
        private string _status = String.Empty;
        private string _motivo = String.Empty;
        private string _usuarioNome = String.Empty;
        /// <summary>
        /// Both timestamps default to construction time; neither is sent as an insert or update
        /// parameter, so stored values only arrive through a fetch.
        /// </summary>
        private SmartDate _incluidoDataHora = new SmartDate(InternalDateTime.Now);
        private SmartDate _ultimaAlteracaoDataHora = new SmartDate(InternalDateTime.Now);

        [DataObjectField(true, false)]
        [NotNotifyPropertyChange]
        public Guid Id {
            get { return this._id; }
        }

        [NotNotifyPropertyChange]
        public Guid EmpresaId {
            get { return this._empresaId; }
            set {
                if (!this._empresaId.Equals(value)) {
                    this._empresaId = value;
                    this.PropertyHasChanged("EmpresaId");
                }
            }
        }

        [DisplayName("Número")]
        public long Numero {
            get { return this._numero; }
            set {
                if (!this._numero.Equals(value)) {
                    this._numero = value;
                    this.PropertyHasChanged("Numero");
                }
            }
        }

        [DisplayName("Status")]
        public string StatusString {
            // The StringRequired rule targets this derived text rather than Status, so validation
            // depends on what the code-to-enum-to-text conversion yields for _status.
            get { return StatusCertificadoListValue.GetValor(StatusCertificadoListValue.GetEnum(this._status)); }
        }

        [NotNotifyPropertyChange]
        public StatusCertificado Status {
            get { return StatusCertificadoListValue.GetEnum(this._status); }
            // Unlike the other setters, there is no equality check, so assigning the current
            // status still raises PropertyHasChanged and marks the object dirty.
            set {
                this._status = StatusCertificadoListValue.GetCodigo(value);
                this.PropertyHasChanged("Status");
            }
        }

        public string Motivo {
            get { return this._motivo; }
            set {
                // Null becomes empty and the value is trimmed before comparing, so assigning " x "
                // when "x" is stored changes nothing and raises no notification.
                if (value == null) value = String.Empty;
                value = value.Trim();
                if (!this._motivo.Equals(value)) {
                    this._motivo = value;
                    this.PropertyHasChanged("Motivo");
                }
            }
        }

        [DisplayName("Usuário")]
        public string UsuarioNome {
            get { return this._usuarioNome; }
            set {
                // The 72-character limit is checked against this trimmed value, so surrounding
                // spaces never count toward it.
                if (value == null) value = String.Empty;
                value = value.Trim();
                if (!this._usuarioNome.Equals(value)) {
                    this._usuarioNome = value;
                    this.PropertyHasChanged("UsuarioNome");
                }
            }
        }

        [NotNotifyPropertyChange]
        public DateTime IncluidoDataHora {
            get { return this._incluidoDataHora.Date; }
            set {
                // A changed date replaces the whole SmartDate with one built from the new value.
                if (!this._incluidoDataHora.Date.Equals(value)) {
                    this._incluidoDataHora = new SmartDate(value);
                    this.PropertyHasChanged("IncluidoDataHora");
                }
            }
        }

        [DisplayName("Data de Inclusão")]
        public String IncluidoDataHoraString {
            get { return this._incluidoDataHora.Text; }
            set {
                // Null becomes empty before the SmartDate parses the text through its Text setter.
                if (value == null) value = string.Empty;
                if (!this._incluidoDataHora.Equals(value)) {
                    this._incluidoDataHora.Text = value;
                    this.PropertyHasChanged("IncluidoDataHoraString");
                }
            }
        }

        [NotNotifyPropertyChange]
        public DateTime UltimaAlteracaoDataHora {
            get { return this._ultimaAlteracaoDataHora.Date; }
            set {
                if (!this._ultimaAlteracaoDataHora.Date.Equals(value)) {
                    this._ultimaAlteracaoDataHora = new SmartDate(value);
                    this.PropertyHasChanged("UltimaAlteracaoDataHora");
                }
            }
        }

        [DisplayName("Data da Última Alteração")]
        public String UltimaAlteracaoDataHoraString {
            get { return this._ultimaAlteracaoDataHora.Text; }
            set {
                if (value == null) value = string.Empty;
                if (!this._ultimaAlteracaoDataHora.Equals(value)) {
                    this._ultimaAlteracaoDataHora.Text = value;
                    this.PropertyHasChanged("UltimaAlteracaoDataHoraString");
                }
            }
        }

        /// <summary>
        /// CSLA uses this value for object identity, so two instances with the same Id are treated
        /// as the same record.
        /// </summary>
        protected override object GetIdValue() {
            return this._id;
        }
        #endregion

        #region Methods

        private void AddCustomRules() {
        }

        /// <summary>
        /// Every object must have non-empty status text and a non-empty user name of at most 72
        /// characters before TrySave will save it.
        /// </summary>
        private void AddCommonRules() {
            this.ValidationRules.AddRule(CommonRules.StringRequired, "StatusString");
            this.ValidationRules.AddRule(CommonRules.StringRequired, "UsuarioNome");
            this.ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("UsuarioNome", 72));
        }

        protected override void AddBusinessRules() {
            this.AddCommonRules();
            this.AddCustomRules();
        }
        #endregion

        #region Permissions

        /// <summary>
        /// Each check tests one role name against the current ApplicationContext.User.
        /// </summary>
        public static bool CanGetObject() {
            return ApplicationContext.User.IsInRole("ControlePlacaInspecaoGet");
        }

        public static bool CanAddObject() {
            return ApplicationContext.User.IsInRole("ControlePlacaInspecaoAdd");
        }

        public static bool CanUpdateObject() {
            return ApplicationContext.User.IsInRole("ControlePlacaInspecaoUpdate");
        }

        public static bool CanDeleteObject() {
            return ApplicationContext.User.IsInRole("ControlePlacaInspecaoDelete");
        }
        #endregion

        /// <summary>
        /// The protected constructor forces callers through New, Get or the data portal.
        /// </summary>
        protected ControlePlacaInspecao() { /* Require use of factory methods */ }

        /// <summary>
        /// DataPortal.Create runs DataPortal_Create, which is marked RunLocal and so runs where it
        /// is called.
        /// </summary>
        public static ControlePlacaInspecao New() {
            return DataPortal.Create<ControlePlacaInspecao>();
        }

        /// <summary>
        /// When no row comes back, the returned object keeps default field values; TryGet uses
        /// HasData to report that case.
        /// </summary>
        public static ControlePlacaInspecao Get(Guid id) {
            return DataPortal.Fetch<ControlePlacaInspecao>(new Criteria(id));
        }

        public static void Delete(Guid id) {
            DataPortal.Delete(new Criteria(id));
        }

        /// <summary>
        /// Builds an object from a reader row that the caller has already positioned and keeps
        /// open. MarkOld makes a later save an update rather than an insert, and StoreFields takes
        /// the field snapshot used for change history.
        /// </summary>
        internal static ControlePlacaInspecao Get(String databaseConnection, SafeDataReader dr) {
            var businessObject = new ControlePlacaInspecao();
            businessObject._databaseConnection = databaseConnection;
            businessObject.FetchObject(dr);
            businessObject.FetchChildren(dr);
            businessObject.MarkOld();
            if (businessObject != null) ((INoticeable)businessObject).StoreFields();
            return businessObject;
        }

        /// <summary>
        /// Does something only for an object that is both dirty and already persisted. It deletes
        /// on the caller's connection, records the deletion for history, and then marks the object
        /// new so a later save would insert it again.
        /// </summary>
        internal void Delete(CoreLibrary.OtmSqlConnection cn) {
            if (!this.IsDirty) return;
            if (this.IsNew) return;
            this.ExecuteDelete(cn, new Criteria(this._id));
            if (this != null) {
                ((INoticeable)this).NotifyDeleted();
                ((INoticeable)this).StoreFields();
            }
            this.MarkNew();
        }

        [RunLocal]
        protected override void DataPortal_Create() {
            // Checking rules right away makes a new object report its empty status and user name
            // as broken rules.
            this.ValidationRules.CheckRules();
        }

        private void DataPortal_Fetch(Criteria criteria) {
            // Fetch ignores ExistingConnection, and an open failure is wrapped in
            // DatabaseConnectionException with the connection attached.
            using (var cn = new CoreLibrary.OtmSqlConnection(Database.MELMELINConnection)) {
                try {
                    cn.Open();
                } catch (Exception ex) {
                    throw new DatabaseConnectionException(cn.SqlConnection, ex);
                }
                this.ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(CoreLibrary.OtmSqlConnection cn, Criteria criteria) {
            using (var cm = cn.CreateCommand()) {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SISLIT_ControlePlacaInspecao_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                using (var dr = new SafeDataReader(cm.ExecuteReader())) {
                    this._databaseConnection = cn.ConnectionString;
                    // If ReadData reports false, the fields keep their defaults and only the rules
                    // are checked, so the object comes back without an exception.
                    if (!this.ReadData(dr)) {
                        this.ValidationRules.CheckRules();
                        return;
                    }
                    this.FetchObject(dr);
                    this.FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr) {
            try {
                this._id = dr.GetGuid("Id");
                this._empresaId = dr.GetGuid("EmpresaId");
                this._numero = dr.GetInt64("Numero");
                this._status = dr.GetString("Status");
                this._motivo = dr.GetString("Motivo");
                this._usuarioNome = dr.GetString("UsuarioNome");
                // The SmartDate's current EmptyIsMin setting is kept and the value is tagged as
                // local time.
                this._incluidoDataHora = dr.GetSmartDate("IncluidoDataHora", this._incluidoDataHora.EmptyIsMin, DateTimeKind.Local);
                this._ultimaAlteracaoDataHora = dr.GetSmartDate("UltimaAlteracaoDataHora", this._ultimaAlteracaoDataHora.EmptyIsMin, DateTimeKind.Local);
            } catch (Exception ex) {
                throw new DataReaderException(ex);
            }
            // Rules are checked after loading so broken rules reflect the stored values rather
            // than the defaults.
            this.ValidationRules.CheckRules();
        }

        private void FetchChildren(SafeDataReader dr) {
        }

        protected override void DataPortal_Insert() {
            // With a caller-supplied connection, both steps run on it and it is left open for the
            // caller.
            if (this._existingConnection != null) {
                this.ExecuteInsert(this._existingConnection);
                this.UpdateChildren(this._existingConnection);
                return;
            }
            using (var cn = new CoreLibrary.OtmSqlConnection(Database.MELMELINConnection)) {
                try {
                    cn.Open();
                } catch (Exception ex) {
                    throw new DatabaseConnectionException(cn.SqlConnection, ex);
                }
                this.ExecuteInsert(cn);
                this.UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(CoreLibrary.OtmSqlConnection cn) {
            using (var cm = cn.CreateCommand()) {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SISLIT_ControlePlacaInspecao_Add";
                this.AddInsertParameters(cm);
                try {
                    cm.ExecuteNonQuery();
                    // The connection string is recorded only when the insert succeeds, because
                    // CheckDataBaseRules always throws on failure.
                    this._databaseConnection = cn.ConnectionString;
                } catch (SqlException ex) {
                    this.CheckDataBaseRules(ex);
                }
            }
        }

        /// <summary>
        /// Only six values are sent; the two timestamps are not parameters.
        /// </summary>
        private void AddInsertParameters(CoreLibrary.OtmSqlCommand cm) {
            cm.Parameters.AddWithValue("@Id", this._id);
            cm.Parameters.AddWithValue("@EmpresaId", this._empresaId);
            cm.Parameters.AddWithValue("@Numero", this._numero);
            cm.Parameters.AddWithValue("@Status", this._status);
            cm.Parameters.AddWithValue("@Motivo", this._motivo);
            cm.Parameters.AddWithValue("@UsuarioNome", this._usuarioNome);
        }

        protected override void DataPortal_Update() {
            if (this._existingConnection != null) {
                // A clean object skips the update statement, but UpdateChildren still runs in
                // either branch.
                if (this.IsDirty)
                    this.ExecuteUpdate(this._existingConnection);
                this.UpdateChildren(this._existingConnection);
                return;
            }
            using (var cn = new CoreLibrary.OtmSqlConnection(Database.MELMELINConnection)) {
                try {
                    cn.Open();
                } catch (Exception ex) {
                    throw new DatabaseConnectionException(cn.SqlConnection, ex);
                }
                if (this.IsDirty)
                    this.ExecuteUpdate(cn);
                this.UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(CoreLibrary.OtmSqlConnection cn) {
            using (var cm = cn.CreateCommand()) {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SISLIT_ControlePlacaInspecao_Update";
                this.AddUpdateParameters(cm);
                try {
                    cm.ExecuteNonQuery();
                } catch (SqlException ex) {
                    this.CheckDataBaseRules(ex);
                }
            }
        }

        private void AddUpdateParameters(CoreLibrary.OtmSqlCommand cm) {
            cm.Parameters.AddWithValue("@Id", this._id);
            cm.Parameters.AddWithValue("@EmpresaId", this._empresaId);
            cm.Parameters.AddWithValue("@Numero", this._numero);
            cm.Parameters.AddWithValue("@Status", this._status);
            cm.Parameters.AddWithValue("@Motivo", this._motivo);
            cm.Parameters.AddWithValue("@UsuarioNome", this._usuarioNome);
        }

        private void UpdateChildren(CoreLibrary.OtmSqlConnection cn) {
        }

        /// <summary>
        /// Saving an object marked for deletion goes through the same path as the static Delete,
        /// keyed by this object's own id.
        /// </summary>
        protected override void DataPortal_DeleteSelf() {
            this.DataPortal_Delete(new Criteria(this._id));
        }

        private void DataPortal_Delete(Criteria criteria) {
            if (this._existingConnection != null) {
                this.ExecuteDelete(this._existingConnection, criteria);
                return;
            }
            using (var cn = new CoreLibrary.OtmSqlConnection(Database.MELMELINConnection)) {
                try {
                    cn.Open();
                } catch (Exception ex) {
                    throw new DatabaseConnectionException(cn.SqlConnection, ex);
                }
                this.ExecuteDelete(cn, criteria);
            }
        }

        private void ExecuteDelete(CoreLibrary.OtmSqlConnection cn, Criteria criteria) {
            using (var cm = cn.CreateCommand()) {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SISLIT_ControlePlacaInspecao_Delete";
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                try {
                    cm.ExecuteNonQuery();
                } catch (SqlException ex) {
                    this.CheckDataBaseRules(ex);
                }
            }
        }

        public override ControlePlacaInspecao Save() {
            return base.Save();
        }

        // Methods

        private void CheckDataBaseRules(SqlException ex) {
            // Detects the unique-index violation by name in the message. For example, saving
            // number 125 when 125 already exists throws a validation message built from "Placa de
            // Inspeção" and 125.
            if (ex.Message.Contains("IX_SISLIT_ControlePlacaInspecao_Numero")) {
                throw new DatabaseValidationException(String.Format(SIVWinMensagens.MensagemErro.CertificadoJaCadastrado, "Placa de Inspeção", this._numero));
            } else if (ex.Number == 50000) {
                throw new DatabaseValidationException(ex.Message);
            } else {
                throw ex;
            }
        }

        #region TryMethods

        /// <summary>
        /// Returns a default Mensagem on success. If the fetch throws, the handler fills the
        /// message and businessObject stays null. If no row exists and verificarHasData is true,
        /// the object is still returned along with a not-found message naming its type.
        /// </summary>
        public static Mensagem TryGet(Guid id,
            out ControlePlacaInspecao businessObject, bool verificarHasData) {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try {
                businessObject = Get(id);
            } catch (Exception ex) {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                return mensagem;
            }
            if (!businessObject.HasData && verificarHasData) {
                mensagem = new Mensagem(
                    String.Format(MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                return mensagem;
            }
            return mensagem;
        }

        /// <summary>
        /// This overload always treats a missing row as an error.
        /// </summary>
        public static Mensagem TryGet(Guid id,
            out ControlePlacaInspecao businessObject) {
            return TryGet(id, out businessObject, true);
        }

        /// <summary>
        /// On failure the handler fills the message and businessObject is null.
        /// </summary>
        public static Mensagem TryNew(out ControlePlacaInspecao businessObject) {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try {
                businessObject = New();
            } catch (Exception ex) {
                ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        public static Mensagem TryDelete(Guid id) {
            Mensagem mensagem = new Mensagem();
            
            try {
                Delete(id);
            } catch (Exception ex) {
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// The parameter is passed by ref because Save returns the saved instance, which replaces
        /// the caller's reference. If Save throws, the caller keeps the original object and the
        /// message describes the error.
        /// </summary>
        public static Mensagem TrySave(ref ControlePlacaInspecao businessObject) {
            Mensagem mensagem = new Mensagem();

            try {
                // The null check throws and catches at once so the stack trace can be put into the
                // returned message.
                if (businessObject == null)
                    throw new ArgumentNullException("businessObject");
            } catch (Exception ex) {
                mensagem = new Mensagem(
                    String.Format(
                    MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return mensagem;
            }

            try {
                // An invalid object is not saved; the message lists its broken rules.
                if (!businessObject.IsValid) {
                    mensagem = new Mensagem(String.Format(
                        MensagemErroSF.ObjetoNaoValido,
                        businessObject.BrokenRulesCollection.ToString()));
                    return mensagem;
                }
                // ApplyEdit commits any pending edit level before Save, so edits started with
                // BeginEdit are included.
                businessObject.ApplyEdit();
                businessObject = businessObject.Save();
            } catch (Exception ex) {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagem);
            }

            return mensagem;
        }
        #endregion

        /// <summary>
        /// Marked Serializable because it carries the id through the data portal.
        /// </summary>
        [Serializable]
        protected class Criteria {
            public Guid Id;

            public Criteria(Guid id) {
                this.Id = id;
            }
        }
    }
}
