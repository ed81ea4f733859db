namespace SIV.Library.RQA.Parametros
{

    using System;
    using Csla;
    using Csla.Data;
    using OtimizaCsla;
    

    /// <summary>
    /// Classe: RQAParametros (Tabela: RQA_Parametros)
    /// </summary>
    [Serializable()]
    public class RQAParametrosViewChildInfo : ReadOnlyBase<RQAParametrosViewChildInfo>
    {
        #region Atributos

        private Guid _id = Guid.Empty;
        private string _loginWebService = string.Empty;
        private byte[] _senhaWebService;
        private Guid _acessoLinkServicoId = Guid.Empty;
        private string _diretorioPadraoLaudos = string.Empty;
        private string _servidorScheme = string.Empty;
        private string _servidorDominio = string.Empty;

        #endregion

        #region Propriedades de negócio

        /// <summary>
        /// Campo: Id do objeto em questão.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get
            {
                return _id;
            }
        }

        /// <summary>
        /// Retorna o identificador único para os objetos desta classe.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        /// <summary>
        /// Campo: Login usado para acessar o WebService
        /// </summary>
        public string LoginWebService
        {
            get
            {
                return this._loginWebService;
            }
        }

        /// <summary>
        /// Campo: Senha criptografada usada para acessar o WebService
        /// </summary>
        public byte[] SenhaWebService
        {
            get
            {
                return this._senhaWebService;
            }
        }

        /// <summary>
        /// Campo: Guid da tabela AcessoLinkServicoId
        /// </summary>
        public Guid AcessoLinkServicoId
        {
            get
            {
                return _acessoLinkServicoId;
            }
        }

        /// <summary>
        /// Campo: Diretório onde os laudos serão guardados por padrão
        /// </summary>
        public string DiretorioPadraoLaudos
        {
            get
            {
                return _diretorioPadraoLaudos;
            }
        }

        /// <summary>
        /// Campo: Scheme do servidor de arquivos (FTP/HTTP)
        /// </summary>
        public string ServidorScheme
        {
            get
            {
                return _servidorScheme;
            }
        }

        /// <summary>
        /// Campo: Domínio do servidor de arquivos
        /// </summary>
        public string ServidorDominio
        {
            get
            {
                return _servidorDominio;
            }
        }
        #endregion
        
        #region Construtor
        internal static RQAParametrosViewChildInfo Get(SafeDataReader dr)
        {
            return new RQAParametrosViewChildInfo(dr);
        }
        #endregion

        #region  Métodos

        private RQAParametrosViewChildInfo(SafeDataReader dr)
        {
                Fetch(dr);
        }

        #endregion

        #region Data Access

        private void Fetch(SafeDataReader dr)
        {
            // Value properties
            FetchObject(dr);
            
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");

                _loginWebService = dr.GetString("LoginWebService");

                // este campo é binário, não usar o método getString
                this._senhaWebService = (byte[])dr["SenhaWebService"];

                _acessoLinkServicoId = dr.GetGuid("AcessoLinkServicoId");

                _diretorioPadraoLaudos = dr.GetString("DiretorioPadraoLaudos");

                _servidorScheme = dr.GetString("ServidorScheme");

                _servidorDominio = dr.GetString("ServidorDominio");


            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        { 
                    
            
        }


        #endregion
    }

}
