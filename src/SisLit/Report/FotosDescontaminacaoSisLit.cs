/*
 * Extends the photo record with an inclusion date-time and a HasData flag. The date-time lives in
 * a single SmartDate that is read and written both as a DateTime and as text, so setting the text
 * also changes the Date view.
 */
namespace SIV.Library.SisLit.Report
{
  using System;
  using Csla;

  [Serializable()]
  public class FotosDescontaminacaoSisLit : FotosCivCippSisLit
  {
    private SmartDate _incluidoDataHora = new SmartDate(true);
    private bool _hasdata;

    public DateTime IncluidoDataHora
    {
      get { return _incluidoDataHora.Date; }
      set { _incluidoDataHora.Date = value; }
    }

    public string IncluidoDataHoraString
    {
      get { return _incluidoDataHora.Text; }
      // The text is handed to SmartDate, which parses it into the same stored date.
      set { _incluidoDataHora.Text = value; }
    }

    public bool HasData
    {
      get { return _hasdata; }
      set { _hasdata = value; }
    }
  }

}
