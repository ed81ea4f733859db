/*
 * Holds one camera monitoring run as an editable CSLA business object, keyed by a Guid: its start
 * and end times, the machine name, two version strings and the time spent as text. The static
 * factories and the Try wrappers go through the CSLA DataPortal, which calls back into the
 * DataPortal_ methods here. Each of those methods opens its own SqlConnection and runs one stored
 * procedure. Property setters normalize input and call PropertyHasChanged, so validation rules run
 * again and the object becomes dirty. CSLA's Save then chooses insert, update or delete from
 * IsNew, IsDirty and IsDeleted, and the Try methods report failures as a Mensagem instead of
 * throwing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using Csla;
using Csla.Data;
using Csla.Validation;
using OtimizaCsla;
using OtimizaCoreSF;
using Otimiza;

namespace SIV.Library.MonitorarEspacoCameras.RegistroMonitoramentoCameras
{
    /// <summary>
    /// Objeto de fato que representa o registro de monitoramento das câmeras.
    /// </summary>
    [Serializable]
    public class RegistroMonitoramentoCamera : BusinessBase<RegistroMonitoramentoCamera>
    {
        #region [ Properties ]
        #region [ Variáveis ]
        /// <summary>
        /// Identificador do registro.
        /// </summary>
        private System.Guid _id = System.Guid.NewGuid();
        /// <summary>
        /// A new object gets a fresh Guid when it is constructed, so it has its key before the
        /// insert; DataPortal_Fetch and GetChild overwrite it with the stored value.
        /// DataObjectField marks it as the primary key for data binding, and it has no setter.
        /// </summary>
        [DataObjectField(true, false)]
        public System.Guid Id
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// Data e hora da inicialização do processo de monitoramento.
        /// </summary>
        private SmartDate _dataHoraInicio = new SmartDate(InternalDateTime.Now);
        /// <summary>
        /// The start time defaults to InternalDateTime.Now when the object is built. The setter
        /// replaces the whole SmartDate and raises the DateTime property name. The dependency
        /// declared in AddCommonRules then checks the required rule on DataHoraInicioString again.
        /// </summary>
        public System.DateTime DataHoraInicio
        {
            get { return _dataHoraInicio.Date; }
            set
            {
                if (!_dataHoraInicio.Date.Equals(value))
                {
                    _dataHoraInicio = new SmartDate(value);
                    PropertyHasChanged("DataHoraInicio");
                }
            }
        }
        /// <summary>
        /// Text form of the same SmartDate, used for binding and for the required rule. A null
        /// assignment is treated as an empty string. Setting Text changes the stored field in
        /// place, because SmartDate is a struct held directly in this field.
        /// </summary>
        public string DataHoraInicioString
        {
            get { return _dataHoraInicio.Text; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_dataHoraInicio.Equals(value))
                {
                    _dataHoraInicio.Text = value;
                    PropertyHasChanged("DataHoraInicioString");
                }
            }
        }

        ///<summary>
        ///Data e hora da finalização do processo de monitoramento.
        ///</summary>
        private SmartDate _dataHoraFinalizacao = new SmartDate(true);
        /// <summary>
        /// Starts as an empty SmartDate, so a run that has not finished has no end time. No rule
        /// requires it, so it may stay empty when saved.
        /// </summary>
        public System.DateTime DataHoraFinalizacao
        {
            get { return _dataHoraFinalizacao.Date; }
            set
            {
                if (!_dataHoraFinalizacao.Date.Equals(value))
                {
                    _dataHoraFinalizacao = new SmartDate(value);
                    PropertyHasChanged("DataHoraFinalizacao");
                }
            }
        }
        public string DataHoraFinalizacaoString
        {
            get { return _dataHoraFinalizacao.Text; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_dataHoraFinalizacao.Equals(value))
                {
                    _dataHoraFinalizacao.Text = value;
                    PropertyHasChanged("DataHoraFinalizacaoString");
                }
            }
        }

        ///<summary>
        ///Nome da máquina na qual foi executado o monitoramento das câmeras.
        ///</summary>
        private string _nomeMaquinaExecucao = string.Empty;
        /// <summary>
        /// This setter and the string setters below turn null into an empty string and trim before
        /// comparing. For example, " PC01 " is stored as "PC01", and a later " PC01" counts as no
        /// change and raises no event. The required rule and the 50-character rule check the
        /// trimmed value.
        /// </summary>
        public string NomeMaquinaExecucao
        {
            get
            {
                return _nomeMaquinaExecucao;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_nomeMaquinaExecucao.Equals(value))
                {
                    _nomeMaquinaExecucao = value;
                    PropertyHasChanged("NomeMaquinaExecucao");
                }
            }
        }
        
        ///<summary>
        ///Versão da máquina principal (SIVWIN) durante a execução do monitoramento dos espaços.
        ///</summary>
        private string _versaoAplicacaoExecucao = string.Empty;
        /// <summary>
        /// Follows the same null and trim handling; it is required and limited to 20 characters
        /// after trimming.
        /// </summary>
        public string VersaoAplicacaoExecucao
        {
            get
            {
                return _versaoAplicacaoExecucao;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_versaoAplicacaoExecucao.Equals(value))
                {
                    _versaoAplicacaoExecucao = value;
                    PropertyHasChanged("VersaoAplicacaoExecucao");
                }
            }
        }

        ///<summary>
        ///Versão da máquina remota que realizou a captura dos espaços da câmera.
        ///</summary>
        private string _versaoModuloMELMELINExecucao = string.Empty;
        public string VersaoModuloMELMELINExecucao
        {
            get
            {
                return _versaoModuloMELMELINExecucao;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_versaoModuloMELMELINExecucao.Equals(value))
                {
                    _versaoModuloMELMELINExecucao = value;
                    PropertyHasChanged("VersaoModuloMELMELINExecucao");
                }
            }
        }

        ///<summary>
        ///Tempo de gasto para o processo de verificação e captura das imagens.
        ///</summary>
        private string _tempoGastoVerificacao = string.Empty;
        /// <summary>
        /// Elapsed time is kept as free text, not as a TimeSpan. It has no validation rule, so an
        /// empty value is saved as an empty string.
        /// </summary>
        public string TempoGastoVerificacao
        {
            get
            {
                return _tempoGastoVerificacao;
            }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();

                if (!_tempoGastoVerificacao.Equals(value))
                {
                    _tempoGastoVerificacao = value;
                    PropertyHasChanged("TempoGastoVerificacao");
                }
            }
        }

        #endregion

        #endregion

        #region [ Overrides ]

        /// <summary>
        /// CSLA uses this value for object identity, so two instances with the same Id are treated
        /// as the same object.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region [ Business ]

        /// <summary>
        /// Empty hook called after the common rules; rules added here run alongside them.
        /// </summary>
        private void AddCustomRules()
        {
            
        }

        private void AddCommonRules()
        {
            // The required rule is on the string form because a DateTime always holds a value,
            // while the text of an empty SmartDate is empty.
            ValidationRules.AddRule(CommonRules.StringRequired, "DataHoraInicioString");
            // The last argument makes the link two-way, so a change to either date property checks
            // the rules of the other again.
            ValidationRules.AddDependantProperty("DataHoraInicio", "DataHoraInicioString", true);
            ValidationRules.AddRule(CommonRules.StringRequired, "NomeMaquinaExecucao");
            // Length limits are 50 characters for the machine name and 20 for each version string.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NomeMaquinaExecucao", 50));
            ValidationRules.AddRule(CommonRules.StringRequired, "VersaoAplicacaoExecucao");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("VersaoAplicacaoExecucao", 20));
            ValidationRules.AddRule(CommonRules.StringRequired, "VersaoModuloMELMELINExecucao");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("VersaoModuloMELMELINExecucao", 20));
        }

        /// <summary>
        /// CSLA calls this to register validation rules; the common rules are added before the
        /// custom ones.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region [ Factory Methods ]

        /// <summary>
        /// Protected so that callers go through New, Get or GetChild; the DataPortal and GetChild
        /// create instances through it.
        /// </summary>
        protected RegistroMonitoramentoCamera()
        {
            /* Force use of factory methods. */
        }

        /// <summary>
        /// DataPortal.Create ends in DataPortal_Create, which checks the rules. A new object is
        /// therefore invalid until the machine name and both version strings are set.
        /// </summary>
        public static RegistroMonitoramentoCamera New()
        {
            return DataPortal.Create<RegistroMonitoramentoCamera>();
        }

        /// <summary>
        /// If no row matches the Id, the returned object keeps its constructor defaults, including
        /// a fresh Guid of its own.
        /// </summary>
        public static RegistroMonitoramentoCamera Get(System.Guid id)
        {
            return DataPortal.Fetch<RegistroMonitoramentoCamera>(new Criteria(id));
        }

        /// <summary>
        /// Deletes by key through DataPortal_Delete without loading the object first.
        /// </summary>
        public static void Delete(System.Guid id)
        {
            DataPortal.Delete(new Criteria(id)); 
        }

        #endregion

        #region [ DataPortal ]

        /// <summary>
        /// RunLocal keeps creation on the calling side, since it reads no data.
        /// </summary>
        [RunLocal]
        protected override void DataPortal_Create()
        {
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Serializable so the key can travel with the DataPortal call.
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

        /// <summary>
        /// A failure to open is wrapped, together with the connection, in
        /// DatabaseConnectionException. The using block closes the connection after the read.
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

        /// <summary>
        /// When ReadData reports a row, that row is copied into the fields. Otherwise only the
        /// rules are checked, so the broken rules reflect the default values.
        /// </summary>
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SivWin_RegistroMonitoramentoCameras_Get";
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
                    }
                }
            }
        }

        /// <summary>
        /// Columns are read by name, so the stored procedure must return these names. Any read
        /// error is wrapped in DataReaderException. Rules are checked after loading, so stored
        /// values that break them show up as broken rules.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _dataHoraInicio = dr.GetSmartDate("DataHoraInicio", _dataHoraInicio.EmptyIsMin, DateTimeKind.Local);
                _dataHoraFinalizacao = dr.GetSmartDate("DataHoraFinalizacao", _dataHoraFinalizacao.EmptyIsMin, DateTimeKind.Local);
                _nomeMaquinaExecucao = dr.GetString("NomeMaquinaExecucao");
                _versaoAplicacaoExecucao = dr.GetString("VersaoAplicacaoExecucao");
                _versaoModuloMELMELINExecucao = dr.GetString("VersaoModuloMELMELINExecucao");
                _tempoGastoVerificacao = dr.GetString("TempoGastoVerificacao");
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
        /// CSLA's Save calls this when IsNew is true. The insert runs before UpdateChildren, which
        /// has no body.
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
        /// SQL errors go to CheckDataBaseRules, which throws in both of its branches, so a failed
        /// insert never returns normally.
        /// </summary>
        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SivWin_RegistroMonitoramentoCameras_Add";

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

        /// <summary>
        /// Dates are sent through DBValue, so an empty SmartDate such as an unset end time is
        /// stored as NULL.
        /// </summary>
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@DataHoraInicio", _dataHoraInicio.DBValue);
            cm.Parameters.AddWithValue("@DataHoraFinalizacao", _dataHoraFinalizacao.DBValue);
            cm.Parameters.AddWithValue("@NomeMaquinaExecucao", _nomeMaquinaExecucao);
            cm.Parameters.AddWithValue("@VersaoAplicacaoExecucao", _versaoAplicacaoExecucao);
            cm.Parameters.AddWithValue("@VersaoModuloMELMELINExecucao", _versaoModuloMELMELINExecucao);
            cm.Parameters.AddWithValue("@TempoGastoVerificacao", _tempoGastoVerificacao);
        }

        /// <summary>
        /// Save calls this for an existing object. The update procedure runs only when IsDirty is
        /// true, so saving an unchanged object opens a connection but writes nothing.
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
                    throw new DatabaseConnectionException(cn, ex);
                }

                if (IsDirty) ExecuteUpdate(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SivWin_RegistroMonitoramentoCameras_Update";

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
            cm.Parameters.AddWithValue("@DataHoraInicio", _dataHoraInicio.DBValue);
            cm.Parameters.AddWithValue("@DataHoraFinalizacao", _dataHoraFinalizacao.DBValue);
            cm.Parameters.AddWithValue("@NomeMaquinaExecucao", _nomeMaquinaExecucao);
            cm.Parameters.AddWithValue("@VersaoAplicacaoExecucao", _versaoAplicacaoExecucao);
            cm.Parameters.AddWithValue("@VersaoModuloMELMELINExecucao", _versaoModuloMELMELINExecucao);
            cm.Parameters.AddWithValue("@TempoGastoVerificacao", _tempoGastoVerificacao);
        }

        private void UpdateChildren(SqlConnection cn)
        {

        }

        /// <summary>
        /// Save calls this for an object marked as deleted; it reuses the delete-by-key path with
        /// the object's own Id.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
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

        /// <summary>
        /// SQL errors pass through CheckDataBaseRules, as in insert and update.
        /// </summary>
        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SivWin_RegistroMonitoramentoCameras_Delete";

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
        /// Builds an object from the reader's current row for a parent that already positioned the
        /// reader. MarkOld flags it as already stored, so a later save updates the row instead of
        /// inserting it.
        /// </summary>
        internal static RegistroMonitoramentoCamera GetChild(SafeDataReader dr)
        {
            RegistroMonitoramentoCamera registroMonitoramentoCamera = new RegistroMonitoramentoCamera();
            registroMonitoramentoCamera.FetchObject(dr);
            registroMonitoramentoCamera.MarkOld();

            return registroMonitoramentoCamera;
        }

        /// <summary>
        /// Deletes only an object that is both dirty and already stored; otherwise it returns
        /// without touching the database. Afterwards MarkNew flags it as new, so saving it again
        /// would insert it.
        /// </summary>
        internal void DeleteChild(SqlConnection cn)
        {
            if (!IsDirty) return;
            if (IsNew) return;

            ExecuteDelete(cn, new Criteria(_id));
            MarkNew();
        }

        #endregion

        #region [ Excpetions ]

        /// <summary>
        /// Passes straight to base.Save. Callers must use the returned object, as TrySave does.
        /// </summary>
        public override RegistroMonitoramentoCamera Save()
        {
            return base.Save();
        }

        /// <summary>
        /// SQL Server reports error number 50000 for RAISERROR with a message text, so such errors
        /// become a DatabaseValidationException carrying that text. Any other SqlException is
        /// thrown again.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(ex.Message);
            }
            else
            {
                throw ex;
            }
        }

        #endregion

        #region [ TryMethods ]

        /// <summary>
        /// Returns a Mensagem instead of throwing. On an exception, CatchGetBlock fills the message
        /// and businessObject stays null. With verificarHasData set and HasData false, the result
        /// is a not-found message naming the type, while businessObject still holds the fetched
        /// object.
        /// </summary>
        public static Mensagem TryGet(System.Guid id, out RegistroMonitoramentoCamera businessObject, bool verificarHasData)
        {
            Mensagem exceptionMessage = new Mensagem();

            businessObject = null;

            try
            {
                businessObject = Get(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref exceptionMessage);
                return exceptionMessage;
            }

            if (verificarHasData && !businessObject.HasData)
            {
                exceptionMessage = new Mensagem(string.Format(
                    MensagemErroSF.RegistroNaoEncontrado,
                    businessObject.GetType().Name));
                return exceptionMessage;
            }

            return exceptionMessage;
        }

        /// <summary>
        /// Short form that always checks HasData.
        /// </summary>
        public static Mensagem TryGet(System.Guid id, out RegistroMonitoramentoCamera businessObject)
        {
            return TryGet(id, out businessObject, true);
        }

        /// <summary>
        /// businessObject stays null when New throws; the message filled by CatchNewBlock is
        /// returned either way.
        /// </summary>
        public static Mensagem TryNew(out RegistroMonitoramentoCamera businessObject)
        {
            Mensagem exceptionMessage = new Mensagem();

            businessObject = null;

            try
            {
                businessObject = New();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchNewBlock(ex, ref exceptionMessage);
            }

            return exceptionMessage;
        }

        /// <summary>
        /// Deletes by key; failures are turned into a message by CatchDeleteBlock.
        /// </summary>
        public static Mensagem TryDelete(Guid id)
        {
            Mensagem exceptionMessage = new Mensagem();

            try
            {
                Delete(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref exceptionMessage);
            }

            return exceptionMessage;
        }

        /// <summary>
        /// The null check throws and catches its own ArgumentNullException so that the stack trace
        /// can fill the message. An invalid object is not saved, and the message lists its broken
        /// rules. ApplyEdit commits pending edits before Save, and the returned object replaces the
        /// caller's reference. If Save throws, the caller keeps the old reference.
        /// </summary>
        public static Mensagem TrySave(ref RegistroMonitoramentoCamera businessObject)
        {
            Mensagem exceptionMessage = new Mensagem();

            try
            {
                if (null == businessObject) throw new ArgumentNullException("businessObject");
            }
            catch (Exception ex)
            {
                exceptionMessage = new Mensagem(string.Format(
                    MensagemDefeitoSF.ArgumentoNulo,
                    ex.StackTrace));
                return exceptionMessage;
            }

            try
            {
                if (!businessObject.IsValid)
                {
                    exceptionMessage = new Mensagem(string.Format(
                        MensagemErroSF.ObjetoNaoValido,
                        businessObject.BrokenRulesCollection.ToString()));
                    return exceptionMessage;
                }

                businessObject.ApplyEdit();
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref exceptionMessage);
                return exceptionMessage;
            }

            return exceptionMessage;
        }

        #endregion
    }
}
