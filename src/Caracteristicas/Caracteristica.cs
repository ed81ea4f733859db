/*
 * Holds one vehicle-characteristics record as a CSLA editable business object. Each lookup code
 * setter fetches its description from a table, string setters trim and uppercase, and the shared
 * and per-instance validation rules change with the service type and the ConsultouBin flag.
 * Instances come from NewCaracteristica, where the service type is fixed at create time and the
 * rules are checked, or from GetCaracteristica, which reads one row through the GetCaracteristica
 * procedure. Save refuses an invalid object and lists its broken-rule texts; otherwise the data
 * portal inserts, updates or deletes through stored procedures and carries RegistroVersao as the
 * row-version token. Other public methods fill the object from a previous record or from an
 * authorization returned by the UgcWebReference service, or copy it for a correction, and each
 * adds missing lookup entries before assigning their codes.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Core;
using Csla.Validation;
using Otimiza;
using OtimizaCoreSF;
using OtimizaCsla;
using CoreLibrary;
using System.Text.RegularExpressions;
using UgcWebReference.Library;
using UgcWebReference.Library.UgcWebService;
using SIVWinMensagens;

namespace SIV.Library.Caracteristicas
{
	#region Business Object

	/// <summary>
	/// Representa um determinado Caracteristica.
	/// </summary>
	[Serializable()]
	public class Caracteristica : PrincipalLibrary.Historicos.HistoricoBusinessBase<Caracteristica>
	{

		#region Business Methods
		/// <summary>
		/// Marked NonSerialized and NotUndoable, so serialization does not carry it through the
		/// data portal and undo snapshots leave it out. It exists only on the instance where it is
		/// set.
		/// </summary>
		[NonSerialized]
		[NotUndoable]
		private bool _readOnly = false;

		/// <summary>
		/// Plain flag with no rules attached. GerarCaracteristicaParaCorrecao names it among the
		/// properties DataMapper must skip.
		/// </summary>
		[NotNotifyPropertyChange]
		public bool ReadOnly
		{
			get
			{
				return this._readOnly;
			}
			set
			{
				this._readOnly = value;
			}
		}

		/// <summary>
		/// Same storage as _readOnly. The initializer makes it true on a newly constructed
		/// instance.
		/// </summary>
		[NonSerialized]
		[NotUndoable]
		private bool _enabled = true;

		[NotNotifyPropertyChange]
		public bool Enabled {
			get { return this._enabled; }
			set
			{
				_enabled = value;
			}
		}

		private int _id = default(int);

		/// <summary>
		/// DataObjectField(true, true) marks the property as primary key and identity for
		/// data-binding tools.
		/// </summary>
		[System.ComponentModel.DataObjectField(true, true)]
		[NotNotifyPropertyChange]
		public int Id
		{
			get
			{
				return this._id;
			}
		}

		/// <summary>
		/// Only DataPortal_Create and FetchObject write this, so every service-type branch in the
		/// rules stays fixed for the life of an instance. DataMapper cannot copy it because there
		/// is no setter.
		/// </summary>
		private SIV.Library.Servicos.TipoServicoEnum _tipoServico = default(SIV.Library.Servicos.TipoServicoEnum);

		public SIV.Library.Servicos.TipoServicoEnum TipoServico
		{
			get
			{
				return this._tipoServico;
			}
		}

		private int _servicoId = default(int);

		public int ServicoId
		{
			get
			{
				return this._servicoId;
			}
			set
			{
				if (!this._servicoId.Equals(value))
				{
					this._servicoId = value;
					this.PropertyHasChanged("ServicoId");
				}
			}
		}

		/// <summary>
		/// Read by StringRequiredLaudoDravolinBin and PlacaOuNotaFiscalRule. Those rules are
		/// attached to other properties, not to this one.
		/// </summary>
		private bool _consultouBin = default(bool);

		public bool ConsultouBin
		{
			get
			{
				return this._consultouBin;
			}
			set
			{
				// The full CheckRules run is needed because the rules that read this flag sit on
				// EspecieVeiculo, TipoVeiculo, Cor, Uf and Placa. Without it, their broken or
				// passed state would stay as it was before the flag changed.
				if (this._consultouBin != value)
				{
					this._consultouBin = value;
					this.PropertyHasChanged("ConsultouBin");
					ValidationRules.CheckRules();
				}
			}
		}

		/// <summary>
		/// Stored trimmed, and null becomes empty. RenavamFormatado uses the same field, and
		/// RenavamRule plus a MaxLength of 11 limit its length.
		/// </summary>
		private string _renavam = string.Empty;

		public string Renavam
		{
			get
			{
				return this._renavam;
			}
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!this._renavam.Equals(value))
				{
					this._renavam = value;
					this.PropertyHasChanged("Renavam");
				}
			}
		}

		/// <summary>
		/// Another view of _renavam. The getter returns the stored text unchanged, and the setter
		/// pads it on the left.
		/// </summary>
		[NotNotifyPropertyChange]
		public string RenavamFormatado
		{
			get
			{
				return this._renavam;
			}
			set
			{
				if (value == null)
					value = string.Empty;

				value = value.Trim();

				// Only non-empty text is padded with zeros to 11 characters. Example: "12345"
				// becomes "00000012345". Text longer than 11 is left as is, so 12 characters stay
				// 12 and RenavamRule fails.
				if (value != string.Empty)
					value = value.PadLeft(11, '0');

				// The padded value is compared with the field. It is then assigned through Renavam
				// so the Renavam notification and rules run, and RenavamFormatado is raised
				// afterwards for bindings on this name.
				if (!this._renavam.Equals(value))
				{
					this.Renavam = value;
					this.PropertyHasChanged("RenavamFormatado");
				}
			}
		}

		/// <summary>
		/// Each code property in this class drives its description property. A change of code looks
		/// the code up in its table and overwrites the description.
		/// </summary>
		private int _especieVeiculoCodigo = default(int);

		public int EspecieVeiculoCodigo
		{
			get
			{
				return this._especieVeiculoCodigo;
			}
			set
			{
				if (!this._especieVeiculoCodigo.Equals(value))
				{
					this._especieVeiculoCodigo = value;
					this.PropertyHasChanged("EspecieVeiculoCodigo");
					// The lookup result's Descricao goes through the EspecieVeiculo setter, so it
					// is trimmed and uppercased. Any exception from GetEspecie reaches the caller
					// after the code has already been stored.
					this.EspecieVeiculo =
						SIV.Library.Tabelas.TabelaEscopos.Especie
							.GetEspecie(this._especieVeiculoCodigo).Descricao;
				}
			}
		}

		/// <summary>
		/// Starts as "N/I" until a code or description is assigned. StringRequiredLaudoDravolinBin
		/// requires it only for LaudoDravolin after a BIN query.
		/// </summary>
		private string _especieVeiculo = "N/I";

		public string EspecieVeiculo
		{
			get
			{
				return this._especieVeiculo;
			}
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!this._especieVeiculo.Equals(value))
				{
					// The stored text is always uppercase, while the equality check before it uses
					// the trimmed value as given.
					this._especieVeiculo = value.ToUpper();
					this.PropertyHasChanged("EspecieVeiculo");
				}
			}
		}

		private int _tipoVeiculoCodigo = default(int);

		public int TipoVeiculoCodigo
		{
			get
			{
				return this._tipoVeiculoCodigo;
			}
			set
			{
				if (!this._tipoVeiculoCodigo.Equals(value))
				{
					this._tipoVeiculoCodigo = value;
					this.PropertyHasChanged("TipoVeiculoCodigo");
					// Same code-to-description path as EspecieVeiculoCodigo, through the type
					// table. TipoVeiculoCodigogRule requires a non-zero code for LaudoRQA.
					this.TipoVeiculo =
						SIV.Library.Tabelas.TabelaTipos.Tipo
							.GetTipo(this._tipoVeiculoCodigo).Descricao;
				}
			}
		}

		private string _tipoVeiculo = "N/I";

		public string TipoVeiculo
		{
			get
			{
				return this._tipoVeiculo;
			}
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!this._tipoVeiculo.Equals(value))
				{
					this._tipoVeiculo = value.ToUpper();
					this.PropertyHasChanged("TipoVeiculo");
				}
			}
		}

		private int _marcaModeloCodigo = default(int);

		public int MarcaModeloCodigo
		{
			get
			{
				return this._marcaModeloCodigo;
			}
			set
			{
				if (!this._marcaModeloCodigo.Equals(value))
				{
					this._marcaModeloCodigo = value;
					this.PropertyHasChanged("MarcaModeloCodigo");
					// Unlike the other code setters, a failed lookup here is swallowed. The new
					// code stays and MarcaModelo keeps its previous text.
					try
					{
						this.MarcaModelo =
							SIV.Library.Tabelas.TabelaMarcasModelosVersoes.MarcaModeloVersao
								.GetMarcaModeloVersao(this._marcaModeloCodigo).Descricao;
					}
					catch { }
				}
			}
		}

		/// <summary>
		/// "N/I" at start. The common StringRequired rule is satisfied by that text, and
		/// ValidarMarcaModeloVersaoCodigo will not assign a code while the description is "N/I".
		/// </summary>
		private string _marcaModelo = "N/I";

		public string MarcaModelo
		{
			get
			{
				return this._marcaModelo;
			}
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!this._marcaModelo.Equals(value))
				{
					this._marcaModelo = value.ToUpper();
					this.PropertyHasChanged("MarcaModelo");
				}
			}
		}

		private string _placa = string.Empty;

		public string Placa
		{
			get
			{
				return this._placa;
			}
			set
			{
				// A value whose unmasked form is empty, such as one made only of mask characters,
				// is stored as empty text. That lets PlacaRule and PlacaOuNotaFiscalRule treat it
				// as "no plate".
				if (value == null || string.IsNullOrEmpty(Otimiza.MaskedString.RemoveMask(value)))
        value = string.Empty;

				value = value.Trim();
				if (!this._placa.Equals(value))
				{
					// Uppercased before storing. The length PlacaRule checks is that of this
					// stored text, including any mask characters that remain.
					this._placa = value.ToUpper();
					this.PropertyHasChanged("Placa");
				}
			}
		}

		private int _notaFiscalVeiculoNumero = default(int);

		public int NotaFiscalVeiculoNumero
		{
			get
			{
				return this._notaFiscalVeiculoNumero;
			}
			set
			{
				if (!this._notaFiscalVeiculoNumero.Equals(value))
				{
					this._notaFiscalVeiculoNumero = value;
					this.PropertyHasChanged("NotaFiscalVeiculoNumero");
				}
			}
		}

		/// <summary>
		/// Text view for input bindings: the number 0 is shown as empty text.
		/// </summary>
		[NotNotifyPropertyChange]
		public string NotaFiscalVeiculoNumeroString
		{
			get
			{
				if (_notaFiscalVeiculoNumero == 0)
					return string.Empty;

				return _notaFiscalVeiculoNumero.ToString();
			}
			set
			{
				// Null or empty input means 0. The comparison is made on text, so "007" against a
				// stored 7 counts as a change, converts to 7, and still raises both notifications.
				if (string.IsNullOrEmpty(value))
					value = "0";

				if (!this._notaFiscalVeiculoNumero.ToString().Equals(value))
				{
					// Convert.ToInt32 throws FormatException for non-numeric text and
					// OverflowException above int.MaxValue. In either case the field is left
					// unchanged.
					this._notaFiscalVeiculoNumero = Convert.ToInt32(value);
					// Raising this name re-runs the Placa rules through the two-way dependency set
					// in AddInstanceBusinessRules. Raising "NotaFiscalVeiculoNumero" next runs the
					// negative-number check.
					this.PropertyHasChanged("NotaFiscalVeiculoNumeroString");
					this.PropertyHasChanged("NotaFiscalVeiculoNumero");
				}
			}
		}

		private int _potencia = default(int);

		public int Potencia
		{
			get
			{
				return this._potencia;
			}
			set
			{
				if (!this._potencia.Equals(value))
				{
					this._potencia = value;
					this.PropertyHasChanged("Potencia");
				}
			}
		}

		private int _cilindradas = default(int);

		public int Cilindradas
		{
			get
			{
				return this._cilindradas;
			}
			set
			{
				if (!this._cilindradas.Equals(value))
				{
					this._cilindradas = value;
					this.PropertyHasChanged("Cilindradas");
				}
			}
		}

		private int _corCodigo = default(int);

		public int CorCodigo
		{
			get
			{
				return this._corCodigo;
			}
			set
			{
				if (!this._corCodigo.Equals(value))
				{
					this._corCodigo = value;
					this.PropertyHasChanged("CorCodigo");
					this.Cor =
						SIV.Library.Tabelas.TabelaCores.Cor
							.GetCor(this._corCodigo).Descricao;
				}
			}
		}

		private string _cor = string.Empty;

		public string Cor
		{
			get
			{
				return this._cor;
			}
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!this._cor.Equals(value))
				{
					this._cor = value.ToUpper();
					this.PropertyHasChanged("Cor");
				}
			}
		}

		private int _combustivelCodigo = default(int);

		public int CombustivelCodigo
		{
			get
			{
				return this._combustivelCodigo;
			}
			set
			{
				if (!this._combustivelCodigo.Equals(value))
				{
					this._combustivelCodigo = value;
					this.PropertyHasChanged("CombustivelCodigo");
					this.Combustivel =
						SIV.Library.Tabelas.TabelaCombustiveis.Combustivel
							.GetCombustivel(this._combustivelCodigo).Descricao;
				}
			}
		}

		private string _combustivel = "N/I";

		public string Combustivel
		{
			get
			{
				return this._combustivel;
			}
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!this._combustivel.Equals(value))
				{
					this._combustivel = value.ToUpper();
					this.PropertyHasChanged("Combustivel");
				}
			}
		}

		private int _capacidadePassageiros = default(int);

		public int CapacidadePassageiros
		{
			get
			{
				return this._capacidadePassageiros;
			}
			set
			{
				if (!this._capacidadePassageiros.Equals(value))
				{
					this._capacidadePassageiros = value;
					this.PropertyHasChanged("CapacidadePassageiros");
				}
			}
		}

		private double _capacidadeCarga = default(double);

		public double CapacidadeCarga
		{
			get
			{
				return this._capacidadeCarga;
			}
			set
			{
				if (!this._capacidadeCarga.Equals(value))
				{
					this._capacidadeCarga = value;
					this.PropertyHasChanged("CapacidadeCarga");
				}
			}
		}

		private double _tara = default(double);

		public double Tara
		{
			get
			{
				return this._tara;
			}
			set
			{
				if (!this._tara.Equals(value))
				{
					this._tara = value;
					this.PropertyHasChanged("Tara");
				}
			}
		}

		private double _pbt = default(double);

		public double Pbt
		{
			get
			{
				return this._pbt;
			}
			set
			{
				if (!this._pbt.Equals(value))
				{
					this._pbt = value;
					this.PropertyHasChanged("Pbt");
				}
			}
		}

		private double _cmt = default(double);

		public double Cmt
		{
			get
			{
				return this._cmt;
			}
			set
			{
				if (!this._cmt.Equals(value))
				{
					this._cmt = value;
					this.PropertyHasChanged("Cmt");
				}
			}
		}

		private int _anoFabricacao = default(int);

		public int AnoFabricacao
		{
			get
			{
				return this._anoFabricacao;
			}
			set
			{
				if (!this._anoFabricacao.Equals(value))
				{
					this._anoFabricacao = value;
					this.PropertyHasChanged("AnoFabricacao");
					// Both names are raised so a binding to either the number or its text view
					// refreshes.
					this.PropertyHasChanged("AnoFabricacaoString");
				}
			}
		}

		[NotNotifyPropertyChange]
		public string AnoFabricacaoString
		{
			get
			{
				// The year 0 is shown as empty text.
				if (this._anoFabricacao.ToString().Equals("0"))
					return string.Empty;

				return this._anoFabricacao.ToString();
			}
			set
			{
				// Example: stored 2014 and value "2015" give 2015, with both names notified. Empty
				// text is mapped to "0", and null converts to 0 through Convert.ToInt32.
				// Non-numeric text throws before anything changes.
				if (!this._anoFabricacao.ToString().Equals(value))
				{
					if (value == string.Empty) value = "0";
					this._anoFabricacao = Convert.ToInt32(value);
					this.PropertyHasChanged("AnoFabricacao");
					this.PropertyHasChanged("AnoFabricacaoString");
				}
			}
		}

		private int _anoModelo = default(int);

		public int AnoModelo
		{
			get
			{
				return this._anoModelo;
			}
			set
			{
				if (!this._anoModelo.Equals(value))
				{
					this._anoModelo = value;
					this.PropertyHasChanged("AnoModelo");
					this.PropertyHasChanged("AnoModeloString");
				}
			}
		}

		[NotNotifyPropertyChange]
		public string AnoModeloString
		{
			get
			{
				if (this._anoModelo.ToString().Equals("0"))
					return string.Empty;

				return this._anoModelo.ToString();
			}
			set
			{
				// Same conversion rules as AnoFabricacaoString, applied to the model year.
				if (!this._anoModelo.ToString().Equals(value))
				{
					if (value == string.Empty) value = "0";
					this._anoModelo = Convert.ToInt32(value);
					this.PropertyHasChanged("AnoModelo");
					this.PropertyHasChanged("AnoModeloString");
				}
			}
		}

		/// <summary>
		/// Stored uppercased. ChassiRule accepts only letters, digits, '*' and spaces, and the
		/// common rules require it except for Certificado, with a maximum of 40 characters.
		/// </summary>
		private string _chassi = string.Empty;

		public string Chassi
		{
			get
			{
				return this._chassi;
			}
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!this._chassi.Equals(value))
				{
					this._chassi = value.ToUpper();
					this.PropertyHasChanged("Chassi");
				}
			}
		}

		private int _chassiTipoRemarcacao = default(int);

		public int ChassiTipoRemarcacao
		{
			get
			{
				return this._chassiTipoRemarcacao;
			}
			set
			{
				if (!this._chassiTipoRemarcacao.Equals(value))
				{
					this._chassiTipoRemarcacao = value;
					this.PropertyHasChanged("ChassiTipoRemarcacao");
				}
			}
		}

		private string _tipoMontagem = string.Empty;

		public string TipoMontagem
		{
			get
			{
				return this._tipoMontagem;
			}
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!this._tipoMontagem.Equals(value))
				{
					this._tipoMontagem = value.ToUpper();
					this.PropertyHasChanged("TipoMontagem");
				}
			}
		}

		private int _numeroEixos = default(int);

		public int NumeroEixos
		{
			get
			{
				return this._numeroEixos;
			}
			set
			{
				if (!this._numeroEixos.Equals(value))
				{
					this._numeroEixos = value;
					this.PropertyHasChanged("NumeroEixos");
				}
			}
		}

		private string _numeroEixosAuxiliar = string.Empty;

		public string NumeroEixosAuxiliar
		{
			get
			{
				return this._numeroEixosAuxiliar;
			}
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!this._numeroEixosAuxiliar.Equals(value))
				{
					this._numeroEixosAuxiliar = value.ToUpper();
					this.PropertyHasChanged("NumeroEixosAuxiliar");
				}
			}
		}

		private string _numeroEixosTraseiro = string.Empty;

		public string NumeroEixosTraseiro
		{
			get
			{
				return this._numeroEixosTraseiro;
			}
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!this._numeroEixosTraseiro.Equals(value))
				{
					this._numeroEixosTraseiro = value.ToUpper();
					this.PropertyHasChanged("NumeroEixosTraseiro");
				}
			}
		}

		private string _carrocaria = string.Empty;

		public string Carrocaria
		{
			get
			{
				return this._carrocaria;
			}
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!this._carrocaria.Equals(value))
				{
					this._carrocaria = value.ToUpper();
					this.PropertyHasChanged("Carrocaria");
				}
			}
		}

		private int _carrocariaCodigo = default(int);

		public int CarrocariaCodigo
		{
			get
			{
				return this._carrocariaCodigo;
			}
			set
			{
				if (!this._carrocariaCodigo.Equals(value))
				{
					this._carrocariaCodigo = value;
					this.PropertyHasChanged("CarrocariaCodigo");
					this.Carrocaria =
						SIV.Library.Tabelas.TabelaCarrocarias.Carrocaria
							.GetCarrocaria(this._carrocariaCodigo).Descricao;
				}
			}
		}

		private string _uf = string.Empty;

		public string Uf
		{
			get
			{
				return this._uf;
			}
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!this._uf.Equals(value))
				{
					this._uf = value.ToUpper();
					this.PropertyHasChanged("Uf");
				}
			}
		}

		/// <summary>
		/// A new Guid for every constructed instance, replaced by the stored value on fetch.
		/// GetIdValue returns it, so CSLA identifies the object by this Guid rather than by Id. The
		/// insert sends it.
		/// </summary>
		private Guid _registroId = Guid.NewGuid();

		[NotNotifyPropertyChange]
		public Guid RegistroId
		{
			get
			{
				return this._registroId;
			}
			// Public setter without notification. Both DataMapper calls in this class skip
			// RegistroId, so a mapped copy keeps its own Guid.
			set
			{

				this._registroId = value;
			}
		}

		private byte[] _registroVersao;

		[NotNotifyPropertyChange]
		public byte[] RegistroVersao
		{
			get
			{
				return this._registroVersao;
			}
		}

		private double _comprimento = default(double);

		public double Comprimento
		{
			get
			{
				return this._comprimento;
			}
			set
			{
				if (!this._comprimento.Equals(value))
				{
					this._comprimento = value;
					this.PropertyHasChanged("Comprimento");
				}
			}
		}

		/// <summary>
		/// AplicarDadosOriginal and CopiarPropriedades do not copy this or the check digit below.
		/// Only DataMapper mapping and the setters carry them.
		/// </summary>
		private int _csvNumeroDetranBa = default(int);

		public int CsvNumeroDetranBa
		{
			get
			{
				return this._csvNumeroDetranBa;
			}
			set
			{
				if (!this._csvNumeroDetranBa.Equals(value))
				{
					this._csvNumeroDetranBa = value;
					this.PropertyHasChanged("CsvNumeroDetranBa");
				}
			}
		}

		private int _csvDigitoVerificadorDetranBa = default(int);

		/// <summary>
		/// Dígito verificador do número do sequencial DETRAN-BA.
		/// </summary>
		public int CsvDigitoVerificadorDetranBa
		{
			get
			{
				return this._csvDigitoVerificadorDetranBa;
			}
			set
			{
				if (!this._csvDigitoVerificadorDetranBa.Equals(value))
				{
					this._csvDigitoVerificadorDetranBa = value;
					this.PropertyHasChanged("CsvDigitoVerificadorDetranBa");
				}
			}
		}

		/// <summary>
		/// Valor completo das propriedades "CsvNumeroDetranBa" e "CsvDigitoVerificadorDetranBa".
		/// </summary>
		public string CsvNumeroFormatadoDetran
		{
			get
			{
				// Example: number 123 and digit 4 give "000000123-04". PadLeft never cuts, so a
				// check digit of 123 would give "000000123-123".
				return string.Format("{0}-{1}", _csvNumeroDetranBa.ToString().PadLeft(9, '0'),
					_csvDigitoVerificadorDetranBa.ToString().PadLeft(2, '0'));
			}
		}

		/// <summary>
		/// CopiarPropriedades copies it, but AplicarDadosOriginal does not.
		/// </summary>
		private int _consultaBinCodigo = default(int);

		public int ConsultaBinCodigo
		{
			get
			{
				return this._consultaBinCodigo;
			}
			set
			{
				if (!this._consultaBinCodigo.Equals(value))
				{
					this._consultaBinCodigo = value;
					this.PropertyHasChanged("ConsultaBinCodigo");
				}
			}
		}

		/// <summary>
		/// The Guid, not Id, is the identity value handed to CSLA, so two new unsaved objects with
		/// Id 0 still differ.
		/// </summary>
		protected override object GetIdValue()
		{
			return this._registroId;
		}

		/// <summary>
		/// Runs after AddCommonRules and adds nothing.
		/// </summary>
		private void AddCustomRules()
		{

		}

		/// <summary>
		/// Requires the property only for LaudoDravolin after a BIN query. For any other state it
		/// passes. It reads the target's fields each time it runs, which is why ConsultouBin forces
		/// a full recheck.
		/// </summary>
		private static bool StringRequiredLaudoDravolinBin(object target, RuleArgs e)
		{
			Caracteristica c = (Caracteristica)target;
			if (c._tipoServico == SIV.Library.Servicos.TipoServicoEnum.LaudoDravolin && c._consultouBin)
				return CommonRules.StringRequired(target, e);
			return true;
		}

		/// <summary>
		/// Requires the property for LaudoDravolin whatever the BIN flag. Every other service type
		/// passes.
		/// </summary>
		private static bool StringRequiredLaudoDravolin(object target, RuleArgs e)
		{
			Caracteristica c = (Caracteristica)target;
			if (c._tipoServico == SIV.Library.Servicos.TipoServicoEnum.LaudoDravolin)
				return CommonRules.StringRequired(target, e);
			return true;
		}

		/// <summary>
		/// Applies the max-length limit only to LaudoDravolin. Other types may exceed it here.
		/// </summary>
		private static bool StringMaxLengthLaudoDravolin(object target, RuleArgs e)
		{
			Caracteristica c = (Caracteristica)target;
			if (c._tipoServico == SIV.Library.Servicos.TipoServicoEnum.LaudoDravolin)
				return CommonRules.StringMaxLength(target, e);
			return true;
		}

		/// <summary>
		/// Requires the property for every service type except Certificado.
		/// </summary>
		private static bool StringRequiredExcetoCertificado(object target, RuleArgs e)
		{
			Caracteristica c = (Caracteristica)target;
			if (c._tipoServico == SIV.Library.Servicos.TipoServicoEnum.Certificado)
				return true;
			return CommonRules.StringRequired(target, e);
		}

		private void AddCommonRules()
		{
			#region ValidationRules

			// RenavamFormatado gets a limit of 72 while Renavam gets 11, but both names read the
			// same field. RenavamRule also enforces 11 on both names.
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("RenavamFormatado", 72));
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Renavam", 11));
			// These rules are added once per type by CSLA's AddBusinessRules; the service-specific
			// ones read _tipoServico and _consultouBin from the target each time they run.
			ValidationRules.AddRule(StringRequiredLaudoDravolinBin, "EspecieVeiculo");
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("EspecieVeiculo", 50));
			ValidationRules.AddRule(StringRequiredLaudoDravolinBin, "TipoVeiculo");
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("TipoVeiculo", 50));
			// MarcaModelo is required for every service type. Its "N/I" default already satisfies
			// this rule.
			ValidationRules.AddRule(CommonRules.StringRequired, "MarcaModelo");
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("MarcaModelo", 50));
			// The max length of 7 applies to the plate only for LaudoDravolin. PlacaRule
			// separately requires exactly 7 characters for every type when a plate is present.
			ValidationRules.AddRule(StringMaxLengthLaudoDravolin, new CommonRules.MaxLengthRuleArgs("Placa", 7));
			ValidationRules.AddRule(StringRequiredLaudoDravolinBin, "Cor");
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Cor", 50));
			ValidationRules.AddRule(StringRequiredLaudoDravolin, "Combustivel");
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Combustivel", 50));
			// Chassi is required for LaudoDravolin too, even though ChassiRule skips that type.
			ValidationRules.AddRule(StringRequiredExcetoCertificado, "Chassi");
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Chassi", 40));
			ValidationRules.AddRule(StringMaxLengthLaudoDravolin, new CommonRules.MaxLengthRuleArgs("TipoMontagem", 50));
			ValidationRules.AddRule(StringMaxLengthLaudoDravolin, new CommonRules.MaxLengthRuleArgs("Carrocaria", 50));
			ValidationRules.AddRule(StringRequiredLaudoDravolinBin, "Uf");
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Uf", 2));

			#endregion
		}

		/// <summary>
		/// CSLA calls this to register the shared rules; the common rules come first.
		/// </summary>
		protected override void AddBusinessRules()
		{
			this.AddCommonRules();
			this.AddCustomRules();
		}

		#endregion

		#region Instance BusinessRules

		/// <summary>
		/// Instance rules are instance methods that read this object's fields instead of the target
		/// argument. Here they are registered per object.
		/// </summary>
		protected override void AddInstanceBusinessRules()
		{
			#region Instance ValidationRules
			ValidationRules.AddInstanceRule(PlacaOuNotaFiscalRule, "Placa");
			// Two-way dependency: a change raised for either Placa or
			// NotaFiscalVeiculoNumeroString re-runs the rules of the other. That is how typing an
			// invoice number clears the "plate or invoice" error on Placa.
			ValidationRules.AddDependantProperty("Placa", "NotaFiscalVeiculoNumeroString", true);
			ValidationRules.AddInstanceRule(ChassiRule, "Chassi");
			// Attached to "NotaFiscalVeiculoNumero". Both the int setter and the text setter raise
			// that name, so the check runs for either input path.
			ValidationRules.AddInstanceRule(NotaFiscalVeiculoNumeroStringRule, "NotaFiscalVeiculoNumero");
			ValidationRules.AddInstanceRule(TipoVeiculoCodigogRule, "TipoVeiculoCodigo");
			// One rule on two names because both properties write _renavam.
			ValidationRules.AddInstanceRule(RenavamRule, "RenavamFormatado");
			ValidationRules.AddInstanceRule(RenavamRule, "Renavam");
			ValidationRules.AddInstanceRule(PlacaRule, "Placa");
			#endregion
		}

		/// <summary>
		/// Checks the stored field, not the target. Example: a 12-character value fails, while 11
		/// characters or empty text pass.
		/// </summary>
		private bool RenavamRule(object target, RuleArgs e)
		{
			if (this._renavam.Length > 11)
			{
				e.Description = "O Renavam não pode ter mais que 11 caracteres";
				return false;
			}
			return true;
		}

		/// <summary>
		/// Only LaudoRQA needs a type code. Code 0 fails there, and every other service type
		/// passes.
		/// </summary>
		private bool TipoVeiculoCodigogRule(object target, RuleArgs e)
		{
			if (this._tipoServico != SIV.Library.Servicos.TipoServicoEnum.LaudoRQA)
				return true;
			if (this._tipoVeiculoCodigo == 0)
			{
				e.Description = "O tipo do veiculo deve ser informado.";
				return false;
			}
			return true;
		}

		/// <summary>
		/// Only negative numbers fail. Zero passes, and PlacaOuNotaFiscalRule reads zero as "no
		/// invoice".
		/// </summary>
		private bool NotaFiscalVeiculoNumeroStringRule(object target, RuleArgs e)
		{
			if (this._notaFiscalVeiculoNumero < 0)
			{
				e.Description = "Nota Fiscal do Veículo inválida";
				return false;
			}
			return true;
		}

		private bool PlacaOuNotaFiscalRule(object target, RuleArgs e)
		{
			// For LaudoDravolin, after a BIN lookup, or for Certificado, neither plate nor invoice
			// number is required.
			if (this._tipoServico == SIV.Library.Servicos.TipoServicoEnum.LaudoDravolin ||
			    this._consultouBin)
				return true;
			if (this._tipoServico == SIV.Library.Servicos.TipoServicoEnum.Certificado)
				return true;

			// Fails only when both are missing. Example: plate "" with invoice 0 fails; plate ""
			// with invoice 123, or plate "ABC1234" with 0, passes.
			if (string.IsNullOrEmpty(Otimiza.MaskedString.RemoveMask(this._placa)) && this._notaFiscalVeiculoNumero == 0)
			{
				e.Description = "Favor informar a Placa ou o Número da Nota Fiscal do Veículo.";
				return false;
			}

			return true;
		}

		private bool ChassiRule(object target, RuleArgs e)
		{
			// LaudoDravolin is exempt from this check. Its chassis is still needed through the
			// common StringRequired rule.
			if (this._tipoServico == SIV.Library.Servicos.TipoServicoEnum.LaudoDravolin)
				return true;

			// An empty chassis passes for Certificado and fails for the other types handled here.
			if (string.IsNullOrEmpty(this._chassi))
			{
				if (this._tipoServico == SIV.Library.Servicos.TipoServicoEnum.Certificado)
					return true;
				
				e.Description = "Chassi requerido";
				return false;
			}
			else if (Regex.IsMatch(this._chassi, @"[^a-zA-Z0-9\* ]+"))
			{
				e.Description = "Chassi inválido";
				return false;
			}
			return true;
		}

		private bool PlacaRule(object target, RuleArgs e)
		{
			// Empty passes. A non-empty plate must have exactly 7 characters: "ABC1234" passes,
			// while "ABC123" and "ABC-1234" fail.
			if (!string.IsNullOrEmpty(this._placa) && this._placa.Length != 7)
			{
				e.Description = "A Placa deve ter 7 caracteres";
				return false;
			}
			return true;
		}

		#endregion

		#region New[Object]

		/// <summary>
		/// Create a new Caracteristica object.
		/// </summary>
		/// <returns>A reference to the created <see cref="Caracteristica">Caracteristica</see> object.</returns>
		public static Caracteristica NewCaracteristica(SIV.Library.Servicos.TipoServicoEnum tipoServico)
		{
			// The service type travels in CreateCriteria to DataPortal_Create, which is the only
			// place a new object gets it.
			return DataPortal.Create<Caracteristica>(new CreateCriteria(tipoServico));
		}

		/// <summary>
		/// Private so that objects come only from the factory methods and the data portal.
		/// </summary>
		private Caracteristica()
		{ /* require use of factory method */
		}

		#endregion

		#region Get Object

		/// <summary>
		/// Recupera um Caracteristica.
		/// </summary>
		/// <returns>A reference to the fetched <see cref="Caracteristica">Caracteristica</see> object.</returns>
		public static Caracteristica GetCaracteristica(int id)
		{
			// The data portal routes this Criteria to DataPortal_Fetch.
			return DataPortal.Fetch<Caracteristica>(new Criteria(id));
		}
		#endregion

		#region Delete Object

		/// <summary>
		/// Elimina um Caracteristica.
		/// </summary>
		public static void DeleteCaracteristica(int id)
		{
			// Deletes by Id without loading the object, through DataPortal_Delete.
			DataPortal.Delete(new Criteria(id));
		}

		#endregion

		#region Save Override

		/// <summary>
		/// Verifica a validade do objeto antes de iniciar a operação de persistência.
		/// </summary>
		/// <remarks>
		/// Only if the object IsValid and IsDirty or IsDeleted this method will proceed with the Save operation.
		/// </remarks>
		public override Caracteristica Save()
		{
			// Deleted objects skip the validity test, so an invalid object marked for deletion can
			// still be deleted.
			if (!this.IsValid && !this.IsDeleted)
			{
				string brokenRulesDescriptions = string.Empty;
				foreach (Csla.Validation.BrokenRule rule in this.BrokenRulesCollection)
				{
					// Each broken rule adds its text and a CRLF. Example: two broken rules give
					// "Chassi requerido\r\nA Placa deve ter 7 caracteres\r\n".
					brokenRulesDescriptions += rule.Description + "\r\n";
				}
				throw new Csla.Validation.ValidationException(brokenRulesDescriptions);
			}
			else
			{
				// The CSLA base Save chooses insert, update or delete from the object's state and
				// returns the saved instance, which callers must use from then on.
				return base.Save();
			}
		}

		#endregion

		#region Autenticação de Acesso

		/// <summary>
		/// Indica se o usuário tem acesso para retornar os Caracteristicas.
		/// </summary>
		public static bool CanGetObject()
		{
			// Each permission check below asks only whether the current CSLA user is in the named
			// role.
			if (Csla.ApplicationContext.User.IsInRole("CaracteristicasGet"))
				return true;
			else
				return false;
		}

		/// <summary>
		/// Indica se o usuário tem acesso para salvar os Caracteristicas.
		/// </summary>
		public static bool CanAddObject()
		{
			if (Csla.ApplicationContext.User.IsInRole("CaracteristicasAdd"))
				return true;
			else
				return false;
		}

		/// <summary>
		/// Indica se o usuário tem acesso para atualizar os Caracteristicas.
		/// </summary>
		public static bool CanUpdateObject()
		{
			if (Csla.ApplicationContext.User.IsInRole("CaracteristicasUpdate"))
				return true;
			else
				return false;
		}

		/// <summary>
		/// Indica se o usuário tem acesso para apagar os Caracteristicas.
		/// </summary>
		public static bool CanDeleteObject()
		{
			if (Csla.ApplicationContext.User.IsInRole("CaracteristicasDelete"))
				return true;
			else
				return false;
		}		
		#endregion

		#region [Data access]

		#region Private Criteria Class

		/// <summary>
		/// Identifies a row by Id for fetch and delete. It is a separate type from CreateCriteria
		/// so the data portal can pick the matching handler.
		/// </summary>
		[Serializable()]
		private class Criteria
		{
			public int Id;

			public Criteria(int id)
			{
				this.Id = id;
			}
		}

		/// <summary>
		/// Carries only the service type needed at creation.
		/// </summary>
		[Serializable()]
		private class CreateCriteria
		{
			public SIV.Library.Servicos.TipoServicoEnum TipoServico;

			public CreateCriteria(SIV.Library.Servicos.TipoServicoEnum tipoServico)
			{
				this.TipoServico = tipoServico;
			}
		}

		#endregion		
		
		#region Create

		/// <summary>
		/// RunLocal keeps creation on the calling side. CheckRules runs after the service type is
		/// set, so the first broken-rule list already follows that type.
		/// </summary>
		[RunLocal]
		private void DataPortal_Create(CreateCriteria criteria)
		{
			this._tipoServico = criteria.TipoServico;
			ValidationRules.CheckRules();
		}
		#endregion
		
		#region Fetch

		/// <summary>
		/// Opens its own connection. An open failure comes out as DatabaseConnectionException with
		/// the connection attached, and the connection is disposed when the using block ends.
		/// </summary>
		private void DataPortal_Fetch(Criteria criteria)
		{
			// obtém uma conexão nova.
			using (CoreLibrary.OtmSqlConnection cn = new CoreLibrary.OtmSqlConnection(Database.MELMELINConnection))
			{
				try
				{
					// Abrindo conexão no banco de dados.
					cn.Open();
				}
				catch (Exception ex)
				{
					throw new DatabaseConnectionException(cn.SqlConnection, ex);
				}
				ExecuteFetch(cn, criteria);
			}
		}
		
		private void ExecuteFetch(CoreLibrary.OtmSqlConnection cn, Criteria criteria)
		{
			using (CoreLibrary.OtmSqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "GetCaracteristica";
				cm.Parameters.AddWithValue("@Id", criteria.Id);
				// FetchObject and FetchChildren share the same reader, in that order.
				// FetchChildren is empty.
				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					FetchObject(dr);
					FetchChildren(dr);
				}
			}
		}
		
		private void FetchObject(SafeDataReader dr)
		{
			// A missing row throws before the try, so RowNotFoundException is not wrapped. Any
			// error while reading columns comes out as DataReaderException.
			if (!dr.Read())
				throw new RowNotFoundException();
			try 
			{
				// Fields are written directly, which skips setters, lookups, trimming and
				// notifications, so fetched text is kept as stored.
				this._id = dr.GetInt32("Id");
				this._servicoId = dr.GetInt32("ServicoId");
				this._consultouBin = dr.GetBoolean("ConsultouBin");
				// The service type is stored as text and turned into the enum by GetEnum.
				this._tipoServico =
					SIV.Library.Listas.TipoServico.TipoServicoListValue.GetEnum(dr.GetString("TipoServico"));
				this._renavam = dr.GetString("Renavam");
				this._especieVeiculoCodigo = dr.GetInt32("EspecieVeiculoCodigo");
				this._especieVeiculo = dr.GetString("EspecieVeiculo");
				this._tipoVeiculoCodigo = dr.GetInt32("TipoVeiculoCodigo");
				this._tipoVeiculo = dr.GetString("TipoVeiculo");
				this._marcaModeloCodigo = dr.GetInt32("MarcaModeloCodigo");
				this._marcaModelo = dr.GetString("MarcaModelo");
				this._placa = dr.GetString("Placa");
				this._notaFiscalVeiculoNumero = dr.GetInt32("NotaFiscalVeiculoNumero");
				this._potencia = dr.GetInt32("Potencia");
				this._cilindradas = dr.GetInt32("Cilindradas");
				this._corCodigo = dr.GetInt32("CorCodigo");
				this._cor = dr.GetString("Cor");
				this._combustivelCodigo = dr.GetInt32("CombustivelCodigo");
				this._combustivel = dr.GetString("Combustivel");
				this._capacidadePassageiros = dr.GetInt32("CapacidadePassageiros");
				this._capacidadeCarga = dr.GetDouble("CapacidadeCarga");
				this._tara = dr.GetDouble("Tara");
				this._pbt = dr.GetDouble("Pbt");
				this._cmt = dr.GetDouble("Cmt");
				this._anoFabricacao = dr.GetInt32("AnoFabricacao");
				this._anoModelo = dr.GetInt32("AnoModelo");
				this._chassi = dr.GetString("Chassi");
				this._chassiTipoRemarcacao = dr.GetInt32("ChassiTipoRemarcacao");
				this._tipoMontagem = dr.GetString("TipoMontagem");
				this._numeroEixos = dr.GetInt32("NumeroEixos");
				this._numeroEixosAuxiliar = dr.GetString("NumeroEixosAuxiliar");
				this._numeroEixosTraseiro = dr.GetString("NumeroEixosTraseiro");
				this._carrocaria = dr.GetString("Carrocaria");
				this._carrocariaCodigo = dr.GetInt32("CarrocariaCodigo");
				this._uf = dr.GetString("Uf");
				this._registroId = dr.GetGuid("RegistroId");
				this._registroVersao = (byte[])dr["RegistroVersao"];
				this._comprimento = dr.GetDouble("Comprimento");
				this._csvNumeroDetranBa = dr.GetInt32("CsvNumeroDetranBa");
				this._csvDigitoVerificadorDetranBa = dr.GetInt32("CsvDigitoVerificadorDetranBa");
				this._consultaBinCodigo = dr.GetInt32("ConsultaBinCodigo");
			}
			catch (Exception e)
			{
				throw new DataReaderException(e);
			}
		}

		private void FetchChildren(SafeDataReader dr)
		{

		}
		#endregion

		#region Insert

		/// <summary>
		/// Insert and the empty UpdateChildren share the one connection opened here.
		/// </summary>
		protected override void DataPortal_Insert()
		{
			// inicia uma nova conexão
			using (CoreLibrary.OtmSqlConnection cn = new CoreLibrary.OtmSqlConnection(Database.MELMELINConnection))
			{
				// abre a conexão com o banco de dados
				try
				{
					cn.Open();
				}
				catch (Exception ex)
				{
					throw new DatabaseConnectionException(cn.SqlConnection, ex);
				}
				ExecuteInsert(cn);
				this.UpdateChildren(cn);
			}
		}

		private void ExecuteInsert(CoreLibrary.OtmSqlConnection cn)
		{
			using (CoreLibrary.OtmSqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "AddCaracteristica";
				AddInsertParameters(cm);
				// CheckDataBaseRules throws in every branch. The output parameters below are
				// therefore read only after ExecuteNonQuery succeeds.
				try
				{
					// Executa o comando no banco de dados
					cm.ExecuteNonQuery();
				}
				catch (SqlException ex)
				{
					CheckDataBaseRules(ex);
				}
				// The new identity and row version come back as output parameters. Without them a
				// later update would send Id 0 and a null version.
				this._id = (int)cm.Parameters["@NewId"].Value;
				this._registroVersao = (byte[])cm.Parameters["@NewRegistroVersao"].Value;
			} 
		}

		/// <summary>
		/// Parameters are bound by name for the stored procedure, so their order in this list does
		/// not matter. Id is not sent, RegistroId is.
		/// </summary>
		private void AddInsertParameters(CoreLibrary.OtmSqlCommand cm)
		{
			cm.Parameters.AddWithValue("@ServicoId", this._servicoId);
			cm.Parameters.AddWithValue("@ConsultouBin", this._consultouBin);
			cm.Parameters.AddWithValue("@Renavam", this._renavam);
			cm.Parameters.AddWithValue("@EspecieVeiculoCodigo", this._especieVeiculoCodigo);
			cm.Parameters.AddWithValue("@EspecieVeiculo", this._especieVeiculo);
			cm.Parameters.AddWithValue("@TipoVeiculoCodigo", this._tipoVeiculoCodigo);
			cm.Parameters.AddWithValue("@TipoVeiculo", this._tipoVeiculo);
			cm.Parameters.AddWithValue("@MarcaModeloCodigo", this._marcaModeloCodigo);
			cm.Parameters.AddWithValue("@MarcaModelo", this._marcaModelo);
			cm.Parameters.AddWithValue("@NotaFiscalVeiculoNumero", this._notaFiscalVeiculoNumero);
			cm.Parameters.AddWithValue("@Placa", this._placa);
			cm.Parameters.AddWithValue("@Potencia", this._potencia);
			cm.Parameters.AddWithValue("@Cilindradas", this._cilindradas);
			cm.Parameters.AddWithValue("@CorCodigo", this._corCodigo);
			cm.Parameters.AddWithValue("@Cor", this._cor);
			cm.Parameters.AddWithValue("@CombustivelCodigo", this._combustivelCodigo);
			cm.Parameters.AddWithValue("@Combustivel", this._combustivel);
			cm.Parameters.AddWithValue("@CapacidadePassageiros", this._capacidadePassageiros);
			cm.Parameters.AddWithValue("@CapacidadeCarga", this._capacidadeCarga);
			cm.Parameters.AddWithValue("@Tara", this._tara);
			cm.Parameters.AddWithValue("@Pbt", this._pbt);
			cm.Parameters.AddWithValue("@Cmt", this._cmt);
			cm.Parameters.AddWithValue("@AnoFabricacao", this._anoFabricacao);
			cm.Parameters.AddWithValue("@AnoModelo", this._anoModelo);
			cm.Parameters.AddWithValue("@Chassi", this._chassi);
			cm.Parameters.AddWithValue("@ChassiTipoRemarcacao", this._chassiTipoRemarcacao);
			cm.Parameters.AddWithValue("@TipoMontagem", this._tipoMontagem);
			cm.Parameters.AddWithValue("@NumeroEixos", this._numeroEixos);
			cm.Parameters.AddWithValue("@NumeroEixosAuxiliar", this._numeroEixosAuxiliar);
			cm.Parameters.AddWithValue("@NumeroEixosTraseiro", this._numeroEixosTraseiro);
			cm.Parameters.AddWithValue("@Carrocaria", this._carrocaria);
			cm.Parameters.AddWithValue("@CarrocariaCodigo", this._carrocariaCodigo);
			cm.Parameters.AddWithValue("@Uf", this._uf);
			cm.Parameters.AddWithValue("@RegistroId", this._registroId);
			// Output parameters must be declared before execution so their values can be read
			// afterwards.
			cm.Parameters.Add("@NewId", SqlDbType.Int);
			cm.Parameters["@NewId"].Direction = ParameterDirection.Output;
			cm.Parameters.Add("@NewRegistroVersao", SqlDbType.Timestamp);
			cm.Parameters["@NewRegistroVersao"].Direction = ParameterDirection.Output;
			cm.Parameters.AddWithValue("@Comprimento", this._comprimento);
			cm.Parameters.AddWithValue("@CsvNumeroDetranBa", this._csvNumeroDetranBa);
			cm.Parameters.AddWithValue("@CsvDigitoVerificadorDetranBa", this._csvDigitoVerificadorDetranBa);
			cm.Parameters.AddWithValue("@ConsultaBinCodigo", this._consultaBinCodigo);
		}
		#endregion

		#region Update

		protected override void DataPortal_Update()
		{
			// inicia uma nova conexão
			using (CoreLibrary.OtmSqlConnection cn = new CoreLibrary.OtmSqlConnection(Database.MELMELINConnection))
			{
				// abre a conexão com o banco de dados
				try
				{
					cn.Open();
				}
				catch (Exception ex)
				{
					throw new DatabaseConnectionException(cn.SqlConnection, ex);
				}
				// Only a dirty object is written. UpdateChildren still runs on the same connection
				// either way.
				if (this.IsDirty)
					this.ExecuteUpdate(cn);

				this.UpdateChildren(cn);
			}
		}
		
		private void ExecuteUpdate(CoreLibrary.OtmSqlConnection cn)
		{
			using (CoreLibrary.OtmSqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "UpdateCaracteristica";
				AddUpdateParameters(cm);
				try
				{
					// Executa o comando no banco de dados
					cm.ExecuteNonQuery();
				}
				catch (SqlException ex)
				{
					CheckDataBaseRules(ex);
				}
				// Keeps the returned version, so a second Save of this same instance sends the
				// current token rather than the one it had when fetched.
				this._registroVersao = (byte[])cm.Parameters["@NewRegistroVersao"].Value;
			}
		}
		
		private void AddUpdateParameters(CoreLibrary.OtmSqlCommand cm)
		{
			cm.Parameters.AddWithValue("@Id", this._id);
			cm.Parameters.AddWithValue("@ServicoId", this._servicoId);
			cm.Parameters.AddWithValue("@ConsultouBin", this._consultouBin);
			cm.Parameters.AddWithValue("@Renavam", this._renavam);
			cm.Parameters.AddWithValue("@EspecieVeiculoCodigo", this._especieVeiculoCodigo);
			cm.Parameters.AddWithValue("@EspecieVeiculo", this._especieVeiculo);
			cm.Parameters.AddWithValue("@TipoVeiculoCodigo", this._tipoVeiculoCodigo);
			cm.Parameters.AddWithValue("@TipoVeiculo", this._tipoVeiculo);
			cm.Parameters.AddWithValue("@MarcaModeloCodigo", this._marcaModeloCodigo);
			cm.Parameters.AddWithValue("@MarcaModelo", this._marcaModelo);
			cm.Parameters.AddWithValue("@Placa", this._placa);
			cm.Parameters.AddWithValue("@NotaFiscalVeiculoNumero", this._notaFiscalVeiculoNumero);
			cm.Parameters.AddWithValue("@Potencia", this._potencia);
			cm.Parameters.AddWithValue("@Cilindradas", this._cilindradas);
			cm.Parameters.AddWithValue("@CorCodigo", this._corCodigo);
			cm.Parameters.AddWithValue("@Cor", this._cor);
			cm.Parameters.AddWithValue("@CombustivelCodigo", this._combustivelCodigo);
			cm.Parameters.AddWithValue("@Combustivel", this._combustivel);
			cm.Parameters.AddWithValue("@CapacidadePassageiros", this._capacidadePassageiros);
			cm.Parameters.AddWithValue("@CapacidadeCarga", this._capacidadeCarga);
			cm.Parameters.AddWithValue("@Tara", this._tara);
			cm.Parameters.AddWithValue("@Pbt", this._pbt);
			cm.Parameters.AddWithValue("@Cmt", this._cmt);
			cm.Parameters.AddWithValue("@AnoFabricacao", this._anoFabricacao);
			cm.Parameters.AddWithValue("@AnoModelo", this._anoModelo);
			cm.Parameters.AddWithValue("@Chassi", this._chassi);
			cm.Parameters.AddWithValue("@ChassiTipoRemarcacao", this._chassiTipoRemarcacao);
			cm.Parameters.AddWithValue("@TipoMontagem", this._tipoMontagem);
			cm.Parameters.AddWithValue("@NumeroEixos", this._numeroEixos);
			cm.Parameters.AddWithValue("@NumeroEixosAuxiliar", this._numeroEixosAuxiliar);
			cm.Parameters.AddWithValue("@NumeroEixosTraseiro", this._numeroEixosTraseiro);
			cm.Parameters.AddWithValue("@Carrocaria", this._carrocaria);
			cm.Parameters.AddWithValue("@CarrocariaCodigo", this._carrocariaCodigo);
			cm.Parameters.AddWithValue("@Uf", this._uf);
			cm.Parameters.AddWithValue("@RegistroVersao", this._registroVersao);
			cm.Parameters.Add("@NewRegistroVersao", SqlDbType.Timestamp);
			cm.Parameters["@NewRegistroVersao"].Direction = ParameterDirection.Output;
			cm.Parameters.AddWithValue("@Comprimento", this._comprimento);
			cm.Parameters.AddWithValue("@CsvNumeroDetranBa", this._csvNumeroDetranBa);
			cm.Parameters.AddWithValue("@CsvDigitoVerificadorDetranBa", this._csvDigitoVerificadorDetranBa);
			cm.Parameters.AddWithValue("@ConsultaBinCodigo", this._consultaBinCodigo);
		}
		
		private void UpdateChildren(CoreLibrary.OtmSqlConnection cn)
		{
		}
		#endregion

		#region Delete

		//Ativado se o objeto estiver sendo removido (IsDeleted)
		protected override void DataPortal_DeleteSelf()
		{
			// Deleting a loaded object reuses the by-Id path with its own _id.
			DataPortal_Delete(new Criteria(this._id));
		}
		
		private void DataPortal_Delete(Criteria criteria)
		{
			// inicia uma nova conexão
			using (CoreLibrary.OtmSqlConnection cn = new CoreLibrary.OtmSqlConnection(Database.MELMELINConnection))
			{
				// abre a conexão com o banco de dados
				try
				{
					cn.Open();
				}
				catch (Exception ex)
				{
					throw new DatabaseConnectionException(cn.SqlConnection, ex);
				}
				ExecuteDelete(cn, criteria);
			}
		}
		
		private void ExecuteDelete(CoreLibrary.OtmSqlConnection cn, Criteria criteria)
		{
			using (CoreLibrary.OtmSqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "DeleteCaracteristica";
				cm.Parameters.AddWithValue("@Id", criteria.Id);
				try
				{
					// Executa o comando no banco de dados
					cm.ExecuteNonQuery();
				}
				catch (SqlException ex)
				{
					// Verificando restrições do banco de dados antes de enviar as mensagens de erro ao cliente.
					CheckDataBaseRules(ex);
				}
			}
		}
		#endregion

		#endregion

		#region Valores Originais

		/// <summary>
		/// Copies from a previous record through the setters, so notifications and rules run.
		/// ServicoId, Comprimento, the DETRAN-BA fields and ConsultaBinCodigo are not copied.
		/// </summary>
		public void AplicarDadosOriginal(Caracteristica original)
		{
			this.AnoFabricacao = original.AnoFabricacao;
			this.AnoModelo = original.AnoModelo;
			this.CapacidadeCarga = original.CapacidadeCarga;
			this.CapacidadePassageiros = original.CapacidadePassageiros;
			this.Chassi = original.Chassi;
			this.ChassiTipoRemarcacao = original.ChassiTipoRemarcacao;
			this.Cilindradas = original.Cilindradas;
			this.Cmt = original.Cmt;
			this.NumeroEixos = original.NumeroEixos;
			this.NumeroEixosAuxiliar = original.NumeroEixosAuxiliar;
			this.NumeroEixosTraseiro = original.NumeroEixosTraseiro;
			this.Pbt = original.Pbt;
			this.Tara = original.Tara;
			this.Placa = original.Placa;
			this.Potencia = original.Potencia;
			this.Renavam = original.Renavam;
			this.TipoMontagem = original.TipoMontagem;
			this.Uf = original.Uf;
			this.NotaFiscalVeiculoNumero = original.NotaFiscalVeiculoNumero;
			// The lookup entry is added before the code is set so the code setter's lookup can
			// find it. The description is then set again from the source, so the source text,
			// uppercased, wins over the table text.
			SIV.Library.Tabelas.TabelaCarrocarias.Carrocaria
				.InsertIfNotExists(original.CarrocariaCodigo, original.Carrocaria);
			this.CarrocariaCodigo = original.CarrocariaCodigo;
			this.Carrocaria = original.Carrocaria;
			SIV.Library.Tabelas.TabelaCombustiveis.Combustivel
				.InsertIfNotExists(original.CombustivelCodigo, original.Combustivel);
			this.CombustivelCodigo = original.CombustivelCodigo;
			this.Combustivel = original.Combustivel;
			SIV.Library.Tabelas.TabelaCores.Cor
				.InsertIfNotExists(original.CorCodigo, original.Cor);
			this.CorCodigo = original.CorCodigo;
			this.Cor = original.Cor;
			SIV.Library.Tabelas.TabelaEscopos.Especie
				.InsertIfNotExists(original.EspecieVeiculoCodigo, original.EspecieVeiculo);
			this.EspecieVeiculoCodigo = original.EspecieVeiculoCodigo;
			this.EspecieVeiculo = original.EspecieVeiculo;
			SIV.Library.Tabelas.TabelaMarcasModelosVersoes.MarcaModeloVersao
				.InsertIfNotExists(original.MarcaModeloCodigo, original.MarcaModelo);
			this.MarcaModeloCodigo = original.MarcaModeloCodigo;
			this.MarcaModelo = original.MarcaModelo;
			SIV.Library.Tabelas.TabelaTipos.Tipo
				.InsertIfNotExists(original.TipoVeiculoCodigo, original.TipoVeiculo);
			this.TipoVeiculoCodigo = original.TipoVeiculoCodigo;
			this.TipoVeiculo = original.TipoVeiculo;
			// Marking the BIN query switches the BIN-dependent rules, and the setter rechecks all
			// of them before ApplyEdit commits the edit.
			this.ConsultouBin = true;
			this.ApplyEdit();
		}

		#endregion

		#region Busca no UGC

		/// <summary>
		/// Queries an authorization by number and throws DefineAutorizacaoException unless it is
		/// usable by this unit. Otherwise it returns the data block.
		/// </summary>
		public static ConsultarAutorizacaoRespostaDados2 ConsultarAutorizacao(int numero,
			Guid acessoLinkId)
		{
			// Montar Credenciais.
			var dataPortalCredentials = new CslaCredentials();
			// The unit comes from the operational parameters. Its DravolinCodigo is sent as the
			// credential's OrgaoCodigo and later compared with the blocking unit.
			SIV.Library.UnidadeOrganizacionalDados.UnidadeOrganizacionalDadosAdicionais unidade =
				SIV.Library.UnidadeOrganizacionalDados.UnidadeOrganizacionalDadosAdicionais.Get(Parametros.ParametrosOperacionais.Instance
					.IdUnidadeOrganizacional);
			dataPortalCredentials.OrgaoCodigo = unidade.DravolinCodigo;

			// Obtendo dados de resposta do webservice.
			var resposta = UgcWebReference.Library.Portal.WsConsultarAutorizacao2(dataPortalCredentials, numero,
				acessoLinkId);
			// A null response is reported as a server timeout.
			if (resposta != null)
			{
				// A positive return code throws the service's own description. Zero or negative
				// codes go on to the data checks.
				if (resposta.Retorno.CodigoRetorno > 0)
				{
					throw new DefineAutorizacaoException(resposta.Retorno.DescricaoRetorno);
				}
				// Validação de retorno de dados.
				if (resposta.Dados == null)
				{
					throw new DefineAutorizacaoException(MensagemErro.AutorizacaoNaoEncontrada);
				}
				// Se a autorização já foi Cancelada, Utilizada, Movimentada ou Vencida.
				if (resposta.Dados.Status.ToUpper() == "C")
				{
					throw new DefineAutorizacaoException(MensagemErro.AutorizacaoJaUtilizada);
				}
				else if (resposta.Dados.Status.ToUpper() == "B")
				{
					if (resposta.Dados.MelmelinIdBloqueado !=
					    unidade.DravolinCodigo)
					{
						throw new DefineAutorizacaoException(MensagemErro.AutorizacaoBloqueadaOutraMELMELIN);
					}
				}
				else if (resposta.Dados.Status.ToUpper() != "A")
				{
					throw new DefineAutorizacaoException(MensagemErro.AutorizacaoNaoAtivaDRAVOLIN);
				}
				// An authorization expiring today still passes. One dated yesterday throws the
				// expiry message with the date in dd/MM/yyyy.
				if (resposta.Dados.ValidadeData < DateTime.Today)
				{
					throw new DefineAutorizacaoException(String.Format(MensagemErro.AutorizacaoVencida,
						resposta.Dados.ValidadeData.ToString("dd/MM/yyyy")));
				}
			}
			else
			{
				throw new DefineAutorizacaoException(MensagemErro.ServidoresUGCTimeOut);
			}
			return resposta.Dados;
		}

		/// <summary>
		/// Copies the authorization data through the setters. Years go through Convert.ToInt32
		/// before any other field is set, and each lookup pair adds its table entry, sets the code,
		/// then sets the description. It does not set ConsultouBin or call ApplyEdit.
		/// </summary>
		public void AplicarDadosAutorizacao(ConsultarAutorizacaoRespostaDados2 dados)
		{
			this.AnoFabricacao = Convert.ToInt32(dados.AnoFabricacao);
			this.AnoModelo = Convert.ToInt32(dados.AnoModelo);
			this.Chassi = dados.Chassi;
			this.Placa = dados.Placa;
			this.Renavam = dados.Renavam;
			this.Uf = dados.Uf;
			SIV.Library.Tabelas.TabelaCarrocarias.Carrocaria
				.InsertIfNotExists(dados.CarrocariaCodigo, dados.Carrocaria);
			this.CarrocariaCodigo = dados.CarrocariaCodigo;
			this.Carrocaria = dados.Carrocaria;
			SIV.Library.Tabelas.TabelaCombustiveis.Combustivel
				.InsertIfNotExists(dados.CombustivelCodigo, dados.Combustivel);
			this.CombustivelCodigo = dados.CombustivelCodigo;
			this.Combustivel = dados.Combustivel;
			SIV.Library.Tabelas.TabelaCores.Cor
				.InsertIfNotExists(dados.CorCodigo, dados.Cor);
			this.CorCodigo = dados.CorCodigo;
			this.Cor = dados.Cor;
			SIV.Library.Tabelas.TabelaEscopos.Especie
				.InsertIfNotExists(dados.EspecieCodigo, dados.Especie);
			this.EspecieVeiculoCodigo = dados.EspecieCodigo;
			this.EspecieVeiculo = dados.Especie;
			SIV.Library.Tabelas.TabelaMarcasModelosVersoes.MarcaModeloVersao
				.InsertIfNotExists(dados.MarcaModeloCodigo, dados.MarcaModelo);
			this.MarcaModeloCodigo = dados.MarcaModeloCodigo;
			this.MarcaModelo = dados.MarcaModelo;
			SIV.Library.Tabelas.TabelaTipos.Tipo
				.InsertIfNotExists(dados.TipoCodigo, dados.Tipo);
			this.TipoVeiculoCodigo = dados.TipoCodigo;
			this.TipoVeiculo = dados.Tipo;
		}

		public void AplicarDadosAutorizacao(Caracteristica anterior, ConsultarAutorizacaoRespostaDados2 dados)
		{
			// DataMapper copies every matching property from the previous record except Id,
			// RegistroVersao, IsEmpty and RegistroId, which keeps this object's own identity and
			// version. The authorization data then overwrites what it covers.
			Csla.Data.DataMapper.Map(anterior, this, "Id", "RegistroVersao", "IsEmpty", "RegistroId");
			this.AplicarDadosAutorizacao(dados);
		}

		/// <summary>
		/// Fills only lookup pairs whose code is still 0. Example: CorCodigo 0 takes the color from
		/// the authorization, while CorCodigo 5 keeps its color.
		/// </summary>
		public void AplicarDadosAutorizacaoComplementar(ConsultarAutorizacaoRespostaDados2 dados)
		{
			if (this.CarrocariaCodigo == 0)
			{
				SIV.Library.Tabelas.TabelaCarrocarias.Carrocaria
					.InsertIfNotExists(dados.CarrocariaCodigo, dados.Carrocaria);
				this.CarrocariaCodigo = dados.CarrocariaCodigo;
				this.Carrocaria = dados.Carrocaria;
			}
			if (this.CombustivelCodigo == 0)
			{
				SIV.Library.Tabelas.TabelaCombustiveis.Combustivel
					.InsertIfNotExists(dados.CombustivelCodigo, dados.Combustivel);
				this.CombustivelCodigo = dados.CombustivelCodigo;
				this.Combustivel = dados.Combustivel;
			}
			if (this.CorCodigo == 0)
			{
				SIV.Library.Tabelas.TabelaCores.Cor
					.InsertIfNotExists(dados.CorCodigo, dados.Cor);
				this.CorCodigo = dados.CorCodigo;
				this.Cor = dados.Cor;
			}
			if (this.EspecieVeiculoCodigo == 0)
			{
				SIV.Library.Tabelas.TabelaEscopos.Especie
					.InsertIfNotExists(dados.EspecieCodigo, dados.Especie);
				this.EspecieVeiculoCodigo = dados.EspecieCodigo;
				this.EspecieVeiculo = dados.Especie;
			}
			if (this.MarcaModeloCodigo == 0)
			{
				SIV.Library.Tabelas.TabelaMarcasModelosVersoes.MarcaModeloVersao
					.InsertIfNotExists(dados.MarcaModeloCodigo, dados.MarcaModelo);
				this.MarcaModeloCodigo = dados.MarcaModeloCodigo;
				this.MarcaModelo = dados.MarcaModelo;
			}
			if (this.TipoVeiculoCodigo == 0)
			{
				SIV.Library.Tabelas.TabelaTipos.Tipo
					.InsertIfNotExists(dados.TipoCodigo, dados.Tipo);
				this.TipoVeiculoCodigo = dados.TipoCodigo;
				this.TipoVeiculo = dados.Tipo;
			}
		}

		#endregion
		#region Correção de Dados

		/// <summary>
		/// Replaces a service's current characteristics with a saved copy. The old Id moves to
		/// CaracteristicaSubstituidaId, the copy is inserted, and then the service points to the
		/// new Id and is set back to active.
		/// </summary>
		public static Caracteristica GerarCaracteristicaParaCorrecao(int servicoId)
		{
			// Get do Serviço.
			SIV.Library.Servicos.Servico servico = SIV.Library.Servicos.Servico.GetServico(servicoId);
			// Guardar Id da característica antiga.
			servico.CaracteristicaSubstituidaId = servico.CaracteristicaAtualId;
			// Get da Característicao antiga.
			Caracteristica original = GetCaracteristica(servico.CaracteristicaSubstituidaId);
			// Nova Caracteristica.
			Caracteristica nova = NewCaracteristica(servico.TipoServico);
			// Mapear a nova característica.
			Csla.Data.DataMapper.Map(original, nova, "Id", "RegistroVersao", "IsEmpty", "ReadOnly", "Enabled", "TipoServico", "RegistroId");
			// Save returns the saved instance, so the result is reassigned before its Id is read.
			// If the copied data breaks a rule, Save throws ValidationException before the service
			// is saved.
			nova.ApplyEdit();
			nova = nova.Save();
			// Reatribuir Caracteristica Atual.
			servico.CaracteristicaAtualId = nova.Id;
			// Ativar serviço novamente.
			servico.Status = SIV.Library.Servicos.StatusServico.Ativa;
			servico.ApplyEdit();
			// The service is saved last, after the new record exists, so CaracteristicaAtualId
			// always refers to an inserted row.
			servico.Save();

			return nova;
		}
		#endregion

		#region [Copia propriedades]

		public static Caracteristica CriarCaracteristicaAPartirDe(Caracteristica caracteristica)
		{
			// The new object gets the source's service type at creation, because that type cannot
			// be copied afterwards.
			Caracteristica caracteristicaNova = NewCaracteristica(caracteristica.TipoServico);

			CopiarPropriedades(caracteristica, ref caracteristicaNova);

			return caracteristicaNova;
		}

		public static void CopiarCaracteristicasAPartirDe(Caracteristica caracteristica, Caracteristica caracteristicaNova)
		{
			CopiarPropriedades(caracteristica, ref caracteristicaNova);
		}

		/// <summary>
		/// Assigns through the setters. Each description is set after its code, so the copied text
		/// replaces what the code lookup wrote. Unlike the authorization methods, it adds no lookup
		/// entries first.
		/// </summary>
		private static void CopiarPropriedades(Caracteristica caracteristica, ref Caracteristica caracteristicaNova)
		{
			caracteristicaNova.AnoFabricacao = caracteristica.AnoFabricacao;
			caracteristicaNova.AnoModelo = caracteristica.AnoModelo;
			caracteristicaNova.CapacidadeCarga = caracteristica.CapacidadeCarga;
			caracteristicaNova.CapacidadePassageiros = caracteristica.CapacidadePassageiros;
			caracteristicaNova.Chassi = caracteristica.Chassi;
			caracteristicaNova.ChassiTipoRemarcacao = caracteristica.ChassiTipoRemarcacao;
			caracteristicaNova.Cilindradas = caracteristica.Cilindradas;
			caracteristicaNova.Cmt = caracteristica.Cmt;
			caracteristicaNova.NumeroEixos = caracteristica.NumeroEixos;
			caracteristicaNova.NumeroEixosAuxiliar = caracteristica.NumeroEixosAuxiliar;
			caracteristicaNova.NumeroEixosTraseiro = caracteristica.NumeroEixosTraseiro;
			caracteristicaNova.Tara = caracteristica.Tara;
			caracteristicaNova.Pbt = caracteristica.Pbt;
			caracteristicaNova.Placa = caracteristica.Placa;
			caracteristicaNova.Potencia = caracteristica.Potencia;
			caracteristicaNova.Renavam = caracteristica.Renavam;
			caracteristicaNova.TipoMontagem = caracteristica.TipoMontagem;
			caracteristicaNova.Uf = caracteristica.Uf;
			caracteristicaNova.CombustivelCodigo = caracteristica.CombustivelCodigo;
			caracteristicaNova.Combustivel = caracteristica.Combustivel;
			caracteristicaNova.CorCodigo = caracteristica.CorCodigo;
			caracteristicaNova.Cor = caracteristica.Cor;
			caracteristicaNova.EspecieVeiculoCodigo = caracteristica.EspecieVeiculoCodigo;
			caracteristicaNova.EspecieVeiculo = caracteristica.EspecieVeiculo;
			caracteristicaNova.MarcaModeloCodigo = caracteristica.MarcaModeloCodigo;
			caracteristicaNova.MarcaModelo = caracteristica.MarcaModelo;
			caracteristicaNova.TipoVeiculoCodigo = caracteristica.TipoVeiculoCodigo;
			caracteristicaNova.TipoVeiculo = caracteristica.TipoVeiculo;
			caracteristicaNova.TipoMontagem = caracteristica.TipoMontagem;
			caracteristicaNova.CarrocariaCodigo = caracteristica.CarrocariaCodigo;
			caracteristicaNova.Carrocaria = caracteristica.Carrocaria;
			caracteristicaNova.ConsultaBinCodigo = caracteristica.ConsultaBinCodigo;
		}

		/// <summary>
		/// Concludes the service before deleting. A failure to delete the body record is ignored,
		/// and the characteristics row is then deleted by Id.
		/// </summary>
		public static void CancelarCaracteristicaCorrecao(SIV.Library.Servicos.Servico servico, int caracteristicaId)
		{
			servico.Status = SIV.Library.Servicos.StatusServico.Concluída;
			servico.ApplyEdit();
			servico.Save();
			try { CaracteristicaCarroceria.Delete(caracteristicaId); }
			catch { }
			DeleteCaracteristica(caracteristicaId);
		}

		#endregion

		#region [Mensagens de erro]

		/// <summary>
		/// Throws on every path. SQL error number 50000 becomes the "edited by another user"
		/// message, and known constraint names found in the message text become their own messages.
		/// Any other error is rethrown.
		/// </summary>
		private void CheckDataBaseRules(SqlException ex)
		{
			if (ex.Number == 50000)
			{
				throw new DatabaseValidationException(MensagemErro.RegistroEditadoPorOutroUsuario);
			}
			
			// Matching is on text, so the order of these tests decides which message wins if more
			// than one name appears.
			if (ex.Message.Contains("PK_Caracteristicas"))
			{
				throw new DatabaseValidationException(String.Format(MensagemRestricao.PK_MensagemGenerica, this._id.ToString()));
			}
			else if (ex.Message.Contains("IX_Caracteristicas"))
			{
				throw new DatabaseValidationException(String.Format(MensagemRestricao.IX_Caracteristicas, this._id.ToString()));
			}
			else if (ex.Message.Contains("FK_Caracteristicas_Servicos"))
			{
				throw new DatabaseValidationException(String.Format(MensagemRestricao.FK_Caracteristicas_Servicos));
			}
			else if (ex.Message.Contains("FK_CaracteristicasCarrocaria_Caracteristicas"))
			{
				throw new DatabaseValidationException(String.Format(MensagemRestricao.FK_CaracteristicasCarrocaria_Caracteristicas));
			}
            else if (ex.Message.Contains("FK_CaracteristicasCITV_Caracteristicas_Id"))
            {
                throw new DatabaseValidationException(String.Format(MensagemRestricao.FK_CaracteristicasCITV_Caracteristicas_Id));
            }
			else
			{
				throw ex;
			}
		}

		#endregion

	

		#region Valores Auxiliares

		/// <summary>
		/// Returns without change when either weight is 0 or the gross weight is below the tare, so
		/// CapacidadeCarga keeps its previous value.
		/// </summary>
		public void CalcularCapacidadeCarga()
		{
			if (this._pbt == 0 || this._tara == 0)
				return;
			if (this._pbt < this._tara)
				return;

			// Species code 2 gets no passenger deduction. Example: Pbt 3000, Tara 1200 gives 1800.
			if (this._especieVeiculoCodigo == 2)
			{
				this.CapacidadeCarga = Math.Round(this._pbt - this._tara, 2);
			}
			else
			{
				// Other species subtract 0.07 per passenger and round to 2 decimals. Example: Pbt
				// 3000, Tara 1200 with 5 passengers gives 3000 - 1200 - 0.35 = 1799.65.
				this.CapacidadeCarga = Math.Round(this._pbt - this._tara - (this._capacidadePassageiros * 0.07), 2);
			}
			// Possible when Pbt equals Tara. Example: both 1000 with 3 passengers gives -0.21,
			// which is clamped to 0.
			if (this.CapacidadeCarga < 0)
				this.CapacidadeCarga = 0;
		}

		/// <summary>
		/// For each empty description, the code is set to a non-zero value and then back to 0. The
		/// second change always differs, so the setter runs the lookup for code 0 even if the code
		/// was already 0.
		/// </summary>
		public void VerificarCamposVazios()
		{
			if(string.IsNullOrEmpty(this._carrocaria))
			{
				this.CarrocariaCodigo = 101;
				this.CarrocariaCodigo = 0; // Para casos que os outros campos estão atualizados e não seria executado o evento de alteração
			}
			if(string.IsNullOrEmpty(this._especieVeiculo))
			{
				this.EspecieVeiculoCodigo = 1;
				this.EspecieVeiculoCodigo = 0;
			}
			if(string.IsNullOrEmpty(this._tipoVeiculo))
			{
				this.TipoVeiculoCodigo = 1;
				this.TipoVeiculoCodigo = 0;
			}
			if(string.IsNullOrEmpty(this._cor))
			{
				this.CorCodigo = 1;
				this.CorCodigo = 0;
			}
			if(string.IsNullOrEmpty(this._combustivel))
			{
				this.CombustivelCodigo = 1;
				this.CombustivelCodigo = 0;
			}

			// Runs after all resets, once for the whole object.
			this.AttributesHaveChanged();
		}

		public Mensagem ValidarMarcaModeloVersaoCodigo(bool atualizarCodigo)
		{
			// Looks the current description up in the brand/model/version list. A failed query
			// returns its message unchanged.
			Mensagem msg = SIV.Library.Tabelas.TabelaMarcasModelosVersoes.MarcaModeloVersaoViewListInfo.TryGetPorDescricao(this._marcaModelo, out SIV.Library.Tabelas.TabelaMarcasModelosVersoes.MarcaModeloVersaoViewListInfo marcaModelo);
			if (!msg.Sucesso)
                return msg;

            // Returns a not-found message when no row matches the description.
            if (marcaModelo.Count == 0)
            {
                return new Mensagem(string.Format(MensagemErro.Geral_FalhaAoConsultar, "informados", "Marca / Modelo / Versão não encontrada"));
            }
            else if (atualizarCodigo && this._marcaModelo != "N/I" && this._marcaModeloCodigo == 0)
            {
                this.MarcaModeloCodigo = marcaModelo[0].Id;
            }

            return msg;
		}

		#endregion
	}

	#endregion
}
