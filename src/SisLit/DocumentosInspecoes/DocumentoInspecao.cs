/*
 * Represents one document attached to an inspection as an editable CSLA business object. It loads
 * and saves its row through the SISLIT_DocumentosInspecoes stored procedures over a SqlConnection.
 * Static factories go through DataPortal to the DataPortal_* methods, which open the connection
 * and pass it to Execute* helpers. The same FetchObject also fills instances that GetChild builds
 * from a reader a parent supplies. After loading, it checks whether the linked file exists under
 * the default attachment directory plus SubPasta and NomeArquivo. The Try* wrappers turn
 * exceptions into a Mensagem instead of throwing.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;


using OtimizaCoreSF;
using Csla;
using Csla.Validation;
using Csla.Data;

namespace SIV.Library.SisLit.DocumentosInspecoes
{
    [Serializable()]
    public class DocumentoInspecao : BusinessBase<DocumentoInspecao>
    {
        #region Campos
        Guid _id = Guid.NewGuid();
        int _inspecaoId = default(int);
        Guid _projetoDocumentoAnexoId = Guid.Empty;
        string _tipoArquivo = string.Empty;
        string _subPasta = string.Empty;
        string _nomeArquivo = string.Empty;
        bool _arquivoEnviadoWS = default(bool);
        /// <summary>
        /// This field and _tipo, _titulo and _obrigatorio are filled only by FetchObject and
        /// exposed read-only; the insert and update parameters leave them out.
        /// </summary>
        string _projetoIdentificacaoRapida = string.Empty;
        string _tipo = string.Empty;
        string _titulo = string.Empty;
        bool _obrigatorio = default(bool);
        /// <summary>
        /// Base directory for locating the file on disk; it is set from the create criteria or the
        /// fetched row, has no setter, and is not sent on insert or update.
        /// </summary>
        string _diretorioPadraoDocAnexo = string.Empty;
        /// <summary>
        /// Holds the result of the last VerificarExistenciaArquivo call; it lives only in memory
        /// and is never persisted.
        /// </summary>
        private bool _arquivoExiste;
        private Guid _arquivoStorageId = Guid.Empty;
        #endregion

        #region Propriedades

        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Each setter compares before assigning, so PropertyHasChanged, which marks the object
        /// dirty and re-checks that property's rules, fires only on a real change.
        /// </summary>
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

        public Guid ProjetoDocumentoAnexoId
        {
            get { return _projetoDocumentoAnexoId; }
            set
            {
                if (!_projetoDocumentoAnexoId.Equals(value))
                {
                    _projetoDocumentoAnexoId = value;
                    PropertyHasChanged("ProjetoDocumentoAnexoId");
                }
            }
        }

        public bool ArquivoExiste
        {
            get { return _arquivoExiste; }
        }

        /// <summary>
        /// Null becomes empty and the value is trimmed before comparison, so " pdf" and "pdf" count
        /// as the same value and the length rules see the trimmed text.
        /// </summary>
        public string TipoArquivo
        {
            get { return _tipoArquivo; }
            set
            {
                if (value == null)
                    value = string.Empty;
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
                if (value == null)
                    value = string.Empty;
                value = value.Trim();
                if (!_subPasta.Equals(value))
                {
                    _subPasta = value;
                    PropertyHasChanged("SubPasta");
                }
            }
        }

        public string NomeArquivo
        {
            get { return _nomeArquivo; }
            set
            {
                if (value == null)
                    value = string.Empty;
                value = value.Trim();
                if (!_nomeArquivo.Equals(value))
                {
                    _nomeArquivo = value;
                    PropertyHasChanged("NomeArquivo");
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

        public string DiretorioPadraoDocAnexo
        {
            get { return _diretorioPadraoDocAnexo; }
        }

        /// <summary>
        /// Joins with a backslash even when a part is empty: SubPasta A and NomeArquivo b.pdf give
        /// A\b.pdf, while both empty give a lone backslash.
        /// </summary>
        public string CaminhoRelativo
        {
            get { return string.Format(@"{0}\{1}", _subPasta, _nomeArquivo); }
        }

        /// <summary>
        /// True only when both SubPasta and NomeArquivo are non-empty; otherwise
        /// VerificarExistenciaArquivo skips the disk check.
        /// </summary>
        public bool ArquivoVinculado
        {
            get { return _subPasta != string.Empty && _nomeArquivo != string.Empty; }
        }

        public string ProjetoIdentificacaoRapida
        {
            get { return _projetoIdentificacaoRapida; }
        }

        public string Titulo
        {
            get { return _titulo; }
        }

        public bool Obrigatorio
        {
            get { return _obrigatorio; }
        }

        public string Tipo
        {
            get { return _tipo; }
        }

        public Guid ArquivoStorageId
        {
            get { return _arquivoStorageId; }
            set
            {
                if (!_arquivoStorageId.Equals(value))
                {
                    _arquivoStorageId = value;
                    PropertyHasChanged("ArquivoStorageId");
                }
            }
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Protected so callers go through New, Get or GetChild; GetChild uses it to build
        /// instances outside the DataPortal.
        /// </summary>
        protected DocumentoInspecao() { /* Require use of factory methods */ }

        /// <summary>
        /// The first argument ends up in ProjetoDocumentoAnexoId, not in Id; see DataPortal_Create.
        /// </summary>
        public static DocumentoInspecao New(Guid documentoInspecaoId, int inspecaoId, string diretorioPadraoDocAnexo)
        {
            return DataPortal.Create<DocumentoInspecao>(new CreateCriteria(documentoInspecaoId, inspecaoId, diretorioPadraoDocAnexo));
        }

        public static DocumentoInspecao Get(Guid id)
        {
            return DataPortal.Fetch<DocumentoInspecao>(new Criteria(id));
        }

        public static void Delete(Guid id)
        {
            DataPortal.Delete(new Criteria(id));
        }

        /// <summary>
        /// Returns the instance produced by base.Save, and callers should keep that instance in
        /// place of this one; TrySave does this through its ref parameter.
        /// </summary>
        public override DocumentoInspecao Save()
        {
            return base.Save();
        }

        #endregion

        #region Cls Aux

        /// <summary>
        /// Carries New's arguments to DataPortal_Create and is serializable so it can cross the
        /// data portal.
        /// </summary>
        [Serializable()]
        protected class CreateCriteria
        {
            public Guid DocumentoInspecaoId;
            public int InspecaoId;
            public string DiretorioPadraoDocAnexo;
            public CreateCriteria(Guid documentoInspecaoId, int inspecaoId, string diretorioPadraoDocAnexo)
            {
                this.DocumentoInspecaoId = documentoInspecaoId;
                this.InspecaoId = inspecaoId;
                this.DiretorioPadraoDocAnexo = diretorioPadraoDocAnexo;
            }
        }

        [Serializable()]
        protected class Criteria
        {
            public Guid Id;
            public Criteria(Guid id)
            {
                this.Id = id;
            }

        }

        #endregion

        #region Validação

        /// <summary>
        /// Supplies Id as the identity value the CSLA base class works with.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        private void AddCustomRules()
        {

        }

        /// <summary>
        /// The rules run on the trimmed values the setters store: TipoArquivo must be 1 to 5
        /// characters, SubPasta 1 to 255 and NomeArquivo 1 to 50. A new object therefore starts out
        /// invalid until all three are set.
        /// </summary>
        private void AddCommonRules()
        {
            #region Rules Comuns

            ValidationRules.AddRule(CommonRules.StringRequired, "TipoArquivo");
            ValidationRules.AddRule(CommonRules.StringMaxLength,
                new CommonRules.MaxLengthRuleArgs("TipoArquivo", 5));

            ValidationRules.AddRule(CommonRules.StringRequired, "SubPasta");
            ValidationRules.AddRule(CommonRules.StringMaxLength,
                new CommonRules.MaxLengthRuleArgs("SubPasta", 255));

            ValidationRules.AddRule(CommonRules.StringRequired, "NomeArquivo");
            ValidationRules.AddRule(CommonRules.StringMaxLength,
                new CommonRules.MaxLengthRuleArgs("NomeArquivo", 50));

            #endregion
        }

        /// <summary>
        /// Registers the required and length rules first, then AddCustomRules, which has no rules.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #region Permissions

        /// <summary>
        /// Each permission check asks the current CSLA principal for a role named after the class
        /// and operation; none of the factories or DataPortal methods here call them.
        /// </summary>
        public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("DocumentoInspecaoGet");
        }

        public static bool CanAddObject()
        {
            return Csla.ApplicationContext.User.IsInRole("DocumentoInspecaoAdd");
        }

        public static bool CanUpdateObject()
        {
            return Csla.ApplicationContext.User.IsInRole("DocumentoInspecaoUpdate");
        }

        public static bool CanDeleteObject()
        {
            return Csla.ApplicationContext.User.IsInRole("DocumentoInspecaoDelete");
        }

        #endregion

        #endregion

        #region Data Access

        /// <summary>
        /// RunLocal keeps creation on the client, since it only copies criteria values and needs no
        /// database.
        /// </summary>
        [RunLocal()]
        protected void DataPortal_Create(CreateCriteria criteria)
        {
            this._inspecaoId = criteria.InspecaoId;
            // The criteria field named DocumentoInspecaoId is stored as ProjetoDocumentoAnexoId;
            // Id keeps the Guid generated in its field initializer.
            this._projetoDocumentoAnexoId = criteria.DocumentoInspecaoId;
            this._diretorioPadraoDocAnexo = criteria.DiretorioPadraoDocAnexo;

            // Rules are checked right away, so the empty TipoArquivo, SubPasta and NomeArquivo
            // show as broken rules until they are filled in.
            ValidationRules.CheckRules();
        }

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
                    // A failure to open is wrapped in DatabaseConnectionException together with
                    // the connection.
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
                cm.CommandText = "SISLIT_DocumentosInspecoes_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // When ReadData returns false, no row is mapped: the fields keep their initial
                    // defaults and only the rules are checked.
                    if (!ReadData(dr))
                    {
                        ValidationRules.CheckRules();
                        return;
                    }
                    FetchObject(dr);
                    FetchChildren(dr);
                }
            }
        }

        /// <summary>
        /// Maps the reader's current row onto the fields without moving the reader, which lets
        /// GetChild share it with the fetch path.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                this._id = dr.GetGuid("Id");
                this._inspecaoId = dr.GetInt32("InspecaoId");
                this._projetoDocumentoAnexoId = dr.GetGuid("ProjetoDocumentoAnexoId");
                this._tipoArquivo = dr.GetString("TipoArquivo");
                this._subPasta = dr.GetString("SubPasta");
                this._nomeArquivo = dr.GetString("NomeArquivo");
                this._arquivoEnviadoWS = dr.GetBoolean("ArquivoEnviadoWS");
                this._titulo = dr.GetString("Titulo");
                this._tipo = dr.GetString("Tipo");
                this._obrigatorio = dr.GetBoolean("Obrigatorio");
                this._projetoIdentificacaoRapida = dr.GetString("ProjetoIdentificacaoRapida");
                this._diretorioPadraoDocAnexo = dr.GetString("DiretorioPadraoDocAnexo");

                // Must come after SubPasta, NomeArquivo and DiretorioPadraoDocAnexo are loaded,
                // because the file path is built from them.
                VerificarExistenciaArquivo();

                this._arquivoStorageId = dr.GetGuid("ArquivoStorageId");

            }
            catch (Exception ex)
            {
                // Any mapping error, such as a missing column, is rethrown wrapped in
                // DataReaderException.
                throw new DataReaderException(ex);
            }
            // Rules are checked after loading, so stored values that break the length limits show
            // up as broken rules.
            ValidationRules.CheckRules();
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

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
                // The child step runs on the same open connection after the row is written;
                // UpdateChildren has no body.
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SISLIT_DocumentosInspecoes_Add";
                AddInsertParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules throws in both of its branches, so a failed insert never
                    // returns normally.
                    CheckDataBaseRules(ex);
                }
            }
        }

        /// <summary>
        /// Insert and update send the same eight values, read from the fields; the fetched
        /// read-only fields and the file-existence flag are not sent.
        /// </summary>
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@InspecaoId", _inspecaoId);
            cm.Parameters.AddWithValue("@ProjetoDocumentoAnexoId", _projetoDocumentoAnexoId);
            cm.Parameters.AddWithValue("@TipoArquivo", _tipoArquivo);
            cm.Parameters.AddWithValue("@SubPasta", _subPasta);
            cm.Parameters.AddWithValue("@NomeArquivo", _nomeArquivo);
            cm.Parameters.AddWithValue("@ArquivoEnviadoWS", _arquivoEnviadoWS);
            cm.Parameters.AddWithValue("@ArquivoStorageId", ArquivoStorageId);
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
                // When nothing changed, the update procedure is skipped, but UpdateChildren still
                // runs.
                if (IsDirty) ExecuteUpdate(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SISLIT_DocumentosInspecoes_Update";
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
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@InspecaoId", _inspecaoId);
            cm.Parameters.AddWithValue("@ProjetoDocumentoAnexoId", _projetoDocumentoAnexoId);
            cm.Parameters.AddWithValue("@TipoArquivo", _tipoArquivo);
            cm.Parameters.AddWithValue("@SubPasta", _subPasta);
            cm.Parameters.AddWithValue("@NomeArquivo", _nomeArquivo);
            cm.Parameters.AddWithValue("@ArquivoEnviadoWS", _arquivoEnviadoWS);
            cm.Parameters.AddWithValue("@ArquivoStorageId", ArquivoStorageId);
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }

        /// <summary>
        /// Deleting a loaded object reuses the criteria-based delete with its own Id.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new Criteria(_id));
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
                cm.CommandText = "SISLIT_DocumentosInspecoes_Delete";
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

        #region Children

        /// <summary>
        /// Builds an instance for a parent collection from the reader's current row. MarkOld flags
        /// it as existing and clean, so a later save updates it instead of inserting it.
        /// </summary>
        internal static DocumentoInspecao GetChild(SafeDataReader dr)
        {
            DocumentoInspecao child = new DocumentoInspecao();
            child.FetchObject(dr);
            child.MarkOld();
            return child;
        }

        /// <summary>
        /// Acts only on an object that is dirty and already stored. After the delete, MarkNew flags
        /// it as new, so a later save would insert it again.
        /// </summary>
        internal void DeleteChild(SqlConnection cn)
        {
            if (!IsDirty) return;
            if (IsNew)
                return;
            ExecuteDelete(cn, new Criteria(_id));
            MarkNew();
        }


        #endregion


        #endregion

        #region Métodos Utéis

        private void CheckDataBaseRules(SqlException ex)
        {
            // SQL Server uses error number 50000 for RAISERROR calls given a message text, so
            // those messages become DatabaseValidationException; any other SqlException is
            // rethrown.
            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(ex.Message);
            }
            else
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns the default Mensagem on success. When Get throws, ExceptionHandlerBlock fills
        /// the message and businessObject stays null.
        /// </summary>
        public static Mensagem TryGet(Guid id, out DocumentoInspecao businessObject, bool verificarHasData)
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

            // With verificarHasData, a fetch that found no row (HasData false) yields a not-found
            // message naming the class, while businessObject still holds the empty instance.
            if (verificarHasData)
            {
                if (!businessObject.HasData)
                {
                    mensagem = new Mensagem(string.Format(MensagemErroSF.RegistroNaoEncontrado,
                        businessObject.GetType().Name));
                    return mensagem;
                }
            }

            return mensagem;
        }

        /// <summary>
        /// Defaults to checking HasData.
        /// </summary>
        public static Mensagem TryGet(Guid id, out DocumentoInspecao businessObject)
        {
            return TryGet(id, out businessObject, true);
        }

        /// <summary>
        /// Failures are reported only through the message, and businessObject is then null.
        /// </summary>
        public static Mensagem TryNew(Guid documentoInspecaoId, int inspecaoId, string diretorioPadraoDocAnexo, out DocumentoInspecao businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = New(documentoInspecaoId, inspecaoId, diretorioPadraoDocAnexo);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        public static Mensagem TryDelete(Guid id)
        {
            Mensagem mensagem = new Mensagem();
            try
            {
                Delete(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// The object is passed by ref because the instance returned by Save replaces the caller's
        /// reference.
        /// </summary>
        public static Mensagem TrySave(ref DocumentoInspecao businessObject)
        {
            Mensagem mensagem = new Mensagem();
            try
            {
                // A null argument is thrown and caught at once so the message can carry the stack
                // trace.
                if (businessObject == null) throw new ArgumentNullException("businessObject");
            }
            catch (Exception ex)
            {
                mensagem = new Mensagem(string.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return mensagem;
            }

            try
            {
                // An invalid object is not saved: the message lists the broken rules instead, and
                // the caller's reference is left unchanged.
                if (!businessObject.IsValid)
                {
                    mensagem = new Mensagem(string.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return mensagem;
                }

                // ApplyEdit commits any open BeginEdit level first, since CSLA refuses to save an
                // object that is still being edited.
                businessObject.ApplyEdit();
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// The setters do not call this, so ArquivoExiste reflects the paths as of the last call,
        /// such as the one made during fetch.
        /// </summary>
        public void VerificarExistenciaArquivo()
        {
            //Verificar se arquivo existe
            try
            {
                if (ArquivoVinculado == false)
                    _arquivoExiste = false;
                else
                {
                    // Example: directory C:\Anexos with SubPasta A and NomeArquivo b.pdf gives
                    // C:\Anexos\A\b.pdf.
                    string caminho = string.Format("{0}\\{1}", _diretorioPadraoDocAnexo, this.CaminhoRelativo);
                    _arquivoExiste = System.IO.File.Exists(caminho);
                }
            }
            catch
            {
                // Any exception during the check leaves the flag false instead of propagating.
                _arquivoExiste = false;
            }
        }
        #endregion


    }

}
