/*
 * Reads rows of the project-images view into read-only info objects and gathers them in a
 * read-only list, with optional filtering, sorting and row-range paging built as SQL text. The
 * list's DataPortal_Fetch opens one connection, composes a SELECT from the filter and sort
 * strings, and adds one child per row. Paged reads then run a separate count command for the
 * total. Two command objects return only the row count or the first Id for a filter. Helpers
 * search the loaded list by Id or by Tipo regardless of case, and return the Tipo values as
 * strings or as DataTable columns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Csla;
using Csla.Data;
using OtimizaCoreSF;

namespace SIV.Library.RQA.ProjetosImagens
{   
  /// <summary>
  /// One immutable row of the view. Its values are set only by the private reader constructor, so
  /// an instance exists only when a list reads it.
  /// </summary>
  [Serializable()]
  public class RQAProjetosImagensViewChildInfo : ReadOnlyBase<RQAProjetosImagensViewChildInfo>
  {
    #region Busines Properties and Methods
   

    
    private int _localizacaoMPI;
    private bool _ativa;
    private bool _obrigatoria;
    [System.ComponentModel.DataObjectField(true, false)]
		public Guid Id 
		{
			get { return _id; }
		}
   
    public string RQA_ProjetoNomeIdentificacaoRapida 
		{
			get { return _rqa_ProjetoNomeIdentificacaoRapida; }
		}
   
    public int LocalizacaoMPI 
		{
			get { return _localizacaoMPI; }
		}
   
    public string Titulo 
		{
			get { return _titulo; }
		}
   
    public string Tipo 
		{
			get { return _tipo; }
		}
   
    public bool Ativa 
		{
			get { return _ativa; }
		}
   
    public bool Obrigatoria 
		{
			get { return _obrigatoria; }
		}


    #region Business Methods

    /// <summary>
    /// Stays empty until Fetch runs. GetIdValue returns it for CSLA identity and equality.
    /// </summary>
    private Guid _id = Guid.Empty;
    private string _rqa_ProjetoNomeIdentificacaoRapida = string.Empty;
    private string _titulo = string.Empty;
    private string _tipo = string.Empty;

    protected override object GetIdValue()
    {
      return _id;
    }

    #endregion

    #region Factory Methods

    internal static RQAProjetosImagensViewChildInfo Get(SafeDataReader dr)
    {
      return new RQAProjetosImagensViewChildInfo(dr);
    }

    private RQAProjetosImagensViewChildInfo(SafeDataReader dr)
    {
      // Reading happens during construction, so the object is complete when Get returns it.
      Fetch(dr);
    }

    private void Fetch(SafeDataReader dr)
    {
      FetchObject(dr);
      FetchChildren(dr);
    }

    private void FetchObject(SafeDataReader dr)
    {
      try
      {
        // Each column must be present with a compatible type. SafeDataReader turns database nulls
        // into default values, and other read errors are wrapped in DataReaderException.
        _id = dr.GetGuid("Id");
        _rqa_ProjetoNomeIdentificacaoRapida = dr.GetString("RQA_ProjetoNomeIdentificacaoRapida");
        _localizacaoMPI = dr.GetInt32("LocalizacaoMPI");
        _titulo = dr.GetString("Titulo");
        _tipo = dr.GetString("Tipo");
        _ativa = dr.GetBoolean("Ativa");
        _obrigatoria = dr.GetBoolean("Obrigatoria");
      }
      catch (Exception ex)
      {
        throw new DataReaderException(ex);
      }
    }

    private void FetchChildren(SafeDataReader dr)
    {
    }

    #endregion
    #endregion
  }
}

namespace SIV.Library.RQA.ProjetosImagens
{
  /// <summary>
  /// Implements IReportTotalRowCount so paging-aware binding can read TotalRowCount. It holds the
  /// full filtered count for paged reads and the loaded count otherwise.
  /// </summary>
  [Serializable()] 
  public class RQAProjetosImagensViewListInfo : ReadOnlyListBase<RQAProjetosImagensViewListInfo, RQAProjetosImagensViewChildInfo>, Csla.Core.IReportTotalRowCount
  {

    #region Business Methods

    private int _totalRowCount;
    public int TotalRowCount
    {
      get { return _totalRowCount; }
    }

    #endregion

    #region Factory Methods

  	private RQAProjetosImagensViewListInfo() 
	{ /* require use of factory methods */ }
	
    public static RQAProjetosImagensViewListInfo Get(string filter)
    {
      // These overloads funnel into the four-argument form with an empty sort and rows 0 to 0,
      // which means no paging.
      return Get(filter, string.Empty);
    }

    public static RQAProjetosImagensViewListInfo Get(string filter, string sortOrder)
    {
      return Get(filter, sortOrder, 0, 0);
    }

    public static RQAProjetosImagensViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
    {
      // The sort string passes through FilterParser.Parse before it reaches the query, and a total
      // row count is always requested.
      return DataPortal.Fetch<RQAProjetosImagensViewListInfo>(new FilterCriteria(filter, OtimizaCsla.FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
    }

    public static RQAProjetosImagensViewListInfo GetById(Guid id)
    {
      // Builds an Id filter, so the result is a list with zero or one item rather than a single
      // object.
      return Get(OtimizaCsla.FilterParser.Format("Id = '{0}'", new object[1] { id.ToString() }));
    }

    public static Guid GetId(string filter)
    {
      // Returns the Id of the first row the filter matches, or Guid.Empty when none match.
      GetIdCommand result = DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter));
      return result.Id;
    }

    public static int GetCount(string filter)
    {
      GetCountCommand result = DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));
      return result.Count;
    }
    
    public Csla.SortedBindingList<RQAProjetosImagensViewChildInfo> GetSortedList()
    {
      // Gives a sortable view over this list for binding; the list itself stays read-only.
      return new Csla.SortedBindingList<RQAProjetosImagensViewChildInfo>(this);
    }
		
    #endregion
		
    #region Factory Helper Methods

    [Serializable()]
    private class FilterCriteria
    {
      public int RowStart;
      public int RowEnd;
      public bool RetrieveTotalRowCount;
      public string Filter = string.Empty;
      public string SortOrder = string.Empty;

      public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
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
      // List-change events are muted and the read-only flag is lifted while rows are added, then
      // both are restored.
      this.RaiseListChangedEvents = false;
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
      string filter = string.Empty;
      // Filter and sort arrive as SQL fragments and are appended after WHERE and ORDER BY. An
      // empty string leaves the clause out.
      if (criteria.Filter != string.Empty) 
			{
        filter = " WHERE " + criteria.Filter;
      }

      string sortOrder = string.Empty;
      if (criteria.SortOrder != string.Empty) 
			{
        sortOrder = " ORDER BY " + criteria.SortOrder;
      }

      string cmdText = string.Empty;
      // A RowEnd of 0 or less means no paging. A RowStart of 1 uses a plain TOP. Any other start
      // numbers the rows with ROW_NUMBER over the sort, or over Id when no sort was given, and
      // keeps rows between the bounds; rows 11 to 20 give Row >= 11 AND Row <= 20.
      if (criteria.RowEnd > 0)
      {
        if (criteria.RowStart == 1)
        {
    			cmdText = string.Format("SELECT TOP {0} * FROM dbo.RQA_ProjetosImagens_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, filter, sortOrder);
        }
        else
        {
          cmdText = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.RQA_ProjetosImagens_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3} ORDER BY Row",
            sortOrder != string.Empty ? sortOrder : " ORDER BY Id", 
            filter,
            criteria.RowStart,
            criteria.RowEnd);
        }
      }
      else
      {
        cmdText = string.Format("SELECT * FROM dbo.RQA_ProjetosImagens_View WITH (NOLOCK) {0}{1}", filter, sortOrder);
      }

      using (SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.Text;
        cm.CommandText = cmdText;
        using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
        {
          // One info object per row, in the order the query returns them.
          while (dr.Read())
          {
            Add(RQAProjetosImagensViewChildInfo.Get(dr));
          }
        }
      }
				
      // A paged read asks GetCount for the full filtered total, which goes through the DataPortal
      // on its own connection. An unpaged read already holds every row, so its Count is the total.
      if (criteria.RowEnd > 0)
      {
			  if (criteria.RetrieveTotalRowCount)
				{
          _totalRowCount = GetCount(criteria.Filter);
				}
			}
			else
			{
				_totalRowCount = this.Count;
			}
		}

    /// <summary>
    /// Linear search that returns the first match. A missing id throws ArgumentException instead of
    /// returning null.
    /// </summary>
    public RQAProjetosImagensViewChildInfo FindBy(Guid id)
    {
      foreach (RQAProjetosImagensViewChildInfo item in this)
      {
          if (item.Id.Equals(id))
          {
              return item;
          }
      }
      throw new ArgumentException("Elemento não encontrado na lista");
    }

    /// <summary>
    /// Compares Tipo by upper-casing both sides with the current culture. A null tipo argument
    /// throws NullReferenceException.
    /// </summary>
    public RQAProjetosImagensViewChildInfo FindBy(string tipo)
    {
      foreach (RQAProjetosImagensViewChildInfo item in this)
      {
        if (item.Tipo.ToUpper().Equals(tipo.ToUpper()))
        {
          return item;
        }
      }
      throw new ArgumentException("Elemento não encontrado na lista");
    }

    /// <summary>
    /// Uses the same comparison as FindBy(string), but reports absence as false instead of
    /// throwing.
    /// </summary>
    public bool Contains(string tipo)
    {
      foreach (RQAProjetosImagensViewChildInfo item in this)
      {
        if (item.Tipo.ToUpper().Equals(tipo.ToUpper()))
        {
          return true;
        }
      }
      return false;
    }
		
    #region "Old Methods Try"

    /// <summary>
    /// Each Try wrapper returns an empty Mensagem on success. On failure CatchGetBlock fills the
    /// message and the out value stays null, or 0 for the count.
    /// </summary>
    public static OtimizaCoreSF.Mensagem TryGet(string filter, out RQAProjetosImagensViewListInfo businessObject)
    {
      OtimizaCoreSF.Mensagem msg = new Mensagem();
      businessObject = null;
      try
      {
        businessObject = Get(filter);
      }
      catch (Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
        return msg;
      }
      return msg;
    }

    public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, out RQAProjetosImagensViewListInfo businessObject)
    {
      OtimizaCoreSF.Mensagem msg = new Mensagem();
      businessObject = null;
      try
      {
        businessObject = Get(filter, sortOrder);
      }
      catch (Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
        return msg;
      }
      return msg;
    }

    public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out RQAProjetosImagensViewListInfo businessObject)
    {
      OtimizaCoreSF.Mensagem msg = new Mensagem();
      businessObject = null;
      try
      {
        businessObject = Get(filter, sortOrder, rowStart, rowEnd);
      }
      catch (Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
        return msg;
      }
      return msg;
    }

    public static OtimizaCoreSF.Mensagem TryGetById(Guid id, out RQAProjetosImagensViewListInfo businessObject)
    {
      OtimizaCoreSF.Mensagem msg = new Mensagem();
      businessObject = null;
      try
      {
        businessObject = GetById(id);
      }
      catch (Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
        return msg;
      }
      return msg;
    }

    public static OtimizaCoreSF.Mensagem TryGetCount(string filter, out int count)
    {
      OtimizaCoreSF.Mensagem msg = new Mensagem();
      count = 0;
      try
      {
        count = GetCount(filter);
      }
      catch (Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
        return msg;
      }
      return msg;
    }

    #endregion

		#region Command methods

    /// <summary>
    /// Counts the rows that the same filter fragment would select, ignoring sort and paging. It
    /// runs through the DataPortal like the list fetch.
    /// </summary>
    [Serializable()]
    private class GetCountCommand : Csla.CommandBase
    {
      private string _filter = string.Empty;

      private int _count;
      public int Count
      {
        get { return _count; }
      }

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
          catch (Exception ex)
          {
            throw new DatabaseConnectionException(cn, ex);
          }
					
          using (SqlCommand cm = cn.CreateCommand())
          {
            string cmdText = "SELECT count(*) FROM dbo.RQA_ProjetosImagens_View WITH (NOLOCK)";
            if (this._filter != string.Empty)
            {
              cmdText += " WHERE " + this._filter;
            }

            cm.CommandType = CommandType.Text;
            cm.CommandText = cmdText;
            object count = cm.ExecuteScalar();
						// count(*) comes back as int, so the cast holds. Without a result, Count
						// stays 0.
						if (count != null)
						{
							_count = (int)count;
						}
          }
        }
      }
    }

    [Serializable()]
    private class GetIdCommand : Csla.CommandBase
    {
      private string _filter;

      private Guid _id = Guid.Empty;
      public Guid Id
      {
        get { return _id; }
      }

      public GetIdCommand(string filter)
      {
        _filter = filter;
      }

      protected override void DataPortal_Execute()
      {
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
					
          using (SqlCommand cm = cn.CreateCommand())
          {
            // Without an ORDER BY, the database decides which Id comes first when several rows
            // match.
            string cmdText = "SELECT Id FROM dbo.RQA_ProjetosImagens_View WITH (NOLOCK)";
            if (_filter != string.Empty)
            {
              cmdText += " WHERE " + _filter;
            }

            cm.CommandType = CommandType.Text;
            cm.CommandText = cmdText;
            object id = cm.ExecuteScalar();
						if (id != null)
						{
							_id = (Guid)id;
						}
          }
        }
      }
    }
		#endregion
    #endregion
    /// <summary>
    /// Returns the Tipo values in list order, keeping duplicates.
    /// </summary>
    public List<string> ObterListaTipo()
    {
      var toReturn = new List<string>();
      foreach (var item in this)
      {
        toReturn.Add(item.Tipo);
      }
      return toReturn;
    }

    public void Fill(DataTable dataTable, DataRow dataRow)
    {
      // Adds one byte[] column per item to the given table, named by its Tipo. A Tipo that already
      // exists as a column name makes Add throw DuplicateNameException.
      foreach (RQAProjetosImagensViewChildInfo item in this)
      {
        var coluna = new DataColumn(item.Tipo, typeof(byte[]));
        dataTable.Columns.Add(coluna);
      }
    }
  }
}
