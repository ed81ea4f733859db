/*
 * Holds one read-only row of vehicle data copied from a SafeDataReader, or an empty instance when
 * no reader is given. Both factories go through the private constructor, which calls Fetch. Fetch
 * returns at once for a null reader, leaving every field at its initial value. Otherwise
 * FetchObject copies each column into a private field by column name, and FetchChildren then runs,
 * though its body is empty. The properties only return those fields and there are no setters, so
 * an instance does not change after construction.
 */
using System;
using System.Linq;
using System.Text;
using Csla;
using System.ComponentModel;
using Csla.Data;

namespace SIV.Library.Caracteristicas
{
    /// <summary>
    /// Marked Serializable so the object can be serialized together with the list that holds it
    /// when the CSLA data portal returns results.
    /// </summary>
    [Serializable()]
    public class CaracteristicaViewChildInfo : ReadOnlyBase<CaracteristicaViewChildInfo>
    {
        #region Propriedades

        /// <summary>
        /// Marks Id as the key and identity column for data-binding designers. The same value is
        /// what GetIdValue reports to the base class.
        /// </summary>
        [DataObjectField(true, true)]
        public int Id { get { return _id; } }
        public int ServicoId { get { return _servicoId; } }
        public bool ConsultouBin { get { return _consultouBin; } }
        public string Renavam { get { return _renavam; } }
        
        public int EspecieVeiculoCodigo { get { return _especieVeiculoCodigo; } }
        public string EspecieVeiculo { get { return _especieVeiculo; } }
        
        public int TipoVeiculoCodigo { get { return _tipoVeiculoCodigo; } }
        public string TipoVeiculo { get { return _tipoVeiculo; } }
        
        public int MarcaModeloCodigo { get { return _marcaModeloCodigo; } }
        public string MarcaModelo { get { return _marcaModelo; } }
        
        public string Placa { get { return _placa; } }
        public int Potencia { get { return _potencia; } }
        public int Cilindradas { get { return _cilindradas; } }
        public int CorCodigo { get { return _corCodigo; } }
        public string Cor { get { return _cor; } }
        
        public int CombustivelCodigo { get { return _combustivelCodigo; } }
        public string Combustivel { get { return _combustivel; } }
        
        public int CapacidadePassageiros { get { return _capacidadePassageiros; } }
        public double CapacidadeCarga { get { return _capacidadeCarga; } }
        public double Tara { get { return _tara; } }
        public double Pbt { get { return _pbt; } }
        public double Cmt { get { return _cmt; } }
        public int AnoFabricacao { get { return _anoFabricacao; } }
        public int AnoModelo { get { return _anoModelo; } }
        public string Chassi { get { return _chassi; } }
        
        /// <summary>
        /// Kept as a plain integer code with no text companion, unlike the code/description pairs
        /// above it.
        /// </summary>
        public int ChassiTipoRemarcacao { get { return _chassiTipoRemarcacao; } }
        
        public string TipoMontagem { get { return _tipoMontagem; } }
        
        public int NumeroEixos { get { return _numeroEixos; } }
        public string NumeroEixosAuxiliar { get { return _numeroEixosAuxiliar; } }
        public string NumeroEixosTraseiro { get { return _numeroEixosTraseiro; } }
        
        public string Carrocaria { get { return _carrocaria; } }
        public int CarrocariaCodigo { get { return _carrocariaCodigo; } }
        public string Uf { get { return _uf; } }
        
        /// <summary>
        /// Returns the stored array instance itself, not a copy. It stays null on an object built
        /// by GetBlankObject.
        /// </summary>
        public byte[] RegistroVersao { get { return _registroVersao; } }

        public int NotaFiscalVeiculoNumero { get { return _notaFiscalVeiculoNumero; } }

        public double Comprimento { get { return _comprimento; } }

        public int CsvNumeroDetranBa { get { return _csvNumeroDetranBa; } }
        public int CsvDigitoVerificadorDetranBa { get { return _csvDigitoVerificadorDetranBa; } }
        
        /// <summary>
        /// Informa de qual servidor virá a consulta BIN.
        /// </summary>
        public int ConsultaBinCodigo { get { return _consultaBinCodigo; } }

        #endregion

        #region Business Methods

        /// <summary>
        /// Value-type fields are never given initial values, so a blank object reports 0 for every
        /// number and false for ConsultouBin.
        /// </summary>
        private int _id;
        private int _servicoId;
        private bool _consultouBin;
        private int _especieVeiculoCodigo;
        private int _tipoVeiculoCodigo;
        private int _marcaModeloCodigo;
        private int _potencia;
        private int _cilindradas;
        private int _corCodigo;
        private int _combustivelCodigo;
        private int _capacidadePassageiros;
        private double _capacidadeCarga;
        private double _tara;
        private double _pbt;
        private double _cmt;
        private int _anoFabricacao;
        private int _anoModelo;
        private int _chassiTipoRemarcacao;
        private int _numeroEixos;
        private int _carrocariaCodigo;
        private byte[] _registroVersao;
        private int _notaFiscalVeiculoNumero;
        private double _comprimento;
        private int _csvNumeroDetranBa;
        private int _csvDigitoVerificadorDetranBa;
        private int _consultaBinCodigo;

        /// <summary>
        /// Strings start as string.Empty rather than null, so a blank object exposes empty text and
        /// callers can compare or display it without null checks.
        /// </summary>
        private string _renavam = string.Empty;
        private string _especieVeiculo = string.Empty;
        private string _tipoVeiculo = string.Empty;
        private string _marcaModelo = string.Empty;
        private string _placa = string.Empty;
        private string _cor = string.Empty;
        private string _combustivel = string.Empty;
        private string _chassi = string.Empty;
        private string _tipoMontagem = string.Empty;
        private string _numeroEixosAuxiliar = string.Empty;
        private string _numeroEixosTraseiro = string.Empty;
        private string _carrocaria = string.Empty;
        private string _uf = string.Empty;

        /// <summary>
        /// Supplies _id as the identity CSLA uses for this object. A blank object reports 0.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods
        /// <summary>
        /// Reads only the row the reader is currently on and never calls Read, so the caller must
        /// already have advanced the reader with a successful Read, as the list's fetch loop does.
        /// </summary>
        internal static CaracteristicaViewChildInfo Get(SafeDataReader dr)
        {
            return new CaracteristicaViewChildInfo(dr);
        }

        /// <summary>
        /// Factory method. Retorna um novo objeto vazio.
        /// </summary>
        public static CaracteristicaViewChildInfo GetBlankObject()
        {
            // Passing null makes Fetch skip all reading, which is what makes this object blank.
            return new CaracteristicaViewChildInfo(null);
        }

        #endregion

        #region Construtor
        /// <summary>
        /// Private so instances come only from Get or GetBlankObject.
        /// </summary>
        private CaracteristicaViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region Métodos de acesso ao banco de dados. (DataPortal_XYZ)

        private void Fetch(SafeDataReader dr)
        {
            // The null check is the only thing that separates a blank object from a loaded one.
            // Without it FetchObject would fail on the first column read.
            if (dr == null) { return; }
            FetchObject(dr);
            // Runs only after every column has been copied. FetchChildren currently reads nothing
            // more.
            FetchChildren(dr);
        }

        /// <summary>
        /// Loads a CaracteristicaViewChildInfo object from the database.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            // Every column named below must be present in the reader's result set under exactly
            // these names. The SafeDataReader typed getters turn database nulls into default
            // values such as 0, false or empty text.
            try
            {
                // The order of reads matters only for error reporting: if a later column fails,
                // the fields read before it are already assigned when the exception leaves.
                _id = dr.GetInt32("Id");
                _servicoId = dr.GetInt32("ServicoId");
                _consultouBin = dr.GetBoolean("ConsultouBin");
                _renavam = dr.GetString("Renavam");
                _especieVeiculoCodigo = dr.GetInt32("EspecieVeiculoCodigo");
                _especieVeiculo = dr.GetString("EspecieVeiculo");
                _tipoVeiculoCodigo = dr.GetInt32("TipoVeiculoCodigo");
                _tipoVeiculo = dr.GetString("TipoVeiculo");
                _marcaModeloCodigo = dr.GetInt32("MarcaModeloCodigo");
                _marcaModelo = dr.GetString("MarcaModelo");
                _placa = dr.GetString("Placa");
                _potencia = dr.GetInt32("Potencia");
                _cilindradas = dr.GetInt32("Cilindradas");
                _corCodigo = dr.GetInt32("CorCodigo");
                _cor = dr.GetString("Cor");
                _combustivelCodigo = dr.GetInt32("CombustivelCodigo");
                _combustivel = dr.GetString("Combustivel");
                _capacidadePassageiros = dr.GetInt32("CapacidadePassageiros");
                _capacidadeCarga = dr.GetDouble("CapacidadeCarga");
                _tara = dr.GetDouble("Tara");
                _pbt = dr.GetDouble("Pbt");
                _cmt = dr.GetDouble("Cmt");
                _anoFabricacao = dr.GetInt32("AnoFabricacao");
                _anoModelo = dr.GetInt32("AnoModelo");
                _chassi = dr.GetString("Chassi");
                _chassiTipoRemarcacao = dr.GetInt32("ChassiTipoRemarcacao");
                _tipoMontagem = dr.GetString("TipoMontagem");
                _numeroEixos = dr.GetInt32("NumeroEixos");
                _numeroEixosAuxiliar = dr.GetString("NumeroEixosAuxiliar");
                _numeroEixosTraseiro = dr.GetString("NumeroEixosTraseiro");
                _carrocaria = dr.GetString("Carrocaria");
                _carrocariaCodigo = dr.GetInt32("CarrocariaCodigo");
                _uf = dr.GetString("Uf");
                // This is the only column read through the indexer instead of a typed getter, and
                // its value is cast straight to a byte array.
                _registroVersao = (byte[])dr["RegistroVersao"];
                _notaFiscalVeiculoNumero = dr.GetInt32("NotaFiscalVeiculoNumero");
                _comprimento = dr.GetDouble("Comprimento");

                // These two values are read as separate integers and are not combined here.
                _csvNumeroDetranBa = dr.GetInt32("CsvNumeroDetranBa");
                _csvDigitoVerificadorDetranBa = dr.GetInt32("CsvDigitoVerificadorDetranBa");

                _consultaBinCodigo = dr.GetInt32("ConsultaBinCodigo");
            }
            catch (Exception ex)
            {
                // Any failure while reading a column, such as a missing name or an incompatible
                // type, is rethrown as DataReaderException, with the original exception passed to
                // it.
                throw new DataReaderException(ex);
            }
        }

        /// <summary>
        /// Load child objects.
        /// </summary>
        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion
    }
}
