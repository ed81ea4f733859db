/*
 * Loads read-only rows of the nonconformity view using caller-built WHERE and ORDER BY text,
 * either all at once or as a numbered page, and keeps a total row count beside the rows.
 * FilterCriteria carries the options through the data portal into DataPortal_Fetch, and
 * ExecuteFetch builds the SQL. GetCountCommand runs a separate count with the same filter.
 * GetPorGrupoSubGrupo and GetPorCodigo build filters over the dotted Codigo column.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;
using SIVWinMensagens;

namespace SIV.Library.NaoConformidades
{
  public class NaoConformidadesViewListInfo : ReadOnlyListBase<NaoConformidadesViewListInfo, NaoConformidadesViewChildInfo>
  {
    /// <summary>
    /// For a paged load, this is the count of all rows matching the filter, fetched only when
    /// requested. For an unpaged load, it equals the number of rows loaded.
    /// </summary>
    private int _totalRowCount;

    #region Factory Methods

    private NaoConformidadesViewListInfo()
    { /* Prevent direct creation */ }

    public static NaoConformidadesViewListInfo GetNaoConformidadesViewListInfo()
    {
      return GetNaoConformidadesViewListInfo(string.Empty, string.Empty);
    }

    public static NaoConformidadesViewListInfo GetNaoConformidadesViewListInfo(string filter)
    {
      return GetNaoConformidadesViewListInfo(filter, string.Empty);
    }

    public static NaoConformidadesViewListInfo GetNaoConformidadesViewListInfo(string filter, string sortOrder)
    {
      // Zero row bounds select the unpaged query, which returns every matching row.
      return DataPortal.Fetch<NaoConformidadesViewListInfo>(
        new FilterCriteria(filter, sortOrder, 0, 0, false));
    }

    public static NaoConformidadesViewListInfo GetNaoConformidadesViewListInfo(
      string filter, string sortOrder, int rowStart, int rowEnd)
    {
      #region Valida parametros

      // Row numbers start at 1, so 0 is refused. sortOrder is required because the paged query
      // numbers rows with ROW_NUMBER() OVER (ORDER BY ...), which needs an ordering.
      if (rowStart == 0)
      {
        throw new Exception(MensagemAlerta.RowStartIgualZero);
      }
      if (rowEnd < rowStart)
      {
        throw new Exception(MensagemAlerta.RowEndMenorQueRowStart);
      }
      if (sortOrder == string.Empty)
      {
          throw new Exception(MensagemAlerta.SortOrderNaoInformadonformado);
      }

      #endregion

      return DataPortal.Fetch<NaoConformidadesViewListInfo>(
          new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));
    }

    #endregion // Factory Methods

    #region Dynamic list access

    /// <summary>
    /// A linear search by code that returns the first match, or null when none exists.
    /// </summary>
    public NaoConformidadesViewChildInfo this[string codigo]
    {
      get
      {
        foreach (NaoConformidadesViewChildInfo child in this)
        {
          if (child.Codigo == codigo)
          {
            return child;
          }
        }

        return null;
      }
    }

    /// <summary>
    /// Returns a sorted view wrapping this list. Sorting the view does not reorder the list itself.
    /// </summary>
    public SortedBindingList<NaoConformidadesViewChildInfo> GetSortedList()
    {
      return new SortedBindingList<NaoConformidadesViewChildInfo>(this);
    }

    #endregion

    #region RetrieveCount

    public static int GetCount()
    {
      return GetCount(string.Empty);
    }

    public static int GetCount(string filter)
    {
      GetCountCommand cmd = new GetCountCommand(filter);
      cmd = DataPortal.Execute<GetCountCommand>(cmd);
      return cmd.Count;
    }

    [Serializable]
    private class GetCountCommand : CommandBase
    {
      private int _count;
      public int Count
      {
        get { return _count; }
        set { _count = value; }
      }

      private string _filter = string.Empty;

      public GetCountCommand(string filter)
      {
        _filter = filter;
      }

      protected override void DataPortal_Execute()
      {
        using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
        {
          cn.Open();
          ExecuteFetch(cn, _filter);
        }
      }

      private void ExecuteFetch(SqlConnection cn, string _filter)
      {
        using (var cmd = cn.CreateCommand())
        {
          string sql = "SELECT count(*) from ViewListaNaoConformidades";
          // An empty filter counts the whole view.
          if (_filter != string.Empty)
            sql = sql + " WHERE " + _filter;
          cmd.CommandType = System.Data.CommandType.Text;
          cmd.CommandText = sql;

          // COUNT(*) comes back as an int, so the unboxing cast matches.
          _count = (int)cmd.ExecuteScalar();
        }
      }
    }

    #endregion

    #region Data Access

    [Serializable()]
    private class FilterCriteria
    {
      public int RowStart;
      public int RowEnd;
      public bool RetrieveTotalRowCount;
      public string Filter = string.Empty;
      public string SortOrder = string.Empty;

      public FilterCriteria(string filter, string sortOrder,
        int rowStart, int rowEnd, bool retrieveTotalRowCount)
      {
        Filter = filter;
        SortOrder = sortOrder;
        RowStart = rowStart;
        RowEnd = rowEnd;
        RetrieveTotalRowCount = retrieveTotalRowCount;
      }
    }

    private void DataPortal_Fetch(FilterCriteria criteria)
    {
      RaiseListChangedEvents = false;
      // The list is opened for writing only while rows are added, and it is locked again
      // afterwards.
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
      string stringFiltro = string.Empty;
      if (criteria.Filter != string.Empty)
        stringFiltro = " WHERE " + criteria.Filter;

      string stringOrdenacao = string.Empty;
      if (criteria.SortOrder != string.Empty)
        stringOrdenacao = " ORDER BY " + criteria.SortOrder;

      string sql = string.Empty;
      // Example: with filter Ativo=1, sort Ordem and rows 11 to 20, the query numbers the filtered
      // rows by Ordem and keeps rows 11 through 20, and TOP 20 bounds the outer result. An unpaged
      // load puts WHERE and then ORDER BY directly on the view.
      if (criteria.RowEnd > 0)
        sql = string.Format(
          "SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.ViewListaNaoConformidades{1}) as Result " +
          "WHERE Row >= {2} AND Row <= {3}",
          stringOrdenacao, stringFiltro, criteria.RowStart, criteria.RowEnd);
      else
          sql = string.Format("SELECT * FROM dbo.ViewListaNaoConformidades{0}{1}", stringFiltro, stringOrdenacao);

      using (SqlCommand cmd = cn.CreateCommand())
      {
        cmd.CommandType = System.Data.CommandType.Text;
        cmd.CommandText = sql;
        using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
        {
          while (dr.Read())
          {
              Add(NaoConformidadesViewChildInfo.GetNaoConformidadesViewChildInfo(dr));
          }
        }
        // The extra count query runs only for paged loads that asked for it, and the four-argument
        // factory always asks.
        if (criteria.RowEnd > 0)
        {
          if (criteria.RetrieveTotalRowCount)
            _totalRowCount = GetCount(criteria.Filter);
        }
        else
          _totalRowCount = Count;
      }
    }

    public int TotalRowCount
    {
      get { return _totalRowCount; }
    }

    #endregion

    #region Individuais

    public static NaoConformidadesViewListInfo GetPorGrupoSubGrupo(string grupo, string subGrupo)
    {
        string filtro = string.Empty;


        // The ORDER BY is part of the filter text, which the unpaged query places after WHERE.
        // Since sortOrder is empty, no second ordering is added. An empty grupo lists top-level
        // grouping rows by Ordem, and grupo 12 lists codes under 12. marked as inspection groups.
        // A non-empty subGrupo such as 12.3 lists non-grouping items under 12.3. and ignores
        // grupo.
        if (grupo.Equals(string.Empty))
        {
            //Grupos
            filtro += " ItemDeAgrupamento=1 AND GrupoInspecao=1 ORDER BY Ordem";
        }
        else
            if (subGrupo.Equals(string.Empty))
            {
                //Sub Grupos
                filtro += string.Format(
                 "Codigo like '{0}.%' AND GrupoInspecao=1 ORDER BY CODIGO",
                 FilterParser.Parse(grupo));
            }
            else
            {
                //Itens
                filtro += string.Format(
                 "Codigo like '{0}.%' AND ItemDeAgrupamento=0 ORDER BY CODIGO",
                 FilterParser.Parse(subGrupo));
            }
      return GetNaoConformidadesViewListInfo(filtro);
    }

    public static NaoConformidadesViewListInfo GetPorCodigo(string codigo)
    {
        string filtro = string.Empty;
        // An empty code gives no filter and returns the whole view. Otherwise the filter returns
        // only codes beneath the given one: 12 gives 12.1 and 12.1.4 but not 12 itself.
        if (codigo != string.Empty)
            filtro = string.Format(
              "Codigo like '{0}.%'",
              FilterParser.Parse(codigo));

        return GetNaoConformidadesViewListInfo(filtro);    
    }

    #endregion
  }
}
