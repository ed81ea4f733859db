/*
 * Holds one read-only row of a web-service call log view: identifiers, method name, request and
 * response timestamps, timings, return code and text, station and version details, and the
 * request, response and header XML with their sizes. An instance is made only through the internal
 * Get, which copies the current row of an already positioned SafeDataReader into the fields. The
 * list class calls Get once per row it reads. All values are exposed through getters, along with
 * formatted date strings and empty-check flags derived from the stored fields.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;

namespace SIV.Library.WebServiceLog
{
    /// <summary>
    /// Serializable so the CSLA data portal can move instances between tiers; ReadOnlyBase provides
    /// the read-only business-object behaviour.
    /// </summary>
    [Serializable()]
    public class WebServiceLogViewChildInfo : ReadOnlyBase<WebServiceLogViewChildInfo>
    {
        #region Attributes & Properties

        private Guid _id = Guid.Empty;
        /// <summary>
        /// Marks Id as the primary key (not an identity column) for data-binding tools that read
        /// DataObjectField.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        private Guid _acessoLinkId = Guid.Empty;
        public Guid AcessoLinkId
        {
            get { return _acessoLinkId; }
        }

        private string _metodoWeb = string.Empty;
        public string MetodoWeb
        {
            get { return _metodoWeb; }
        }

        /// <summary>
        /// SmartDate(true) treats an empty date as the minimum value, so before a fetch, or when
        /// the column is null, Date yields DateTime.MinValue.
        /// </summary>
        private SmartDate _solicitacaoDataHora = new SmartDate(true);
        public DateTime SolicitacaoDataHora
        {
            get
            {
                return _solicitacaoDataHora.Date;
            }
        }
        public string SolicitacaoDataHoraString
        {
            get
            {
                // Two-digit year and 24-hour clock. The '/' is the current culture's date
                // separator, and an empty date prints as DateTime.MinValue in this format.
                return _solicitacaoDataHora.Date.ToString("dd/MM/yy HH:mm:ss");
            }
        }

        private SmartDate _respostaDataHora = new SmartDate(true);
        public DateTime RespostaDataHora
        {
            get
            {
                return _respostaDataHora.Date;
            }
        }
        public string RespostaDataHoraString
        {
            get
            {
                return _respostaDataHora.Date.ToString("dd/MM/yy HH:mm:ss");
            }
        }

        private double _tempoProcWebService;
        public double TempoProcWebService
        {
            get { return _tempoProcWebService; }
        }

        private double _tempoProcInterno;
        public double TempoProcInterno
        {
            get { return _tempoProcInterno; }
        }
                
        private double _tempoTotal;
        public double TempoTotal
        {
            get { return _tempoTotal; }
        }
       
        private int _retornoCodigo;
        public int RetornoCodigo
        {
            get { return _retornoCodigo; }
        }

        private string _retornoDescricao = string.Empty;
        public string RetornoDescricao
        {
            get { return _retornoDescricao; }
        }
        /// <summary>
        /// True for a null description as well as an empty one; the XML flags below follow the same
        /// rule for their fields.
        /// </summary>
        public bool RetornoDescricaoVazio
        {
            get 
            {
                if (string.IsNullOrEmpty(_retornoDescricao))
                    return true;
                return false; 
            }
        }

        private string _estacaoNome = string.Empty;
        public string EstacaoNome
        {
            get { return _estacaoNome; }
        }

        private string _versaoAplicacao = string.Empty;
        public string VersaoAplicacao
        {
            get { return _versaoAplicacao; }
        }

        private string _versaoBanco = string.Empty;
        public string VersaoBanco
        {
            get { return _versaoBanco; }
        }

        private int _severidade;
        public int Severidade
        {
            get { return _severidade; }
        }

        private string _solicitacao = string.Empty;
        public string Solicitacao
        {
            get { return _solicitacao; }
        }

        private string _urlAcesso = string.Empty;
        public string UrlAcesso
        {
            get { return _urlAcesso; }
        }
        public bool UrlAcessoVazio
        {
            get 
            {
                if (!string.IsNullOrEmpty(_urlAcesso))
                    return true;
                return false; 
            }
        }

        private string _xmlSolicitacao = string.Empty;
        public string XmlSolicitacao
        {
            get { return _xmlSolicitacao; }
        }
        public bool XmlSolicitacaoVazio
        {
            get 
            {
                if (string.IsNullOrEmpty(_xmlSolicitacao))
                    return true;
                return false; 
            }
        }

        private string _xmlResposta = string.Empty;
        public string XmlResposta
        {
            get { return _xmlResposta; }
        }
        public bool XmlRespostaVazio
        {
            get
            {
                if (string.IsNullOrEmpty(_xmlResposta))
                    return true;
                return false;
            }
        }

        private int _tamanhoXmlSolicitacao;
        public int TamanhoXmlSolicitacao
        {
            get { return _tamanhoXmlSolicitacao; }
        }

        private int _tamanhoXmlResposta;
        public int TamanhoXmlResposta
        {
            get { return _tamanhoXmlResposta; }
        }

        private string _xmlCabecalho = string.Empty;
        public string XmlCabecalho
        {
            get { return _xmlCabecalho; }
        }
        public bool XmlCabecalhoVazio
        {
            get
            {
                if (string.IsNullOrEmpty(_xmlCabecalho))
                    return true;
                return false;
            }
        }

        private int _tamanhoXmlCabecalho;
        public int TamanhoXmlCabecalho
        {
            get { return _tamanhoXmlCabecalho; }
        }

        private string _acessoLinkNome = string.Empty;
        public string AcessoLinkNome
        {
            get { return _acessoLinkNome; }
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Supplies Id as the identity value that CSLA's ReadOnlyBase uses for this object.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        /// <summary>
        /// Does not advance the reader: the caller must have called Read, and it gets one object
        /// built from the current row.
        /// </summary>
        internal static WebServiceLogViewChildInfo Get(SafeDataReader dr)
        {
            return new WebServiceLogViewChildInfo(dr);
        }

        private WebServiceLogViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region DataPortal

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            // SafeDataReader turns database nulls into defaults (empty string, zero, empty Guid),
            // so null columns do not throw. A missing column name or an incompatible column type
            // still does.
            try
            {
                _id = dr.GetGuid("Id");
                _acessoLinkId = dr.GetGuid("AcessoLinkId");
                _metodoWeb = dr.GetString("MetodoWeb");
                // Passing each field's own EmptyIsMin keeps the empty-date rule set at
                // declaration; DateTimeKind.Local marks the read value as local time.
                _solicitacaoDataHora = dr.GetSmartDate("SolicitacaoDataHora", _solicitacaoDataHora.EmptyIsMin, DateTimeKind.Local);
                _respostaDataHora = dr.GetSmartDate("RespostaDataHora", _respostaDataHora.EmptyIsMin, DateTimeKind.Local);
                _tempoProcWebService = dr.GetDouble("TempoProcWebService");
                _tempoProcInterno = dr.GetDouble("TempoProcInterno");
                _tempoTotal = dr.GetDouble("TempoTotal");
                _retornoCodigo = dr.GetInt32("RetornoCodigo");
                _retornoDescricao = dr.GetString("RetornoDescricao");
                _estacaoNome = dr.GetString("EstacaoNome");
                _versaoAplicacao = dr.GetString("VersaoAplicacao");
                _versaoBanco = dr.GetString("VersaoBanco");
                _severidade = dr.GetInt32("Severidade");
                _solicitacao = dr.GetString("Solicitacao");
                _urlAcesso = dr.GetString("UrlAcesso");
                _xmlSolicitacao = dr.GetString("XmlSolicitacao");
                _xmlResposta = dr.GetString("XmlResposta");
                _tamanhoXmlSolicitacao = dr.GetInt32("TamanhoXmlSolicitacao");
                _tamanhoXmlResposta = dr.GetInt32("TamanhoXmlResposta");
                _xmlCabecalho = dr.GetString("XmlCabecalho");
                _tamanhoXmlCabecalho = dr.GetInt32("TamanhoXmlCabecalho");
                _acessoLinkNome = dr.GetString("AcessoLinkNome");
            }
            catch (Exception ex)
            {
                // Any read failure surfaces as a DataReaderException that wraps the original, so
                // callers face one exception type for a bad row.
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }
        #endregion
    }
}
