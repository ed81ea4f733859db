/*
 * Holds four serializable report values: three strings that start empty, and Autenticador, a byte
 * array that stays null until assigned. No logic is involved.
 */
namespace SIV.Library.SisLit.Report
{
  [System.Serializable]
  public class DadosIpemSislit
  {
    private string _numeroRelatorioInspecao = string.Empty;
    private string _codigoInspecao = string.Empty;
    /// <summary>
    /// Has no initializer, unlike the strings, so it reads null until set.
    /// </summary>
    private byte[] _autenticador;
    private string _boletoNumero = string.Empty;

    public string NumeroRelatorioInspecao
    {
      get { return _numeroRelatorioInspecao; }
      set { _numeroRelatorioInspecao = value; }
    }

    public string CodigoInspecao
    {
      get { return _codigoInspecao; }
      set { _codigoInspecao = value; }
    }

    public byte[] Autenticador
    {
      get { return _autenticador; }
      set { _autenticador = value; }
    }

    public string BoletoNumero
    {
      get { return _boletoNumero; }
      set { _boletoNumero = value; }
    }

  }
}
