/*
 * Holds one lancamento row read from the database as a read-only object. A SafeDataReader
 * positioned on a row is passed to the internal Get, whose private constructor runs Fetch, and
 * FetchObject copies every column into the private fields once. After that, the properties only
 * read those fields, apart from a few computed ones. Contato chooses between the indicacao name
 * and the contratante name, LancamentoTipoString maps the stored type code to a word, and
 * DataUltimoRecebivel queries other lists to find the latest due date among linked installments.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using OtimizaCsla;
using Csla.Core;
using Csla.Data;
using Otimiza;
using Csla;

namespace SIV.Library.Lancamentos
{
	#region Lista

	/// <summary>
	/// LancamentoViewChild (somente leitura)<br/>
	/// Representa um lançamento existente no banco de dados.
	/// </summary>
    /// <remarks></remarks>
	[Serializable()]
    public class LancamentoViewChildInfo : ReadOnlyBase<LancamentoViewChildInfo>
    {
        #region Propriedades Privadas

        private int _id;
        private string _agencia = string.Empty;
        private string _banco = string.Empty;
        private bool _confirmado;
        private string _conta = string.Empty;
        /// <summary>
        /// SmartDate(false) makes an empty date count as the largest date rather than the smallest.
        /// When the column was null, the DateTime properties therefore return DateTime.MaxValue and
        /// the String properties return empty text.
        /// </summary>
        private SmartDate _data = new SmartDate(false);
        private SmartDate _dataConfirmado = new SmartDate(false);
        private string _documentoTipo = string.Empty;
        private string _documentoNumero = string.Empty;
        private string _historico = string.Empty;
        private string _lancamentoTipo = string.Empty;
        private string _lancamentoTipoString = string.Empty;
        private int _planoContaId;
        private decimal _valor;
        private decimal _valorBruto;
        private SmartDate _vencimentoData = new SmartDate(false);
        private bool _verificado;
        private string _contratante = string.Empty;
        private Guid _contatoId;
        private string _indicacao = string.Empty;
        /// <summary>
        /// Guid.Empty here means there is no indicacao, and Contato relies on that to fall back to
        /// the contratante.
        /// </summary>
        private Guid _indicacaoId = Guid.Empty;
        private string _documentoTipoString = string.Empty;
        private string _observacoes = string.Empty;
        private int _osVinculada = 0;
        private string _statusLancamentoId = string.Empty;
        private int _recebimentoVinculado;

        #endregion

        #region Propriedades


        public string Agencia
        {
            get
            {
                return _agencia;
            }
            
        }

        public int OsVinculada
        {
            get
            {
                return _osVinculada;
            }
        }

        public string StatusLancamentoId
        {
            get
            {
                return _statusLancamentoId;
            }
        }

        public string StatusLancamentoNome
        {
            get
            {
                // GetEnum turns the stored status text into an enum value, and that value's name
                // is returned. It is computed again on each read.
                return StatusLancamentoListValue.GetEnum(_statusLancamentoId).ToString();
            }
        }

		/// <summary>
		/// Pega o ID do lançamento.
		/// </summary>
		/// <value>O valor ID</value>
        [System.ComponentModel.DataObjectField(true, false)]
		public int Id
		{
			get { return _id; }
        }
        
        #region Public

        public string Banco
        {
            get
            {
                return _banco;
            }
        }
        
        public bool Confirmado
        {
            get
            {
                return _confirmado;
            }
        }

        public string Conta
        {
            get
            {
                return _conta;
            }
        }

        public Guid ContatoId
        {
            get
            {
                return _contatoId;
            }
        }

        public string Contato
        {
            get
            {
                // When a row has an indicacao id, the indicacao name wins; otherwise the
                // contratante name is shown. A null IndicacaoId column reads back as Guid.Empty,
                // so such rows show the contratante.
                if (_indicacaoId != Guid.Empty)
                {
                    return _indicacao;
                }
                else 
                {
                    return _contratante;
                }
            }
        }

        public Guid IndicacaoId
        {
            get
            {
                return _indicacaoId;
            }
        }

        public System.DateTime Data
        {
            get
            {
                return _data.Date;
            }
        }

        public string DataString
        {
            get
            {
                return _data.Text;
            }
        }

        public System.DateTime DataConfirmado
        {
            get
            {
                return _dataConfirmado.Date;
            }
        }

        public string DataConfirmadoString
        {
            get
            {
                return _dataConfirmado.Text;
            }
        }

        public string DocumentoTipo
        {
            get
            {
                return _documentoTipo;
            }
        }

        public string DocumentoNumero
        {
            get
            {
                return _documentoNumero;
            }
        }

        public string Historico
        {
            get
            {
                return _historico;
            }
        }

        public string LancamentoTipo
        {
            get
            {
                return _lancamentoTipo;
            }
        }

        public string LancamentoTipoString
        {
            get
            {
                // Computed from the stored code on each read; see GetLancamentoTipo for the
                // mapping.
                return GetLancamentoTipo(_lancamentoTipo);
            }
        }

        public int PlanoContaId
        {
            get
            {
                return _planoContaId;
            }
        }

        public decimal Valor
        {
            get
            {
                return _valor;
            }
        }

        public decimal ValorBruto
        {
            get
            {
                return _valorBruto;
            }
        }

        public System.DateTime VencimentoData
        {
            get
            {
                return _vencimentoData.Date;
            }
        }

        public string VencimentoDataString
        {
            get
            {
                return _vencimentoData.Text;
            }
        }

        public bool Verificado
        {
            get
            {
                return _verificado;
            }
        }
        
        public string Contratante
        {
            get
            {
                return _contratante;
            }
        }

        public string Indicacao
        {
            get
            {
                return _indicacao;
            }
        }

        public string DocumentoTipoString
        {
            get
            {
                return _documentoTipoString;
            }
        }

        public string Observacoes
        {
            get
            {
                return _observacoes;
            }
        }

        public int RecebimentoVinculado
        {
            get
            {
                return _recebimentoVinculado;
            }
        }
        #endregion

		#endregion

		#region Métodos de acesso

		/// <summary>
		/// Retorna o valor de ID.
		/// </summary>
		/// <returns>O valor ID.</returns>
        /// <remarks></remarks>
		protected override object GetIdValue()
		{
			// Returned to the base class as this object's identity value.
			return _id;
        }
        #endregion

		#region Construtores

		/// <summary>
		/// Obtém uma instância de LancamentoViewChildInfo a partir de um SafeDataReader.
		/// </summary>
        /// <remarks></remarks>
		internal static LancamentoViewChildInfo Get(SafeDataReader dr)
		{
			// The reader must already be on a row, meaning Read returned true. The caller owns the
			// reader and advances it between calls.
			return new LancamentoViewChildInfo(dr);
		}

		/// <summary>
		/// Construtor de LancamentoViewChildInfo.
		/// </summary>
        /// <remarks></remarks>
		private LancamentoViewChildInfo(SafeDataReader dr)
		{
			Fetch(dr);
		}

		#endregion

		#region Métodos

        #region Métodos Internos do Datastore

        /// <summary>
        /// Carrega Lancamento de um safe DataReader
        /// </summary>
        /// <param name="dr">O SafeDataReader</param>
        /// <remarks></remarks>
		private void Fetch(SafeDataReader dr)
		{
			// The columns are read first, and then FetchChildren runs with the same reader.
			FetchObject(dr);
			FetchChildren(dr);
		}

        /// <summary>
        /// Carrega as propriedades da lista do DataReader
        /// </summary>
        /// <param name="dr">Os dados a serem carregados</param>
        /// <remarks></remarks>
        private void FetchObject(SafeDataReader dr)
        {
            // SafeDataReader turns database nulls into defaults (empty string, zero, false,
            // Guid.Empty), so null columns do not throw here. A column name missing from the
            // result set does throw.
            _agencia = dr.GetString("Agencia");
            _id = dr.GetInt32("Id");
            _banco = dr.GetString("Banco");
            _confirmado = dr.GetBoolean("Confirmado");
            _conta = dr.GetString("Conta");
            _contatoId = dr.GetGuid("ContatoId");
            _indicacaoId = dr.GetGuid("IndicacaoId");
            // Passing the field's own EmptyIsMin keeps the false setting from the initializer, so
            // a null date again counts as the largest date.
            _data = dr.GetSmartDate("Data", _data.EmptyIsMin);
            _dataConfirmado = dr.GetSmartDate("DataConfirmado", _dataConfirmado.EmptyIsMin);
            _documentoTipo = dr.GetString("DocumentoTipo");
            _documentoNumero = dr.GetString("DocumentoNumero");
            _historico = dr.GetString("Historico");
            _lancamentoTipo = dr.GetString("LancamentoTipo");
            _planoContaId = dr.GetInt32("PlanoContaId");
            _valor = dr.GetDecimal("Valor");
            _valorBruto = dr.GetDecimal("ValorBruto");
            _vencimentoData = dr.GetSmartDate("VencimentoData", _vencimentoData.EmptyIsMin);
            _verificado = dr.GetBoolean("Verificado");
            _contratante = dr.GetString("Contratante");
            _indicacao = dr.GetString("Indicacao");
            _documentoTipoString = dr.GetString("DocumentoTipoString");
            _osVinculada = dr.GetInt32("OsVinculada");
            // The column is named StatusLancamento, while the field and property carry an Id
            // suffix.
            _statusLancamentoId = dr.GetString("StatusLancamento");
            _recebimentoVinculado = dr.GetInt32("RecebimentoVinculado");
        }

        /// <summary>
        /// Carrega os dados dos filhos
        /// </summary>
        /// <param name="dr">Os dados do filho</param>
        /// <remarks></remarks>
		private void FetchChildren(SafeDataReader dr)
		{
        }
        #endregion

        #region Métodos Internos - Privados

        /// <summary>
        /// Obtém a string do tipo do lançamento
        /// </summary>
        /// <param name="lancamentoTipo"></param>
        /// <returns></returns>
        private string GetLancamentoTipo(string lancamentoTipo)
        {
            // Only an exact, case-sensitive P gives PAGAR. Every other code, including an empty
            // string or a lowercase p, gives RECEBER.
            if (lancamentoTipo.Equals("P"))
            {
                return "PAGAR";
            }

            else
            {
                return "RECEBER";
            }
        }

        #endregion

        /// <summary>
        /// Obtém a data de vencimento do último lançamento vinculado ao Serviços, para casos de Serviços Parceladas
        /// </summary>
        public DateTime DataUltimoRecebivel
        {
            get
            {
                // The lancamento's own date is the starting value, and it is also the result when
                // nothing later is found.
                DateTime dataRetorno = this._data.Date;
                int servicoNumero;
                // DocumentoNumero is read as a service number. Text that is not a whole number,
                // such as 12A or an empty string, returns the lancamento date without any query.
                if (!int.TryParse(this._documentoNumero, out servicoNumero))
                { return dataRetorno; }
                // Nothing is cached in this object, so every read of this property repeats these
                // calls.
                SIV.Library.Servicos.ServicoViewListInfo servicoPai = SIV.Library.Servicos.ServicoViewListInfo.GetServicosPorServicoNumero(servicoNumero);

                if (servicoPai.Count > 0)
                {
                    // Only the first matching service is used. Its ServicoNumero selects the
                    // receivable lancamentos through LancamentoViewListInfo.GetReceberOs.
                    foreach (LancamentoViewChildInfo parcelas in LancamentoViewListInfo.GetReceberOs(servicoPai[0].ServicoNumero))
                    {
                        // Keeps the latest due date seen. If Data is the 10th of a month and the
                        // installments fall due on the 5th, 15th and 25th, the result is the 25th;
                        // if all are earlier, Data is returned. An empty due date reads as
                        // DateTime.MaxValue, so a single empty one would win.
                        if (parcelas.VencimentoData > dataRetorno)
                        { dataRetorno = parcelas.VencimentoData; }
                    }
                }

                return dataRetorno;

            }
        }


		#endregion
	}

    #endregion
}
