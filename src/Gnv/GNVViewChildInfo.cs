using System;
using System.Text;

using CoreLibrary;
using OtimizaCsla;

using Csla;
using Csla.Data;

#if (!SILVERLIGHT)
using System.Data.SqlClient;
using System.Data;
#endif

namespace SIV.Library.Gnv
{
    [Serializable()]
    public class GNVViewChildInfo : ReadOnlyBase<GNVViewChildInfo>
    {
        #region Campos
        
        private int _servicoId;
        private string _redutorMarca = string.Empty;
        private string _redutorNumeroSerie = string.Empty;
        private string _numeroCertificacaoOutros = string.Empty;
        private string _cagnNomeEmpresa = string.Empty;
        private string _cagnNomeKit = string.Empty;
        private string _cagnNumero = string.Empty;
        private int _numeroAtestadoQualidade;
        private string _seloNumero = string.Empty;
        private string _instaladorIdentificacao = string.Empty;
        private string _instaladorNome = string.Empty;
        
        #endregion
      
        #region Propriedades
        
        /// <summary>
        /// Propriedade que obtém o número de identificação do serviço ID.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public int ServicoId
        {
            get { return _servicoId; }
        }

        /// <summary>
        /// Propriedade que obtém a Marca do Redutor da Última Aferição.
        /// </summary>
        public string RedutorMarca
        {
            get { return _redutorMarca; }
        }

        /// <summary>
        /// Propriedade que obtém o Número de série do redutor da Última Aferição
        /// </summary>
        public string RedutorNumeroSerie
        {
            get { return _redutorNumeroSerie; }
        }

        /// <summary>
        /// Propriedade que obtém NCAV, Nº da 1ª Aferição e os Equipamentos.
        /// </summary>
        public string NumeroCertificacaoOutros
        {
            get { return _numeroCertificacaoOutros; }
        }

        /// <summary>
        /// Propriedade que obtém CAGN nome da empresa do CAGN (última aferição)
        /// </summary>
        public string CagnNomeEmpresa
        {
            get { return _cagnNomeEmpresa; }
        }

        /// <summary>
        /// Propriedade que obtém CAGN Nome do Kit do CAGN (última aferição)
        /// </summary>
        public string CagnNomeKit
        {
            get { return _cagnNomeKit; }
        }

        /// <summary>
        /// Propriedade que obtém CAGN Número do CAGN (última aferição)
        /// </summary>
        public string CagnNumero
        {
            get { return _cagnNumero; }
        }

        /// <summary>
        /// Propriedade que obtém o Número do atestado de qualidade.
        /// </summary>
        public int NumeroAtestadoQualidade
        {
            get { return _numeroAtestadoQualidade; }
        }

        /// <summary>
        /// Propriedade que obtém o Número do Selo/Lacre.
        /// </summary>
        public string SeloNumero
        {
            get { return _seloNumero; }
        }

        /// <summary>
        /// Propriedade que obtém a Identificação do Instalador.
        /// </summary>
        public string InstaladorIdentificacao
        {
            get { return _instaladorIdentificacao; }
        }

        /// <summary>
        /// Propriedade que obtém o Nome do Instalador.
        /// </summary>
        public string InstaladorNome
        {
            get { return _instaladorNome; }
        }
        
        #endregion

        #region CSLA

        /// <summary>
        /// Usado pelas regras de autorização para conseguir o id único da instância da classe.
        /// </summary>
        /// <returns>Retorna o identificador do serviço.</returns>
        protected override object GetIdValue()
        {
          return _servicoId;
        }
        
        #endregion

        #region Factory Methods

        /// <summary>
        ///  Método usado quando uma lista de objetos são requisitados, quando esta chamada for feita o construtor da classe
        ///  é invocado para criar o objeto.
        /// </summary>
        /// <param name="dr">Recebe o registro do DataReader enviado pela conexão.</param>

        internal static GNVViewChildInfo GetGNVViewChildInfo(SafeDataReader dr)
        {
            return new GNVViewChildInfo(dr);
        }

        #endregion

        #region Construtores

        /// <summary>
        /// Construtor que cria uma instância da classe usando os dados disponíveis no SafeDataReader.
        /// </summary>
        /// <param name="dr">Recebe o registro do DataReader enviado pela conexão.</param>

        private GNVViewChildInfo(SafeDataReader dr)
        {
          Fetch(dr);
        }
        
        #endregion

        #region Fetch
        
        /// <summary>
        /// Carrega uma instância da classe com dados do SafeDataReader.
        /// </summary>
        /// <param name="dr">Recebe o registro do DataReader enviado pela conexão.</param>
        
        private void Fetch(SafeDataReader dr)
        {
            // Carrega os dados para o objeto
            FetchObject(dr);
            // Carrega os dados dos objetos filhos
            FetchChildren(dr);
        }

        #region Métodos de Fetch
        
        /// <summary>
        /// Carrega os campos da classe através dos dados retornados pelo SafeDataReader.
        /// </summary>
        /// <param name="dr">Recebe o registro do DataReader enviado pela conexão.</param>
        
        private void FetchObject(SafeDataReader dr)
        {
          _servicoId = dr.GetInt32("ServicoId");
          _redutorMarca = dr.GetString("RedutorMarca");
          _redutorNumeroSerie = dr.GetString("RedutorNumeroSerie");
          _numeroCertificacaoOutros = dr.GetString("NumeroCertificacaoOutros");
          _cagnNomeEmpresa = dr.GetString("CagnNomeEmpresa");
          _cagnNomeKit = dr.GetString("CagnNomeKit");
          _cagnNumero = dr.GetString("CagnNumero");
          _numeroAtestadoQualidade = dr.GetInt32("NumeroAtestadoQualidade");
          _seloNumero = dr.GetString("SeloNumero");
          _instaladorIdentificacao = dr.GetString("InstaladorIdentificacao");
          _instaladorNome = dr.GetString("InstaladorNome");
        }

        /// <summary>
        /// Prepara as propriedades dos objetos filhos com as informações da conexão.
        /// </summary>
        /// <param name="dr">Recebe o registro do DataReader enviado pela conexão.</param>
        
        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion
        
        #endregion

    }
}
