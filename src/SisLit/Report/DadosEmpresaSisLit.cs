/*
 * Holds serializable company data for a report, and three read-only properties build display text
 * from the stored fields. Each string field starts as an empty string, so getters return "" rather
 * than null unless a caller assigns null. MunicipioCodigo starts at 0, and Logomarca starts as
 * null. The setters store values as given.
 */
namespace SIV.Library.SisLit.Report
{
  using System;

  [Serializable()]
  public class DadosEmpresaSisLit
  {
    private string _cnpj = string.Empty;
    private string _nomeFantasia = string.Empty;
    private string _razaoSocial = string.Empty;
    private string _nomeIdentificacaoRapida = string.Empty;
    private string _motivoBloqueio = string.Empty;
    private string _cep = string.Empty;
    private string _endereco = string.Empty;
    private string _bairro = string.Empty;
    private string _complemento = string.Empty;
    private string _numero = string.Empty;
    private string _uF = string.Empty;
    private string _municipio = string.Empty;
    private int _municipioCodigo;
    private string _telefoneDDD = string.Empty;
    private string _telefone = string.Empty;
    private string _email = string.Empty;
    /// <summary>
    /// Unlike the string fields, this has no initializer, so Logomarca returns null until a byte
    /// array is assigned.
    /// </summary>
    private byte[] _logomarca;

    public string CNPJ
    {
      get { return _cnpj; }
      set { _cnpj = value; }
    }

    public string CnpjFormatado
    {
      get
      {
        // RemoveMask runs on the stored value before RenderMask applies the 14-place pattern
        // ##.###.###/####-##, so CNPJ may be stored with or without punctuation; the result is
        // computed on every read and never stored.
        return Otimiza.MaskedString.RenderMask(Otimiza.MaskedString.RemoveMask(_cnpj), "##.###.###/####-##");
      }
    }

    public string NomeFantasia
    {
      get { return _nomeFantasia; }
      set { _nomeFantasia = value; }
    }

    public string RazaoSocial
    {
      get { return _razaoSocial; }
      set { _razaoSocial = value; }
    }

    public string NomeIdentificacaoRapida
    {
      get { return _nomeIdentificacaoRapida; }
      set { _nomeIdentificacaoRapida = value; }
    }

    public string MotivoBloqueio
    {
      get { return _motivoBloqueio; }
      set { _motivoBloqueio = value; }
    }

    public string CEP
    {
      get { return _cep; }
      set { _cep = value; }
    }

    public string Endereco
    {
      get { return _endereco; }
      set { _endereco = value; }
    }

    public string Bairro
    {
      get { return _bairro; }
      set { _bairro = value; }
    }

    public string Complemento
    {
      get { return _complemento; }
      set { _complemento = value; }
    }

    public string Numero
    {
      get { return _numero; }
      set { _numero = value; }
    }

    public string UF
    {
      get { return _uF; }
      set { _uF = value; }
    }

    public string Municipio
    {
      get { return _municipio; }
      set { _municipio = value; }
    }

    public int MunicipioCodigo
    {
      get { return _municipioCodigo; }
      set { _municipioCodigo = value; }
    }

    public string EnderecoFormatado
    {
      get
      {
        // Example: Endereco "Rua A", Numero "10", empty Complemento, Bairro "Centro", Municipio
        // "X", UF "SP" gives "Rua A, nº 10- Centro" and "X - SP", separated by "\n\r". With
        // Complemento "Bl 2" the first part becomes "Rua A, nº 10 / Bl 2 - Centro". A null
        // Complemento is treated like an empty one.
        return string.Format("{0}, nº {1}{2}- {3}\n\r{4} - {5}",
            this._endereco,
            this._numero,
            string.IsNullOrEmpty(this._complemento)?string.Empty:string.Format(" / {0} ", this._complemento),
            this._bairro, 
            this._municipio,
            this._uF);
      }
    }

    public string TelefoneDDD
    {
      get { return _telefoneDDD; }
      set { _telefoneDDD = value; }
    }

    public string Telefone
    {
      get { return _telefone; }
      set { _telefone = value; }
    }

    public string TelefoneFormatado
    {
      get
      {
        // With no Telefone the result is empty, even when a DDD is stored.
        if (string.IsNullOrEmpty(_telefone))
        {
          return string.Empty;            
        }
        else
        {
          string telefone = _telefone;
          if (!string.IsNullOrEmpty(_telefoneDDD))
          {
            // Example: DDD "11" and Telefone "5555-1234" give "(11)5555-1234", with no space after
            // the parenthesis; with an empty DDD only the number is returned.
            telefone = string.Format("({0}){1}", _telefoneDDD, telefone);
          }

          return telefone;
        }
      }
    }

    public string Email
    {
      get { return _email; }
      set { _email = value; }
    }

    public byte[] Logomarca
    {
      get { return _logomarca; }
      set { _logomarca = value; }
    }

  }

}
