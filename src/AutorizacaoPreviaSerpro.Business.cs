/*
 * Holds one prior-authorisation record as an editable CSLA object: typed fields, change-tracked
 * properties, role checks, factory methods and data-portal handlers that read and write the record
 * through the SivWin_AutorizacoesPreviasSerpro stored procedures. Callers use New, Get or Delete,
 * or the Try* wrappers that turn exceptions into an OtimizaCoreSF.Mensagem. The DataPortal then
 * calls DataPortal_Create, DataPortal_Fetch, DataPortal_Insert, DataPortal_Update or
 * DataPortal_DeleteSelf, and each opens its own connection before running one procedure. Fetch and
 * GetChild both fill the fields through FetchObject, so a column change touches that method and
 * the two parameter lists. SQL errors pass through CheckDataBaseRules, which turns user-raised
 * errors into validation exceptions.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Otimiza;
using Csla.Validation;

namespace SIV.Library
{
    /// <summary>
    /// Editable CSLA business object for one prior authorisation record, with history support from
    /// its base class. Reads and writes go through stored procedures on the MELMELIN connection.
    /// </summary>
    [Serializable]
    public class AutorizacaoPreviaSerpro : PrincipalLibrary.Historicos.HistoricoBusinessBase<AutorizacaoPreviaSerpro>
    {
        #region Atributos

        private Guid _id = Guid.NewGuid();
        private int _servicoId = default(int);
        private string _numeroAutorizacao = string.Empty;
        private string _ufOrigemTransacao = string.Empty;
        private string _responsavelIdentificacao = string.Empty;
        private string _responsavelNome = string.Empty;
        private string _tipoAlteracaoCodigo = string.Empty;
        private string _alteracaoCodigo = string.Empty;
        private string _alteracaoDescricao = string.Empty;
        /// <summary>
        /// Starts as the current time from Otimiza.InternalDateTime rather than an empty date, so a
        /// new record that is never edited saves a validity date of when it was created.
        /// </summary>
        private SmartDate _validadeAutorizacao = new SmartDate(Otimiza.InternalDateTime.Now);
        private string _observacoes = string.Empty;
        private int _modificacaoAutorizadaCilindrada = default(int);
        private double _modificacaoAutorizadaCmc = default(double);
        private double _modificacaoAutorizadaCmt = default(double);
        private string _modificacaoAutorizadaCarroceriaCodigo = string.Empty;
        private string _modificacaoAutorizadaCombustivelCodigo = string.Empty;
        private string _modificacaoAutorizadaCorCodigo = string.Empty;
        private string _modificacaoAutorizadaEspecieCodigo = string.Empty;
        private string _modificacaoAutorizadaMarcaModeloCodigo = string.Empty;
        private string _modificacaoAutorizadaTipoVeiculoCodigo = string.Empty;
        private int _modificacaoAutorizadaLotacao = default(int);
        private double _modificacaoAutorizadaPbt = default(double);
        private int _modificacaoAutorizadaPotencia = default(int);
        private long _escopoCodigo = default(long);
        private bool _autorizacaoSelecionada = default(bool);
        private bool _autorizacaoUtilizada = default(bool);
        /// <summary>
        /// These two strings, unlike the other text fields, are not trimmed or normalised by their
        /// setters; they are only passed through MaskedString.RemoveMask when sent to the database.
        /// </summary>
        private string _csvNumeroDesistido = string.Empty;
        private string _csvNumeroReavaliado = string.Empty;

        #endregion

        #region Propriedades

        /// <summary>
        /// Marks Id as the primary key (first argument true) and not database-generated (second
        /// false) for data-bound designers; Id has no setter, so only FetchObject can change it
        /// after construction.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        public int ServicoId
        {
            get
            {
                return _servicoId;
            }
            // Setters follow one pattern: store and call PropertyHasChanged only when the value
            // differs, so assigning the current value leaves the object clean. PropertyHasChanged
            // is how CSLA marks the object dirty and re-runs rules for that property;
            // DataPortal_Update uses that dirty flag.
            set
            {
                if (!_servicoId.Equals(value))
                {
                    _servicoId = value;

                    PropertyHasChanged("ServicoId");
                }
            }
        }

        public string NumeroAutorizacao
        {
            get
            {
                return _numeroAutorizacao;
            }
            set
            {
                // Text setters turn null into an empty string and trim before comparing, so null,
                // "" and "   " all count as the same value; for example setting " 123 " stores
                // "123", and setting it again as "123" raises no change.
                if (value == null)
                {
                    value = string.Empty;
                }

                value = value.Trim();

                if (!_numeroAutorizacao.Equals(value))
                {
                    _numeroAutorizacao = value;

                    PropertyHasChanged("NumeroAutorizacao");
                }
            }
        }

        public string UfOrigemTransacao
        {
            get
            {
                return _ufOrigemTransacao;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }

                value = value.Trim();

                if (!_ufOrigemTransacao.Equals(value))
                {
                    _ufOrigemTransacao = value;

                    PropertyHasChanged("UfOrigemTransacao");
                }
            }
        }

        public string ResponsavelIdentificacao
        {
            get
            {
                return _responsavelIdentificacao;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }

                value = value.Trim();

                if (!_responsavelIdentificacao.Equals(value))
                {
                    _responsavelIdentificacao = value;

                    PropertyHasChanged("ResponsavelIdentificacao");
                }
            }
        }

        public string ResponsavelNome
        {
            get
            {
                return _responsavelNome;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }

                value = value.Trim();

                if (!_responsavelNome.Equals(value))
                {
                    _responsavelNome = value;

                    PropertyHasChanged("ResponsavelNome");
                }
            }
        }

        public string TipoAlteracaoCodigo
        {
            get
            {
                return _tipoAlteracaoCodigo;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }

                value = value.Trim();

                if (!_tipoAlteracaoCodigo.Equals(value))
                {
                    _tipoAlteracaoCodigo = value;

                    PropertyHasChanged("TipoAlteracaoCodigo");
                }
            }
        }

        public string AlteracaoCodigo
        {
            get
            {
                return _alteracaoCodigo;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }

                value = value.Trim();

                if (!_alteracaoCodigo.Equals(value))
                {
                    _alteracaoCodigo = value;

                    PropertyHasChanged("AlteracaoCodigo");
                }
            }
        }

        public string AlteracaoDescricao
        {
            get
            {
                return _alteracaoDescricao;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }

                value = value.Trim();

                if (!_alteracaoDescricao.Equals(value))
                {
                    _alteracaoDescricao = value;

                    PropertyHasChanged("AlteracaoDescricao");
                }
            }
        }

        /// <summary>
        /// Exposes only the DateTime inside the SmartDate; the setter replaces the whole SmartDate,
        /// so an empty date cannot be set through this property, only through
        /// ValidadeAutorizacaoString.
        /// </summary>
        public DateTime ValidadeAutorizacao
        {
            get
            {
                return _validadeAutorizacao.Date;
            }
            set
            {
                if (!_validadeAutorizacao.Date.Equals(value))
                {
                    _validadeAutorizacao = new SmartDate(value);

                    PropertyHasChanged("ValidadeAutorizacao");
                }
            }
        }

        public string ValidadeAutorizacaoString
        {
            get
            {
                return _validadeAutorizacao.Text;
            }
            // Assigns the text to SmartDate, which parses it into a date; null is turned into an
            // empty string first so SmartDate gets text, not null. Changes here raise
            // ValidadeAutorizacaoString, not ValidadeAutorizacao.
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }

                if (!_validadeAutorizacao.Equals(value))
                {
                    _validadeAutorizacao.Text = value;

                    PropertyHasChanged("ValidadeAutorizacaoString");
                }
            }
        }

        public string Observacoes
        {
            get
            {
                return _observacoes;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }

                value = value.Trim();

                if (!_observacoes.Equals(value))
                {
                    _observacoes = value;

                    PropertyHasChanged("Observacoes");
                }
            }
        }

        public int ModificacaoAutorizadaCilindrada
        {
            get
            {
                return _modificacaoAutorizadaCilindrada;
            }
            set
            {
                if (!_modificacaoAutorizadaCilindrada.Equals(value))
                {
                    _modificacaoAutorizadaCilindrada = value;

                    PropertyHasChanged("ModificacaoAutorizadaCilindrada");
                }
            }
        }

        public double ModificacaoAutorizadaCmc
        {
            get
            {
                return _modificacaoAutorizadaCmc;
            }
            // Double values are compared with exact Equals, so a value that differs only in its
            // last binary digit (such as 0.1 + 0.2 against 0.3) still counts as a change and marks
            // the object dirty.
            set
            {
                if (!_modificacaoAutorizadaCmc.Equals(value))
                {
                    _modificacaoAutorizadaCmc = value;

                    PropertyHasChanged("ModificacaoAutorizadaCmc");
                }
            }
        }

        public double ModificacaoAutorizadaCmt
        {
            get
            {
                return _modificacaoAutorizadaCmt;
            }
            set
            {
                if (!_modificacaoAutorizadaCmt.Equals(value))
                {
                    _modificacaoAutorizadaCmt = value;

                    PropertyHasChanged("ModificacaoAutorizadaCmt");
                }
            }
        }

        public string ModificacaoAutorizadaCarroceriaCodigo
        {
            get
            {
                return _modificacaoAutorizadaCarroceriaCodigo;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }

                value = value.Trim();

                if (!_modificacaoAutorizadaCarroceriaCodigo.Equals(value))
                {
                    _modificacaoAutorizadaCarroceriaCodigo = value;

                    PropertyHasChanged("ModificacaoAutorizadaCarroceriaCodigo");
                }
            }
        }

        public string ModificacaoAutorizadaCombustivelCodigo
        {
            get
            {
                return _modificacaoAutorizadaCombustivelCodigo;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }

                value = value.Trim();

                if (!_modificacaoAutorizadaCombustivelCodigo.Equals(value))
                {
                    _modificacaoAutorizadaCombustivelCodigo = value;

                    PropertyHasChanged("ModificacaoAutorizadaCombustivelCodigo");
                }
            }
        }

        public string ModificacaoAutorizadaCorCodigo
        {
            get
            {
                return _modificacaoAutorizadaCorCodigo;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }

                value = value.Trim();

                if (!_modificacaoAutorizadaCorCodigo.Equals(value))
                {
                    _modificacaoAutorizadaCorCodigo = value;

                    PropertyHasChanged("ModificacaoAutorizadaCorCodigo");
                }
            }
        }

        public string ModificacaoAutorizadaEspecieCodigo
        {
            get
            {
                return _modificacaoAutorizadaEspecieCodigo;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }

                value = value.Trim();

                if (!_modificacaoAutorizadaEspecieCodigo.Equals(value))
                {
                    _modificacaoAutorizadaEspecieCodigo = value;

                    PropertyHasChanged("ModificacaoAutorizadaEspecieCodigo");
                }
            }
        }

        public string ModificacaoAutorizadaMarcaModeloCodigo
        {
            get
            {
                return _modificacaoAutorizadaMarcaModeloCodigo;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }

                value = value.Trim();

                if (!_modificacaoAutorizadaMarcaModeloCodigo.Equals(value))
                {
                    _modificacaoAutorizadaMarcaModeloCodigo = value;

                    PropertyHasChanged("ModificacaoAutorizadaMarcaModeloCodigo");
                }
            }
        }

        public string ModificacaoAutorizadaTipoVeiculoCodigo
        {
            get
            {
                return _modificacaoAutorizadaTipoVeiculoCodigo;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }

                value = value.Trim();

                if (!_modificacaoAutorizadaTipoVeiculoCodigo.Equals(value))
                {
                    _modificacaoAutorizadaTipoVeiculoCodigo = value;

                    PropertyHasChanged("ModificacaoAutorizadaTipoVeiculoCodigo");
                }
            }
        }

        public int ModificacaoAutorizadaLotacao
        {
            get
            {
                return _modificacaoAutorizadaLotacao;
            }
            set
            {
                if (!_modificacaoAutorizadaLotacao.Equals(value))
                {
                    _modificacaoAutorizadaLotacao = value;

                    PropertyHasChanged("ModificacaoAutorizadaLotacao");
                }
            }
        }

        public double ModificacaoAutorizadaPbt
        {
            get
            {
                return _modificacaoAutorizadaPbt;
            }
            set
            {
                if (!_modificacaoAutorizadaPbt.Equals(value))
                {
                    _modificacaoAutorizadaPbt = value;

                    PropertyHasChanged("ModificacaoAutorizadaPbt");
                }
            }
        }

        public int ModificacaoAutorizadaPotencia
        {
            get
            {
                return _modificacaoAutorizadaPotencia;
            }
            set
            {
                if (!_modificacaoAutorizadaPotencia.Equals(value))
                {
                    _modificacaoAutorizadaPotencia = value;

                    PropertyHasChanged("ModificacaoAutorizadaPotencia");
                }
            }
        }

        public long EscopoCodigo
        {
            get
            {
                return _escopoCodigo;
            }
            set
            {
                if (!_escopoCodigo.Equals(value))
                {
                    _escopoCodigo = value;

                    PropertyHasChanged("EscopoCodigo");
                }
            }
        }

        public bool AutorizacaoSelecionada
        {
            get
            {
                return _autorizacaoSelecionada;
            }
            set
            {
                if (!_autorizacaoSelecionada.Equals(value))
                {
                    _autorizacaoSelecionada = value;

                    PropertyHasChanged("AutorizacaoSelecionada");
                }
            }
        }

        public bool AutorizacaoUtilizada
        {
            get
            {
                return _autorizacaoUtilizada;
            }
            set
            {
                if (!_autorizacaoUtilizada.Equals(value))
                {
                    _autorizacaoUtilizada = value;

                    PropertyHasChanged("AutorizacaoUtilizada");
                }
            }
        }

        /// <summary>
        /// Read-only display text for AutorizacaoUtilizada: false gives "Não" and true gives "Sim";
        /// it has no field of its own.
        /// </summary>
        public string AutorizacaoUtilizadaString
        {
            get
            {
                if (!_autorizacaoUtilizada)
                {
                    return "Não";
                }
                else
                {
                    return "Sim";
                }
            }
        }

        public string CsvNumeroDesistido
        {
            get { return _csvNumeroDesistido; }
            // Compares with != and stores the value as given, so null can be stored here and "  1
            // " is kept with its spaces.
            set
            {
                if (_csvNumeroDesistido != value)
                {
                    _csvNumeroDesistido = value;
                    PropertyHasChanged("CsvNumeroDesistido");
                }
            }
        }

        public string CsvNumeroReavaliado
        {
            get { return _csvNumeroReavaliado; }
            set
            {
                if (_csvNumeroReavaliado != value)
                {
                    _csvNumeroReavaliado = value;
                    PropertyHasChanged("CsvNumeroReavaliado");
                }
            }
        }

        #endregion

        /// <summary>
        /// CSLA uses this value to compare and identify business objects, so two instances with the
        /// same _id are treated as the same record.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #region Regras de Negócio e Validação

        /// <summary>
        /// Both helpers are empty, so AddBusinessRules registers no rules from this class and the
        /// CheckRules calls elsewhere have nothing added here to evaluate.
        /// </summary>
        private void AddCustomRules()
        {
        }

        private void AddCommonRules()
        {
        }

        /// <summary>
        /// Called by CSLA when it sets up the object's rules; common rules are added before custom
        /// ones.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();

            AddCustomRules();
        }

        #endregion

        #region Permissions

        /// <summary>
        /// Determines whether this instance can get the object.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance can get the object; otherwise, <c>false</c>.
        /// </returns>
        public static bool CanGetObject()
        {
            // Each permission method checks one fixed role name against the current CSLA
            // principal; the factory methods below do not call them, so a caller that needs the
            // check must make it before calling Get, New or Delete.
            return Csla.ApplicationContext.User.IsInRole("AutorizacaoPreviaSerproGet");
        }

        /// <summary>
        /// Determines whether this instance can add the object.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance can add the object; otherwise, <c>false</c>.
        /// </returns>
        public static bool CanAddObject()
        {
            return Csla.ApplicationContext.User.IsInRole("AutorizacaoPreviaSerproAdd");
        }

        /// <summary>
        /// Determines whether this instance can update the object.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance can update the object; otherwise, <c>false</c>.
        /// </returns>
        public static bool CanUpdateObject()
        {
            return Csla.ApplicationContext.User.IsInRole("AutorizacaoPreviaSerproUpdate");
        }

        /// <summary>
        /// Determines whether this instance can delete the object.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance can delete the object; otherwise, <c>false</c>.
        /// </returns>
        public static bool CanDeleteObject()
        {
            return Csla.ApplicationContext.User.IsInRole("AutorizacaoPreviaSerproDelete");
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Protected so that code outside the class and its subclasses must go through New, Get or
        /// the Try* methods; GetChild uses it directly.
        /// </summary>
        protected AutorizacaoPreviaSerpro() { /* require use of factory methods */ }

        public static AutorizacaoPreviaSerpro New()
        {
            // DataPortal.Create ends in DataPortal_Create, which runs locally and only checks
            // rules, so the new object carries the field initialisers, including a fresh Guid.
            return DataPortal.Create<AutorizacaoPreviaSerpro>();
        }

        /// <summary>
        /// Factory method. Loads a <see cref="AutorizacaoPreviaSerpro"/> object, based on given parameters.
        /// </summary>
        /// <param name="id">The Id parameter of the AutorizacaoPreviaSerpro to fetch.</param>
        /// <returns>A reference to the fetched <see cref="AutorizacaoPreviaSerpro"/> object.</returns>
        public static AutorizacaoPreviaSerpro Get(Guid id)
        {
            // Goes through DataPortal_Fetch; when no row matches, the returned object keeps its
            // defaults rather than the call failing, which TryGet checks with HasData.
            return DataPortal.Fetch<AutorizacaoPreviaSerpro>(new Criteria(id));
        }

        /// <summary>
        /// Factory method. Deletes a <see cref="AutorizacaoPreviaSerpro"/> object, based on given parameters.
        /// </summary>
        /// <param name="id">The Id of the AutorizacaoPreviaSerpro to delete.</param>
        public static void Delete(Guid id)
        {
            // Deletes by key without loading the object first; the DataPortal routes the Criteria
            // to DataPortal_Delete.
            DataPortal.Delete(new Criteria(id));
        }

        #endregion

        #region Factory Methods Refatorados

        /// <summary>
        /// Exceptions never escape: a failure in Get is turned into the returned message by
        /// CatchGetBlock and businessObject stays null. With verificarHasData true, an object
        /// without data also yields a message, formatted with the type name, but businessObject is
        /// still returned to the caller.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGet(Guid id, out AutorizacaoPreviaSerpro businessObject, bool verificarHasData)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                businessObject = AutorizacaoPreviaSerpro.Get(id);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                return mensagem;
            }

            if (verificarHasData && !businessObject.HasData)
            {
                mensagem = new OtimizaCoreSF.Mensagem(string.Format(OtimizaCoreSF.MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                return mensagem;
            }

            return mensagem;
        }

        /// <summary>
        /// Same as the three-argument TryGet with verificarHasData set to true, so a missing record
        /// is reported as an error.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGet(Guid id, out AutorizacaoPreviaSerpro businessObject)
        {
            return TryGet(id, out businessObject, true);
        }

        /// <summary>
        /// On failure businessObject stays null and the message comes from CatchNewBlock; on
        /// success the message is the default empty-constructed one.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryNew(out AutorizacaoPreviaSerpro businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                businessObject = AutorizacaoPreviaSerpro.New();
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        /// <summary>
        /// Any exception from Delete, including a DatabaseValidationException raised by
        /// CheckDataBaseRules, is turned into the returned message rather than thrown.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryDelete(Guid id)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();

            try
            {
                AutorizacaoPreviaSerpro.Delete(id);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        /// <summary>
        /// Order matters: a null argument is reported at once, an invalid object is reported with
        /// its broken rules without touching the database, and only then are ApplyEdit and Save
        /// run.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TrySave(ref AutorizacaoPreviaSerpro businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();

            try
            {
                // The exception is thrown and caught right here only so that its stack trace can
                // fill the ArgumentoNulo message.
                if (businessObject == null)
                {
                    throw new ArgumentNullException("businessObject");
                }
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
                    mensagem = new OtimizaCoreSF.Mensagem(string.Format(OtimizaCoreSF.MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return mensagem;
                }

                // ApplyEdit commits any open BeginEdit level first, since CSLA refuses to save an
                // object that is still in an edit.
                businessObject.ApplyEdit();
                // Save returns the object to use from now on, which the ref parameter receives; if
                // Save throws, the caller's reference is left as it was and the error goes to
                // CatchSaveBlock.
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        #endregion

        #region Criteria

        /// <summary>
        /// Criteria. Used to get, create and delete AutorizacaoPreviaSerpro
        /// </summary>
        [Serializable()]
        protected class Criteria
        {
            /// <summary>
            /// Marked serializable because the DataPortal may send the criteria to a server; only
            /// the key travels.
            /// </summary>
            public Guid Id;
            public Criteria(Guid id)
            {
                this.Id = id;
            }
        }

        #endregion

        #region Data Access

        /// <summary>
        /// RunLocal keeps creation on the calling machine, since it needs no database access.
        /// </summary>
        [RunLocal()]
        protected override void DataPortal_Create()
        {
            ValidationRules.CheckRules();
        }

        #region Fetch

        private void DataPortal_Fetch(Criteria criteria)
        {
            // Only the Open call is wrapped in DatabaseConnectionException; errors while running
            // the procedure or reading rows pass through unchanged. The using block closes the
            // connection however the fetch ends.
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
        /// Runs the _Get procedure with the key. When ReadData(dr) returns true, FetchObject copies
        /// the row and FetchChildren runs; otherwise the fields keep their defaults and only the
        /// rules are checked.
        /// </summary>
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SivWin_AutorizacoesPreviasSerpro_Get";

                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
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

        /// <summary>
        /// Copies one reader row into the fields directly, bypassing the setters, so no
        /// PropertyHasChanged is raised and the object stays clean; columns are read by name, so
        /// the procedures must return every name listed. Any read failure, such as a missing
        /// column, becomes a DataReaderException.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _servicoId = dr.GetInt32("ServicoId");
                _numeroAutorizacao = dr.GetString("NumeroAutorizacao");
                _ufOrigemTransacao = dr.GetString("UfOrigemTransacao");
                _responsavelIdentificacao = dr.GetString("ResponsavelIdentificacao");
                _responsavelNome = dr.GetString("ResponsavelNome");
                _tipoAlteracaoCodigo = dr.GetString("TipoAlteracaoCodigo");
                _alteracaoCodigo = dr.GetString("AlteracaoCodigo");
                _alteracaoDescricao = dr.GetString("AlteracaoDescricao");
                // Reads the date as local time and keeps the field's own EmptyIsMin setting, so
                // the empty-date rule set by the initialiser carries over to the fetched value.
                _validadeAutorizacao = dr.GetSmartDate("ValidadeAutorizacao", _validadeAutorizacao.EmptyIsMin, DateTimeKind.Local);
                _observacoes = dr.GetString("Observacoes");
                _modificacaoAutorizadaCilindrada = dr.GetInt32("ModificacaoAutorizadaCilindrada");
                _modificacaoAutorizadaCmc = dr.GetDouble("ModificacaoAutorizadaCmc");
                _modificacaoAutorizadaCmt = dr.GetDouble("ModificacaoAutorizadaCmt");
                _modificacaoAutorizadaCarroceriaCodigo = dr.GetString("ModificacaoAutorizadaCarroceriaCodigo");
                _modificacaoAutorizadaCombustivelCodigo = dr.GetString("ModificacaoAutorizadaCombustivelCodigo");
                _modificacaoAutorizadaCorCodigo = dr.GetString("ModificacaoAutorizadaCorCodigo");
                _modificacaoAutorizadaEspecieCodigo = dr.GetString("ModificacaoAutorizadaEspecieCodigo");
                _modificacaoAutorizadaMarcaModeloCodigo = dr.GetString("ModificacaoAutorizadaMarcaModeloCodigo");
                _modificacaoAutorizadaTipoVeiculoCodigo = dr.GetString("ModificacaoAutorizadaTipoVeiculoCodigo");
                _modificacaoAutorizadaLotacao = dr.GetInt32("ModificacaoAutorizadaLotacao");
                _modificacaoAutorizadaPbt = dr.GetDouble("ModificacaoAutorizadaPbt");
                _modificacaoAutorizadaPotencia = dr.GetInt32("ModificacaoAutorizadaPotencia");
                _escopoCodigo = dr.GetInt64("EscopoCodigo");
                _autorizacaoSelecionada = dr.GetBoolean("AutorizacaoSelecionada");
                _autorizacaoUtilizada = dr.GetBoolean("AutorizacaoUtilizada");
                _csvNumeroDesistido = dr.GetString("CsvNumeroDesistido");
                _csvNumeroReavaliado = dr.GetString("CsvNumeroReavaliado");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }

            // Rules are checked after loading because direct field writes do not trigger them.
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Empty: called after FetchObject in ExecuteFetch so that child data can be read from the
        /// same reader.
        /// </summary>
        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion

        #region Insert

        /// <summary>
        /// Runs the insert and then UpdateChildren on the one open connection; a failed Open is
        /// wrapped in DatabaseConnectionException.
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
        /// Only SqlException is handed to CheckDataBaseRules; other exceptions from ExecuteNonQuery
        /// propagate as they are.
        /// </summary>
        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SivWin_AutorizacoesPreviasSerpro_Add";
                AddInsertParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException e)
                {
                    CheckDataBaseRules(e);
                }
            }
        }

        /// <summary>
        /// Sends all 28 fields by name; the names must match the _Add procedure's parameters, and
        /// this list is kept in step with AddUpdateParameters and the columns FetchObject reads.
        /// </summary>
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@ServicoId", _servicoId);
            cm.Parameters.AddWithValue("@NumeroAutorizacao", _numeroAutorizacao);
            cm.Parameters.AddWithValue("@UfOrigemTransacao", _ufOrigemTransacao);
            cm.Parameters.AddWithValue("@ResponsavelIdentificacao", _responsavelIdentificacao);
            cm.Parameters.AddWithValue("@ResponsavelNome", _responsavelNome);
            cm.Parameters.AddWithValue("@TipoAlteracaoCodigo", _tipoAlteracaoCodigo);
            cm.Parameters.AddWithValue("@AlteracaoCodigo", _alteracaoCodigo);
            cm.Parameters.AddWithValue("@AlteracaoDescricao", _alteracaoDescricao);
            // DBValue is SmartDate's database form, which gives DBNull for an empty date instead
            // of a sentinel DateTime.
            cm.Parameters.AddWithValue("@ValidadeAutorizacao", _validadeAutorizacao.DBValue);
            cm.Parameters.AddWithValue("@Observacoes", _observacoes);
            cm.Parameters.AddWithValue("@ModificacaoAutorizadaCilindrada", _modificacaoAutorizadaCilindrada);
            cm.Parameters.AddWithValue("@ModificacaoAutorizadaCmc", _modificacaoAutorizadaCmc);
            cm.Parameters.AddWithValue("@ModificacaoAutorizadaCmt", _modificacaoAutorizadaCmt);
            cm.Parameters.AddWithValue("@ModificacaoAutorizadaCarroceriaCodigo", _modificacaoAutorizadaCarroceriaCodigo);
            cm.Parameters.AddWithValue("@ModificacaoAutorizadaCombustivelCodigo", _modificacaoAutorizadaCombustivelCodigo);
            cm.Parameters.AddWithValue("@ModificacaoAutorizadaCorCodigo", _modificacaoAutorizadaCorCodigo);
            cm.Parameters.AddWithValue("@ModificacaoAutorizadaEspecieCodigo", _modificacaoAutorizadaEspecieCodigo);
            cm.Parameters.AddWithValue("@ModificacaoAutorizadaMarcaModeloCodigo", _modificacaoAutorizadaMarcaModeloCodigo);
            cm.Parameters.AddWithValue("@ModificacaoAutorizadaTipoVeiculoCodigo", _modificacaoAutorizadaTipoVeiculoCodigo);
            cm.Parameters.AddWithValue("@ModificacaoAutorizadaLotacao", _modificacaoAutorizadaLotacao);
            cm.Parameters.AddWithValue("@ModificacaoAutorizadaPbt", _modificacaoAutorizadaPbt);
            cm.Parameters.AddWithValue("@ModificacaoAutorizadaPotencia", _modificacaoAutorizadaPotencia);
            cm.Parameters.AddWithValue("@EscopoCodigo", _escopoCodigo);
            cm.Parameters.AddWithValue("@AutorizacaoSelecionada", _autorizacaoSelecionada);
            cm.Parameters.AddWithValue("@AutorizacaoUtilizada", _autorizacaoUtilizada);
            // The CSV numbers go through RemoveMask here, so what is stored can differ from what
            // the properties show until the record is fetched again.
            cm.Parameters.AddWithValue("@CsvNumeroDesistido", Otimiza.MaskedString.RemoveMask(_csvNumeroDesistido));
            cm.Parameters.AddWithValue("@CsvNumeroReavaliado", Otimiza.MaskedString.RemoveMask(_csvNumeroReavaliado));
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
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }

                // Skips the _Update call when nothing changed, though UpdateChildren still runs on
                // the open connection.
                if (this.IsDirty)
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
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SivWin_AutorizacoesPreviasSerpro_Update";
                AddUpdateParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException e)
                {
                    CheckDataBaseRules(e);
                }
            }
        }

        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@ServicoId", _servicoId);
            cm.Parameters.AddWithValue("@NumeroAutorizacao", _numeroAutorizacao);
            cm.Parameters.AddWithValue("@UfOrigemTransacao", _ufOrigemTransacao);
            cm.Parameters.AddWithValue("@ResponsavelIdentificacao", _responsavelIdentificacao);
            cm.Parameters.AddWithValue("@ResponsavelNome", _responsavelNome);
            cm.Parameters.AddWithValue("@TipoAlteracaoCodigo", _tipoAlteracaoCodigo);
            cm.Parameters.AddWithValue("@AlteracaoCodigo", _alteracaoCodigo);
            cm.Parameters.AddWithValue("@AlteracaoDescricao", _alteracaoDescricao);
            cm.Parameters.AddWithValue("@ValidadeAutorizacao", _validadeAutorizacao.DBValue);
            cm.Parameters.AddWithValue("@Observacoes", _observacoes);
            cm.Parameters.AddWithValue("@ModificacaoAutorizadaCilindrada", _modificacaoAutorizadaCilindrada);
            cm.Parameters.AddWithValue("@ModificacaoAutorizadaCmc", _modificacaoAutorizadaCmc);
            cm.Parameters.AddWithValue("@ModificacaoAutorizadaCmt", _modificacaoAutorizadaCmt);
            cm.Parameters.AddWithValue("@ModificacaoAutorizadaCarroceriaCodigo", _modificacaoAutorizadaCarroceriaCodigo);
            cm.Parameters.AddWithValue("@ModificacaoAutorizadaCombustivelCodigo", _modificacaoAutorizadaCombustivelCodigo);
            cm.Parameters.AddWithValue("@ModificacaoAutorizadaCorCodigo", _modificacaoAutorizadaCorCodigo);
            cm.Parameters.AddWithValue("@ModificacaoAutorizadaEspecieCodigo", _modificacaoAutorizadaEspecieCodigo);
            cm.Parameters.AddWithValue("@ModificacaoAutorizadaMarcaModeloCodigo", _modificacaoAutorizadaMarcaModeloCodigo);
            cm.Parameters.AddWithValue("@ModificacaoAutorizadaTipoVeiculoCodigo", _modificacaoAutorizadaTipoVeiculoCodigo);
            cm.Parameters.AddWithValue("@ModificacaoAutorizadaLotacao", _modificacaoAutorizadaLotacao);
            cm.Parameters.AddWithValue("@ModificacaoAutorizadaPbt", _modificacaoAutorizadaPbt);
            cm.Parameters.AddWithValue("@ModificacaoAutorizadaPotencia", _modificacaoAutorizadaPotencia);
            cm.Parameters.AddWithValue("@EscopoCodigo", _escopoCodigo);
            cm.Parameters.AddWithValue("@AutorizacaoSelecionada", _autorizacaoSelecionada);
            cm.Parameters.AddWithValue("@AutorizacaoUtilizada", _autorizacaoUtilizada);
            cm.Parameters.AddWithValue("@CsvNumeroDesistido", Otimiza.MaskedString.RemoveMask(_csvNumeroDesistido));
            cm.Parameters.AddWithValue("@CsvNumeroReavaliado", Otimiza.MaskedString.RemoveMask(_csvNumeroReavaliado));
        }

        /// <summary>
        /// Empty: called after the insert and after the optional update, with the same open
        /// connection.
        /// </summary>
        private void UpdateChildren(SqlConnection cn)
        {
        }

        #endregion

        #region Delete

        /// <summary>
        /// Deleting a loaded object reuses the criteria path with its own _id, so both routes run
        /// the same _Delete procedure.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new Criteria(_id));
        }

        /// <summary>
        /// Opens its own connection and wraps only a failed Open in DatabaseConnectionException;
        /// errors from the procedure go through CheckDataBaseRules.
        /// </summary>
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
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SivWin_AutorizacoesPreviasSerpro_Delete";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException e)
                {
                    CheckDataBaseRules(e);
                }
            }
        }

        #endregion

        #region Child Data Access

        /// <summary>
        /// Builds an object from a row the caller has already positioned on, skipping the
        /// DataPortal. MarkOld clears the new and dirty flags, so a later save runs
        /// DataPortal_Update rather than an insert.
        /// </summary>
        internal static AutorizacaoPreviaSerpro GetChild(SafeDataReader dr)
        {
            AutorizacaoPreviaSerpro child = new AutorizacaoPreviaSerpro();
            child.FetchObject(dr);

            child.MarkOld();

            return child;
        }

        #endregion

        #region DeleteChild

        /// <summary>
        /// Uses a connection the caller has already opened. It acts only on an object that is dirty
        /// and not new: a clean one is left alone, and a new one has no row to delete.
        /// </summary>
        internal void DeleteChild(SqlConnection cn)
        {
            //  Caso o objeto não esteja "sujo", não executa o delete.
            if (!IsDirty)
            {
                return;
            }

            //  Caso o objeto seja novo, não será necessário atualizar o banco de dados.
            if (IsNew)
            {
                return;
            }

            // Deletes by this object's _id, and MarkNew afterwards flags the instance as new (and
            // dirty), so a later save would insert it again instead of updating a row that no
            // longer exists.
            ExecuteDelete(cn, new Criteria(_id));

            MarkNew();
        }

        #endregion

        #endregion

        #region Save Override

        /// <summary>
        /// Overridden only to return the typed result of base.Save, which TrySave assigns back to
        /// its ref parameter.
        /// </summary>
        public override AutorizacaoPreviaSerpro Save()
        {
            return base.Save();
        }

        #endregion

        #region DbChecks

        /// <summary>
        /// Always throws. SQL Server reports errors raised with RAISERROR and a text message under
        /// number 50000, so those become a DatabaseValidationException carrying the procedure's
        /// message; any other SqlException is rethrown.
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
    }
}
