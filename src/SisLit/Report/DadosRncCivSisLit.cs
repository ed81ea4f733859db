/*
 * Holds one serializable report row of strings plus an issue date, and two read-only properties
 * join pairs of strings with " - ". The date lives in a SmartDate created empty with the CSLA
 * empty-as-minimum setting, so DataEmissao reads as DateTime.MinValue until set.
 */
namespace SIV.Library.SisLit.Report
{
  using System;

  [Serializable()]
  public class DadosRncCivSisLit
  {
    private string _item = string.Empty;
    private string _descricaoAdicional = string.Empty;
    private Csla.SmartDate _dataEmissao = new Csla.SmartDate(true);
    /// <summary>
    /// Stored separately from the SmartDate and never derived from it, so DataEmissaoString and
    /// DataEmissao can disagree if only one is set.
    /// </summary>
    private string _dataEmissaoString = string.Empty;
    private string _civNumero = string.Empty;
    private string _descricao = string.Empty;
    private string _disposicao = string.Empty;

    public string Item
    {
      get { return _item; }
      set { _item = value; }
    }

    public string DescricaoAdicional
    {
      get { return _descricaoAdicional; }
      set { _descricaoAdicional = value; }
    }

    public DateTime DataEmissao
    {
      get { return _dataEmissao.Date; }
      // Assigns Date on the existing SmartDate instance instead of replacing it.
      set { _dataEmissao.Date = value; }
    }

    public string DataEmissaoString
    {
      get { return _dataEmissaoString; }
      set { _dataEmissaoString = value; }
    }

    public string CivNumero
    {
      get { return _civNumero; }
      set { _civNumero = value; }
    }

    public string Descricao
    {
      get { return _descricao; }
      set { _descricao = value; }
    }

    public string Disposicao
    {
      get { return _disposicao; }
      set { _disposicao = value; }
    }

    /// <summary>
    /// Joins the item and the disposition with " - ". For example, item "3" and disposition
    /// "Vazamento" give "3 - Vazamento". When a part is empty the separator still appears, as in "3
    /// - ".
    /// </summary>
    public string ItemDisposicao
    {
      get { return String.Format("{0} - {1}", _item, _disposicao); }
    }

    /// <summary>
    /// Same " - " join as ItemDisposicao, using Descricao and DescricaoAdicional: "Tanque" with an
    /// empty addition gives "Tanque - ".
    /// </summary>
    public string DescricaoDescricaoAdicional
    {
      get { return String.Format("{0} - {1}", _descricao, _descricaoAdicional); }
    }
  }

}
