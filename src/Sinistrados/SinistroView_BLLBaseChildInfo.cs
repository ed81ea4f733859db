using System;
using Csla;
using Csla.Data;

namespace SIV.Library.Sinistrados
{
    /// <summary>
    /// SinistroView (read only child object).<br/>
    /// This is a generated base class of <see cref="SinistroView"/> business object.
    /// </summary>
    /// <remarks>
    /// This class is an item of <see cref="SinistroViewList"/> collection.
    /// </remarks>
    [Serializable]
    public class SinistroViewChildInfo : ReadOnlyBase<SinistroViewChildInfo>
    {
        #region Business Properties

         	
      	private int _servicoId;

        /// <summary>
        /// Gets the Codigo de Serviço chave.
        /// </summary>
        /// <value>The Servico Id.</value>
        [System.ComponentModel.DataObjectField(true, false)]
        public int ServicoId
        {
            get
            {
                return _servicoId;
            }
        }
		
      	private string _tipoMonta = String.Empty;

        /// <summary>
        /// Gets the Tipo de Montagem.
        /// </summary>
        /// <value>The Tipo Monta.</value>
        public string TipoMonta
        {
            get
            {
                return _tipoMonta;
            }
        }
		
      	private string _ufOrigem = String.Empty;

        /// <summary>
        /// Gets the Estado de Origem.
        /// </summary>
        /// <value>The Uf Origem.</value>
        public string UfOrigem
        {
            get
            {
                return _ufOrigem;
            }
        }
		
      	private int _numeroNotaFiscalReparo;

        /// <summary>
        /// Gets the Numero da Nota Fiscal de Reparo.
        /// </summary>
        /// <value>The Numero Nota Fiscal Reparo.</value>
        public int NumeroNotaFiscalReparo
        {
            get
            {
                return _numeroNotaFiscalReparo;
            }
        }
		
      	private int _numeroBO;

        /// <summary>
        /// Gets the Numero do Registro de Ocorrencia.
        /// </summary>
        /// <value>The Numero BO.</value>
        public int NumeroBO
        {
            get
            {
                return _numeroBO;
            }
        }
		
      	private int _numeroNotaFiscalCompra;

        /// <summary>
        /// Gets the Número da Nota Fiscal de Compra.
        /// </summary>
        /// <value>The Numero Nota Fiscal Compra.</value>
        public int NumeroNotaFiscalCompra
        {
            get
            {
                return _numeroNotaFiscalCompra;
            }
        }
		
      	private string _orgaoExpedidorBO = String.Empty;

        /// <summary>
        /// Gets the Órgao Expedidor do Registro de Ocorrencia.
        /// </summary>
        /// <value>The Orgao Expedidor B O.</value>
        public string OrgaoExpedidorBO
        {
            get
            {
                return _orgaoExpedidorBO;
            }
        }
		
      	private string _seguradoraCnpj = String.Empty;

        /// <summary>
        /// Gets the CNPJ da Seguradora.
        /// </summary>
        /// <value>The Seguradora Cnpj.</value>
        public string SeguradoraCnpj
        {
            get
            {
                return _seguradoraCnpj;
            }
        }
		
      	private string _seguradoraNumeroCrlv = String.Empty;

        /// <summary>
        /// Gets the Numero do CRLV Emitido pela Seguradora.
        /// </summary>
        /// <value>The Seguradora Numero Crlv.</value>
        public string SeguradoraNumeroCrlv
        {
            get
            {
                return _seguradoraNumeroCrlv;
            }
        }
		
      	private string _seguradoraObservacaoCrlv = String.Empty;

        /// <summary>
        /// Gets the Observação de Emissão.
        /// </summary>
        /// <value>The Seguradora Observacao Crlv.</value>
        public string SeguradoraObservacaoCrlv
        {
            get
            {
                return _seguradoraObservacaoCrlv;
            }
        }
 
        protected override object GetIdValue()
        {
            return _servicoId;
        }

        #endregion

        #region Factory Methods

        internal static SinistroViewChildInfo Get(SafeDataReader dr)
        {
            return new SinistroViewChildInfo(dr);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SinistroViewChildInfo"/> class.
        /// </summary>
        /// <param name="dr">The SafeDataReader to load data values from.</param>
        private SinistroViewChildInfo(SafeDataReader dr)
        {
        	Fetch(dr);
        }

        #endregion

        #region Data Access

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
				_servicoId = dr.GetInt32("ServicoId");
				_tipoMonta = dr.GetString("TipoMonta");
				_ufOrigem = dr.GetString("UfOrigem");
				_numeroNotaFiscalReparo = dr.GetInt32("NumeroNotaFiscalReparo");
				_numeroBO = dr.GetInt32("NumeroBO");
				_numeroNotaFiscalCompra = dr.GetInt32("NumeroNotaFiscalCompra");
				_orgaoExpedidorBO = dr.GetString("OrgaoExpedidorBO");
				_seguradoraCnpj = dr.GetString("SeguradoraCnpj");
				_seguradoraNumeroCrlv = dr.GetString("SeguradoraNumeroCrlv");
				_seguradoraObservacaoCrlv = dr.GetString("SeguradoraObservacaoCrlv");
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
