/*
 * Builds a fixed, read-only list of project validity units as code and text pairs (DI/DIAS,
 * ME/MESES, AN/ANOS), optionally preceded by a caller-captioned entry with an empty code. Each
 * static lookup builds a fresh list through Get(), which adds no leading entry, and converts
 * between codes, texts and RQAValidadeProjetoEnum by key, by value or by position.
 */
namespace SIV.Library.RQA.Projetos
{
  using System;
  using Csla;
  using SIV.Library.RQA;

  /// <summary>
  /// Lista de seleção dos valores de validade do projeto.
  /// </summary>
  public class RQAValidadeProjetoListValue : NameValueListBase<string, string>
  {
    #region Construtor

    private RQAValidadeProjetoListValue()
    {
      AddItems(string.Empty);
    }

    private RQAValidadeProjetoListValue(string inicial)
    {
      AddItems(inicial);
    }

    #endregion

    #region Lista de Fábrica

    public static RQAValidadeProjetoListValue Get()
    {
      return new RQAValidadeProjetoListValue(string.Empty);
    }

    public static RQAValidadeProjetoListValue Get(string valorInicial)
    {
      return new RQAValidadeProjetoListValue(valorInicial);
    }

    #endregion

    #region Helpers

    /// <summary>
    /// Método que monta a um elemento.
    /// </summary>
    private void AddItems(string valorInicial)
    {
      IsReadOnly = false;
      RaiseListChangedEvents = false;

        // An empty valorInicial adds no leading entry; any other text becomes an empty-keyed first
        // item, so Get("Selecione") has four items with the units at positions 1 to 3.
        if (valorInicial != string.Empty)
        {
            Add(new NameValuePair(string.Empty, valorInicial));
        }

      Add(new NameValuePair("DI", "DIAS"));
      Add(new NameValuePair("ME", "MESES"));
      Add(new NameValuePair("AN", "ANOS"));

      this.IsReadOnly = true;
      RaiseListChangedEvents = true;
    }

    #endregion

    #region Valores Retornados

    public static string GetCodigo(RQAValidadeProjetoEnum tipoEnum)
    {
      // Indexes the three-item list by the enum's integer value, so the enum must be 0 for DI, 1
      // for ME and 2 for AN.
      return Get()[(int)tipoEnum].Key;
    }

    public static string GetValor(RQAValidadeProjetoEnum tipoEnum)
    {
      return Get()[(int)tipoEnum].Value;
    }

    public static string GetValor(string codigo)
    {
      RQAValidadeProjetoListValue list = Get();
      for (int i = 0; i < list.Count; i++)
      {
        if (list[i].Key == codigo)
        {
          return list[i].Value;
        }
      }
      return string.Empty;
    }

    public static RQAValidadeProjetoEnum GetEnum(string codigo)
    {
      RQAValidadeProjetoListValue list = Get();
      for (int i = 0; i < list.Count; i++)
      {
        if (list[i].Key == codigo)
        {
          // The matching position is cast back to the enum under that same ordering; an unknown
          // code falls back to Dias.
          return (RQAValidadeProjetoEnum)i;
        }
      }
      return RQAValidadeProjetoEnum.Dias;
    }


    public static string GetCodigoByValor(string valor)
    {
      RQAValidadeProjetoListValue list = Get();
      for (int i = 0; i < list.Count; i++)
      {
        // Compares upper-cased texts, so "meses" returns ME; no match returns an empty string.
        if (list[i].Value.ToUpper() == (valor.ToUpper()))
        {
          return list[i].Key;
        }
      }
      return string.Empty;
    }

    #endregion
  }
}
