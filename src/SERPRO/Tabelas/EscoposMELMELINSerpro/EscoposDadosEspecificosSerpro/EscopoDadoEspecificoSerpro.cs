/*
 * Editable CSLA business object for one row that pairs an EscopoCodigo with a
 * DadoEspecificoCodigo, keyed by a Guid generated on construction and replaced by the stored value
 * on fetch. The static factories and the Try* wrappers go through the CSLA DataPortal, which calls
 * the DataPortal_* methods. Each of those methods opens its own MELMELIN connection, wraps a
 * failure to open it in DatabaseConnectionException and runs one stored procedure. SQL errors from
 * insert, update and delete go to CheckDataBaseRules, which turns a known foreign-key violation or
 * error number 50000 into DatabaseValidationException. The Try* methods catch exceptions and
 * return them as a Mensagem instead of throwing. GetChild and DeleteChild let a holder work with
 * instances over a reader and connection it already has open.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Validation;
using Csla.Data;
using OtimizaCoreSF;

namespace SIV.Library.SERPRO.Tabelas.EscoposMELMELINSerpro.EscoposDadosEspecificosSerpro
{
    [Serializable()]
    public class EscopoDadoEspecificoSerpro : BusinessBase<EscopoDadoEspecificoSerpro>
    {
        #region Propriedades do Objeto
        /// <summary>
        /// Marks Id as the key, not an identity column, for data-binding tools; the value is
        /// whatever _id currently holds.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }
        private Guid _id = Guid.NewGuid();

        private long _escopoCodigo;
        public long EscopoCodigo
        {
            get{ return _escopoCodigo; }
            set {
                // PropertyHasChanged runs only on a real change, so assigning the same value
                // leaves IsDirty as it was and DataPortal_Update can skip the update procedure.
                if(!_escopoCodigo.Equals(value))
                {
                    _escopoCodigo = value;
                    PropertyHasChanged("EscopoCodigo");
                }
            }
        }

        private long _dadoEspecificoCodigo;
        public long DadoEspecificoCodigo
        {
            get{ return _dadoEspecificoCodigo; }
            set {
                if(!_dadoEspecificoCodigo.Equals(value))
                {
                    _dadoEspecificoCodigo = value;
                    PropertyHasChanged("DadoEspecificoCodigo");
                }
            }
        }
        #endregion

        #region Métodos do Objeto de Negócio

        /// <summary>
        /// Obtém a chave para o objeto
        /// </summary>
        /// <returns></returns>        
        protected override object GetIdValue()
        {
            // CSLA uses this value to compare and hash business objects, so two instances loaded
            // from the same row are equal.
            return _id;
        }

        private void AddCustomRules()
        {
            // Regras especificas do objeto
        }

        private void AddCommonRules()
        {
            // Regras aplicadas em todas as versões do objeto
        }

        /// <summary>
        /// Common rules are registered before the object-specific ones.
        /// </summary>
        protected override void AddBusinessRules()
        {
            // Aplica regras
             AddCommonRules();
             AddCustomRules();
        }
        
        #endregion

        #region Factory Methods

        protected EscopoDadoEspecificoSerpro()
        { /* Force use of Factory Methods */ }

        /// <summary>
        /// DataPortal.Create builds the object with a fresh Id and marks it new, so the first Save
        /// inserts it.
        /// </summary>
        public static EscopoDadoEspecificoSerpro New()
        {
            return DataPortal.Create<EscopoDadoEspecificoSerpro>();
        }

        /// <summary>
        /// If no row matches, ExecuteFetch returns before reading any columns, so the object keeps
        /// its generated Id and zero codes instead of raising an error.
        /// </summary>
        public static EscopoDadoEspecificoSerpro Get(Guid id)
        {
            return DataPortal.Fetch<EscopoDadoEspecificoSerpro>(new Criteria(id));
        }

        /// <summary>
        /// Deletes by Id through DataPortal_Delete without loading the object first.
        /// </summary>
        public static void Delete(Guid id)
        {
            DataPortal.Delete(new Criteria(id));
        }

        public static void DeleteAll()
        {
            DataPortal.Delete(new Criteria(Guid.Empty));
        }

        /// <summary>
        /// RunLocal keeps creation on the client side, so building a new object makes no data
        /// portal round trip.
        /// </summary>
        [RunLocal()]
        protected override void DataPortal_Create()
        {
            ValidationRules.CheckRules();
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Serializable so it can cross the data portal; it carries only the Id used by fetch and
        /// delete.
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

        private void DataPortal_Fetch(Criteria criteria)
        {
            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                // A failure to open becomes DatabaseConnectionException, which keeps connection
                // problems apart from errors raised by the procedures.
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
            using (var cmd = cn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.CommandText = "SivWin_TabelaEscopoDadoEspecificoSerpro_Get";
                cmd.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    // When ReadData returns false the fields stay as constructed, but the rules
                    // are still checked before returning.
                    if (!ReadData(dr))
                    {
                        ValidationRules.CheckRules();
                        return;
                    }
                    // Child data is read from the same reader, after the object's own columns.
                    FetchObject(dr);
                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            // A missing column or a wrong column type becomes a DataReaderException that wraps the
            // original error.
            try
            {
                _id = dr.GetGuid("Id");
                _escopoCodigo = dr.GetInt64("EscopoCodigo");
                _dadoEspecificoCodigo = dr.GetInt64("DadoEspecificoCodigo");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }

            // Rules are checked only after all three fields are set, so they see the loaded
            // values.
            ValidationRules.CheckRules();
        }

        private void FetchChildren(SafeDataReader dr)
        {
            // Carrega os objetos-filhos
        }

        /// <summary>
        /// Runs when Save is called on a new object; the insert and then the child update use the
        /// same open connection, in that order.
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
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (var cmd = cn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.CommandText = "SivWin_TabelaEscopoDadoEspecificoSerpro_Add";
                AddInsertParameters(cmd);

                // CheckDataBaseRules throws on every branch, so a failed insert always reaches the
                // caller as an exception.
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                    return;
                }
            }
        }

        /// <summary>
        /// Sends the Guid generated on construction, so the row is stored under the same key the
        /// object already had.
        /// </summary>
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@EscopoCodigo", _escopoCodigo);
            cm.Parameters.AddWithValue("@DadoEspecificoCodigo", _dadoEspecificoCodigo);
        }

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
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }
                // The update procedure is skipped when nothing changed, but UpdateChildren still
                // runs.
                if (base.IsDirty)
                {
                    ExecuteUpdate(cn);
                }
                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (var cmd = cn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.CommandText = "SivWin_TabelaEscopoDadoEspecificoSerpro_Update";
                AddUpdateParameters(cmd);

                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                    return;
                }
            }
        }

        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@EscopoCodigo", _escopoCodigo);
            cm.Parameters.AddWithValue("@DadoEspecificoCodigo", _dadoEspecificoCodigo);
        }

        private void UpdateChildren(SqlConnection cn)
        {
           // Atualiza os objetos-filho
        }

        /// <summary>
        /// Runs when Save is called on an object marked for deletion, and reuses the criteria path
        /// with the object's own Id.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new Criteria(this._id));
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
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }
                ExecuteDelete(cn, criteria);
            }
        }

        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cmd = cn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.CommandText = "SivWin_TabelaEscopoDadoEspecificoSerpro_Delete";
                cmd.Parameters.AddWithValue("@Id", criteria.Id);

                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                    return;    
                }
            } 
        }

        /// <summary>
        /// Reads the reader's current row without a data portal call; MarkOld flags the result as
        /// existing and unchanged, so a later Save runs DataPortal_Update rather than
        /// DataPortal_Insert.
        /// </summary>
        internal static EscopoDadoEspecificoSerpro GetChild(SafeDataReader dr)
        {
            EscopoDadoEspecificoSerpro child = new EscopoDadoEspecificoSerpro();
            child.FetchObject(dr);
            child.MarkOld();

            return child;
        }

        internal void DeleteChild(SqlConnection cn)
        {
            // Se o objeto é IsDirty e não é IsNew, apagamos
            if (!this.IsDirty)
                return;

            if (this.IsNew)
                return;

            ExecuteDelete(cn, new Criteria(this._id));
            // After the row is deleted the object is marked new, so saving the same instance again
            // would insert it rather than update a row that is gone.
            MarkNew();
        }

        /// <summary>
        /// base.Save can return a different instance after the data portal call, and TrySave
        /// assigns the result back through ref for that reason.
        /// </summary>
        public override EscopoDadoEspecificoSerpro Save()
        {
            return base.Save();
        }

         #region CheckDatabaseRules
        /// <summary>
        /// Checa mensagens de erros do banco de dados para gerar exceções
        /// aplicativo.
        /// </summary>
        /// <param name="ex">Exceção de SQL.</param>
        private void CheckDataBaseRules(SqlException ex)
        {
            // The constraint name is matched in the message text, and this check comes before the
            // error-number test; any other SqlException is thrown again.
            if (ex.Message.Contains("FK_TabelaEscoposDadosEspecificosSerpro_TabelaDadosEspecificosSerpro"))
                throw new DatabaseValidationException(MensagemRestricao.FK_TabelaEscoposDadosEspecificosSerpro_TabelaDadosEspecificosSerpro);
            else if (ex.Number.Equals(50000))
                throw new DatabaseValidationException(ex.Message);

            throw ex;
        }

        #endregion

        #endregion

        #region Métodos Try

        /// <summary>
        /// Data access failures come back as a Mensagem built by CatchGetBlock, with businessObject
        /// left null. With verificarHasData set, an object that loads without data yields a
        /// not-found message, but businessObject is still set.
        /// </summary>
        public static Mensagem TryGet(Guid id,
                                      out EscopoDadoEspecificoSerpro businessObject,
                                      bool verificarHasData)
        {
            Mensagem msg = new Mensagem();

            businessObject = null;
            try
            {
                businessObject = EscopoDadoEspecificoSerpro.Get(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
                return msg;
            }

            if ((verificarHasData) && 
                (!businessObject.HasData))
            {
                msg = new Mensagem(string.Format(MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                return msg;
            }

            return msg;
        }

        /// <summary>
        /// Same as the three-argument overload with verificarHasData set to true.
        /// </summary>
        public static Mensagem TryGet(Guid id, out EscopoDadoEspecificoSerpro businessObject)
        {
            return EscopoDadoEspecificoSerpro.TryGet(id,
                                                     out businessObject,
                                                     true);        
        }
        
        /// <summary>
        /// On failure businessObject stays null and CatchNewBlock fills the message.
        /// </summary>
        public static Mensagem TryNew(out EscopoDadoEspecificoSerpro businessObject)
        {
            Mensagem msg = new Mensagem();

            businessObject = null;
            try
            {
                businessObject = EscopoDadoEspecificoSerpro.New();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchNewBlock(ex, ref msg);
                return msg;
            }

            return msg;
        }
        
        /// <summary>
        /// Deletes without loading the object first; CatchDeleteBlock turns any failure into the
        /// returned message.
        /// </summary>
        public static Mensagem TryDelete(Guid id)
        {
            Mensagem msg = new Mensagem();
            
            try
            {
                EscopoDadoEspecificoSerpro.Delete(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref msg);
                return msg;
            }

            return msg;
        }

        public static Mensagem TryDeleteAll()
        {
            Mensagem msg = new Mensagem();
            
            try
            {
                EscopoDadoEspecificoSerpro.DeleteAll();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref msg);
                return msg;
            }

            return msg;
        }
        
        /// <summary>
        /// The steps run in order: null check, then IsValid, then ApplyEdit to commit any open edit
        /// level, then Save. The saved instance replaces the caller's reference so that its updated
        /// state is not lost.
        /// </summary>
        public static Mensagem TrySave(ref EscopoDadoEspecificoSerpro businessObject)
        {
            Mensagem msg = new Mensagem();
            
            #region Valida objeto
            // The exception is thrown and caught on the spot so that its stack trace can go into
            // the message.
            try
            {
                if (businessObject == null)
                    throw new ArgumentNullException("businessObject");
            }
            catch (Exception ex)
            {
                msg = new Mensagem(string.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return msg;
            }
            #endregion

            try
            {
                // Verifica se o objeto está válido segundo o BrokenRuleCollection.
                if (!businessObject.IsValid)
                {
                    // An invalid object never reaches the database; the message lists the broken
                    // rules.
                    msg = new Mensagem(String.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return msg;
                }

                businessObject.ApplyEdit();
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref msg);
                return msg;
            }

            return msg;
        }
        #endregion
    }
}
