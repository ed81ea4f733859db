/*
 * Keeps one record per service sent to a remote system, with whether its invoice and the service
 * itself have been integrated, the remote identifier, the send attempt count, the last attempt
 * time and the last error. It is a CSLA business object. Callers use the static factories or the
 * Try* wrappers, which go through the DataPortal into the DataPortal_* methods. Those methods run
 * the IntegradorErp_Servicos_* stored procedures, either on ExistingConnection when one is set or
 * on a connection they open from Database.MELMELINConnection. Insert and update read back a
 * timestamp into RegistroVersao, and update sends that value back. SQL errors are turned into
 * validation messages by CheckDataBaseRules, and the Try* wrappers turn exceptions into Mensagem
 * results.
 */
using System;
using System.Data;
using System.Xml.Serialization;
using Csla;
using Csla.Core;
using Csla.Data;
using Csla.Validation;
using System.Data.SqlClient;
using CoreLibrary;
using NF.Library;
using OtimizaCoreSF;
using OtimizaCsla;
using OtimizaCsla.Core;
using OtimizaCsla.HistoryLogging;
using Otimiza;
using SIVWinMensagens;

namespace SIV.Library.IntegradorErp
{
    /// <summary>
    /// Marked serializable, as CSLA needs, so the data portal can move the object and its state
    /// between client and server.
    /// </summary>
    [Serializable]
    public class ErpServico : BusinessBase<ErpServico>
    {
        #region private id properties

        private Guid _id = Guid.NewGuid();

        #endregion private id properties

        #region private properties

        /// <summary>
        /// Starts as the default connection string. It is overwritten by the internal Get and by
        /// the connection used in ExecuteFetch and in a successful ExecuteInsert. The DataPortal
        /// methods open Database.MELMELINConnection directly rather than reading this field.
        /// </summary>
        private string _databaseConnection = Database.MELMELINConnection;
        /// <summary>
        /// When not null, insert, update and delete run on this connection instead of opening their
        /// own. It is neither opened nor disposed here, so the caller must open it beforehand and
        /// owns its lifetime.
        /// </summary>
        private OtmSqlConnection _existingConnection = null;
        private string _servicoNumero = string.Empty;
        private string _sistemaRemoto = string.Empty;
        private string _servicoTipo = string.Empty;
        private Guid _unidadeOrganizacionalId = Guid.Empty;
        private string _usuario = string.Empty;
        private bool _notaFiscalIntegrado = false;
        /// <summary>
        /// Created with emptyIsMin set to true, so the date starts empty and is stored as DBNull
        /// through DBValue until a real time is assigned.
        /// </summary>
        private SmartDate _notaFiscalIntegradoDataHora = new SmartDate(true);
        private bool _servicoIntegrado = false;
        private SmartDate _servicoIntegradoDataHora = new SmartDate(true);
        private string _servicoIntegradoIdentificador = string.Empty;
        private int _tentativaEnvioNumero = 0;
        /// <summary>
        /// Starts at the current time, so a new object already satisfies the StringRequired rule on
        /// UltimaTentativaDataHoraString.
        /// </summary>
        private SmartDate _ultimaTentativaDataHora = new SmartDate(InternalDateTime.Now);
        private string _ultimoMotivoErro = string.Empty;
        private SmartDate _incluidoDataHora = new SmartDate(InternalDateTime.Now);
        private SmartDate _ultimaAlteracaoDataHora = new SmartDate(InternalDateTime.Now);
        private byte[] _registroVersao;

        #endregion private properties

        #region properties

        /// <summary>
        /// Shares a caller's open connection so several saves can run on it. It is not part of the
        /// persisted data.
        /// </summary>
        public OtmSqlConnection ExistingConnection
        {
            get { return _existingConnection; }
            set { _existingConnection = value; }
        }

        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Null becomes empty and the value is trimmed before comparing. Change notification fires
        /// only on a real difference, so setting "  A1 " while the field holds "A1" leaves the
        /// object unchanged.
        /// </summary>
        public string ServicoNumero
        {
            get { return _servicoNumero; }
            set
            {
                if (value == null)
                    value = string.Empty;

                value = value.Trim();

                if (!_servicoNumero.Equals(value))
                {
                    _servicoNumero = value;
                    PropertyHasChanged("ServicoNumero");
                }
            }
        }

        /// <summary>
        /// An enum view over the same string field as SistemaRemotoCodigo. The enum is converted to
        /// its code, and both property names are notified so bindings on either one refresh.
        /// </summary>
        public FinanceiroLibrary.Lancamentos.LancamentoSistemasEnum SistemaRemoto
        {
            get { return FinanceiroLibrary.Lancamentos.LancamentoSistemasListValue.GetEnum(_sistemaRemoto); }
            set
            {
                string codigo = FinanceiroLibrary.Lancamentos.LancamentoSistemasListValue.GetCodigo(value);
                if (!_sistemaRemoto.Equals(codigo))
                {
                    _sistemaRemoto = codigo;
                    PropertyHasChanged("SistemaRemotoCodigo");
                    PropertyHasChanged("SistemaRemoto");
                }
            }
        }

        /// <summary>
        /// Read-only display text, got by turning the stored code into the enum and then into its
        /// value.
        /// </summary>
        public string SistemaRemotoValor
        {
            get { return FinanceiroLibrary.Lancamentos.LancamentoSistemasListValue.GetValor(FinanceiroLibrary.Lancamentos.LancamentoSistemasListValue.GetEnum(this._sistemaRemoto)); }
        }

        /// <summary>
        /// Sets the raw code directly, trimmed. Rules make it required and at most 20 characters.
        /// </summary>
        public string SistemaRemotoCodigo
        {
            get { return _sistemaRemoto; }
            set
            {
                if (value == null)
                    value = string.Empty;

                value = value.Trim();

                if (!_sistemaRemoto.Equals(value))
                {
                    _sistemaRemoto = value;
                    PropertyHasChanged("SistemaRemoto");
                    PropertyHasChanged("SistemaRemotoCodigo");
                }
            }
        }

        public string ServicoTipo
        {
            get { return _servicoTipo; }
            set
            {
                if (value == null)
                    value = string.Empty;

                value = value.Trim();

                if (!_servicoTipo.Equals(value))
                {
                    _servicoTipo = value;
                    PropertyHasChanged("ServicoTipo");
                }
            }
        }

        public Guid UnidadeOrganizacionalId
        {
            get { return _unidadeOrganizacionalId; }
            set
            {
                if (!_unidadeOrganizacionalId.Equals(value))
                {
                    _unidadeOrganizacionalId = value;
                    PropertyHasChanged("UnidadeOrganizacionalId");
                }
            }
        }

        public string Usuario
        {
            get { return _usuario; }
            set
            {
                if (value == null)
                    value = string.Empty;

                value = value.Trim();

                if (!_usuario.Equals(value))
                {
                    _usuario = value;
                    PropertyHasChanged("Usuario");
                }
            }
        }

        public bool NotaFiscalIntegrado
        {
            get { return _notaFiscalIntegrado; }
            set
            {
                if (!_notaFiscalIntegrado.Equals(value))
                {
                    _notaFiscalIntegrado = value;
                    PropertyHasChanged("NotaFiscalIntegrado");
                }
            }
        }

        /// <summary>
        /// Compares only the Date, and on a change replaces the whole SmartDate with one built from
        /// the new value.
        /// </summary>
        public DateTime NotaFiscalIntegradoDataHora
        {
            get { return _notaFiscalIntegradoDataHora.Date; }
            set
            {
                if (!_notaFiscalIntegradoDataHora.Date.Equals(value))
                {
                    _notaFiscalIntegradoDataHora = new SmartDate(value);
                    PropertyHasChanged("NotaFiscalIntegradoDataHora");
                }
            }
        }

        /// <summary>
        /// Shares the field with NotaFiscalIntegradoDataHora. Setting Text parses the string into
        /// that same SmartDate, and only the string property name is notified.
        /// </summary>
        public string NotaFiscalIntegradoDataHoraString
        {
            get { return _notaFiscalIntegradoDataHora.Text; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_notaFiscalIntegradoDataHora.Equals(value))
                {
                    _notaFiscalIntegradoDataHora.Text = value;
                    PropertyHasChanged("NotaFiscalIntegradoDataHoraString");
                }
            }
        }

        public bool ServicoIntegrado
        {
            get { return _servicoIntegrado; }
            set
            {
                if (!_servicoIntegrado.Equals(value))
                {
                    _servicoIntegrado = value;
                    PropertyHasChanged("ServicoIntegrado");
                }
            }
        }

        /// <summary>
        /// Replaces the SmartDate on a change, as the other DateTime setters do. The string twin
        /// below edits the same field.
        /// </summary>
        public DateTime ServicoIntegradoDataHora
        {
            get { return _servicoIntegradoDataHora.Date; }
            set
            {
                if (!_servicoIntegradoDataHora.Date.Equals(value))
                {
                    _servicoIntegradoDataHora = new SmartDate(value);
                    PropertyHasChanged("ServicoIntegradoDataHora");
                }
            }
        }

        /// <summary>
        /// Writes through SmartDate.Text onto the same field that ServicoIntegradoDataHora reads.
        /// </summary>
        public string ServicoIntegradoDataHoraString
        {
            get { return _servicoIntegradoDataHora.Text; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_servicoIntegradoDataHora.Equals(value))
                {
                    _servicoIntegradoDataHora.Text = value;
                    PropertyHasChanged("ServicoIntegradoDataHoraString");
                }
            }
        }

        public string ServicoIntegradoIdentificador
        {
            get { return _servicoIntegradoIdentificador; }
            set
            {
                if (value == null)
                    value = string.Empty;

                value = value.Trim();

                if (!_servicoIntegradoIdentificador.Equals(value))
                {
                    _servicoIntegradoIdentificador = value;
                    PropertyHasChanged("ServicoIntegradoIdentificador");
                }
            }
        }

        /// <summary>
        /// No rule limits this count, so any int, including a negative one, is accepted and saved.
        /// </summary>
        public int TentativaEnvioNumero
        {
            get { return _tentativaEnvioNumero; }
            set
            {
                if (!_tentativaEnvioNumero.Equals(value))
                {
                    _tentativaEnvioNumero = value;
                    PropertyHasChanged("TentativaEnvioNumero");
                }
            }
        }

        /// <summary>
        /// The string twin UltimaTentativaDataHoraString shares this field. A rule requires that
        /// string not to be empty.
        /// </summary>
        public DateTime UltimaTentativaDataHora
        {
            get { return _ultimaTentativaDataHora.Date; }
            set
            {
                if (!_ultimaTentativaDataHora.Date.Equals(value))
                {
                    _ultimaTentativaDataHora = new SmartDate(value);
                    PropertyHasChanged("UltimaTentativaDataHora");
                }
            }
        }

        /// <summary>
        /// Setting an empty string empties the date, which breaks the StringRequired rule on this
        /// property and makes the object invalid.
        /// </summary>
        public string UltimaTentativaDataHoraString
        {
            get { return _ultimaTentativaDataHora.Text; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_ultimaTentativaDataHora.Equals(value))
                {
                    _ultimaTentativaDataHora.Text = value;
                    PropertyHasChanged("UltimaTentativaDataHoraString");
                }
            }
        }

        public string UltimoMotivoErro
        {
            get { return _ultimoMotivoErro; }
            set
            {
                if (value == null)
                    value = string.Empty;

                value = value.Trim();

                if (!_ultimoMotivoErro.Equals(value))
                {
                    _ultimoMotivoErro = value;
                    PropertyHasChanged("UltimoMotivoErro");
                }
            }
        }

        /// <summary>
        /// Read-only and filled only by FetchObject. Insert and update never send it, so on a new
        /// object it holds the construction time until the row is fetched again.
        /// </summary>
        public DateTime IncluidoDataHora
        {
            get { return _incluidoDataHora.Date; }
        }

        public string IncluidoDataHoraString
        {
            get { return _incluidoDataHora.Text; }
        }

        /// <summary>
        /// Read-only, like IncluidoDataHora. It reflects the stored value only after a fetch.
        /// </summary>
        public DateTime UltimaAlteracaoDataHora
        {
            get { return _ultimaAlteracaoDataHora.Date; }
        }

        public string UltimaAlteracaoDataHoraString
        {
            get { return _ultimaAlteracaoDataHora.Text; }
        }

        /// <summary>
        /// The row version bytes from the last fetch, insert or update. They have no setter, so
        /// only data access changes them.
        /// </summary>
        [NotNotifyPropertyChange]
        public byte[] RegistroVersao
        {
            get { return _registroVersao; }
        }

        #endregion properties

        #region private methods

        /// <summary>
        /// CSLA uses this value for the object's identity, so two instances with the same Guid
        /// count as the same record.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        /// <summary>
        /// Has no rules of its own. AddBusinessRules calls it after the common rules, so anything
        /// added here runs after them.
        /// </summary>
        private void AddCustomRules()
        {

        }

        /// <summary>
        /// AddDependantProperty links each DateTime property to its string twin, so checking one
        /// also rechecks the other. Only the last-attempt date is required, and four string fields
        /// get length limits: ServicoNumero 50, SistemaRemotoCodigo 20, ServicoTipo 100 and Usuario
        /// 100.
        /// </summary>
        private void AddCommonRules()
        {
            this.ValidationRules.AddDependantProperty("NotaFiscalIntegradoDataHora", "NotaFiscalIntegradoDataHoraString", true);
            this.ValidationRules.AddDependantProperty("ServicoIntegradoDataHora", "ServicoIntegradoDataHoraString", true);
            this.ValidationRules.AddDependantProperty("UltimaTentativaDataHora", "UltimaTentativaDataHoraString", true);
            this.ValidationRules.AddRule(CommonRules.StringRequired, "UltimaTentativaDataHoraString");

            this.ValidationRules.AddRule(CommonRules.StringRequired, "ServicoNumero");
            this.ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("ServicoNumero", 50));

            this.ValidationRules.AddRule(CommonRules.StringRequired, "SistemaRemotoCodigo");
            this.ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("SistemaRemotoCodigo", 20));

            this.ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("ServicoTipo", 100));

            this.ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Usuario", 100));
        }

        #endregion private methods

        #region rules

        /// <summary>
        /// CSLA calls this to register rules. The common rules come before the custom ones.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion rules

        #region permissions

        /// <summary>
        /// Role checks against the current CSLA principal. None of the methods shown here call them
        /// before data access.
        /// </summary>
        public static bool CanGetObject()
        {
            return ApplicationContext.User.IsInRole("ServicoGet");
        }

        public static bool CanAddObject()
        {
            return ApplicationContext.User.IsInRole("ServicoAdd");
        }

        public static bool CanUpdateObject()
        {
            return ApplicationContext.User.IsInRole("ServicoUpdate");
        }

        public static bool CanDeleteObject()
        {
            return ApplicationContext.User.IsInRole("ServicoDelete");
        }

        #endregion permissions

        #region constructors

        /// <summary>
        /// Protected, so instances come from New, Get or the internal reader-based Get.
        /// </summary>
        protected ErpServico() { /* require use of factory methods */ }

        #endregion constructors

        #region factory methods

        /// <summary>
        /// Runs DataPortal_Create, which only checks rules. A new object therefore starts invalid,
        /// with ServicoNumero and SistemaRemotoCodigo empty.
        /// </summary>
        public static ErpServico New()
        {
            return DataPortal.Create<ErpServico>();
        }

        /// <summary>
        /// Fetches by Id through DataPortal_Fetch. If no row matches, the object comes back with
        /// default values instead of throwing, which TryGet detects with HasData.
        /// </summary>
        public static ErpServico Get(Guid id)
        {
            return DataPortal.Fetch<ErpServico>(new Criteria(id));
        }

        /// <summary>
        /// Deletes by Id through DataPortal_Delete without loading the object first.
        /// </summary>
        public static void Delete(Guid id)
        {
            DataPortal.Delete(new Criteria(id));
        }

        /// <summary>
        /// Builds an object from a reader that the caller has already positioned on a row. MarkOld
        /// makes a later Save run an update instead of an insert. A history snapshot is stored only
        /// if the object implements IHistoryLogging.
        /// </summary>
        internal static ErpServico Get(string databaseConnection, SafeDataReader dr)
        {
            var obj = new ErpServico();
            obj._databaseConnection = databaseConnection;
            obj.FetchObject(dr);
            obj.FetchChildren(dr);
            obj.MarkOld();
            if (obj is IHistoryLogging)
            {
                ((INoticeable)obj).StoreFields();
            }
            return obj;
        }

        /// <summary>
        /// Deletes on the caller's connection, but returns without doing anything for a new or
        /// unmodified object. MarkNew afterwards means a later Save would insert the row again.
        /// </summary>
        internal void Delete(OtmSqlConnection cn)
        {
            if (!IsDirty) return;
            if (base.IsNew) return;
            ExecuteDelete(cn, new Criteria(_id));

            if (this is IHistoryLogging)
            {
                ((INoticeable)this).NotifyDeleted();
                ((INoticeable)this).StoreFields();
            }
            this.MarkNew();
        }

        #endregion factory methods

        #region DataPortal Methods

        #region Create

        /// <summary>
        /// RunLocal keeps creation on the client, since it does nothing but check rules.
        /// </summary>
        [RunLocal]
        protected override void DataPortal_Create()
        {
            ValidationRules.CheckRules();
        }

        #endregion Create

        #region Fetch

        /// <summary>
        /// Always opens its own connection and ignores ExistingConnection. A failure to open is
        /// wrapped in DatabaseConnectionException before any command runs.
        /// </summary>
        private void DataPortal_Fetch(Criteria criteria)
        {
            using (var cn = new OtmSqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn.SqlConnection, ex);
                }
                ExecuteFetch(cn, criteria);
            }
        }

        /// <summary>
        /// Runs IntegradorErp_Servicos_Get for the Id. When ReadData returns false, the fields keep
        /// their defaults and only the rules are rechecked.
        /// </summary>
        private void ExecuteFetch(OtmSqlConnection cn, Criteria criteria)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "IntegradorErp_Servicos_Get";

                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // Records the connection string before reading, so it is set even when no row
                    // comes back.
                    _databaseConnection = cn.ConnectionString;
                    if (!ReadData(dr))
                    {
                        this.ValidationRules.CheckRules();
                        return;
                    }
                    FetchObject(dr);
                    FetchChildren(dr);
                }
            }
        }

        /// <summary>
        /// Copies the columns by name into the fields without raising change notifications. Any
        /// read or cast error is wrapped in DataReaderException. Each GetSmartDate call passes the
        /// field's current EmptyIsMin, so fetched dates keep the same empty convention and are read
        /// as local time.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _servicoNumero = dr.GetString("ServicoNumero");
                _sistemaRemoto = dr.GetString("SistemaRemoto");
                _servicoTipo = dr.GetString("ServicoTipo");
                _unidadeOrganizacionalId = dr.GetGuid("UnidadeOrganizacionalId");
                _usuario = dr.GetString("Usuario");
                _notaFiscalIntegrado = dr.GetBoolean("NotaFiscalIntegrado");
                _notaFiscalIntegradoDataHora = dr.GetSmartDate("NotaFiscalIntegradoDataHora", this._notaFiscalIntegradoDataHora.EmptyIsMin, DateTimeKind.Local);
                _servicoIntegrado = dr.GetBoolean("ServicoIntegrado");
                _servicoIntegradoDataHora = dr.GetSmartDate("ServicoIntegradoDataHora", this._servicoIntegradoDataHora.EmptyIsMin, DateTimeKind.Local);
                _tentativaEnvioNumero = dr.GetInt32("TentativaEnvioNumero");
                _ultimaTentativaDataHora = dr.GetSmartDate("UltimaTentativaDataHora", this._ultimaTentativaDataHora.EmptyIsMin, DateTimeKind.Local);
                _servicoIntegradoIdentificador = dr.GetString("ServicoIntegradoIdentificador");
                _ultimoMotivoErro = dr.GetString("UltimoMotivoErro");
                _incluidoDataHora = dr.GetSmartDate("IncluidoDataHora", this._incluidoDataHora.EmptyIsMin, DateTimeKind.Local);
                _ultimaAlteracaoDataHora = dr.GetSmartDate("UltimaAlteracaoDataHora", this._ultimaAlteracaoDataHora.EmptyIsMin, DateTimeKind.Local);
                _registroVersao = (byte[])dr["RegistroVersao"];
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
            // Checks the rules after loading, so a stored row that breaks them, for example an
            // empty ServicoNumero, shows up as invalid.
            this.ValidationRules.CheckRules();
        }

        /// <summary>
        /// Reads nothing, because the object has no child collections to load.
        /// </summary>
        private void FetchChildren(SafeDataReader dr)
        {

        }

        #endregion Fetch

        #region Insert

        /// <summary>
        /// With ExistingConnection set, inserts on it and returns. Otherwise it opens its own
        /// connection, which is disposed at the end of the using block. Children are saved after
        /// the row in both paths.
        /// </summary>
        protected override void DataPortal_Insert()
        {
            if (_existingConnection != null)
            {
                this.ExecuteInsert(this._existingConnection);
                this.UpdateChildren(this._existingConnection);
                return;
            }
            using (var cn = new OtmSqlConnection(Database.MELMELINConnection))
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

        /// <summary>
        /// Inserts through IntegradorErp_Servicos_Add. CheckDataBaseRules throws on every path, so
        /// the version read-back below runs only after a successful insert.
        /// </summary>
        private void ExecuteInsert(OtmSqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "IntegradorErp_Servicos_Add";
                AddInsertParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                    _databaseConnection = cn.ConnectionString;
                }
                catch (System.Data.SqlClient.SqlException ex)
                {
                    this.CheckDataBaseRules(ex);
                }
                _registroVersao = (byte[])cm.Parameters["@NewRegistroVersao"].Value;
            }
        }

        private void AddInsertParameters(OtmSqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@ServicoNumero", _servicoNumero);
            cm.Parameters.AddWithValue("@SistemaRemoto", _sistemaRemoto);
            cm.Parameters.AddWithValue("@ServicoTipo", _servicoTipo);
            cm.Parameters.AddWithValue("@UnidadeOrganizacionalId", _unidadeOrganizacionalId);
            cm.Parameters.AddWithValue("@Usuario", _usuario);
            cm.Parameters.AddWithValue("@NotaFiscalIntegrado", _notaFiscalIntegrado);
            cm.Parameters.AddWithValue("@NotaFiscalIntegradoDataHora", _notaFiscalIntegradoDataHora.DBValue);
            cm.Parameters.AddWithValue("@ServicoIntegrado", _servicoIntegrado);
            cm.Parameters.AddWithValue("@ServicoIntegradoDataHora", _servicoIntegradoDataHora.DBValue);
            cm.Parameters.AddWithValue("@ServicoIntegradoIdentificador", _servicoIntegradoIdentificador);
            cm.Parameters.AddWithValue("@TentativaEnvioNumero", _tentativaEnvioNumero);
            cm.Parameters.AddWithValue("@UltimaTentativaDataHora", _ultimaTentativaDataHora.DBValue);
            cm.Parameters.AddWithValue("@UltimoMotivoErro", _ultimoMotivoErro);
            cm.Parameters.Add("@NewRegistroVersao", System.Data.SqlDbType.Timestamp);
            cm.Parameters["@NewRegistroVersao"].Direction = System.Data.ParameterDirection.Output;
        }

        #endregion Insert

        #region Update

        /// <summary>
        /// Runs the UPDATE only when the object is dirty, but always calls UpdateChildren, so a
        /// clean object with changed children still reaches them.
        /// </summary>
        protected override void DataPortal_Update()
        {
            if (this._existingConnection != null)
            {
                if (this.IsDirty)
                    this.ExecuteUpdate(this._existingConnection);
                UpdateChildren(this._existingConnection);
                return;
            }
            using (var cn = new OtmSqlConnection(Database.MELMELINConnection))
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
                    this.ExecuteUpdate(cn);
                UpdateChildren(cn);
            }
        }

        /// <summary>
        /// Updates through IntegradorErp_Servicos_Update. As with insert, a SqlException always
        /// ends in a throw, so RegistroVersao is refreshed only on success.
        /// </summary>
        private void ExecuteUpdate(OtmSqlConnection cn)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "IntegradorErp_Servicos_Update";
                AddUpdateParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    this.CheckDataBaseRules(ex);
                }
                _registroVersao = (byte[])cm.Parameters["@NewRegistroVersao"].Value;
            }
        }

        private void AddUpdateParameters(OtmSqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@ServicoNumero", _servicoNumero);
            cm.Parameters.AddWithValue("@SistemaRemoto", _sistemaRemoto);
            cm.Parameters.AddWithValue("@ServicoTipo", _servicoTipo);
            cm.Parameters.AddWithValue("@UnidadeOrganizacionalId", _unidadeOrganizacionalId);
            cm.Parameters.AddWithValue("@Usuario", _usuario);
            cm.Parameters.AddWithValue("@NotaFiscalIntegrado", _notaFiscalIntegrado);
            cm.Parameters.AddWithValue("@NotaFiscalIntegradoDataHora", _notaFiscalIntegradoDataHora.DBValue);
            cm.Parameters.AddWithValue("@ServicoIntegrado", _servicoIntegrado);
            cm.Parameters.AddWithValue("@ServicoIntegradoDataHora", _servicoIntegradoDataHora.DBValue);
            cm.Parameters.AddWithValue("@ServicoIntegradoIdentificador", _servicoIntegradoIdentificador);
            cm.Parameters.AddWithValue("@TentativaEnvioNumero", _tentativaEnvioNumero);
            cm.Parameters.AddWithValue("@UltimaTentativaDataHora", _ultimaTentativaDataHora.DBValue);
            cm.Parameters.AddWithValue("@UltimoMotivoErro", _ultimoMotivoErro);
            cm.Parameters.AddWithValue("@RegistroVersao", _registroVersao);
            cm.Parameters.Add("@NewRegistroVersao", System.Data.SqlDbType.Timestamp);
            cm.Parameters["@NewRegistroVersao"].Direction = System.Data.ParameterDirection.Output;
        }

        #endregion Update

        #region Update Children

        /// <summary>
        /// Does nothing, because there are no children, though insert and update still call it.
        /// </summary>
        private void UpdateChildren(OtmSqlConnection cn)
        {

        }

        #endregion Update Children

        #region Self Delete

        /// <summary>
        /// CSLA routes Save on an object marked for deletion here, and this reuses the
        /// criteria-based delete with the object's own Id.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new Criteria(this._id));
        }

        #endregion Self Delete

        #region Delete

        /// <summary>
        /// Uses ExistingConnection when set, otherwise opens and disposes its own connection. It
        /// does not change the object's state flags.
        /// </summary>
        private void DataPortal_Delete(Criteria criteria)
        {
            if (this._existingConnection != null)
            {
                this.ExecuteDelete(this._existingConnection, criteria);
                return;
            }
            using (var cn = new OtmSqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn.SqlConnection, ex);
                }
                this.ExecuteDelete(cn, criteria);
            }
        }

        /// <summary>
        /// Runs IntegradorErp_Servicos_Delete for the criteria Id, and passes any SqlException to
        /// CheckDataBaseRules.
        /// </summary>
        private void ExecuteDelete(OtmSqlConnection cn, Criteria criteria)
        {
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "IntegradorErp_Servicos_Delete";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (System.Data.SqlClient.SqlException ex)
                {
                    this.CheckDataBaseRules(ex);
                }
            }
        }

        #endregion Delete

        public override ErpServico Save()
        {
            return base.Save();
        }

        /// <summary>
        /// Always throws. A message naming the ServicoNumero/SistemaRemoto index becomes a
        /// DatabaseValidationException formatted with the current ServicoNumero, for example when a
        /// second record reuses the same number for the same remote system. Error number 50000
        /// becomes the edited-by-another-user message, and any other SqlException is rethrown.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            if (ex.Message.Contains("IX_IntegradorErp_Servicos_ServicoNumero_SistemaRemoto"))
            {
                throw new DatabaseValidationException(string.Format(MensagemRestricao.IX_IntegradorErp_Servicos_ServicoNumero_SistemaRemoto, _servicoNumero));
            }
            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(SIVWinMensagens.MensagemErro.RegistroEditadoPorOutroUsuario);
            }
            throw ex;
        }

        #endregion DataPortal Methods

        #region safe methods

        /// <summary>
        /// Same as the three-argument TryGet with verificarHasData set to true.
        /// </summary>
        public static Mensagem TryGet(Guid id, out ErpServico businessObject)
        {
            return TryGet(id, out businessObject, true);
        }

        /// <summary>
        /// A fetch exception is handled by CatchGetBlock, and the method returns with
        /// businessObject null. When verificarHasData is true and the fetched object has no data,
        /// it returns the not-found message formatted with the type name, while businessObject
        /// still holds that empty object.
        /// </summary>
        public static Mensagem TryGet(Guid id, out ErpServico businessObject, bool verificarHasData)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                return mensagem;
            }

            if (verificarHasData)
            {
                if (!businessObject.HasData)
                {
                    mensagem = new Mensagem(String.Format(MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                    return mensagem;
                }
            }

            return mensagem;
        }

        /// <summary>
        /// On failure CatchNewBlock fills the message and businessObject stays null.
        /// </summary>
        public static Mensagem TryNew(out ErpServico businessObject)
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
        /// Delete exceptions go through CatchDeleteBlock into the returned message instead of
        /// propagating.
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
        /// On success the ref parameter is replaced by the instance that Save returns. On a save
        /// exception it keeps the object passed in.
        /// </summary>
        public static Mensagem TrySave(ref ErpServico businessObject)
        {
            Mensagem mensagem = new Mensagem();

            try
            {
                // Throwing and catching here puts the stack trace into the ArgumentoNulo message.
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
                // An invalid object is not saved. The message lists the broken rules, such as an
                // empty ServicoNumero.
                if (!businessObject.IsValid)
                {
                    mensagem = new Mensagem(String.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return mensagem;
                }
                // ApplyEdit commits any pending edit level before Save, since CSLA saves the
                // object as it stands after the commit.
                businessObject.ApplyEdit();

                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        #endregion safe methods

        #region criteria

        /// <summary>
        /// Serializable so it can travel through the data portal. It carries only the Id, which
        /// Fetch and Delete use to select the row.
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

        #endregion criteria
    }
}
