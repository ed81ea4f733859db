/*
 * Read-only report row built from the reader's current position by the list fetch loop. It exposes
 * the view's columns without the row version and computes the same temp export path as the
 * editable object. Its identity is _id.
 */
using System;
using System.Text;
using Csla;
using Csla.Serialization;
using Csla.Data;
using System.Data;
using System.Data.SqlClient;
using System.IO;

namespace SIV.Library.Tabelas.TabelaRelatorios
{
  [Serializable()]
  public class LaudosRelatorioViewChildInfo : ReadOnlyBase<LaudosRelatorioViewChildInfo>
  {
    private Guid _id = Guid.Empty;
    private string _nome = string.Empty;
    private string _descricao = string.Empty;
    private byte[] _binario = null;
    private DateTime _ultimaAlteracaoDataHora = DateTime.MinValue;

    public Guid Id
    {
      get
      {
        return _id;
      }
    }
    public string Nome
    {
      get
      {
        return _nome;
      }
    }
    public string Descricao
    {
      get
      {
        return _descricao;
      }
    }
    public byte[] Binario
    {
      get
      {
        return _binario;
      }
    }
    public DateTime UltimaAlteracaoDataHora
    {
      get
      {
        return _ultimaAlteracaoDataHora;
      }
    }

    public string Diretorio
    {
      get
      {
        // Matches LaudosRelatorio.Diretorio, so the bulk and single exports write the same file
        // for a given report.
        return Path.GetTempPath() + "SIVWin\\" + _id.ToString();
      }
    }

    protected override Object GetIdValue()
    {
      return _id;
    }
    /// <summary>
    /// Creates a row holding only the given Id, with the other fields at their defaults.
    /// </summary>
    internal static LaudosRelatorioViewChildInfo NewTabelaRelatorioViewChildInfo(Guid Id)
    {
      return new LaudosRelatorioViewChildInfo(Id);
    }
    /// <summary>
    /// Called once per row by the list fetch; it does not advance the reader.
    /// </summary>
    internal static LaudosRelatorioViewChildInfo GetTabelaRelatorioViewChildInfo(SafeDataReader dr)
    {
      return new LaudosRelatorioViewChildInfo(dr);
    }
    private LaudosRelatorioViewChildInfo(Guid Id)
    {
      _id = Id;
    }
    private LaudosRelatorioViewChildInfo(SafeDataReader dr)
    {
      Fetch(dr);
    }
    private void Fetch(SafeDataReader dr)
    {
      FetchObject(dr);
      FetchChildren(dr);
    }
    private void FetchObject(SafeDataReader dr)
    {
      // Reads the current row without calling Read; Binario is cast from the raw value, and any
      // failure is wrapped in DataReaderException.
      try
      {
        _id = dr.GetGuid("Id");
        _nome = dr.GetString("Nome");
        _descricao = dr.GetString("Descricao");
        _binario = (byte[])dr["Binario"];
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
  }
}
