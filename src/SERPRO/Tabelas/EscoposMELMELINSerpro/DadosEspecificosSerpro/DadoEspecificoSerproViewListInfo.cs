/*
 * Fetches rows of dbo.SivWin_TabelaDadoEspecificoSerpro_View into a read-only list of
 * DadoEspecificoSerproViewChildInfo items. It builds SQL text from a caller-supplied filter, sort
 * order and optional row window. The Get overloads funnel into one FilterCriteria and
 * DataPortal_Fetch. ExecuteFetch chooses between a plain query, a TOP query and a ROW_NUMBER
 * window. It then derives TotalRowCount, calling GetCountCommand for the full count when a page
 * comes back full. GetIdCommand and GetCountCommand run their own scalar queries over the same
 * view, and the Try* wrappers turn exceptions into an OtimizaCoreSF.Mensagem.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using Csla;
using Csla.Data;


namespace SIV.Library.SERPRO.Tabelas.EscoposMELMELINSerpro.DadosEspecificosSerpro
{
  [Serializable()]
  public class DadoEspecificoSerproViewListInfo : ReadOnlyListBase<DadoEspecificoSerproViewListInfo, DadoEspecificoSerproViewChildInfo>, Csla.Core.IReportTotalRowCount
  {
    #region Loader

    private DadoEspecificoSerproViewListInfo() 
    {
      /* require use of factory methods */
    }

    public static DadoEspecificoSerproViewListInfo Get(string filter)
    {
      return Get(filter, string.Empty);
    }

    public static DadoEspecificoSerproViewListInfo Get(string filter, string sortOrder)
    {
      return Get(filter, sortOrder, 0, 0);
    }

    /// <summary>
    /// The sort text passes through OtimizaCsla.FilterParser.Parse before it is stored.
    /// RetrieveTotalRowCount is always true from this entry point. rowStart and rowEnd of 0 mean no
    /// paging.
    /// </summary>
    public static DadoEspecificoSerproViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
    {
      return DataPortal.Fetch<DadoEspecificoSerproViewListInfo>(new FilterCriteria(filter, OtimizaCsla.FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
    }

    /// <summary>
    /// The id is written into the filter text as a quoted string, so the query compares Id with a
    /// string literal.
    /// </summary>
    public static DadoEspecificoSerproViewListInfo GetById(Guid id)
    {
      return DadoEspecificoSerproViewListInfo.Get(OtimizaCsla.FilterParser.Format("Id = '{0}'", new object[] { id.ToString() }));
    }

    public static DadoEspecificoSerproViewListInfo GetByCodigo(long codigo)
    {
      return DadoEspecificoSerproViewListInfo.Get(OtimizaCsla.FilterParser.Format("Codigo = {0}", new object[] { codigo.ToString() }));
    }

    public static DadoEspecificoSerproViewListInfo GetByEscopoDadoEspecificoCodigo(long escopoCodigo, long dadoEspecificoCodigo)
    {
      return DadoEspecificoSerproViewListInfo.Get(OtimizaCsla.FilterParser.Format("EscopoCodigo = {0} AND Codigo = {1}", new object[] { escopoCodigo, dadoEspecificoCodigo }));
    }

    /// <summary>
    /// Returns Guid.Empty when the query yields no row.
    /// </summary>
    public static Guid GetId(string filter)
    {
      return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
    }

    public static int GetCount(string filter)
    {
      return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
    }

    public Csla.SortedBindingList<DadoEspecificoSerproViewChildInfo> GetSortedList()
    {
      return new Csla.SortedBindingList<DadoEspecificoSerproViewChildInfo>(this);
    }

    #endregion

    #region Data Access

    [Serializable()]
    private class FilterCriteria
    {
      public string Filter = string.Empty;
      public string SortOrder = string.Empty;
      public int RowStart;
      public int RowEnd;
      public bool RetrieveTotalRowCount;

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
    /// Events stay off and IsReadOnly stays false while rows are added, and both are restored after
    /// the connection closes.
    /// </summary>
    private void DataPortal_Fetch(FilterCriteria criteria)
    {
      this.RaiseListChangedEvents = false;
      this.IsReadOnly = false;

      using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
      {
        try
        {
          cn.Open();
        }
        catch (System.Exception ex)
        {
          throw new DatabaseConnectionException(cn, ex);
        }

        this.ExecuteFetch(cn, criteria);
      }

      this.IsReadOnly = true;
      this.RaiseListChangedEvents = true;
    }

    /// <summary>
    /// The filter and sort texts are inserted into the SQL verbatim, after a WHERE or ORDER BY
    /// keyword only when they are non-empty.
    /// </summary>
    private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
    {
      string filter = string.Empty;
      if (criteria.Filter != string.Empty)
      {
        filter = " WHERE " + criteria.Filter;
      }

      string sortOrder = string.Empty;
      if (criteria.SortOrder != string.Empty)
      {
        sortOrder = " ORDER BY " + criteria.SortOrder;
      }

      string storedProcedureGetList = string.Empty;
      // Paging applies only when RowEnd is positive. For RowStart 1 and RowEnd 20, TOP 20 with the
      // filter and sort returns the first page directly.
      if (criteria.RowEnd > 0)
      {
        if (criteria.RowStart == 1)
        {
          storedProcedureGetList = string.Format("SELECT TOP {0} * FROM dbo.SivWin_TabelaDadoEspecificoSerpro_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, filter, sortOrder);
        }
        else
        {
          // ROW_NUMBER requires an ORDER BY inside OVER, so ORDER BY (SELECT NULL) fills in when
          // no sort is given. For RowStart 11 and RowEnd 20, rows numbered 11 through 20 are
          // returned. RowStart 0 with RowEnd 5 also lands here and yields rows 1 through 5.
          storedProcedureGetList = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SivWin_TabelaDadoEspecificoSerpro_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", sortOrder == string.Empty ? " ORDER BY (SELECT NULL)" : sortOrder, filter, criteria.RowStart, criteria.RowEnd);
        }
      }
      else
      {
        storedProcedureGetList = string.Format("SELECT * FROM dbo.SivWin_TabelaDadoEspecificoSerpro_View WITH (NOLOCK) {0}{1}", filter, sortOrder);
      }

      using (SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.Text;
        cm.CommandText = storedProcedureGetList;

        using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
        {
          while (dr.Read())
          {
            this.Add(DadoEspecificoSerproViewChildInfo.Get(dr));
          }
        }
      }

      // Without paging, or when RowStart equals RowEnd or either is 0, the total is simply the
      // number of rows loaded.
      _totalRowCount = this.Count;

      if (criteria.RowStart > 0 && criteria.RowEnd > 0 && criteria.RowStart != criteria.RowEnd)
      {
        // A full page means there may be more rows, so the real total is counted with the filter
        // alone. For example, RowStart 11 and RowEnd 20 returning 10 rows triggers GetCount.
        if (criteria.RowEnd - criteria.RowStart + 1 == this.Count)
        {
          if (criteria.RetrieveTotalRowCount)
          {
            _totalRowCount = GetCount(criteria.Filter);
          }
        }
        else
        {
          // A short page is taken to be the last page. For example, RowStart 11 returning 4 rows
          // gives 4 + 11 - 1 = 14.
          _totalRowCount = this.Count + criteria.RowStart - 1;
        }
      }
    }

    private int _totalRowCount;

    /// <summary>
    /// Runs on the data portal and returns the first column of the first row matching the filter.
    /// The filter is optional.
    /// </summary>
    [Serializable()]
    private class GetIdCommand : CommandBase
    {
      private string _filter;

      public Guid Id
      {
        get { return _id; }
      }
      private Guid _id = Guid.Empty;

      public GetIdCommand(string filter)
      {
        this._filter = filter;
      }

      protected override void DataPortal_Execute()
      {
        using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
        {
          try
          {
            cn.Open();
          }
          catch (System.Exception ex)
          {
            throw new DatabaseConnectionException(cn, ex);
          }

          using (SqlCommand cm = cn.CreateCommand())
          {
            string storedProcedureGetList = "SELECT Id FROM dbo.SivWin_TabelaDadoEspecificoSerpro_View WITH (NOLOCK)";

            if (_filter != string.Empty)
            {
              storedProcedureGetList = storedProcedureGetList + " WHERE " + this._filter;
            }

            cm.CommandType = CommandType.Text;
            cm.CommandText = storedProcedureGetList;

            // ExecuteScalar returns null when no row matches, which leaves _id at Guid.Empty.
            object returnValue = cm.ExecuteScalar();

            if (returnValue != null)
            {
              _id = (Guid)returnValue;
            }
          }
        }
      }
    }

    [Serializable()]
    private class GetCountCommand : CommandBase
    {
      private string _filter = string.Empty;

      public int Count
      {
        get { return _count; }
      }
      private int _count = 0;

      public GetCountCommand(string filter)
      {
        this._filter = filter;
      }

      protected override void DataPortal_Execute()
      {
        using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
        {
          try
          {
            cn.Open();
          }
          catch (System.Exception ex)
          {
            throw new DatabaseConnectionException(cn, ex);
          }

          using (SqlCommand cm = cn.CreateCommand())
          {
            string storedProcedureGetList = "SELECT count(*) FROM dbo.SivWin_TabelaDadoEspecificoSerpro_View WITH (NOLOCK)";

            if (_filter != string.Empty)
            {
              storedProcedureGetList = storedProcedureGetList + " WHERE " + this._filter;
            }

            cm.CommandType = CommandType.Text;
            cm.CommandText = storedProcedureGetList;

            // count(*) comes back as an int, so it is cast directly. With no filter, the count
            // covers the whole view.
            object returnValue = cm.ExecuteScalar();
            if (returnValue != null)
            {
              _count = (int)returnValue;
            }
          }
        }
      }
    }

    #endregion

    #region Ultilitario

    /// <summary>
    /// Scans the loaded items linearly and returns the first match. If no item has the id, it
    /// throws ArgumentException instead of returning null.
    /// </summary>
    public DadoEspecificoSerproViewChildInfo FindBy(Guid id)
    {
      foreach (DadoEspecificoSerproViewChildInfo item in this)
      {
        if (item.Id.Equals(id))
        {
          return item;
        }
      }

      throw new ArgumentException("Elemento não encontrado na lista");
    }

    /// <summary>
    /// Implements IReportTotalRowCount using the value derived in ExecuteFetch.
    /// </summary>
    public int TotalRowCount
    {
      get { return _totalRowCount; }
    }

    #endregion

    #region Mensagem

    #region Mensagem:Loader

    /// <summary>
    /// Every Try* method here starts businessObject as null and leaves it null on failure, with
    /// CatchGetBlock filling the returned message.
    /// </summary>
    public static OtimizaCoreSF.Mensagem TryGet(string filter, out DadoEspecificoSerproViewListInfo businessObject)
    {
      OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();

      businessObject = null;
      try
      {
        businessObject = Get(filter);
      }
      catch (System.Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }

      return mensagem;
    }

    /// <summary>
    /// Filters on the numeric EscopoCodigo and sorts by Codigo ascending, with no paging.
    /// </summary>
    public static OtimizaCoreSF.Mensagem TryGetByEscopoCodigo(long escopoCodigo, out DadoEspecificoSerproViewListInfo businessObject)
    {
      OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();

      businessObject = null;
      try
      {
        businessObject = Get(string.Format(" EscopoCodigo = {0} ", escopoCodigo), "Codigo ASC");
      }
      catch (System.Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }

      return mensagem;
    }

    public static OtimizaCoreSF.Mensagem TryGetByEscopoId(Guid escopoId, out DadoEspecificoSerproViewListInfo businessObject)
    {
      OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();

      businessObject = null;
      try
      {
        // The Guid is quoted into the filter text, and results are sorted by Codigo ascending.
        businessObject = Get(string.Format(" EscopoId = '{0}' ", escopoId), "Codigo ASC");
      }
      catch (System.Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }

      return mensagem;
    }

    public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, out DadoEspecificoSerproViewListInfo businessObject)
    {
      OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();

      businessObject = null;
      try
      {
        businessObject = Get(filter, sortOrder);
      }
      catch (System.Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }

      return mensagem;
    }

    public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out DadoEspecificoSerproViewListInfo businessObject)
    {
      OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();

      businessObject = null;
      try
      {
        businessObject = Get(filter, sortOrder, rowStart, rowEnd);
      }
      catch (System.Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }

      return mensagem;
    }

    public static OtimizaCoreSF.Mensagem TryGetById(Guid id, out DadoEspecificoSerproViewListInfo businessObject)
    {
      OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();

      businessObject = null;
      try
      {
        businessObject = GetById(id);
      }
      catch (System.Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }

      return mensagem;
    }

    public static OtimizaCoreSF.Mensagem TryGetByCodigo(long codigo, out DadoEspecificoSerproViewListInfo businessObject)
    {
      OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();

      businessObject = null;
      try
      {
        businessObject = GetByCodigo(codigo);
      }
      catch (System.Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }

      return mensagem;
    }

    public static OtimizaCoreSF.Mensagem TryGetByEscopoDadoEspecificoCodigo(long escopoCodigo, long dadoEspecificoCodigo, out DadoEspecificoSerproViewListInfo businessObject)
    {
      OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();

      businessObject = null;
      try
      {
        businessObject = GetByEscopoDadoEspecificoCodigo(escopoCodigo, dadoEspecificoCodigo);
      }
      catch (System.Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }

      return mensagem;
    }

    /// <summary>
    /// On failure, count stays 0 and the message describes the error.
    /// </summary>
    public static OtimizaCoreSF.Mensagem TryGetCount(string filter, out int count)
    {
      OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();

      count = 0;
      try
      {
        count = GetCount(filter);
      }
      catch (System.Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }

      return mensagem;
    }

    #endregion

    #endregion
  }
}
