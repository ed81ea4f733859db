/*
 * Read-only list of report rows from dbo.ViewTabelaRelatorios, fetched through the data portal
 * with an optional raw SQL filter, sort order and row range. The factories build a FilterCriteria.
 * DataPortal_Fetch opens the connection, and ExecuteFetch builds the SELECT text and adds one
 * child per row. TotalRowCount is then set from the rows loaded or from a separate count command.
 * Filters are SQL conditions concatenated into the query, such as those from
 * LaudosRelatorioPesquisa.GetFilter, and the Try* methods wrap Get into message results.
 */
using System;
using Csla;
using Csla.Serialization;
using Csla.Data;
using System.Data;
using System.Data.SqlClient;
using SIVWinMensagens;

namespace SIV.Library.Tabelas.TabelaRelatorios
{
  [Serializable()]
  public class LaudosRelatorioViewListInfo : ReadOnlyListBase<LaudosRelatorioViewListInfo, LaudosRelatorioViewChildInfo>
  {
    [Serializable]
    private class FilterCriteria
    {
      /// <summary>
      /// A RowEnd of 0 means no paging; otherwise RowStart and RowEnd are inclusive ROW_NUMBER
      /// bounds, counted from 1.
      /// </summary>
      public int RowStart = 0;
      public int RowEnd = 0;
      public bool RetrieveTotalRowCount = false;
      public string Filter = string.Empty;
      public string SortOrder = string.Empty;

      public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
      {
        this.Filter = filter;
        this.SortOrder = sortOrder;
        this.RowStart = rowStart;
        this.RowEnd = rowEnd;
        this.RetrieveTotalRowCount = retrieveTotalRowCount;
      }
    }

    /// <summary>
    /// Holds the total matching rows, which can exceed the loaded rows when paged.
    /// </summary>
    private int _totalRowCount = 0;

    #region Construtores e criação de estrutura do Objeto

    private LaudosRelatorioViewListInfo()
    { /* Require use of factory methods */ }

    public static LaudosRelatorioViewListInfo GetLaudosRelatorioViewListInfo()
    {
      return GetLaudosRelatorioViewListInfo(string.Empty, string.Empty);
    }

    public static LaudosRelatorioViewListInfo Get(string filter)
    {
      return GetLaudosRelatorioViewListInfo(filter, string.Empty);
    }

    public static LaudosRelatorioViewListInfo GetLaudosRelatorioViewListInfo(string filter, string sortOrder)
    {
      // Unpaged: the range is 0,0 and no separate count runs.
      return DataPortal.Fetch<LaudosRelatorioViewListInfo>(new FilterCriteria(filter, sortOrder, 0, 0, false));
    }

    /// <summary>
    /// Paged fetch: rowStart must be non-zero and rowEnd at least rowStart. A sort order is
    /// required because ROW_NUMBER() OVER needs an ORDER BY. The total count is also retrieved.
    /// </summary>
    public static LaudosRelatorioViewListInfo GetLaudosRelatorioViewListInfo(string filter, string sortOrder, int rowStart, int rowEnd)
    {
      if (rowStart == 0)
        throw new Exception(MensagemAlerta.RowStartIgualZero);

      if (rowEnd < rowStart)
        throw new Exception(MensagemAlerta.RowEndMenorQueRowStart);

      if (sortOrder == string.Empty)
        throw new Exception(MensagemAlerta.SortOrderNaoInformadonformado);

      return DataPortal.Fetch<LaudosRelatorioViewListInfo>(new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));
    }

    public SortedBindingList<LaudosRelatorioViewChildInfo> GetSortedList()
    {
      return new SortedBindingList<LaudosRelatorioViewChildInfo>(this);
    }

    public static int GetCount()
    {
      return GetCount(string.Empty);
    }

    public static int GetCount(string filter)
    {
      // Runs the count through the data portal; the command's Count property carries the result
      // back.
      return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
    }

    [Serializable]
    private class GetCountCommand : CommandBase
    {
      private int _count = 0;
      public int Count
      {
        get { return _count; }
        set { _count = value; }
      }

      private string _filter = string.Empty;

      public GetCountCommand(string filter)
      {
        this._filter = filter;
      }

      protected override void DataPortal_Execute()
      {
        DataPortal_Fetch();
      }

      private void DataPortal_Fetch()
      {
        using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
        {
          // Unlike the list fetch, an open failure here propagates unwrapped.
          cn.Open();
          ExecuteFetch(cn, this._filter);
        }

      }
      private void ExecuteFetch(SqlConnection cn, string _filter)
      {
        using (SqlCommand cm = cn.CreateCommand())
        {
          string strSelect = "SELECT count(*) from ViewTabelaRelatorios";
          if (_filter != string.Empty)
          {
            strSelect = strSelect + " WHERE " + _filter;
          }

          cm.CommandType = CommandType.Text;
          cm.CommandText = strSelect;

          try
          {
            // count(*) returns an int, so the cast holds; on failure the count is reset to 0 and
            // the exception rethrown.
            _count = (int)cm.ExecuteScalar();
          }
          catch
          {
            _count = 0;
            throw;
          }
        }
      }

    }

    #endregion
    #region Data Access

    private void DataPortal_Fetch(FilterCriteria criteria)
    {
      // Events are suppressed and the list is opened for adding during the load, then it is made
      // read-only again.
      RaiseListChangedEvents = false;
      IsReadOnly = false;
      using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
      {
        try
        {
          cn.Open();
        }
        catch (Exception ex)
        {
          throw new DatabaseConnectionException(cn, ex);
        }

        ExecuteFetch(cn, criteria);
      }
      IsReadOnly = true;
      RaiseListChangedEvents = true;
    }
    private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
    {
      string strWhere = string.Empty;
      if (criteria.Filter != string.Empty)
      {
        strWhere = " WHERE " + criteria.Filter;
      }

      string strOrderBy = string.Empty;
      if (criteria.SortOrder != string.Empty)
      {
        strOrderBy = " ORDER BY " + criteria.SortOrder;
      }

      string strSelect = string.Empty;
      // Example: rows 11 to 20 sorted by Nome give "SELECT TOP 20 * FROM (SELECT ROW_NUMBER() OVER
      // ( ORDER BY Nome) AS Row, * FROM dbo.ViewTabelaRelatorios) as Result WHERE Row >= 11 AND
      // Row <= 20". The extra Row column is ignored by the child.
      if (criteria.RowEnd > 0)
      {
        strSelect = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.ViewTabelaRelatorios{1}) as Result WHERE Row >= {2} AND Row <= {3}",
          strOrderBy,
          strWhere,
          criteria.RowStart,
          criteria.RowEnd);
      }
      else
      {
        // Example: filter "Nome LIKE '%a%'" with no sort gives "SELECT * FROM
        // dbo.ViewTabelaRelatorios WHERE Nome LIKE '%a%'".
        strSelect = string.Format("SELECT * FROM dbo.ViewTabelaRelatorios{0}{1}",
          strWhere,
          strOrderBy);
      }

      using (SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.Text;
        cm.CommandText = strSelect;

        using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
        {
          while (dr.Read())
          {
            this.Add(LaudosRelatorioViewChildInfo.GetTabelaRelatorioViewChildInfo(dr));
          }
        }
      }

      // Paged: the total comes from a second query with the same filter when requested, and
      // otherwise stays 0. Unpaged: the total is the number of rows loaded.
      if (criteria.RowEnd > 0)
      {
        if (criteria.RetrieveTotalRowCount)
          _totalRowCount = GetCount(criteria.Filter);
      }
      else
      {
        _totalRowCount = this.Count;
      }
    }

    public int TotalRowCount
    {
      get
      {
        return _totalRowCount;
      }
    }


    #endregion
    #region Objetos de suporte de consulta

    public static LaudosRelatorioViewListInfo GetLaudosRelatorioPorId(Guid id)
    {
      // Matches Id against the Guid's text form; the result is a list that is empty when nothing
      // matches.
      return LaudosRelatorioViewListInfo.Get(string.Format("Id = '{0}'", id));
    }

    #region TryGet

    /// <summary>
    /// Exceptions go to the handler, which fills the returned message, and businessObject stays
    /// null.
    /// </summary>
    public static OtimizaCoreSF.Mensagem TryGet(string filter, out LaudosRelatorioViewListInfo businessObject)
    {
      OtimizaCoreSF.Mensagem _mensagemResultado = new OtimizaCoreSF.Mensagem();
      businessObject = null;
      try
      {
        businessObject = Get(filter);
      }
      catch (Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref _mensagemResultado);
      }
      return _mensagemResultado;
    }

    public static OtimizaCoreSF.Mensagem TryGetByNome(string nome, out LaudosRelatorioViewListInfo businessObject)
    {
      OtimizaCoreSF.Mensagem _mensagemResultado = new OtimizaCoreSF.Mensagem();
      businessObject = null;
      // Null becomes an empty name and single quotes are doubled, so "Laudo d'água" becomes 'Laudo
      // d''água' inside the literal; the match is an exact equality on Nome.
      string filtro = string.Format(" Nome = '{0}' ", (nome ?? string.Empty).Replace("'", "''"));
      try
      {
        businessObject = Get(filtro);
      }
      catch (Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref _mensagemResultado);
      }
      return _mensagemResultado;
    }

    #endregion
    #endregion
  }
}
