/*
 * Editable CSLA business object for the single GNV record tied to one service id, holding reducer,
 * CAGN, seal and installer fields plus a child list of cylinders. Callers go through the static
 * factories, which route through DataPortal to the private or overridden DataPortal_ methods
 * selected by the nested Criteria type. Creation reads no parent row and only loads the cylinder
 * list, while fetch, insert, update and delete each open a connection and call a stored procedure.
 * The cylinder list is saved after the parent row is written. IsValid and IsDirty combine the
 * parent's own state with the list's, and Save refuses an invalid, undeleted object before any
 * database work. The row version byte array is read on fetch, sent back on update and replaced
 * from an output parameter after each insert or update.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using OtimizaCsla;

namespace SIV.Library.Gnv
{
    [Serializable()]
    public class GNV : PrincipalLibrary.Historicos.HistoricoBusinessBase<GNV>
    {
        #region Campos Locais
        /// <summary>
        /// Strings start empty, not null, so the setters' Equals calls and the length rules always
        /// have a value to test.
        /// </summary>
        private string _redutorMarca = string.Empty;
        private string _redutorNumeroSerie = string.Empty;
        private string _numeroCertificacaoOutros = string.Empty;
        /// <summary>
        /// The three CAGN fields start as "ND" rather than empty, so a new object already passes
        /// their StringRequired rules; "ND" also fits CagnNumero's 8-character limit.
        /// </summary>
        private string _cagnNomeEmpresa = "ND";
        private string _cagnNomeKit = "ND";
        private string _cagnNumero = "ND";
        private string _instaladorNome = string.Empty;
        private string _seloNumero = string.Empty;
        private string _instaladorIdentificacao = string.Empty;
        /// <summary>
        /// A fresh Guid is made for every new instance and sent to AddGNV on insert; a fetch
        /// overwrites it with the stored value. It is also the identity returned by GetIdValue.
        /// </summary>
        private Guid _registroId = Guid.NewGuid();


        private int _servicoId;
        private int _numeroAtestadoQualidade;
        private byte[] _registroVersao;
        /// <summary>
        /// Assigned only in DataPortal_Create, from the list's ToString at that moment; fetch and
        /// save do not refresh it.
        /// </summary>
        private string _cilindrosString;
        /// <summary>
        /// Loaded by GNVCilindroList.Get in both create and fetch, and replaced by the result of
        /// its own Save or by AtualizarCilindros.
        /// </summary>
        private GNVCilindroList _cilindros;
        #endregion

        #region Propriedades

        /// <summary>
        /// Read-only key; it is set only from Criteria on create or from the fetched row, and it
        /// drives every fetch, delete and child load.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        [NotNotifyPropertyChange]
        public int ServicoId
        {
            get
            {
                CanReadProperty("ServicoId", true);
                return _servicoId;
            }
        }

        public string RedutorMarca
        {
            get
            {
                CanReadProperty("RedutorMarca", true);
                return _redutorMarca;
            }
            // Null becomes empty. PropertyHasChanged runs only when the text really differs, and
            // it marks the object dirty and reruns this property's rules.
            set
            {
                CanWriteProperty("RedutorMarca", true);
                if (value == null) value = string.Empty;
                if (!_redutorMarca.Equals(value))
                {
                    _redutorMarca = value;
                    PropertyHasChanged("RedutorMarca");
                }
            }
        }

        public string RedutorNumeroSerie
        {
            get
            {
                CanReadProperty("RedutorNumeroSerie", true);
                return _redutorNumeroSerie;
            }
            set
            {
                CanWriteProperty("RedutorNumeroSerie", true);
                if (value == null) value = string.Empty;
                if (!_redutorNumeroSerie.Equals(value))
                {
                    _redutorNumeroSerie = value;
                    PropertyHasChanged("RedutorNumeroSerie");
                }
            }
        }

        public string NumeroCertificacaoOutros
        {
            get
            {
                CanReadProperty("NumeroCertificacaoOutros", true);
                return _numeroCertificacaoOutros;
            }
            set
            {
                CanWriteProperty("NumeroCertificacaoOutros", true);
                if (value == null) value = string.Empty;
                if (!_numeroCertificacaoOutros.Equals(value))
                {
                    _numeroCertificacaoOutros = value;
                    PropertyHasChanged("NumeroCertificacaoOutros");
                }
            }
        }

        public string CagnNomeEmpresa
        {
            get
            {
                CanReadProperty("CagnNomeEmpresa", true);
                return _cagnNomeEmpresa;
            }
            // Assigning null stores an empty string, which then breaks this property's
            // StringRequired rule even though the field started as "ND".
            set
            {
                CanWriteProperty("CagnNomeEmpresa", true);
                if (value == null) value = string.Empty;
                if (!_cagnNomeEmpresa.Equals(value))
                {
                    _cagnNomeEmpresa = value;
                    PropertyHasChanged("CagnNomeEmpresa");
                }
            }
        }

        public string CagnNomeKit
        {
            get
            {
                CanReadProperty("CagnNomeKit", true);
                return _cagnNomeKit;
            }
            set
            {
                CanWriteProperty("CagnNomeKit", true);
                if (value == null) value = string.Empty;
                if (!_cagnNomeKit.Equals(value))
                {
                    _cagnNomeKit = value;
                    PropertyHasChanged("CagnNomeKit");
                }
            }
        }

        public string CagnNumero
        {
            get
            {
                CanReadProperty("CagnNumero", true);
                return _cagnNumero;
            }
            set
            {
                CanWriteProperty("CagnNumero", true);
                if (value == null) value = string.Empty;
                if (!_cagnNumero.Equals(value))
                {
                    _cagnNumero = value;
                    PropertyHasChanged("CagnNumero");
                }
            }
        }

        public string InstaladorNome
        {
            get { return _instaladorNome; }
            // Optional field: it has only a 50-character limit and no required rule, so an empty
            // value is valid.
            set
            {
                CanWriteProperty("InstaladorNome", true);
                if (value == null) value = string.Empty;
                if (!_instaladorNome.Equals(value))
                {
                    _instaladorNome = value;
                    PropertyHasChanged("InstaladorNome");
                }
            }
        }

        public int NumeroAtestadoQualidade
        {
            get
            {
                CanReadProperty("NumeroAtestadoQualidade");
                return _numeroAtestadoQualidade;
            }
            // As an int it needs no null handling, and no validation rule covers it, so any value
            // including zero is accepted.
            set
            {
                CanWriteProperty("NumeroAtestadoQualidade", true);
                if (!_numeroAtestadoQualidade.Equals(value))
                {
                    _numeroAtestadoQualidade = value;
                    PropertyHasChanged("NumeroAtestadoQualidade");
                }
            }
        }

        public string SeloNumero
        {
            get
            {
                CanReadProperty("SeloNumero", true);
                return _seloNumero;
            }
            // The field stores the trimmed text but is compared with the untrimmed input. With
            // "ABC" stored, assigning " ABC " counts as a change, stores "ABC" again and still
            // raises PropertyHasChanged.
            set
            {
                CanWriteProperty("SeloNumero", true);
                if (value == null) value = string.Empty;
                if (!_seloNumero.Equals(value))
                {
                    _seloNumero = value.Trim();
                    PropertyHasChanged("SeloNumero");
                }
            }
        }

        /// <summary>
        /// Optional like InstaladorNome: it is limited only to 50 characters.
        /// </summary>
        public string InstaladorIdentificacao
        {
            get
            {
                CanReadProperty("InstaladorIdentificacao", true);
                return _instaladorIdentificacao;
            }
            set
            {
                CanWriteProperty("InstaladorIdentificacao", true);
                if (value == null) value = string.Empty;
                if (!_instaladorIdentificacao.Equals(value))
                {
                    _instaladorIdentificacao = value;
                    PropertyHasChanged("InstaladorIdentificacao");
                }
            }
        }

        [NotNotifyPropertyChange]
        public Guid RegistroId
        {
            get { return _registroId; }
        }

        [NotNotifyPropertyChange]
        public byte[] RegistroVersao
        {
            get
            {
                CanReadProperty("RegistroVersao", true);
                return _registroVersao;
            }
        }

        /// <summary>
        /// Exposes the live list object, so edits made through it show up in this object's IsValid
        /// and IsDirty.
        /// </summary>
        [NotNotifyPropertyChange]
        public GNVCilindroList Cilindros
        {
            get
            {
                CanReadProperty("Cilindros", true);
                return _cilindros;
            }
        }

        public string CilindrosString
        {
            get {
                CanReadProperty("Cilindros", true);
                return _cilindrosString;
            }
        }
        #endregion

        #region Métodos

        /// <summary>
        /// Builds a text report with the parent's broken rules if any, followed by each invalid
        /// cylinder's broken rules. An empty cylinder list adds nothing here, so the text can be
        /// empty while IsValid is false.
        /// </summary>
        public string ObterListaBrokenRules()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
           
            if (!base.IsValid)
                sb.AppendLine(BrokenRulesCollection.ToString());

            foreach(GNVCilindroChild cil in _cilindros)
            {
                if (!cil.IsValid)
                    sb.AppendLine(cil.BrokenRulesCollection.ToString());
            }
            return sb.ToString();
        }

        /// <summary>
        /// Requires at least one cylinder. A record whose fields all pass but has zero cylinders is
        /// invalid, so Save throws ValidationException.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                return base.IsValid && _cilindros.IsValid && _cilindros.Count > 0;
            }
        }

        /// <summary>
        /// A change only inside the cylinder list makes the object dirty, so Save still reaches
        /// DataPortal_Update. There the parent UPDATE is skipped because that check uses
        /// base.IsDirty alone.
        /// </summary>
        public override bool IsDirty
        {
            get
            {
                return base.IsDirty || _cilindros.IsDirty;
            }
        }

        /// <summary>
        /// The base class uses this value as the object's identity, so two instances with the same
        /// RegistroId count as the same object.
        /// </summary>
        protected override object GetIdValue()
        {
            return _registroId;
        }

        #endregion // Métodos

        #region Regras de Negócio de Validação
        private void AddCustomRules()
        {
        }

        #region Regras Comuns de Validação

        /// <summary>
        /// NumeroCertificacaoOutros is required but has no length limit. InstaladorIdentificacao
        /// and InstaladorNome have only a length limit, so both may be empty.
        /// NumeroAtestadoQualidade has no rule at all.
        /// </summary>
        private void AddCommonRules()
        {
            ValidationRules.AddRule(CommonRules.StringRequired, "RedutorMarca");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("RedutorMarca", 50));

            ValidationRules.AddRule(CommonRules.StringRequired, "RedutorNumeroSerie");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("RedutorNumeroSerie", 50));

            ValidationRules.AddRule(CommonRules.StringRequired, "NumeroCertificacaoOutros");

            ValidationRules.AddRule(CommonRules.StringRequired, "CagnNomeEmpresa");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("CagnNomeEmpresa", 100));

            ValidationRules.AddRule(CommonRules.StringRequired, "CagnNomeKit");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("CagnNomeKit", 50));

            ValidationRules.AddRule(CommonRules.StringRequired, "CagnNumero");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("CagnNumero", 8));

            ValidationRules.AddRule(CommonRules.StringRequired, "SeloNumero");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("SeloNumero", 50));

            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("InstaladorIdentificacao", 50));

            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("InstaladorNome", 50));
        }

        /// <summary>
        /// Implement AddBusinessRules() to define the
        /// validation rules for this type.
        /// </summary>
        protected override void AddBusinessRules()
        {
            // Common rules are registered before custom ones, so any rule added in AddCustomRules
            // runs after the field checks above.
            AddCommonRules();
            AddCustomRules();
        }
        #endregion
        #endregion

        #region Regras de Negócio de Autorização

        protected override void AddAuthorizationRules()
        {
            
        }

        /// <summary>
        /// Indica se o usuario atual pode ler informações
        /// no objeto.
        /// </summary>
        /// <returns>Verdadeiro caso o usuario possa</returns>
        public static bool CanGetObject()
        {
            if (ApplicationContext.User.IsInRole("DadosAdicionaisGet"))
                return true;
            return false;
        }

        /// <summary>
        /// Indica se o usuario atual pode incluir informações
        /// no objeto.
        /// </summary>
        /// <returns>Verdadeiro caso o usuario possa</returns>
        public static bool CanAddObject()
        {
            if (ApplicationContext.User.IsInRole("DadosAdicionaisAdd"))
                return true;
            return false;
        }

        /// <summary>
        /// Indica se o usuario atual pode atualizar informações
        /// no objeto.
        /// </summary>
        /// <returns>Verdadeiro caso o usuario possa</returns>
        public static bool CanUpdateObject()
        {
            if (ApplicationContext.User.IsInRole("DadosAdicionaisUpdate"))
                return true;
            return false;
        }

        /// <summary>
        /// Indica se o usuario atual pode remover informações do
        /// no objeto.
        /// </summary>
        /// <returns>Verdadeiro caso o usuario possa</returns>
        public static bool CanDeleteObject()
        {
            if (ApplicationContext.User.IsInRole("DadosAdicionaisDelete"))
                return true;
            return false;
        }

        #endregion
        #region Construtor

        /// <summary>
        /// Private so instances come only from the factories; DataPortal builds the object through
        /// this constructor before calling the matching DataPortal_ method.
        /// </summary>
        private GNV() { }

        #endregion

        #region Factory Methods

        /// <summary>
        /// RunLocal makes DataPortal_Create run on the client. No parent row is read, but the
        /// cylinders already stored for this service id are loaded.
        /// </summary>
        public static GNV NewGNV(int servicoId)
        {
            return DataPortal.Create<GNV>(new Criteria(servicoId));
        }

        /// <summary>
        /// When the stored procedure returns no row, FetchObject throws RowNotFoundException, which
        /// surfaces through DataPortal.
        /// </summary>
        public static GNV GetGNV(int servicoId)
        {
            return DataPortal.Fetch<GNV>(new Criteria(servicoId));
        }

        /// <summary>
        /// Deletes by service id straight away without loading the object first; it reaches the
        /// same private DataPortal_Delete as DeleteSelf.
        /// </summary>
        public static void DeleteGNV(int servicoId)
        {
            DataPortal.Delete(new Criteria(servicoId));
        }

        #endregion // Factory Methods

        #region Comandos de Acesso a Dados

        /// <summary>
        /// Serializable because it travels through DataPortal; its type is what selects the private
        /// DataPortal_Create, Fetch and Delete overloads.
        /// </summary>
        [Serializable()]
        private class Criteria
        {
            public int ServicoId;
            public Criteria(int servicoId)
            {
                ServicoId = servicoId;
            }
        }

        /// <summary>
        /// The check is skipped for deleted objects, so a deletion goes ahead even when rules are
        /// broken. The message lists the parent's rule descriptions one per line, then each
        /// cylinder's with a zero-based index; a broken rule "X" on the second cylinder gives
        /// "Cilindro 1: X".
        /// </summary>
        public override GNV Save()
        {
            if (!IsValid && !IsDeleted)
            {
                string msg = string.Empty;
                foreach (BrokenRule br in BrokenRulesCollection)
                {
                    msg += br.Description + "\r\n";
                }

                for (int i = 0; i < _cilindros.Count; i++)
                {
                    GNVCilindroChild gcc = _cilindros[i];
                    if (!gcc.IsValid)
                    {
                        foreach (BrokenRule br in gcc.BrokenRulesCollection)
                        {
                            msg += string.Format("Cilindro {0}: {1}\r\n", i.ToString(), br.Description);
                        }
                    }
                }
                throw new ValidationException(msg);
            }

            // The base Save picks insert, update or delete from the object's IsNew and IsDeleted
            // state.
            return base.Save();
        }

        [RunLocal]
        private void DataPortal_Create(Criteria criteria)
        {
                // Rules are checked at the end so that missing required fields, such as the empty
                // RedutorMarca, are broken as soon as the object exists.
                _servicoId = criteria.ServicoId;
                _cilindros = SIV.Library.Gnv.GNVCilindroList.Get(_servicoId);
                _cilindrosString = _cilindros.ToString();
                ValidationRules.CheckRules();
        }

        private void DataPortal_Fetch(Criteria criteria)
        {
            // Only a failure to open the connection is wrapped in DatabaseConnectionException;
            // errors raised later propagate unchanged.
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch(Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
                
                ExecuteFetch(cn, criteria);
            }
        }

        /// <summary>
        /// The order of steps matters. Fields are filled first, rules are checked against the
        /// loaded values, and only then is the cylinder list loaded.
        /// </summary>
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "GetGnv";
                cm.Parameters.AddWithValue("@ServicoId", criteria.ServicoId);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    FetchObject(dr);
                    ValidationRules.CheckRules();
                    FetchChildren(dr);
                }
            }
        }

        /// <summary>
        /// Reads only the first row and ignores any others. Any failure while reading or casting a
        /// column is wrapped in DataReaderException.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            if (!dr.Read())
                throw new RowNotFoundException();

            try
            {
                _servicoId = dr.GetInt32("ServicoId");
                _redutorMarca = dr.GetString("RedutorMarca");
                _redutorNumeroSerie = dr.GetString("RedutorNumeroSerie");
                _numeroCertificacaoOutros = dr.GetString("NumeroCertificacaoOutros");
                _cagnNomeEmpresa = dr.GetString("CagnNomeEmpresa");
                _cagnNomeKit = dr.GetString("CagnNomeKit");
                _numeroAtestadoQualidade = dr.GetInt32("NumeroAtestadoQualidade");
                _cagnNumero = dr.GetString("CagnNumero");
                _seloNumero = dr.GetString("SeloNumero");
                _instaladorIdentificacao = dr.GetString("InstaladorIdentificacao");
                _instaladorNome = dr.GetString("InstaladorNome");

                _registroId = dr.GetGuid("RegistroId");
                _registroVersao = (byte[])dr["RegistroVersao"];
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
            // Loads the list by service id through GNVCilindroList.Get rather than from this
            // reader.
            _cilindros = GNVCilindroList.Get(_servicoId);
        }

        /// <summary>
        /// The parent row is inserted before the cylinder list is saved, so the children are
        /// written after the parent exists.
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
        /// CheckDataBaseRules throws in every branch, so the output version is read only after
        /// ExecuteNonQuery succeeds.
        /// </summary>
        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "AddGNV";

                AddInsertParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }

                _registroVersao = (byte[])cm.Parameters["@NewRegistroVersao"].Value;
            }
        }

        /// <summary>
        /// Insert sends RegistroId and no version, whereas update sends the current version and no
        /// RegistroId. Both return the new version through the Timestamp output parameter.
        /// </summary>
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@ServicoId", _servicoId);
            cm.Parameters.AddWithValue("@RedutorMarca", _redutorMarca);
            cm.Parameters.AddWithValue("@RedutorNumeroSerie", _redutorNumeroSerie);
            cm.Parameters.AddWithValue("@NumeroCertificacaoOutros", _numeroCertificacaoOutros);
            cm.Parameters.AddWithValue("@CagnNomeEmpresa", _cagnNomeEmpresa);
            cm.Parameters.AddWithValue("@CagnNomeKit", _cagnNomeKit);
            cm.Parameters.AddWithValue("@CagnNumero", _cagnNumero);
            cm.Parameters.AddWithValue("@SeloNumero", _seloNumero);
            cm.Parameters.AddWithValue("@InstaladorIdentificacao", _instaladorIdentificacao);
            cm.Parameters.AddWithValue("@InstaladorNome", _instaladorNome);
            cm.Parameters.AddWithValue("@NumeroAtestadoQualidade", _numeroAtestadoQualidade);

            cm.Parameters.AddWithValue("@RegistroId", _registroId);
            cm.Parameters.Add("@NewRegistroVersao", System.Data.SqlDbType.Timestamp);
            cm.Parameters["@NewRegistroVersao"].Direction = System.Data.ParameterDirection.Output;
        }

        /// <summary>
        /// Connection handling matches DataPortal_Insert.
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
                
                // base.IsDirty ignores the cylinder list, so when only cylinders changed no UPDATE
                // runs and _registroVersao keeps its previous value.
                if (base.IsDirty)
                {
                    ExecuteUpdate(cn);
                }
                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using(SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "UpdateGNV";

                AddUpdateParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }

                _registroVersao = (byte[])cm.Parameters["@NewRegistroVersao"].Value;
            }
        }

        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@ServicoId", _servicoId);
            cm.Parameters.AddWithValue("@RedutorMarca", _redutorMarca);
            cm.Parameters.AddWithValue("@RedutorNumeroSerie", _redutorNumeroSerie);
            cm.Parameters.AddWithValue("@NumeroCertificacaoOutros", _numeroCertificacaoOutros);
            cm.Parameters.AddWithValue("@CagnNomeEmpresa", _cagnNomeEmpresa);
            cm.Parameters.AddWithValue("@CagnNomeKit", _cagnNomeKit);
            cm.Parameters.AddWithValue("@CagnNumero", _cagnNumero);
            cm.Parameters.AddWithValue("@SeloNumero", _seloNumero);
            cm.Parameters.AddWithValue("@InstaladorIdentificacao", _instaladorIdentificacao);
            cm.Parameters.AddWithValue("@InstaladorNome", _instaladorNome);
            cm.Parameters.AddWithValue("@NumeroAtestadoQualidade", _numeroAtestadoQualidade);

            // This is the version read at fetch or returned by the last insert or update.
            cm.Parameters.AddWithValue("@RegistroVersao", _registroVersao);
            cm.Parameters.Add("@NewRegistroVersao", System.Data.SqlDbType.Timestamp);
            cm.Parameters["@NewRegistroVersao"].Direction = System.Data.ParameterDirection.Output;
        }


        /// <summary>
        /// Save on the list returns the saved instance, so the field must be reassigned or it would
        /// keep pointing at the object that existed before saving.
        /// </summary>
        private void UpdateChildren(SqlConnection cn)
        {
            _cilindros = _cilindros.Save();
        }

        /// <summary>
        /// Runs when a Save is made on an object marked for deletion, and reuses the delete by
        /// service id.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new Criteria(_servicoId));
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
        /// The delete is keyed only by ServicoId; no row version is sent.
        /// </summary>
        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "DeleteGNV";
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

        #region Chamada de Mensagem de Erro
        /// <summary>
        /// Every branch throws. Error number 50000 is tested first, then constraint names are
        /// matched in the message text.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            // See if this is a known error from the stored procedure
            if (ex.Number == 50000)
            {
                // This would indicate a stored procedure business rule
                throw new DatabaseValidationException(SIVWinMensagens.MensagemErro.RegistroEditadoPorOutroUsuario);
            }
            else if ((ex.Message.Contains("PK_Gnv_1")))
            {
                // The service id fills the message's {0} placeholder.
                throw new DatabaseValidationException(string.Format(SIV.Library.MensagemRestricao.PK_MensagemGenerica, _servicoId.ToString()));
            }
            else if ((ex.Message.Contains("FK_GNV_Servicos")))
            {
                throw new DatabaseValidationException(string.Format(SIV.Library.MensagemRestricao.FK_GNV_Servicos));
            }
            else
            {
                // Some other exception occurred.
                throw ex;
            }
        }
        #endregion

        /// <summary>
        /// Copiar Dados da Consulta do Soap do IPEM
        /// </summary>
        public void CopiarDadosConsulta(OWSSivwin.Data.CilindroItem[] cilindros)
        {
            // Goes through the Cilindros property, so its read-permission check runs before the
            // list copies the data.
            Cilindros.CopiarDadosConsulta(cilindros);
        }

        /// <summary>
        /// A null argument is ignored and the current list is kept. A new list immediately changes
        /// what IsValid and IsDirty report.
        /// </summary>
        public void AtualizarCilindros(GNVCilindroList cilindros)
        {
            if (cilindros != null)
                this._cilindros = cilindros;
        }
    }
}
