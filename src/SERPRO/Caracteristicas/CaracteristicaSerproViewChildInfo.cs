/*
 * Holds one read-only row of vehicle characteristics, with guid and text pairs for species, type,
 * make/model, colour, fuel, body and municipality alongside numeric capacity and weight values.
 * The list class calls Get for each reader row, and Get runs the private constructor, which loads
 * scalar columns through FetchObject and then calls FetchChildren. Any failure while reading a
 * column is rethrown as a Csla.DataReaderException wrapping the original, so the exception leaves
 * the constructor and no half-filled object reaches the list.
 */
using System;
using Csla;

namespace SIV.Library.SERPRO.Caracteristicas {

[System.Serializable]
public class CaracteristicaSerproViewChildInfo : Csla.ReadOnlyBase<CaracteristicaSerproViewChildInfo> {
    #region Atributos

    /// <summary>
    /// Initial values are placeholders: FetchObject assigns every field of this class from the
    /// reader.
    /// </summary>
    private System.Guid _id = System.Guid.Empty;
    private int _servicoId;
    private bool _consultouBin;
    private string _renavam = string.Empty;
    private System.Guid _especieVeiculoId = System.Guid.Empty;
    private string _especieVeiculo = string.Empty;
    private System.Guid _tipoVeiculoId = System.Guid.Empty;
    private string _tipoVeiculo = string.Empty;
    private System.Guid _marcaModeloId = System.Guid.Empty;
    private string _marcaModelo = string.Empty;
    private string _placa = string.Empty;
    private int _potencia;
    private int _cilindradas;
    private System.Guid _corId = System.Guid.Empty;
    private string _cor = string.Empty;
    private System.Guid _combustivelId = System.Guid.Empty;
    private string _combustivel = string.Empty;
    private int _capacidadePassageiros;
    private double _capacidadeCarga;
    private double _tara;
    private double _pbt;
    private double _cmt;
    private int _anoFabricacao;
    private int _anoModelo;
    private string _chassi = string.Empty;
    private int _chassiTipoRemarcacao;
    private string _tipoMontagem = string.Empty;
    private int _numeroEixos;
    private string _numeroEixosAuxiliar = string.Empty;
    private string _numeroEixosTraseiro = string.Empty;
    private string _carrocaria = string.Empty;
    private System.Guid _carrocariaId = System.Guid.Empty;
    private string _municipio = string.Empty;
    private System.Guid _municipioId = System.Guid.Empty;
    private string _uf = string.Empty;
    private int _notaFiscalVeiculoNumero;
    /// <summary>
    /// Raw row version bytes with no default; the getter hands out this same array, so callers that
    /// change its contents change this object's data.
    /// </summary>
    private System.Byte[] _registroVersao;
    /// <summary>
    /// Constructed with emptyIsMin true, so an empty date is treated as DateTime.MinValue;
    /// FetchObject passes this flag back into GetSmartDate so the same rule holds after loading.
    /// </summary>
    private SmartDate _dataUltimaAtualizacao = new SmartDate(true);

    #endregion

    #region Propriedades
		
	/// <summary>
	/// Marks Id as the primary key and not an identity column for data-binding tools that read
	/// DataObjectField.
	/// </summary>
	[System.ComponentModel.DataObjectField(true, false)]
    public System.Guid Id {
        get { return _id; }
    }

	public int ServicoId {
		get { return _servicoId; }
	}

	public bool ConsultouBin {
		get { return _consultouBin; }
	}

	public string Renavam {
		get { return _renavam; }
	}

	public System.Guid EspecieVeiculoId {
		get { return _especieVeiculoId; }
	}

	public string EspecieVeiculo {
		get { return _especieVeiculo; }
	}

	public System.Guid TipoVeiculoId {
		get { return _tipoVeiculoId; }
	}

	public string TipoVeiculo {
		get { return _tipoVeiculo; }
	}

	public System.Guid MarcaModeloId {
		get { return _marcaModeloId; }
	}

	public string MarcaModelo {
		get { return _marcaModelo; }
	}

	public string Placa {
		get { return _placa; }
	}

	public int Potencia {
		get { return _potencia; }
	}

	public int Cilindradas {
		get { return _cilindradas; }
	}

	public System.Guid CorId {
		get { return _corId; }
	}

	public string Cor {
		get { return _cor; }
	}

	public System.Guid CombustivelId {
		get { return _combustivelId; }
	}

	public string Combustivel {
		get { return _combustivel; }
	}

	public int CapacidadePassageiros {
		get { return _capacidadePassageiros; }
	}

	public double CapacidadeCarga {
		get { return _capacidadeCarga; }
	}

	public double Tara {
		get { return _tara; }
	}

	public double Pbt {
		get { return _pbt; }
	}

	public double Cmt {
		get { return _cmt; }
	}

	public int AnoFabricacao {
		get { return _anoFabricacao; }
	}

	public int AnoModelo {
		get { return _anoModelo; }
	}

	public string Chassi {
		get { return _chassi; }
	}

	public int ChassiTipoRemarcacao {
		get { return _chassiTipoRemarcacao; }
	}

	public string TipoMontagem {
		get { return _tipoMontagem; }
	}

	public int NumeroEixos {
		get { return _numeroEixos; }
	}

	public string NumeroEixosAuxiliar {
		get { return _numeroEixosAuxiliar; }
	}

	public string NumeroEixosTraseiro {
		get { return _numeroEixosTraseiro; }
	}

	public string Carrocaria {
		get { return _carrocaria; }
	}

	public System.Guid CarrocariaId {
		get { return _carrocariaId; }
	}

	public string Municipio {
		get { return _municipio; }
	}

	public System.Guid MunicipioId {
		get { return _municipioId; }
	}

	public string Uf {
		get { return _uf; }
	}

	public int NotaFiscalVeiculoNumero {
		get { return _notaFiscalVeiculoNumero; }
	}

	public byte[] RegistroVersao {
		get { return _registroVersao; }
	}

	/// <summary>
	/// Returns the SmartDate as a DateTime, which for an empty date is DateTime.MinValue given the
	/// flag set on the field.
	/// </summary>
	public System.DateTime DataUltimaAtualizacao {
		get { return _dataUltimaAtualizacao.Date; }
	}

	/// <summary>
	/// Text form of the same date, for display.
	/// </summary>
	public string DataUltimaAtualizacaoString {
		get { return _dataUltimaAtualizacao.Text; }
	}
	
	#endregion
    
    #region Factory Methods

    /// <summary>
    /// Identity reported to CSLA is the row Id.
    /// </summary>
    protected override object GetIdValue() {
        return _id;
    }

    /// <summary>
    /// Internal factory for the list class; it reads the reader's current row and does not call
    /// Read.
    /// </summary>
    internal static CaracteristicaSerproViewChildInfo Get(Csla.Data.SafeDataReader dr) {
        return new CaracteristicaSerproViewChildInfo(dr);
    }

    #endregion
    
    #region Construtores

    private CaracteristicaSerproViewChildInfo(Csla.Data.SafeDataReader dr) {
        Fetch(dr);
    }
    
    #endregion
    
    #region DataAccess
    
    /// <summary>
    /// Scalar columns load first, then FetchChildren, whose body is empty, so no child data is
    /// read.
    /// </summary>
    private void Fetch(Csla.Data.SafeDataReader dr) {
        FetchObject(dr);
        FetchChildren(dr);
    }

    private void FetchObject(Csla.Data.SafeDataReader dr) {
        // Fetch data from a SafeDataReader object
        try {
            _id = dr.GetGuid("Id");
            _servicoId = dr.GetInt32("ServicoId");
            _consultouBin = dr.GetBoolean("ConsultouBin");
            _renavam = dr.GetString("Renavam");
            _especieVeiculoId = dr.GetGuid("EspecieVeiculoId");
            _especieVeiculo = dr.GetString("EspecieVeiculo");
            _tipoVeiculoId = dr.GetGuid("TipoVeiculoId");
            _tipoVeiculo = dr.GetString("TipoVeiculo");
            _marcaModeloId = dr.GetGuid("MarcaModeloId");
            _marcaModelo = dr.GetString("MarcaModelo");
            _placa = dr.GetString("Placa");
            _potencia = dr.GetInt32("Potencia");
            _cilindradas = dr.GetInt32("Cilindradas");
            _corId = dr.GetGuid("CorId");
            _cor = dr.GetString("Cor");
            _combustivelId = dr.GetGuid("CombustivelId");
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
            _carrocariaId = dr.GetGuid("CarrocariaId");
            _municipio = dr.GetString("Municipio");
            _municipioId = dr.GetGuid("MunicipioId");
            _uf = dr.GetString("Uf");
            _notaFiscalVeiculoNumero = dr.GetInt32("NotaFiscalVeiculoNumero");
            // Read through the indexer and cast, so a value that is not a byte array makes the
            // cast throw, which the catch below wraps.
            _registroVersao = (byte[])dr["RegistroVersao"];
            // Reads the date as local time, applying the emptyIsMin rule already set on the field.
            _dataUltimaAtualizacao = dr.GetSmartDate("DataUltimaAtualizacao", _dataUltimaAtualizacao.EmptyIsMin, System.DateTimeKind.Local);
        } catch (Exception ex) {
            // Wraps any read or cast failure, keeping the original as the inner exception.
            throw new Csla.DataReaderException(ex);
        }
    }
    
    /// <summary>
    /// Empty hook called after FetchObject; code placed here would see every scalar field already
    /// filled.
    /// </summary>
    private void FetchChildren(Csla.Data.SafeDataReader dr) {
    }
    #endregion
}

}
