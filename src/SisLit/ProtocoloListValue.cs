/*
 * Builds a read-only list of protocol choices, HTTP and HTTPS, each keyed and shown by the same
 * text, optionally led by a blank-keyed caption entry. Construction is private, so the static Get
 * overloads are the entry points.
 */
using Csla;

namespace SIV.Library.SisLit
{
  public class ProtocoloListValue : NameValueListBase<string, string>
  {
    #region "Construtores"

    /// <summary>
    /// Construtor passando o valor inicial
    /// </summary>
    /// <param name="inicial">valor inicial</param>
    private ProtocoloListValue(string inicial)
    {
      this.AddItems(inicial);
    }

    #endregion

    #region "Metodos Estaticos"

    public static ProtocoloListValue Get()
    {
      return new ProtocoloListValue(string.Empty);
    }

    public static ProtocoloListValue Get(string inicial)
    {
      return new ProtocoloListValue(inicial);
    }

    #endregion

    #region "Metodos"

    /// <summary>
    /// Metodo para adicionar os itens
    /// </summary>
    private void AddItems(string inicial)
    {
      this.RaiseListChangedEvents = false;
      this.IsReadOnly = false;

      // An empty caption adds no blank entry, so Get() yields two items, while Get("x") yields
      // three with the empty key first.
      if (inicial != string.Empty)
        this.Add(new NameValuePair(string.Empty, inicial));

      this.Add(new NameValuePair("HTTP", "HTTP"));
      this.Add(new NameValuePair("HTTPS", "HTTPS"));
      

      this.IsReadOnly = true;
      this.RaiseListChangedEvents = true;
    }

    #endregion
  }
}
