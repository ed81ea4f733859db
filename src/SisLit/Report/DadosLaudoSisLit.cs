/*
 * Holds the data for one inspection report: its status, its dates, the people who signed it,
 * service-order and invoice figures, several certificate and seal numbers, nested owner, vehicle,
 * equipment, mechanized-test, gas-analysis and DadosIpem blocks, and arrays of photos and
 * nonconformities. The class only stores values and never validates or cross-checks them. Two
 * read-only properties turn dates into display text and blank out unset ones. SisLitLaudoReport
 * reaches this object through LaudoSisLit.DadosLaudo and passes it and most of its nested members
 * to ObjectAdapter.Fill, each as its own table of the report DataSet.
 */
namespace SIV.Library.SisLit.Report
{
    /// <summary>
    /// Marked serializable so the whole object graph can go through runtime serialization. Any
    /// nested object that is non-null when serialized must also carry the attribute, or
    /// serialization throws.
    /// </summary>
    [System.Serializable]
    public class DadosLaudoSisLit
    {

        /// <summary>
        /// Situacao has no default, so it is null until set, unlike the string fields further down
        /// that start empty.
        /// </summary>
        private string _situacao;
        public string Situacao
        {
            get
            {
                return this._situacao;
            }
            set
            {
                this._situacao = value;
            }
        }
        /// <summary>
        /// InspecaoData and EmissaoData hold DateTime.MinValue when never assigned. Unlike
        /// ValidadeData, they have no companion property that blanks that value out for display.
        /// </summary>
        private System.DateTime _inspecaoData;
        public System.DateTime InspecaoData
        {
            get
            {
                return this._inspecaoData;
            }
            set
            {
                this._inspecaoData = value;
            }
        }
        private System.DateTime _emissaoData;
        public System.DateTime EmissaoData
        {
            get
            {
                return this._emissaoData;
            }
            set
            {
                this._emissaoData = value;
            }
        }
        private System.DateTime _validadeData;
        public System.DateTime ValidadeData
        {
            get
            {
                return this._validadeData;
            }
            set
            {
                this._validadeData = value;
            }
        }

        /// <summary>
        /// Display text for ValidadeData. DateTime.MinValue, which an unassigned field holds, and
        /// DateTime.MaxValue both count as no date and give an empty string. Any other value loses
        /// its time part and is printed in the short date pattern of the current thread culture, so
        /// the same date renders differently under different cultures.
        /// </summary>
        public string ValidadeDataString
        {
            get
            {
                if (_validadeData == System.DateTime.MinValue || _validadeData == System.DateTime.MaxValue)
                    return string.Empty;

                return _validadeData.Date.ToShortDateString();
            }
        }
        private System.DateTime _dataPrimeiraInspecaoPeriodica;
        public System.DateTime DataPrimeiraInspecaoPeriodica
        {
            get
            {
                return this._dataPrimeiraInspecaoPeriodica;
            }
            set
            {
                this._dataPrimeiraInspecaoPeriodica = value;
            }
        }
        /// <summary>
        /// Applies the same rule as ValidadeDataString to DataPrimeiraInspecaoPeriodica: MinValue
        /// or MaxValue give an empty string, and anything else gives the culture's short date
        /// without the time.
        /// </summary>
        public string DataPrimeiraInspecaoPeriodicaString
        {
            get
            {
                if (_dataPrimeiraInspecaoPeriodica == System.DateTime.MinValue || _dataPrimeiraInspecaoPeriodica == System.DateTime.MaxValue)
                    return string.Empty;

                return _dataPrimeiraInspecaoPeriodica.Date.ToShortDateString();
            }
        }
        /// <summary>
        /// The name, CREA and CPF strings for the responsible technician and the inspector have no
        /// default and stay null until set. They are stored as given, with no formatting or
        /// check-digit validation.
        /// </summary>
        private string _nomeResponsavelTecnico;
        public string NomeResponsavelTecnico
        {
            get
            {
                return this._nomeResponsavelTecnico;
            }
            set
            {
                this._nomeResponsavelTecnico = value;
            }
        }
        private string _cREAResponsavelTecnico;
        public string CREAResponsavelTecnico
        {
            get
            {
                return this._cREAResponsavelTecnico;
            }
            set
            {
                this._cREAResponsavelTecnico = value;
            }
        }
        private string _cREAInspetor;
        public string CREAInspetor
        {
            get
            {
                return this._cREAInspetor;
            }
            set
            {
                this._cREAInspetor = value;
            }
        }
        private string _responsavelTecnicoCpf;
        public string ResponsavelTecnicoCpf
        {
            get
            {
                return this._responsavelTecnicoCpf;
            }
            set
            {
                this._responsavelTecnicoCpf = value;
            }
        }

        private string _inspetorCpf;
        public string InspetorCpf
        {
            get
            {
                return this._inspetorCpf;
            }
            set
            {
                this._inspetorCpf = value;
            }
        }
        private string _inspetorNome;
        public string InspetorNome
        {
            get
            {
                return this._inspetorNome;
            }
            set
            {
                this._inspetorNome = value;
            }
        }
        private string _observacoesGerais;
        public string ObservacoesGerais
        {
            get
            {
                return this._observacoesGerais;
            }
            set
            {
                this._observacoesGerais = value;
            }
        }
        /// <summary>
        /// OrdemServicoNumero and NotaFiscalNumero default to 0 and OrdemServicoValor to 0m, so
        /// this class cannot tell an unset value from a real zero.
        /// </summary>
        private int _ordemServicoNumero;
        public int OrdemServicoNumero
        {
            get
            {
                return this._ordemServicoNumero;
            }
            set
            {
                this._ordemServicoNumero = value;
            }
        }
        private decimal _ordemServicoValor;
        public decimal OrdemServicoValor
        {
            get
            {
                return this._ordemServicoValor;
            }
            set
            {
                this._ordemServicoValor = value;
            }
        }
        private int _notaFiscalNumero;
        public int NotaFiscalNumero
        {
            get
            {
                return this._notaFiscalNumero;
            }
            set
            {
                this._notaFiscalNumero = value;
            }
        }
        /// <summary>
        /// NumeroSeloDocumento starts empty rather than null. It is a separate field from
        /// SeloNumero below, and nothing here keeps the two in step.
        /// </summary>
        private string _numeroSeloDocumento = string.Empty;
        public string NumeroSeloDocumento
        {
            get
            {
                return this._numeroSeloDocumento;
            }
            set
            {
                this._numeroSeloDocumento = value;
            }
        }
        /// <summary>
        /// The owner, vehicle and equipment blocks, and below them the mechanized-test and gas
        /// blocks, are created with the instance, so a fresh report can be filled field by field
        /// without null checks. Setting one of them to null breaks callers that walk into it; for
        /// example, GetDataSetRepresentation reads DadosEquipamento.DadosEquipamentoBocaVisita
        /// directly.
        /// </summary>
        private DadosProprietarioSisLit _dadosProprietario = new DadosProprietarioSisLit();
        public DadosProprietarioSisLit DadosProprietario
        {
            get
            {
                return this._dadosProprietario;
            }
            set
            {
                this._dadosProprietario = value;
            }
        }
        private DadosVeiculoSisLit _dadosVeiculo = new DadosVeiculoSisLit();
        public DadosVeiculoSisLit DadosVeiculo
        {
            get
            {
                return this._dadosVeiculo;
            }
            set
            {
                this._dadosVeiculo = value;
            }
        }
        private DadosEquipamentoSisLit _dadosEquipamento = new DadosEquipamentoSisLit();
        public DadosEquipamentoSisLit DadosEquipamento
        {
            get
            {
                return _dadosEquipamento;
            }
            set
            {
                _dadosEquipamento = value;
            }
        }
        /// <summary>
        /// Fotos and NaoConformidades start null, not as empty arrays, and are handed to
        /// ObjectAdapter.Fill as they are. A report with no photos or nonconformities therefore
        /// passes null unless the caller assigns an empty array.
        /// </summary>
        private FotoSisLit[] _fotos;
        public FotoSisLit[] Fotos
        {
            get
            {
                return this._fotos;
            }
            set
            {
                this._fotos = value;
            }
        }
        private NaoConformidadeSisLit[] _naoConformidades;
        public NaoConformidadeSisLit[] NaoConformidades
        {
            get
            {
                return this._naoConformidades;
            }
            set
            {
                this._naoConformidades = value;
            }
        }

        private InspecaoMecanizada _dadosInspecaoMecanizada = new InspecaoMecanizada();
        public InspecaoMecanizada DadosInspecaoMecanizada
        {
            get
            {
                return _dadosInspecaoMecanizada;
            }
            set
            {
                _dadosInspecaoMecanizada = value;
            }
        }
        private AnaliseGases _analiseGases = new AnaliseGases();
        public AnaliseGases AnaliseGases
        {
            get
            {
                return _analiseGases;
            }
            set
            {
                _analiseGases = value;
            }
        }
        private string _numeroCertificadoAnterior = string.Empty;
        public string NumeroCertificadoAnterior
        {
            get
            {
                return _numeroCertificadoAnterior;
            }
            set
            {
                _numeroCertificadoAnterior = value;
            }
        }

        /// <summary>
        /// DadosIpem is the one nested block that is not created with the instance; it stays null
        /// until a caller assigns it.
        /// </summary>
        private DadosIpemSislit _dadosIpem;
        public DadosIpemSislit DadosIpem
        {
            get
            {
                return _dadosIpem;
            }
            set
            {
                _dadosIpem = value;
            }
        }

        /// <summary>
        /// The CIV, CIPP, seal, equipment and inspection-plate numbers are plain strings that start
        /// empty, so any that are never filled in read back as blank text rather than null.
        /// </summary>
        private string _civNumero = string.Empty;
        public string CivNumero
        {
            get
            {
                return _civNumero;
            }
            set
            {
                _civNumero = value;
            }
        }

        private string _cippNumero = string.Empty;
        public string CippNumero
        {
            get
            {
                return _cippNumero;
            }
            set
            {
                _cippNumero = value;
            }
        }

        private string _seloNumero = string.Empty;
        public string SeloNumero
        {
            get
            {
                return _seloNumero;
            }
            set
            {
                _seloNumero = value;
            }
        }
        private string _numeroEquipamento = string.Empty;
        public string NumeroEquipamento
        {
            get
            {
                return _numeroEquipamento;
            }
            set
            {
                _numeroEquipamento = value;
            }
        }

        /// <summary>
        /// The property is exposed as PlacaInspecao, not under its field's name.
        /// </summary>
        private string _placaInspecaoNumero = string.Empty;
        public string PlacaInspecao
        {
            get
            {
                return _placaInspecaoNumero;
            }
            set
            {
                _placaInspecaoNumero = value;
            }
        }



    }
}
