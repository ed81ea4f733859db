/*
 * Defines an editable business object for a CIV control record: number, status code, reason, user
 * name and two timestamps, stored through SISLIT_ControleCIV_* stored procedures. The static
 * factories go through the CSLA data portal into the DataPortal_* methods. Fetch always opens a
 * fresh connection. Insert, update and delete reuse ExistingConnection when it is set and
 * otherwise open one of their own, then build commands in the Execute* helpers. SQL errors from
 * those helpers pass through CheckDataBaseRules, which turns known cases into validation
 * exceptions. The Try* methods wrap the factories and Save and return a Mensagem instead of
 * throwing.
 */
#region using

using System;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using OtimizaCsla;
using Csla;
using Csla.Data;
using Csla.Validation;
using CoreLibrary;
using OtimizaCoreSF;
using PrincipalLibrary.Historicos;
using SIVWinMensagens;

        
#endregion

namespace SIV.Library.SisLit.Controles.ControlesCIV
{
    /// <summary>
    /// . (Editable Root Business object.)
    /// </summary>
    /// <remarks>
    /// The class is serializable, so you can transfer it easily.
    /// </remarks>
    [Serializable()]
    public class ControleCIV : HistoricoBusinessBase<ControleCIV>
    {

        #region CoreLibrary.OtmSqlConnection
        /// <summary>
        /// Armazena a conexão que pode ser passada por parâmetro para permitir uma transação.
        /// </summary>
        private OtmSqlConnection _existingConnection = null;
        /// <summary>
        /// Armazena a conexão que pode ser passada por parâmetro para permitir uma transação.
        /// </summary>        
        public OtmSqlConnection ExistingConnection
        {
            // Callers set this before saving so that insert, update and delete run on their own
            // connection, and so inside their transaction. Those paths neither open nor dispose
            // it, so it must already be open and stays owned by the caller.
            get { return _existingConnection; }
            set { _existingConnection = value; }
        }
        #endregion

        #region Field & Database.MELMELINConnection
        /// <summary>
        /// Starts as the default MELMELIN connection; fetch, insert and the internal reader factory
        /// overwrite it with the connection string actually used.
        /// </summary>
        private string _databaseConnection = Database.MELMELINConnection;
        #endregion

        #region Id

        /// <summary>
        /// Read-only key. It gets a new Guid when the object is constructed and is replaced by the
        /// stored value when a row is fetched.
        /// </summary>
        [DataObjectField(true, false)]
        [NotNotifyPropertyChange()]
        /// <summary> 
        /// Retorna o(a) Id.
        /// </summary>
        public Guid Id
        {
            get { return _id; }
        }
        private Guid _id = Guid.NewGuid();

        /// <summary>
        /// CSLA uses this value as the object's identity, so two instances holding the same Guid
        /// count as the same record.
        /// </summary>
        protected override object GetIdValue() { return _id; }
                
        #endregion

        #region EmpresaId

        /// <summary>
        /// Starts as Guid.Empty, and no rule in AddCommonRules requires a value, so an unset
        /// company id is saved as Guid.Empty.
        /// </summary>
        [NotNotifyPropertyChange()]
        /// <summary> 
        /// Retorna o(a) EmpresaId.
        /// </summary>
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
        private Guid _empresaId = Guid.Empty;


        #endregion

        #region Numero

        /// <summary>
        /// A duplicate number is rejected by the database, not here. CheckDataBaseRules maps that
        /// unique-index error to a readable message that includes this value.
        /// </summary>
        [DisplayName("Número")]
        /// <summary> 
        /// Retorna o(a) Número.
        /// </summary>
        public Int64 Numero
        {
            get { return _numero; }
            set
            {
                if (_numero != value)
                {
                    _numero = value;
                    PropertyHasChanged("Numero");
                }
            }
        }
        private Int64 _numero;

        #endregion

        #region StatusString
        
        /// <summary>
        /// Read-only display text. The stored status code is turned into the enum and then into its
        /// label, so it always reflects the current value of _status.
        /// </summary>
        [DisplayName("Status")]
        /// <summary> 
        /// Retorna o(a) Status.
        /// </summary>
        public string StatusString 
        {
          get { return StatusCertificadoListValue.GetValor(StatusCertificadoListValue.GetEnum(_status)); }
        }
        #endregion        

        #region Status
        
        /// <summary>
        /// The enum is kept as a code string in _status, which is what gets persisted. The setter
        /// has no equality check, so assigning the same status still raises PropertyHasChanged and
        /// marks the object dirty.
        /// </summary>
        [NotNotifyPropertyChange()]
        /// <summary> 
        /// Retorna o(a) Status.
        /// </summary>
        public StatusCertificado Status
        {
          get { return StatusCertificadoListValue.GetEnum(_status); }
          set
            { _status = StatusCertificadoListValue.GetCodigo(value); PropertyHasChanged("Status"); }
        }
        private string _status = string.Empty;
        
        #endregion        
        
        #region Motivo

        /// <summary> 
        /// Retorna o(a) Motivo.
        /// </summary>
        public string Motivo
        {
            get { return _motivo; }
            set
            {
                // Null becomes empty and the value is trimmed before comparing. For example,
                // setting "  abc " when the field already holds "abc" changes nothing and raises
                // no notification.
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_motivo.Equals(value))
                {
                    _motivo = value;
                    PropertyHasChanged("Motivo");
                }
            }
        }
        private string _motivo = string.Empty;


        #endregion

        #region UsuarioNome

        /// <summary>
        /// Required, with a maximum of 72 characters. Both rules apply to the trimmed value, so 75
        /// characters that include 3 trailing spaces are stored as 72 and pass.
        /// </summary>
        [DisplayName("Usuário")]
        /// <summary>
        /// Máximo comprimento do(a) UsuarioNome é 72.
        /// </summary>
        /// <summary> 
        /// Retorna o(a) Nome do Colaborador.
        /// </summary>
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
        private string _usuarioNome = string.Empty;


        #endregion

        #region IncluidoDataHora
        
        /// <summary>
        /// Exposes the SmartDate as a DateTime. The setter builds a new SmartDate only when the
        /// full date-time value differs from the current one.
        /// </summary>
        [NotNotifyPropertyChange()]
        /// <summary> 
        /// Retorna o(a) IncluidoDataHora.
        /// </summary>
        public DateTime IncluidoDataHora
        {
          get { return _incluidoDataHora.Date; }
          set
            {       
              if (!_incluidoDataHora.Date.Equals(value))
                {
                  _incluidoDataHora = new SmartDate(value);
                  PropertyHasChanged("IncluidoDataHora");        
                }
            }
        }
        /// <summary>
        /// Defaults to the current time at construction. This value is not sent by the insert or
        /// update parameters, and a fetch overwrites it with the stored column.
        /// </summary>
        private SmartDate _incluidoDataHora = new SmartDate(Otimiza.InternalDateTime.Now);

        
        #endregion

        #region IncluidoDataHoraString
        
        /// <summary>
        /// String view of the same SmartDate as IncluidoDataHora. Writing Text parses into the
        /// shared field, so both properties change together.
        /// </summary>
        [DisplayName("Data de Inclusão")]
        /// <summary> 
        /// Retorna o(a) IncluidoDataHora.
        /// </summary>
        public string IncluidoDataHoraString
        {
          get { return _incluidoDataHora.Text; }
          set
            {
              if (value == null) value = string.Empty;
              // Null is treated as empty text. The cast makes the comparison use SmartDate's
              // object overload, which compares the stored date against the string.
              if (!_incluidoDataHora.Equals((object)value))
                {
                  _incluidoDataHora.Text = value;
                  PropertyHasChanged("IncluidoDataHoraString");        
                }
            }
        }
        
        #endregion        

        #region UltimaAlteracaoDataHora
        
        [NotNotifyPropertyChange()]
        /// <summary> 
        /// Retorna o(a) UltimaAlteracaoDataHora.
        /// </summary>
        public DateTime UltimaAlteracaoDataHora
        {
          get { return _ultimaAlteracaoDataHora.Date; }
          set
            {       
              if (!_ultimaAlteracaoDataHora.Date.Equals(value))
                {
                  _ultimaAlteracaoDataHora = new SmartDate(value);
                  PropertyHasChanged("UltimaAlteracaoDataHora");        
                }
            }
        }
        /// <summary>
        /// Same lifecycle as the inclusion date: the current time at construction and replaced on
        /// fetch. It is not part of the write parameters either.
        /// </summary>
        private SmartDate _ultimaAlteracaoDataHora = new SmartDate(Otimiza.InternalDateTime.Now);

        
        #endregion

        #region UltimaAlteracaoDataHoraString
        
        [DisplayName("Data da Última Alteração")]
        /// <summary> 
        /// Retorna o(a) UltimaAlteracaoDataHora.
        /// </summary>
        public string UltimaAlteracaoDataHoraString
        {
          // Shares _ultimaAlteracaoDataHora with UltimaAlteracaoDataHora, so writing Text here
          // changes that property too.
          get { return _ultimaAlteracaoDataHora.Text; }
          set
            {
              if (value == null) value = string.Empty;
              if (!_ultimaAlteracaoDataHora.Equals((object)value))
                {
                  _ultimaAlteracaoDataHora.Text = value;
                  PropertyHasChanged("UltimaAlteracaoDataHoraString");        
                }
            }
        }
        #endregion        
        


        #region Validation Rules
        
        /// <summary>
        /// Hook for rules specific to this object. It currently adds none, so only the common rules
        /// apply.
        /// </summary>
        private void AddCustomRules()
        {
           
        }

        /// <summary>
        /// Attached to StatusString rather than Status, so the requirement is judged on the
        /// displayed label derived from the stored code.
        /// </summary>
        private void AddCommonRules()
        {
            ValidationRules.AddRule(CommonRules.StringRequired, "StatusString");
            ValidationRules.AddRule(CommonRules.StringRequired, "UsuarioNome");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("UsuarioNome", 72));
        }

        /// <summary>
        /// CSLA calls this once per type. Common rules are added before custom ones, so custom
        /// rules can assume the common ones exist.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region  Authorization Rules

        /// <summary>
        /// Static permission checks against the current user's roles, with one role name per
        /// operation. The data access code in this class does not call them itself.
        /// </summary>
        public static bool CanGetObject()
        {
            return ApplicationContext.User.IsInRole("ControleCIVGet");
        }

        public static bool CanAddObject()
        {
            return ApplicationContext.User.IsInRole("ControleCIVAdd");
        }

        public static bool CanUpdateObject()
        {
            return ApplicationContext.User.IsInRole("ControleCIVUpdate");
        }

        public static bool CanDeleteObject()
        {
            return ApplicationContext.User.IsInRole("ControleCIVDelete");
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Construtor protegido (substituindo o construtor default) para estimular a criação de novos objetos pelo método New()
        /// </summary>
        protected ControleCIV() 
        { 
            /* Force use of factory methods */ 
        }

        /// <summary>
        /// Create a new object.
        /// </summary>
        /// <returns>A reference to the created <see cref="ControleCIV"/> object.</returns>
        public static ControleCIV New()
        {
            // The data portal builds the object and runs DataPortal_Create, so rules are already
            // evaluated when the caller receives it.
            return DataPortal.Create<ControleCIV>();
        }
        
        /// <summary>
        /// Retorna um(a) ControleCIV para Get.
        /// </summary>
        /// <param name="id">Criterio para a tela de busca inicial</param> 
        /// <returns>Uma referência a um obj ControleCIV.</returns>
        public static ControleCIV Get(Guid id)
        {
            // The id is wrapped in Criteria so that the data portal dispatches to
            // DataPortal_Fetch(Criteria).
            return DataPortal.Fetch<ControleCIV>(new Criteria(id)); 
        }

        /// <summary>
        /// Exclui um(a) ControleCIV. 
        /// </summary>
        /// <param name="id">The Search criteria...</param>
        public static void Delete(Guid id)
        {
           // Deletes by id without loading the object. The call lands in
           // DataPortal_Delete(Criteria).
           DataPortal.Delete(new Criteria(id));
        }

        /// <summary>
        /// Retorna um(a) ControleCIV a partir do registro atual do DataReaser.
        /// </summary>
        /// <param name="dr"> DataReader com registro posicionado na linha a ser recuperada.</param> 
        /// <returns>Uma referência ao objeto ControleCIV.</returns>
        internal static ControleCIV Get(string databaseConnection, SafeDataReader dr)
        {
            // Builds the object directly from a reader already positioned on a row, for callers
            // that read many rows. The reader is not advanced here.
            ControleCIV obj = new ControleCIV();
            obj._databaseConnection = databaseConnection;
            obj.FetchObject(dr);
            obj.FetchChildren(dr);
            // MarkOld flags the object as existing and clean, so a later Save runs an update
            // rather than an insert. StoreFields then snapshots the loaded values for the
            // INoticeable change comparison.
            obj.MarkOld();
            if (obj != null) ((OtimizaCsla.Core.INoticeable)obj).StoreFields();
            return obj;
        }

        /// <summary>
        /// Exclui um(a) ControleCIV. 
        /// </summary>
        /// <param name="cn">.</param>
        internal void Delete(OtmSqlConnection cn)
        {
            // Does nothing unless the object is dirty and not new. A clean loaded object or an
            // unsaved one is left alone, and no command is sent.
            if (!this.IsDirty) return;

            if (IsNew) return;
            ExecuteDelete(cn, new Criteria(_id));
            if (this != null)
            {
                ((OtimizaCsla.Core.INoticeable)this).NotifyDeleted();   // NOTIFICADO QUE O OBJETO FOI EXCLUÍDO
                ((OtimizaCsla.Core.INoticeable)this).StoreFields();     // Salva dados alterados em cache interno para fim de comparacao posterior (dirty).
            }
            // After the row is removed, the object is flagged as new so that a later save would
            // insert it again rather than update a missing row.
            MarkNew();
        }
                
        #endregion
        
        #region Factory Methods


        /// <summary>
        /// Runs on the client without touching the database. The Id already holds a fresh Guid from
        /// its field initializer, and checking the rules here makes the required-field failures
        /// visible immediately.
        /// </summary>
        [RunLocal]
        protected override void DataPortal_Create()
        {
            ValidationRules.CheckRules();
        }

        private void DataPortal_Fetch(Criteria criteria)
        {
            // Always uses the default MELMELIN connection; ExistingConnection is not used when
            // fetching.
            using (var cn = new OtmSqlConnection(Database.MELMELINConnection))
            {
                // A failed open is wrapped with the underlying SqlConnection, so callers see a
                // connection error rather than a raw exception.
                try { cn.Open(); }
                catch (Exception e) { throw new DatabaseConnectionException(cn.SqlConnection, e); }
                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(OtmSqlConnection cn, Criteria criteria)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;                                
                cm.CommandText = "SISLIT_ControleCIV_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // Records the connection string actually used, so the object knows which
                    // database it came from.
                    _databaseConnection = cn.ConnectionString;
                    // When no row is returned, the fields keep their defaults, including the Id
                    // generated at construction, and only the rules are rechecked.
                    if (ReadData(dr))
                    {
                        FetchObject(dr);
                        FetchChildren(dr);
                    }
                    else ValidationRules.CheckRules();
                }
            }
        }

        /// <summary>
        /// Column names must match what SISLIT_ControleCIV_Get returns. Any read or conversion
        /// failure is rethrown as DataReaderException, and the rules are rechecked against the
        /// loaded values.
        /// </summary>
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
                // Passes the field's current EmptyIsMin flag, so a null column maps to an empty
                // SmartDate using the same empty-handling as before.
                _incluidoDataHora = dr.GetSmartDate("IncluidoDataHora", _incluidoDataHora.EmptyIsMin, DateTimeKind.Local);
                _ultimaAlteracaoDataHora = dr.GetSmartDate("UltimaAlteracaoDataHora", _ultimaAlteracaoDataHora.EmptyIsMin, DateTimeKind.Local);
            }
            catch (Exception ex) { throw new DataReaderException(ex); }
            ValidationRules.CheckRules();
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// Uses the caller's connection when ExistingConnection is set. Otherwise it opens a
        /// private connection that is disposed when the insert finishes.
        /// </summary>
        protected override void DataPortal_Insert()
        {
            if (this._existingConnection != null)
            {
                ExecuteInsert(this._existingConnection);
                UpdateChildren(this._existingConnection);
            }
            else
            {
                using (var cn = new OtmSqlConnection(Database.MELMELINConnection))
                {
                    try { cn.Open(); }
                    catch (Exception e) { throw new DatabaseConnectionException(cn.SqlConnection, e); }
                    ExecuteInsert(cn);
                    UpdateChildren(cn);
                }
            }
        }

        private void ExecuteInsert(OtmSqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SISLIT_ControleCIV_Add";                
                AddInsertParameters(cm);
                try
                {
                    // The connection string is recorded only after the procedure succeeds. A
                    // SqlException skips that assignment and goes to CheckDataBaseRules.
                    cm.ExecuteNonQuery();
                    _databaseConnection = cn.ConnectionString;
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            }
        }

        /// <summary>
        /// Only these six fields are sent. Both timestamps are left to the stored procedure, and
        /// the parameter names must match SISLIT_ControleCIV_Add.
        /// </summary>
        private void AddInsertParameters(OtmSqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@EmpresaId", _empresaId);
            cm.Parameters.AddWithValue("@Numero", _numero);
            cm.Parameters.AddWithValue("@Status", _status);
            cm.Parameters.AddWithValue("@Motivo", _motivo);
            cm.Parameters.AddWithValue("@UsuarioNome", _usuarioNome);
        }

        /// <summary>
        /// The update command is sent only when the object is dirty. UpdateChildren still runs
        /// either way.
        /// </summary>
        protected override void DataPortal_Update()
        {
            if (this._existingConnection != null)
            {
                if (IsDirty) ExecuteUpdate(this._existingConnection);
                UpdateChildren(this._existingConnection);
            }
            else
            {
                using (var cn = new OtmSqlConnection(Database.MELMELINConnection))
                {
                    try { cn.Open(); }
                    catch (Exception e) { throw new DatabaseConnectionException(cn.SqlConnection, e); }
                    if (IsDirty) ExecuteUpdate(cn);
                    UpdateChildren(cn);
                }
            }
        }

        private void ExecuteUpdate(OtmSqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;                                
                cm.CommandText = "SISLIT_ControleCIV_Update";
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
        /// Same six parameters as the insert. The Id identifies the row to change in
        /// SISLIT_ControleCIV_Update.
        /// </summary>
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

        /// <summary>
        /// Called by the data portal when a loaded object that has been marked for deletion is
        /// saved. It reuses the criteria path with this object's Id.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new Criteria(_id));
        }

        private void DataPortal_Delete(Criteria criteria)
        {
            // Follows the same connection choice as insert and update, so a delete can join the
            // caller's transaction.
            if (_existingConnection != null)
            {
                ExecuteDelete(_existingConnection, criteria);
            }
            else
            {
                using (var cn = new OtmSqlConnection(Database.MELMELINConnection))
                {
                    try { cn.Open(); }
                    catch (Exception e) { throw new DatabaseConnectionException(cn.SqlConnection, e); }
                    ExecuteDelete(cn, criteria);
                }
            }
        }

        /// <summary>
        /// A delete that matches no row is not reported here. Only SqlExceptions are translated,
        /// through CheckDataBaseRules.
        /// </summary>
        private void ExecuteDelete(OtmSqlConnection cn, Criteria criteria)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;                
                cm.CommandText = "SISLIT_ControleCIV_Delete";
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

        /// <summary>
        /// Serializable so it can travel through the data portal. It carries only the record Id
        /// used by fetch and delete.
        /// </summary>
        [Serializable()]
        protected class Criteria
        {
            public Guid Id;              
            
            public Criteria(Guid id)
            {
              Id = id;
            }
        }
#endregion

        #region Save

        /// <summary>
        /// Delegates to the CSLA base Save, which dispatches to insert, update or delete-self based
        /// on the object's state and returns the resulting object.
        /// </summary>
        public override ControleCIV Save()
        {
            return base.Save();
        }

        #endregion

        #region Verificação de Dados

        /// <summary>
        /// Every path ends in a throw, so a SqlException caught by the Execute* helpers always
        /// propagates, either translated or as is.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            #region IX_
            // A unique-index violation on the number is detected by the index name in the message.
            // For example, a duplicate number 123 becomes CertificadoJaCadastrado formatted with
            // "CIV" and 123.
            if (ex.Message.Contains("IX_SISLIT_ControleCIV_Numero"))
            {
                throw new DatabaseValidationException(string.Format(MensagemErro.CertificadoJaCadastrado, "CIV", _numero));
            }
            #endregion

            #region Outros erros
            // SQL Server reports user-raised errors that have a message string as number 50000, so
            // the procedure's own message is passed to the user unchanged.
            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(ex.Message);
            }
            #endregion

            throw ex;

        }
        #endregion 

        #region Tratamento de Mensagens

        /// <summary>
        /// Returns an empty Mensagem on success. If Get throws, the handler fills the message and
        /// businessObject stays null.
        /// </summary>
        new public static Mensagem TryGet(Guid id, out ControleCIV businessObject, bool verificarHasData)
        {
            Mensagem m = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = ControleCIV.Get(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref m);
                return m;
            }
            if (verificarHasData)
            {
            	// With verificarHasData set, a fetch that found no row returns a not-found
            	// message. businessObject is still assigned in that case.
            	if (!businessObject.HasData)
            {
                m = new Mensagem(String.Format(MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                return m;
            }
            }
            return m;
        }
        /// <summary>
        /// Shortcut that always requires the record to exist.
        /// </summary>
        new public static Mensagem TryGet(Guid id, out ControleCIV businessObject)
        {
            return TryGet(id, out businessObject, true);
        }

        /// <summary>
        /// Any failure while creating is turned into a message by CatchNewBlock, leaving
        /// businessObject null.
        /// </summary>
        new public static Mensagem TryNew(out ControleCIV businessObject)
        {
            Mensagem m = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = ControleCIV.New();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchNewBlock(ex, ref m);
            }
            return m;
        }

        /// <summary>
        /// Deletes by id. Exceptions, including translated database validation errors, come back as
        /// a message instead of being thrown.
        /// </summary>
        new public static Mensagem TryDelete(Guid id)
        {
            Mensagem m = new Mensagem();
            try
            {
                ControleCIV.Delete(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref m);
            }
            return m;
        }


        new public static Mensagem TrySave(ref ControleCIV businessObject)
        {
            Mensagem m = new Mensagem();

            try
            {
                // The null check is raised and caught here so that the message can include the
                // stack trace. Nothing is saved in that case.
                if (businessObject == null)
                    throw new ArgumentNullException("businessObject");
            }
            catch (Exception e)
            {
                m = new Mensagem(String.Format(MensagemDefeitoSF.ArgumentoNulo, e.StackTrace));
                return m;
            }

            try
            {
                // An invalid object is not saved. The message lists the broken rules, and the
                // reference is left unchanged.
                if (!businessObject.IsValid)
                {
                    m = new Mensagem(String.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return m;
                }

                // ApplyEdit commits any pending edit level before saving. Save returns a new
                // instance that replaces the caller's reference. If Save throws, the ref keeps the
                // original object and the error is turned into a message.
                businessObject.ApplyEdit();
                businessObject = businessObject.Save();

            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref m);
            }

            return m;
        }

        #endregion
    }
        
}
