/*
 * Keeps one declaration record, a trimmed name of at most 50 characters plus a document held as a
 * byte array, and moves it to and from the database through the CSLA data portal. The static New,
 * Get and Delete factories and Save go through DataPortal, which calls the DataPortal_ methods.
 * Each of those methods opens its own connection and runs a stored procedure. Insert, update and
 * delete failures pass through CheckDataBaseRules, which turns a name uniqueness violation or a
 * trigger error into a DatabaseValidationException. ExportarDocumentosTemp writes each stored
 * document found in the view list to a file under the temp folder.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.IO;
using Csla;
using Csla.Data;
using OtimizaCsla;
using PrincipalLibrary.Historicos;

namespace SIV.Library.Declaracoes
{

    [Serializable()]
    public class Declaracao : HistoricoBusinessBase<Declaracao>
    {

        #region Business Properties and Methods

        /// <summary>
        /// Generated when the object is constructed, so a new record has its key before the insert;
        /// a fetch overwrites it with the stored value.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        [System.ComponentModel.DataObjectField(true, false)]
        [NotNotifyPropertyChange()]
        public Guid Id { get { return _id; } }


        private string _nome = string.Empty;
        public string Nome
        {
            get { return _nome; }
            set
            {
                // Null becomes an empty string and the value is trimmed before the comparison.
                // Setting "  Ata " when Nome is already "Ata" therefore changes nothing and raises
                // no change. Only a real difference marks the object dirty and reruns the Nome
                // rules.
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_nome.Equals(value))
                {
                    _nome = value;
                    PropertyHasChanged("Nome");
                }
            }
        }

        private byte[] _documento;
        [NotNotifyPropertyChange()]
        public byte[] Documento
        {
            get { return _documento; }
            set
            {
                // Compares array references, not contents. Assigning a new array with the same
                // bytes still marks the object changed, while editing the current array in place
                // does not.
                if (_documento != value)
                {
                    _documento = value;
                    PropertyHasChanged("Documento");
                }
            }
        }        

        /// <summary>
        /// Also generated on construction and replaced by the stored value on fetch; this is the
        /// value GetIdValue returns.
        /// </summary>
        [NotNotifyPropertyChange()]
        public Guid RegistroId
        {
            get { return _registroId; }
        } private Guid _registroId = Guid.NewGuid();

        /// <summary>
        /// CSLA equality and hashing use _registroId, not _id, so two instances with the same Id
        /// but different RegistroId are not treated as the same object.
        /// </summary>
        protected override object GetIdValue()
        {
            return _registroId;
        }

        #endregion

        #region Validation Rules

        private void AddCustomRules()
        {
        }

        private void AddCommonRules()
        {
            // Because the setter trims, a name made only of spaces fails StringRequired.
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "Nome");
            ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("Nome", 50));
        }

        protected override void AddInstanceBusinessRules()
        {
            // Registered per instance because DocumentoRule reads this object's _documento field
            // directly instead of using the target argument.
            base.ValidationRules.AddInstanceRule(DocumentoRule, "Documento");
        }

        /// <summary>
        /// Breaks only while no document is set; an empty array passes, since only null is checked.
        /// </summary>
        private bool DocumentoRule(object target, Csla.Validation.RuleArgs e)
        {
            if (_documento == null)
            {
                e.Description = "Não foi informado o documento.";
                return false;
            }
            return true;
        }

        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region Authorization Rules

        public static bool CanGetObject()
        {
            // Each Can* method only checks whether the current CSLA user is in the matching role;
            // nothing in this class calls them, so callers decide when to check.
            if (ApplicationContext.User.IsInRole("DeclaracaoGet"))
                return true;
            return false;
        }

        public static bool CanAddObject()
        {
            if (ApplicationContext.User.IsInRole("DeclaracaoAdd"))
                return true;
            return false;
        }

        public static bool CanUpdateObject()
        {
            if (ApplicationContext.User.IsInRole("DeclaracaoUpdate"))
                return true;
            return false;
        }

        public static bool CanDeleteObject()
        {
            if (ApplicationContext.User.IsInRole("DeclaracaoDelete"))
                return true;
            return false;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Protected so that instances come only through the factory methods below or from a
        /// derived class.
        /// </summary>
        protected Declaracao() { /* Require use of factory methods */ }

        /// <summary>
        /// Cria um novo objeto da classe Declaracao.
        /// </summary>
        public static Declaracao New()
        {
            return DataPortal.Create<Declaracao>();
        }

        public static Declaracao Get(Guid id)
        {
            // The fetch throws RowNotFoundException when no row has this Id.
            return DataPortal.Fetch<Declaracao>(new Criteria(id));
        }

        public static void Delete(Guid id)
        {
            // Deletes by Id without loading the object first, through DataPortal_Delete.
            DataPortal.Delete(new Criteria(id));
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Serializable so it can cross to the server side of the data portal, which picks the
        /// Fetch or Delete overload by its type.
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


        /// <summary>
        /// New ends here, and RunLocal keeps it on the client with no database call. Checking the
        /// rules at creation leaves a new object invalid until Nome and Documento are both set, so
        /// broken rules show at once.
        /// </summary>
        [RunLocal()]
        protected override void DataPortal_Create()
        {
            ValidationRules.CheckRules();
        }


        private void DataPortal_Fetch(Criteria criteria)
        {

            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                // Open failures are wrapped with the connection in DatabaseConnectionException,
                // which keeps them apart from query errors; the using block closes the connection
                // after the fetch.
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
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

                cm.CommandText = "GetDeclaracao";


                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // FetchObject must run before CheckRules, because before loading, the empty
                    // Nome and null Documento would break rules. FetchChildren has no work yet.
                    FetchObject(dr);
                    //faz validação para nao permitir que retorne broken rules
                    ValidationRules.CheckRules();
                    FetchChildren(dr);
                }
            }
        }


        /// <summary>
        /// Only the first row is read. Fields are set directly, bypassing the Nome setter, so the
        /// stored name is neither trimmed nor flagged as a change. Any read or cast failure, such
        /// as a missing column, becomes DataReaderException.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            //Faz a carga dos dados no objeto
            if (!dr.Read())
                throw new RowNotFoundException();
            try
            {
                _id = dr.GetGuid("Id");
                _nome = dr.GetString("Nome");
                _documento = (Byte[])dr["Documento"];
                _registroId = dr.GetGuid("RegistroId");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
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

                // The record and then its children are written on the one open connection;
                // UpdateChildren has no work yet.
                ExecuteInsert(cn);

                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {

                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "AddDeclaracao";

                AddInsertParameters(cm);

                try
                {
                    // CheckDataBaseRules always throws, so a failed insert never returns normally.
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    //Verifica se gerou alguma exceção de erro não tratado no insert
                    //Em caso de erro verifica na base de dados qual foi a propriedade que setou na chave de unicidade
                    //para setar uma exceção amigável para o desenvolvedor
                    CheckDataBaseRules(ex);
                }
            }
        }
        /// <summary>
        /// Método responsável pelo acréscimo dos parâmetros do objetos de comando Insert
        /// </summary>
        private void AddInsertParameters(SqlCommand cm)
        {
            // Parameter names must match the AddDeclaracao procedure; all four fields are sent,
            // including both generated Guids.
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Nome", _nome);
            cm.Parameters.AddWithValue("@Documento", _documento);
            cm.Parameters.AddWithValue("@RegistroId", _registroId);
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

                // A clean object skips the update statement but still reaches UpdateChildren.
                if (base.IsDirty)//Evita sobrecarga operacional
                    ExecuteUpdate(cn);

                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {

                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "UpdateDeclaracao";

                AddUpdateParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    //Verifica se gerou alguma exceção de erro não tratado no update
                    //Em caso de erro verifica na base de dados qual foi a propriedade que setou na chave de unicidade
                    //para setar uma exceção amigável para o desenvolvedor
                    CheckDataBaseRules(ex);
                }
            }
        }

        /// <summary>
        /// Método responsável pelo acréscimo dos parâmetros do objetos de comando Update
        /// </summary>
        private void AddUpdateParameters(SqlCommand cm)
        {
            // Only Id, Nome and Documento are sent, so RegistroId keeps the value written at
            // insert.
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Nome", _nome);
            cm.Parameters.AddWithValue("@Documento", _documento);
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }


        protected override void DataPortal_DeleteSelf()
        {
            // Deletes by _id, the record key, not by RegistroId.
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

                cm.CommandText = "DeleteDeclaracao";

                // A SqlException here also goes through CheckDataBaseRules, so a trigger error
                // with number 50000 on delete becomes a DatabaseValidationException.
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    //Verifica se gerou alguma exceção de erro não tratado no delete
                    //Em caso de erro verifica na base de dados qual foi a propriedade que setou na chave de unicidade
                    //para setar uma exceção amigável para o desenvolvedor
                    CheckDataBaseRules(ex);
                }
            }
        }

        #endregion

        #region Save()

        public override Declaracao Save()
        {
            // Returns the object that base.Save produces. Callers should keep the returned
            // instance, since the data portal can hand back a different one.
            return base.Save();
        }

        #endregion

        #region Exceptions Database Treatment

        /// <summary>
        /// Faz a verificação dos campos UNIQUE da tabela no caso de violação de restrição de INSERT OU UPDATE
        /// para gerar uma mensagem amigável
        /// </summary>
        /// <param name="ex">Ex</param>
        private void CheckDataBaseRules(SqlException ex)
        {
            // Violacao de chave UNIQUE
            if (ex.Message.Contains("IX_Declaracoes_Nome"))
            {
                // The message text comes from MensagemRestricao and is formatted with the current
                // name, the one that clashed with an existing row.
                throw new DatabaseValidationException(string.Format(MensagemRestricao.IX_Declaracoes_Nome, _nome));
            }
            else if (ex.Number == 50000)
            {
                //Erro da trigger
                throw new DatabaseValidationException(ex.Message);
            }
            else
                throw ex;
        }

        #endregion

        #region Document

        /// <summary>
        /// Loads the full declaration view list and writes each non-null Documento, byte for byte,
        /// to that item's Diretorio path; items without a document are skipped.
        /// </summary>
        public static void ExportarDocumentosTemp()
        {
            try
            {
                foreach (DeclaracaoViewChildInfo info in DeclaracaoViewListInfo.Get())
                {
                    if (info.Documento != null)
                    {
                        // FileStream does not create folders, so the SIVWin folder under the temp
                        // path must already exist. FileMode.Create replaces an earlier export of
                        // the same Id.
                        FileStream file = new FileStream(info.Diretorio, FileMode.Create);
                        MemoryStream stream = new MemoryStream(info.Documento);
                        // The MemoryStream only supplies the length, which equals
                        // Documento.Length, so the whole array is written.
                        file.Write(info.Documento, 0, (int)stream.Length);
                        file.Close();
                        stream.Close();
                        file.Dispose();
                        stream.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, whether loading the list or writing a file, ends the loop and is
                // rethrown with the export failure message followed by the original message.
                throw new Exception(SIVWinMensagens.MensagemErro.FalhaAoExportarRelatorio + ex.Message);
            }
        }

        #endregion
    }
}
