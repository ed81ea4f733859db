/*
 * Keeps one editable row of ProcedimentosEscoposIndicacoes, linking an IndicacaoId Guid to an
 * integer ProcedimentoEscopoId with a Valor and a ValorMinimo, and persists it through the CSLA
 * data portal with stored procedures. The factory methods New, Get and Delete route to the
 * DataPortal_* methods. Each of those opens its own SqlConnection and hands it to an Execute*
 * helper, and SQL errors from writes pass through CheckDataBaseRules to become
 * DatabaseValidationException where the constraint is recognised. Validation combines range rules
 * on both amounts with instance rules that require both keys and keep ValorMinimo from exceeding
 * Valor. Role checks guard Delete and Save, and the Try* wrappers turn exceptions into a Mensagem
 * for the caller instead of throwing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.ComponentModel;

using Csla;
using Csla.Data;
using Csla.Validation;

using PrincipalLibrary;
using PrincipalLibrary.Historicos;
using SIVWinMensagens;
using OtimizaCoreSF;
using OtimizaCsla;

namespace SIV.Library.ProcedimentosEscoposIndicacoes
{
    /// <summary>
    /// ProcedimentoEscopoIndicacao (<see cref="Csla.BusinessBase{T}"/>).<br/>
    /// Classe que representa a tabela 'ProcedimentosEscoposIndicacoes' do banco de dados.
    /// </summary>
    /// <remarks>
    /// Essa classe possui validação, persistência e alguns controles de acesso.
    /// </remarks>
    [Serializable]
    public class ProcedimentoEscopoIndicacao : HistoricoBusinessBase<ProcedimentoEscopoIndicacao>
    {
        #region Membros de Dados

        /// <summary>
        /// A new object gets its own key at construction, so the Id sent by ExecuteInsert is
        /// already known on the client before saving; FetchObject and GetChild overwrite it with
        /// the stored value.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        /// <summary>
        /// These defaults, Guid.Empty and 0, are exactly what IndicacaoIdRule and
        /// ProcedimentoEscopoIdRule treat as not informed, so a fresh object stays invalid until
        /// both keys are set.
        /// </summary>
        private Guid _indicacaoId = Guid.Empty;
        private int _procedimentoEscopoId = 0;
        private decimal _valor = 0;
        private decimal _valorMinimo = 0;
        #endregion

        #region Propriedades

        /// <summary>
        /// Identificador (PK) do objeto. Obrigatório
        /// </summary>
        [DataObjectField(true, false)]
        [NotNotifyPropertyChange]
        public Guid Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Identificador (PK) da indicação. Obrigatório
        /// </summary>
        [NotNotifyPropertyChange]
        public Guid IndicacaoId
        {
            get { return _indicacaoId; }
            set
            {
                if (!_indicacaoId.Equals(value))
                {
                    _indicacaoId = value;
                    PropertyHasChanged("IndicacaoId");
                }
            }
        }

        /// <summary>
        /// Identificador (PK) do Procedimento Escopo. Obrigatório
        /// </summary>
        [NotNotifyPropertyChange]
        public int ProcedimentoEscopoId
        {
            get { return _procedimentoEscopoId; }
            set
            {
                if (!_procedimentoEscopoId.Equals(value))
                {
                    _procedimentoEscopoId = value;
                    PropertyHasChanged("ProcedimentoEscopoId");
                }
            }
        }

        /// <summary>
        /// Valor. Obrigatório
        /// </summary>
        public decimal Valor
        {
            get { return _valor; }
            set
            {
                if (!_valor.Equals(value))
                {
                    _valor = value;
                    PropertyHasChanged("Valor");
                    // ValorMinimoRule is attached to both amounts, and PropertyHasChanged only
                    // re-checks this property, so ValorMinimo must be re-checked here too; e.g.
                    // with ValorMinimo 8, lowering Valor from 10 to 5 breaks the rule on both, and
                    // raising it back to 9 clears both.
                    ValidationRules.CheckRules("ValorMinimo");
                }
            }
        }

        /// <summary>
        /// Valor Mínimo. Obrigatório
        /// </summary>
        public decimal ValorMinimo
        {
            get { return _valorMinimo; }
            set
            {
                if (!_valorMinimo.Equals(value))
                {
                    _valorMinimo = value;
                    PropertyHasChanged("ValorMinimo");
                    // Mirror of the Valor setter: raising ValorMinimo to 12 while Valor is 10 must
                    // also mark the rule broken on Valor, so that property is re-checked here.
                    ValidationRules.CheckRules("Valor");
                }
            }
        }
        #endregion

        #region Métodos Comuns a Todos os Objetos

        /// <summary>
        /// Retorna o Id do objeto.
        /// </summary> 
        protected override object GetIdValue()
        {
            // CSLA identifies the object by this Guid key rather than by its field values.
            return _id;
        }
        #endregion

        #region Regras de Negócio e Validação

        /// <summary>
        /// Implementação específica de alguma regra de negócio
        /// </summary>
        private void AddCustomRules()
        {
         
        }

        /// <summary>
        /// Implementação comum a todos os objetos (Obrigatoriedade, tamanhos, acesso read-only ...)
        /// </summary>
        private void AddCommonRules()
        {
            // Both amounts must lie between 0 and 999999.99 inclusive; a Valor of -1 or of 1000000
            // breaks the rule on that property.
            ValidationRules.AddRule(CommonRules.DecimalMinValue, new CommonRules.DecimalMinValueRuleArgs("Valor", 0));
            ValidationRules.AddRule(CommonRules.DecimalMaxValue, new CommonRules.DecimalMaxValueRuleArgs("Valor", 999999.99M));

            ValidationRules.AddRule(CommonRules.DecimalMinValue, new CommonRules.DecimalMinValueRuleArgs("ValorMinimo", 0));
            ValidationRules.AddRule(CommonRules.DecimalMaxValue, new CommonRules.DecimalMaxValueRuleArgs("ValorMinimo", 999999.99M));
        }

        /// <summary>
        /// Verifica regras específicas das instâncias dos objetos
        /// </summary>
        protected override void AddInstanceBusinessRules()
        {
            // Instance rules are delegates bound to this object, so they read the private fields
            // directly and ignore the target argument; ValorMinimoRule is registered under both
            // amount names so its message is reported against each.
            ValidationRules.AddInstanceRule(ProcedimentoEscopoIdRule, "ProcedimentoEscopoId");
            ValidationRules.AddInstanceRule(IndicacaoIdRule, "IndicacaoId");
            ValidationRules.AddInstanceRule(ValorMinimoRule, "ValorMinimo");
            ValidationRules.AddInstanceRule(ValorMinimoRule, "Valor");
        }

        private bool ProcedimentoEscopoIdRule(object target, RuleArgs e)
        {
            // Only the unset default 0 fails; any other value passes, negative ones included.
            if (_procedimentoEscopoId == 0)
            {
                e.Description = MensagemAlerta.InformeProcedimentoEscopo;
                return false;
            }
            return true;
        }

        private bool IndicacaoIdRule(object target, RuleArgs e)
        {
            if (_indicacaoId == Guid.Empty)
            {
                e.Description = MensagemAlerta.InformeIndicacao;
                return false;
            }
            return true;
        }

        private bool ValorMinimoRule(object target, RuleArgs e)
        {
            // Equal amounts pass and only a ValorMinimo strictly above Valor fails, e.g. 5 and 5
            // is valid, 6 and 5 is not.
            if (_valorMinimo > _valor)
            {
                e.Description = MensagemAlerta.ValorMinimoInvalido;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adiciona as regras de negócio e validação das propriedades do objeto
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }
        #endregion

        #region Autorização

        /// <summary>
        /// Each permission is a role name tested on the current CSLA user; Save and Delete call
        /// these checks, while the Get and New factories do not.
        /// </summary>
        public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ProcedimentoEscopoIndicacaoGet");
        }

        public static bool CanAddObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ProcedimentoEscopoIndicacaoAdd");
        }

        public static bool CanUpdateObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ProcedimentoEscopoIndicacaoUpdate");
        }

        public static bool CanDeleteObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ProcedimentoEscopoIndicacaoDelete");
        }
        #endregion

        #region Construtor

        /// <summary>
        /// Protected so callers go through New, Get or GetChild; the data portal and GetChild
        /// create instances through this constructor.
        /// </summary>
        protected ProcedimentoEscopoIndicacao() { /* Force use of factory methods */ }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Goes through DataPortal_Create, so the returned object already has its key rules
        /// evaluated and reported as broken.
        /// </summary>
        public static ProcedimentoEscopoIndicacao New()
        {
            return DataPortal.Create<ProcedimentoEscopoIndicacao>();
        }

        public static ProcedimentoEscopoIndicacao Get(Guid id)
        {
            return DataPortal.Fetch<ProcedimentoEscopoIndicacao>(new Criteria(id));
        }

        /// <summary>
        /// Deletes by key without loading the object; the role check comes first, so an
        /// unauthorised call reaches no database.
        /// </summary>
        public static void Delete(Guid id)
        {
            if (!CanDeleteObject())
                throw new System.Security.SecurityException("Usuário não autorizado a excluir o objeto.");
            DataPortal.Delete(new Criteria(id));
        }
        #endregion

        #region Data Access Portal

        #region Criteria

        /// <summary>
        /// Must be serializable because the data portal may carry it across process boundaries to
        /// where the DataPortal_* methods run.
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

        #region Create

        /// <summary>
        /// RunLocal keeps creation on the client since no database access is needed; checking rules
        /// at once marks ProcedimentoEscopoId and IndicacaoId as broken, so IsValid is false until
        /// both are filled.
        /// </summary>
        [RunLocal]
        protected override void DataPortal_Create()
        {
            ValidationRules.CheckRules();
        }
        #endregion

        #region Fetch

        /// <summary>
        /// Método que carrega o objeto a partir do banco de dados.
        /// Padrão: Stored Procedure: ProcedimentosEscopoIndicacao_Get
        ///         Tabela: ProcedimentosEscoposIndicacoes
        /// </summary>
        private void DataPortal_Fetch(Criteria criteria)
        {
            // Opening is wrapped on its own so a connection failure surfaces as
            // DatabaseConnectionException, apart from errors raised by the procedure itself.
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception e)
                {
                    throw new DatabaseConnectionException(cn, e);
                }

                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "ProcedimentosEscopoIndicacao_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // When ReadData returns true the row is loaded; otherwise the rules run over
                    // the default values, so the object reports its missing keys as broken.
                    if (ReadData(dr))
                    {
                        FetchObject(dr);
                        FetchChildren(dr);
                    }
                    else
                        ValidationRules.CheckRules();
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                // Column names must match the result set of the procedure; any read error is
                // rethrown as DataReaderException before rules are checked.
                _id = dr.GetGuid("Id");
                _indicacaoId = dr.GetGuid("IndicacaoId");
                _procedimentoEscopoId = dr.GetInt32("ProcedimentoEscopoId");
                _valor = dr.GetDecimal("Valor");
                _valorMinimo = dr.GetDecimal("ValorMinimo");

            }
            catch (Exception e)
            {
                throw new DataReaderException(e);
            }
            // Fields were set directly, bypassing the setters that check rules, so all rules run
            // here; stored data that breaks a rule leaves the loaded object invalid.
            ValidationRules.CheckRules();
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }
        #endregion

        #region Insert

        protected override void DataPortal_Insert()
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception e)
                {
                    throw new DatabaseConnectionException(cn, e);
                }

                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        /// <summary>
        /// Método que insere o objeto no banco de dados.
        /// Padrão: Stored Procedure: ProcedimentosEscopoIndicacao_Add
        ///         Tabela: ProcedimentosEscoposIndicacoes
        /// </summary>
        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "ProcedimentosEscopoIndicacao_Add";

                AddInsertParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules throws in every branch, so after an SqlException this
                    // method never returns normally.
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            // The procedure receives the whole row, the same set of parameters as
            // AddUpdateParameters, not only the changed fields.
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@IndicacaoId", _indicacaoId);
            cm.Parameters.AddWithValue("@ProcedimentoEscopoId", _procedimentoEscopoId);
            cm.Parameters.AddWithValue("@Valor", _valor);
            cm.Parameters.AddWithValue("@ValorMinimo", _valorMinimo);


        }
        #endregion

        #region Update

        protected override void DataPortal_Update()
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception e)
                {
                    throw new DatabaseConnectionException(cn, e);
                }

                // The update procedure runs only when something changed, while UpdateChildren runs
                // either way.
                if (IsDirty)
                    ExecuteUpdate(cn);

                UpdateChildren(cn);
            }
        }

        /// <summary>
        /// Método que atualiza o objeto no banco de dados.
        /// Padrão: Stored Procedure: ProcedimentosEscopoIndicacao_Update
        ///         Tabela: ProcedimentosEscoposIndicacoes
        /// </summary>
        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "ProcedimentosEscopoIndicacao_Update";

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

        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@IndicacaoId", _indicacaoId);
            cm.Parameters.AddWithValue("@ProcedimentoEscopoId", _procedimentoEscopoId);
            cm.Parameters.AddWithValue("@Valor", _valor);
            cm.Parameters.AddWithValue("@ValorMinimo", _valorMinimo);
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }
        #endregion

        #region DeleteSelf

        /// <summary>
        /// Deleting an object loaded earlier reuses the key-based delete, so both paths call the
        /// same procedure.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new Criteria(_id));
        }
        #endregion

        #region Delete

        private void DataPortal_Delete(Criteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception e)
                {
                    throw new DatabaseConnectionException(cn, e);
                }

                ExecuteDelete(cn, criteria);
            }
        }

        /// <summary>
        /// Método que exclui o objeto do banco de dados.
        /// Padrão: Stored Procedure: ProcedimentosEscopoIndicacao_Delete
        ///         Tabela: ProcedimentosEscoposIndicacoes
        /// </summary> 
        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "ProcedimentosEscopoIndicacao_Delete";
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
        #endregion

        #region Children Data Access

        /// <summary>
        /// Builds a child from the current row of a reader owned by the caller, with no data portal
        /// call or connection of its own; MarkOld makes a later save run an update rather than an
        /// insert.
        /// </summary>
        internal static ProcedimentoEscopoIndicacao GetChild(SafeDataReader dr)
        {
            ProcedimentoEscopoIndicacao procedimentosEscoposIndicacoes = new ProcedimentoEscopoIndicacao();
            procedimentosEscoposIndicacoes.FetchObject(dr);
            procedimentosEscoposIndicacoes.MarkOld();
            return procedimentosEscoposIndicacoes;
        }

        /// <summary>
        /// Runs on the connection the caller passes in and leaves alone objects that are not dirty
        /// or were never saved; after deleting, MarkNew resets the state so saving again would
        /// insert.
        /// </summary>
        internal void DeleteChild(SqlConnection cn)
        {
            if (!this.IsDirty) return;
            if (this.IsNew) return;

            ExecuteDelete(cn, new Criteria(_id));
            MarkNew();
        }
        #endregion

        #region Save

        public override ProcedimentoEscopoIndicacao Save()
        {
            // Picks the role matching what base.Save will do: a deleted object needs the delete
            // role even if it is also new, a new one the add role, an existing one the update
            // role.
            if (IsDeleted && !CanDeleteObject())
                throw new System.Security.SecurityException("Usuário não autorizado a excluir o objeto.");
            else if (!IsDeleted && IsNew && !CanAddObject())
                throw new System.Security.SecurityException("Usuário não autorizado a incluir o objeto.");
            else if (!IsDeleted && !IsNew && !CanUpdateObject())
                throw new System.Security.SecurityException("Usuário não autorizado a alterar o objeto.");
            return base.Save();
        }
        #endregion

        #region Check Rules Database

        /// <summary>
        /// Método que verifica as regras de integridade referencial
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            // Recognises the primary key or the unique index on IndicacaoId plus
            // ProcedimentoEscopoId by finding its name in the message text. Error number 50000 is
            // what SQL Server gives messages raised by RAISERROR with text, so that message is
            // passed on as is; any other error is rethrown.
            if (ex.Message.Contains("PK_ProcedimentosEscoposIndicacoes"))
                throw new DatabaseValidationException(String.Format("A chave primária '{0}' já existe no sistema.", _id.ToString()));
            else if (ex.Message.Contains("IX_ProcedimentosEscoposIndicacoes_IndicacaoId_ProcedimentoEscopoId"))
                throw new DatabaseValidationException("Já existe um registro dessa indicação relacionada a esse escopo.");
            else if (ex.Number == 50000)
                throw new DatabaseValidationException(ex.Message);
            else throw ex;
        }
        #endregion

        #region SIV Métodos Comuns a Maioria dos Objetos

        /// <summary>
        /// Returns an empty Mensagem on success; on an exception the handler fills mensagem and
        /// businessObject stays null. With verificarHasData, an object whose HasData is false gives
        /// a not-found message naming the type, while businessObject still holds that object.
        /// </summary>
        public static Mensagem TryGet(Guid id, out ProcedimentoEscopoIndicacao businessObject, bool verificarHasData)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = ProcedimentoEscopoIndicacao.Get(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                return mensagem;
            }

            if (verificarHasData && !businessObject.HasData)
            {
                mensagem = new Mensagem(String.Format(MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                return mensagem;
            }

            return mensagem;
        }

        /// <summary>
        /// This overload always requires HasData.
        /// </summary>
        public static Mensagem TryGet(Guid id, out ProcedimentoEscopoIndicacao businessObject)
        {
            return TryGet(id, out businessObject, true);
        }

        public static Mensagem TryNew(out ProcedimentoEscopoIndicacao businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = ProcedimentoEscopoIndicacao.New();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        /// <summary>
        /// Delete failures, including the SecurityException from its role check, come back as a
        /// Mensagem instead of propagating.
        /// </summary>
        public static Mensagem TryDelete(Guid id)
        {
            Mensagem mensagem = new Mensagem();

            try
            {
                Delete(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        public static Mensagem TrySave(ref ProcedimentoEscopoIndicacao businessObject)
        {
            Mensagem mensagem = new Mensagem();

            try
            {
                // The null argument is thrown and caught at once so that the message can carry the
                // stack trace.
                if (businessObject == null)
                    throw new ArgumentNullException("businessObject");
            }
            catch (Exception ex)
            {
                mensagem = new Mensagem(String.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return mensagem;
            }

            try
            {
                // Invalid objects are never sent; the message carries the broken rules as text.
                if (!businessObject.IsValid)
                {
                    mensagem = new Mensagem(String.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return mensagem;
                }

                // ApplyEdit ends any open edit level before saving, and the ref is replaced with
                // the object Save returns, so callers must keep using the updated reference; if
                // Save throws, the original object stays in place.
                businessObject.ApplyEdit();
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagem);
            }

            return mensagem;
        }
        #endregion
    }
}
