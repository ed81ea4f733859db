/*
 * Holds one editable record per servico, made of a stamp number (NumeroSelo) and an
 * adaptation-type id, and moves it through the CSLA DataPortal. The static New, Get and Delete
 * each wrap the servico id in a private Criteria, which the DataPortal routes to
 * DataPortal_Create, DataPortal_Fetch or DataPortal_Delete. The Insert and Update overrides each
 * open their own SqlConnection and call one stored procedure whose parameters come straight from
 * the private fields. Fetch loads a single row into the fields and then runs the rules registered
 * in AddBusinessRules. SqlExceptions from the insert, update and delete procedures pass through
 * CheckDataBaseRules.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Validation;
using Csla.Data;
using PrincipalLibrary.Historicos;
using SIV.Library.Tabelas.TabelaAcessibilidadeTipoAdaptacao;

namespace SIV.Library.Acessibilidade
{
    /// <summary>
    /// Serializable so the DataPortal can carry the object. CSLA identity comes from RegistroId,
    /// not from the ServicoId key.
    /// </summary>
    [Serializable()]
    public class InformacoesAdicionais : HistoricoBusinessBase<InformacoesAdicionais>
    {
        #region private vars
        /// <summary>
        /// Starts empty rather than null, so the setter's _numeroSelo.Equals call and the
        /// StringRequired rule have a string to work on. SafeDataReader returns empty for a NULL
        /// column, so a fetch keeps it non-null too.
        /// </summary>
        private string _numeroSelo = string.Empty;
        private int _servicoId;
        private int _tipoAdaptacaoId;
        /// <summary>
        /// Cached description for _tipoAdaptacaoId. Empty means not looked up yet, so an id whose
        /// description is itself empty is looked up again on every read.
        /// </summary>
        private string _tipoAdaptacaoString = string.Empty;
        /// <summary>
        /// Each new object gets a fresh Guid. FetchObject replaces it with the stored value, and
        /// DataPortal_Insert sends it to the database.
        /// </summary>
        private Guid _registroId = Guid.NewGuid();
        #endregion

        #region public properties
        /// <summary>
        /// Marked as key and not identity for data-bound designers. It is read-only here: only
        /// DataPortal_Create (from the criteria) and FetchObject assign it.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        [OtimizaCsla.NotNotifyPropertyChange]
        public int ServicoId
        {
            get
            {
                return _servicoId;
            }
        }

        public string NumeroSelo
        {
            get
            {
                return _numeroSelo;
            }
            set
            {
                // Null becomes empty, so assigning null to an empty stamp is not treated as a
                // change and the field never holds null.
                if (value == null)
                {
                    value = string.Empty;
                }
                // Only a real change calls PropertyHasChanged, which marks the object dirty and
                // re-checks the NumeroSelo rules. Assigning the same text leaves IsDirty as it
                // was.
                if (!_numeroSelo.Equals(value))
                {
                    _numeroSelo = value;
                    PropertyHasChanged("NumeroSelo");
                }
            }
        }

        [OtimizaCsla.NotNotifyPropertyChange]
        public int TipoAdaptacaoId
        {
            get
            {
                return _tipoAdaptacaoId;
            }
            set
            {
                if (!_tipoAdaptacaoId.Equals(value))
                {
                    _tipoAdaptacaoId = value;
                    // The description is refreshed before PropertyHasChanged, so the cache already
                    // matches the new id when the rules run and the object is marked dirty.
                    ConsultarTipoAdaptacao();
                    PropertyHasChanged("TipoAdaptacaoId");
                }
            }
        }

        /// <summary>
        /// Each call does a fresh TipoAdaptacaoInfo lookup for the current id and overwrites the
        /// cache. Callers decide when a lookup is needed.
        /// </summary>
        private void ConsultarTipoAdaptacao()
        {
            _tipoAdaptacaoString = TipoAdaptacaoInfo.GetTipoAdaptacaoInfo(_tipoAdaptacaoId).Descricao;
        }

        public string TipoAdatapcaoString
        {
            get
            {
                // The cache is empty after New, and after FetchObject, because that method sets
                // the id field without going through the setter. The lookup then uses whatever id
                // is current, which is 0 on a new object.
                if (_tipoAdaptacaoString.Equals(string.Empty)) //4436 - 001-003 - Ao incluir novos registros, este if corrige o erro.
                {
                    ConsultarTipoAdaptacao();
                }
                return _tipoAdaptacaoString;
            }
        }

        [OtimizaCsla.NotNotifyPropertyChange]
        public Guid RegistroId
        {
            get
            {
                return _registroId;
            }
        }
        #endregion

        #region Business Methods
        /// <summary>
        /// CSLA compares business objects by this value. Because it is RegistroId, two unsaved
        /// objects for the same servico stay distinct.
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
            // The stamp must be non-empty and at most 20 characters, so a 21-character value
            // breaks the rule and an empty one breaks the required rule.
            ValidationRules.AddRule(CommonRules.StringRequired, "NumeroSelo");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NumeroSelo", 20));
            // A new object has id 0, so it stays invalid until a type of at least 1 is set. The
            // insert and update parameter code still maps 0 to DBNull.
            ValidationRules.AddRule(CommonRules.IntegerMinValue, new CommonRules.IntegerMinValueRuleArgs("TipoAdaptacaoId", 1));
        }
        #endregion

        /// <summary>
        /// Override para adicionar as Regras de Neg√≥cio
        /// </summary>
        protected override void AddBusinessRules()
        {
            // Common rules are registered first and custom rules second. AddCustomRules registers
            // nothing.
            AddCommonRules();
            AddCustomRules();
        }
            

        #region Factory Methods

        private InformacoesAdicionais() { /* require use of factory method */ }

        public static InformacoesAdicionais New(int servicoId)
        {
            // RunLocal on DataPortal_Create keeps creation where it is called. It only stores the
            // servico id and runs the rules, with no database access.
            return DataPortal.Create<InformacoesAdicionais>(new Criteria(servicoId));
        }

        public static InformacoesAdicionais Get(int servicoId)
        {
            // Throws RowNotFoundException from FetchObject when the procedure returns no row for
            // the id.
            return DataPortal.Fetch<InformacoesAdicionais>(new Criteria(servicoId));
        }

        public static void Delete(int servicoId)
        {
            // Deletes by servico id directly, without loading the object first.
            DataPortal.Delete(new Criteria(servicoId));
        }


        #endregion

        #region Data Access

        #region Data Access - Create
        /// <summary>
        /// Cria um novo objeto de InformacoesAdicionais.
        /// </summary>
        /// <param name="criteria">Criteria</param>
        [RunLocal()]
        private void DataPortal_Create(Criteria criteria)
        {
            //Define o servico.
            _servicoId = criteria.ServicoId;

            // Lan√ßa as Regras de Valida√ß√£o
            ValidationRules.CheckRules(); //4616 - 001-001 - [L√≥gica] - Substituir o BusinessRules.CheckRules() por ValidationRules.CheckRules() para corrigir o erro. N√£o foi poss√≠vel melhorar a solu√ß√£o de imediato.
        }
        #endregion

        #region Data Access - Fetch


        /// <summary>
        /// Carrega um objeto InformacoesAdicionais.
        /// </summary>
        /// <param name="criteria">Criteria</param>
        private void DataPortal_Fetch(Criteria criteria)
        {
            // The connection lives in a using block, so it is closed even when the procedure call
            // throws. A failed Open is wrapped in DatabaseConnectionException along with the
            // connection.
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

            } // fim do using cn

        }

        /// <summary>
        /// Carrega o objeto
        /// </summary>
        /// <param name="cn">SqlConnection</param>
        /// <param name="criteria">Parametros</param>
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "GetInformacoesAdicionais";

                // The procedure is queried by ServicoId only, and FetchObject reads a single row,
                // so any further rows are ignored.
                cm.Parameters.AddWithValue("@ServicoId", criteria.ServicoId);
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    FetchObject(dr);
                    // Rules run after loading because FetchObject writes the fields directly and
                    // bypasses the setters that would otherwise check them.
                    ValidationRules.CheckRules(); // 4616 - 001-001 - Era BusinessRules.CheckRules() e gerava uma exce√ß√£o durante a opera√ß√£o.
                    // Called while the reader is still open, after the first row is consumed. The
                    // method has no body.
                    FetchChildren(dr);
                }
            }
        }


        /// <summary>
        /// Carrega o objeto.
        /// </summary>
        /// <param name="dr">Conex√£o aberta</param>
        private void FetchObject(SafeDataReader dr)
        {
            // No row means no record for this servico.
            if (!dr.Read())
            {
                throw new Csla.RowNotFoundException();
            }

            // Any read failure, such as a missing column or a wrong type, is wrapped in
            // DataReaderException. Fields assigned before the failing one keep their new values.
            try
            {

                _servicoId = dr.GetInt32("ServicoId");
                _numeroSelo = dr.GetString("NumeroSelo");
                // Assigned to the field, not the property, so the description cache stays empty
                // and is filled on the first read of TipoAdatapcaoString.
                _tipoAdaptacaoId = dr.GetInt32("TipoAdaptacaoId");
                // Replaces the Guid generated at construction, so the loaded object's identity
                // matches the stored row.
                _registroId = dr.GetGuid("RegistroId");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        /// <summary>
        /// Carrega os objetos filhos.
        /// </summary>
        /// <param name="dr">SafeDataReader</param>
        private void FetchChildren(SafeDataReader dr)
        {
        }


        #endregion

        #region Data Access - Insert


        /// <summary>
        /// Insere um novo objeto de InformacoesAdicionais.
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
                // Runs on the same open connection as the insert. UpdateChildren has no body.
                UpdateChildren(cn);
            } // fim do using cn

        }

        /// <summary>
        /// Executa o Insert do objeto.
        /// </summary>
        /// <param name="cn">Conex√£o aberta.</param>
        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "AddInformacoesAdicionais";
                AddInsertParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // Every path through CheckDataBaseRules throws, so a SqlException here still
                    // leaves the method with an exception.
                    CheckDataBaseRules(ex);
                }
        }
        }

        /// <summary>
        /// Adiciona os parametros do objeto no Insert.
        /// </summary>
        /// <param name="cm">SqlCommand</param>
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@ServicoId", _servicoId);
            cm.Parameters.AddWithValue("@NumeroSelo", _numeroSelo);
            // 0 is the unset id of a new object and is sent as DBNull; any other value, negatives
            // included, is sent as is. For example, id 0 becomes @TipoAdaptacaoId = NULL and id 3
            // becomes 3.
            if (_tipoAdaptacaoId != 0)
            {
            cm.Parameters.AddWithValue("@TipoAdaptacaoId", _tipoAdaptacaoId);
            }
            else
            {
                cm.Parameters.AddWithValue("@TipoAdaptacaoId", DBNull.Value);
        }
            // Stores the Guid this object was created with.
            cm.Parameters.AddWithValue("@RegistroId", _registroId);
        }


        #endregion

        #region Data Access - Update

        /// <summary>
        /// Altera o objeto de InformacoesAdicionais.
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
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }
                // The update procedure runs only when the object is dirty. A clean object still
                // opens a connection and calls UpdateChildren.
                if (base.IsDirty) { ExecuteUpdate(cn); }
                UpdateChildren(cn);

            } // fim do using cn

        }

        /// <summary>
        /// Altera o objeto de InformacoesAdicionais.
        /// </summary>
        /// <param name="cn">Conex√£o aberta</param>
        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "UpdateInformacoesAdicionais";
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
        /// Adiciona os parametros do objeto no Update.
        /// </summary>
        /// <param name="cm">SqlCommand</param>
        private void AddUpdateParameters(SqlCommand cm)
        {
            // The update sends the servico id, the stamp and the type id; RegistroId is not among
            // its parameters.
            cm.Parameters.AddWithValue("@ServicoId", _servicoId);
            cm.Parameters.AddWithValue("@NumeroSelo", _numeroSelo);
            // Same mapping as the insert: 0 is sent as DBNull and any other id as is.
            if (_tipoAdaptacaoId != 0)
            {
            cm.Parameters.AddWithValue("@TipoAdaptacaoId", _tipoAdaptacaoId);
        }
            else
            {
                cm.Parameters.AddWithValue("@TipoAdaptacaoId", DBNull.Value);
            }
        }
        #endregion

        #region Data Access - Update/Insert Children


        /// <summary>
        /// Atualiza os objetos filhos.
        /// </summary>
        /// <param name="cn">Conex√£o aberta.</param>
        private void UpdateChildren(SqlConnection cn)
        {
        }
        #endregion

        #region Data Access - Delete


        /// <summary>
        /// Exclui um InformacoesAdicionais.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            // Self-delete reuses the criteria path with this object's ServicoId, so it removes
            // exactly what the static Delete would remove for that servico.
            DataPortal_Delete(new Criteria(_servicoId));
        }

        /// <summary>
        /// Exclui um InformacoesAdicionais.
        /// </summary>
        /// <param name="criteria">Propriedades chaves da entidade.</param>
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
            } // fim do using cn

        }

        /// <summary>
        /// Exclui um objeto de InformacoesAdicionais.
        /// </summary>
        /// <param name="cn">Conex√£o aberta.</param>
        /// <param name="criteria">Propriedades chaves da entidade.</param>
        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "DeleteInformacoesAdicionais";

                // Only the servico id identifies the rows to delete.
                cm.Parameters.AddWithValue("@ServicoId", criteria.ServicoId);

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
        /// Converte as exceções do banco de dados em mensagens de validação.
        /// </summary>
        /// <param name="ex"></param>
        private void CheckDataBaseRules(SqlException ex)
        {
            // Error number 50000 becomes the edited-by-another-user message. Other errors whose
            // text names the PK_InformacoesAdicionais constraint become the generic key message,
            // with the servico id passed as its argument; for servico 42 that argument is "42".
            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(SIVWinMensagens.MensagemErro.RegistroEditadoPorOutroUsuario);
            }
            //3991 - 002 - mensagens padronizadas
            if (ex.Message.Contains("PK_InformacoesAdicionais"))
            {
                //3991 - 003 - mensagens padronizadas
                throw new DatabaseValidationException(string.Format(SIV.Library.MensagemRestricao.PK_MensagemGenerica, _servicoId.ToString()));
            }
            else
            {
                // Any other SqlException object is rethrown as it is.
                throw ex;
            }
        }
        #endregion

        #region Criteria
        /// <summary>
        /// Serializable so it can travel through the DataPortal. It carries only the servico id,
        /// which is the whole key for create, fetch and delete.
        /// </summary>
        [Serializable()]
        private class Criteria
        {
            public int ServicoId;
            public Criteria(int servicoId)
            {
                this.ServicoId = servicoId;
            }
        }
        #endregion
    }
}
