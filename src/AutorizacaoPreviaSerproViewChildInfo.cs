/*
 * Holds one read-only row of the SivWin_AutorizacoesPreviasSerpro_View and is built only from a
 * SafeDataReader that the caller has already positioned on that row. The internal Get factory
 * calls the private constructor, which runs Fetch. FetchObject then copies each column by name
 * into a private field and wraps any read failure in DataReaderException. The public properties
 * return those fields, and a few derive display text: the validity date as text, a Sim/Não flag,
 * and two CSV numbers rendered through a mask. AutorizacaoPreviaSerproViewListInfo creates one
 * instance per row while it reads the view.
 */
using System;
using System.Data.SqlClient;
using OtimizaCsla;
using Csla;
using Csla.Data;
using System.Xml.Serialization;
using OtimizaCoreSF;
using Otimiza;

namespace SIV.Library
{
	/// <summary>
	/// AutorizacaoPreviaSerproViewChildInfo (read only child object).
	/// </summary>
	[Serializable()]
	public class AutorizacaoPreviaSerproViewChildInfo : ReadOnlyBase<AutorizacaoPreviaSerproViewChildInfo>
	{
		#region Business Properties

		/// <summary>
		/// Marks Id as the key column (isKey true) and not as a database identity (isIdentity
		/// false) for System.ComponentModel data-binding tools.
		/// </summary>
		[System.ComponentModel.DataObjectField(true, false)]
		public Guid Id
		{
			get { return _id; }
		}

		public Int32 ServicoId
		{
			get { return _servicoId; }
		}

		public String NumeroAutorizacao
		{
			get { return _numeroAutorizacao; }
		}

		public String UfOrigemTransacao
		{
			get { return _ufOrigemTransacao; }
		}

		public String ResponsavelIdentificacao
		{
			get { return _responsavelIdentificacao; }
		}

		public String ResponsavelNome
		{
			get { return _responsavelNome; }
		}

		public String TipoAlteracaoCodigo
		{
			get { return _tipoAlteracaoCodigo; }
		}

		public String AlteracaoCodigo
		{
			get { return _alteracaoCodigo; }
		}

		public String AlteracaoDescricao
		{
			get { return _alteracaoDescricao; }
		}

		public DateTime ValidadeAutorizacao
		{
			// The field is created with EmptyIsMin true, so a null database date yields
			// DateTime.MinValue here instead of failing.
			get { return _validadeAutorizacao.Date; }
		}

		public String ValidadeAutorizacaoString
		{
			// Gives the SmartDate's own text form, which is an empty string when the date is empty
			// rather than a rendering of the minimum date.
			get { return _validadeAutorizacao.Text; }
		}

		public String Observacoes
		{
			get { return _observacoes; }
		}

		public Int32 ModificacaoAutorizadaCilindrada
		{
			get { return _modificacaoAutorizadaCilindrada; }
		}

		public Double ModificacaoAutorizadaCmc
		{
			get { return _modificacaoAutorizadaCmc; }
		}

		public Double ModificacaoAutorizadaCmt
		{
			get { return _modificacaoAutorizadaCmt; }
		}

		public String ModificacaoAutorizadaCarroceriaCodigo
		{
			get { return _modificacaoAutorizadaCarroceriaCodigo; }
		}

		public String ModificacaoAutorizadaCombustivelCodigo
		{
			get { return _modificacaoAutorizadaCombustivelCodigo; }
		}

		public String ModificacaoAutorizadaCorCodigo
		{
			get { return _modificacaoAutorizadaCorCodigo; }
		}

		public String ModificacaoAutorizadaEspecieCodigo
		{
			get { return _modificacaoAutorizadaEspecieCodigo; }
		}

		public String ModificacaoAutorizadaMarcaModeloCodigo
		{
			get { return _modificacaoAutorizadaMarcaModeloCodigo; }
		}

		public String ModificacaoAutorizadaTipoVeiculoCodigo
		{
			get { return _modificacaoAutorizadaTipoVeiculoCodigo; }
		}

		public Int32 ModificacaoAutorizadaLotacao
		{
			get { return _modificacaoAutorizadaLotacao; }
		}

		public Double ModificacaoAutorizadaPbt
		{
			get { return _modificacaoAutorizadaPbt; }
		}

		public Int32 ModificacaoAutorizadaPotencia
		{
			get { return _modificacaoAutorizadaPotencia; }
		}

		public Int64 EscopoCodigo
		{
			get { return _escopoCodigo; }
		}

		public Boolean AutorizacaoSelecionada
		{
			get { return _autorizacaoSelecionada; }
		}

		public Boolean AutorizacaoUtilizada
		{
			get { return _autorizacaoUtilizada; }
		}

		public String AutorizacaoUtilizadaString
		{
			// Turns the flag into display text: true gives "Sim" and false gives "Não".
			get { return !_autorizacaoUtilizada ? "Não" : "Sim"; }
		}

		public String CsvNumeroDesistido
		{
			get { return _csvNumeroDesistido; }
		}

		public String CsvNumeroDesistidoFormatado
		{
			get 
			{
				// Passes the stored value through RemoveMask before RenderMask applies the pattern
				// of nine characters, a dash, two, a slash and four. CsvNumeroDesistido still
				// returns the value exactly as read.
				return MaskedString.RenderMask(MaskedString.RemoveMask(_csvNumeroDesistido), "#########-##/####");
			}
		}

		public String CsvNumeroReavaliado
		{
			get { return _csvNumeroReavaliado; }
		}

        public String CsvNumeroReavaliadoFormatado
        {
            get
            {
                // Uses the same pattern as CsvNumeroDesistidoFormatado, applied to the reevaluated
                // number.
                return MaskedString.RenderMask(MaskedString.RemoveMask(_csvNumeroReavaliado), "#########-##/####");
            }
        }

		#endregion

		#region Class Properties

		/// <summary>
		/// These defaults hold only until FetchObject runs. SafeDataReader returns empty strings,
		/// zero, false or Guid.Empty for null columns, so null data leaves the fields with the same
		/// kinds of values.
		/// </summary>
		private Guid _id = Guid.Empty;
		private Int32 _servicoId;
		private String _numeroAutorizacao = String.Empty;
		private String _ufOrigemTransacao = String.Empty;
		private String _responsavelIdentificacao = String.Empty;
		private String _responsavelNome = String.Empty;
		private String _tipoAlteracaoCodigo = String.Empty;
		private String _alteracaoCodigo = String.Empty;
		private String _alteracaoDescricao = String.Empty;
		/// <summary>
		/// SmartDate(true) sets EmptyIsMin; FetchObject reuses this flag when it reads the column,
		/// so a null date stays a minimum-date empty value.
		/// </summary>
		private SmartDate _validadeAutorizacao = new SmartDate(true);
		private String _observacoes = String.Empty;
		private Int32 _modificacaoAutorizadaCilindrada;
		private Double _modificacaoAutorizadaCmc;
		private Double _modificacaoAutorizadaCmt;
		private String _modificacaoAutorizadaCarroceriaCodigo = String.Empty;
		private String _modificacaoAutorizadaCombustivelCodigo = String.Empty;
		private String _modificacaoAutorizadaCorCodigo = String.Empty;
		private String _modificacaoAutorizadaEspecieCodigo = String.Empty;
		private String _modificacaoAutorizadaMarcaModeloCodigo = String.Empty;
		private String _modificacaoAutorizadaTipoVeiculoCodigo = String.Empty;
		private Int32 _modificacaoAutorizadaLotacao;
		private Double _modificacaoAutorizadaPbt;
		private Int32 _modificacaoAutorizadaPotencia;
		private Int64 _escopoCodigo;
		private Boolean _autorizacaoSelecionada;
		private Boolean _autorizacaoUtilizada;
		private String _csvNumeroDesistido = String.Empty;
        private String _csvNumeroReavaliado = String.Empty;

		#endregion

		#region Factory Methods

		/// <summary>
		/// Reads only the reader's current row and never advances it; the caller owns the reader,
		/// its loop and its disposal.
		/// </summary>
		internal static AutorizacaoPreviaSerproViewChildInfo Get(SafeDataReader dr)
		{
			return new AutorizacaoPreviaSerproViewChildInfo(dr);
		}

		/// <summary>
		/// The CSLA base uses this value for equality and hashing, so two instances with the same
		/// Id compare equal whatever their other fields hold.
		/// </summary>
		override protected object GetIdValue()
		{
			return _id;
		}

		/// <summary>
		/// Constructor method
		/// </summary>
		/// <param name="dr">A SafeDataReader object (SQL DataReader)</param>
		private AutorizacaoPreviaSerproViewChildInfo(SafeDataReader dr)
		{
			Fetch(dr);
		}

		/// <summary>
		/// Fetch object from DataBase (SQL DataReader)
		/// </summary>
		/// <param name="dr">A SafeDataReader object (SQL DataReader)</param>
		private void Fetch(SafeDataReader dr)
		{
			FetchObject(dr);
			FetchChildren(dr);
		}

		/// <summary>
		/// Each column name must match the view exactly. A missing or renamed column, or a type
		/// change such as a bigint read with GetInt32, throws during these reads.
		/// </summary>
		private void FetchObject(SafeDataReader dr)
		{
			// Value properties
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
                // Passes the field's own EmptyIsMin so the null-date convention set in the
                // initializer carries over, and tags the result as local time.
                _validadeAutorizacao = dr.GetSmartDate("ValidadeAutorizacao", this._validadeAutorizacao.EmptyIsMin, DateTimeKind.Local);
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
				// Callers therefore see a single exception type for any column failure, with the
				// original error kept inside it.
				throw new DataReaderException(ex);
			}
		}

		private void FetchChildren(SafeDataReader dr)
		{
		}

        #endregion
	}
}
