namespace SIV.Library.SisLit
{
  using System;
  using Csla;

  /// <summary>  
  /// Representa a lista das situações do projeto
  /// </summary>  
  [Serializable()]
  public class SituacaoProjetoListValue : NameValueListBase<string, string>
  {
    #region "Construtor"

    /// <summary>
    /// Construtor default
    /// </summary>
    private SituacaoProjetoListValue()
    {
      AddItems(string.Empty);
    }

    /// <summary>
    /// Construtor passando o valor inicial
    /// </summary>
    /// <param name="inicial">valor inicial</param>
    private SituacaoProjetoListValue(string inicial)
    {
      AddItems(inicial);
    }



    #endregion

    #region "Metodos Estaticos"

    public static SituacaoProjetoListValue Get()
    {
      return new SituacaoProjetoListValue(string.Empty);
    }

    /// <summary>
    /// Retorna a lista com o valor inicial informado
    /// </summary>
    /// <param name="valorInicial">valor inicial</param>
    /// <returns>Lista de situações</returns>
    public static SituacaoProjetoListValue Get(string valorInicial)
    {
      return new SituacaoProjetoListValue(valorInicial);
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

      // ND is always present at position 0, even with an empty text, keeping positions aligned
      // with SituacaoProjetoEnum.
      this.Add(new NameValuePair("ND", valorInicial));
      Add(new NameValuePair("A", "Ativo"));
      Add(new NameValuePair("B", "Bloqueado"));

      this.IsReadOnly = true;
      this.RaiseListChangedEvents = true;
    }

    /// <summary>
    /// Retorna o codigo enum
    /// </summary>
    /// <param name="tipoEnum">Enum da Situação do Projeto</param>
    /// <returns>Retorna o codigo</returns>
    public static string GetCodigo(SituacaoProjetoEnum tipoEnum)
    {
      // Indexes by position, so the enum's numeric values must match the order of the adds (ND 0,
      // A 1, B 2).
      return Get()[(int)tipoEnum].Key;
    }

    /// <summary>
    /// Retorna o valor
    /// </summary>
    /// <param name="tipoEnum">Enum da Situação do Projeto</param>
    /// <returns>Retorna o valor</returns>
    public static string GetValor(SituacaoProjetoEnum tipoEnum)
    {
      return Get()[(int)tipoEnum].Value;
    }

    /// <summary>
    /// Retorna o valor
    /// </summary>
    /// <param name="codigo">Código da Situação do Projeto</param>
    /// <returns>Retorna o valor</returns> 
    public static string GetValor(string codigo)
    {
      SituacaoProjetoListValue lista = Get();
      for (int i = 0; i < lista.Count; i++)
      {
        // The comparison is exact and case sensitive; "a" does not match "A".
        if (lista[i].Key == codigo)
        {
          return lista[i].Value;
        }
      }

      // An unknown code gives an empty text, the same as the ND entry built by Get().
      return string.Empty;
    }

    /// <summary>
    /// Retorna o Enum de acordo com o código informado como parâmetro
    /// </summary>
    /// <param name="codigo">Código da Situação do Projeto</param>
    /// <returns>SituacaoProjetoEnum</returns>
    public static SituacaoProjetoEnum GetEnum(string codigo)
    {
      SituacaoProjetoListValue lista = Get();
      for (int i = 0; i < lista.Count; i++)
      {
        if (lista[i].Key == codigo)
        {
          // Returns the position as the enum; for example "B" is at position 2 and becomes the
          // enum value 2.
          return (SituacaoProjetoEnum)i;
        }
      }

      // Unknown codes fall back to ND.
      return SituacaoProjetoEnum.ND;
    }
    #endregion
  }
}
