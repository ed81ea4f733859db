/*
 * Read-only row of the nonconformity table view. The internal factory fills it once from the
 * current row of a SafeDataReader, each column is exposed through a getter, and its identity is
 * the Codigo value.
 */
using System;
using System.ComponentModel;
using Csla;
using Csla.Data;

namespace SIV.Library.NaoConformidades
{
  public class NaoConformidadesViewChildInfo : ReadOnlyBase<NaoConformidadesViewChildInfo>
  {
    #region Business Methods

    /// <summary>
    /// Strings start empty and dates start at DateTime.MinValue. SafeDataReader also returns empty
    /// or minimum values for database nulls, so a null column looks the same as these defaults.
    /// </summary>
    private string _codigo = string.Empty;
    private int _ordem;
    private string _descricao = string.Empty;
    private bool _itemDeAgrupamento;
    private bool _grupoInspecao;
    private string _defeito = string.Empty;
    private bool _ativo;
    private string _provedor = string.Empty;
    private DateTime _grupoCriacaoDataHora = DateTime.MinValue;
    private DateTime _grupoUltimaAtualizacaoDataHora = DateTime.MinValue;
    private DateTime _incluidoDataHora = DateTime.MinValue;
    private DateTime _ultimaAlteracaoDataHora = DateTime.MinValue;

    /// <summary>
    /// Marks Codigo as the primary key and as not database-generated, for data-bound tools.
    /// </summary>
    [DataObjectField(true, false)]
    public string Codigo
    {
      get { return _codigo; }
    }

    public int Ordem
    {
      get { return _ordem; }
    }

    public string Descricao
    {
      get { return _descricao; }
    }

    public bool ItemDeAgrupamento
    {
      get { return _itemDeAgrupamento; }
    }

    public bool GrupoInspecao
    {
      get { return _grupoInspecao; }
    }

    public string Defeito
    {
      get { return _defeito; }
    }

    public bool Ativo
    {
      get { return _ativo; }
    }

    public string Provedor
    {
      get { return _provedor; }
    }

    public DateTime GrupoCriacaoDataHora
    {
      get { return _grupoCriacaoDataHora; }
    }

    public DateTime GrupoUltimaAtualizacaoDataHora
    {
      get { return _grupoUltimaAtualizacaoDataHora; }
    }

    public DateTime IncluidoDataHora
    {
      get { return _incluidoDataHora; }
    }

    public DateTime UltimaAlteracaoDataHora
    {
      get { return _ultimaAlteracaoDataHora; }
    }

    /// <summary>
    /// The base class uses this value for equality, so two rows with the same code compare equal.
    /// </summary>
    protected override object GetIdValue()
    {
      return _codigo;
    }

    #endregion // Business Methods

    #region Factory Methods

    /// <summary>
    /// Only code in this assembly can create instances. Each instance reads the reader's current
    /// row, and the caller owns the reader and moves it forward.
    /// </summary>
    internal static NaoConformidadesViewChildInfo GetNaoConformidadesViewChildInfo(SafeDataReader dr)
    {
      return new NaoConformidadesViewChildInfo(dr);
    }

    private NaoConformidadesViewChildInfo(SafeDataReader dr)
    {
      Fetch(dr);
    }

    #endregion // Factory Methods

    #region Data Access

    private void Fetch(SafeDataReader dr)
    {
      FetchObject(dr);
      FetchChildren(dr);
    }

    private void FetchObject(SafeDataReader dr)
    {
      // Columns are read by name, so the query must return every one of them. A missing column or
      // a type mismatch is rethrown as DataReaderException.
      try
      {
        _codigo = dr.GetString("Codigo");
        _ordem = dr.GetInt32("Ordem");
        _descricao = dr.GetString("Descricao");
        _itemDeAgrupamento = dr.GetBoolean("ItemDeAgrupamento");
        _grupoInspecao = dr.GetBoolean("GrupoInspecao");
        _defeito = dr.GetString("Defeito");
        _ativo = dr.GetBoolean("Ativo");
        _provedor = dr.GetString("Provedor");
        _grupoCriacaoDataHora = dr.GetDateTime("GrupoCriacaoDataHora");
        _grupoUltimaAtualizacaoDataHora = dr.GetDateTime("GrupoUltimaAtualizacaoDataHora");
        _incluidoDataHora = dr.GetDateTime("IncluidoDataHora");
        _ultimaAlteracaoDataHora = dr.GetDateTime("UltimaAlteracaoDataHora");
      }
      catch (Exception ex)
      {
        throw new DataReaderException(ex);
      }
    }

    private void FetchChildren(SafeDataReader dr)
    {
    }

    #endregion // Data Access
  }
}
