/*
 * Defines an editable business object for a CIPP control record. It holds a company id, a number,
 * a status code, a reason, a user name and two timestamps, checks them with validation rules, and
 * stores them through stored procedures. The static New, Get and Delete factories go through the
 * data portal, which calls the matching DataPortal_ methods. Insert, update and delete run on
 * ExistingConnection when it is set, and otherwise open and dispose their own connection; fetch
 * always opens its own. SQL errors from those writes go through CheckDataBaseRules, which turns a
 * duplicate number or a server-raised message into a DatabaseValidationException. The Try methods
 * wrap the factories and Save so that exceptions come back as a Mensagem instead of being thrown.
 */
using System;
using System.Linq;
using System.Text;
using Csla;
using Csla.Data;
using Csla.Validation;
using CoreLibrary;
using OtimizaCsla;
using PrincipalLibrary;
using PrincipalLibrary.Historicos;

namespace SIV.Library.SisLit.Controles.ControlesCIPP
{
    /// <summary>
    /// Business object Controle CIPP
    /// </summary>
    /// <seealso cref="ControleCIPPViewChildInfo"/>
    [Serializable]
    public class ControleCIPP : HistoricoBusinessBase<ControleCIPP>
    {
        /// <summary>
        /// Starts as the same connection string the data-portal methods open; ExecuteFetch,
        /// ExecuteInsert and the reader-based Get overwrite it with the string of the connection
        /// they actually used.
        /// </summary>
        private string _databaseConnection = Database.MELMELINConnection;
        /// <summary>
        /// When non-null, insert, update and delete run on this connection and neither open nor
        /// close it, so the caller owns its lifetime and any transaction on it; fetch ignores it.
        /// </summary>
        private OtmSqlConnection _existingConnection = null;

        #region Existing Connection

        /// <summary>
        /// Informa a conexão a ser utilizada. Caso seja nula, a aplicação abre e fecha uma nova conexão
        /// </summary>
        public OtmSqlConnection ExistingConnection
        {
            get { return _existingConnection; }
            set { _existingConnection = value; }
        }

        #endregion
        #region Attributes
        private Guid _id = Guid.NewGuid();
        /// <summary>
        /// ID do Business Object
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        [NotNotifyPropertyChange]
        public Guid Id
        {
            get { return _id; }
        }

        private Guid _empresaId = Guid.Empty;
        /// <summary>
        /// Id da Empresa
        /// </summary>
        [NotNotifyPropertyChange]
        public Guid EmpresaId
        {
            get { return _empresaId; }
            set
            {
                // The equality check means PropertyHasChanged, which marks the object dirty and
                // rechecks rules for that property, only runs on a real change.
                if (!_empresaId.Equals(value))
                {
                    _empresaId = value;
                    PropertyHasChanged("EmpresaId");
                }
            }
        }
        private long _numero;
        /// <summary>
        /// Numero do Controle
        /// </summary>
        [System.ComponentModel.DisplayName("Número")]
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
        /// Holds the status code as stored in the database; Status and StatusString both derive
        /// from it through StatusCertificadoListValue on every read.
        /// </summary>
        private string _status = string.Empty;
        /// <summary>
        /// String do Status
        /// </summary>
        [System.ComponentModel.DisplayName("Status")]
        public string StatusString
        {
            get
            {
                // Code goes to enum and then to display text, so the StringRequired rule on
                // StatusString is checked against this derived text, not against _status directly.
                return StatusCertificadoListValue.GetValor(
                    StatusCertificadoListValue.GetEnum(_status));
            }
        }
        /// <summary>
        /// Status do Controle
        /// </summary>
        [NotNotifyPropertyChange]
        public StatusCertificado Status
        {
            get
            {
                return StatusCertificadoListValue.GetEnum(_status);
            }
            set
            {
                // There is no equality check here, so assigning the current status again still
                // calls PropertyHasChanged and marks the object dirty.
                _status = StatusCertificadoListValue.GetCodigo(value);
                PropertyHasChanged("Status");
            }
        }
        private string _motivo = string.Empty;
        /// <summary>
        /// Motivo da alteração do Status 
        /// </summary>
        public string Motivo
        {
            get { return _motivo; }
            set
            {
                // Null becomes empty and the value is trimmed, so _motivo never holds null and "
                // abc " counts as no change when "abc" is stored.
                if (value == null)
                {
                    value = string.Empty;
                }
                value = value.Trim();
                if (!_motivo.Equals(value))
                {
                    _motivo = value;
                    PropertyHasChanged("Motivo");
                }
            }
        }
        private string _usuarioNome = string.Empty;
        /// <summary>
        /// Usuario responsável pela ultima Alteração
        /// </summary>
        [System.ComponentModel.DisplayName("Usuário")]
        public string UsuarioNome
        {
            get { return _usuarioNome; }
            set
            {
                // Same null-to-empty and trim handling as Motivo, so the 72-character rule applies
                // to the trimmed text.
                if (value == null)
                {
                    value = string.Empty;
                }
                value = value.Trim();
                if (!_usuarioNome.Equals(value))
                {
                    _usuarioNome = value;
                    PropertyHasChanged("UsuarioNome");
                }
            }
        }
        /// <summary>
        /// Defaults to the construction time from Otimiza.InternalDateTime.Now; FetchObject
        /// replaces it. Neither date field is passed to the insert or update procedures.
        /// </summary>
        private SmartDate _incluidoDataHora = new SmartDate(Otimiza.InternalDateTime.Now);
        /// <summary>
        /// Data de inclusão do Controle
        /// </summary>
        [NotNotifyPropertyChange]
        public DateTime IncluidoDataHora
        {
            get { return _incluidoDataHora.Date; }
            set 
            {
                // Compares only the Date part of the SmartDate and replaces the whole SmartDate
                // when it differs.
                if (!_incluidoDataHora.Date.Equals(value))
                {
                    _incluidoDataHora = new SmartDate(value);
                    PropertyHasChanged("IncluidoDataHora");
                }
            }
        }
        /// <summary>
        /// String da Data de inclusão
        /// </summary>
        [System.ComponentModel.DisplayName("Data de Inclusão")]
        public string IncluidoDataHoraString
        {
            get { return _incluidoDataHora.Text; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_incluidoDataHora.Equals(value))
                {
                    // Setting Text makes SmartDate parse the string into its date, so
                    // IncluidoDataHora changes too; an empty string gives an empty date.
                    _incluidoDataHora.Text = value;
                    PropertyHasChanged("IncluidoDataHoraString");
                }
            }
        }
        /// <summary>
        /// Same default and handling as _incluidoDataHora, and it is also not written by the
        /// stored-procedure calls.
        /// </summary>
        private SmartDate _ultimaAlteracaoDataHora = new SmartDate(Otimiza.InternalDateTime.Now);
        /// <summary>
        /// Data da ultima alteração do Controle
        /// </summary>
        [NotNotifyPropertyChange]
        public DateTime UltimaAlteracaoDataHora
        {
            get { return _ultimaAlteracaoDataHora.Date; }
            set 
            {
                if (!_ultimaAlteracaoDataHora.Date.Equals(value))
                {
                    // Same Date-only comparison and SmartDate replacement as IncluidoDataHora.
                    _ultimaAlteracaoDataHora = new SmartDate(value);
                    PropertyHasChanged("UltimaAlteracaoDataHora");
                }
            }
        }
        /// <summary>
        /// String da Data da ultima alteração
        /// </summary>
        [System.ComponentModel.DisplayName("Data da Última Alteração")]
        public string UltimaAlteracaoDataHoraString
        {
            get { return _ultimaAlteracaoDataHora.Text; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_ultimaAlteracaoDataHora.Equals(value))
                {
                    // Parses through SmartDate, so UltimaAlteracaoDataHora changes along with the
                    // text.
                    _ultimaAlteracaoDataHora.Text = value;
                    PropertyHasChanged("UltimaAlteracaoDataHoraString");
                }
            }
        }

        #endregion

        /// <summary>
        /// Returns the current entity primary value.
        /// </summary>
        /// <returns>
        /// The current entity primary value.
        /// </returns>
        protected override object GetIdValue()
        {
            // The base class identifies the object by this value, so two instances with the same
            // Guid are treated as the same entity.
            return _id;
        }

        #region Validation Rules

        /// <summary>
        /// Adds the custom validation rules.
        /// </summary>
        private void AddCustomRules()
        {
        }

        /// <summary>
        /// Adds the common validation rules.
        /// </summary>
        private void AddCommonRules()
        {
            // StatusString
            ValidationRules.AddRule(CommonRules.StringRequired, "StatusString");

            // UsuarioNome
            ValidationRules.AddRule(CommonRules.StringRequired, "UsuarioNome");
            // The limit applies after the setter trims, so only the trimmed length of up to 72
            // characters counts.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("UsuarioNome", 72)); 
        }

        /// <summary>
        /// Allows to add custom behaviors to
        /// validation rules.
        /// </summary>
        protected override void AddBusinessRules()
        {
            // Common rules are registered before the custom ones; AddCustomRules adds none, so
            // only the StatusString and UsuarioNome rules apply.
            AddCommonRules();
            AddCustomRules();
        }

        /// <summary>
        /// Determines whether the current user can get a ControleCIPP.
        /// </summary>
        /// <returns></returns>
        public static bool CanGetObject()
        { return Csla.ApplicationContext.User.IsInRole("ControleCIPPGet"); }

        /// <summary>
        /// Determines whether the current user can add a new ControleCIPP.
        /// </summary>
        /// <returns></returns>
        public static bool CanAddObject()
        { return Csla.ApplicationContext.User.IsInRole("ControleCIPPAdd"); }
 
        /// <summary>
        /// Determines whether the current user can change a ControleCIPP.
        /// </summary>
        /// <returns></returns>
        public static bool CanUpdateObject()
        { return Csla.ApplicationContext.User.IsInRole("ControleCIPPUpdate"); }
 
        /// <summary>
        /// Determines whether the current user can delete a ControleCIPP.
        /// </summary>
        /// <returns></returns>
        public static bool CanDeleteObject()
        { return Csla.ApplicationContext.User.IsInRole("ControleCIPPDelete"); }

        #endregion

        /// <summary>
        /// Business constructor
        /// </summary>
        protected ControleCIPP() { }

        /// <summary>
        /// Creates a new BO
        /// </summary>
        /// <returns>BusinessObject</returns>
        public static ControleCIPP New()
        {
            // DataPortal_Create is marked RunLocal, so creation runs where this is called and only
            // runs the rules on the defaults.
            return DataPortal.Create<ControleCIPP>();
        }
        /// <summary>
        /// Gets an existent BO
        /// </summary>
        /// <param name="id">Business object ID</param>
        /// <returns>Business object</returns>
        public static ControleCIPP Get(Guid id)
        {
            // Criteria carries only the Id into DataPortal_Fetch; if no row comes back, the object
            // keeps its defaults, including a new Guid, which is why TryGet checks HasData.
            return DataPortal.Fetch<ControleCIPP>(new Criteria(id));
        }

        /// <summary>
        /// Delete an object
        /// </summary>
        /// <param name="id">Identifier of the object</param>
        public static void Delete(Guid id)
        {
            DataPortal.Delete(new Criteria(id));
        }

        /// <summary>
        /// Builds the object from the reader's current row without the data portal; the caller
        /// positions and owns the reader. MarkOld flags it as existing and clean so a later Save
        /// updates rather than inserts, and StoreFields runs after that on the loaded state.
        /// </summary>
        internal static ControleCIPP Get(string databaseConnection, SafeDataReader dr)
        {
            ControleCIPP businessObject = new ControleCIPP();

            businessObject._databaseConnection = databaseConnection;

            businessObject.FetchObject(dr);
            businessObject.FetchChildren(dr);
            businessObject.MarkOld();

            if (businessObject != null)
                ((OtimizaCsla.Core.INoticeable)businessObject).StoreFields();

            return businessObject;
        }

        /// <summary>
        /// Runs the delete on the caller's connection and skips objects that are clean or new.
        /// Afterwards MarkNew makes CSLA treat the object as new again, so saving it afterwards
        /// would insert it.
        /// </summary>
        internal void Delete(OtmSqlConnection cn)
        {
            if (!IsDirty)
                return;

            if (IsNew)
                return;

            ExecuteDelete(cn, new Criteria(_id));

            if (this != null)
            {
                ((OtimizaCsla.Core.INoticeable)this).NotifyDeleted();
                ((OtimizaCsla.Core.INoticeable)this).StoreFields();
            }
            MarkNew();
        }

        #region DataPortal Methods

        #region Create

        /// <summary>
        /// Creates a new ControleCIPP object
        /// </summary>
        [RunLocal]
        protected override void DataPortal_Create()
        {
            // Running rules here makes broken rules visible at once; for example, the empty
            // default UsuarioNome already fails StringRequired.
            ValidationRules.CheckRules();
        }

        #endregion

        #region Fetch

        private void DataPortal_Fetch(Criteria criteria)
        {
            // Fetch always opens its own connection, even when ExistingConnection is set. An open
            // failure is wrapped in DatabaseConnectionException together with the SqlConnection,
            // and the using block disposes the connection.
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
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SISLIT_ControleCIPP_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);


                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // Recorded before reading, so it is set even when no row is found.
                    _databaseConnection = cn.ConnectionString;
                    // When ReadData returns false, only the rules run and the fields keep their
                    // defaults.
                    if (!ReadData(dr))
                    {
                        ValidationRules.CheckRules();
                        return;
                    }
                    FetchObject(dr);
                    // FetchChildren is empty, so only the row's own columns are loaded.
                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                // Any read failure, such as a missing column or a wrong type, is rethrown as
                // DataReaderException, and the rules are then not checked.
                _id = dr.GetGuid("Id");
                _empresaId = dr.GetGuid("EmpresaId");
                _numero = dr.GetInt64("Numero");
                _status = dr.GetString("Status");
                _motivo = dr.GetString("Motivo");
                _usuarioNome = dr.GetString("UsuarioNome");
                // The field's own EmptyIsMin setting is reused, and the value is read as local
                // time; a null column gives an empty SmartDate.
                _incluidoDataHora = dr.GetSmartDate("IncluidoDataHora", _incluidoDataHora.EmptyIsMin, DateTimeKind.Local);
                _ultimaAlteracaoDataHora = dr.GetSmartDate("UltimaAlteracaoDataHora", _ultimaAlteracaoDataHora.EmptyIsMin, DateTimeKind.Local);
           }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
            // Rules are checked after loading, so broken rules reflect the stored values.
            ValidationRules.CheckRules();
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion

        #region Insert

        /// <summary>
        /// Inserts a new ControleCIPP object
        /// </summary>
        protected override void DataPortal_Insert()
        {
            // With ExistingConnection set, the insert joins the caller's connection; otherwise a
            // connection is opened here and disposed once ExecuteInsert and UpdateChildren finish.
            if (_existingConnection != null)
            {
                ExecuteInsert(_existingConnection);
                UpdateChildren(_existingConnection);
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
                    ExecuteInsert(cn);
                    UpdateChildren(cn);
                }
            }
        }

        private void ExecuteInsert(OtmSqlConnection cn)
        {
            using (OtmSqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SISLIT_ControleCIPP_Add";
                AddInsertParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                    // Recorded only after the procedure succeeds.
                    _databaseConnection = cn.ConnectionString;
                }
                catch (System.Data.SqlClient.SqlException ex)
                {
                    // CheckDataBaseRules always throws, so a failed insert never returns normally
                    // and _databaseConnection stays unchanged.
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void AddInsertParameters(OtmSqlCommand cm)
        {
            // Sends the client-generated Guid as the key; neither date field is passed, only these
            // six values.
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@EmpresaId", _empresaId);
            cm.Parameters.AddWithValue("@Numero", _numero);
            cm.Parameters.AddWithValue("@Status", _status);
            cm.Parameters.AddWithValue("@Motivo", _motivo);
            cm.Parameters.AddWithValue("@UsuarioNome", _usuarioNome);
        }

        #endregion

        #region Update

        /// <summary>
        /// Updates in the database all changes made to the ControleCIPP object.
        /// </summary>
        protected override void DataPortal_Update()
        {
            if (_existingConnection != null)
            {
                // The update procedure runs only when the object is dirty, but UpdateChildren runs
                // either way, and UpdateChildren is empty.
                if (IsDirty)
                    ExecuteUpdate(_existingConnection);
                UpdateChildren(_existingConnection);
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
                    if (IsDirty)
                        ExecuteUpdate(cn);
                    UpdateChildren(cn);
                }
            }
        }

        private void ExecuteUpdate(OtmSqlConnection cn)
        {
            using (OtmSqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SISLIT_ControleCIPP_Update";
                AddUpdateParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (System.Data.SqlClient.SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void AddUpdateParameters(OtmSqlCommand cm)
        {
            // Same six parameters as the insert; @Id selects the row to change.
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

        #endregion

        #region DeleteSelf

        /// <summary>
        /// Self deletes the ControleCIPP object from database.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            // Deleting a loaded object reuses DataPortal_Delete with its own Id, so the same
            // ExistingConnection rule applies.
            DataPortal_Delete(
                new Criteria(_id));
        }

        #endregion

        #region Delete

        private void DataPortal_Delete(Criteria criteria)
        {
            // On the static Delete path the data portal runs this on a fresh instance whose
            // ExistingConnection is null, so a new connection is opened.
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
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SISLIT_ControleCIPP_Delete";

                // Uses the criteria's Id, not _id, which is what lets the static Delete remove a
                // row without loading it.
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (System.Data.SqlClient.SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            }
        }

        #endregion

        #endregion

        #region Save overrides

        /// <summary>
        /// Saves the object to the database.
        /// </summary>
        public override ControleCIPP Save()
        {
            // Base Save picks insert, update or delete-self from IsNew and IsDeleted and returns a
            // new instance, which callers must keep; TrySave assigns it back through its ref
            // parameter.
            return base.Save();
        }

        #endregion

        #region Criteria

        /// <summary>
        /// Nested class to manage the criteria
        /// </summary>
        [Serializable()]
        protected class Criteria
        {
            /// <summary>
            /// The only value the data portal needs to find the row; the class is serializable so
            /// it can cross the portal.
            /// </summary>
            public Guid Id;

            /// <summary>
            /// Initializes a new instance of the <see cref="Criteria"/> class.
            /// </summary>
            public Criteria(Guid id)
            {
                Id = id;
            }
        }

        #endregion

        private void CheckDataBaseRules(System.Data.SqlClient.SqlException ex)
        {
            // The message text is checked first. For example, inserting Numero 123 when another
            // row already has 123 raises an error naming this index, which becomes
            // CertificadoJaCadastrado formatted with "CIPP" and 123.
            if (ex.Message.Contains("IX_SISLIT_ControleCIPP_Numero"))
            {
                throw new DatabaseValidationException(string.Format(
                    SIVWinMensagens.MensagemErro.CertificadoJaCadastrado, "CIPP", _numero));
            }

            // 50000 is the number SQL Server gives to RAISERROR calls that pass message text, so
            // that text is passed through as a validation message.
            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(ex.Message);
            }

            // Any other SQL error is rethrown, so every path through this method throws.
            throw ex;
        }

        #region OTM

        #region TryMethods

        /// <summary>
        /// Tenta obter um Business Object.
        /// </summary>
        /// <param name="businessObject">Business object existente no banco</param>
        /// <param name="id">Campo identificador do Business Object</param>
        /// <param name="verificarHasData">Verifica se o objeto possui registro</param>
        /// <returns>Retorna a Mensagem em caso de erro</returns>
        public static OtimizaCoreSF.Mensagem TryGet(Guid id, out ControleCIPP businessObject, bool verificarHasData)
        {

            // Mensagem de Retorno
            var mensagemReturn = new OtimizaCoreSF.Mensagem();

            // Assigned before the try so the out parameter is set even when Get throws.
            businessObject = null;

            try
            {
                // Objeto
                businessObject = Get(id);
            }
            catch (Exception ex)
            {
                // The exception becomes the returned message and businessObject stays null.
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagemReturn);
                return mensagemReturn;
            }

            // Caso nao encontre nenhum dado no banco, retorna mensagem de registro nao encontrado
            if (verificarHasData && !businessObject.HasData)
            {
                // With verificarHasData true and no row found, the message names the type,
                // ControleCIPP, while businessObject is still returned holding defaults.
                mensagemReturn = new OtimizaCoreSF.Mensagem(string.Format(OtimizaCoreSF.MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                return mensagemReturn;
            }

            // Returned unchanged when the fetch succeeded and the HasData check passed or was
            // skipped.
            return mensagemReturn;
        }

        /// <summary>
        /// Tenta obter um Business Object.
        /// </summary>
        /// <param name="businessObject">Business object existente no banco</param>
        /// <param name="id">Campo identificador do Business Object</param>
        /// <returns>Retorna a Mensagem em caso de erro</returns>
        public static OtimizaCoreSF.Mensagem TryGet(Guid id, out ControleCIPP businessObject)
        {
            // This overload always checks HasData.
            return TryGet(id, out businessObject, true);
        }

        /// <summary>
        /// Tenta criar um Business Object
        /// </summary>
        /// <param name="businessObject">Business object</param>
        /// <returns>Retorna a Mensagem em caso de erro</returns>
        public static OtimizaCoreSF.Mensagem TryNew(out ControleCIPP businessObject)
        {
            // Mensagem de retorno
            var mensagemReturn = new OtimizaCoreSF.Mensagem();

            // On failure businessObject stays null and the message is filled in; there is no early
            // return, but both paths return the same message object.
            businessObject = null;
            try
            {
                // Objeto
                businessObject = New();
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagemReturn);
            }

            return mensagemReturn;
        }

        /// <summary>
        /// Tenta deletar um Business Object
        /// </summary>
        /// <param name="id">Campo identificador do Business Object</param>
        /// <returns>Retorna a Mensagem em caso de erro</returns>
        public static OtimizaCoreSF.Mensagem TryDelete(Guid id)
        {
            // Mensagem de retorno
            var mensagemReturn = new OtimizaCoreSF.Mensagem();
            try
            {
                // Deletes by Id through the data portal without loading the object first.
                Delete(id);
            }
            catch (Exception ex)
            {
                // Exceptions from the delete come back as a message instead of being thrown.
                OtimizaCoreSF.ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagemReturn);
                return mensagemReturn;
            }

            return mensagemReturn;
        }

        /// <summary>
        /// Tenta gravar um Business Object
        /// </summary>
        /// <param name="businessObject">Business object</param>
        /// <returns>Retorna a Mensagem em caso de erro</returns>
        public static OtimizaCoreSF.Mensagem TrySave(ref ControleCIPP businessObject)
        {

            // Mensagem de retorno
            var mensagemReturn = new OtimizaCoreSF.Mensagem();

            // Verifica se o objeto passado está nulo
            try
            {
                // The null case is thrown and caught so its message can include the stack trace.
                if (businessObject == null)
                    throw new ArgumentNullException("businessObject");
            }
            catch (Exception ex)
            {
                mensagemReturn = new OtimizaCoreSF.Mensagem(string.Format(OtimizaCoreSF.MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return mensagemReturn;
            }

            try
            {
                // Caso o objeto nao seja valido, exibe mensagem para o usuario
                if (!businessObject.IsValid)
                {
                    // An invalid object is not saved; the message carries BrokenRulesCollection,
                    // and the caller's reference is left as it was.
                    mensagemReturn = new OtimizaCoreSF.Mensagem(string.Format(OtimizaCoreSF.MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection));
                    return mensagemReturn;
                }

                // Commits any open edit level, since the base Save refuses to save an object still
                // under BeginEdit.
                businessObject.ApplyEdit();

                // Replaces the caller's reference with the saved instance; if Save throws, the
                // reference keeps the object it had before.
                businessObject = businessObject.Save();

            }
            catch (Exception ex)
            {
                // Save failures, including the DatabaseValidationException from
                // CheckDataBaseRules, are turned into the returned message.
                OtimizaCoreSF.ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagemReturn);
            }

            return mensagemReturn;
        }
        #endregion

        #endregion
    }
}
