/*
 * Represents one photographic process record as a CSLA editable business object. Its properties
 * hold the plate readings, the vehicle class and the confirmation data, and each setter turns null
 * strings into empty ones and notifies the framework only on a real change. The static factory,
 * delete and Try methods go through the CSLA data portal, which calls the private DataPortal_
 * methods. Those methods run the GetProcesso, AddProcesso, UpdateProcesso and DeleteProcesso
 * stored procedures and carry a row-version value between saves. EnviarParaUgc builds a request
 * from the record and its photos, sends it through Portal and, on success, stores the confirmation
 * and saves; RemoverDaUgc removes it remotely and then clears the local confirmation. Deleting a
 * process first deletes its photos and videos, and static cleanup methods delete processes never
 * linked to an inspection.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.ComponentModel;

using Csla;
using Csla.Data;
using Csla.Validation;

using Otimiza;

using OtimizaCsla;

using OtimizaCoreSF;

using SIV.Library.Listas.ModoReconhecimentoPlaca;

using SIV.Library.Inspecoes;
using SIV.Library.Fotos;
using SIV.Library.Videos;
using SIV.Library.Usuarios;

using UgcWebReference.Library;
using UgcWebReference.Library.UgcWebService;

using SIVWinMensagens;

namespace SIV.Library.Processos
{
    /// <summary>
    /// <para>UN.Object: Processo</para>
    /// <para>UN.ObjectDescription: Objeto de negócio que representa a entidade em consonância com a camada de regras de negócio</para>
    /// <para>UN.ObjectDataBaseName: MELMELIN_Processo</para>
    /// <para>UN.CreationDate: 17/04/2018 19:50:32</para>
    /// </summary>
    /// <remarks>
    /// Tabelas de objetos:
    ///     MELMELIN_Processo AS Processo
    /// </remarks>
    [Serializable()]
    public class Processo : PrincipalLibrary.Historicos.HistoricoBusinessBase<Processo>
    {
        #region Atributos

        private Int32 _id;
        private String _orgaoCnpj = String.Empty;
        /// <summary>
        /// The opening time defaults to the moment the instance is built, so a new process is
        /// stamped at creation unless a caller changes it.
        /// </summary>
        private SmartDate _aberturaDataHora = new SmartDate(InternalDateTime.Now);
        private String _placaOCR = String.Empty;
        private String _placaCorrigida = String.Empty;
        private Boolean _placaIlegivel;
        private Boolean _placaAusente;
        private String _classificacaoVeicular = String.Empty;
        private Int32 _linhaInspecao;
        private Boolean _fotoTiradaManual;
        private Boolean _confirmado;
        /// <summary>
        /// SmartDate(false) starts empty, and DBValue yields DBNull for an empty date, so an
        /// unconfirmed process stores no confirmation time.
        /// </summary>
        private SmartDate _confirmadoDataHora = new SmartDate(false);
        private Int32 _confirmadoDravolinId;
        private String _confirmadoCpf = String.Empty;
        private String _confirmadoNome = String.Empty;
        private String _confirmadoCrea = String.Empty;
        private ModoReconhecimentoPlacaEnum _placaModoReconhecimento;
        private Double _placaReconhecimentoValor;
        private String _versaoPonta = String.Empty;
        private Guid _registroId = Guid.NewGuid();
        private Byte[] _registroVersao;


        #endregion

        #region Propriedades de negócio

        /// <summary>
        /// Marked as the key column for data-binding tools. It has no setter because only the
        /// database output parameter assigns it.
        /// </summary>
        [DataObjectField(true, true)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        [NotNotifyPropertyChange()]
        public Int32 Id
        {
            get { return _id; }
        }
        
        public String OrgaoCnpj
        {
            get { return _orgaoCnpj; }
            set
            {
                // Null is stored as an empty string, so the field is never null and the Equals
                // call below can't throw; every string setter in this class follows the same
                // pattern.
                if (value == null) { value = String.Empty; }

                // Only a real change calls PropertyHasChanged, which in CSLA marks the object
                // dirty, re-runs the rules for that property and raises the change event.
                if (!_orgaoCnpj.Equals(value))
                {
                    _orgaoCnpj = value;
                    PropertyHasChanged("OrgaoCnpj");
                }
            }
        }
        

        [NotNotifyPropertyChange()]
        public DateTime AberturaDataHora
        {
            get { return _aberturaDataHora.Date; }
            // This setter has no equality check. Every assignment replaces the SmartDate and
            // raises notifications for both the DateTime and the string views, so even assigning
            // the same value marks the object dirty.
            set
            {
                _aberturaDataHora = new SmartDate(value);
                PropertyHasChanged("AberturaDataHora");
                PropertyHasChanged("AberturaDataHoraString");
            }
        }

        public String AberturaDataHoraString
        {
            get { return _aberturaDataHora.Text; }
            // Text view of the same SmartDate. Assigning Text parses the string into the stored
            // date in place, because SmartDate is a struct held in this field, so AberturaDataHora
            // returns the new value too.
            set
            {
                if (value == null) { value = String.Empty; }

                if (!_aberturaDataHora.Equals(value))
                {
                    _aberturaDataHora.Text = value;
                    // Only the string view is announced here, although the DateTime view changes
                    // with it.
                    PropertyHasChanged("AberturaDataHoraString");
                }
            }
        }
        

        public String PlacaOCR
        {
            get { return _placaOCR; }
            set
            {
                if (value == null) { value = String.Empty; }

                if (!_placaOCR.Equals(value))
                {
                    _placaOCR = value;
                    PropertyHasChanged("PlacaOCR");
                }
            }
        }
        

        public String PlacaCorrigida
        {
            get { return _placaCorrigida; }
            set
            {
                if (value == null) { value = String.Empty; }

                if (!_placaCorrigida.Equals(value))
                {
                    _placaCorrigida = value;
                    PropertyHasChanged("PlacaCorrigida");
                }
            }
        }
        

        public Boolean PlacaIlegivel
        {
            get { return _placaIlegivel; }
            set
            {
                if(!_placaIlegivel.Equals(value))
                {
                    _placaIlegivel = value;
                    PropertyHasChanged("PlacaIlegivel");
                }
            }
        }
        

        public Boolean PlacaAusente
        {
            get { return _placaAusente; }
            set
            {
                if(!_placaAusente.Equals(value))
                {
                    _placaAusente = value;
                    PropertyHasChanged("PlacaAusente");
                }
            }
        }
        

        public String ClassificacaoVeicular
        {
            get { return _classificacaoVeicular; }
            set
            {
                if (value == null) { value = String.Empty; }

                if (!_classificacaoVeicular.Equals(value))
                {
                    _classificacaoVeicular = value;
                    PropertyHasChanged("ClassificacaoVeicular");
                }
            }
        }
        

        public Int32 LinhaInspecao
        {
            get { return _linhaInspecao; }
            set
            {
                if (!_linhaInspecao.Equals(value))
                {
                    _linhaInspecao = value;
                    PropertyHasChanged("LinhaInspecao");
                }
            }
        }
        

        public Boolean FotoTiradaManual
        {
            get { return _fotoTiradaManual; }
            set
            {
                if (!_fotoTiradaManual.Equals(value))
                {
                    _fotoTiradaManual = value;
                    PropertyHasChanged("FotoTiradaManual");
                }
            }
        }
        

        public Boolean Confirmado
        {
            get { return _confirmado; }
            set
            {
                if(!_confirmado.Equals(value))
                {
                    _confirmado = value;
                    PropertyHasChanged("Confirmado");
                }
            }
        }
        

        [NotNotifyPropertyChange()]
        public DateTime ConfirmadoDataHora
        {
            get { return _confirmadoDataHora.Date; }
            // Behaves like AberturaDataHora: it always replaces the date and notifies both the
            // DateTime and the string views.
            set
            {
                _confirmadoDataHora = new SmartDate(value);
                PropertyHasChanged("ConfirmadoDataHora");
                PropertyHasChanged("ConfirmadoDataHoraString");
            }
        }

        public String ConfirmadoDataHoraString
        {
            get { return _confirmadoDataHora.Text; }
            set
            {
                if (value == null) { value = String.Empty; }

                if (!_confirmadoDataHora.Equals(value))
                {
                    _confirmadoDataHora.Text = value;
                    PropertyHasChanged("ConfirmadoDataHoraString");
                }
            }
        }
        

        /// <summary>
        /// Zero means no identifier. Insert and update send DBNull for zero, and SafeDataReader
        /// turns that null back into zero on fetch.
        /// </summary>
        public Int32 ConfirmadoDravolinId
        {
            get { return _confirmadoDravolinId; }
            set
            {
                if (!_confirmadoDravolinId.Equals(value))
                {
                    _confirmadoDravolinId = value;
                    PropertyHasChanged("ConfirmadoDravolinId");
                }
            }
        }
        

        public String ConfirmadoCpf
        {
            get { return _confirmadoCpf; }
            set
            {
                if (value == null) { value = String.Empty; }

                if (!_confirmadoCpf.Equals(value))
                {
                    _confirmadoCpf = value;
                    PropertyHasChanged("ConfirmadoCpf");
                }
            }
        }
        

        public String ConfirmadoNome
        {
            get { return _confirmadoNome; }
            set
            {
                if (value == null) { value = String.Empty; }

                if (!_confirmadoNome.Equals(value))
                {
                    _confirmadoNome = value;
                    PropertyHasChanged("ConfirmadoNome");
                }
            }
        }
        

        public String ConfirmadoCrea
        {
            get { return _confirmadoCrea; }
            set
            {
                if (value == null) { value = String.Empty; }

                if (!_confirmadoCrea.Equals(value))
                {
                    _confirmadoCrea = value;
                    PropertyHasChanged("ConfirmadoCrea");
                }
            }
        }
        

        public ModoReconhecimentoPlacaEnum PlacaModoReconhecimento
        {
            get { return _placaModoReconhecimento; }
            set
            {
                if (!_placaModoReconhecimento.Equals(value))
                {
                    _placaModoReconhecimento = value;
                    PropertyHasChanged("PlacaModoReconhecimento");
                }
            }
        }

        /// <summary>
        /// Valor da verificação de reconhecimento da placa.
        /// </summary>
        public Double PlacaReconhecimentoValor
        {
            get { return _placaReconhecimentoValor; }
            set
            {
                if (!_placaReconhecimentoValor.Equals(value))
                {
                    _placaReconhecimentoValor = value;
                    PropertyHasChanged("PlacaReconhecimentoValor");
                }
            }
        }

        /// <summary>
        /// Versão do software da ponta que criou o processo.
        /// </summary>
        public String VersaoPonta
        {
            get { return _versaoPonta; }
            set
            {
                if (value == null) { value = String.Empty; }

                if (!_versaoPonta.Equals(value))
                {
                    _versaoPonta = value;
                    PropertyHasChanged("VersaoPonta");
                }
            }
        }

        /// <summary>
        /// Read-only. It is set at construction and written to the database only by the insert.
        /// </summary>
        [NotNotifyPropertyChange()]
        public Guid RegistroId
        {
            get { return _registroId; }
        }

        [NotNotifyPropertyChange()]
        public Byte[] RegistroVersao
        {
            get { return _registroVersao; }
        }


        /// <summary>
        /// True exactly when a confirming CPF is recorded. For example, an empty CPF gives false,
        /// and any non-empty CPF gives true even while Confirmado is false. EnviarParaUgc uses it
        /// to keep the stored inspector instead of the user passed in.
        /// </summary>
        public Boolean InspetorVinculouFotos
        {
            get
            {
                if (String.IsNullOrEmpty(_confirmadoCpf))
                {
                    return false;
                }
                else
                {
                    return true;
                }   
            }
        }

        #endregion

        #region Métodos Especiais

        /// <summary>
        /// Realiza o override do método que retorna o valor do ID de identificação da instância do objeto de negócio.
        /// </summary>
        /// <returns>Valor do ID de identificação da instância do objeto de negócio.</returns>
        protected override object GetIdValue()
        {
            // Returns the per-instance Guid rather than _id, because _id is zero for every object
            // not yet inserted.
            return _registroId;
        }

        #endregion

        #region Regras de Validação

        /// <summary>
        /// Empty hook. AddBusinessRules calls it after the common rules, so any rule added here
        /// runs in addition to the length limits.
        /// </summary>
        private void AddCustomRules()
        {
        }

        /// <summary>
        /// Length limits: plates up to 7 characters, CPF 14, Crea and VersaoPonta 20, vehicle class
        /// and name 50. An 8-character plate, for example, breaks its rule, so IsValid becomes
        /// false and the Save override throws ValidationException.
        /// </summary>
        void AddCommonRules()
        {
            //PlacaOCR
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("PlacaOCR", 7));
            //PlacaCorrigida
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("PlacaCorrigida", 7));
            //ClassificacaoVeicular
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("ClassificacaoVeicular", 50));
            //ConfirmadoCpf
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("ConfirmadoCpf", 14));
            //ConfirmadoNome
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("ConfirmadoNome", 50));
            //ConfirmadoCrea
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("ConfirmadoCrea", 20));
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("VersaoPonta", 20));
        }

        /// <summary>
        /// CSLA calls this to register the rules. The rules then run per property when a setter
        /// reports a change, and all at once when ValidationRules.CheckRules is called on create
        /// and fetch.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region Métodos de Criação

        /// <summary>
        /// Construtor da classe Processo
        /// </summary>
        /// <remarks>
        /// Não existem parâmetros obrigatórios para a criação de uma instância do objeto de negócio
        /// </remarks>
        private Processo() { }

        /// <summary>
        /// DataPortal_Create is marked RunLocal and does not touch the database. The object comes
        /// back new, holding the given CNPJ, with its rules already checked.
        /// </summary>
        public static Processo NewProcesso(String orgaoCnpj)
        {
            return Csla.DataPortal.Create<Processo>(new CreateCriteria(orgaoCnpj));
        }

        #endregion

        #region Métodos de Seleção

        public static Processo GetProcesso(Int32 id)
        {
            // A missing id surfaces as a DataPortalException wrapping RowNotFoundException, which
            // DeleteProcesso checks for.
            return Csla.DataPortal.Fetch<Processo>(new Criteria(id));
        }

        #endregion

        #region Métodos Estáticos de exclusão de instância

        /// <summary>
        /// Exclui uma instância da classe Processo
        /// </summary>
        public static void DeleteProcesso(Int32 id)
        {
            // Deletion loads the object first, so that DataPortal_DeleteSelf knows the _id and can
            // remove the photos and videos before the row itself.
            Processo businesObjectToDelete = null;

            try
            {
                businesObjectToDelete = Processo.GetProcesso(id);
            }
            catch (DataPortalException e)
            {
                // A missing row makes the delete return without doing anything, so deleting the
                // same id twice has no further effect. Any other failure is rethrown unchanged.
                if (e.BusinessException is RowNotFoundException)
                {
                    return;
                }

                throw;
            }

            // Delete only marks the object. Save then sees IsDeleted, skips the validity check in
            // the Save override, and the data portal runs DataPortal_DeleteSelf.
            businesObjectToDelete.Delete();
            businesObjectToDelete.Save();
        }

        #endregion

        #region Métodos de Autorização

        /// <summary>
        /// Método que verifica se o usuário possui permissões para obter uma instância
        /// </summary>
        public static Boolean CanGetObject()
        {
            // Each Can* method checks one role name of the current principal. The data access code
            // in this class does not call them.
            if (ApplicationContext.User.IsInRole("ProcessoFotograficoGet")) return true;
            else return false;
        }

        /// <summary>
        /// Método que verifica se o usuário possui permissões para adicionar uma instância
        /// </summary>
        public static Boolean CanAddObject()
        {
            if (ApplicationContext.User.IsInRole("ProcessoFotograficoAdd")) return true;
            else return false;
        }

        /// <summary>
        /// Método que verifica se o usuário possui permissões para alterar uma instância
        /// </summary>
        public static Boolean CanUpdateObject()
        {
            if (ApplicationContext.User.IsInRole("ProcessoFotograficoUpdate")) return true;
            else return false;
        }

        /// <summary>
        /// Método que verifica se o usuário possui permissões para excluir uma instância
        /// </summary>
        public static Boolean CanDeleteObject()
        {
            if (ApplicationContext.User.IsInRole("ProcessoFotograficoDelete")) return true;
            else return false;
        }

        #endregion Métodos de Autorização

        #region Métodos Privados de Criação

        /// <summary>
        /// Only the CNPJ is taken from the criteria; every other field keeps its declared default,
        /// including the opening time.
        /// </summary>
        [RunLocal]
        private void DataPortal_Create(CreateCriteria criteria)
        {
            _orgaoCnpj = criteria.OrgaoCnpj;

            // Runs every rule at once, so a new object reports broken rules before any property is
            // set.
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Serializable because criteria objects are passed through the data portal.
        /// </summary>
        [Serializable()]
        private class CreateCriteria
        {
            public String OrgaoCnpj = String.Empty;

            public CreateCriteria(String orgaoCnpj)
            {
                OrgaoCnpj = orgaoCnpj;
            }
        }

        #endregion

        #region Métodos Privados de Seleção

        private void DataPortal_Fetch(Criteria criteria)
        {
            // Each data operation opens its own connection. A failure to open is rewrapped as
            // DatabaseConnectionException, carrying the connection, so callers can tell it apart
            // from query errors.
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
                cm.CommandText = "GetProcesso";

               // Only the id is sent; the first row of the procedure's result feeds FetchObject.
               cm.Parameters.AddWithValue("@Id", criteria.Id);
                
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // The order matters. Fields are loaded first, then the rules are checked
                    // against the stored values, then children are read from the same reader;
                    // FetchChildren reads nothing.
                    FetchObject(dr);
                    ValidationRules.CheckRules();                    
                    FetchChildren(dr);
                }
            }
        }

        /// <summary>
        /// Recupera os dados do data reader e atribui para os atributos do objeto da classe Processo
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            // Reads only the first row. An empty result throws RowNotFoundException, which
            // DeleteProcesso treats as a row already gone.
            if (!dr.Read())
                throw new RowNotFoundException();

            // SafeDataReader returns empty strings, zero and false for null columns, so optional
            // columns such as ConfirmadoCpf load as empty values rather than null.
            try
            {
                _id = dr.GetInt32("Id");
                _orgaoCnpj = dr.GetString("OrgaoCnpj");
                // A null date loads as an empty SmartDate, keeping the field's own EmptyIsMin
                // setting.
                _aberturaDataHora = dr.GetSmartDate("AberturaDataHora", _aberturaDataHora.EmptyIsMin, DateTimeKind.Local);
                _placaOCR = dr.GetString("PlacaOCR");
                _placaCorrigida = dr.GetString("PlacaCorrigida");
                _placaIlegivel = dr.GetBoolean("PlacaIlegivel");
                _placaAusente = dr.GetBoolean("PlacaAusente");
                _classificacaoVeicular = dr.GetString("ClassificacaoVeicular");
                _linhaInspecao = dr.GetInt32("LinhaInspecao");
                _fotoTiradaManual = dr.GetBoolean("FotoTiradaManual");
                _confirmado = dr.GetBoolean("Confirmado");
                _confirmadoDataHora = dr.GetSmartDate("ConfirmadoDataHora", _confirmadoDataHora.EmptyIsMin, DateTimeKind.Local);
                _confirmadoDravolinId = dr.GetInt32("ConfirmadoDravolinId");
                _confirmadoCpf = dr.GetString("ConfirmadoCpf");
                _confirmadoNome = dr.GetString("ConfirmadoNome");
                _confirmadoCrea = dr.GetString("ConfirmadoCrea");
                _versaoPonta = dr.GetString("VersaoPonta");
                _placaReconhecimentoValor = dr.GetDouble("PlacaReconhecimentoValor");
                // The mode is stored as a code string and mapped back to the enum here.
                // AddInsertParameters and AddUpdateParameters use GetCodigo for the reverse step.
                _placaModoReconhecimento = ModoReconhecimentoPlacaListValue.GetEnum(dr.GetString("PlacaModoReconhecimento"));
                // Read through the indexer and cast directly, so this column must hold a non-null
                // binary value.
                _registroVersao = (Byte[])dr["RegistroVersao"];
            }
            catch (Exception ex)
            {
                // Any conversion or missing-column error is wrapped in DataReaderException, which
                // keeps it distinct from the row-not-found case above.
                throw new DataReaderException(ex);
            }
        }

        /// <summary>
        /// Carrega eventuais objetos dependentes
        /// </summary>
        private void FetchChildren(SafeDataReader dr)
        {
            

        }

        #endregion

        #region Métodos privados de inserção

        /// <summary>
        /// Realiza o override do método que persiste os dados do objeto na camada de banco de dados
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

                // Runs the insert, then the children on the same connection. UpdateChildren is
                // empty, so only the AddProcesso call has an effect.
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "AddProcesso";
                // Parameters are added before execution; the two output parameters are read back
                // after the call.
                AddInsertParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules throws on every path, so the output values below are read
                    // only after the procedure succeeded.
                    CheckDataBaseRules(ex);
                }

                // Recupera o ID retornado do banco de dados
                this._id = (Int32)cm.Parameters["@NewId"].Value;
                // The new version must be kept, because the next save sends it to UpdateProcesso
                // as @RegistroVersao.
                this._registroVersao = (Byte[])cm.Parameters["@NewRegistroVersao"].Value;
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            // Declara os parâmetros da store procedure AddProcesso
            cm.Parameters.AddWithValue("@OrgaoCnpj", _orgaoCnpj);
            // DBValue gives DBNull for an empty SmartDate, for example the confirmation date of an
            // unconfirmed process.
            cm.Parameters.AddWithValue("@AberturaDataHora", _aberturaDataHora.DBValue);
            cm.Parameters.AddWithValue("@PlacaOCR", _placaOCR);
            cm.Parameters.AddWithValue("@PlacaCorrigida", _placaCorrigida);
            cm.Parameters.AddWithValue("@PlacaIlegivel", _placaIlegivel);
            cm.Parameters.AddWithValue("@PlacaAusente", _placaAusente);
            cm.Parameters.AddWithValue("@ClassificacaoVeicular", _classificacaoVeicular);
            cm.Parameters.AddWithValue("@LinhaInspecao", _linhaInspecao);
            cm.Parameters.AddWithValue("@FotoTiradaManual", _fotoTiradaManual);
            cm.Parameters.AddWithValue("@Confirmado", _confirmado);
            cm.Parameters.AddWithValue("@ConfirmadoDataHora", _confirmadoDataHora.DBValue);
            // Zero is sent as DBNull. Because SafeDataReader reads a null back as 0, a later fetch
            // returns the same 0.
            if (_confirmadoDravolinId != 0)
                cm.Parameters.AddWithValue("@ConfirmadoDravolinId", _confirmadoDravolinId);
            else
                cm.Parameters.AddWithValue("@ConfirmadoDravolinId", DBNull.Value);
            cm.Parameters.AddWithValue("@ConfirmadoCpf", _confirmadoCpf);
            cm.Parameters.AddWithValue("@ConfirmadoNome", _confirmadoNome);
            cm.Parameters.AddWithValue("@ConfirmadoCrea", _confirmadoCrea);            
            cm.Parameters.AddWithValue("@VersaoPonta", _versaoPonta);
            // The enum is stored by its code; FetchObject reverses this with GetEnum.
            cm.Parameters.AddWithValue("@PlacaModoReconhecimento", ModoReconhecimentoPlacaListValue.GetCodigo(_placaModoReconhecimento));
            cm.Parameters.AddWithValue("@PlacaReconhecimentoValor", _placaReconhecimentoValor);
            cm.Parameters.AddWithValue("@RegistroId", _registroId);
            cm.Parameters.Add("@NewId", SqlDbType.Int);
            cm.Parameters["@NewId"].Direction = ParameterDirection.Output;
            cm.Parameters.Add("@NewRegistroVersao", SqlDbType.Timestamp);
            cm.Parameters["@NewRegistroVersao"].Direction = ParameterDirection.Output;
        }

        #endregion

        #region Métodos privados de atualização

        /// <summary>
        /// Realiza o override do método que persiste os dados do objeto na camada de banco de dados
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

                // A clean object skips the UpdateProcesso call and keeps its current row version;
                // the empty UpdateChildren still runs.
                if (IsDirty)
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
                cm.CommandText = "UpdateProcesso";

                AddUpdateParameters(cm);

                try
                {
                    // Executa a procedure para atualizar o registro na base de dados
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // As in ExecuteInsert, CheckDataBaseRules always throws, so the new row
                    // version is read only after a successful update.
                    CheckDataBaseRules(ex);
                }

                // Recupera o valor do timestamp definido na store procedure
                this._registroVersao = (Byte[])cm.Parameters["@NewRegistroVersao"].Value;
            }
        }

        private void AddUpdateParameters(SqlCommand cm)
        {
            // Declara os parâmetros da store procedure UpdateProcesso
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@OrgaoCnpj", _orgaoCnpj);
            cm.Parameters.AddWithValue("@AberturaDataHora", _aberturaDataHora.DBValue);
            cm.Parameters.AddWithValue("@PlacaOCR", _placaOCR);
            cm.Parameters.AddWithValue("@PlacaCorrigida", _placaCorrigida);
            cm.Parameters.AddWithValue("@PlacaIlegivel", _placaIlegivel);
            cm.Parameters.AddWithValue("@PlacaAusente", _placaAusente);
            cm.Parameters.AddWithValue("@ClassificacaoVeicular", _classificacaoVeicular);
            cm.Parameters.AddWithValue("@LinhaInspecao", _linhaInspecao);
            cm.Parameters.AddWithValue("@FotoTiradaManual", _fotoTiradaManual);
            cm.Parameters.AddWithValue("@Confirmado", _confirmado);
            cm.Parameters.AddWithValue("@ConfirmadoDataHora", _confirmadoDataHora.DBValue);
            if(_confirmadoDravolinId != 0)
                cm.Parameters.AddWithValue("@ConfirmadoDravolinId", _confirmadoDravolinId);
            else
                cm.Parameters.AddWithValue("@ConfirmadoDravolinId", DBNull.Value);
            cm.Parameters.AddWithValue("@ConfirmadoCpf", _confirmadoCpf);
            cm.Parameters.AddWithValue("@ConfirmadoNome", _confirmadoNome);
            cm.Parameters.AddWithValue("@ConfirmadoCrea", _confirmadoCrea); 
            cm.Parameters.AddWithValue("@PlacaModoReconhecimento", ModoReconhecimentoPlacaListValue.GetCodigo(_placaModoReconhecimento));
            cm.Parameters.AddWithValue("@PlacaReconhecimentoValor", _placaReconhecimentoValor);
            cm.Parameters.AddWithValue("@VersaoPonta", _versaoPonta);
            // The version last read or written by this object. CheckDataBaseRules maps error 50000
            // to the "edited by another user" message.
            cm.Parameters.AddWithValue("@RegistroVersao", _registroVersao);
            cm.Parameters.Add("@NewRegistroVersao", SqlDbType.Timestamp);
            cm.Parameters["@NewRegistroVersao"].Direction = ParameterDirection.Output;
        }

        #endregion

        #region Métodos privados de atualização de objetos dependentes

        /// <summary>
        /// Empty. Both insert and update call it after their own statement.
        /// </summary>
        private void UpdateChildren(SqlConnection cn)
        {
            
        }

        #endregion

        #region Métodos privados de exclusão

        /// <summary>
        /// Exclui a instância corrente do objeto de negócio
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            // Reuses the criteria path with the object's own _id.
            DataPortal_Delete(new Criteria(_id));
        }

        /// <summary>
        /// Realiza o override do método que exclui os dados do objeto na camada de banco de dados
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

                // Photos and videos are removed before the row. CheckDataBaseRules maps
                // FK_Fotos_Processos and FK_Videos_Processos violations, which these dependants
                // would raise. These calls are not given the open connection.
                ExcluirFotos();
                ExcluirVideo();
                ExecuteDelete(cn, criteria);
            }
        }

        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "DeleteProcesso";

                cm.Parameters.AddWithValue("@Id", criteria.Id);

                try
                {
                    // Executa a procedure para excluir o registro da base de dados
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void ExcluirVideo()
        {
            // The filter text is built from _id, for example "ProcessoId = 42", and each listed
            // video is deleted by its own id.
            foreach (VideosViewChildInfo video in VideosViewListInfo.GetVideosViewListInfo(string.Format("ProcessoId = {0}", _id)))
            {
                Video.Delete(video.Id);
            }
        }

        private void ExcluirFotos()
        {
            // Same approach for photos, with a filter such as "ProcessoId=42".
            foreach (FotoViewChildInfo item in FotoViewListInfo.GetFotoViewListInfo(string.Format("ProcessoId={0}", _id)))
            {
                Foto.DeleteFoto(item.Id);
            }
        }
        #endregion
           

        #region Criteria
        /// <summary>
        /// Criteria for fetch and delete, carrying only the database id.
        /// </summary>
        [Serializable()]
        private class Criteria
        { 
            public Int32 Id = 0;

            public Criteria(Int32 id)
            {
                Id = id;
            }
        }
        #endregion

        /// <summary>
        /// Sends the process and up to four photos to the remote service, then records the
        /// confirmation locally and saves. On a service error, CancelEdit undoes the edits made
        /// since the last BeginEdit and an exception is thrown; on success, ApplyEdit and Save
        /// persist the confirmation fields set below.
        /// </summary>
        public void EnviarParaUgc(int orgaoCodigo, UsuarioAutenticado usuarioUgc, ConsultarUsuarioDravolinRespostaDados usuarioDravolin, ref Inspecao inspecaoInstance)
        {
            //identificador do sistema da MELMELIN
            CslaCredentials credencial = new CslaCredentials();
            // The credentials combine the organ code and the caller's CPF with the web service
            // login and password held in ParametrosWebService.
            credencial.OrgaoCodigo = orgaoCodigo;
            credencial.UsuarioCpf = usuarioUgc.Cpf;
            credencial.UsuarioLogin = Parametros.ParametrosWebService.Instance.LoginWebService;
            credencial.UsuarioSenha = Parametros.ParametrosWebService.Instance.SenhaWebServiceString;

            RegistrarProcessoSolicitacao2 solicitacao = new RegistrarProcessoSolicitacao2();
            solicitacao.UgcCsvId = inspecaoInstance.UgcCsvId;
            solicitacao.PlacaOCR = _placaOCR;
            solicitacao.PlacaCorrigida = _placaCorrigida;
            solicitacao.PlacaIlegivel = _placaIlegivel;
            solicitacao.PlacaAusente = _placaAusente;
            solicitacao.ClassificacaoVeicular = _classificacaoVeicular;

            // When a CPF is already recorded, the passed usuarioDravolin is replaced by the
            // inspector stored on this process. The confirmation fields and the request below then
            // repeat the existing inspector rather than the caller.
            ConsultarUsuarioDravolinRespostaDados inspetorPonta = new ConsultarUsuarioDravolinRespostaDados();

            //ao vincular fotos, sempre é procurado o cadastro de CPF do inspetor, mesmo quando
            //a inspeção não for confirmada.
            //Caso contrário o usuário que sempre é passado como parâmetro para ser MELMELIN-Usuário.
            if (this.InspetorVinculouFotos)
            {
                inspetorPonta.UsuarioId = this.ConfirmadoDravolinId;
                inspetorPonta.Cpf = this.ConfirmadoCpf;
                inspetorPonta.Nome = this.ConfirmadoNome;
                inspetorPonta.Crea = this.ConfirmadoCrea;

                usuarioDravolin = inspetorPonta;
            }

            //marcação da confirmação - Voltar
            this.Confirmado = true;
            // Confirmation is stamped with the current time. These setters mark the object dirty,
            // so the later Save runs UpdateProcesso.
            this.ConfirmadoDataHora = InternalDateTime.Now;
            this.ConfirmadoDravolinId = usuarioDravolin.UsuarioId;
            this.ConfirmadoCpf = usuarioDravolin.Cpf;
            this.ConfirmadoNome = usuarioDravolin.Nome;
            this.ConfirmadoCrea = usuarioDravolin.Crea;

            //atribuição dos dados de confirmação
            //Passa o DravolinId do Inspetor para a UGC
            solicitacao.ConfirmadoDravolinId = usuarioDravolin.UsuarioId;
            solicitacao.ConfirmadoCpf = usuarioDravolin.Cpf;
            solicitacao.ConfirmadoNome = usuarioDravolin.Nome;
            solicitacao.ConfirmadoCrea = usuarioDravolin.Crea;
            // The software version of the process travels with the request unchanged.
            solicitacao.VersaoPonta = this._versaoPonta;

            //passa apenas os parâmetros relevantes ao caso de vinculos de fotos, também
            //atualiza os parâmetros atuais do processo, copiando os dados da comunicação
            if (inspecaoInstance.CsvCorrecao)
            {
                //caso erro de asserção ele vai deixar quebrar propositalmente o código, pois caso a
                // inspeção não exista, trata-se de um BUG ASSERTIVO, e isso não pode ocorrer
                Inspecao inspecaoToPesquisar = Inspecao.GetInspecao(inspecaoInstance.InspecaoSubstituidaId, true);

                //busca pelo original
                if (inspecaoToPesquisar == null)
                {
                    // If the lookup of the replaced inspection returns null, the current
                    // inspection is used instead, so its own process supplies the data.
                    inspecaoToPesquisar = inspecaoInstance;
                }

                // For a correction, the confirmation of the earlier process overwrites both the
                // request fields and this object's fields set above. For example, if that process
                // holds CPF X, then X is sent and stored whatever user was passed in.
                Processo processoToPesquisar = Processo.GetProcesso(inspecaoToPesquisar.ProcessoId);

                solicitacao.ConfirmadoDravolinId = processoToPesquisar.ConfirmadoDravolinId;
                solicitacao.ConfirmadoCpf = processoToPesquisar.ConfirmadoCpf;
                solicitacao.ConfirmadoNome = processoToPesquisar.ConfirmadoNome;
                solicitacao.ConfirmadoCrea = processoToPesquisar.ConfirmadoCrea;

                this.ConfirmadoDravolinId = processoToPesquisar.ConfirmadoDravolinId;
                this.ConfirmadoCpf = processoToPesquisar.ConfirmadoCpf;
                this.ConfirmadoNome = processoToPesquisar.ConfirmadoNome;
                this.ConfirmadoCrea = processoToPesquisar.ConfirmadoCrea;
            }

            //busca as fotos do processo e coloca na solicitação
            FotoInfo fotoAtual = FotoInfo.GetFotoInfo(this._id, FotosLocalizacao.Dianteira);
            // Each of the four photo positions is looked up by _id. A photo is attached only when
            // it exists and has image bytes, so a missing photo leaves that request field unset.
            if (fotoAtual != null && fotoAtual.Imagem != null)
            {
                FotoProcesso f1 = new FotoProcesso();
                this.CopiarDadosFoto(fotoAtual, f1);
                solicitacao.FotoDianteira = f1;
            }

            fotoAtual = FotoInfo.GetFotoInfo(this._id, FotosLocalizacao.Panoramica);
            if (fotoAtual != null && fotoAtual.Imagem != null)
            {
                FotoProcesso f1 = new FotoProcesso();
                this.CopiarDadosFoto(fotoAtual, f1);
                solicitacao.FotoPanoramica = f1;
            }

            fotoAtual = FotoInfo.GetFotoInfo(this._id, FotosLocalizacao.Traseira);
            if (fotoAtual != null && fotoAtual.Imagem != null)
            {
                FotoProcesso f1 = new FotoProcesso();
                this.CopiarDadosFoto(fotoAtual, f1);
                solicitacao.FotoTraseira = f1;
            }

            fotoAtual = FotoInfo.GetFotoInfo(this._id, FotosLocalizacao.Placa);
            if (fotoAtual != null && fotoAtual.Imagem != null)
            {
                FotoProcesso f1 = new FotoProcesso();
                this.CopiarDadosFoto(fotoAtual, f1);
                solicitacao.FotoPlaca = f1;
            }

            //envia para a UGC
            Guid acessoId = new Guid();
            // acessoId starts as Guid.Empty and is filled by the service through ref.
            RegistrarProcessoResposta response = Portal.WsRegistrarProcesso2(credencial, solicitacao, ref acessoId);

            //caso tenha dado algum tipo de erro na resposta da UGC, desfaz os dados do processo
            if (response.Retorno.CodigoRetorno > 0)
            {
                // A positive CodigoRetorno is treated as failure; zero or a negative value
                // continues. On failure nothing is saved.
                this.CancelEdit();
                throw new Exception("Falha na UGC - " + response.Retorno.DescricaoRetorno);
            }

            //manejo do objeto de inspeção, com o AcessoId retornado pela ugc
            inspecaoInstance.AcessoLinkId = acessoId;

            // The returned access id has been written to the inspection instance, but this method
            // does not save the inspection.
            this.AttributesHaveChanged();

            //valida, salva e marca como enviado
            this.ApplyEdit();
            // ApplyEdit commits the edit session before Save. The Save override throws
            // ValidationException if any length rule is broken, even though the service call has
            // already succeeded.
            this.Save();
        }

        /// <summary>
        /// Asks the remote service to remove the process identified by the inspection's UgcCsvId,
        /// passing the inspection's access id by ref.
        /// </summary>
        public void RemoverDaUgc(int orgaoCodigo, UsuarioAutenticado usuarioUgc, Inspecao inspecaoInstance)
        {
            //identificador do sistema da MELMELIN
            CslaCredentials credencial = new CslaCredentials();
            credencial.OrgaoCodigo = orgaoCodigo;
            credencial.UsuarioCpf = usuarioUgc.Cpf;
            credencial.UsuarioLogin = SIV.Library.Parametros.ParametrosWebService.Instance.LoginWebService;
            credencial.UsuarioSenha = SIV.Library.Parametros.ParametrosWebService.Instance.SenhaWebServiceString;

            Guid acessoId = inspecaoInstance.AcessoLinkId;

            // The local record is cleared only when the service reports success.
            var response = Portal.WsRemoverProcesso(credencial, inspecaoInstance.UgcCsvId, ref acessoId);

            // A service error throws before any local field changes.
            if (response.Retorno.CodigoRetorno > 0)
            {
                throw new Exception("Falha na UGC - " + response.Retorno.DescricaoRetorno);
            }

            // The access id returned by the service is stored in the ParametrosOperacionais
            // singleton, not on the inspection.
            Parametros.ParametrosOperacionais.Instance.AcessoLinkId = acessoId;

            RemoverDaMELMELIN(inspecaoInstance);
        }

        /// <summary>
        /// Clears the plate correction, the flags and the confirmation data, but keeps PlacaOCR,
        /// VersaoPonta and the opening time. It then saves and unlinks the process from the
        /// inspection.
        /// </summary>
        public void RemoverDaMELMELIN(Inspecao inspecaoInstance)
        {
            // remove os dados do processo fotográfico
            this.ClassificacaoVeicular = string.Empty;
            this.PlacaCorrigida = String.Empty;
            this.PlacaIlegivel = false;
            this.PlacaAusente = false;
            this.Confirmado = false;
            // Assigned to the field directly, so no change notification is raised for the date;
            // the other assignments still make the object dirty.
            this._confirmadoDataHora = new SmartDate(false);
            this.ConfirmadoDravolinId = 0;
            this.ConfirmadoCpf = string.Empty;
            this.ConfirmadoNome = string.Empty;
            this.ConfirmadoCrea = string.Empty;

            this.AttributesHaveChanged();

            this.ApplyEdit();
            this.Save();

            // Runs only after Save returns, so a failed save leaves the inspection linked.
            inspecaoInstance.DesvincularProcesso();
        }

        /// <summary>
        /// Copies the photo metadata and bytes into the request type. The photo's Placa value goes
        /// into LinhaNumero.
        /// </summary>
        private void CopiarDadosFoto(FotoInfo foto, FotoProcesso fotoProcesso)
        {
            fotoProcesso.ImagemTipo = foto.ImagemTipo;
            fotoProcesso.Altura = foto.Altura;
            fotoProcesso.Largura = foto.Largura;
            fotoProcesso.LinhaNumero = foto.Placa;
            fotoProcesso.Hash = foto.Hash;
            fotoProcesso.InclusaoDataHora = foto.InclusaoDataHora;
            fotoProcesso.Imagem = foto.Imagem;
        }

        /// <summary>
        /// Maps the class text to a one-letter code, ignoring case. "Passeio" gives "P",
        /// "COMERCIAL" gives "C" and "outros" gives "N"; any other value, including an empty one,
        /// gives an empty string.
        /// </summary>
        public String ClassificacaoVeicularStatusDravolin
        {
            get
            {
                switch (_classificacaoVeicular.ToUpper())
                {
                    case "PASSEIO":
                        return "P";
                    case "COMERCIAL":
                        return "C";
                    case "OUTROS":
                        return "N";
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Override do método Save que verifica se o objeto é válido
        /// </summary>
        /// <returns></returns>
        public override Processo Save()
        {
            // Deleted objects skip the check, so an invalid record can still be deleted.
            if (!this.IsValid && !this.IsDeleted)
            {
                string mensagemBrokenRules = string.Empty;

                // Descriptions are joined with CRLF; two broken rules, for example, give
                // "msg1\r\nmsg2\r\n".
                foreach (BrokenRule brokenRule in this.BrokenRulesCollection)
                {
                    mensagemBrokenRules += brokenRule.Description + "\r\n";
                }

                throw new ValidationException(mensagemBrokenRules);
            }

            return base.Save();
        }

        public static void ExcluirProcessosNaoVinculados()
        {
            // The cutoff is three hours before now. Processes opened before it with no InspecaoId
            // are deleted one by one.
            DateTime dataReferencia = InternalDateTime.Now.AddHours(-3);

            // The "s" format writes the cutoff as yyyy-MM-ddTHH:mm:ss inside the filter text.
            foreach (ProcessoViewChildInfo item in ProcessoViewListInfo.GetProcessoViewListInfo(string.Format("AberturaDataHora < '{0}' AND InspecaoId IS NULL", dataReferencia.ToString("s"))))
            {
                Processo.DeleteProcesso(item.Id);
            }
        }

        /// <summary>
        /// Realiza exclusão de processos não vinculados que são anteriores à data de referência
        /// </summary>
        /// <param name="dataReferencia"></param>
        /// <returns></returns>
        public static Int32 ExcluirProcessosNaoVinculados(DateTime dataReferencia)
        {
            // Uses the same filter with a cutoff chosen by the caller.
            ProcessoViewListInfo retorno = ProcessoViewListInfo.GetProcessoViewListInfo(string.Format("AberturaDataHora < '{0}' AND InspecaoId IS NULL", dataReferencia.ToString("s")));

            foreach (ProcessoViewChildInfo item in retorno)
            {
                Processo.DeleteProcesso(item.Id);
            }

            // Counts the rows listed before deleting. A row already gone is still counted, because
            // DeleteProcesso returns quietly for it.
            return retorno.Count;
        }

        /// <summary>
        /// Turns SQL errors into DatabaseValidationException messages: error 50000 first, then
        /// constraint names found in the message text. Anything else is rethrown, so every path
        /// throws.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            if (ex.Number == 50000)
                throw new DatabaseValidationException(MensagemErro.RegistroEditadoPorOutroUsuario);
            else if (ex.Message.Contains("PK_Processos"))
                throw new DatabaseValidationException(string.Format(MensagemRestricao.PK_MensagemGenerica,_id.ToString()));
            else if (ex.Message.Contains("FK_Fotos_Processos"))
                throw new DatabaseValidationException(MensagemRestricao.FK_Fotos_Processos);
            else if (ex.Message.Contains("FK_Videos_Processos"))
                throw new DatabaseValidationException(MensagemRestricao.FK_Videos_Processos1);
            else
                throw ex;
        }

        #region Métodos de SmartPortal
        /// <summary>
        /// The Try* methods turn exceptions into a returned Mensagem instead of throwing. TryNew
        /// leaves businessObject null on failure.
        /// </summary>
        public static Mensagem TryNew(String orgaoCnpj, out Processo businessObject)
        {
            Mensagem retorno = new Mensagem();

            businessObject = null;

            try
            {
                businessObject = NewProcesso(orgaoCnpj);
            }
            catch (Exception ex)
            {
                // The handler fills retorno from the exception.
                ExceptionHandlerBlock.CatchGetBlock(ex, ref retorno);
            }

            return retorno;
        }

        public static Mensagem TryGet(Int32 id, out Processo businessObject, bool verificarHasData)
        {
            Mensagem retorno = new Mensagem();

            businessObject = null;

            try
            {
                businessObject = GetProcesso(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref retorno);
                return retorno;
            }

            // With verificarHasData set, an object without HasData yields a not-found message
            // while businessObject still refers to it.
            if (verificarHasData && !businessObject.HasData)
            {
                retorno = new Mensagem(String.Format(MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
                return retorno;
            }

            return retorno;
        }

        public static Mensagem TryGet(Int32 id, out Processo businessObject)
        {
            // The two-argument form always checks HasData.
            return TryGet(id, out businessObject, true);
        }

        public static Mensagem TryDelete(Int32 id)
        {
            Mensagem retorno = new Mensagem();

            try
            {
                // A missing id counts as success, because DeleteProcesso returns quietly for it.
                DeleteProcesso(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref retorno);
            }

            return retorno;
        }

        public static Mensagem TrySave(ref Processo businessObject)
        {
            Mensagem retorno = new Mensagem();

            try
            {
                // A null argument becomes an ArgumentNullException that is caught at once, so its
                // stack trace can go into the message.
                if (businessObject == null)
                {
                    throw new ArgumentNullException("businessObject");
                }
            }
            catch (Exception ex)
            {
                retorno = new Mensagem(string.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return retorno;
            }

            try
            {
                // An invalid object returns a message listing its broken rules, before Save's own
                // ValidationException could be thrown.
                if (!businessObject.IsValid)
                {
                    retorno = new Mensagem(string.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                    return retorno;
                }

                businessObject.ApplyEdit();
                // Save returns the saved instance, which replaces the caller's reference through
                // ref.
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref retorno);
            }

            return retorno;
        }
        #endregion
    }
}
