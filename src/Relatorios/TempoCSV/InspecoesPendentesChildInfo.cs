/*
 * Represents one pending inspection row read from a SafeDataReader, keeping service, inspection
 * and vehicle columns plus a formatted elapsed time since opening. Instances come only from the
 * internal factory, which runs the private constructor and Fetch on the reader's current row. The
 * elapsed text is computed once at that moment and does not advance afterwards.
 */
using System;
using Otimiza;

namespace SIV.Library.Relatorios.TempoCSV {

[Serializable()]
public class InspecoesPendentesChildInfo : Csla.ReadOnlyBase<InspecoesPendentesChildInfo> {

    #region Atributos

    private int _servicoId;
    private int _servicoNumero;
    private int _inspecaoId;
    private string _marcaModelo = string.Empty;
    private string _cor = string.Empty;
    private string _placa = string.Empty;
    private int _prisma;
    private DateTime _aberturaDataHora = DateTime.MinValue;
    private string _tempoAberturaString = string.Empty;

    #endregion

    #region Propriedades

    /// <summary>
    /// CSLA identity for this row is the service id, not the inspection id.
    /// </summary>
    protected override object GetIdValue() {
        return _servicoId;
    }

    public int ServicoId {
        get { return _servicoId; }
    }

    public int ServicoNumero {
        get { return _servicoNumero; }
    }

    public int InspecaoId {
        get { return _inspecaoId; }
    }

    public string MarcaModelo {
        get { return _marcaModelo; }
        set {
            if (!_marcaModelo.Equals(value)) {
                _marcaModelo = value;
            }
        }
    }

    public string Cor {
        get { return _cor; }
        set {
            if (!_cor.Equals(value)) {
                _cor = value;
            }
        }
    }

    public string Placa {
        get { return _placa; }
        set {
            if (!_placa.Equals(value)) {
                _placa = value;
            }
        }
    }

    public int Prisma {
        get { return _prisma; }
        set {
            if (!_prisma.Equals(value)) {
                _prisma = value;
            }
        }
    }

    public string TempoAberturaString {
        get { return _tempoAberturaString; }
        set {
            if (!_tempoAberturaString.Equals(value)) {
                _tempoAberturaString = value;
            }
        }
    }

    #endregion

    #region Construtores

    private InspecoesPendentesChildInfo(Csla.Data.SafeDataReader dr) {
        Fetch(dr);
    }

    #endregion

    private void Fetch(Csla.Data.SafeDataReader dr) {
        // Fetch data from a SafeDataReader object
        _aberturaDataHora = dr.GetDateTime("AberturaDatahora");
        _servicoId = dr.GetInt32("ServicoId");
        _servicoNumero = dr.GetInt32("ServicoNumero");
        _inspecaoId = dr.GetInt32("InspecaoId");
        _placa = dr.GetString("Placa");
        _prisma = dr.GetInt32("Prisma");
        _marcaModelo = dr.GetString("MarcaModelo");
        _cor = dr.GetString("Cor");
        _aberturaDataHora = dr.GetDateTime("AberturaDataHora");
        // Elapsed time is InternalDateTime.Now minus the opening time read just above.
        TimeSpan tempo = InternalDateTime.Now.Subtract(_aberturaDataHora);
        // Hours use the truncated TotalHours so whole days roll into them: an opening 1 day 2 h 5
        // min 9 s earlier gives about 26.09 hours, formatted as 26:05:09, and more than 99 hours
        // simply prints three hour digits.
        _tempoAberturaString = string.Format("{0:00}:{1:00}:{2:00}", 
            (int)tempo.TotalHours, 
            tempo.Minutes, 
            tempo.Seconds
            );
    }

    /// <summary>
    /// Internal factory used by the owning list; the reader must already be positioned on a row,
    /// since it is not advanced here.
    /// </summary>
    internal static InspecoesPendentesChildInfo GetTempoCSVChildInfo(Csla.Data.SafeDataReader dr) {
        return new InspecoesPendentesChildInfo(dr);
    }
}

}
