/*
 * Holds the vehicle description for an inspection report: registry identifiers, classification,
 * fuel, make and model, years, capacity, weights, colour and axle count. DadosLaudoSisLit creates
 * one with each instance, and GetDataSetRepresentation adds it as the DadosVeiculo table. Strings
 * start empty and numbers start at zero, and the setters store values as given with no validation.
 */
namespace SIV.Library.SisLit.Report
{
    [System.Serializable]
    public class DadosVeiculoSisLit
    {

        /// <summary>
        /// Renavam, Placa and Chassi are kept as plain strings, and no format, length or check
        /// digit is enforced here.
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
                this._renavam = value;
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
                this._placa = value;
            }
        }
        private string _chassi = string.Empty;
        public string Chassi
        {
            get
            {
                return this._chassi;
            }
            set
            {
                this._chassi = value;
            }
        }
        /// <summary>
        /// Several attributes come as a text and code pair: species, type, body, fuel and colour.
        /// The two halves are independent fields, so setting the text never updates the code or the
        /// reverse, and a caller must set both to keep them consistent. A code left at 0 cannot be
        /// told apart from one that was never set.
        /// </summary>
        private string _especieVeiculo = string.Empty;
        public string EspecieVeiculo
        {
            get
            {
                return this._especieVeiculo;
            }
            set
            {
                this._especieVeiculo = value;
            }
        }
        private int _especieVeiculoCodigo;
        public int EspecieVeiculoCodigo
        {
            get
            {
                return _especieVeiculoCodigo;
            }
            set
            {
                _especieVeiculoCodigo = value;
            }
        }
        private string _tipoVeiculo = string.Empty;
        public string TipoVeiculo
        {
            get
            {
                return this._tipoVeiculo;
            }
            set
            {
                this._tipoVeiculo = value;
            }
        }
        private int _tipoVeiculoCodigo;
        public int TipoVeiculoCodigo
        {
            get
            {
                return _tipoVeiculoCodigo;
            }
            set
            {
                _tipoVeiculoCodigo = value;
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
                this._carrocaria = value;
            }
        }
        private int _carrocariaCodigo;
        public int CarrocariaCodigo
        {
            get
            {
                return _carrocariaCodigo;
            }
            set
            {
                _carrocariaCodigo = value;
            }
        }
        private string _combustivel = string.Empty;
        public string Combustivel
        {
            get
            {
                return this._combustivel;
            }
            set
            {
                this._combustivel = value;
            }
        }
        private int _combustivelCodigo;
        public int CombustivelCodigo
        {
            get
            {
                return _combustivelCodigo;
            }
            set
            {
                _combustivelCodigo = value;
            }
        }
        private string _marcaModeloVersao = string.Empty;
        public string MarcaModeloVersao
        {
            get
            {
                return this._marcaModeloVersao;
            }
            set
            {
                this._marcaModeloVersao = value;
            }
        }
        /// <summary>
        /// The two years are plain ints that default to 0, and nothing ties AnoModelo to
        /// AnoFabricacao.
        /// </summary>
        private int _anoFabricacao;
        public int AnoFabricacao
        {
            get
            {
                return this._anoFabricacao;
            }
            set
            {
                this._anoFabricacao = value;
            }
        }
        private int _anoModelo;
        public int AnoModelo
        {
            get
            {
                return this._anoModelo;
            }
            set
            {
                this._anoModelo = value;
            }
        }
        /// <summary>
        /// CapacidadePessoas, Potencia and Cilindrada are whole numbers that default to 0, which
        /// this class cannot distinguish from a real zero.
        /// </summary>
        private int _capacidadePessoas;
        public int CapacidadePessoas
        {
            get
            {
                return this._capacidadePessoas;
            }
            set
            {
                this._capacidadePessoas = value;
            }
        }
        private int _potencia;
        public int Potencia
        {
            get
            {
                return this._potencia;
            }
            set
            {
                this._potencia = value;
            }
        }
        private int _cilindrada;
        public int Cilindrada
        {
            get
            {
                return this._cilindrada;
            }
            set
            {
                this._cilindrada = value;
            }
        }
        /// <summary>
        /// PBT, CMT and Tara are decimals, so fractional values are kept. No relation among the
        /// three is checked here.
        /// </summary>
        private decimal _pbt;
        public decimal PBT
        {
            get
            {
                return this._pbt;
            }
            set
            {
                this._pbt = value;
            }
        }
        private decimal _cmt;
        public decimal CMT
        {
            get
            {
                return this._cmt;
            }
            set
            {
                this._cmt = value;
            }
        }
        private decimal _tara;
        public decimal Tara
        {
            get
            {
                return this._tara;
            }
            set
            {
                this._tara = value;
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
                this._cor = value;
            }
        }
        private int _corCodigo;
        public int CorCodigo
        {
            get
            {
                return _corCodigo;
            }
            set
            {
                _corCodigo = value;
            }
        }
        /// <summary>
        /// This NumeroEixos is independent of InspecaoMecanizada.NumeroEixos on the same report,
        /// and neither class copies one into the other.
        /// </summary>
        private int _numeroEixos;
        public int NumeroEixos
        {
            get
            {
                return this._numeroEixos;
            }
            set
            {
                this._numeroEixos = value;
            }
        }
    }
}
