/*
 * Holds one editable link between an indication and a SERPRO procedure scope, with a price and a
 * minimum price, and saves it to SQL Server stored procedures through the CSLA data portal. The
 * static factories New, Get and Delete hand off to the DataPortal_* methods. Each of those opens
 * its own connection and calls an Execute* helper that runs one stored procedure with the private
 * fields as parameters. Validation keeps both prices within 0 to 999999.99, requires both ids and
 * keeps the minimum at or below the price, and Save checks the role for the pending operation
 * before persisting. The Try* wrappers turn exceptions into OtimizaCoreSF.Mensagem results, and
 * GetChild and DeleteChild let a caller load or remove instances over a connection it already
 * holds.
 */
#region

using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using SIVWinMensagens;

#endregion

namespace SIV.Library.SERPRO.ProcedimentosEscoposIndicacoes
{
    [Serializable]
    public class ProcedimentoEscopoIndicacaoSerpro : PrincipalLibrary.Historicos.HistoricoBusinessBase<ProcedimentoEscopoIndicacaoSerpro>
    {
        #region · Business Methods ·

        #region · Attributes ·

        /// <summary>
        /// Starts as a fresh Guid, so a new object already has the key that AddInsertParameters
        /// sends; FetchObject overwrites it when a row is loaded.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        /// <summary>
        /// Guid.Empty means no indication chosen yet; IndicacaoIdRule keeps the object invalid
        /// until this is set.
        /// </summary>
        private Guid _indicacaoId = Guid.Empty;
        /// <summary>
        /// Guid.Empty means no scope chosen yet; ProcedimentoEscopoSerproIdRule keeps the object
        /// invalid until this is set.
        /// </summary>
        private Guid _procedimentoEscopoSerproId = Guid.Empty;
        private decimal _valor;
        private decimal _valorMinimo;

        #endregion

        #region · Properties ·

        /// <summary>
        /// Read-only key; GetIdValue, DataPortal_DeleteSelf and DeleteChild all use this same
        /// value.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        [OtimizaCsla.NotNotifyPropertyChange]
        public Guid Id
        {
            get { return _id; }
        }

        [OtimizaCsla.NotNotifyPropertyChange]
        public Guid IndicacaoId
        {
            get { return _indicacaoId; }
            // Assigns and calls PropertyHasChanged only when the value differs, so setting the
            // same Guid again leaves IsDirty and the rule state as they were.
            set
            {
                if (!_indicacaoId.Equals(value))
                {
                    _indicacaoId = value;
                    PropertyHasChanged("IndicacaoId");
                }
            }
        }

        [OtimizaCsla.NotNotifyPropertyChange]
        public Guid ProcedimentoEscopoSerproId
        {
            get { return _procedimentoEscopoSerproId; }
            set
            {
                if (!_procedimentoEscopoSerproId.Equals(value))
                {
                    _procedimentoEscopoSerproId = value;
                    PropertyHasChanged("ProcedimentoEscopoSerproId");
                }
            }
        }

        public decimal Valor
        {
            get { return _valor; }
            // PropertyHasChanged reruns the rules on Valor, including ValorMinimoRule, and the
            // dependency declared in AddCommonRules also rechecks ValorMinimo.
            set
            {
                if (!_valor.Equals(value))
                {
                    _valor = value;
                    PropertyHasChanged("Valor");
                }
            }
        }

        public decimal ValorMinimo
        {
            get { return _valorMinimo; }
            set
            {
                if (!_valorMinimo.Equals(value))
                {
                    _valorMinimo = value;
                    PropertyHasChanged("ValorMinimo");
                }
            }
        }

        #endregion

        #region · Business Rules ·
        /// <summary>
        /// CSLA uses the returned value as the object's identity, so two instances loaded from the
        /// same row share it.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        /// <summary>
        /// Adds no rules; AddBusinessRules calls it after AddCommonRules.
        /// </summary>
        private void AddCustomRules()
        {
        }

        private void AddCommonRules()
        {
            // Both prices must lie between 0 and 999999.99 inclusive; for example, Valor = 1000000
            // breaks the max rule and Valor = -1 breaks the min rule.
            ValidationRules.AddRule(CommonRules.DecimalMinValue,
                new CommonRules.DecimalMinValueRuleArgs("Valor", 0));

            ValidationRules.AddRule(CommonRules.DecimalMaxValue,
                new CommonRules.DecimalMaxValueRuleArgs("Valor", 999999.99M));

            ValidationRules.AddRule(CommonRules.DecimalMinValue,
                new CommonRules.DecimalMinValueRuleArgs("ValorMinimo", 0));

            ValidationRules.AddRule(CommonRules.DecimalMaxValue,
                new CommonRules.DecimalMaxValueRuleArgs("ValorMinimo", 999999.99M));

            // Rechecks Valor's rules whenever ValorMinimo changes and the other way round, so the
            // cross-field check is re-evaluated on both prices from either side.
            ValidationRules.AddDependantProperty("ValorMinimo", "Valor", true);
        }

        /// <summary>
        /// These handlers are instance methods that read this object's own fields, so they are
        /// registered per instance. ValorMinimoRule is attached to both prices, so a broken minimum
        /// shows on whichever one is edited.
        /// </summary>
        protected override void AddInstanceBusinessRules()
        {
            ValidationRules.AddInstanceRule(ProcedimentoEscopoSerproIdRule, "ProcedimentoEscopoSerproId");
            ValidationRules.AddInstanceRule(IndicacaoIdRule, "IndicacaoId");
            ValidationRules.AddInstanceRule(ValorMinimoRule, "ValorMinimo");
            ValidationRules.AddInstanceRule(ValorMinimoRule, "Valor");
        }

        private bool ProcedimentoEscopoSerproIdRule(object target, RuleArgs e)
        {
            if (_procedimentoEscopoSerproId == Guid.Empty)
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

        /// <summary>
        /// Fails only when the minimum is greater than the price, and equal values pass. For
        /// example, Valor 100 with ValorMinimo 120 returns false with ValorMinimoInvalido, while
        /// 100 and 100 returns true.
        /// </summary>
        private bool ValorMinimoRule(object target, RuleArgs e)
        {
            if (_valorMinimo > _valor)
            {
                e.Description = MensagemAlerta.ValorMinimoInvalido;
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

        #region · Authorization Rules ·

        /// <summary>
        /// The four role checks read Csla.ApplicationContext.User, so they reflect whatever
        /// principal is current on the calling thread.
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

        #region · Factory Methods ·

        /// <summary>
        /// Protected so callers go through New, Get or GetChild, which set the object's state
        /// correctly.
        /// </summary>
        protected ProcedimentoEscopoIndicacaoSerpro() { /* require use of factory methods */ }

        /// <summary>
        /// DataPortal.Create ends in DataPortal_Create, so the new object comes back with both id
        /// rules already broken.
        /// </summary>
        public static ProcedimentoEscopoIndicacaoSerpro New()
        {
            return DataPortal.Create<ProcedimentoEscopoIndicacaoSerpro>();
        }

        public static ProcedimentoEscopoIndicacaoSerpro Get(Guid id)
        {
            return DataPortal.Fetch<ProcedimentoEscopoIndicacaoSerpro>(new Criteria(id));
        }

        /// <summary>
        /// The role check runs before the data portal is reached, so an unauthorised call never
        /// touches the database.
        /// </summary>
        public static void Delete(Guid id)
        {
            if (!CanDeleteObject())
                throw new System.Security.SecurityException("Usuário não autorizado a excluir o objeto.");
            DataPortal.Delete(new Criteria(id));
        }

        /// <summary>
        /// RunLocal keeps creation in the calling process; it only runs the rules and needs no
        /// database access.
        /// </summary>
        [RunLocal]
        protected override void DataPortal_Create()
        {
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// A failed Open is wrapped in DatabaseConnectionException; the using block disposes the
        /// connection on every path, including exceptions from ExecuteFetch.
        /// </summary>
        private void DataPortal_Fetch(Criteria criteria)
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
                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {

            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SivWin_ProcedimentosEscoposIndicacoesSepro_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    if (!ReadData(dr))
                    {
                        // load failed so ensure object is brought into 
                        // a valid state
                        ValidationRules.CheckRules();
                        return;
                    }

                    FetchObject(dr);
                    // get child data
                    FetchChildren(dr);
                }
            }
        }

        /// <summary>
        /// Used by both ExecuteFetch and GetChild on the reader's current row. Column read errors
        /// are wrapped in DataReaderException, and CheckRules runs afterwards, so loaded values
        /// that break a rule show as broken at once.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            // Values are copied to the private fields
            // so we don't mark the object as dirty
            try
            {
                _id = dr.GetGuid("Id");
                _indicacaoId = dr.GetGuid("IndicacaoId");
                _procedimentoEscopoSerproId = dr.GetGuid("ProcedimentoEscopoSerproId");
                _valor = dr.GetDecimal("Valor");
                _valorMinimo = dr.GetDecimal("ValorMinimo");

            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }

            // update business rule status
            ValidationRules.CheckRules();
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// The insert and UpdateChildren share one open connection; constraint violations from the
        /// procedure reach the caller through CheckDataBaseRules.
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
                // update child objects
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SivWin_ProcedimentosEscoposIndicacoesSepro_Add";

                // Sends the _id created at construction, so the row's key matches the object's
                // identity with no read-back.
                AddInsertParameters(cm);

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

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@IndicacaoId", _indicacaoId);
            cm.Parameters.AddWithValue("@ProcedimentoEscopoSerproId", _procedimentoEscopoSerproId);
            cm.Parameters.AddWithValue("@Valor", _valor);
            cm.Parameters.AddWithValue("@ValorMinimo", _valorMinimo);
        }

        /// <summary>
        /// Skips the update procedure when nothing has changed, but UpdateChildren still runs on
        /// the open connection.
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
                    throw new DatabaseConnectionException(cn, ex);
                }

                if (IsDirty)
                    ExecuteUpdate(cn);

                // update child objects
                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SivWin_ProcedimentosEscoposIndicacoesSepro_Update";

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
            cm.Parameters.AddWithValue("@ProcedimentoEscopoSerproId", _procedimentoEscopoSerproId);
            cm.Parameters.AddWithValue("@Valor", _valor);
            cm.Parameters.AddWithValue("@ValorMinimo", _valorMinimo);    
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }

        /// <summary>
        /// CSLA calls this when Save runs on an object marked deleted; it reuses the criteria path
        /// with this object's own _id.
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
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteDelete(cn, criteria);
            }
        }

        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SivWin_ProcedimentosEscoposIndicacoesSepro_Delete";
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

        #region · Child Factory Methods ·

        /// <summary>
        /// Builds an instance from the reader's current row without going through the data portal.
        /// MarkOld flags it as existing and clean, so a later Save goes to DataPortal_Update rather
        /// than Insert.
        /// </summary>
        internal static ProcedimentoEscopoIndicacaoSerpro GetChild(SafeDataReader dr)
        {
            ProcedimentoEscopoIndicacaoSerpro response = new ProcedimentoEscopoIndicacaoSerpro();
            response.FetchObject(dr);
            response.MarkOld();

            return response;
        }

        /// <summary>
        /// Runs the delete only when the object is both dirty and already stored, since a new
        /// object has no row and a clean one is left alone. After deleting, MarkNew flags it as new
        /// again, so a later save would insert it.
        /// </summary>
        internal void DeleteChild(SqlConnection cn)
        {
            if (!IsDirty)
                return;

            if (IsNew)
                return;

            ExecuteDelete(cn, new Criteria(_id));
            MarkNew();
        }

        #endregion

        #region · Override Methods ·

        /// <summary>
        /// Chooses the role check from the pending operation: a deleted object needs the delete
        /// role, a new one the add role, and any other the update role. For example, a fetched and
        /// edited object (IsDeleted false, IsNew false) needs ProcedimentoEscopoIndicacaoUpdate.
        /// </summary>
        public override ProcedimentoEscopoIndicacaoSerpro Save()
        {
            if (IsDeleted && !CanDeleteObject())
                throw new System.Security.SecurityException("Usuário não autorizado a excluir o objeto.");
            else if (!IsDeleted && IsNew && !CanAddObject())
                throw new System.Security.SecurityException("Usuário não autorizado a incluir o objeto.");
            else if (!IsDeleted && !IsNew && !CanUpdateObject())
                throw new System.Security.SecurityException("Usuário não autorizado a alterar o objeto.");
            return base.Save();
        }

        #endregion

        #region · Exceptions Checking ·

        /// <summary>
        /// Maps SQL errors by looking for constraint names in the message text: a duplicate key, a
        /// duplicate indication and scope pair, or error number 50000 become
        /// DatabaseValidationException, and anything else is rethrown. Every path throws, so
        /// callers never continue after it.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            if (ex.Message.Contains("PK_SivWin_TabelaEscoposPorIndicacaoSerpro"))
                throw new DatabaseValidationException(string.Format("A chave primária '{0}' já existe no sistema.", _id.ToString()));
            if (ex.Message.Contains("IX_ProcedimentosEscoposIndicacoes_IndicacaoId_ProcedimentoEscopoId_SERPRO"))
                throw new DatabaseValidationException("Já existe um registro dessa indicação relacionada a esse escopo.");
            else if(ex.Number == 50000) // Erro controlado usando a instrução Throw
                throw new DatabaseValidationException(ex.Message);
            else
                throw ex;
        }

        #endregion

        #region · Try Methods ·

        /// <summary>
        /// Never throws to the caller: if Get fails, CatchGetBlock fills the message and
        /// businessObject stays null. With verificarHasData true, a fetched object whose HasData is
        /// false yields a RegistroNaoEncontrado message naming the type, while businessObject still
        /// holds that object.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGet(Guid id, out ProcedimentoEscopoIndicacaoSerpro businessObject, bool verificarHasData)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(id);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                return mensagem;
            }
            if (verificarHasData)
                if (!businessObject.HasData)
                    mensagem = new OtimizaCoreSF.Mensagem(string.Format(OtimizaCoreSF.MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
            return mensagem;
        }

        /// <summary>
        /// Same as the three-argument overload with the HasData check turned on.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGet(Guid id, out ProcedimentoEscopoIndicacaoSerpro businessObject)
        {
            return TryGet(id, out businessObject, true);
        }

        /// <summary>
        /// If New throws, businessObject stays null and the message carries the failure from
        /// CatchNewBlock.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryNew(out ProcedimentoEscopoIndicacaoSerpro businessObject)
        {
            businessObject = null;
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            try
            {
                businessObject = New();
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        public static OtimizaCoreSF.Mensagem TryDelete(Guid id)
        {
            var mensagem = new OtimizaCoreSF.Mensagem();
            try
            {
                Delete(id);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// A null argument yields an ArgumentoNulo message built from the stack trace, and an
        /// invalid object is not saved; its broken rules are formatted into the message instead.
        /// Otherwise ApplyEdit runs before Save, and the instance Save returns replaces the
        /// caller's reference, which is why the parameter is ref.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TrySave(ref ProcedimentoEscopoIndicacaoSerpro businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            try
            {
                if (businessObject == null)
                    throw new ArgumentNullException("businessObject");
            }
            catch (Exception ex)
            {
                mensagem = new OtimizaCoreSF.Mensagem(string.Format(OtimizaCoreSF.MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return mensagem;
            }

            try
            {
                if (!businessObject.IsValid)
                {
                    mensagem = new OtimizaCoreSF.Mensagem(string.Format(OtimizaCoreSF.MensagemErroSF.ObjetoNaoValido,
                        businessObject.BrokenRulesCollection));
                    return mensagem;
                }

                businessObject.ApplyEdit();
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

        #region · Criteria ·

        /// <summary>
        /// Carries the id to DataPortal_Fetch and DataPortal_Delete; it is Serializable so it can
        /// cross the data portal.
        /// </summary>
        [Serializable]
        protected class Criteria
        {
            public Guid Id;

            public Criteria(Guid id)
            { Id = id; }
        }

        #endregion
    }
}
