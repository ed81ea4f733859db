/*
 * Models one editable record holding a timestamp, a user id, a computer name and a videos-deleted
 * flag, stored through four stored procedures. The static New, Get and Delete methods go through
 * CSLA's DataPortal, which calls the matching DataPortal_Create, Fetch, Insert, Update or Delete
 * method here. Each of those methods opens its own connection, hands it to an Execute helper, and
 * passes SQL errors to CheckDataBaseRules. Validation rules are registered once in
 * AddBusinessRules and checked again after create and after every fetch. The Try methods wrap the
 * same operations and report failures in a Mensagem instead of throwing.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using Csla;
using Csla.Validation;
using Csla.Data;
using Otimiza;

using PrincipalLibrary.Historicos;

namespace SIV.Library.RegistroExclusaoArquivo
{
    /// <summary>
    /// Serializable so the data portal can copy the object across its client/server boundary.
    /// </summary>
    [Serializable()]
    public class RegistroExclusao : HistoricoBusinessBase<RegistroExclusao>
    {
        #region Business Methods

        /// <summary>
        /// Each instance starts with a fresh Guid, so a new record has its key before the insert
        /// runs; FetchObject overwrites it with the stored value.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        /// <summary>
        /// Defaults to the current time from InternalDateTime, so a new record already meets the
        /// required-date rule without the caller setting it.
        /// </summary>
        private SmartDate _registroDataHora = new SmartDate(InternalDateTime.Now);

        [DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Typed view of the timestamp; the setter replaces the SmartDate only when the date really
        /// differs, so assigning the same value does not mark the object dirty.
        /// </summary>
        public DateTime RegistroDataHora
        {
            get { return _registroDataHora.Date; }
            set
            {
                if (!_registroDataHora.Date.Equals(value))
                {
                    _registroDataHora = new SmartDate(value);
                    PropertyHasChanged("RegistroDataHora");
                }
            }
        }

        /// <summary>
        /// Text view of the same SmartDate field that RegistroDataHora uses, so a change through
        /// either property is seen by the other.
        /// </summary>
        public string RegistroDataHoraString
        {
            get { return _registroDataHora.Text; }
            set
            {
                // Null is turned into an empty string before the comparison, so clearing the text
                // never passes null into SmartDate.
                if (value == null) value = string.Empty;
                if (!_registroDataHora.Equals(value))
                {
                    // The field is assigned in place through its Text setter, and SmartDate does
                    // the parsing of the text.
                    _registroDataHora.Text = value;
                    PropertyHasChanged("RegistroDataHoraString");
                }
            }
        }

        /// <summary>
        /// Raises PropertyHasChanged only on a real change; the default is Guid.Empty until a
        /// caller sets it.
        /// </summary>
        public Guid UsuarioId
        {
            get { return _usuarioId; }
            set
            {
                if (!_usuarioId.Equals(value))
                {
                    _usuarioId = value;
                    PropertyHasChanged("UsuarioId");
                }
            }
        }
        private Guid _usuarioId = Guid.Empty;

        public string NomeComputador
        {
            get { return _nomeComputador; }
            set
            {
                // Null becomes empty and surrounding spaces are trimmed before comparing, so
                // assigning " PC01 " when "PC01" is stored changes nothing and does not dirty the
                // object.
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_nomeComputador.Equals(value))
                {
                    _nomeComputador = value;
                    PropertyHasChanged("NomeComputador");
                }
            }
        }
        private string _nomeComputador = string.Empty;

        /// <summary>
        /// Plain flag; as with the other setters, only a changed value marks the object dirty.
        /// </summary>
        public bool VideosExcluidos
        {
            get { return _videosExcluidos; }
            set
            {
                if (!_videosExcluidos.Equals(value))
                {
                    _videosExcluidos = value;
                    PropertyHasChanged("VideosExcluidos");
                }
            }
        }
        private bool _videosExcluidos = false;

        /// <summary>
        /// CSLA uses this value as the object's identity, so two instances with the same Id count
        /// as the same record.
        /// </summary>
        protected override object GetIdValue() { return _id; }

        /// <summary>
        /// Left empty; rules specific to this type would go here and are registered after the
        /// common ones.
        /// </summary>
        private void AddCustomRules()
        {
        }
        /// <summary>
        /// Both the date text and the computer name are required, and the name is capped at 255
        /// characters; for example, a 300-character name breaks the rule and IsValid turns false.
        /// </summary>
        private void AddCommonRules()
        {
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "RegistroDataHoraString");
            // Links the two date properties both ways, so a change to RegistroDataHora re-runs the
            // required rule on RegistroDataHoraString and the reverse.
            ValidationRules.AddDependantProperty("RegistroDataHora", "RegistroDataHoraString", true);

            ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "NomeComputador");
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("NomeComputador", 255));
        }

        /// <summary>
        /// CSLA calls this when it sets up the rules; common rules are added first, then custom
        /// ones.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        /// <summary>
        /// Protected so instances come only from the factory methods, the data portal or GetChild.
        /// </summary>
        protected RegistroExclusao()
        {
        }

        /// <summary>
        /// The data portal routes this call to DataPortal_Create.
        /// </summary>
        public static RegistroExclusao New()
        {
            return DataPortal.Create<RegistroExclusao>();
        }

        /// <summary>
        /// Wraps the id in Criteria; the data portal routes it to DataPortal_Fetch.
        /// </summary>
        public static RegistroExclusao Get(Guid id)
        {
            return DataPortal.Fetch<RegistroExclusao>(new Criteria(id));
        }

        /// <summary>
        /// Deletes by id without loading the object first; the data portal routes it to
        /// DataPortal_Delete.
        /// </summary>
        public static void Delete(Guid id)
        {
            DataPortal.Delete(new Criteria(id));
        }

        /// <summary>
        /// RunLocal keeps creation on the caller's side, since no database is needed. Checking
        /// rules here makes a new object report its broken rules at once; for example, the empty
        /// NomeComputador fails StringRequired until it is set.
        /// </summary>
        [RunLocal]
        protected override void DataPortal_Create()
        {
            ValidationRules.CheckRules();
        }

        private void DataPortal_Fetch(Criteria criteria)
        {
            // The connection is opened inside its own try, so an open failure surfaces as a
            // DatabaseConnectionException that carries the connection, kept apart from errors
            // while reading; the using block closes the connection on every path.
            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // Exceção de Aberteura de Conexão
                    throw new DatabaseConnectionException(cn, ex);
                }

                ExecuteFetch(cn, criteria);
            }
        }

        /// <summary>
        /// Runs GetRegistroExclusaoArquivo with the id. When ReadData finds a row, the fields are
        /// loaded. Otherwise the object keeps its defaults (a new Id and the current time) and only
        /// has its rules checked.
        /// </summary>
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "GetRegistroExclusaoArquivo";

                cm.Parameters.AddWithValue("@Id", criteria.Id);
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    if (ReadData(dr))
                    {
                        FetchObject(dr);
                        FetchChildren(dr);
                    }
                    else
                    {
                        ValidationRules.CheckRules();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the reader's current row into the fields; both the fetch path and GetChild rely
        /// on the reader already sitting on a row.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                // Any failure reading a column is wrapped in a DataReaderException.
                _id = dr.GetGuid("Id");
                // Passes on the current EmptyIsMin setting and marks the value as local time, so
                // an empty database date follows the same empty convention as the default.
                _registroDataHora = dr.GetSmartDate("RegistroDataHora", _registroDataHora.EmptyIsMin, DateTimeKind.Local);
                _usuarioId = dr.GetGuid("UsuarioId");
                _nomeComputador = dr.GetString("NomeComputador");
                _videosExcluidos = dr.GetBoolean("VideosExcluidos");
            }
            catch (Exception ex) { throw new DataReaderException(ex); }

            // Rules are checked after loading, so a stored row with, say, an empty computer name
            // shows as invalid.
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Empty; this type loads no child objects.
        /// </summary>
        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// The data portal calls this when Save runs on a new object: it inserts the row, then
        /// handles children, which currently do nothing.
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
                cm.CommandText = "AddRegistroExclusaoArquivo";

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
        /// Parameter names must match those of the stored procedure; DBValue sends DBNull when the
        /// date is empty.
        /// </summary>
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@RegistroDataHora", _registroDataHora.DBValue);
            cm.Parameters.AddWithValue("@UsuarioId", _usuarioId);
            cm.Parameters.AddWithValue("@NomeComputador", _nomeComputador);
            cm.Parameters.AddWithValue("@VideosExcluidos", _videosExcluidos);
        }

        /// <summary>
        /// The data portal calls this when Save runs on an existing object.
        /// </summary>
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
                    // Exceção de Aberteura de Conexão
                    throw new DatabaseConnectionException(cn, ex);
                }

                // Saving a clean object skips the stored procedure but still opens a connection
                // and runs UpdateChildren.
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
                cm.CommandText = "UpdateRegistroExclusaoArquivo";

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
        /// Sends the same set as the insert; the Id picks the row to change.
        /// </summary>
        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@RegistroDataHora", _registroDataHora.DBValue);
            cm.Parameters.AddWithValue("@UsuarioId", _usuarioId);
            cm.Parameters.AddWithValue("@NomeComputador", _nomeComputador);
            cm.Parameters.AddWithValue("@VideosExcluidos", _videosExcluidos);
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }

        /// <summary>
        /// The data portal uses this when Save runs on an object marked for deletion; it reuses
        /// DataPortal_Delete with the object's own Id.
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
                    // Exceção de Aberteura de Conexão
                    throw new DatabaseConnectionException(cn, ex);
                }

                ExecuteDelete(cn, criteria);
            }
        }

        /// <summary>
        /// Shared by DataPortal_Delete and DeleteChild; the caller supplies an already open
        /// connection.
        /// </summary>
        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "DeleteRegistroExclusaoArquivo";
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
        /// Builds an instance from the current row of a reader the caller already opened, without
        /// the data portal. MarkOld flags it as existing and clean, so a later save updates instead
        /// of inserting.
        /// </summary>
        internal static RegistroExclusao GetChild(SafeDataReader dr)
        {
            RegistroExclusao child = new RegistroExclusao();
            child.FetchObject(dr);
            child.MarkOld();

            return child;
        }

        /// <summary>
        /// Acts only on a dirty object that already exists. It deletes the row over the caller's
        /// connection, then MarkNew flags the instance as not stored, so a later save would insert
        /// it again.
        /// </summary>
        internal void DeleteChild(SqlConnection cn)
        {
            if (!IsDirty)
                return;

            if (base.IsNew)
                return;

            ExecuteDelete(cn, new Criteria(_id));

            MarkNew();
        }

        /// <summary>
        /// Returns the instance that base.Save produces; callers must keep that returned object, as
        /// TrySave does by reassigning its ref parameter.
        /// </summary>
        public override RegistroExclusao Save()
        {
            return base.Save();
        }

        /// <summary>
        /// Always throws. SqlException number 50000 becomes a DatabaseValidationException carrying
        /// the SQL message, and any other number is rethrown as is.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            // Tratamento para excessões geradas por regras declarativas
            if (ex.Number == 50000)
                throw new DatabaseValidationException(ex.Message);
            else
                throw ex;
        }

        #region TryGet, TryNew, TryDelete e TrySave

        /// <summary>
        /// Obtém o objeto e retorna uma mensagem com o resultado, tratando as exceções do processo de Get.
        /// </summary>
        /// <param name="id">Parâmetros de busca do objeto selecionado</param>
        /// <param name="businessObject">Objeto do tipo RegistroExclusao obtido</param>
        /// <param name="verificarHasData">Se True, retorna mensagem de registro não encontrado quando o objeto não possui dados</param>
        /// <returns>Retorna uma mensagem com informações detalhadas sobre o objeto</returns>
        public static OtimizaCoreSF.Mensagem TryGet(Guid id, out RegistroExclusao businessObject, bool verificarHasData)
        {
            // The message stays as constructed when the fetch works. On any exception, the out
            // object stays null and the handler fills in the message.
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = RegistroExclusao.Get(id);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                return mensagem;
            }

            // Registro inválido?
            if (verificarHasData)
            {
                // Only with verificarHasData set does an object without data become a not-found
                // message naming the type, here "RegistroExclusao"; the out parameter still holds
                // that object.
                if (!businessObject.HasData)
                {
                    mensagem = new OtimizaCoreSF.Mensagem(String.Format(OtimizaCoreSF.MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                    return mensagem;
                }
            }

            return mensagem;
        }

        public static OtimizaCoreSF.Mensagem TryGet(Guid id, out RegistroExclusao businessObject)
        {
            // Convenience overload that always asks for the no-data check.
            return RegistroExclusao.TryGet(id, out businessObject, true);
        }

        /// <summary>
        /// Cria um novo objeto e retorna uma mensagem com o resultado, tratando as exceções do processo de New.
        /// </summary>
        /// <param name="businessObject">Objeto do tipo RegistroExclusao criado</param>
        /// <returns>Retorna uma mensagem com informações detalhadas sobre o objeto</returns>
        public static OtimizaCoreSF.Mensagem TryNew(out RegistroExclusao businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                // On failure the out object stays null and CatchNewBlock writes the error into the
                // message.
                businessObject = RegistroExclusao.New();
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// Exclui o objeto e retorna uma mensagem com o resultado, tratando as exceções do processo de Delete.
        /// </summary>
        /// <param name="id">Parâmetros de busca do objeto selecionado</param>
        /// <returns>Retorna uma mensagem com informações detalhadas sobre o objeto</returns>
        public static OtimizaCoreSF.Mensagem TryDelete(Guid id)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            try
            {
                // Exceptions, including those passed on by CheckDataBaseRules, end up in the
                // message instead of reaching the caller.
                RegistroExclusao.Delete(id);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        /// <summary>
        /// Salva o objeto e retorna uma mensagem com o resultado, tratando as exceções do processo de Save.
        /// </summary>
        /// <param name="businessObject">Objeto do tipo RegistroExclusao a ser salvo</param>
        /// <returns>Retorna uma mensagem com informações detalhadas sobre o objeto</returns>
        public static OtimizaCoreSF.Mensagem TrySave(ref RegistroExclusao businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();

            // Argumento null?
            try
            {
                // The null check throws and catches at once, so the message can carry the
                // exception's stack trace.
                if (businessObject == null)
                    throw new ArgumentNullException("businessObject");
            }
            catch (Exception ex)
            {
                mensagem = new OtimizaCoreSF.Mensagem(String.Format(OtimizaCoreSF.MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return mensagem;
            }

            try
            {
                // Objeto é inválido?
                if (!businessObject.IsValid)
                {
                    // Invalid objects never reach the database; the message lists the broken rules
                    // taken from BrokenRulesCollection.
                    mensagem = new OtimizaCoreSF.Mensagem(String.Format(OtimizaCoreSF.MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return mensagem;
                }

                // Commits any open edit level first, since CSLA's Save refuses an object that is
                // still being edited.
                businessObject.ApplyEdit();
                // On success, the ref parameter now points to the saved instance. If Save throws,
                // the parameter keeps the old instance and the handler fills in the message.
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        #endregion

        #endregion

        /// <summary>
        /// Carries only the Id to the fetch and delete methods; it is serializable because the data
        /// portal moves it across its boundary.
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
    }
}
