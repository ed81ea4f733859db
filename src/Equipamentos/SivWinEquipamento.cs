/*
 * Defines an editable CSLA-style business object for one equipment record: service id,
 * manufacturer and type ids, a month/year manufacture date, an inspection count and an
 * interchangeable-body flag. The date and the count each have a typed property and a text property
 * bound to the same field pair, and the setters keep the two in step for the validation rules.
 * Static factories go through DataPortal, which calls the DataPortal_* methods. Those methods run
 * stored procedures on ExistingConnection when it is set, or else on a connection they open and
 * dispose. SQL errors are translated by CheckDataBaseRules, and the Try* wrappers turn exceptions
 * into Mensagem results.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using PrincipalLibrary;
using Otimiza;
using System.ComponentModel;
using OtimizaCsla;
using OtimizaCsla.Core;
using PrincipalLibrary.Atributos;
using PrincipalLibrary.Historicos;
using CoreLibrary;

namespace SIV.Library.Equipamentos
{
    [Serializable]
    public class SivWinEquipamento : HistoricoBusinessBase<SivWinEquipamento>
    {
        /// <summary>
        /// When set, insert, update and delete run on this connection and return without opening,
        /// closing or disposing it, so the caller owns its lifetime; fetch ignores it and always
        /// opens its own connection.
        /// </summary>
        private OtmSqlConnection _existingConnection;
        public OtmSqlConnection ExistingConnection
        {
            get {return _existingConnection; }
            set { _existingConnection = value; }
        }

        private int _servicoId = 0;
        private int _quantidadeInspecao = 0;
        private bool _carroceriaIntercambiavel = false;

        #region Business Methods

        /// <summary>
        /// Read-only key: a fresh Guid is assigned when the object is constructed, and FetchObject
        /// replaces it with the stored value.
        /// </summary>
        [DataObjectField(true, false)]
        [NotNotifyPropertyChange]
        public Guid Id
        {
            get { return _id; }
        }

        [DisplayName("Servico")]
        public int ServicoId
        {
            get { return _servicoId; }
            set 
            {
                // Notification is raised only when the value really differs, so assigning the
                // current value leaves IsDirty and the broken rules untouched.
                if (!_servicoId.Equals(value))
                {
                    _servicoId = value;
                    PropertyHasChanged("ServicoId");
                }
            }
        } 

        public Guid FabricanteId
        {
            get { return _fabricanteId; }
            set 
            {
                if (!_fabricanteId.Equals(value))
                {
                    _fabricanteId = value;
                    PropertyHasChanged("FabricanteId");
                }
            }
        } 

        public Guid EquipamentoTipoId
        {
            get { return _equipamentoTipoId; }
            set 
            {
                if (!_equipamentoTipoId.Equals(value))
                {
                    _equipamentoTipoId = value;
                    PropertyHasChanged("EquipamentoTipoId");
                }
            }
        } 

        public DateTime DataFabricacao
        {
            // Only the date part is exposed; the day is kept, but the text form and the rule work
            // at month/year level.
            get { return _dataFabricacao.Date; }
            set 
            {
                // The comparison is against the date part, so an incoming value that carries a
                // time of day always counts as a change; both notifications fire because
                // DataFabricacaoString is formatted from the same SmartDate.
                if (!_dataFabricacao.Date.Equals(value))
                {
                    _dataFabricacao = new SmartDate(value);
                    PropertyHasChanged("DataFabricacao");
                    PropertyHasChanged("DataFabricacaoString");
                }
            }
        }
        [NotNotifyPropertyChange]
        public String DataFabricacaoString
        {
            // Formats as two-digit month and four-digit year; for day 1 of month 3 of year Y it
            // yields "03/Y", and the day is dropped.
            get { return _dataFabricacao.ToString("MM/yyyy"); }
            set
            {
                // Null, or text made only of slashes and spaces such as " / ", is normalised to
                // empty, which TryParse rejects, so it falls into the invalid branch below.
                if (value == null)
                {
                    value = String.Empty;
                }
                else if(String.IsNullOrEmpty(value.Replace("/","").Trim()))
                {
                    value = String.Empty;
                }

                DateTime data;
                // Parsing follows the current culture, so whether a text like "03/Y" is accepted
                // depends on the thread's culture settings.
                bool isDataFormatada = DateTime.TryParse(value, out data);

                // Unparseable text is kept verbatim in _dataFabricacaoString while the date is
                // reset to MinValue. DataFabricacaoRule then sees MinValue, leaves the text alone
                // and reports it: empty text gives the required message, and any other text gives
                // the invalid message.
                if (!isDataFormatada)
                {
                    _dataFabricacaoString = value;
                    _dataFabricacao = new SmartDate(DateTime.MinValue);
                    PropertyHasChanged("DataFabricacao");
                    PropertyHasChanged("DataFabricacaoString");
                    return;
                }
               
                if (!_dataFabricacao.Equals(value))
                {
                    _dataFabricacaoString = value;
                    // Assigning SmartDate.Text re-parses the string into the stored date, so both
                    // fields now describe the same month.
                    _dataFabricacao.Text = value;
                    PropertyHasChanged("DataFabricacao");
                    PropertyHasChanged("DataFabricacaoString");
                }
            }
        }

        public int QuantidadeInspecao
        {
            get { return _quantidadeInspecao; }
            set
            {
                if (!_quantidadeInspecao.Equals(value))
                {
                    _quantidadeInspecao = value;
                    // The text mirror is rebuilt here so a bound text box shows the new number;
                    // the dependency registered in AddCommonRules re-runs the StringRequired rule
                    // on the text property.
                    _quantidadeInspecaoString = _quantidadeInspecao.ToString();
                    PropertyHasChanged("QuantidadeInspecao");
                }
            }
        }

        [NotNotifyPropertyChange]
        public String QuantidadeInspecaoString
        {
            get { return _quantidadeInspecaoString; }
            set
            {
                // Comparing the raw text means "07" and "7" count as different values even though
                // both give a count of 7.
                if (!_quantidadeInspecaoString.Equals(value))
                {
                    _quantidadeInspecaoString = value;

                    // Empty text maps to a count of 0. Other text goes through Convert.ToInt32,
                    // which throws for non-numeric input; because the string field is assigned
                    // first, the text keeps the new value while the count keeps the old one.
                    if (!String.IsNullOrEmpty(_quantidadeInspecaoString))
                    {
                        _quantidadeInspecao = Convert.ToInt32(_quantidadeInspecaoString);
                    }
                    else
                    {
                        _quantidadeInspecao = 0;
                    }

                    // Both names are notified so controls bound to either form refresh and the
                    // rules for both properties are re-checked.
                    PropertyHasChanged("QuantidadeInspecaoString");
                    PropertyHasChanged("QuantidadeInspecao");
                }
            }
        }

        public bool CarroceriaIntercambiavel
        {
            get { return _carroceriaIntercambiavel; }
            set 
            {
                if (!_carroceriaIntercambiavel.Equals(value))
                {
                    _carroceriaIntercambiavel = value;
                    PropertyHasChanged("CarroceriaIntercambiavel");
                }
            }
        } 

        /// <summary>
        /// CSLA uses this value as the object's identity when comparing and hashing business
        /// objects.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }
        #endregion

        #region Validation Rules

        private void AddCustomRules()
        {
        }

        /// <summary>
        /// The requirement is checked on the text form, so an empty box fails even though its
        /// numeric value reads as 0. Both Guid rules fail for Guid.Empty, the initial value of the
        /// two ids, so a new object stays invalid until both are chosen.
        /// </summary>
        private void AddCommonRules()
        {
            ValidationRules.AddRule(CommonRules.StringRequired,
                "QuantidadeInspecaoString", "O campo 'Quantidade de Inspeções' é obrigatório");

            ValidationRules.AddDependantProperty("QuantidadeInspecao",
                "QuantidadeInspecaoString", true);

            ValidationRules.AddRule(CommonRules.GuidRequired,
                "FabricanteId", "O campo 'Fabricante' é obrigatório");

            ValidationRules.AddRule(CommonRules.GuidRequired,
                "EquipamentoTipoId", "O campo 'Tipo de Equipamento' é obrigatório");
        }

        /// <summary>
        /// Registered as an instance rule because it reads this object's private fields directly
        /// rather than going through the target argument.
        /// </summary>
        protected override void AddInstanceBusinessRules()
        {
            ValidationRules.AddInstanceRule(DataFabricacaoRule, "DataFabricacaoString");
        }

        /// <summary>
        /// If a real date is set, the text is rebuilt from it (for example month 7 gives "07/Y")
        /// and the range check decides. If the date is MinValue, the stored raw text decides
        /// between the required message and the invalid message. A date before year 1900 or after
        /// the current moment fails.
        /// </summary>
        private bool DataFabricacaoRule(object target, RuleArgs e)
        {
            // DataFabricacao's setter does not touch _dataFabricacaoString, so the text is rebuilt
            // here to keep the message in line with the typed value.
            if (_dataFabricacao.Date != DateTime.MinValue)
            {
                _dataFabricacaoString = _dataFabricacao.ToString("MM/yyyy");
            }

            if (String.IsNullOrEmpty(_dataFabricacaoString))
            {
                e.Description = String.Format("O campo 'Data de Fabricação' é obrigatório");
                return false;
            }

            DateTime data;

            if (!DateTime.TryParse(_dataFabricacaoString, out data))
            {
                e.Description = String.Format("O campo 'Data de Fabricação' está inválido");
                return false;
            }

            // The comparison with InternalDateTime.Now accepts any date up to the present moment,
            // including day 1 of the current month.
            if (_dataFabricacao.Date.Year < 1900 ||
                _dataFabricacao.Date.Month > 12 ||
                _dataFabricacao > InternalDateTime.Now)
            {
                e.Description = String.Format("O campo 'Data de Fabricação' está inválido");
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
        /// <summary>
        /// Each check returns true only when the current principal holds the named role.
        /// </summary>
        public static bool CanGetObject()
        {
            return ApplicationContext.User.IsInRole("SivWin_EquipamentoGet");
        }

        public static bool CanAddObject()
        {
            return ApplicationContext.User.IsInRole("SivWin_EquipamentoAdd");
        }

        public static bool CanUpdateObject()
        {
            return ApplicationContext.User.IsInRole("SivWin_EquipamentoUpdate");
        }

        public static bool CanDeleteObject()
        {
            return ApplicationContext.User.IsInRole("SivWin_EquipamentoDelete");
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Replaced by the connection string actually used after a successful fetch or insert, and
        /// by the value passed to the internal reader-based Get.
        /// </summary>
        private String _databaseConnection = Database.MELMELINConnection;

        private Guid _id = Guid.NewGuid();
        private Guid _fabricanteId = Guid.Empty;
        private Guid _equipamentoTipoId = Guid.Empty;
        /// <summary>
        /// Starts empty, so a new object's date text is empty and DataFabricacaoRule reports the
        /// date as required until one is given.
        /// </summary>
        private SmartDate _dataFabricacao = new SmartDate((string)null);
        private String _dataFabricacaoString = string.Empty;
        private String _quantidadeInspecaoString = String.Empty;
        /// <summary>
        /// These audit timestamps are filled only by FetchObject and are not sent in the insert or
        /// update parameters.
        /// </summary>
        private SmartDate _incluidoDataHora = new SmartDate(true);
        private SmartDate _ultimaAlteracaoDataHora = new SmartDate(true);

        /// <summary>
        /// The protected constructor forces callers to create instances through the factories and
        /// DataPortal.
        /// </summary>
        protected SivWinEquipamento() { }

        /// <summary>
        /// DataPortal.Create calls DataPortal_Create, which is marked RunLocal and so runs in the
        /// caller's process.
        /// </summary>
        public static SivWinEquipamento New()
        {
            return DataPortal.Create<SivWinEquipamento>();
        }

        /// <summary>
        /// DataPortal picks DataPortal_Fetch by the Criteria type; a missing record can still
        /// return an object, and TryGet detects that through HasData.
        /// </summary>
        public static SivWinEquipamento Get(Guid id)
        {
            return DataPortal.Fetch<SivWinEquipamento>(new Criteria(id));
        }

        public static void Delete(Guid id)
        {
            DataPortal.Delete(new Criteria(id));
        }

        /// <summary>
        /// Loads from a reader row positioned by the caller. MarkOld makes the next save an update
        /// rather than an insert, and StoreFields then records the loaded values as the baseline.
        /// </summary>
        internal static SivWinEquipamento Get(String databaseConnection, SafeDataReader dr)
        {
            SivWinEquipamento obj = new SivWinEquipamento();
            obj._databaseConnection = databaseConnection;
            obj.FetchObject(dr);
            obj.FetchChildren(dr);
            obj.MarkOld();
            ((INoticeable)obj).StoreFields();

            return obj;
        }

        /// <summary>
        /// Deletes on the caller's connection and skips objects that are unchanged or never saved.
        /// MarkNew afterwards means a later save would insert the record again.
        /// </summary>
        internal void Delete(OtmSqlConnection cn)
        {
            if (!this.IsDirty) return;

            if (this.IsNew) return;

            ExecuteDelete(cn, new Criteria(_id));

            ((INoticeable)this).NotifyDeleted();
            ((INoticeable)this).StoreFields();
            this.MarkNew();
        }

        [RunLocal]
        protected override void DataPortal_Create()
        {
            // Running the rules on the defaults gives a new object its initial broken rules: empty
            // ids, empty quantity and empty date.
            base.ValidationRules.CheckRules();
        }

        private void DataPortal_Fetch(Criteria criteria)
        {
            using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // Open failures are wrapped together with the underlying SqlConnection so the
                    // caller sees which connection failed.
                    throw new DatabaseConnectionException(cn.SqlConnection, ex);
                }

                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(OtmSqlConnection cn, Criteria criteria)
        {
            using (OtmSqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SivWin_Equipamentos_Get";

                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // When ReadData returns false, the object keeps its constructor defaults,
                    // including the fresh Guid, and only the rules are re-run.
                    _databaseConnection = cn.ConnectionString;

                    if (!ReadData(dr))
                    {
                        base.ValidationRules.CheckRules();
                        return;
                    }

                    FetchObject(dr);
                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _servicoId = dr.GetInt32("ServicoId");
                _fabricanteId = dr.GetGuid("FabricanteId");
                _equipamentoTipoId = dr.GetGuid("EquipamentoTipoId");
                // Passing the current EmptyIsMin keeps the field's empty-value convention after it
                // is reloaded from the reader.
                _dataFabricacao = dr.GetSmartDate("DataFabricacao", _dataFabricacao.EmptyIsMin, DateTimeKind.Local);
                _quantidadeInspecao = dr.GetInt32("QuantidadeInspecao");
                // The text mirror is rebuilt from the stored count so both forms agree right after
                // loading.
                _quantidadeInspecaoString = _quantidadeInspecao.ToString();
                _carroceriaIntercambiavel = dr.GetBoolean("CarroceriaIntercambiavel");
                _incluidoDataHora = dr.GetSmartDate("IncluidoDataHora", _incluidoDataHora.EmptyIsMin, DateTimeKind.Local);
                _ultimaAlteracaoDataHora = dr.GetSmartDate("UltimaAlteracaoDataHora", _ultimaAlteracaoDataHora.EmptyIsMin, DateTimeKind.Local);
            }
            catch (Exception ex)
            {
                // Any read failure, such as a missing column or a type mismatch, surfaces as a
                // DataReaderException wrapping the cause.
                throw new DataReaderException(ex);
            }

            // Rules are checked after loading, so stored rows that break current rules show as
            // invalid immediately.
            base.ValidationRules.CheckRules();
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        protected override void DataPortal_Insert()
        {
            // With a shared connection the insert runs on it and returns without opening or
            // disposing anything.
            if (_existingConnection != null)
            {
                ExecuteInsert(_existingConnection);
                UpdateChildren(_existingConnection);
                return;
            }

            using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection))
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

        private void ExecuteInsert(OtmSqlConnection cn)
        {
            using (OtmSqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SivWin_Equipamentos_Add";

                AddInsertParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                    // The connection string is recorded only after the insert succeeds.
                    _databaseConnection = cn.ConnectionString;
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules throws on every path, so a failed insert always ends in
                    // an exception.
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void AddInsertParameters(OtmSqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@ServicoId", _servicoId);
            cm.Parameters.AddWithValue("@FabricanteId", _fabricanteId);
            cm.Parameters.AddWithValue("@EquipamentoTipoId", _equipamentoTipoId);
            cm.Parameters.AddWithValue("@DataFabricacao", _dataFabricacao.DBValue);
            cm.Parameters.AddWithValue("@QuantidadeInspecao", _quantidadeInspecao);
            cm.Parameters.AddWithValue("@CarroceriaIntercambiavel", _carroceriaIntercambiavel);
        }

        protected override void DataPortal_Update()
        {
            if (_existingConnection != null)
            {
                // An unchanged object skips the UPDATE statement, but the child update still runs
                // in both branches.
                if (this.IsDirty)
                {
                    ExecuteUpdate(_existingConnection);
                }
                UpdateChildren(_existingConnection);
                return;
            }

            using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn.SqlConnection, ex);
                }

                if (this.IsDirty)
                {
                    ExecuteUpdate(cn);
                }
                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(OtmSqlConnection cn)
        {
            using (OtmSqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SivWin_Equipamentos_Update";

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
            cm.Parameters.AddWithValue("@ServicoId", _servicoId);
            cm.Parameters.AddWithValue("@FabricanteId", _fabricanteId);
            cm.Parameters.AddWithValue("@EquipamentoTipoId", _equipamentoTipoId);
            cm.Parameters.AddWithValue("@DataFabricacao", _dataFabricacao.DBValue);
            cm.Parameters.AddWithValue("@QuantidadeInspecao", _quantidadeInspecao);
            cm.Parameters.AddWithValue("@CarroceriaIntercambiavel", _carroceriaIntercambiavel);
        }

        private void UpdateChildren(OtmSqlConnection cn)
        {
        }

        protected override void DataPortal_DeleteSelf()
        {
            // Deleting through the object itself takes the same path as the static Delete, using
            // this object's Id.
            DataPortal_Delete(new Criteria(_id));
        }

        private void DataPortal_Delete(Criteria criteria)
        {
            if (_existingConnection != null)
            {
                ExecuteDelete(_existingConnection, criteria);
                return;
            }

            using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection))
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

        private void ExecuteDelete(OtmSqlConnection cn, Criteria criteria)
        {
            using (OtmSqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SivWin_Equipamentos_Delete";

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

        #region Data Access Methods

        /// <summary>
        /// Returns the object produced by the data portal, which may be a different instance, so
        /// callers must keep the returned reference; TrySave takes its argument by ref for this
        /// reason.
        /// </summary>
        public override SivWinEquipamento Save()
        {
            return base.Save();
        }
        #endregion

        #region Serialization

        /// <summary>
        /// Serializable so it can travel through DataPortal to wherever the fetch or delete runs.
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

        #region "Exception DB Treatment"

        /// <summary>
        /// Errors whose message names the primary-key constraint or the service index become
        /// duplicate messages showing the Id or the ServicoId. Error number 50000 passes its
        /// message through unchanged, and any other error is rethrown.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            if (ex.Message.Contains("PK_Sivwin_Equipamentos"))
            {
                throw new DatabaseValidationException(string.Format("A chave primária '{0}' já existe no sistema.", _id.ToString()));
            }

            if (ex.Message.Contains("IX_EquipamentosServicos"))
            {
                throw new DatabaseValidationException(string.Format("O <...> '{0}' já existe no sistema.", _servicoId.ToString()));
            }
            
            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(ex.Message);
            }

            throw ex;
        }
        #endregion

        #region "Metodos"
        /// <summary>
        /// Exceptions become a Mensagem through CatchGetBlock, with the out value left null. With
        /// verificarHasData set, an object without data yields a not-found message but is still
        /// handed back through the out parameter.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGet(Guid id, out SivWinEquipamento businessObject, bool verificarHasData)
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
            if (verificarHasData && !businessObject.HasData)
            {
                mensagem = new OtimizaCoreSF.Mensagem(String.Format(OtimizaCoreSF.MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                return mensagem;
            }
            return mensagem;
        }

        public static OtimizaCoreSF.Mensagem TryGet(Guid id, out SivWinEquipamento businessObject)
        {
            return TryGet(id, out businessObject, true);
        }

        /// <summary>
        /// On failure the out value stays null and the message comes from CatchNewBlock.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryNew(out SivWinEquipamento businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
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
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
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

        public static OtimizaCoreSF.Mensagem TrySave(ref SivWinEquipamento businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            try
            {
                if (businessObject == null)
                {
                    throw new ArgumentNullException("businessObject");
                }
            }
            catch (Exception ex)
            {
                // The message carries the stack trace of the ArgumentNullException thrown just
                // above.
                mensagem = new OtimizaCoreSF.Mensagem(String.Format(OtimizaCoreSF.MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return mensagem;
            }
            try
            {
                if (!businessObject.IsValid)
                {
                    // An invalid object is not saved; the message lists its broken rules.
                    mensagem = new OtimizaCoreSF.Mensagem(String.Format(OtimizaCoreSF.MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return mensagem;
                }
                // ApplyEdit commits any open BeginEdit so Save is not refused for an object still
                // under edit; the ref parameter is replaced only if Save succeeds.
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
        
        /// <summary>
        /// Sets DataFabricacao to day 1 of the current month, shifting the year. For current year
        /// Y: an interchangeable body gives Y-5; a count of 12 gives Y-12; a count of 120 is capped
        /// at 95 and gives Y-95; a count of 0 or less gives Y. The flag comes from the parameter,
        /// not from CarroceriaIntercambiavel.
        /// </summary>
        public void CalcularDataConstrucaoEquipamento(bool carrocariaIntercambiavel)
        {
            int mes, anoAtual, anoConstrucao, dia = 1;

            mes = Otimiza.InternalDateTime.Now.Date.Month;
            anoAtual = Otimiza.InternalDateTime.Now.Date.Year;
            anoConstrucao = 0;

            if (carrocariaIntercambiavel)
            {
                anoConstrucao = (anoAtual - 5);
            }
            else
            {
                //caso não seja preenchida a quantidade de inspeções, usa o ano e o mês atuais
                if (_quantidadeInspecao <= 0)
                {
                    DataFabricacao = new DateTime(anoAtual, mes, dia);
                    return;
                }

                // caso o numero de inspecao seja > o limite permitido
                if (_quantidadeInspecao > 95)
                {
                    // The cap writes the field directly, so QuantidadeInspecaoString keeps its
                    // earlier text and no notification is raised for the count.
                    _quantidadeInspecao = 95;
                }

                anoConstrucao = (anoAtual - _quantidadeInspecao);
            }

            // Assigning through the property raises both date notifications, so the rules re-check
            // the computed date.
            DataFabricacao = new DateTime(anoConstrucao, mes, dia);            
        }

    }
}
