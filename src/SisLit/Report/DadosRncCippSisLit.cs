/*
 * Holds one serializable row of six strings for a report. Each string starts as empty, and each
 * property is a plain get/set with no validation or derived value.
 */
namespace SIV.Library.SisLit.Report
{
  using System;

  [Serializable()]
  public class DadosRncCippSisLit
  {
    private string _descricao = string.Empty;
    private string _campoAdicional = string.Empty;
    private string _item = string.Empty;
    private string _documentoInspecao = string.Empty;
    private string _disposicao = string.Empty;
    private string _descricaoCampoAdicional = string.Empty;

    public string Descricao
    {
      get { return _descricao; }
      set { _descricao = value; }
    }

    /// <summary>
    /// CampoAdicional and DescricaoCampoAdicional are separate fields, and nothing in this class
    /// joins them or requires one when the other is set.
    /// </summary>
    public string CampoAdicional
    {
      get { return _campoAdicional; }
      set { _campoAdicional = value; }
    }

    public string Item
    {
      get { return _item; }
      set { _item = value; }
    }

    public string DocumentoInspecao
    {
      get { return _documentoInspecao; }
      set { _documentoInspecao = value; }
    }

    public string Disposicao
    {
      get { return _disposicao; }
      set { _disposicao = value; }
    }

    public string DescricaoCampoAdicional
    {
      get { return _descricaoCampoAdicional; }
      set { _descricaoCampoAdicional = value; }
    }

  }

}
