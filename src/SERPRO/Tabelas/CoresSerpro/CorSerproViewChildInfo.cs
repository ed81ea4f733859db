/*
 * Holds one read-only record with an id and Codigo and Nome text, filled only from a
 * SafeDataReader row through the internal Get factory. Unlike the editable record, its id defaults
 * to Guid.Empty, and there are no setters, rules or save paths.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;

using Csla;
using Csla.Data;
using Csla.Validation;


namespace SIV.Library.SERPRO.Tabelas.CoresSerpro
{
  [Serializable()]
  public class CorSerproViewChildInfo : ReadOnlyBase<CorSerproViewChildInfo>
  {
    #region Business Methods

    private Guid _id = Guid.Empty;

    [System.ComponentModel.DataObjectField(true, false)]
    public Guid Id
    {
      get { return _id; }
    }

    private string _codigo = string.Empty;

    public string Codigo
    {
      get { return _codigo; }
    }

    private string _nome = string.Empty;

    public string Nome
    {
      get { return _nome; }
    }

    protected override object GetIdValue()
    {
      return _id;
    }

    #endregion

    #region Factory Methods

    /// <summary>
    /// The caller must already have positioned the reader on a row. This method does not call Read.
    /// </summary>
    internal static CorSerproViewChildInfo Get(SafeDataReader dr)
    {
      return new CorSerproViewChildInfo(dr);
    }

    private CorSerproViewChildInfo(SafeDataReader dr)
    {
      this.Fetch(dr);
    }

    #endregion

    #region Data Access

    private void Fetch(SafeDataReader dr)
    {
      this.FetchObject(dr);
      this.FetchChildren(dr);
    }

    /// <summary>
    /// Any reader failure is wrapped in DataReaderException. The fields read before the failure
    /// keep their new values.
    /// </summary>
    private void FetchObject(SafeDataReader dr)
    {
      try
      {
        _id = dr.GetGuid("Id");
        _codigo = dr.GetString("Codigo");
        _nome = dr.GetString("Nome");
      }
      catch (System.Exception ex)
      {
        throw new DataReaderException(ex);
      }
    }

    #endregion

    private void FetchChildren(SafeDataReader dr)
    {
    }
  }
}
