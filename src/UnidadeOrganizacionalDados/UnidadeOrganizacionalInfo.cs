/*
 * Loads a read-only snapshot of one organizational unit (registration, address, phones, e-mail
 * sending settings and authentication credentials) and keeps it in a static field that the rest of
 * the program reads through Instance. TryGet is the entry point: it calls Get, which runs the
 * DataPortal fetch and stores whatever comes back in _instance; DataPortal_Fetch opens the
 * connection, ExecuteFetch runs the stored procedure, and FetchObject copies the columns. When a
 * row was found, IntegrarAutenticacao checks whether the unit has no login and no password. In
 * that case it creates and saves an authentication record from the web service parameters, then
 * fetches again so Instance carries the new credentials. Instance throws until Get has run, so
 * TryGet must be called first.
 */
using System;
using System.Text;
using OtimizaCoreSF;
using Csla;
using Csla.Data;
using CoreLibrary;
using Otimiza;
using SIV.Library.Parametros;

namespace SIV.Library.UnidadeOrganizacionalDados
{
    /// <summary>
    /// Este Read-only Business Object foi desenvolvido para ser
    /// utilizado apenas na obtenção das informações da Unidade
    /// Organizacional conectada no sistema.
    /// </summary>
    [Serializable()]
    public class UnidadeOrganizacionalInfo : ReadOnlyBase<UnidadeOrganizacionalInfo>
    {
        #region Declarações de variáveis

        /// <summary>
        /// Shared by every caller in the process. Only Get assigns it, and each call replaces the
        /// previous snapshot.
        /// </summary>
        private static UnidadeOrganizacionalInfo _instance;
        private Guid _id = Guid.Empty;
        private string _nomeFantasia = string.Empty;
        private string _nomeRazaoSocial = string.Empty;
        private string _cpfCnpj = string.Empty;
        private Guid _grupoGerencialId = Guid.Empty;
        private string _inscricaoEstadual = string.Empty;
        private string _inscricaoMunicipal = string.Empty;
        private string _cep = string.Empty;
        private string _logradouro = string.Empty;
        private string _numero = string.Empty;
        private string _complemento = string.Empty;
        private string _bairro = string.Empty;
        private string _municipio = string.Empty;
        private string _uf = string.Empty;
        private string _telefone1 = string.Empty;
        private string _telefone1DDD = string.Empty;
        private Guid _telefone1Tipo = Guid.Empty;
        private string _telefone2 = string.Empty;
        private string _telefone2DDD = string.Empty;
        private Guid _telefone2Tipo = Guid.Empty;
        private string _telefone3 = string.Empty;
        private string _telefone3DDD = string.Empty;
        private Guid _telefone3Tipo = Guid.Empty;
        private string _email = string.Empty;
        private string _site = string.Empty;
        private bool _ativo;
        private string _nomeEnvio = string.Empty;
        private string _enderecoEmail = string.Empty;
        private string _usuario = string.Empty;
        private string _servidorSMTP = string.Empty;
        private string _portaSMTP = string.Empty;
        private string _observacoes = string.Empty;
        /// <summary>
        /// Stays null until FetchObject casts the raw column value. A null column makes that cast
        /// fail, and the failure surfaces as a DataReaderException.
        /// </summary>
        private byte[] _registroVersao;
        private string _contatoCargo = string.Empty;
        private string _contatoNome = string.Empty;
        /// <summary>
        /// Built with the empty-is-min flag. FetchObject passes _dataCadastro.EmptyIsMin back into
        /// GetSmartDate, so a re-read date keeps the same empty handling.
        /// </summary>
        private SmartDate _dataCadastro = new SmartDate(true);
        private string _nomeIdentificacaoRapida = string.Empty;
        private bool _emailSSL = false;
        private Guid _autenticacaoId = Guid.Empty;
        private string _login = string.Empty;
        /// <summary>
        /// Holds the decrypted password. It stays empty when the stored value is null or empty,
        /// because decryption is skipped in that case.
        /// </summary>
        private string _senha = string.Empty;

        #endregion

        #region Campos de UI

        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        public string NomeFantasia
        {
            get { return _nomeFantasia; }
        }

        public string NomeRazaoSocial
        {
            get { return _nomeRazaoSocial; }
        }

        public string CpfCnpj
        {
            get { return _cpfCnpj; }
        }

        public Guid GrupoGerencialId
        {
            get { return _grupoGerencialId; }
        }

        public string InscricaoEstadual
        {
            get { return _inscricaoEstadual; }
        }

        public string InscricaoMunicipal
        {
            get { return _inscricaoMunicipal; }
        }

        public string CEP
        {
            get { return _cep; }
        }

        public string Logradouro
        {
            get { return _logradouro; }
        }

        public string Numero
        {
            get { return _numero; }
        }

        public string Complemento
        {
            get { return _complemento; }
        }

        public string Bairro
        {
            get { return _bairro; }
        }

        public string Municipio
        {
            get { return _municipio; }
        }

        public string UF
        {
            get { return _uf; }
        }

        public string Telefone1
        {
            get { return _telefone1; }
        }

        public string Telefone1DDD
        {
            get { return _telefone1DDD; }
        }

        public Guid Telefone1Tipo
        {
            get { return _telefone1Tipo; }
        }

        public string Telefone2
        {
            get { return _telefone2; }
        }

        public string Telefone2DDD
        {
            get { return _telefone2DDD; }
        }

        public Guid Telefone2Tipo
        {
            get { return _telefone2Tipo; }
        }

        public string Telefone3
        {
            get { return _telefone3; }
        }

        public string Telefone3DDD
        {
            get { return _telefone3DDD; }
        }

        public Guid Telefone3Tipo
        {
            get { return _telefone3Tipo; }
        }

        public string Email
        {
            get { return _email; }
        }

        public string Site
        {
            get { return _site; }
        }

        public bool Ativo
        {
            get { return _ativo; }
        }

        public string NomeEnvio
        {
            get { return _nomeEnvio; }
        }

        public string EnderecoEmail
        {
            get { return _enderecoEmail; }
        }

        public string Usuario
        {
            get { return _usuario; }
        }

        public string ServidorSMTP
        {
            get { return _servidorSMTP; }
        }

        public string PortaSMTP
        {
            get { return _portaSMTP; }
        }

        public string Observacoes
        {
            get { return _observacoes; }
        }

        public byte[] RegistroVersao
        {
            get { return _registroVersao; }
        }

        public string ContatoCargo
        {
            get { return _contatoCargo; }
        }

        public string ContatoNome
        {
            get { return _contatoNome; }
        }

        public DateTime DataCadastro
        {
            get { return _dataCadastro.Date; }
        }

        /// <summary>
        /// Text form of the same SmartDate behind DataCadastro, so both properties always describe
        /// one value.
        /// </summary>
        public string DataCadastroString
        {
            get { return _dataCadastro.Text; }
        }

        public string NomeIdentificacaoRapida
        {
            get { return _nomeIdentificacaoRapida; }
        }

        public bool EmailSSL
        {
            get { return _emailSSL; }
        }

        /// <summary>
        /// Not stored: it is recomputed on every read by passing CpfCnpj through
        /// MaskedString.RemoveMask.
        /// </summary>
        public string CpfCnpjSemFormatacao
        {
            get { return MaskedString.RemoveMask(CpfCnpj); }
        }

        public Guid AutenticacaoId
        {
            get { return _autenticacaoId; }
        }

        public string Login
        {
            get { return _login; }
        }

        public string Senha
        {
            get { return _senha; }
        }

        #endregion

        #region ReadOnlyBase

        /// <summary>
        /// Returns _id, which is Guid.Empty until a row has been read.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Construtor(es)

        /// <summary>
        /// Protected, so instances are normally produced by the DataPortal fetch started from Get.
        /// </summary>
        protected UnidadeOrganizacionalInfo()
        {
            /* Construtor vazio, para forçar a utilização do código de negócio! */
        }

        /// <summary>
        /// Besides returning the object, this replaces the shared _instance, even when the fetch
        /// found no row and the object has no data. Exceptions from the portal propagate to the
        /// caller.
        /// </summary>
        private static UnidadeOrganizacionalInfo Get(Guid id)
        {
            _instance = DataPortal.Fetch<UnidadeOrganizacionalInfo>(
                new Criteria(id));

            return _instance;
        }

        #endregion

        #region Singleton Pattern

        /// <summary>
        /// Never loads anything by itself; it only exposes what the last Get stored and throws a
        /// plain Exception before that.
        /// </summary>
        public static UnidadeOrganizacionalInfo Instance
        {
            get
            {
                if (_instance == null)
                {
                    throw new Exception("A instância da UnidadeOrganizacionalInfo ainda não foi criada.");
                }
                return _instance;
            }
        }

        #endregion

        #region Critério de busca

        /// <summary>
        /// Carries the unit id through DataPortal.Fetch to DataPortal_Fetch. It is serializable so
        /// it can travel with the portal call.
        /// </summary>
        [Serializable()]
        protected class Criteria
        {
            public Guid UnidadeId;

            public Criteria(Guid unidadeId)
            {
                UnidadeId = unidadeId;
            }
        }

        #endregion

        #region Data Access

        private void DataPortal_Fetch(Criteria criteria)
        {
            // The connection is disposed by the using block after the fetch. A failure to open it
            // is rethrown as DatabaseConnectionException with the underlying SqlConnection.
            using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(
                        cn.SqlConnection, ex);
                }

                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(OtmSqlConnection cn, Criteria criteria)
        {
            using (OtmSqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVWIN_UnidadesOrganizacionais_GetInfo";
                // The parameter name must match the one the stored procedure declares.
                cm.Parameters.AddWithValue("@UnidadeId", criteria.UnidadeId);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // When no row is read, the fields keep their initial values (Guid.Empty, empty
                    // strings), and TryGet then reports the record as not found through HasData.
                    if (!base.ReadData(dr)) { return; }
                    FetchObject(dr);
                    FetchChildren(dr);
                }
            }
        }

        /// <summary>
        /// Every exception raised while reading columns, including a missing column or a failed
        /// cast, is wrapped in DataReaderException. AutenticacaoId is read before Senha because the
        /// decryption key is derived from it.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _nomeFantasia = dr.GetString("NomeFantasia");
                _nomeRazaoSocial = dr.GetString("NomeRazaoSocial");
                _cpfCnpj = dr.GetString("CpfCnpj");
                _inscricaoEstadual = dr.GetString("InscricaoEstadual");
                _inscricaoMunicipal = dr.GetString("InscricaoMunicipal");
                _cep = dr.GetString("CEP");
                _logradouro = dr.GetString("Logradouro");
                _numero = dr.GetString("Numero");
                _complemento = dr.GetString("Complemento");
                _bairro = dr.GetString("Bairro");
                _municipio = dr.GetString("Municipio");
                _uf = dr.GetString("UF");
                _telefone1 = dr.GetString("Telefone1");
                _telefone1DDD = dr.GetString("Telefone1DDD");
                _telefone1Tipo = dr.GetGuid("Telefone1Tipo");
                _telefone2 = dr.GetString("Telefone2");
                _telefone2DDD = dr.GetString("Telefone2DDD");
                _telefone2Tipo = dr.GetGuid("Telefone2Tipo");
                _telefone3 = dr.GetString("Telefone3");
                _telefone3DDD = dr.GetString("Telefone3DDD");
                _telefone3Tipo = dr.GetGuid("Telefone3Tipo");
                _email = dr.GetString("Email");
                _site = dr.GetString("Site");
                _ativo = dr.GetBoolean("Ativo");
                _nomeEnvio = dr.GetString("NomeEnvio");
                _enderecoEmail = dr.GetString("EnderecoEmail");
                _usuario = dr.GetString("Usuario");
                _servidorSMTP = dr.GetString("ServidorSMTP");
                _portaSMTP = dr.GetString("PortaSMTP");
                _observacoes = dr.GetString("Observacoes");
                // Read through the raw indexer and cast, unlike the typed getters used for the
                // other columns.
                _registroVersao = (byte[])dr["RegistroVersao"];
                _grupoGerencialId = dr.GetGuid("GrupoGerencialId");
                _contatoCargo = dr.GetString("ContatoCargo");
                _contatoNome = dr.GetString("ContatoNome");
                _dataCadastro = dr.GetSmartDate("DataCadastro", _dataCadastro.EmptyIsMin, DateTimeKind.Local);
                _nomeIdentificacaoRapida = dr.GetString("NomeIdentificacaoRapida");
                _emailSSL = dr.GetBoolean("EmailSSL");
                _autenticacaoId = dr.GetGuid("AutenticacaoId");
                _login = dr.GetString("Login");
                // Any failure in reading or decrypting the password becomes a generic exception
                // with a fixed message. The outer catch then wraps it, so callers see a
                // DataReaderException whose inner exception is that one.
                try
                {
                    var senhaCriptografada = dr.GetString("Senha");
                    if (!string.IsNullOrEmpty(senhaCriptografada))
                    {
                        // The key is the ShortGuid text of the _autenticacaoId read a few lines
                        // above, so the stored password can only be decrypted together with the
                        // same authentication id.
                        _senha = Otimiza.CryptUtil.Descriptografar(ShortGuid.New(_autenticacaoId).ToString(), senhaCriptografada);
                    }
                }
                catch
                {
                    throw new Exception("A chave de criptografia usada é inválida.");
                }
                
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        /// <summary>
        /// Nothing to load; it is kept so the fetch sequence matches the other business objects.
        /// </summary>
        private void FetchChildren(SafeDataReader dr)
        {
            /* não há filhos */
        }

        #endregion

        #region Acesso ao Banco de Dados

        /// <summary>
        /// Este método tem a função de obter a Unidade Organizacional.
        /// </summary>
        /// <param name="unidadeId"></param>
        /// <param name="businessObject"></param>
        /// <returns></returns>
        public static Mensagem TryGet(Guid unidadeId, out UnidadeOrganizacionalInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();

            businessObject = null;

            try
            {
                businessObject = UnidadeOrganizacionalInfo.Get(unidadeId);
            }
            catch (Exception ex)
            {
                // The fetch exception is turned into a message and businessObject stays null, so
                // callers must check the message before using the out value.
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                return mensagem;
            }

            // Even on this path, Get has already stored the empty object in _instance, so Instance
            // no longer throws afterwards.
            if (!businessObject.HasData)
            {
                mensagem = new Mensagem(string.Format(
                    MensagemErroSF.RegistroNaoEncontrado, "Unididade Organizacional"));
                return mensagem;
            }
            else
            {
                // When the row exists, the caller receives whatever IntegrarAutenticacao reports.
                // If that method fetches again, Instance is replaced, but businessObject still
                // points to the first snapshot.
                return IntegrarAutenticacao();
            }
        }

        /// <summary>
        /// Reads everything through Instance, so it relies on Get having just set _instance. It
        /// only acts when both Login and Senha are empty; if either one has a value, it returns a
        /// new Mensagem untouched.
        /// </summary>
        private static Mensagem IntegrarAutenticacao()
        {
            var mensagem = new Mensagem();
            if (string.IsNullOrEmpty(Instance.Login) && string.IsNullOrEmpty(Instance.Senha))
            {
                ParametrosWebService parametroWebService;
                // Any failure loading the web service parameters returns here, before any
                // authentication record is created.
                mensagem = ParametrosWebService.TryGet(out parametroWebService);
                if (!mensagem.Sucesso)
                {
                    return mensagem;
                }
                          
                PrincipalLibrary.Autenticacoes.Autenticacao businessObject;
                mensagem = PrincipalLibrary.Autenticacoes.Autenticacao.TryNew(out businessObject);
                if (!mensagem.Sucesso)
                {
                    return mensagem;
                }
                // The new authentication is tied to this unit's id and uses the web service login.
                // Password and confirmation receive the same string, since each is set through its
                // own method.
                businessObject.EmpresaId = Instance.Id;
                businessObject.Login = parametroWebService.LoginWebService;
                businessObject.AlterarSenha(parametroWebService.SenhaWebServiceString);
                businessObject.AlterarConfirmarSenha(parametroWebService.SenhaWebServiceString);
                // TrySave takes the object by ref and may replace it. On failure its message is
                // returned and the unit is not fetched again.
                mensagem = PrincipalLibrary.Autenticacoes.Autenticacao.TrySave(ref businessObject);
                if (!mensagem.Sucesso)
                {
                    return mensagem;
                }
                
				try
                {
				    // The fetch again replaces _instance, so Instance now exposes the Login and
				    // the decrypted Senha of the saved authentication. Only a failure here changes
				    // the message, through CatchGetBlock acting on the save's message.
				    Get(Instance.Id);
                }
                catch (Exception ex)
                {
                	ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                }
                
            }
            // On the normal path this is either the successful save's message or the untouched
            // message created at the start.
            return mensagem;
        }

        #endregion

        #region Métodos Diversos

        #endregion

    }
}
