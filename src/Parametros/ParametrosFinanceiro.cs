/*
 * Loads, holds and saves one record of financial settings: default receiving account, cost centre
 * and chart-of-accounts ids, the invoice emission type and a default service-invoice description.
 * Callers usually go through the static Instance, which fetches the record once through the CSLA
 * data portal and falls back to a newly created object when none is found. Fetch, insert, update
 * and delete each open their own SqlConnection and call one stored procedure. Setters mark the
 * object dirty, and DataPortal_Update writes only when something changed. The Try methods wrap the
 * factory calls and turn exceptions into a Mensagem instead of throwing.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.IO;
using System.Data;
using System.Data.SqlClient;

using PrincipalLibrary.Historicos;
using Csla;
using Csla.Data;
using Csla.Validation;

using OtimizaCoreSF;
using OtimizaCsla;
using SIV.Library.NotasFiscais;

namespace SIV.Library.Parametros
{
    #region Classe Generica

    [Serializable()]
    public class ParametrosFinanceiro : HistoricoBusinessBase<ParametrosFinanceiro>
    {
        #region Atributos,Instancia,Id,Factory,CanObject e Propriedades

        /// <summary>
        /// Starts as a fresh Guid for new objects and is replaced by the stored Id in FetchObject.
        /// It is the identity returned by GetIdValue and sent to the insert, update and delete
        /// procedures.
        /// </summary>
        Guid _id = Guid.NewGuid();
        private bool _emitirNfse;
        private bool _consultarNfComum;
        private bool _utilizaSistemaFinanceiro;
        private Guid _contaRecebimentoPadrao = Guid.Empty;
        private Guid _centroCustoPadrao = Guid.Empty;
        private Guid _planoContaPadrao = Guid.Empty;
        private string _notaFiscalTipoEmissao = string.Empty;
        private string _descricaoPadraoNfse = string.Empty;

        /// <summary>
        /// Lazily cached shared object. The first read calls Get(). If the fetched object has no
        /// data, or the data portal reports a RowNotFoundException, a new object from New() is
        /// cached instead, so the getter returns an object even when the table is empty. Any other
        /// exception is rethrown and nothing is cached, so the next read tries again.
        /// </summary>
        [NotNotifyPropertyChange]
        public static ParametrosFinanceiro Instance
        {
            get
            {
                if (_instance == null)
                {
                    try
                    {
                        _instance = Get();
                        if (!_instance.HasData)
                        {
                            _instance = New();
                        }
                    }
                    catch (DataPortalException ex)
                    {
                        if (ex.BusinessException is RowNotFoundException)
                        {
                            // Criar novo objeto se não existir no banco de dados
                            _instance = New();
                        }
                        else
                        {
                            throw ex;
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }

                return _instance;
            }
            // Replaces the cached object, for example with the result of a save. Setting null
            // makes the next read fetch again.
            set
            {
                _instance = value;
            }
        }
        private static ParametrosFinanceiro _instance;

        [DataObjectField(true, false)]
        public Guid Id
        {
            get
            {
                return _id;
            }
        }


        /// <summary>
        /// The getter ignores what the setter stored. It recomputes the flag from
        /// NotaFiscalTipoEmissao: true only when that code equals the code for
        /// TipoEmissaoNotaEnum.NO. It writes the result back into _emitirNfse, and that field is
        /// what the insert and update parameters send.
        /// </summary>
        public bool EmitirNfse
        {
            get
            {
                _emitirNfse = false;

                if (_notaFiscalTipoEmissao.Equals(TipoEmissaoNotaListValue.GetCodigo(TipoEmissaoNotaEnum.NO)))
                {
                    _emitirNfse = true;
                }

                return _emitirNfse;
            }
            set
            {
                if (_emitirNfse != value)
                {
                    _emitirNfse = value;
                    this.PropertyHasChanged("EmitirNfse");
                }
            }
        }

        /// <summary>
        /// Same pattern as EmitirNfse. The value is true only when NotaFiscalTipoEmissao equals the
        /// code for TipoEmissaoNotaEnum.NP, and each read overwrites _consultarNfComum.
        /// </summary>
        public bool ConsultarNfComum
        {
            get
            {
                _consultarNfComum = false;

                if (_notaFiscalTipoEmissao.Equals(TipoEmissaoNotaListValue.GetCodigo(TipoEmissaoNotaEnum.NP)))
                {
                    _consultarNfComum = true;
                }

                return _consultarNfComum;
            }
            set
            {
                if (_consultarNfComum != value)
                {
                    _consultarNfComum = value;
                    this.PropertyHasChanged("ConsultarNfComum");
                }
            }
        }

        public Guid ContaRecebimentoPadrao
        {
            get
            {
                return _contaRecebimentoPadrao;
            }
            // Equal Guids leave the object untouched. A different value goes through
            // PropertyHasChanged, which marks the object dirty so DataPortal_Update will write it.
            set
            {
                if (!_contaRecebimentoPadrao.Equals(value))
                {
                    _contaRecebimentoPadrao = value;
                    this.PropertyHasChanged("ContaRecebimentoPadrao");
                }
            }
        }

        public Guid CentroCustoPadrao
        {
            get
            {
                return _centroCustoPadrao;
            }
            set
            {
                if (!_centroCustoPadrao.Equals(value))
                {
                    _centroCustoPadrao = value;
                    this.PropertyHasChanged("CentroCustoPadrao");
                }
            }
        }

        public Guid PlanoContaPadrao
        {
            get
            {
                return _planoContaPadrao;
            }
            set
            {
                if (!_planoContaPadrao.Equals(value))
                {
                    _planoContaPadrao = value;
                    this.PropertyHasChanged("PlanoContaPadrao");
                }
            }
        }

        public string NotaFiscalTipoEmissao
        {
            get
            {
                return _notaFiscalTipoEmissao;
            }
            // Null becomes empty and the value is trimmed before the comparison. For example, " NO
            // " stored over "NO" is treated as unchanged and does not mark the object dirty. This
            // value drives both EmitirNfse and ConsultarNfComum.
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                value = value.Trim();
                if (!_notaFiscalTipoEmissao.Equals(value))
                {
                    _notaFiscalTipoEmissao = value;
                    this.PropertyHasChanged("NotaFiscalTipoEmissao");
                }
            }
        }

        public bool UtilizaSistemaFinanceiro
        {
            get
            {
                return _utilizaSistemaFinanceiro;
            }
            set
            {
                if (_utilizaSistemaFinanceiro != value)
                {
                    _utilizaSistemaFinanceiro = value;
                    this.PropertyHasChanged("UtilizaSistemaFinanceiro");
                }
            }
        }

        public string DescricaoPadraoNfse
        {
            get
            {
                return _descricaoPadraoNfse;
            }
            // Normalised like NotaFiscalTipoEmissao: null becomes empty, then the value is
            // trimmed. The 2000-character limit from AddCommonRules applies to the trimmed text.
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                value = value.Trim();
                if (!_descricaoPadraoNfse.Equals(value))
                {
                    _descricaoPadraoNfse = value;
                    this.PropertyHasChanged("DescricaoPadraoNfse");
                }
            }
        }

        #region Métodos de Criteria

        /// <summary>
        /// Carries an Id for the data portal. Get passes the parameterless form, so its Id is
        /// Guid.Empty, and ExecuteFetch does not read it. Delete and DataPortal_DeleteSelf pass a
        /// real Id.
        /// </summary>
        [Serializable()]
        protected class Criteria
        {
            public Guid Id;

            public Criteria(Guid id)
            {
                this.Id = id;
            }

            public Criteria() { }
        } 
        #endregion

        #endregion

        #region Regras de Negócio, Validação e Autorização

        protected override object GetIdValue()
        {
            return _id;
        }

        private void AddCustomRules()
        {
        }

        private void AddCommonRules()
        {
            // Adds one rule only: DescricaoPadraoNfse may have at most 2000 characters. A longer
            // value leaves the object invalid, and TrySave then refuses to save it.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("DescricaoPadraoNfse", 2000));
        }

        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        /// <summary>
        /// Each Can method checks one role name against the current CSLA user.
        /// </summary>
        public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ParametrosFinanceiroGet");
        }

        public static bool CanAddObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ParametrosFinanceiroAdd");
        }

        public static bool CanUpdateObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ParametrosFinanceiroUpdate");
        }

        public static bool CanDeleteObject()
        {

            return Csla.ApplicationContext.User.IsInRole("ParametrosFinanceiroDelete");
        }

        #endregion

        #region Factory Methods

        #region Construtores


        /// <summary>
        /// Protected so that objects are built only through New, Get or GetChild, which run the
        /// data portal steps.
        /// </summary>
        protected ParametrosFinanceiro() { /* force use of factory methods */ }

        #endregion


        /* Factory Methods*/
        public static ParametrosFinanceiro New()
        {
            // Runs DataPortal_Create, which fills in the default description.
            return DataPortal.Create<ParametrosFinanceiro>();
        }
        public static ParametrosFinanceiro Get()
        {
            // Fetches the single settings row. Failures arrive wrapped in a DataPortalException,
            // which Instance inspects.
            return DataPortal.Fetch<ParametrosFinanceiro>(new Criteria());
        }
        public static void Delete(Guid id)
        {
            DataPortal.Delete(new Criteria(id));
        }
        #endregion

        #region Data Access

        /// <summary>
        /// RunLocal keeps creation on the calling side, with no database call. Only the description
        /// default is set; the Guids stay Empty and the emission type stays empty. ApplyEdit and
        /// CheckRules run after the assignment so the new object starts with its rules evaluated.
        /// </summary>
        [RunLocal()]
        protected override void DataPortal_Create()
        {
            _descricaoPadraoNfse = "01 Inspecao {OS.TipoServico} R${OS.ValorServico} OS: {OS.ServicoNumero} Placa: {OS.Placa}";
            base.ApplyEdit();
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Wraps a failure to open the connection in DatabaseConnectionException. The connection
        /// stays open for ExecuteFetch and is disposed when the using block ends.
        /// </summary>
        private void DataPortal_Fetch(Criteria criteria)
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

                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                // The procedure gets no parameters, so it is expected to return the one settings
                // row.
                cm.CommandText = "ParametrosFinanceiro_Get";

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // When ReadData finds no row, the fields keep their initial values and only
                    // the rules are checked.
                    if (!ReadData(dr))
                    {
                        ValidationRules.CheckRules();
                        return;
                    }

                    FetchObject(dr);
                    FetchChildren(dr);
                }
            }
        }

        /// <summary>
        /// Assigns the fields directly and bypasses the setters, so loaded strings are not trimmed
        /// and the object is not marked dirty. Any reader error, such as a missing column, becomes
        /// a DataReaderException. Rules are checked only after all fields are loaded.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _emitirNfse = dr.GetBoolean("EmitirNfse");
                _consultarNfComum = dr.GetBoolean("ConsultarNfComum");
                _contaRecebimentoPadrao = dr.GetGuid("ContaRecebimentoPadrao");
                _centroCustoPadrao = dr.GetGuid("CentroCustoPadrao");
                _planoContaPadrao = dr.GetGuid("PlanoContaPadrao");
                _notaFiscalTipoEmissao = dr.GetString("NotaFiscalTipoEmissao");
                _utilizaSistemaFinanceiro = dr.GetBoolean("UtilizaSistemaFinanceiro");
                _descricaoPadraoNfse = dr.GetString("DescricaoPadraoNfse");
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
        /// Opens its own connection, then inserts the row. UpdateChildren runs next and has no
        /// body.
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
                    throw new DatabaseConnectionException(cn, ex);
                }

                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        /// <summary>
        /// Procedure errors are not swallowed. CheckDataBaseRules rethrows each one, either as is
        /// or as a DatabaseValidationException.
        /// </summary>
        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "ParametrosFinanceiro_Add";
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
            // These are the stored fields, not the property getters. _emitirNfse and
            // _consultarNfComum hold whatever was last stored in them, whether by a getter read, a
            // setter or the fetch.
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@EmitirNfse", _emitirNfse);
            cm.Parameters.AddWithValue("@ConsultarNfComum", _consultarNfComum);
            cm.Parameters.AddWithValue("@ContaRecebimentoPadrao", _contaRecebimentoPadrao);
            cm.Parameters.AddWithValue("@CentroCustoPadrao", _centroCustoPadrao);
            cm.Parameters.AddWithValue("@PlanoContaPadrao", _planoContaPadrao);
            cm.Parameters.AddWithValue("@NotaFiscalTipoEmissao", _notaFiscalTipoEmissao);
            cm.Parameters.AddWithValue("@UtilizaSistemaFinanceiro", _utilizaSistemaFinanceiro);
            cm.Parameters.AddWithValue("@DescricaoPadraoNfse", _descricaoPadraoNfse);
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

                // Skips the update procedure when nothing is dirty, so saving an unchanged object
                // sends no UPDATE.
                if (base.IsDirty)
                {
                    ExecuteUpdate(cn);
                }
                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "ParametrosFinanceiro_Update";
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
            cm.Parameters.AddWithValue("@EmitirNfse", _emitirNfse);
            cm.Parameters.AddWithValue("@ConsultarNfComum", _consultarNfComum);
            cm.Parameters.AddWithValue("@ContaRecebimentoPadrao", _contaRecebimentoPadrao);
            cm.Parameters.AddWithValue("@CentroCustoPadrao", _centroCustoPadrao);
            cm.Parameters.AddWithValue("@PlanoContaPadrao", _planoContaPadrao);
            cm.Parameters.AddWithValue("@NotaFiscalTipoEmissao", _notaFiscalTipoEmissao);
            cm.Parameters.AddWithValue("@UtilizaSistemaFinanceiro", _utilizaSistemaFinanceiro);
            cm.Parameters.AddWithValue("@DescricaoPadraoNfse", _descricaoPadraoNfse);
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }

        /// <summary>
        /// Deletes by this object's own Id through the same path as the static Delete.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new ParametrosFinanceiro.Criteria(_id));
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

        /// <summary>
        /// Uses criteria.Id rather than _id, so it serves both the static Delete and DeleteSelf.
        /// </summary>
        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "ParametrosFinanceiro_Delete";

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
        /// Create new child ParametrosFinanceiro from data reader.
        /// </summary>
        internal static ParametrosFinanceiro GetChild(SafeDataReader dr)
        {
            // Built with the protected constructor instead of the data portal, so
            // DataPortal_Create does not run and the description default is not applied. MarkOld
            // marks the object as existing, so a later save updates rather than inserts.
            ParametrosFinanceiro child = new ParametrosFinanceiro();
            child.FetchObject(dr);
            child.MarkOld();

            return child;
        }

        /// <summary>
        /// Called when this is a child object and should be deleted due
        /// to a parent object update.
        /// </summary>
        internal void DeleteChild(SqlConnection cn)
        {
            // Returns without a database call when the object is clean or was never stored.
            // Otherwise it deletes by _id, then calls MarkNew so a later save would insert it
            // again.
            if (!IsDirty)
            {
                return;
            }

            if (IsNew)
            {
                return;
            }

            ExecuteDelete(cn, new ParametrosFinanceiro.Criteria(_id));
            MarkNew();
        }

        /// <summary>
        /// Only delegates to the base Save. As with CSLA saves in general, use the returned object
        /// rather than the original, as TrySave does.
        /// </summary>
        public override ParametrosFinanceiro Save()
        {
            return base.Save();
        }

        private void CheckDataBaseRules(SqlException ex)
        {
            // 50000 is the number SQL Server gives to errors raised with a message text instead of
            // a message id. These become DatabaseValidationException with the procedure's message.
            // Every other SqlException is rethrown.
            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(ex.Message);
            }
            throw ex;
        }
        #endregion

        #region Auxiliar Methods

        /// <summary>
        /// Shortcut that asks TryGet to treat an empty fetch as "not found".
        /// </summary>
        public static Mensagem TryGet(out ParametrosFinanceiro businessObject)
        {
            return TryGet(out businessObject, true);
        }

        /// <summary>
        /// Returns an empty Mensagem on success. Fetch exceptions are turned into a message by
        /// ExceptionHandlerBlock, and businessObject stays null. When verificarHasData is true and
        /// the fetch found no data, the object is still handed out, but the message carries
        /// RegistroNaoEncontrado with the type name.
        /// </summary>
        public static Mensagem TryGet(out ParametrosFinanceiro businessObject, bool verificarHasData)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                return mensagem;
            }

            // Não é válido pois não encontrou o objeto
            if (verificarHasData && (!businessObject.HasData))
            {
                mensagem = new Mensagem(string.Format(MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                return mensagem;
            }

            return mensagem;
        }

        /// <summary>
        /// If New throws, businessObject stays null and the message from CatchNewBlock is returned.
        /// </summary>
        public static Mensagem TryNew(out ParametrosFinanceiro businessObject)
        {
            Mensagem mensagem = new Mensagem();

            businessObject = null;

            try
            {
                businessObject = New();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// Deletes by id through the data portal. Errors are turned into the returned message
        /// instead of being thrown.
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

        /// <summary>
        /// Returns an error message at the first failed step. A null argument gives an
        /// ArgumentoNulo message with the stack trace. An invalid object gives its broken rules and
        /// is not saved. An exception during save is turned into a message by CatchSaveBlock.
        /// </summary>
        public static Mensagem TrySave(ref ParametrosFinanceiro businessObject)
        {
            Mensagem mensagem = new Mensagem();

            try
            {
                if (businessObject == null)
                {
                    throw new ArgumentNullException("businessObject");
                }
            }
            catch (Exception ex)
            {
                mensagem = new Mensagem(string.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return mensagem;
            }

            try
            {
                if (!businessObject.IsValid)
                {
                    mensagem = new Mensagem(string.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return mensagem;
                }

                // ApplyEdit commits any pending edit level before saving. The ref parameter then
                // receives the object returned by Save. If Save throws, the caller keeps the old
                // reference.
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
    #endregion
}
