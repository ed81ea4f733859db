namespace SIV.Library.SisLit
{
  using System;
  using Csla;

  /// <summary>  
  /// Representa a lista das unidades de validade do projeto
  /// </summary>  
  public class ValidadeProjetoListValue : NameValueListBase<string, string>
  {
    #region "Construtor"

    /// <summary>
    /// Construtor default
    /// </summary>
    private ValidadeProjetoListValue()
    {
      AddItems(string.Empty);
    }

    /// <summary>
    /// Construtor passando o valor inicial
    /// </summary>
    /// <param name="inicial">valor inicial</param>
    private ValidadeProjetoListValue(string inicial)
    {
      AddItems(inicial);
    }

    #endregion

    #region "Metodos Estaticos"

    public static ValidadeProjetoListValue Get()
    {
      return new ValidadeProjetoListValue(string.Empty);
    }

    /// <summary>
    /// Retorna a lista com o valor inicial informado
    /// </summary>
    /// <param name="valorInicial">valor inicial</param>
    /// <returns>Lista de validades</returns>
    public static ValidadeProjetoListValue Get(string valorInicial)
    {
      return new ValidadeProjetoListValue(valorInicial);
    }

    #endregion

    #region "Metodos"

    /// <summary>
    /// Método para adicionar os itens
    /// </summary>
    private void AddItems(string valorInicial)
    {
      this.RaiseListChangedEvents = false;
      this.IsReadOnly = false;


      // Unlike the status list, the blank entry here is optional, so the position of each unit
      // depends on whether a text was given.
      if (valorInicial != string.Empty)
        this.Add(new NameValuePair(string.Empty, valorInicial));


      // With Get() these sit at positions 0 to 3 (DI 0, ME 1, AN 2, TF 3), and the enum lookups
      // below rely on those positions.
      Add(new NameValuePair("DI", "DIAS"));
      Add(new NameValuePair("ME", "MESES"));
      Add(new NameValuePair("AN", "ANOS"));
      Add(new NameValuePair("TF", "TEMPODEFABRICACAO"));


      this.IsReadOnly = true;
      this.RaiseListChangedEvents = true;
    }

    /// <summary>
    /// Retorna o codigo enum
    /// </summary>
    /// <param name="tipoEnum">Enum da Validade do Projeto</param>
    /// <returns>Retorna o codigo</returns>
    public static string GetCodigo(ValidadeProjetoEnum tipoEnum)
    {
      // Uses Get() with no blank entry, so the enum value must equal the position among DI, ME, AN
      // and TF.
      return Get()[(int)tipoEnum].Key;
    }

    /// <summary>
    /// Retorna o valor
    /// </summary>
    /// <param name="tipoEnum">Enum da Validade do Projeto</param>
    /// <returns>Retorna o valor</returns>
    public static string GetValor(ValidadeProjetoEnum tipoEnum)
    {
      return Get()[(int)tipoEnum].Value;
    }

    /// <summary>
    /// Retorna o valor pelo código passado como parâmetro
    /// </summary>
    /// <param name="codigo">Código da Validade do Projeto</param>
    /// <returns>Retorna o valor</returns> 
    public static string GetValor(string codigo)
    {
      ValidadeProjetoListValue lista = Get();
      for (int i = 0; i < lista.Count; i++)
      {
        if (lista[i].Key == codigo)
        {
          return lista[i].Value;
        }
      }

      // An unknown code yields an empty text.
      return string.Empty;
    }

    /// <summary>
    /// Retorna o Enum de acordo com o código informado como parâmetro
    /// </summary>
    /// <param name="codigo">Código da Validade do Projeto</param>
    /// <returns>ValidadeProjetoEnum</returns>
    public static ValidadeProjetoEnum GetEnum(string codigo)
    {
      ValidadeProjetoListValue lista = Get();
      for (int i = 0; i < lista.Count; i++)
      {
        if (lista[i].Key == codigo)
        {
          // The position becomes the enum; "AN" is at position 2 and becomes the enum value 2.
          return (ValidadeProjetoEnum)i;
        }
      }

      // Unknown codes fall back to Dias, since this list has no ND entry.
      return ValidadeProjetoEnum.Dias;
    }

    /// <summary>
    /// Método para retornar o codigo de acordo com o valor passado como parâmetro
    /// </summary>
    /// <param name="valor">Valor da Validade do Projeto</param> 
    /// <returns>string</returns> 
    public static string GetCodigoByValor(string valor)
    {
      ValidadeProjetoListValue lista = Get();
      for (int i = 0; i < lista.Count; i++)
      {
        // Matching ignores case through ToUpper, so "meses" finds "ME"; a null valor throws here.
        if (lista[i].Value.ToUpper() == valor.ToUpper())
        {
          return lista[i].Key;
        }
      }

      // Returns an empty code when no text matches.
      return string.Empty;
    }

    #endregion
  }
}
