/*
 * Models one editable record holding a file path, a file name and a deletion date, stored through
 * four stored procedures whose names end in Historico. The class derives straight from CSLA's
 * BusinessBase. Its static New, Get and Delete methods go through DataPortal to the matching
 * DataPortal_ methods, and each of those opens its own connection and runs an Execute helper. Both
 * text fields and the date text are required, and rules are checked after create and after every
 * fetch. The Try methods run the same operations but turn exceptions into a Mensagem for the
 * caller.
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

namespace SIV.Library.RegistroExclusaoArquivo
{
    /// <summary>
    /// Serializable so the data portal can copy the object between client and server.
    /// </summary>
    [Serializable()]
    public class RegistroExclusaoHistorico : BusinessBase<RegistroExclusaoHistorico>
    {
        #region Business Methods

        /// <summary>
        /// A fresh Guid per instance gives a new record its key before the insert; FetchObject
        /// replaces it with the stored value.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        private string _caminhoArquivo = string.Empty;
        private string _nomeArquivo = string.Empty;
        /// <summary>
        /// Defaults to the current time from InternalDateTime, so a new record passes the
        /// required-date rule right away.
        /// </summary>
        private SmartDate _dataExclusao = new SmartDate(InternalDateTime.Now);

        [DataObjectField(true, false)]
        public Guid Id
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// Null becomes empty and spaces are trimmed before comparing, so "  C:\dados  " is stored
        /// as "C:\dados", and reassigning the trimmed form does not dirty the object.
        /// </summary>
        public string CaminhoArquivo
        {
            get { return _caminhoArquivo; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_caminhoArquivo.Equals(value))
                {
                    _caminhoArquivo = value;
                    PropertyHasChanged("CaminhoArquivo");
                }
            }
        }

        /// <summary>
        /// Same normalisation as CaminhoArquivo: null becomes empty and the text is trimmed before
        /// comparing, so only a real change calls PropertyHasChanged.
        /// </summary>
        public string NomeArquivo
        {
            get { return _nomeArquivo; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_nomeArquivo.Equals(value))
                {
                    _nomeArquivo = value;
                    PropertyHasChanged("NomeArquivo");
                }
            }
        }

        /// <summary>
        /// Typed view of the deletion date; a new SmartDate is built only when the date differs
        /// from the stored one.
        /// </summary>
        public DateTime DataExclusao
        {
            get { return _dataExclusao.Date; }
            set
            {
                if (!_dataExclusao.Date.Equals(value))
                {
                    _dataExclusao = new SmartDate(value);
                    PropertyHasChanged("DataExclusao");
                }
            }
        }
        /// <summary>
        /// Text view over the same field as DataExclusao, so both properties always show one value.
        /// </summary>
        public string DataExclusaoString
        {
            get { return _dataExclusao.Text; }
            set
            {
                // Null is replaced by an empty string before it is compared or parsed.
                if (value == null) value = string.Empty;
                if (!_dataExclusao.Equals(value))
                {
                    // Updates the field in place through SmartDate's Text setter, which parses the
                    // text.
                    _dataExclusao.Text = value;
                    PropertyHasChanged("DataExclusaoString");
                }
            }
        }

        /// <summary>
        /// CSLA uses this Id as the object's identity for equality.
        /// </summary>
        protected override object GetIdValue() { return _id; }

        /// <summary>
        /// Empty; rules specific to this type would be added here, after the common ones.
        /// </summary>
        private void AddCustomRules()
        {
        }
        /// <summary>
        /// Path and name are each required and limited to 255 characters; a 256-character file name
        /// already breaks the rule. The date text is required too.
        /// </summary>
        private void AddCommonRules()
        {
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "CaminhoArquivo");
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("CaminhoArquivo", 255));

            ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "NomeArquivo");
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("NomeArquivo", 255));

            ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "DataExclusaoString");
            // Links the date properties both ways, so changing DataExclusao re-runs the rule on
            // DataExclusaoString and the reverse.
            ValidationRules.AddDependantProperty("DataExclusao", "DataExclusaoString", true);
        }

        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        /// <summary>
        /// Protected so instances come only from New, Get, GetChild or the data portal.
        /// </summary>
        protected RegistroExclusaoHistorico()
        {
        }

        public static RegistroExclusaoHistorico New()
        {
            return DataPortal.Create<RegistroExclusaoHistorico>();
        }

        /// <summary>
        /// The data portal routes this to DataPortal_Fetch with the id wrapped in Criteria.
        /// </summary>
        public static RegistroExclusaoHistorico Get(Guid id)
        {
            return DataPortal.Fetch<RegistroExclusaoHistorico>(new Criteria(id));
        }

        /// <summary>
        /// Deletes by id without loading the object first.
        /// </summary>
        public static void Delete(Guid id)
        {
            DataPortal.Delete(new Criteria(id));
        }

        /// <summary>
        /// Runs on the caller's side without database access; checking rules here makes a new
        /// object show at once that CaminhoArquivo and NomeArquivo are still empty.
        /// </summary>
        [RunLocal]
        protected override void DataPortal_Create()
        {
            ValidationRules.CheckRules();
        }

        private void DataPortal_Fetch(Criteria criteria)
        {
            // The open failure is wrapped in a DatabaseConnectionException on its own, and the
            // using block closes the connection whether the fetch works or throws.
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
        /// Runs GetRegistroExclusaoArquivoHistorico. If ReadData finds no row, the object keeps its
        /// new Id and current date and only has its rules checked.
        /// </summary>
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "GetRegistroExclusaoArquivoHistorico";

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
        /// Reads the reader's current row; GetChild depends on the caller having positioned the
        /// reader.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _caminhoArquivo = dr.GetString("CaminhoArquivo");
                _nomeArquivo = dr.GetString("NomeArquivo");
                // Keeps the existing EmptyIsMin choice and tags the date as local time.
                _dataExclusao = dr.GetSmartDate("DataExclusao", _dataExclusao.EmptyIsMin, DateTimeKind.Local);
            }
            catch (Exception ex) { throw new DataReaderException(ex); }

            // Checking after loading makes a stored row with an empty path or name show up as
            // invalid.
            ValidationRules.CheckRules();
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// Called by the data portal when Save runs on a new object; the insert is followed by
        /// UpdateChildren, which does nothing.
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
                cm.CommandText = "AddRegistroExclusaoArquivoHistorico";

                AddInsertParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // Never returns normally; CheckDataBaseRules always throws.
                    CheckDataBaseRules(ex);
                }
            }
        }

        /// <summary>
        /// Names must match those of the stored procedure; an empty date is sent as DBNull through
        /// DBValue.
        /// </summary>
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@CaminhoArquivo", _caminhoArquivo);
            cm.Parameters.AddWithValue("@NomeArquivo", _nomeArquivo);
            cm.Parameters.AddWithValue("@DataExclusao", _dataExclusao.DBValue);
        }

        /// <summary>
        /// Called by the data portal when Save runs on an existing object.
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

                // A clean object skips the stored procedure but still opens a connection.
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
                cm.CommandText = "UpdateRegistroExclusaoArquivoHistorico";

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
        /// Same parameters as the insert, with the Id selecting the row to change.
        /// </summary>
        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@CaminhoArquivo", _caminhoArquivo);
            cm.Parameters.AddWithValue("@NomeArquivo", _nomeArquivo);
            cm.Parameters.AddWithValue("@DataExclusao", _dataExclusao.DBValue);
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }

        /// <summary>
        /// Used when Save runs on an object marked for deletion; reuses DataPortal_Delete with this
        /// object's Id.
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
        /// Shared by DataPortal_Delete and DeleteChild; expects an open connection.
        /// </summary>
        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "DeleteRegistroExclusaoArquivoHistorico";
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
        /// Loads an instance from a row of a reader the caller already owns, bypassing the data
        /// portal; MarkOld makes the next save an update.
        /// </summary>
        internal static RegistroExclusaoHistorico GetChild(SafeDataReader dr)
        {
            RegistroExclusaoHistorico child = new RegistroExclusaoHistorico();
            child.FetchObject(dr);
            child.MarkOld();

            return child;
        }

        /// <summary>
        /// Only a dirty object that already exists is deleted, over the caller's connection;
        /// MarkNew then flags it as not stored.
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
        /// Callers must keep the returned instance, which TrySave assigns back to its ref
        /// parameter.
        /// </summary>
        public override RegistroExclusaoHistorico Save()
        {
            return base.Save();
        }

        /// <summary>
        /// Always throws: number 50000 turns into a DatabaseValidationException with the SQL
        /// message, and everything else is rethrown.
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
        /// <param name="businessObject">Objeto do tipo RegistroExclusaoHistorico obtido</param>
        /// <param name="verificarHasData">Se True, retorna mensagem de registro não encontrado quando o objeto não possui dados</param>
        /// <returns>Retorna uma mensagem com informações detalhadas sobre o objeto</returns>
        public static OtimizaCoreSF.Mensagem TryGet(Guid id, out RegistroExclusaoHistorico businessObject, bool verificarHasData)
        {
            // The message stays as constructed on success; on an exception the out object is null
            // and CatchGetBlock fills in the message.
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = RegistroExclusaoHistorico.Get(id);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                return mensagem;
            }

            // Registro inválido?
            if (verificarHasData)
            {
                // With verificarHasData set, an object without data yields a not-found message
                // naming "RegistroExclusaoHistorico", while the out parameter still holds the
                // object.
                if (!businessObject.HasData)
                {
                    mensagem = new OtimizaCoreSF.Mensagem(String.Format(OtimizaCoreSF.MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                    return mensagem;
                }
            }

            return mensagem;
        }

        public static OtimizaCoreSF.Mensagem TryGet(Guid id, out RegistroExclusaoHistorico businessObject)
        {
            // Shortcut that always performs the no-data check.
            return RegistroExclusaoHistorico.TryGet(id, out businessObject, true);
        }

        /// <summary>
        /// Cria um novo objeto e retorna uma mensagem com o resultado, tratando as exceções do processo de New.
        /// </summary>
        /// <param name="businessObject">Objeto do tipo RegistroExclusaoHistorico criado</param>
        /// <returns>Retorna uma mensagem com informações detalhadas sobre o objeto</returns>
        public static OtimizaCoreSF.Mensagem TryNew(out RegistroExclusaoHistorico businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                // On failure the out value stays null and the error goes into the message.
                businessObject = RegistroExclusaoHistorico.New();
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
                // Errors from the data portal or CheckDataBaseRules are turned into the message.
                RegistroExclusaoHistorico.Delete(id);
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
        /// <param name="businessObject">Objeto do tipo RegistroExclusaoHistorico a ser salvo</param>
        /// <returns>Retorna uma mensagem com informações detalhadas sobre o objeto</returns>
        public static OtimizaCoreSF.Mensagem TrySave(ref RegistroExclusaoHistorico businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();

            // Argumento null?
            try
            {
                // Throwing and catching here lets the message include the exception's stack trace.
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
                    // The database is never called for an invalid object; the message carries the
                    // broken rules as text.
                    mensagem = new OtimizaCoreSF.Mensagem(String.Format(OtimizaCoreSF.MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return mensagem;
                }

                // Commits open edit levels, which Save would otherwise reject.
                businessObject.ApplyEdit();
                // Only a successful Save replaces the caller's reference; on an exception the old
                // instance stays in place.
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
        /// Serializable holder for the Id that the data portal passes to fetch and delete.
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
