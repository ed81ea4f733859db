namespace SIV.Library.SisLit.Report
{
  using System;

  /// <summary>
  /// Table of the report data set (DadosDescontaminacaoSisLit); no one fills its fields yet, so the table has no columns.
  /// </summary>
  [Serializable()]
  public class DadosDescontaminacaoSisLit
  {
  }

}
