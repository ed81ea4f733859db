/*
 * Represents one row of the document-attachment table as a CSLA editable business object whose
 * setters mark it dirty through PropertyHasChanged, with validation rules registered in
 * AddBusinessRules. The static New, Get and Delete factories go through DataPortal to the matching
 * DataPortal_ handlers, and CSLA's Save dispatches to DataPortal_Insert, DataPortal_Update or
 * DataPortal_DeleteSelf. Each handler opens its own SqlConnection and calls a stored procedure.
 * The Try* wrappers call these factories and turn exceptions into a returned Mensagem instead of
 * throwing, so callers must inspect that message. GetChild and DeleteChild let a parent load or
 * remove instances using a reader or connection that the parent already owns.
 */
using System;
using Csla;
using Csla.Data;
using Csla.Security;
using Csla.Validation;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Transactions;
using OtimizaCoreSF;

namespace SIV.Library.SisLit.ProjetosDocumentosAnexo
{
    /// <summary>
    /// Biblioteca de manutenção da tabela `SisLit_ProjetosDocumentoAnexo`
    /// </summary>
    [Serializable()]
    public class SisLitProjetoDocumentoAnexo : BusinessBase<SisLitProjetoDocumentoAnexo>
    {

        /// <summary>
        /// Implementação da classe de critérios
        /// </summary>
        [Serializable()]
        protected new class Criteria
        {
            public Guid Id;

            public Criteria(Guid id)
            {
                this.Id = id;
            }
        }

        #region Campos/Atributos

        /// <summary>
        /// A new instance gets a fresh Guid at construction, so an object made by New already
        /// carries the key that ExecuteInsert sends. FetchObject overwrites it with the stored
        /// value.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        /// <summary>
        /// String fields start empty rather than null, so the setters can call Equals on them
        /// directly. FetchObject refills them through SafeDataReader.GetString, which turns
        /// database nulls into empty strings.
        /// </summary>
        private string _sislit_ProjetoIdentificacaoRapida = string.Empty;
        private string _titulo = string.Empty;
        private bool _obrigatorio = false;
        private string _tipo = string.Empty;
        private bool _ativo = false;
        private string _padraoNomeShortGuid = string.Empty;
        private int _tamanhoMaximoDocumento = 0;
        private string _tiposDocumentosAceitaveis = string.Empty;

        #endregion

        #region Propriedades

        /// <summary>
        /// Marks Id as the primary key and not an identity column for data-binding designers. There
        /// is no setter; the value changes only in FetchObject.
        /// </summary>
        [DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }

        }

        public string SISLIT_ProjetoIdentificacaoRapida
        {
            get
            {
                return _sislit_ProjetoIdentificacaoRapida;
            }

            set
            {
                // Null becomes empty and the value is trimmed before the comparison. For example,
                // assigning " ABC " when the field holds "ABC" counts as no change and does not
                // mark the object dirty.
                if (value == null)
                    value = string.Empty;

                value = value.Trim();

                if (!_sislit_ProjetoIdentificacaoRapida.Equals(value))
                {
                    _sislit_ProjetoIdentificacaoRapida = value;
                    // PropertyHasChanged marks the object dirty and re-runs the rules registered
                    // for this property name. It runs only when the trimmed value really differs.
                    PropertyHasChanged(nameof(SISLIT_ProjetoIdentificacaoRapida));
                }
            }
        }

        public string Titulo
        {
            get
            {
                return _titulo;
            }

            set
            {
                if (value == null)
                    value = string.Empty;

                value = value.Trim();

                if (!_titulo.Equals(value))
                {
                    _titulo = value;
                    PropertyHasChanged(nameof(Titulo));
                }
            }
        }

        public bool Obrigatorio
        {
            get
            {
                return _obrigatorio;
            }

            set
            {
                // Only a real change of value marks the object dirty. Assigning the same bool
                // again is ignored.
                if (!_obrigatorio.Equals(value))
                {
                    _obrigatorio = value;
                    PropertyHasChanged(nameof(Obrigatorio));
                }
            }
        }

        public string Tipo
        {
            get
            {
                return _tipo;
            }

            set
            {
                if (value == null)
                    value = string.Empty;

                value = value.Trim();

                if (!_tipo.Equals(value)) {
                    _tipo = value;
                    PropertyHasChanged(nameof(Tipo));
                }
            }
        }

        public bool Ativo
        {
            get
            {
                return _ativo;
            }

            set
            {
                if (!_ativo.Equals(value))
                {
                    _ativo = value;
                    PropertyHasChanged(nameof(Ativo));
                }
            }
        }

        public string PadraoNomeShortGuid
        {
            get
            {
                return _padraoNomeShortGuid;
            }

            set
            {
                // The static string.Equals is used because this setter, unlike the other string
                // setters, neither turns null into empty nor trims. The field can therefore hold
                // null or padded text.
                if (!string.Equals(_padraoNomeShortGuid, value))
                {
                    _padraoNomeShortGuid = value;
                    PropertyHasChanged(nameof(PadraoNomeShortGuid));
                }
            }
        }

        public int TamanhoMaximoDocumento
        {
            get
            {
                return _tamanhoMaximoDocumento;
            }

            set
            {
                // Any int is accepted, including zero or negative values; AddCommonRules registers
                // no rule for this property.
                if (!_tamanhoMaximoDocumento.Equals(value))
                {
                    _tamanhoMaximoDocumento = value;
                    PropertyHasChanged(nameof(TamanhoMaximoDocumento));
                }
            }
        }

        public string TiposDocumentosAceitaveis
        {
            get
            {
                return _tiposDocumentosAceitaveis;
            }

            set
            {
                if (value == null)
                    value = string.Empty;

                value = value.Trim();

                // The comparison is against the trimmed value, so surrounding spaces alone never
                // mark the object dirty.
                if (!_tiposDocumentosAceitaveis.Equals(value)) {
                    _tiposDocumentosAceitaveis = value;
                    PropertyHasChanged(nameof(TiposDocumentosAceitaveis));
                }
            }
        }

        #endregion

        #region Metodos

        /// <summary>
        /// CSLA uses this value to identify the object; it returns the Guid key.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }
            
        #endregion

        #region Regras de Negocios

        #region CustomRules
        /// <summary>
        /// Adiciona regras específicas na coleção de regras
        /// </summary>
        private void AddCustomRules()
        {
        }

        #endregion

        #region AddCommonRules
        /// <summary>
        /// Rules are bound by property-name strings, while the setters report changes with nameof.
        /// Renaming a property therefore means updating these strings too, or the rules stop firing
        /// on change. For example, Tipo "ABCDE" passes the 5-character limit but "ABCDEF" breaks
        /// it. A Titulo of spaces only is trimmed to empty by its setter and then fails
        /// StringRequired.
        /// </summary>
        private void AddCommonRules()
        {
            ValidationRules.AddRule(CommonRules.StringRequired
                                     , new RuleArgs("SISLIT_ProjetoIdentificacaoRapida"));            
            ValidationRules.AddRule(CommonRules.StringMaxLength
                                     , new CommonRules.MaxLengthRuleArgs("SISLIT_ProjetoIdentificacaoRapida", 20));
            ValidationRules.AddRule(CommonRules.StringRequired
                                     , new RuleArgs("Titulo"));            
            ValidationRules.AddRule(CommonRules.StringMaxLength
                                     , new CommonRules.MaxLengthRuleArgs("Titulo", 255));
            ValidationRules.AddRule(CommonRules.StringRequired
                                     , new RuleArgs("Tipo"));            
            ValidationRules.AddRule(CommonRules.StringMaxLength
                                     , new CommonRules.MaxLengthRuleArgs("Tipo", 5));
        }
        #endregion

        #region AddBusinessRules
        /// <summary>
        /// Adiciona as regras na coleção de regras
        /// </summary>
        /// <remarks></remarks>
        protected override void AddBusinessRules()
        {
            //Adiciona regras comuns para validação
            AddCommonRules();

            // Adiciona as regras customizadas para validação
            AddCustomRules();

        }

        #endregion

        #endregion

        #region Verificações de Segurança

        /// <summary>
        /// Determines whether the current user can retrieve
        /// <see cref="SisLitProjetoDocumentoAnexo" />.
        /// </summary>
        /// <returns>
        /// <see langword="true" /> if the user is allowed
        /// read this type of business object; otherwise, <see langword="false" />.
        /// </returns>
        public static bool CanGetObject()
        {
            // Para exibilir o objeto na tela.
            return ApplicationContext.User.IsInRole("SisLitProjetoDocumentoAnexoGet");
        }

        /// <summary>
        /// Determines whether the current user can define a new
        /// <see cref="SisLitProjetoDocumentoAnexo" />.
        /// </summary>
        /// <returns>
        /// <see langword="true" /> if the user is allowed
        /// to define a new this type of business object; otherwise, <see langword="false" />.
        /// </returns>
        public static bool CanAddObject()
        {
            // True only when the current principal is in this exact role name, so the string must
            // match the role assigned to users.
            return ApplicationContext.User.IsInRole("SisLitProjetoDocumentoAnexoAdd");
        }

        /// <summary>
        /// Determines whether the current user can update an existing 
        /// <see cref="SisLitProjetoDocumentoAnexo" />.
        /// </summary>
        /// <returns>
        /// <see langword="true" /> if the user is allowed
        /// to update this type of business object; otherwise, <see langword="false" />.
        /// </returns>
        public static bool CanUpdateObject()
        {
            return ApplicationContext.User.IsInRole("SisLitProjetoDocumentoAnexoUpdate");
        }

        /// <summary>
        /// Determines whether the current user can delete
        /// <see cref="SisLitProjetoDocumentoAnexo" />.
        /// </summary>
        /// <returns>
        /// <see langword="true" /> if the user is allowed
        /// to delete this type of business object; otherwise, <see langword="false" />.
        /// </returns>
        public static bool CanDeleteObject()
        {
            return ApplicationContext.User.IsInRole("SisLitProjetoDocumentoAnexoDelete");
        }

        #endregion

        #region PadrãoTry

        /// <summary>
        /// If Get throws, the handler fills the message and the out object stays null. When
        /// verificarHasData is true and the loaded object reports no data, the method returns a
        /// not-found message naming the type, but still hands back the loaded object through the
        /// out parameter.
        /// </summary>
        public static Mensagem TryGet(Guid id, out SisLitProjetoDocumentoAnexo businessObject, bool verificarHasData)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(id);
            }
            catch (Exception error)
            {
                ExceptionHandlerBlock.CatchGetBlock(error, ref msg);
                return msg;
                
            }

            if (verificarHasData)
            {
                if (!businessObject.HasData)
                {
                    msg = new Mensagem(string.Format(MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                    return msg;
                }
            }

            return msg;
        }

        public static Mensagem TryGet(Guid id, out SisLitProjetoDocumentoAnexo businessObject)
        {
            // The default overload always performs the HasData check.
            return TryGet(id, out businessObject, true);
        }

        /// <summary>
        /// On failure the out object stays null and only the returned message reports the error, so
        /// callers must check it before using the object.
        /// </summary>
        public static Mensagem TryNew(out SisLitProjetoDocumentoAnexo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = SisLitProjetoDocumentoAnexo.New();
            }
            catch (Exception error)
            {
                ExceptionHandlerBlock.CatchNewBlock(error, ref msg);

            }

            return msg;
        }

        /// <summary>
        /// Deletes by key without loading the object first. Errors become the returned message
        /// rather than an exception.
        /// </summary>
        public static Mensagem TryDelete(Guid id)
        {
            Mensagem msg = new Mensagem();
            try
            {
                SisLitProjetoDocumentoAnexo.Delete(id);
            }
            catch (Exception error)
            {
                ExceptionHandlerBlock.CatchDeleteBlock(error, ref msg);

            }

            return msg;
        }

        /// <summary>
        /// The object is passed by ref because Save returns the saved instance, which replaces the
        /// caller's reference. Callers should keep using the variable after the call rather than an
        /// earlier copy.
        /// </summary>
        public static Mensagem TrySave(ref SisLitProjetoDocumentoAnexo businessObject) {

            Mensagem msg = new Mensagem();
            try {
                // The exception is thrown and caught here only so that its stack trace can be
                // written into the returned message.
                if (businessObject == null) { throw new ArgumentNullException("businessObject"); }
            } catch (Exception error) {
                msg = new Mensagem(string.Format(MensagemDefeitoSF.ArgumentoNulo, error.StackTrace));
                return msg;    
            }

            try {
                // An invalid object is never sent to the database. The message lists the broken
                // rules, for example an empty Titulo or a Tipo longer than 5 characters.
                if (!businessObject.IsValid) {
                    msg = new Mensagem(string.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return msg;
                }

                // ApplyEdit commits any pending BeginEdit level before Save, so edits made inside
                // an edit level are the ones that get persisted.
                businessObject.ApplyEdit();
                businessObject = businessObject.Save();

            } catch (Exception error) {
                ExceptionHandlerBlock.CatchSaveBlock(error, ref msg);
            }

            return msg;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Construtor
        /// </summary>
        protected SisLitProjetoDocumentoAnexo() { }

        /// <summary>
        /// Criação de um novo objeto
        /// </summary>
        public static SisLitProjetoDocumentoAnexo New()
        {
            // With RunLocal on DataPortal_Create, creation runs in the caller's process without
            // touching the database.
            return DataPortal.Create<SisLitProjetoDocumentoAnexo>();
        }

        /// <summary>
        /// Carrega um objeto da lista
        /// </summary>
        public static SisLitProjetoDocumentoAnexo Get(Guid id)
        {
            // DataPortal routes this Criteria to the private DataPortal_Fetch(Criteria).
            return DataPortal.Fetch<SisLitProjetoDocumentoAnexo>(new Criteria(id));
        }

        public static void Delete(Guid id)
        {
            // Routes to the private DataPortal_Delete(Criteria), so the row is removed without
            // loading it first.
            DataPortal.Delete(new Criteria(id));
        }

        #endregion

        #region Comandos

        /// <summary>
        /// Cria um objeto
        /// </summary>
        [RunLocal]
        protected override void DataPortal_Create()
        {

            // Rules are checked immediately, so a new object starts invalid until its required
            // properties SISLIT_ProjetoIdentificacaoRapida, Titulo and Tipo are filled.
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Carrega um objeto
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
                    // Open failures are wrapped in DatabaseConnectionException, which keeps
                    // connection problems apart from query errors raised later.
                    throw new DatabaseConnectionException(cn, ex);
                }

                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SisLit_ProjetosDocumentoAnexo_Get";

                // The stored procedure receives only the key; the columns it must return are the
                // ones FetchObject reads.
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // When ReadData returns false, no fields are loaded. The object keeps its
                    // constructor defaults, including a fresh Guid, and the rules check leaves it
                    // invalid because the required strings are empty.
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
        /// Shared by ExecuteFetch and GetChild, so the reader must already sit on a row that has
        /// every column name read here. Rules are checked after loading, so a stored row exceeding
        /// a length limit shows up as a broken rule.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _sislit_ProjetoIdentificacaoRapida = dr.GetString("SISLIT_ProjetoIdentificacaoRapida");
                _titulo = dr.GetString("Titulo");
                _obrigatorio = dr.GetBoolean("Obrigatorio");
                _tipo = dr.GetString("Tipo");
                _ativo = dr.GetBoolean("Ativo");
                _padraoNomeShortGuid = dr.GetString("PadraoNomeShortGuid");
                _tamanhoMaximoDocumento = dr.GetInt32("TamanhoMaximoDocumento");
                _tiposDocumentosAceitaveis = dr.GetString("TiposDocumentosAceitaveis");
            }
            catch (Exception ex)
            {
                // Any read error, such as a missing column or the wrong type, is rethrown as
                // DataReaderException wrapping the original.
                throw new DataReaderException(ex);
            }

            ValidationRules.CheckRules();
        }

        private void FetchChildren(SafeDataReader dr)
        {

        }

        /// <summary>
        /// Inclui o objeto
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

                // The insert runs first; UpdateChildren is then called on the same open
                // connection.
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SisLit_ProjetosDocumentoAnexo_Add";

                AddInsertParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules turns SQL error number 50000, the number SQL Server gives
                    // messages raised by RAISERROR with text, into DatabaseValidationException. It
                    // rethrows any other SqlException itself.
                    CheckDataBaseRules(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Parameter names must match the stored procedure's parameters. AddWithValue infers each
        /// SQL type from the .NET type of the field.
        /// </summary>
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@SISLIT_ProjetoIdentificacaoRapida", _sislit_ProjetoIdentificacaoRapida);
            cm.Parameters.AddWithValue("@Titulo", _titulo);
            cm.Parameters.AddWithValue("@Obrigatorio", _obrigatorio);
            cm.Parameters.AddWithValue("@Tipo", _tipo);
            cm.Parameters.AddWithValue("@Ativo", _ativo);
            cm.Parameters.AddWithValue("@PadraoNomeShortGuid", _padraoNomeShortGuid);
            cm.Parameters.AddWithValue("@TamanhoMaximoDocumento", _tamanhoMaximoDocumento);
            cm.Parameters.AddWithValue("@TiposDocumentosAceitaveis", _tiposDocumentosAceitaveis);
        }

        /// <summary>
        /// Atualiza um objeto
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

                // An unchanged object sends no UPDATE, but the connection is still opened and
                // UpdateChildren still runs.
                if (base.IsDirty)
                    ExecuteUpdate(cn);

                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SisLit_ProjetosDocumentoAnexo_Update";

                AddUpdateParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                    throw;
                }
            }
        }

        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@SISLIT_ProjetoIdentificacaoRapida", _sislit_ProjetoIdentificacaoRapida);
            cm.Parameters.AddWithValue("@Titulo", _titulo);
            cm.Parameters.AddWithValue("@Obrigatorio", _obrigatorio);
            cm.Parameters.AddWithValue("@Tipo", _tipo);
            cm.Parameters.AddWithValue("@Ativo", _ativo);
            cm.Parameters.AddWithValue("@PadraoNomeShortGuid", _padraoNomeShortGuid);
            cm.Parameters.AddWithValue("@TamanhoMaximoDocumento", _tamanhoMaximoDocumento);
            cm.Parameters.AddWithValue("@TiposDocumentosAceitaveis", _tiposDocumentosAceitaveis);
        }

        private void UpdateChildren(SqlConnection cn)
        {

        }

        /// <summary>
        /// Save reaches this path for an object marked deleted; it reuses the key-based delete with
        /// the object's own Id.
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
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SisLit_ProjetosDocumentoAnexo_Delete";

                // The delete is keyed only on Id; the procedure receives no other field.
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                //Operações no banco sempre devem estar dentro de blocos try/catch
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                    throw;
                }
            }
        }
             
        /// <summary>
        /// Builds an instance from a reader supplied by a parent, without going through DataPortal.
        /// The caller must already have advanced the reader to a row. MarkOld makes a later save
        /// update the row instead of inserting it.
        /// </summary>
        internal static SisLitProjetoDocumentoAnexo GetChild(SafeDataReader dr)
        {
            SisLitProjetoDocumentoAnexo child = new SisLitProjetoDocumentoAnexo();
            child.FetchObject(dr);
            child.MarkOld();
            return child;
        }

        /// <summary>
        /// Deletes only when the object is both dirty and not new, because a new object has no
        /// stored row. Afterwards MarkNew stops it from being treated as an existing row.
        /// </summary>
        internal void DeleteChild(SqlConnection cn)
        {
            if (!this.IsDirty)
                return;

            if (base.IsNew)
                return;

            this.ExecuteDelete(cn, new Criteria(_id));
            this.MarkNew();
        }

        public override SisLitProjetoDocumentoAnexo Save()
        {
            return base.Save();
        }

        #region Métodos
        /// <summary>
        /// Either branch throws, so this method never returns normally.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            if (ex.Number == 50000)
                throw new DatabaseValidationException(ex.Message);
            else
                throw ex;

        }

        #endregion

        #endregion
    }
}
