/*
 * Editable CSLA business object for one record with seven fields, read from and written to the
 * SISLIT_AcessoOrgao_* stored procedures. The static factories go through DataPortal, which calls
 * the DataPortal_* methods. Each of those either reuses ExistingConnection when it is set or opens
 * and disposes its own connection, then hands off to an Execute* helper that builds the command. A
 * SqlException from insert, update or delete goes through CheckDataBaseRules. The internal
 * Get(String, SafeDataReader) and Delete(OtmSqlConnection) let a parent load or delete this object
 * on a reader or connection the parent owns. The Try* methods wrap the factories and Save so that
 * failures come back as a Mensagem instead of an exception.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using Csla;
using Csla.Data;
using Csla.Validation;
using OtimizaCsla;
using OtimizaCsla.Core;
using PrincipalLibrary.Historicos;

using CoreLibrary;

namespace SIV.Library.SisLit.AcessoOrgao
{
    [Serializable]
    public class AcessoOrgao : HistoricoBusinessBase<AcessoOrgao>
    {
        /// <summary>
        /// When non-null, insert, update and delete run on this connection instead of opening a new
        /// one. The code here never opens or disposes it, so the caller must open it and keep it
        /// alive.
        /// </summary>
        private OtmSqlConnection _existingConnection;
        /// <summary>
        /// Starts as the default connection string. It is overwritten by ExecuteFetch, by a
        /// successful ExecuteInsert and by the internal Get.
        /// </summary>
        private String _databaseConnection = Database.MELMELINConnection;
        public OtmSqlConnection ExistingConnection { get { return _existingConnection; } set { _existingConnection = value; } }

        #region Fields

        /// <summary>
        /// A new Guid is made at construction so an object from New already has its key before
        /// insert. FetchObject overwrites it with the stored value.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        private String _nome = string.Empty;
        private String _nomeIdentificacaoRapida = string.Empty;
        private String _protocolo = string.Empty;
        private String _enderecoSisLit = string.Empty;
        private String _enderecoStorage = string.Empty;
        private bool _ativo = false;

        #endregion

        #region Business Properties


        // Id
        [System.ComponentModel.DataObjectField(true, false)]
        [NotNotifyPropertyChange]
        public Guid Id
        {
            get { return _id; }
        }

        // Nome
        public String Nome
        {
            get { return _nome; }
            set
            {
                // Null becomes empty and the value is trimmed before comparing, so assigning "
                // Abc " when the field holds "Abc" raises no change. PropertyHasChanged is called
                // only on a real change, which marks the object dirty and reruns the property's
                // rules; the next four setters follow the same steps.
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_nome.Equals(value))
                {
                    _nome = value;
                    PropertyHasChanged("Nome");
                }
            }
        }

        // NomeIdentificacaoRapida
        public String NomeIdentificacaoRapida
        {
            get { return _nomeIdentificacaoRapida; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_nomeIdentificacaoRapida.Equals(value))
                {
                    _nomeIdentificacaoRapida = value;
                    PropertyHasChanged("NomeIdentificacaoRapida");
                }
            }
        }

        // Protocolo
        public String Protocolo
        {
            get { return _protocolo; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_protocolo.Equals(value))
                {
                    _protocolo = value;
                    PropertyHasChanged("Protocolo");
                }
            }
        }

        // EnderecoSisLit
        public String EnderecoSisLit
        {
            get { return _enderecoSisLit; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_enderecoSisLit.Equals(value))
                {
                    _enderecoSisLit = value;
                    PropertyHasChanged("EnderecoSisLit");
                }
            }
        }

        // EnderecoStorage
        public String EnderecoStorage
        {
            get { return _enderecoStorage; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_enderecoStorage.Equals(value))
                {
                    _enderecoStorage = value;
                    PropertyHasChanged("EnderecoStorage");
                }
            }
        }

        // Ativo
        public bool Ativo {
            get { return _ativo; }
            set
            {
                // Unlike the string setters there is nothing to normalise, so only equality
                // decides whether the object is marked changed.
                if (!_ativo.Equals(value))
                {
                    _ativo = value;
                    PropertyHasChanged("Ativo");
                }
            }
        }

        #endregion

        #region Business Methods

        /// <summary>
        /// CSLA uses this value as the object's identity, so two instances with the same _id count
        /// as the same object.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        private void AddCustomRules()
        {
        }

        /// <summary>
        /// Both names are required and capped at 50 characters, Protocolo is required and capped at
        /// 5, and the two addresses are required with no length cap. Because the setters turn null
        /// into empty, assigning null breaks the required rule. For example, a Protocolo of
        /// "ABCDEF" has 6 characters and breaks the max-length rule.
        /// </summary>
        private void AddCommonRules()
        {
            // Nome
            ValidationRules.AddRule(CommonRules.StringRequired, "Nome");
            ValidationRules.AddRule(CommonRules.StringMaxLength,
                new CommonRules.MaxLengthRuleArgs("Nome", 50));

            // NomeIdentificacaoRapida
            ValidationRules.AddRule(CommonRules.StringRequired, "NomeIdentificacaoRapida");
            ValidationRules.AddRule(CommonRules.StringMaxLength,
                new CommonRules.MaxLengthRuleArgs("NomeIdentificacaoRapida", 50));

            // Protocolo
            ValidationRules.AddRule(CommonRules.StringRequired, "Protocolo");
            ValidationRules.AddRule(CommonRules.StringMaxLength,
                new CommonRules.MaxLengthRuleArgs("Protocolo", 5));

            // EnderecoSisLit
            ValidationRules.AddRule(CommonRules.StringRequired, "EnderecoSisLit");

            // EnderecoStorage
            ValidationRules.AddRule(CommonRules.StringRequired, "EnderecoStorage");
        }

        /// <summary>
        /// Common rules are registered before custom ones; AddCustomRules currently adds nothing.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Each of these four checks only whether the current user is in the named role.
        /// </summary>
        public static bool CanGetObject()
        {
            return ApplicationContext.User.IsInRole("AcessoOrgaoGet");
        }

        public static bool CanAddObject()
        {
            return ApplicationContext.User.IsInRole("AcessoOrgaoAdd");
        }

        public static bool CanUpdateObject()
        {
            return ApplicationContext.User.IsInRole("AcessoOrgaoUpdate");
        }

        public static bool CanDeleteObject()
        {
            return ApplicationContext.User.IsInRole("AcessoOrgaoDelete");
        }

        /// <summary>
        /// Outside code must use the factories; the internal Get calls this constructor directly.
        /// </summary>
        protected AcessoOrgao()
        { /* Require use of factory methods */ }

        /// <summary>
        /// DataPortal_Create only checks rules, so a new object starts invalid because all required
        /// strings are empty.
        /// </summary>
        public static AcessoOrgao New()
        {
            return DataPortal.Create<AcessoOrgao>();
        }

        public static AcessoOrgao Get(Guid id)
        {
            return DataPortal.Fetch<AcessoOrgao>(new Criteria(id));
        }

        /// <summary>
        /// DataPortal creates a fresh instance for this call, so its ExistingConnection is null and
        /// DataPortal_Delete opens its own connection.
        /// </summary>
        public static void Delete(Guid id)
        {
            DataPortal.Delete(new Criteria(id));
        }

        /// <summary>
        /// For a parent whose reader is already on the row. MarkOld makes a later save run an
        /// update instead of an insert. StoreFields on INoticeable is called only after the fields
        /// are loaded.
        /// </summary>
        internal static AcessoOrgao Get(String databaseConnection, SafeDataReader dr)
        {
            AcessoOrgao obj = new AcessoOrgao();
            obj._databaseConnection = databaseConnection;
            obj.FetchObject(dr);
            obj.FetchChildren(dr);
            obj.MarkOld();
            (obj as INoticeable).StoreFields();
            return obj;
        }

        /// <summary>
        /// Returns without touching the database when the object is not dirty or has never been
        /// inserted. After the delete, MarkNew means a later save would insert the row again.
        /// </summary>
        internal void Delete(OtmSqlConnection cn)
        {
            if (!IsDirty) return;
            if (IsNew) return;

            ExecuteDelete(cn, new Criteria(_id));

            (this as INoticeable).NotifyDeleted();
            (this as INoticeable).StoreFields();
            MarkNew();
        }

        #endregion

        #region Data Access

        /// <summary>
        /// RunLocal keeps this call on the client side of the data portal; the only work is rule
        /// checking.
        /// </summary>
        [RunLocal]
        protected override void DataPortal_Create()
        {
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Always opens a new connection and ignores ExistingConnection. An open failure is
        /// rethrown as DatabaseConnectionException.
        /// </summary>
        private void DataPortal_Fetch(Criteria criteria)
        {
            using (var cn = new OtmSqlConnection(Database.MELMELINConnection))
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
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SISLIT_AcessoOrgao_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    _databaseConnection = cn.ConnectionString;
                    // When ReadData returns false, no fields are read: they keep their defaults (a
                    // fresh Guid, empty strings, false) and only the rules are checked.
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

        /// <summary>
        /// Writes the fields directly, bypassing the setters, so no trimming or change tracking
        /// happens. Any read failure becomes DataReaderException. Rules are checked afterwards, so
        /// a stored Nome of 60 characters loads but leaves the object invalid.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _nome = dr.GetString("Nome");
                _nomeIdentificacaoRapida = dr.GetString("NomeIdentificacaoRapida");
                _protocolo = dr.GetString("Protocolo");
                _enderecoSisLit = dr.GetString("EnderecoSisLit");
                _enderecoStorage = dr.GetString("EnderecoStorage");
                _ativo = dr.GetBoolean("Ativo");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
            ValidationRules.CheckRules();
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// Children are updated after the parent row on the same connection; UpdateChildren is
        /// currently empty.
        /// </summary>
        protected override void DataPortal_Insert()
        {
            if (_existingConnection != null)
            {
                ExecuteInsert(_existingConnection);
                UpdateChildren(_existingConnection);
            }
            else
            {
                using (var cn = new OtmSqlConnection(Database.MELMELINConnection))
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

        /// <summary>
        /// _databaseConnection changes only after ExecuteNonQuery succeeds. A SqlException goes to
        /// CheckDataBaseRules, which always throws, so a failed insert never returns normally.
        /// </summary>
        private void ExecuteInsert(OtmSqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SISLIT_AcessoOrgao_Add";
                AddInsertParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                    _databaseConnection = cn.ConnectionString;
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void AddInsertParameters(OtmSqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Nome", _nome);
            cm.Parameters.AddWithValue("@NomeIdentificacaoRapida", _nomeIdentificacaoRapida);
            cm.Parameters.AddWithValue("@Protocolo", _protocolo);
            cm.Parameters.AddWithValue("@EnderecoSisLit", _enderecoSisLit);
            cm.Parameters.AddWithValue("@EnderecoStorage", _enderecoStorage);
            cm.Parameters.AddWithValue("@Ativo", _ativo);
        }

        /// <summary>
        /// The update command runs only when the object is dirty, while children are processed
        /// either way.
        /// </summary>
        protected override void DataPortal_Update()
        {
            if (_existingConnection != null)
            {
                if (IsDirty) ExecuteUpdate(_existingConnection);
                UpdateChildren(_existingConnection);
            }
            else
            {
                using (var cn = new OtmSqlConnection(Database.MELMELINConnection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cn.SqlConnection, ex);
                    }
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
                cm.CommandText = "SISLIT_AcessoOrgao_Update";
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

        private void AddUpdateParameters(OtmSqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Nome", _nome);
            cm.Parameters.AddWithValue("@NomeIdentificacaoRapida", _nomeIdentificacaoRapida);
            cm.Parameters.AddWithValue("@Protocolo", _protocolo);
            cm.Parameters.AddWithValue("@EnderecoSisLit", _enderecoSisLit);
            cm.Parameters.AddWithValue("@EnderecoStorage", _enderecoStorage);
            cm.Parameters.AddWithValue("@Ativo", _ativo);
        }

        private void UpdateChildren(OtmSqlConnection cn)
        {
        }

        /// <summary>
        /// Deletes by the object's current _id through the same path as the static Delete.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new Criteria(_id));
        }

        private void DataPortal_Delete(Criteria criteria)
        {
            if (_existingConnection != null)
            {
                ExecuteDelete(_existingConnection, criteria);
            }
            else
            {
                using (var cn = new OtmSqlConnection(Database.MELMELINConnection))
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
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SISLIT_AcessoOrgao_Delete";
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
        /// CSLA's Save returns a new instance, so callers must use the returned object and drop the
        /// old one.
        /// </summary>
        public override AcessoOrgao Save()
        {
            return base.Save();
        }

        /// <summary>
        /// SQL Server gives number 50000 to errors raised with a message string, for example
        /// RAISERROR('msg',16,1). Those become DatabaseValidationException carrying the message,
        /// and every other SqlException is thrown again.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(ex.Message);
            }

            throw ex;
        }

        #region Criteria

        /// <summary>
        /// Serializable so it can cross the data portal; it carries only the key.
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

        #endregion

        #region OtimizaSF
        /// <summary>
        /// On success the returned Mensagem is the default one. On an exception, CatchGetBlock
        /// fills the message and businessObject stays null. When verificarHasData is true and
        /// nothing was found, the message is RegistroNaoEncontrado formatted with "AcessoOrgao",
        /// but businessObject still holds the empty object.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGet(Guid id, out AcessoOrgao businessObject, bool verificarHasData)
        {
            OtimizaCoreSF.Mensagem msgRet = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = AcessoOrgao.Get(id);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref msgRet);
                return msgRet;
            }
            if (verificarHasData)
            {
                if (!businessObject.HasData)
                {
                    msgRet = new OtimizaCoreSF.Mensagem(string.Format(OtimizaCoreSF.MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                    return msgRet;
                }
            }
            return msgRet;
        }

        /// <summary>
        /// Same as the three-argument overload with the not-found check turned on.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGet(Guid id, out AcessoOrgao businessObject)
        {
            return TryGet(id, out businessObject, true);
        }

        /// <summary>
        /// Any failure from New is turned into the message by CatchNewBlock, leaving businessObject
        /// null.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryNew(out AcessoOrgao businessObject)
        {
            OtimizaCoreSF.Mensagem msgRet = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = AcessoOrgao.New();
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchNewBlock(ex, ref msgRet);
                return msgRet;
            }
            return msgRet;
        }

        /// <summary>
        /// Any failure from Delete is turned into the message by CatchDeleteBlock.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryDelete(Guid id)
        {
            OtimizaCoreSF.Mensagem msgRet = new OtimizaCoreSF.Mensagem();
            try
            {
                AcessoOrgao.Delete(id);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchDeleteBlock(ex, ref msgRet);
                return msgRet;
            }
            return msgRet;
        }

        /// <summary>
        /// A null argument yields an ArgumentoNulo message built from the stack trace. An invalid
        /// object yields ObjetoNaoValido with the broken rules, and nothing is saved. Otherwise
        /// ApplyEdit is called, then Save, and the ref is replaced with the returned instance. If
        /// Save throws, the ref keeps the old object and CatchSaveBlock fills the message.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TrySave(ref AcessoOrgao businessObject)
        {
            OtimizaCoreSF.Mensagem msgRet = new OtimizaCoreSF.Mensagem();
            try
            {
                if (businessObject == null)
                    throw new ArgumentNullException("businessObject");
            }
            catch (Exception ex)
            {
                msgRet = new OtimizaCoreSF.Mensagem(string.Format(OtimizaCoreSF.MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return msgRet;
            }
            try
            {
                if (!businessObject.IsValid)
                {
                    msgRet = new OtimizaCoreSF.Mensagem(string.Format(OtimizaCoreSF.MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return msgRet;
                }
                businessObject.ApplyEdit();
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchSaveBlock(ex, ref msgRet);
            }
            return msgRet;
        }
        #endregion

    }
}
