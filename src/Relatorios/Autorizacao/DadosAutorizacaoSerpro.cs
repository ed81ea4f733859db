/*
 * Collects the data of one SERPRO prior authorization for a service into a flat set of read-only
 * strings and exposes them as a DataSet for a report. The private constructor loads the
 * authorization rows by number and service id. It then resolves the first row's color, fuel,
 * species, make/model, body, vehicle type and scope codes through their lookup tables and loads
 * the service's previous characteristic. Values are copied into the fields only after every lookup
 * succeeds. Callers build it through GetAutorizacaoSerpro and pass it on with
 * GetDataSetRepresentation or SaveXmlSchema; CanGetObject is a separate role check that the
 * constructor never applies itself.
 */
using System;

namespace SIV.Library.Relatorios.Autorizacao
{
	/// <summary>
	/// Every property is get-only, so an instance's values are fixed once the constructor returns;
	/// the report reads them through the DataSet built from this object.
	/// </summary>
	public class DadosAutorizacaoSerpro
	{
		#region Business Properties and Methods

		public string AutorizacaoNumero
		{
			get
			{
				return this._autorizacaoNumero;
			}
		}

		public string AutorizacaoDescricao
		{
			get
			{
				return this._autorizacaoDescricao;
			}
		}

		public string AutorizacaoDescricaoRetorno
		{
			get
			{
				return this._autorizacaoDescricaoRetorno;
			}
		}

		public string CaracteristicaCor
		{
			get
			{
				return this._caracteriticaCor;
			}
		}

		public string CaracteristicaTipo
		{
			get
			{
				return this._caracteristicaTipo;
			}
		}

		public string CaracteristicaEspecie
		{
			get
			{
				return this._caracteristicaEspecie;
			}
		}

		public string CaracteristicaMarcaModelo
		{
			get
			{
				return this._caracteristicaMarcaModelo;
			}
		}

		public string CaracteristicaCombustivel
		{
			get
			{
				return this._caracteristicaCombustivel;
			}
		}

		public string CaracteristicaCarroceria
		{
			get
			{
				return this._caracteristicaCarroceria;
			}
		}

		public string CaracteristicaPlaca
		{
			get
			{
				return this._caracteristicaPlaca;
			}
		}

		public string CaracteristicaChassi
		{
			get
			{
				return this._caracteristicaChassi;
			}
		}

		public string CaracteristicaAno
		{
			get
			{
				return this._caracteristicaAno;
			}
		}

		public string CaracteristicaUf
		{
			get
			{
				return this._caracteristicaUf;
			}
		}

		public string CaracteristicaAnoFabricacao
		{
			get
			{
				return this._caracteristicaAnoFabricacao;
			}
		}

		public string CaracteristicaAnoModelo
		{
			get
			{
				return this._caracteristicaAnoModelo;
			}
		}

		public string DataCadastroString
		{
			get
			{
				return this._dataCadastroString;
			}
		}

		public string DataValidadeString
		{
			get
			{
				return this._dataValidadeString;
			}
		}

		public string DataAlteracaoString
		{
			get
			{
				return this._dataAlteracaoString;
			}
		}

		public string NumeroRenavam
		{
			get
			{
				return this._numeroRenavamString;
			}
		}

		public string Observacao
		{
			get
			{
				return this._observacao;
			}
		}

		public string EscoposAutorizacao
		{
			get
			{
				return this._escoposAutorizacao;
			}
		}

		public string UsuarioNome
		{
			get
			{
				return this._usuarioNome;
			}
		}

		public string UsuarioIdentificacao
		{
			get
			{
				return this._usuarioIdentificacao;
			}
		}

		public string OrgaoUf
		{
			get
			{
				return this._orgaoUf;
			}
		}

		public string AlteracaoTipo
		{
			get
			{
				return this._alteracaoTipo;
			}
		}

		public string AlteracaoCodigo
		{
			get
			{
				return this._alteracaoCodigo;
			}
		}

		public string Cilindrada
		{
			get
			{
				return this._cilindrada;
			}
		}

		public string Cmc
		{
			get
			{
				return this._cmc;
			}
		}

		public string Cmt
		{
			get
			{
				return this._cmt;
			}
		}

		public string Lotacao
		{
			get
			{
				return this._lotacao;
			}
		}

		public string Pbt
		{
			get
			{
				return this._pbt;
			}
		}

		public string Potencia
		{
			get
			{
				return this._potencia;
			}
		}

		public string CsvNumeroDesistido
		{
			get
			{
				return this._csvNumeroDesistido;
			}
		}

		public string CsvNumeroReavalido
		{
			get
			{
				return this._csvNumeroReavalido;
			}
		}

		#endregion Business Properties and Methods

		#region Fields

		/// <summary>
		/// The first twenty-six fields start as string.Empty, so an instance whose constructor
		/// returned early still yields empty text for them instead of null.
		/// </summary>
		private string _autorizacaoNumero = string.Empty;
		private string _autorizacaoDescricao = string.Empty;
		private string _autorizacaoDescricaoRetorno = string.Empty;
		private string _caracteriticaCor = string.Empty;
		private string _caracteristicaTipo = string.Empty;
		private string _caracteristicaEspecie = string.Empty;
		private string _caracteristicaMarcaModelo = string.Empty;
		private string _caracteristicaCombustivel = string.Empty;
		private string _caracteristicaCarroceria = string.Empty;
		private string _caracteristicaPlaca = string.Empty;
		private string _caracteristicaChassi = string.Empty;
		private string _caracteristicaAno = string.Empty;
		private string _caracteristicaUf = string.Empty;
		private string _caracteristicaAnoFabricacao = string.Empty;
		private string _caracteristicaAnoModelo = string.Empty;
		private string _dataCadastroString = string.Empty;
		private string _dataValidadeString = string.Empty;
		private string _dataAlteracaoString = string.Empty;
		private string _numeroRenavamString = string.Empty;
		private string _observacao = string.Empty;
		private string _escoposAutorizacao = string.Empty;
		private string _usuarioNome = string.Empty;
		private string _usuarioIdentificacao = string.Empty;
		private string _orgaoUf = string.Empty;
		private string _alteracaoTipo = string.Empty;
		private string _alteracaoCodigo = string.Empty;
		/// <summary>
		/// These eight fields have no initializer and stay null when the constructor returns early;
		/// they are set only on the full success path at the end of the constructor.
		/// </summary>
		private string _cilindrada;
		private string _cmc;
		private string _cmt;
		private string _lotacao;
		private string _pbt;
		private string _potencia;
		private string _csvNumeroDesistido;
		private string _csvNumeroReavalido;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Performs every lookup before assigning anything, and each failure is a bare return, so a
		/// failed load produces an object with default values rather than an exception. The caller
		/// cannot tell a failed load from a successful one except by checking, for example, that
		/// AutorizacaoNumero is still empty. Only the first authorization row,
		/// origemAutorizacao[0], is used even when the lookup returns several.
		/// </summary>
		private DadosAutorizacaoSerpro(string autorizacaoNumero, SIV.Library.Servicos.Servico servico)
		{
			AutorizacaoPreviaSerproViewListInfo origemAutorizacao;

			// TryGet methods report through Sucesso; when it is false the out value is not used at
			// all and the object stays at its defaults.
			if (AutorizacaoPreviaSerproViewListInfo.TryGetByNumeroAutorizacao(autorizacaoNumero, servico.Id, out origemAutorizacao).Sucesso == false)
			{
				return;
			}

			// Guards every later origemAutorizacao[0] access: an empty result for the number and
			// service id leaves the object blank.
			if (origemAutorizacao.Count == 0)
			{
				return;
			}

			SIV.Library.SERPRO.Tabelas.CoresSerpro.CorSerproViewListInfo corInfo = null;

			// The six code lookups in this chain differ only in table and code; a failed call
			// aborts the whole load, but a successful call that matches no row is tolerated and
			// handled by the Count checks further down.
			if (SIV.Library.SERPRO.Tabelas.CoresSerpro.CorSerproViewListInfo.TryGetByCodigo(origemAutorizacao[0].ModificacaoAutorizadaCorCodigo, out corInfo).Sucesso == false)
			{
				return;
			}

			SIV.Library.SERPRO.Tabelas.CombustiveisSerpro.CombustivelSerproViewListInfo combustivelInfo = null;

			if (SIV.Library.SERPRO.Tabelas.CombustiveisSerpro.CombustivelSerproViewListInfo.TryGetByCodigo(origemAutorizacao[0].ModificacaoAutorizadaCombustivelCodigo, out combustivelInfo).Sucesso == false)
			{
				return;
			}

			SIV.Library.SERPRO.Tabelas.EspeciesSerpro.EspecieSerproViewListInfo especieInfo = null;

			if (SIV.Library.SERPRO.Tabelas.EspeciesSerpro.EspecieSerproViewListInfo.TryGetByCodigo(origemAutorizacao[0].ModificacaoAutorizadaEspecieCodigo, out especieInfo).Sucesso == false)
			{
				return;
			}

			SIV.Library.SERPRO.Tabelas.MarcasModelosSerpro.MarcaModeloSerproViewListInfo marcaModeloInfo = null;

			if (SIV.Library.SERPRO.Tabelas.MarcasModelosSerpro.MarcaModeloSerproViewListInfo.TryGetByCodigo(origemAutorizacao[0].ModificacaoAutorizadaMarcaModeloCodigo, out marcaModeloInfo).Sucesso == false)
			{
				return;
			}

			SIV.Library.SERPRO.Tabelas.TiposCarroceriasSerpro.TipoCarroceriaSerproViewListInfo carroceriaInfo = null;

			if (SIV.Library.SERPRO.Tabelas.TiposCarroceriasSerpro.TipoCarroceriaSerproViewListInfo.TryGetByCodigo(origemAutorizacao[0].ModificacaoAutorizadaCarroceriaCodigo, out carroceriaInfo).Sucesso == false)
			{
				return;
			}

			SIV.Library.SERPRO.Tabelas.TiposVeiculosSerpro.TipoVeiculoSerproViewListInfo tipoVeiculoInfo = null;

			if (SIV.Library.SERPRO.Tabelas.TiposVeiculosSerpro.TipoVeiculoSerproViewListInfo.TryGetByCodigo(origemAutorizacao[0].ModificacaoAutorizadaTipoVeiculoCodigo, out tipoVeiculoInfo).Sucesso == false)
			{
				return;
			}

			EscopoMELMELINSerproViewListInfo escopoInfo;

			if (EscopoMELMELINSerproViewListInfo.TryGetByCodigo(origemAutorizacao[0].EscopoCodigo, out escopoInfo).Sucesso == false)
			{
				return;
			}

			SIV.Library.SERPRO.Caracteristicas.CaracteristicaSerpro caracteristicaAnterior;

			// The year fields come from the service's previous characteristic, not from the
			// authorization, so this record must exist or nothing is filled.
			if (SIV.Library.SERPRO.Caracteristicas.CaracteristicaSerpro.TryGet(servico.CaracteristicaAnteriorSerproId, out caracteristicaAnterior).Sucesso == false)
			{
				return;
			}

			// From here on every lookup has succeeded, so all assignments below run together and
			// the object is either fully filled or left at its defaults.
			_autorizacaoNumero = origemAutorizacao[0].NumeroAutorizacao;

			// Lookup names and the description are upper-cased, while placa, chassi, UF,
			// observations and responsible data are copied as stored.
			_autorizacaoDescricao = origemAutorizacao[0].AlteracaoDescricao.ToUpper();
			_caracteristicaPlaca = servico.Placa;
			_caracteristicaChassi = servico.Chassi;

			// A lookup can succeed with zero rows; in that case the matching field keeps
			// string.Empty instead of throwing on [0].
			if (combustivelInfo.Count > 0)
			{
				_caracteristicaCombustivel = combustivelInfo[0].Nome.ToUpper();
			}

			if (especieInfo.Count > 0)
			{
				_caracteristicaEspecie = especieInfo[0].Nome.ToUpper();
			}

			if (marcaModeloInfo.Count > 0)
			{
				_caracteristicaMarcaModelo = marcaModeloInfo[0].Nome.ToUpper();
			}

			if (tipoVeiculoInfo.Count > 0)
			{
				_caracteristicaTipo = tipoVeiculoInfo[0].Nome.ToUpper();
			}

			if (corInfo.Count > 0)
			{
				_caracteriticaCor = corInfo[0].Nome.ToUpper();
			}

			if (carroceriaInfo.Count > 0)
			{
				_caracteristicaCarroceria = carroceriaInfo[0].Nome.ToUpper();
			}

			_caracteristicaUf = origemAutorizacao[0].UfOrigemTransacao;

			// CaracteristicaAno and CaracteristicaAnoModelo both receive AnoModeloString, so they
			// always carry the same value.
			_caracteristicaAno = caracteristicaAnterior.AnoModeloString;
			_caracteristicaAnoFabricacao = caracteristicaAnterior.AnoFabricacaoString;
			_caracteristicaAnoModelo = caracteristicaAnterior.AnoModeloString;

			_observacao = origemAutorizacao[0].Observacoes;
			// Registration and alteration dates are explicitly blank in this report data; only the
			// validity date comes from the authorization.
			_dataCadastroString = string.Empty;
			_dataValidadeString = origemAutorizacao[0].ValidadeAutorizacaoString;

			_numeroRenavamString = servico.VeiculoEmplacadoRenavam;
			_dataAlteracaoString = string.Empty;
			_usuarioNome = origemAutorizacao[0].ResponsavelNome;
			_usuarioIdentificacao = origemAutorizacao[0].ResponsavelIdentificacao;
			_alteracaoCodigo = origemAutorizacao[0].AlteracaoCodigo;
			// The alteration type text is derived from the row's TipoAlteracaoCodigo by a helper
			// on the scope lookup type, not read directly from the row.
			_alteracaoTipo = EscopoMELMELINSerproViewListInfo.RecuperarAlteracaoTipoCodigoString(origemAutorizacao[0].TipoAlteracaoCodigo);

			// Scope is shown as "code - name"; for example, Codigo 3 with Nome "ABC" gives "3 -
			// ABC". With no scope row the field stays empty.
			if (escopoInfo.Count > 0)
			{
				_escoposAutorizacao = string.Format("{0} - {1}", escopoInfo[0].Codigo, escopoInfo[0].Nome);
			}
			_cilindrada = origemAutorizacao[0].ModificacaoAutorizadaCilindrada.ToString();
			_cmc = origemAutorizacao[0].ModificacaoAutorizadaCmc.ToString();
			_cmt = origemAutorizacao[0].ModificacaoAutorizadaCmt.ToString();
			_lotacao = origemAutorizacao[0].ModificacaoAutorizadaLotacao.ToString();
			_pbt = origemAutorizacao[0].ModificacaoAutorizadaPbt.ToString();
			_potencia = origemAutorizacao[0].ModificacaoAutorizadaPotencia.ToString();
			_csvNumeroDesistido = origemAutorizacao[0].CsvNumeroDesistidoFormatado;
			_csvNumeroReavalido = origemAutorizacao[0].CsvNumeroReavaliadoFormatado;

		}

		#endregion Constructors

		#region Factory Methods

		/// <summary>
		/// The only public way to build an instance; it runs the whole lookup chain in the
		/// constructor on every call.
		/// </summary>
		public static DadosAutorizacaoSerpro GetAutorizacaoSerpro(string autorizacaoNumero, SIV.Library.Servicos.Servico servico)
		{
			return new DadosAutorizacaoSerpro(autorizacaoNumero, servico);
		}

		#endregion Factory Methods

		/// <summary>
		/// Builds the same DataSet as GetDataSetRepresentation, writes only its schema to fileName,
		/// and returns the DataSet so the caller can reuse the data without rebuilding it.
		/// </summary>
		public System.Data.DataSet SaveXmlSchema(string fileName)
		{
			System.Data.DataSet dataSet = this.GetDataSetRepresentation();

			dataSet.WriteXmlSchema(fileName);

			return dataSet;
		}

		/// <summary>
		/// Creates a new DataSet named "AutorizacaoDataSet" on each call and lets OtimizaCsla's
		/// ObjectAdapter fill a table named "Autorizacao" from this instance.
		/// </summary>
		public System.Data.DataSet GetDataSetRepresentation()
		{
			OtimizaCsla.Data.ObjectAdapter adapter = new OtimizaCsla.Data.ObjectAdapter();

			System.Data.DataSet dataSet = new System.Data.DataSet("AutorizacaoDataSet");

			adapter.Fill(dataSet, "Autorizacao", this);

			return dataSet;
		}

		/// <summary>
		/// Checks the current CSLA user for the "RelatorioAutorizaocaoGet" role; the role string
		/// must match the configured role name exactly as written.
		/// </summary>
		public static bool CanGetObject()
		{
			return Csla.ApplicationContext.User.IsInRole("RelatorioAutorizaocaoGet");
		}
	}
}
