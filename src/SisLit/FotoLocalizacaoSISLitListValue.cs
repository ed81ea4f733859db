namespace SIV.Library.SisLit
{
  using Csla;
  using System;

  /// <summary>
  /// Lista das localizações de foto
  /// </summary>
  public class FotoLocalizacaoSISLitListValue : NameValueListBase<int, string>
  {
    #region "Propriedades"

    #endregion
    #region "Construtores"

    /// <summary>
    /// Construtor passando o valor inicial
    /// </summary>
    /// <param name="inicial">valor inicial</param>
    private FotoLocalizacaoSISLitListValue(string inicial)
    {
      // The blank or "none" entry is always added first, so the enum values line up with list
      // positions.
      this.AddItems(inicial);
    }

    #endregion
    #region "Metodos"

    public static FotoLocalizacaoSISLitListValue Get()
    {
      // Builds a fresh list on every call; the first entry shows an empty text.
      return new FotoLocalizacaoSISLitListValue(string.Empty);
    }

    public static FotoLocalizacaoSISLitListValue Get(string inicial)
    {
      return new FotoLocalizacaoSISLitListValue(inicial);
    }

    /// <summary>
    /// Metodo para adicionar os itens
    /// </summary>
    private void AddItems(string inicial)
    {
      this.RaiseListChangedEvents = false;
      this.IsReadOnly = false;

      // The ND entry takes the caller's text, even when empty, and keeps position 0 so later
      // positions match the enum.
      this.Add(new NameValuePair((int)FotoLocalizacaoSISLit.ND, inicial));
      this.Add(new NameValuePair((int)FotoLocalizacaoSISLit.Traseira, "TRASEIRA"));
      this.Add(new NameValuePair((int)FotoLocalizacaoSISLit.Dianteira, "DIANTEIRA"));
      this.Add(new NameValuePair((int)FotoLocalizacaoSISLit.Panoramica, "PANORÂMICA"));
      this.Add(new NameValuePair((int)FotoLocalizacaoSISLit.Placa, "PLACA"));
      this.IsReadOnly = true;
      this.RaiseListChangedEvents = true;
    }

    /// <summary>
    /// Retorna o codigo enum
    /// </summary>
    /// <param name="fotoLocalizacao">Localização da foto</param>
    /// <returns>Retorna o codigo</returns>
    public static int GetCodigo(FotoLocalizacaoSISLit fotoLocalizacao)
    {
      // This indexes by position, not by key, so it relies on each enum value equalling its
      // position in the list; reordering the adds breaks it.
      return Get()[(int)fotoLocalizacao].Key;
    }

    /// <summary>
    /// Retorna o valor
    /// </summary>
    /// <param name="fotoLocalizacao">Localização da foto</param>
    /// <returns>Retorna o valor</returns>
    public static string GetValor(FotoLocalizacaoSISLit fotoLocalizacao)
    {
      return Get()[(int)fotoLocalizacao].Value;
    }

    /// <summary>
    /// Retorna o Enum de acordo com o código informado como parâmetro
    /// </summary>
    /// <param name="fotoLocalizacao">Código da localização da foto</param>
    /// <returns>FotoLocalizacao</returns>
    public static FotoLocalizacaoSISLit GetEnum(int fotoLocalizacao)
    {
      FotoLocalizacaoSISLitListValue lista = Get();
      for (int i = 0; i < lista.Count; i++)
      {
        if (lista[i].Key == fotoLocalizacao)
        {
          // The position is cast to the enum, not the key; this is correct only while keys and
          // positions agree.
          return (FotoLocalizacaoSISLit)i;
        }
      }

      // Codes not in the list map to ND rather than throwing.
      return FotoLocalizacaoSISLit.ND;
    }

    #endregion
  }
}
