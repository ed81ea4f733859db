/*
 * Holds one serializable set of gas-analysis readings for a report. It has two groups, Comb and
 * Gnv, and each group has two sub-groups, ML and MA. Each sub-group stores three decimal readings
 * (CO, DL, HC) and one integer RPM. Each property reads and writes only its own field, with no
 * validation and no derived values. PossuiDados is a separate flag, and nothing here sets it from
 * the readings, so callers must set it themselves.
 */
namespace SIV.Library.SisLit.Report
{
  [System.Serializable]
  public class AnaliseGases
  {
    /// <summary>
    /// Starts false and is not tied to the readings: setting every reading to zero leaves it
    /// unchanged, and it can be true while all readings are zero.
    /// </summary>
    private bool _possuiDados;
    private decimal _comb_ML_CO;
    private decimal _comb_ML_DL;
    private decimal _comb_ML_HC;
    private decimal _comb_MA_CO;
    private decimal _comb_MA_DL;
    private decimal _comb_MA_HC;
    private decimal _gnv_ML_CO;
    private decimal _gnv_ML_DL;
    private decimal _gnv_ML_HC;
    private decimal _gnv_MA_CO;
    private decimal _gnv_MA_DL;
    private decimal _gnv_MA_HC;
    /// <summary>
    /// The four RPM fields are int while the gas readings are decimal, so a fractional RPM cannot
    /// be stored; all of these fields start at 0.
    /// </summary>
    private int _comb_ML_RPM;
    private int _comb_MA_RPM;
    private int _gnv_ML_RPM;
    private int _gnv_MA_RPM;

    public bool PossuiDados
    {
      get { return _possuiDados; }
      set { _possuiDados = value; }
    }

    public decimal Comb_ML_CO
    {
      get { return _comb_ML_CO; }
      set { _comb_ML_CO = value; }
    }

    public decimal Comb_ML_DL
    {
      get { return _comb_ML_DL; }
      set { _comb_ML_DL = value; }
    }

    public decimal Comb_ML_HC
    {
      get { return _comb_ML_HC; }
      set { _comb_ML_HC = value; }
    }

    public decimal Comb_MA_CO
    {
      get { return _comb_MA_CO; }
      set { _comb_MA_CO = value; }
    }

    public decimal Comb_MA_DL
    {
      get { return _comb_MA_DL; }
      set { _comb_MA_DL = value; }
    }

    public decimal Comb_MA_HC
    {
      get { return _comb_MA_HC; }
      set { _comb_MA_HC = value; }
    }


    public decimal Gnv_ML_CO
    {
      get { return _gnv_ML_CO; }
      set { _gnv_ML_CO = value; }
    }

    public decimal Gnv_ML_DL
    {
      get { return _gnv_ML_DL; }
      set { _gnv_ML_DL = value; }
    }

    public decimal Gnv_ML_HC
    {
      get { return _gnv_ML_HC; }
      set { _gnv_ML_HC = value; }
    }

    public decimal Gnv_MA_CO
    {
      get { return _gnv_MA_CO; }
      set { _gnv_MA_CO = value; }
    }

    public decimal Gnv_MA_DL
    {
      get { return _gnv_MA_DL; }
      set { _gnv_MA_DL = value; }
    }

    public decimal Gnv_MA_HC
    {
      get { return _gnv_MA_HC; }
      set { _gnv_MA_HC = value; }
    }

    /// <summary>
    /// This and the other three RPM properties line up with the gas groups by name only; nothing
    /// checks that an RPM is set when its readings are.
    /// </summary>
    public int Comb_ML_RPM
    {
      get { return _comb_ML_RPM; }
      set { _comb_ML_RPM = value; }
    }

    public int Comb_MA_RPM
    {
      get { return _comb_MA_RPM; }
      set { _comb_MA_RPM = value; }
    }

    public int Gnv_ML_RPM
    {
      get { return _gnv_ML_RPM; }
      set { _gnv_ML_RPM = value; }
    }

    public int Gnv_MA_RPM
    {
      get { return _gnv_MA_RPM; }
      set { _gnv_MA_RPM = value; }
    }
  }
}
