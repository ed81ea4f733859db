/*
 * Read-only CSLA list of project document-attachment rows taken from the
 * dbo.RQA_ProjetoDocumentoAnexo_View SQL view, filtered and sorted by caller-supplied text. Every
 * Get overload ends in DataPortal_Fetch, which builds one SELECT string, pages it with TOP or
 * ROW_NUMBER when an end row is given, and turns each reader row into a child item through its
 * private constructor. Two CommandBase classes run scalar queries on the same view to get a row
 * count and a single Id. FindBy, Contains and ObterListaTipo search only the items already loaded,
 * and the Try methods return a Mensagem instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIV.Library.RQA.ProjetosDocumentosAnexos
{
  /// <summary>
  /// One row of the view that cannot be changed; its values are set only by the reader constructor
  /// and exposed through getters.
  /// </summary>
  [Serializable()]
  public class RQAProjetosDocumentosAnexoViewChildInfo : ReadOnlyBase<RQAProjetosDocumentosAnexoViewChildInfo>
  {
    #region Business Properties
    [System.ComponentModel.DataObjectField(true, false)]
    public System.Guid Id
    {
      get { return _id; }
    }
    private System.Guid _id = System.Guid.Empty;

    public string RQA_ProjetoNomeIdentificacaoRapida
    {
      get { return _rqa_ProjetoNomeIdentificacaoRapida; }
    }
    private string _rqa_ProjetoNomeIdentificacaoRapida = string.Empty;

    public string Titulo
    {
      get { return _titulo; }
    }
    private string _titulo = string.Empty;

    bool _obrigatorio;
    public bool Obrigatorio
    {
      get { return _obrigatorio; }
    }

    string _tipo = string.Empty;
    public string Tipo
    {
      get { return _tipo; }
    }

    bool _ativo;
    public bool Ativo
    {
      get { return _ativo; }
    }

    #endregion

    #region Revisar - Code from ReadOnlyBase that needs to be revised (when regenerating object, RE-DO this code)
    /// <summary>
    /// Supplies the row Id as the identity CSLA uses when comparing these objects.
    /// </summary>
    protected override object GetIdValue()
    {
      return _id;
    }
    #endregion

    #region Factory Methods

    /// <summary>
    /// The list calls this once per row while the reader is on that row; the reader is not advanced
    /// here.
    /// </summary>
    internal static RQAProjetosDocumentosAnexoViewChildInfo Get(SafeDataReader dr)
    {
      return new RQAProjetosDocumentosAnexoViewChildInfo(dr);
    }

    private RQAProjetosDocumentosAnexoViewChildInfo(SafeDataReader dr)
    {
      Fetch(dr);
    }
    #endregion

    #region Data Access

    private void Fetch(SafeDataReader dr)
    {
      // Value properties
      FetchObject(dr);

      // get child objects
      FetchChildren(dr);
    }

    /// <summary>
    /// Any failure while reading a column is wrapped in DataReaderException, so a single bad row
    /// stops the whole list fetch.
    /// </summary>
    private void FetchObject(SafeDataReader dr)
    {
      try
      {
        _id = dr.GetGuid("Id");
        _rqa_ProjetoNomeIdentificacaoRapida = dr.GetString("RQA_ProjetoNomeIdentificacaoRapida");
        _titulo = dr.GetString("Titulo");
        _obrigatorio = dr.GetBoolean("Obrigatorio");
        _tipo = dr.GetString("Tipo");
        _ativo = dr.GetBoolean("Ativo");
      }

      catch (Exception e)
      {
        throw new DataReaderException(e);
      }
    }

    private void FetchChildren(SafeDataReader dr)
    {
    }

    #endregion
  }

  [Serializable]
  public class RQAProjetosDocumentosAnexoViewListInfo : ReadOnlyListBase<RQAProjetosDocumentosAnexoViewListInfo, RQAProjetosDocumentosAnexoViewChildInfo>, Csla.Core.IReportTotalRowCount
  {
    #region Business Methods

    /// <summary>
    /// Holds the full filtered total for paged fetches and the loaded count otherwise.
    /// </summary>
    private int _totalRowCount = 0;
    public int TotalRowCount
    {
      get { return _totalRowCount; }
    }

    /// <summary>
    /// Linear search returning the first match; a missing id throws ArgumentException rather than
    /// returning null.
    /// </summary>
    public RQAProjetosDocumentosAnexoViewChildInfo FindBy(System.Guid id)
    {
      foreach (RQAProjetosDocumentosAnexoViewChildInfo item in this)
      {
        if (item.Id.Equals(id))
          return item;
      }
      throw new ArgumentException("Elemento não encontrado na lista");
    }

    /// <summary>
    /// Compares Tipo without regard to case by upper-casing both sides and returns the first match.
    /// A null tipo throws NullReferenceException once the list has any item, and an empty list
    /// throws ArgumentException.
    /// </summary>
    public RQAProjetosDocumentosAnexoViewChildInfo FindBy(string tipo)
    {
      foreach (RQAProjetosDocumentosAnexoViewChildInfo item in this)
      {
        if (item.Tipo.ToUpper().Equals(tipo.ToUpper()))
          return item;
      }
      throw new ArgumentException("Elemento não encontrado na lista");
    }

    /// <summary>
    /// Uses the same comparison as FindBy(string) but reports a miss as false.
    /// </summary>
    public bool Contains(string tipo)
    {
      foreach (RQAProjetosDocumentosAnexoViewChildInfo item in this)
      {
        if (item.Tipo.ToUpper().Equals(tipo.ToUpper()))
          return true;
      }
      return false;
    }

    /// <summary>
    /// Copies Tipo in list order, keeping duplicates.
    /// </summary>
    public List<string> ObterListaTipo()
    {
      List<string> tipos = new List<string>();
      foreach (RQAProjetosDocumentosAnexoViewChildInfo item in this)
        tipos.Add(item.Tipo);
      return tipos;
    }

    #endregion

    #region Factory Methods

    private RQAProjetosDocumentosAnexoViewListInfo()
    { /* require use of factory method */ }

    /// <summary>
    /// An empty sort order adds no ORDER BY, and rowEnd 0 turns paging off.
    /// </summary>
    public static RQAProjetosDocumentosAnexoViewListInfo Get(string filter)
    {
      return Get(filter, string.Empty);
    }

    public static RQAProjetosDocumentosAnexoViewListInfo Get(string filter, string sortOrder)
    {
      return Get(filter, sortOrder, 0, 0);
    }

    /// <summary>
    /// The sort order is passed through FilterParser.Parse before it reaches the SQL, and the total
    /// row count is always requested.
    /// </summary>
    public static RQAProjetosDocumentosAnexoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
    {
      return DataPortal.Fetch<RQAProjetosDocumentosAnexoViewListInfo>(new FilterCriteria(filter, OtimizaCsla.FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
    }

    /// <summary>
    /// Formats a filter on the single Id and returns the result as a list, not as one item.
    /// </summary>
    public static RQAProjetosDocumentosAnexoViewListInfo GetById(System.Guid id)
    {
      return Get(OtimizaCsla.FilterParser.Format("Id = '{0}'", id.ToString()));
    }

    /// <summary>
    /// Runs GetIdCommand through the data portal and returns its Id, which is Guid.Empty when
    /// nothing matches.
    /// </summary>
    public static System.Guid GetId(string filter)
    {
      var command = new GetIdCommand(filter);
      command = DataPortal.Execute<GetIdCommand>(command);
      return command.Id;
    }

    public static int GetCount(string filter)
    {
      var command = new GetCountCommand(filter);
      command = DataPortal.Execute<GetCountCommand>(command);
      return command.Count;
    }

    /// <summary>
    /// Returns a SortedBindingList over this list for sorting by property.
    /// </summary>
    public Csla.SortedBindingList<RQAProjetosDocumentosAnexoViewChildInfo> GetSortedList()
    {
      return new Csla.SortedBindingList<RQAProjetosDocumentosAnexoViewChildInfo>(this);
    }
    #endregion

    #region Data Access

    /// <summary>
    /// Serializable so the paging and sort settings reach DataPortal_Fetch on a remote server.
    /// </summary>
    [Serializable]
    private class FilterCriteria
    {
      public string Filter = string.Empty;
      public string SortOrder = string.Empty;
      public int RowStart;
      public int RowEnd;
      public bool RetrieveTotalRowCount;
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
      // ReadOnlyListBase rejects Add while IsReadOnly is true, so the flag is lowered for loading
      // and raised afterwards; events stay off so bindings see no change per row.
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
          throw new Csla.DatabaseConnectionException(cn, ex);
        }
        ExecuteFetch(cn, criteria);
      }
      IsReadOnly = true;
      RaiseListChangedEvents = true;
    }

    private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
    {
      string where = string.Empty;
      if (criteria.Filter != string.Empty)
        where = " WHERE " + criteria.Filter;

      string orderBy = string.Empty;
      if (criteria.SortOrder != string.Empty)
        orderBy = " ORDER BY " + criteria.SortOrder;

      string dml = string.Empty;
      // A RowEnd above 0 makes the query paged. RowStart 1 uses plain TOP, so 1 to 20 gives SELECT
      // TOP 20. Any other start numbers the rows with ROW_NUMBER over the sort, or over no fixed
      // order if none was given, and keeps Row within the bounds: 21 to 40 yields rows 21 to 40.
      // RowStart 0 also takes this branch.
      if (criteria.RowEnd > 0)
      {
        if (criteria.RowStart == 1)
          dml = string.Format("SELECT TOP {0} * FROM dbo.RQA_ProjetoDocumentoAnexo_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, where, orderBy);
        else
          dml = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.RQA_ProjetoDocumentoAnexo_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", orderBy != string.Empty ? orderBy : " ORDER BY (SELECT NULL)", where, criteria.RowStart, criteria.RowEnd);
      }
      else
        dml = string.Format("SELECT * FROM dbo.RQA_ProjetoDocumentoAnexo_View WITH (NOLOCK) {0}{1}", where, orderBy);

      using (SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.Text;
        cm.CommandText = dml;
        using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
        {
          while (dr.Read())
            this.Add(RQAProjetosDocumentosAnexoViewChildInfo.Get(dr));
        }
      }

      // Count only reflects the page in a paged fetch, so GetCount runs a second query for the
      // full filtered total. Unpaged fetches use the loaded count.
      if (criteria.RowEnd > 0)
      {
        if (criteria.RetrieveTotalRowCount)
          _totalRowCount = GetCount(criteria.Filter);
      }
      else
        _totalRowCount = this.Count;
    }

    /// <summary>
    /// Returns count(*) of the view under the same filter text used by the list; the count stays 0
    /// if the scalar is null.
    /// </summary>
    [Serializable]
    private class GetCountCommand : CommandBase
    {
      private int _count;
      public int Count
      {
        get { return _count; }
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
          try
          {
            cn.Open();
          }
          catch (Exception ex)
          {
            throw new Csla.DatabaseConnectionException(cn, ex);
          }
          using (SqlCommand cm = cn.CreateCommand())
          {
            string dml = "SELECT count(*) FROM dbo.RQA_ProjetoDocumentoAnexo_View WITH (NOLOCK)";
            if (_filter != string.Empty)
              dml = dml + " WHERE " + _filter;

            cm.CommandType = CommandType.Text;
            cm.CommandText = dml;
            object output = cm.ExecuteScalar();
            if (output != null)
              _count = (int)output;
          }
        }
      }
    }

    /// <summary>
    /// ExecuteScalar takes the first column of the first row, so when several rows match, one Id is
    /// returned; with no rows the output is null and Id stays Guid.Empty.
    /// </summary>
    [Serializable]
    private class GetIdCommand : CommandBase
    {
      private string _filter;
      private System.Guid _id = System.Guid.Empty;
      public System.Guid Id
      {
        get { return _id; }
      }

      public GetIdCommand(string filter)
      {
        _filter = filter;
      }

      protected override void DataPortal_Execute()
      {
        // open connection
        using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
        {
          try
          {
            cn.Open();
          }
          catch (Exception ex)
          {
            throw new Csla.DatabaseConnectionException(cn, ex);
          }
          using (SqlCommand cm = cn.CreateCommand())
          {
            string dml = "SELECT Id FROM dbo.RQA_ProjetoDocumentoAnexo_View WITH (NOLOCK)";

            if (_filter != string.Empty)
              dml = dml + " WHERE " + _filter;

            cm.CommandType = CommandType.Text;
            cm.CommandText = dml;
            object output = cm.ExecuteScalar();
            if (output != null)
              _id = (System.Guid)output;
          }
        }

      }
    }
    #endregion

    #region TryMethods
    /// <summary>
    /// Each TryGet returns an empty Mensagem on success. On failure the handler fills the message
    /// and the out list stays null; an empty result still counts as success.
    /// </summary>
    public static OtimizaCoreSF.Mensagem TryGet(string filter, out RQAProjetosDocumentosAnexoViewListInfo businessObject)
    {
      OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
      businessObject = null;
      try
      {
        businessObject = Get(filter);
      }
      catch (Exception e)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(e, ref mensagem);
      }
      return mensagem;
    }

    public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, out RQAProjetosDocumentosAnexoViewListInfo businessObject)
    {
      OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
      businessObject = null;
      try
      {
        businessObject = Get(filter, sortOrder);
      }
      catch (Exception e)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(e, ref mensagem);
      }
      return mensagem;
    }

    public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out RQAProjetosDocumentosAnexoViewListInfo businessObject)
    {
      OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
      businessObject = null;
      try
      {
        businessObject = Get(filter, sortOrder, rowStart, rowEnd);
      }
      catch (Exception e)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(e, ref mensagem);
      }
      return mensagem;
    }

    public static OtimizaCoreSF.Mensagem TryGetById(System.Guid id, out RQAProjetosDocumentosAnexoViewListInfo businessObject)
    {
      OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
      businessObject = null;
      try
      {
        businessObject = GetById(id);
      }
      catch (Exception e)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(e, ref mensagem);
      }
      return mensagem;
    }

    /// <summary>
    /// When the count query fails, count stays 0 and the message carries the error.
    /// </summary>
    public static OtimizaCoreSF.Mensagem TryGetCount(string filter, out int count)
    {
      OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
      count = 0;
      try
      {
        count = GetCount(filter);
      }
      catch (Exception e)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(e, ref mensagem);
      }
      return mensagem;
    }
    #endregion
  }
}
