/*
 * Models one document attached to an inspection as a CSLA editable object: a file type, a
 * sub-folder and a file name tied to an inspection id and a project document attachment id. The
 * factory methods and the Try wrappers go through the CSLA data portal, which calls the
 * DataPortal_ hooks. Each hook opens its own SQL connection and runs one RQA_DocumentosInspecoes
 * stored procedure. Titulo, Tipo, Obrigatorio and ProjetoIdentificacaoRapida are filled only by
 * FetchObject and are never written back. After each fetch, VerificarExistenciaArquivo checks the
 * disk under the configured RQA attachment folder and caches the answer in ArquivoExiste, and the
 * Try methods turn exceptions into Mensagem results instead of throwing.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using OtimizaCoreSF;
using SIV.Library.RQA.Parametros;
using System.IO;


namespace SIV.Library.RQA.DocumentosInspecao
{
    [Serializable()]
    public class RQADocumentoInspecao : BusinessBase<RQADocumentoInspecao>
    {
        /// <summary>
        /// A fresh Guid is assigned on every construction, so a new object already has its key
        /// before insert; FetchObject overwrites it with the stored Id.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        private Int32 _inspecaoId;
        private Guid _projetoDocumentoAnexoId = Guid.Empty;
        private bool _arquivoEnviadoWS = false;
        private string _tipoArquivo = String.Empty;
        private string _subPasta = String.Empty;
        private string _nomeArquivo = String.Empty;
        private string _projetoIdentificacaoRapida = String.Empty;
        private string _tipo = String.Empty;
        private string _titulo = String.Empty;
        private bool _obrigatorio = false;
        /// <summary>
        /// Cached result of VerificarExistenciaArquivo. The setters of SubPasta and NomeArquivo do
        /// not refresh it, so it can be stale after those change until that method runs again.
        /// </summary>
        private bool _arquivoExiste = false;

        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        public Int32 InspecaoId
        {
            get { return _inspecaoId; }
            set
            {
                // Only a real change calls PropertyHasChanged, which in CSLA marks the object
                // dirty, re-runs that property's rules and raises the change notification;
                // assigning the current value leaves IsDirty as it was.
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

        public string TipoArquivo
        {
            get { return _tipoArquivo; }
            set
            {
                // Null becomes empty and the value is trimmed before comparing, so " pdf" and
                // "pdf" count as the same value and a null never reaches the required-string rule.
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
                // Same normalisation as TipoArquivo; the trimmed value is what the 255-character
                // limit checks.
                if (value == null) value = string.Empty;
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
                // Trimmed before the 50-character limit is checked, so surrounding spaces do not
                // count toward it.
                if (value == null) value = string.Empty;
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

        public string CaminhoRelativo
        {
            // Joins sub-folder and file name with a backslash. For example, SubPasta "A1" and
            // NomeArquivo "x.pdf" give "A1\x.pdf", and with both empty the result is a lone
            // backslash.
            get { return string.Format("{0}\\{1}", _subPasta, _nomeArquivo); }
        }

        public bool ArquivoVinculado
        {
            // True only when both parts are non-empty; VerificarExistenciaArquivo uses it to skip
            // the disk check.
            get { return _subPasta != string.Empty && _nomeArquivo != string.Empty; }
        }

        public string ProjetoIdentificacaoRapida
        {
            get { return _projetoIdentificacaoRapida;}
        }

        public string Titulo
        {
            get { return _titulo;}
        }

        public bool Obrigatorio
        {
            get { return _obrigatorio;}
        }

        public string Tipo
        {
            get { return _tipo;}
        }

        /// <summary>
        /// CSLA uses this value as the object's identity for equality, so it follows _id.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #region Métodos

        #region Factory Methods

        /// <summary>
        /// Protected so callers go through New, Get or Delete; GetChild is the in-class path that
        /// builds an instance directly.
        /// </summary>
        protected RQADocumentoInspecao()
        { /* require use of factory methods */ 
        }

        /// <summary>
        /// Runs DataPortal_Create locally. The object comes back new with empty strings, so its
        /// three required-string rules stay broken until TipoArquivo, SubPasta and NomeArquivo are
        /// set.
        /// </summary>
        public static RQADocumentoInspecao New(Guid projetoDocumentoId, Int32 inspecaoId)
        {
            return Csla.DataPortal.Create<RQADocumentoInspecao>(new CreateCriteria(projetoDocumentoId, inspecaoId));
        }

        public static RQADocumentoInspecao Get(Guid id)
        {
            return Csla.DataPortal.Fetch<RQADocumentoInspecao>(new Criteria(id));
        }

        public static void Delete(Guid id)
        {
            Csla.DataPortal.Delete(new Criteria(id));
        }

        #endregion

        #region DataPortal Hooks

        /// <summary>
        /// RunLocal keeps creation on the client. The fields are assigned directly, bypassing the
        /// setters, so no change notifications fire, and CheckRules then records the broken
        /// required rules.
        /// </summary>
        [RunLocal()]
        private void DataPortal_Create(CreateCriteria criteria)
        {
            _inspecaoId = criteria.InspecaoId;
            _projetoDocumentoAnexoId = criteria.DocumentoAnexoId;
            ValidationRules.CheckRules();
        }

        private void DataPortal_Fetch(Criteria criteria)
        {
            // An open failure is rethrown as a DatabaseConnectionException that wraps the
            // connection and the original cause.
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "RQA_DocumentosInspecoes_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // When ReadData reports false, the object keeps its defaults, including the
                    // fresh Guid, and only its rules are checked, so a missing Id yields an empty
                    // object rather than an exception.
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

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _inspecaoId = dr.GetInt32("InspecaoId");
                _projetoDocumentoAnexoId = dr.GetGuid("ProjetoDocumentoAnexoId");
                _tipoArquivo = dr.GetString("TipoArquivo");
                _subPasta = dr.GetString("SubPasta");
                _nomeArquivo = dr.GetString("NomeArquivo");
                _arquivoEnviadoWS = dr.GetBoolean("ArquivoEnviadoWS");
                _titulo = dr.GetString("Titulo");
                _tipo = dr.GetString("Tipo");
                _obrigatorio = dr.GetBoolean("Obrigatorio");
                _projetoIdentificacaoRapida = dr.GetString("ProjetoIdentificacaoRapida");
                // This call sits inside the try, but it catches its own errors and sets
                // ArquivoExiste to false, so a file-system or parameter failure never becomes a
                // DataReaderException.
                VerificarExistenciaArquivo();
            }
            catch (Exception ex)
            {
                // Any read error, such as a missing column or a wrong type, is wrapped in a
                // DataReaderException.
                throw new Csla.DataReaderException(ex);
            }
            // Rules are checked after loading, so stored values that break a length or required
            // rule appear in BrokenRulesCollection.
            ValidationRules.CheckRules();
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// Called by Save when the object is new; the insert and the empty UpdateChildren share the
        /// same open connection.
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
                    throw new Csla.DatabaseConnectionException(cn, ex);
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
                cm.CommandText = "RQA_DocumentosInspecoes_Add";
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
        /// Sends only the seven editable columns; Titulo, Tipo, Obrigatorio and
        /// ProjetoIdentificacaoRapida are not parameters and have no setters here.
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
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }

                // A clean object skips the update procedure entirely but still runs
                // UpdateChildren.
                if (this.IsDirty)
                    ExecuteUpdate(cn);

                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "RQA_DocumentosInspecoes_Update";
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
        /// Same parameter set as AddInsertParameters; a column added to one list needs adding to
        /// the other as well.
        /// </summary>
        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@InspecaoId", _inspecaoId);
            cm.Parameters.AddWithValue("@ProjetoDocumentoAnexoId", _projetoDocumentoAnexoId);
            cm.Parameters.AddWithValue("@TipoArquivo", _tipoArquivo);
            cm.Parameters.AddWithValue("@SubPasta", _subPasta);
            cm.Parameters.AddWithValue("@NomeArquivo", _nomeArquivo);
            cm.Parameters.AddWithValue("@ArquivoEnviadoWS", _arquivoEnviadoWS);
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }

        /// <summary>
        /// Reuses the same path as the static Delete, passing this object's own Id.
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
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }
                ExecuteDelete(cn, criteria);
            }
        }

        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "RQA_DocumentosInspecoes_Delete";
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

        /// <summary>
        /// Builds an item from the reader's current row for RQADocumentosInspecaoList. MarkOld
        /// flags it as existing and clean, so a later Save goes to DataPortal_Update rather than to
        /// insert.
        /// </summary>
        internal static RQADocumentoInspecao GetChild(SafeDataReader dr)
        {
            RQADocumentoInspecao child = new RQADocumentoInspecao();
            child.FetchObject(dr);
            child.MarkOld();
            return child;
        }

        /// <summary>
        /// Runs on the caller's shared connection. An item that is not dirty, or that is still new
        /// and so was never stored, is skipped, and after the delete MarkNew records that the row
        /// no longer exists.
        /// </summary>
        internal void DeleteChild(SqlConnection cn)
        {
            if (!this.IsDirty) return;
            if (this.IsNew) return;
            ExecuteDelete(cn, new Criteria(_id));
            this.MarkNew();
        }

        public override RQADocumentoInspecao Save()
        {
            return base.Save();
        }

        /// <summary>
        /// Error number 50000 becomes a DatabaseValidationException carrying the server message;
        /// every other SqlException is rethrown.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            if (ex.Number == 50000)
            {
                throw new Csla.DatabaseValidationException(ex.Message);
            }
            else
            {
                throw ex;
            }
        }

        public static Mensagem TryGet(Guid id, out RQADocumentoInspecao businessObject)
        {
            return TryGet(id, out businessObject, true);
        }

        /// <summary>
        /// Never throws for a failed fetch: exceptions become a Mensagem through CatchGetBlock and
        /// businessObject stays null. The one-argument overload passes verificarHasData as true.
        /// </summary>
        public static Mensagem TryGet(Guid id, out RQADocumentoInspecao businessObject, bool verificarHasData)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(id);
            }
            catch (Exception systemEx)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(systemEx, ref msg);
                return msg;
            }

            // With the check on, a fetch that found no row still hands back the object but reports
            // RegistroNaoEncontrado formatted with the type name, so callers test the message and
            // not only for null.
            if (verificarHasData && businessObject.HasData == false)
            {
                msg = new Mensagem(string.Format(MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                return msg;
            }

            return msg;
        }

        /// <summary>
        /// On failure businessObject stays null and the message comes from CatchNewBlock; the
        /// list's DataPortal_Update checks Sucesso before touching the object.
        /// </summary>
        public static Mensagem TryNew(Guid projetoDocumentoId, Int32 inspecaoId, out RQADocumentoInspecao businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = New(projetoDocumentoId, inspecaoId);
            }
            catch (Exception systemEx)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchNewBlock(systemEx, ref msg);
            }

            return msg;
        }

        public static Mensagem TryDelete(Guid id)
        {
            Mensagem msg = new Mensagem();

            try
            {
                Delete(id);
            }
            catch (Exception systemEx)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchDeleteBlock(systemEx, ref msg);
            }

            return msg;
        }

        /// <summary>
        /// The parameter is ref because CSLA's Save returns a new instance. On success the caller's
        /// reference becomes the saved copy, and on any failure it keeps the instance that was
        /// passed in.
        /// </summary>
        public static Mensagem TrySave(ref RQADocumentoInspecao businessObject)
        {
            Mensagem msg = new Mensagem();
            try
            {
                // A null argument is thrown and caught here, giving an ArgumentoNulo message
                // formatted with that exception's stack trace.
                if (businessObject == null) throw new ArgumentNullException("businessObject");
            }
            catch (Exception ex)
            {
                msg = new Mensagem(string.Format(OtimizaCoreSF.MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return msg;
            }

            try
            {
                // Invalid objects never reach the data portal; the message lists the broken rules.
                if (businessObject.IsValid == false) 
                {
                    msg = new Mensagem(string.Format(OtimizaCoreSF.MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return msg;
                }

                // ApplyEdit commits any pending BeginEdit level before the save.
                businessObject.ApplyEdit();
                businessObject = businessObject.Save();
            }
            catch (Exception systemEx)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchSaveBlock(systemEx, ref msg);
            }

            return msg;
        }

        #region Criteria

        /// <summary>
        /// Serializable because criteria travel through the data portal; it carries only the Id
        /// used by fetch and delete.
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

        /// <summary>
        /// Carries the attachment id and inspection id that DataPortal_Create copies into the new
        /// object.
        /// </summary>
        [Serializable]
        protected class CreateCriteria
        { 
            public Guid DocumentoAnexoId;
            public Int32 InspecaoId;
            public CreateCriteria(Guid documentoAnexoId, Int32 inspecaoId)
            {
                DocumentoAnexoId = documentoAnexoId;
                InspecaoId = inspecaoId;
            }
        }

        #endregion

        #region Validation

        private void AddCustomRules()
        {
        }

        /// <summary>
        /// Each of the three file fields is required and length-limited after trimming: TipoArquivo
        /// up to 5 characters, SubPasta up to 255 and NomeArquivo up to 50. For example, a
        /// 51-character NomeArquivo makes IsValid false, and TrySave then returns ObjetoNaoValido.
        /// </summary>
        private void AddCommonRules()
        {
            ValidationRules.AddRule(CommonRules.StringRequired, "TipoArquivo");
            ValidationRules.AddRule(CommonRules.StringMaxLength,
                            new CommonRules.MaxLengthRuleArgs("TipoArquivo", 5));
            ValidationRules.AddRule(CommonRules.StringRequired, "SubPasta");
            ValidationRules.AddRule(CommonRules.StringMaxLength,
                            new CommonRules.MaxLengthRuleArgs("SubPasta", 255));
            ValidationRules.AddRule(CommonRules.StringRequired, "NomeArquivo");
            ValidationRules.AddRule(CommonRules.StringMaxLength,
                            new CommonRules.MaxLengthRuleArgs("NomeArquivo", 50));
        }

        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region Authorization Rules

        /// <summary>
        /// Each check tests Csla.ApplicationContext.User for one fixed role name, one role per
        /// operation.
        /// </summary>
        public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("RQADocumentoInspecaoGet");
        }

        public static bool CanAddObject()
        {
            return Csla.ApplicationContext.User.IsInRole("RQADocumentoInspecaoAdd");
        }

        public static bool CanUpdateObject()
        {
            return Csla.ApplicationContext.User.IsInRole("RQADocumentoInspecaoUpdate");
        }

        public static bool CanDeleteObject()
        {
            return Csla.ApplicationContext.User.IsInRole("RQADocumentoInspecaoDelete");
        }

        #endregion

        #region ObterDocumentoAnexadoInspecao

        /// <summary>
        /// Recomputes ArquivoExiste. Any failure, including an unsuccessful parameter lookup or an
        /// exception along the way, leaves it false rather than throwing.
        /// </summary>
        public void VerificarExistenciaArquivo()
        {
            try
            {
                if (ArquivoVinculado == false)
                {
                    _arquivoExiste = false;
                    return;
                }

                RQAParametros parametrosRQA;
                // RQA parameters are read on every call, so a list fetch performs one parameter
                // lookup per row.
                if (RQAParametros.TryGet(out parametrosRQA).Sucesso == false)
                {
                    _arquivoExiste = false;
                    return;
                }

                // Prefixes the relative path with the configured folder. For example,
                // DiretorioPadraoDocumentoAnexo "D:\Docs" with CaminhoRelativo "A1\x.pdf" checks
                // "D:\Docs\A1\x.pdf".
                var arquivo = string.Format("{0}\\{1}", parametrosRQA.DiretorioPadraoDocumentoAnexo, this.CaminhoRelativo);
                _arquivoExiste = File.Exists(arquivo);
            }
            catch 
            {
                _arquivoExiste = false;
            }
        }
        #endregion
        #endregion
    }
}
