/*
 * Loads read-only rows from the SISLIT_ControleCIV_View database view into a list of
 * ControleCIVViewChildInfo items. Every list query goes through DataPortal.Fetch with a
 * FilterCriteria, which reaches DataPortal_Fetch and then ExecuteFetch. ExecuteFetch builds the
 * SQL from a raw filter text, a sort text and an optional row window. Two nested commands run a
 * single scalar query each, one for the first Id and one for the row count. The count command also
 * feeds TotalRowCount for paged fetches. The Try* wrappers turn exceptions into a Mensagem object,
 * so callers check a message instead of catching.
 */
using System;
using OtimizaCsla;
using Csla;
using Csla.Data;
using CoreLibrary;
using Otimiza;

namespace SIV.Library.SisLit.Controles.ControlesCIV
{
  [Serializable]
  public class ControleCIVViewListInfo : ReadOnlyListBase<ControleCIVViewListInfo, ControleCIVViewChildInfo>, Csla.Core.IReportTotalRowCount
  {
    #region Factory Methods

    private ControleCIVViewListInfo() { /* require use of factory methods */ }
    
    public static ControleCIVViewListInfo Get(string filter)
    {
      return Get(filter, String.Empty);
    }
    
    public static ControleCIVViewListInfo Get(string filter, string sortOrder)
    {
      // Row bounds of 0 and 0 mean no paging, so the whole filtered view is fetched.
      return Get(filter, sortOrder, 0, 0);
    }

    public static ControleCIVViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
    {
      // The criteria always asks for the total row count, so full pages trigger a second count
      // query in ExecuteFetch.
      return DataPortal.Fetch<ControleCIVViewListInfo>(new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));
    }
    
    public static ControleCIVViewListInfo GetById(Guid id)
    {
      return Get(OtimizaCsla.FilterParser.Format("Id = '{0}'", id.ToString()));
    }
    
    public static Guid GetId(string filter)
    {
      // Returns Guid.Empty when the filter matches no row; when several rows match, only the first
      // one the query returns is used.
      GetIdCommand cmd = DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter));
      return cmd.Id;
    }

    public static int GetCount(string filter)
    {
      GetCountCommand cmd = DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));
      return cmd.Count;
    }

    public Csla.SortedBindingList<ControleCIVViewChildInfo> GetSortedList()
    {
      // The sorted list is a view over this list itself, so sorting it does not reorder the items
      // of this list.
      return new Csla.SortedBindingList<ControleCIVViewChildInfo>(this);
    }

    #endregion

    #region Criteria

    /// <summary>
    /// The criteria travels through the data portal, which is why it is marked Serializable.
    /// </summary>
    [Serializable]
    private class FilterCriteria
    {
      public string Filter = String.Empty;
      public string SortOrder = String.Empty;
      public int RowStart;
      public int RowEnd;
      /// <summary>
      /// Only ExecuteFetch reads this flag, and only for a paged fetch whose page comes back full.
      /// </summary>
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
    #endregion

    #region Data Access

    private void DataPortal_Fetch(FilterCriteria criteria)
    {
      // Events are suspended and the read-only lock is lifted while rows are added, then restored
      // once loading ends.
      this.RaiseListChangedEvents = false;
      IsReadOnly = false;

      using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection))
      {
        try
        {
          cn.Open();
        }
        catch (Exception e)
        {
          // A failure to open the connection is rethrown wrapped together with the underlying
          // SqlConnection.
          throw new DatabaseConnectionException(cn.SqlConnection, e);
        }

        ExecuteFetch(cn, criteria);
      }
      IsReadOnly = true;
      this.RaiseListChangedEvents = true;
    }

    private void ExecuteFetch(OtmSqlConnection cn, FilterCriteria criteria)
    {
      string criteriaFilter = String.Empty;
      // Filter and sort texts are pasted into the SQL as given, after the WHERE and ORDER BY
      // keywords.
      if (criteria.Filter != String.Empty)
      {
        criteriaFilter = " WHERE " + criteria.Filter;
      }

      string criteriaSortOrder = String.Empty;
      if (criteria.SortOrder != String.Empty)
      {
        criteriaSortOrder = " ORDER BY " + criteria.SortOrder;
      }
      
      string queryComando = String.Empty;
      
      // With RowStart 1 a plain TOP RowEnd query is enough. Any other start, including 0, numbers
      // the rows with ROW_NUMBER and keeps rows RowStart through RowEnd, for example rows 11 to
      // 20. ROW_NUMBER needs an ORDER BY, so ORDER BY (SELECT NULL) stands in when no sort is
      // given.
      if (criteria.RowEnd > 0)
      {
        if (criteria.RowStart == 1) queryComando = string.Format(@"SELECT TOP {0} * FROM dbo.SISLIT_ControleCIV_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, criteriaFilter, criteriaSortOrder);
        else queryComando = string.Format(@"SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SISLIT_ControleCIV_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", criteriaSortOrder != String.Empty ? criteriaSortOrder : " ORDER BY (SELECT NULL)", criteriaFilter, criteria.RowStart, criteria.RowEnd);
      }
      else queryComando = string.Format(@"SELECT * FROM dbo.SISLIT_ControleCIV_View WITH (NOLOCK) {0}{1}", criteriaFilter, criteriaSortOrder);

      using (OtmSqlCommand cmd = cn.CreateCommand())
      {
        cmd.CommandType = System.Data.CommandType.Text;
        cmd.CommandText = queryComando;
        
        using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
        {
          while (dr.Read())
          {
            Add(ControleCIVViewChildInfo.Get(dr));
          }
        }
      }

      // By default the total equals the rows loaded. This is what stays for unpaged fetches and
      // for single-row windows such as 1 to 1.
      this._totalRowCount = this.Count;

      if (criteria.RowStart > 0 && criteria.RowEnd > 0 && criteria.RowStart != criteria.RowEnd)
      {
        // A full page, for example 10 rows for window 11–20, means more rows may exist, so the
        // real total is counted with the same filter.
        if ((criteria.RowEnd - criteria.RowStart) + 1 == this.Count)
        {
          if (criteria.RetrieveTotalRowCount)
          {
            this._totalRowCount = GetCount(criteria.Filter);
          }
        }
        else
        {
          // A short page means the end was reached, so the total is known without querying. For
          // example, window 11–20 returning 7 rows gives 7 + 11 - 1 = 17.
          this._totalRowCount = this.Count + criteria.RowStart - 1;
        }
      }
    }

    [Serializable]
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
        _filter = filter;
      }

      protected override void DataPortal_Execute()
      {
        using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection))
        {
          try
          {
            cn.Open();
          }
          catch (Exception e)
          {
            throw new DatabaseConnectionException(cn.SqlConnection, e);
          }

          using (OtmSqlCommand cmdGetCount = cn.CreateCommand())
          {
            string queryGetCount = "SELECT Id FROM dbo.SISLIT_ControleCIV_View WITH (NOLOCK)";
            if (_filter != String.Empty)
            {
              queryGetCount = queryGetCount + " WHERE " + _filter;
            }
            cmdGetCount.CommandType = System.Data.CommandType.Text;
            cmdGetCount.CommandText = queryGetCount;
            object result = cmdGetCount.ExecuteScalar();
            // ExecuteScalar yields null when no row matches, leaving _id as Guid.Empty.
            if (result != null)
            {
              _id = (Guid)result;
            }
          }
        }
      }
    }

    [Serializable]
    private class GetCountCommand : CommandBase
    {
      public int Count
      {
        get { return _count; }
      }
      private int _count;
  
      private string _filter = String.Empty;
  
      public GetCountCommand(string filter)
      {
        _filter = filter;
      }

      protected override void DataPortal_Execute()
      {
        using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection))
        {
          try
          {
            cn.Open();
          }
          catch (Exception e)
          {
            throw new DatabaseConnectionException(cn.SqlConnection, e);
          }

          using (OtmSqlCommand cmdGetCount = cn.CreateCommand())
          {
            // count(*) comes back as a SQL int, which is why the result can be cast directly to
            // int.
            string queryGetCount = "SELECT count(*) FROM dbo.SISLIT_ControleCIV_View WITH (NOLOCK)";
            if (_filter != String.Empty)
            {
              queryGetCount = queryGetCount + " WHERE " + _filter;
            }
            cmdGetCount.CommandType = System.Data.CommandType.Text;
            cmdGetCount.CommandText = queryGetCount;
            object result = cmdGetCount.ExecuteScalar();
            if (result != null)
            {
              _count = (int)result;
            }
          }
        }
      }
    }


    #endregion

    /// <summary>
    /// Linear search over the loaded items only. No database query is made, and an
    /// ArgumentException is thrown when no item has the id.
    /// </summary>
    public ControleCIVViewChildInfo FindBy(Guid id)
    {
      foreach (ControleCIVViewChildInfo l in this)
      if (l.Id.Equals(id))
      {
        return l;
      }
      throw new ArgumentException("Elemento não encontrado na lista");
    }

    #region Counting Rows

    private int _totalRowCount;

    /// <summary>
    /// Reports the number of rows for the whole filter, not just the loaded page, as worked out at
    /// the end of ExecuteFetch.
    /// </summary>
    public int TotalRowCount
    {
      get { return _totalRowCount; }
    }

    #endregion
    
    #region Metodos TryMetodos
  
             
    public static OtimizaCoreSF.Mensagem TryGet(string filter, out ControleCIVViewListInfo businessObject)
    {
      OtimizaCoreSF.Mensagem msg = new OtimizaCoreSF.Mensagem();
      // The out value is set to null first, so on failure the caller gets null plus the message
      // filled by CatchGetBlock.
      businessObject = null;
      try
      {
        businessObject = ControleCIVViewListInfo.Get(filter);
      }
      catch (Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
      }
      return msg;
    }

    public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, out ControleCIVViewListInfo businessObject)
    {
      OtimizaCoreSF.Mensagem msg = new OtimizaCoreSF.Mensagem();
      businessObject = null;
      try
      {
        businessObject = ControleCIVViewListInfo.Get(filter, sortOrder);
      }
      catch (Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
      }
      return msg;
    }

    public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out ControleCIVViewListInfo businessObject)
    {
      OtimizaCoreSF.Mensagem msg = new OtimizaCoreSF.Mensagem();
      businessObject = null;
      try
      {
        businessObject = ControleCIVViewListInfo.Get(filter, sortOrder, rowStart, rowEnd);
      }
      catch (Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
      }
      return msg;
    }
  
    public static OtimizaCoreSF.Mensagem TryGetById(Guid id, out ControleCIVViewListInfo businessObject)
    {
      OtimizaCoreSF.Mensagem msg = new OtimizaCoreSF.Mensagem();
      businessObject = null;
      try
      {
        businessObject = ControleCIVViewListInfo.GetById(id);
      }
      catch (Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
      }
      return msg;
    }
    
    public static OtimizaCoreSF.Mensagem TryGetCount(string filter, out int count)
    {
      OtimizaCoreSF.Mensagem msg = new OtimizaCoreSF.Mensagem();
      // On failure count stays 0, so callers must check the message to tell an error apart from an
      // empty result.
      count = 0;
      try
      {
        count = ControleCIVViewListInfo.GetCount(filter);
      }
      catch (Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
      }
      return msg;
    }
    

    #endregion

    #region Metodos TryMetodosEspecificos

    public static OtimizaCoreSF.Mensagem TryGetByNumero(long numero, out ControleCIVViewListInfo businessObject)
    {
      OtimizaCoreSF.Mensagem msg = new OtimizaCoreSF.Mensagem();
      businessObject = null;
      try
      {
        // The number is inserted without quotes, as a numeric comparison on the Numero column.
        businessObject = ControleCIVViewListInfo.Get(string.Format("Numero = {0}", numero));
      }
      catch (Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
      }
      return msg;
    }

    public static OtimizaCoreSF.Mensagem TryGetProximoCivDisponivel(out ControleCIVViewListInfo businessObject)
    {
      OtimizaCoreSF.Mensagem msg = new OtimizaCoreSF.Mensagem();
      businessObject = null;
      try
      {
        // Filters by the status code for Disponivel and the operational unit's company id. Sorting
        // by Numero ascending with window 1 to 1 takes the TOP 1 branch, so the list holds at most
        // the lowest-numbered matching record.
        businessObject = ControleCIVViewListInfo.Get(string.Format("Status = '{0}' AND EmpresaId = '{1}'", StatusCertificadoListValue.GetCodigo(StatusCertificado.Disponivel), SIV.Library.Parametros.ParametrosOperacionais.Instance.IdUnidadeOrganizacional), "Numero ASC", 1, 1);
      }
      catch (Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
      }
      return msg;
    }

    #endregion
  }
}
