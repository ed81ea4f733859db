/*
 * Reads report-template parameters from SQL Server through CSLA objects.
 * ParametroDocumentoUltimaAlteracao reads one record's last-change timestamp through a stored
 * procedure. ParametroDocumentoUltimaAlteracaoListInfo keeps every id/timestamp pair in a static
 * instance and reloads that instance once when an id is missing. ParametroDocumentoViewListInfo
 * builds text SQL against dbo.ViewParametrosDocumentos from a caller-supplied filter, an optional
 * ordering and an optional row window. Each of its rows becomes a child holding the id, the name
 * and the raw RPT bytes. Count and Id lookups run as separate commands that append the same filter
 * text.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using Csla;
using Csla.Data;
using SIV.Library;
using Otimiza;
using SIVWinMensagens;

namespace SIV.Library.Parametros.DocumentosRPT
{
#region UltimaAlteracao

/// <summary>
/// Callers only use Get; the constructor runs the query at once, and the instance is dropped after
/// its timestamp is read.
/// </summary>
[Serializable()]
public class ParametroDocumentoUltimaAlteracao : CommandBase
{
    #region Business Methods

    /// <summary>
    /// Stays DateTime.MinValue when the query yields no usable value, which is what callers receive
    /// for an unknown id.
    /// </summary>
    private DateTime _ultimaAlteracao = DateTime.MinValue;
    private Guid _id = Guid.Empty;

    public DateTime UltimaAlteracao
	{
		get { return _ultimaAlteracao; }
	}
	
    public Guid Id
	{
	get { return _id; }
	}
	#endregion

	#region Factory Methods

	public static DateTime Get(Guid id)
	{
		return new ParametroDocumentoUltimaAlteracao(id).UltimaAlteracao;	
	}
	#endregion
	
	#region Constructor
	
	private ParametroDocumentoUltimaAlteracao(Guid id)
	{
		
		this._id = id;
		
		// Called directly instead of through DataPortal.Execute, so the query always runs in the
		// caller's process.
		DataPortal_Execute();
	}
	
	#endregion
	
	#region DataPortal Methods
	
    private void DataPortal_Execute()
	{
		using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
		{
			try
			{
				cn.Open();
			}
			catch (Exception ex)
			{
				// Only failures to open the connection are rewrapped as
				// DatabaseConnectionException; errors from the command itself are absorbed below.
				throw new Csla.DatabaseConnectionException(cn, ex);
			}			
			
			using(SqlCommand cm = cn.CreateCommand())
			{
				
				cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "GetParametroDocumentoUltimaAlteracao";
			
				cm.Parameters.AddWithValue("Id", this._id);
	
				try
				{
					// A missing row (null) or a DBNull result makes the cast throw, and the empty
					// catch then leaves the field at MinValue; SQL errors end the same way.
					this._ultimaAlteracao = (DateTime)cm.ExecuteScalar();
				}
				catch
				{
				}                  
			}
		}
	}
	#endregion
}
#endregion

#region UltimaAlteracao Child
/// <summary>
/// Read-only id/timestamp pair built from the current row of
/// GetParametroDocumentoUltimaAlteracaoListInfo.
/// </summary>
public class ParametroDocumentoUltimaAlteracaoChildInfo : ReadOnlyBase<ParametroDocumentoUltimaAlteracaoChildInfo>
{


	#region Business Methods

	private Guid _id = Guid.Empty;

    public Guid Id
	{
	get { return _id; }
	}
	
	
	private DateTime _ultimaAlteracaoDataHora = DateTime.MinValue;

    public DateTime UltimaAlteracaoDataHora
	{
		get { return this._ultimaAlteracaoDataHora; }
	}
	
	/// <summary>
	/// CSLA equality and identity for this item rest on the Id alone.
	/// </summary>
	protected override object GetIdValue()
	{
        return _id;
	}
	
	
	#endregion
	
	#region Constructor
	
	public ParametroDocumentoUltimaAlteracaoChildInfo(SafeDataReader dr) 
	{
		
		// The reader must already be positioned on a row; this constructor never calls Read.
		this.Fetch(dr);

	}

	
	#endregion
	
	#region Data Access

	private void Fetch(SafeDataReader dr)
	{
		
		// Value properties
		
		this.FetchObject(dr);
		

		// load child objects
		this.FetchChildren(dr);
		
	}
		

	private void FetchObject(SafeDataReader dr)
	{
		
		// Value properties
		
		this._id = dr.GetGuid("Id");
		// SafeDataReader turns a null column into DateTime.MinValue, so a null timestamp looks the
		// same as an absent id to ObterDataUltimaAlteracaoPorId.
		this._ultimaAlteracaoDataHora = dr.GetDateTime("UltimaAlteracaoDataHora");
	}
	

	private void FetchChildren(SafeDataReader dr)
	{
	}
	#endregion
}
#endregion

#region UltimaAlteracao List
/// <summary>
/// Read-only list of every id/timestamp pair; lookups go through the static Instance, not through
/// the list they are called on.
/// </summary>
public class ParametroDocumentoUltimaAlteracaoListInfo : ReadOnlyListBase<ParametroDocumentoUltimaAlteracaoListInfo, ParametroDocumentoUltimaAlteracaoChildInfo>
{
	
	#region Business Methods
    /// <summary>
    /// Shared by all callers. Instance fills it lazily on first read, and
    /// ObterDataUltimaAlteracaoPorId clears it to force a reload.
    /// </summary>
    private static ParametroDocumentoUltimaAlteracaoListInfo _instance;

    public static ParametroDocumentoUltimaAlteracaoListInfo Instance
    {
        get
        {
            if (_instance == null)
                _instance = Get();
            return _instance;
        }
    }
	#endregion

	#region Factory Methods

    private ParametroDocumentoUltimaAlteracaoListInfo()
	{
		// require use of factory methods
	}

	
	public static ParametroDocumentoUltimaAlteracaoListInfo Get()
	{
		
		// FilterCriteria is empty; the stored procedure takes no parameters and returns all rows.
		return DataPortal.Fetch<ParametroDocumentoUltimaAlteracaoListInfo>(new FilterCriteria());
		
	}
	
	
	#endregion
	
	#region Data Access

	private void DataPortal_Fetch(FilterCriteria criteria)
	{
		// List-changed events and read-only mode are lifted while rows are added, then restored in
		// reverse once loading ends.
		this.RaiseListChangedEvents = false;
		this.IsReadOnly = false;
		using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
		{
			cn.Open();
			this.ExecuteFetch(cn, criteria);
		}
		this.RaiseListChangedEvents = true;
		this.IsReadOnly = true;
	}
	
    private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
    {
        using (SqlCommand cm = cn.CreateCommand())
        {
            cm.CommandType = CommandType.StoredProcedure;
            cm.CommandText = "GetParametroDocumentoUltimaAlteracaoListInfo";


            using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
            {
                while (dr.Read())
                {
                    // One child per row, kept in reader order.
                    this.Add(new ParametroDocumentoUltimaAlteracaoChildInfo(dr));
                }
            }
        }
    }

	#endregion //Data Access

    /// <summary>
    /// Example: an id inserted after the cache loaded returns MinValue on the first scan, the cache
    /// is cleared, Instance reloads, and the second scan finds it. An id that is still absent
    /// returns MinValue, and each such call reloads the whole list.
    /// </summary>
    public DateTime ObterDataUltimaAlteracaoPorId(Guid id)
    {
        DateTime ultimaAlteracaoCache = ObterUltimaAlteracao(id);
        if (ultimaAlteracaoCache == DateTime.MinValue)
        {
            // Setting the field to null makes the next Instance read fetch a fresh list from the
            // database.
            _instance = null;

            ultimaAlteracaoCache = ObterUltimaAlteracao(id);
            return ultimaAlteracaoCache;
        }
        else
        {
            return ultimaAlteracaoCache;
        }
    }

    private DateTime ObterUltimaAlteracao(Guid id)
    {
        // Linear scan over the static cache; it returns the first matching id.
        foreach (ParametroDocumentoUltimaAlteracaoChildInfo ultimaAlteracao in ParametroDocumentoUltimaAlteracaoListInfo.Instance)
            if (ultimaAlteracao.Id == id)
                return ultimaAlteracao.UltimaAlteracaoDataHora;

        return DateTime.MinValue;
    }

	#region Criteria
    /// <summary>
    /// Empty marker that only lets DataPortal.Fetch pick DataPortal_Fetch.
    /// </summary>
    [Serializable()]
    private class FilterCriteria
    {

    }
	#endregion
}
#endregion

#region Parametro Documento RPT

/// <summary>
/// Classe ParametroDocumentoViewChildInfo
/// </summary>
[Serializable()]
public class ParametroDocumentoViewChildInfo : ReadOnlyBase<ParametroDocumentoViewChildInfo>
{
    #region Business Methods

    private Guid _id = Guid.Empty;
    private string _nome = string.Empty;
    /// <summary>
    /// Raw report bytes from the RPT column; ExportarDocumentosTemp writes them to disk unchanged.
    /// </summary>
    private byte[] _rpt;


    /// <summary>
    /// Marks the property as a key for data-binding designers; Nome carries the same attribute.
    /// </summary>
    [System.ComponentModel.DataObjectField(true, false)]
    public Guid Id
    {
        get { return _id; }
    }


    [System.ComponentModel.DataObjectField(true, false)]
    public string Nome
    {
        get { return _nome; }
    }




    public byte[] Rpt
    {
        get { return _rpt; }
    }

    protected override object GetIdValue()
    {
        // Identity joins id and name, e.g. id X with name "Recibo" gives "X:Recibo".
        return string.Format("{0}:{1}", _id, _nome);
    }

    #endregion

    #region Constructor

    /// <summary>
    /// Used by the list fetch; the reader must already be on a row.
    /// </summary>
    internal static ParametroDocumentoViewChildInfo Get(SafeDataReader dr)
    {
        return new ParametroDocumentoViewChildInfo(dr);
    }


    private ParametroDocumentoViewChildInfo(SafeDataReader dr)
    {
        Fetch(dr);
    }

    #endregion

    #region Data Access

    private void Fetch(SafeDataReader dr)
    {
        // Value properties
        this.FetchObject(dr);
        

        // load child objects
        this.FetchChildren(dr);
    }
    

    private void FetchObject(SafeDataReader dr)
    {
        // Value properties
        _id = dr.GetGuid("Id");
        _nome = dr.GetString("Nome");
        _rpt = (byte[])dr["RPT"];
        
    }
    

    private void FetchChildren(SafeDataReader dr)
    {
    }

    #endregion
}
#endregion

#region Lista Parametros Documentos

    /// <summary>
    /// Implements IReportTotalRowCount so paging data sources can read TotalRowCount next to the
    /// loaded page.
    /// </summary>
    [Serializable()]
public class ParametroDocumentoViewListInfo : ReadOnlyListBase<ParametroDocumentoViewListInfo, ParametroDocumentoViewChildInfo>, Csla.Core.IReportTotalRowCount
{
    #region Business Methods

    /// <summary>
    /// Unpaged fetch: equals the number of loaded rows. Paged fetch: the full filtered count, taken
    /// from GetCount when RetrieveTotalRowCount is set.
    /// </summary>
    private int _totalRowCount;

    #region Obter Documento
    /// <summary>
    /// Obter documento na lista por Guid
    /// </summary>
    public static ParametroDocumentoViewListInfo ObterDocumentoPorGuid(Guid guidRPT)
    {
        // The filter is a raw T-SQL predicate, e.g. Id='<guid text>', appended after WHERE.
        return ParametroDocumentoViewListInfo.Get(string.Format("Id='{0}'", guidRPT.ToString()));
    }

    /// <summary>
    /// Obter todos os documentos
    /// </summary>
    public static ParametroDocumentoViewListInfo ObterTodosDocumentos()
    {
        // An empty filter means no WHERE clause, so every row of the view is loaded.
        return ParametroDocumentoViewListInfo.Get(string.Empty);
    }
    #endregion 

    #endregion

    #region Factory Methods

    public static ParametroDocumentoViewListInfo Get(string filter)
    {
        return Get(filter, string.Empty);
    }

    private static ParametroDocumentoViewListInfo Get(string filter, string sortOrder)
    {
        // RowStart and RowEnd of 0 send ExecuteFetch down the unpaged branch.
        return DataPortal.Fetch<ParametroDocumentoViewListInfo>(new FilterCriteria(filter, sortOrder, 0, 0, false));
    }

    /// <summary>
    /// Row window is 1-based and inclusive; rowStart 11 and rowEnd 20 load rows 11 to 20 of the
    /// ordered result.
    /// </summary>
    public static ParametroDocumentoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
    {
        if (rowStart == 0)
            throw new Exception(MensagemAlerta.RowStartIgualZero);

        if (rowEnd < rowStart)
            throw new Exception(MensagemAlerta.RowEndMenorQueRowStart);

        // Ordering is required here because the paged query builds ROW_NUMBER() OVER from it.
        if (sortOrder == string.Empty)
            throw new Exception(MensagemAlerta.SortOrderNaoInformadonformado);

        // Paged fetches always request the total count, which costs one extra COUNT query.
        return DataPortal.Fetch<ParametroDocumentoViewListInfo>(new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));
    }

    /// <summary>
    /// Retorna lista ordenável utilizada para tratamento das ações de CLICK nas colunas no datagridview.
    /// </summary>
    public SortedBindingList<ParametroDocumentoViewChildInfo> GetSortedList()
    {
        // Wraps this list in a sortable view for grid column clicks; the underlying order stays
        // unchanged.
        return new SortedBindingList<ParametroDocumentoViewChildInfo>(this);
    }

    public static int GetCount(string filter)
    {
        return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
    }

    #endregion

    #region Constructor
    private ParametroDocumentoViewListInfo()
    { /* require use of factory methods */ }


    #endregion

    #region Data Access

    #region Get Count



    #region GetCountCommand
    /// <summary>
    /// Runs COUNT(*) over the same view with the same predicate text that ExecuteFetch uses, so the
    /// total matches the paged query.
    /// </summary>
    [Serializable()]
    private class GetCountCommand : CommandBase
    {

        #region Variáveis

        private int _count;
        private string _filter = string.Empty;

        public int Count
        {
            get
            {
                return this._count;
            }
        }
        #endregion Variáveis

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
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }

                using (SqlCommand cm = cn.CreateCommand())
                {
                    // NOLOCK reads without shared locks and can count uncommitted rows.
                    string sqlCommand = "SELECT count(*) FROM dbo.ViewParametrosDocumentos WITH (NOLOCK)";


                    if (this._filter != string.Empty)
                    {
                        sqlCommand += " WHERE " + this._filter;
                    }



                    cm.CommandType = CommandType.Text;
                    cm.CommandText = sqlCommand;

                    // COUNT(*) returns an int, so the cast holds; _count stays 0 if no scalar
                    // comes back.
                    object obj = cm.ExecuteScalar();
                    if (obj != null)
                        this._count = (int)obj;
                }
            }

            return;
        }
    }
    #endregion GetCountCommand

    #endregion Get Count

    #region Get Id

    /// <summary>
    /// Returns the Id of the first row that matches the filter, or Guid.Empty when none does.
    /// </summary>
    private static Guid GetId(string filter)
    {
        return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
    }

    #region GetIdCommand
    [Serializable()]
    private class GetIdCommand : CommandBase
    {

        #region Variáveis

        private string _filter;

        public Guid Id
        {
            get
            {
                return _id;
            }
        }
        private Guid _id = Guid.Empty;

        #endregion Variáveis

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
                catch (Exception ex)
                {
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }

                using (SqlCommand cm = cn.CreateCommand())
                {
                    string sqlCommand = "SELECT Id FROM dbo.ViewParametrosDocumentos WITH (NOLOCK)";


                    if (this._filter != string.Empty)
                    {
                        sqlCommand += " WHERE " + this._filter;
                    }

                    cm.CommandType = CommandType.Text;
                    cm.CommandText = sqlCommand;

                    // ExecuteScalar takes the first column of the first row. With several matches
                    // and no ORDER BY, which Id comes back is up to SQL Server.
                    object obj = cm.ExecuteScalar();
                    if (obj != null)
                        _id = (Guid)obj;
                }
            }
        }
    }

    #endregion GetIdCommand

    #endregion Get Id

    #region DataPortal_Fetch
    /// <summary>
    /// Connection failures are rewrapped the same way as in the commands.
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
            catch (Exception ex)
            {
                throw new Csla.DatabaseConnectionException(cn, ex);
            }

            this.ExecuteFetch(cn, criteria);
        }
        this.IsReadOnly = true;
        this.RaiseListChangedEvents = true;
    }

    /// <summary>
    /// Builds one of three SQL shapes from the criteria, loads every row as a child, and then sets
    /// the total row count.
    /// </summary>
    private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
    {
        string filter = string.Empty;
        if (criteria.Filter != string.Empty)
        {
            // Criteria text is concatenated verbatim, so Filter and SortOrder must already be
            // valid T-SQL fragments.
            filter = " WHERE " + criteria.Filter;
        }


        string sortOrder = string.Empty;
        if (criteria.SortOrder != string.Empty)
        {
            sortOrder = " ORDER BY " + criteria.SortOrder;
        }

        string sqlCommand = string.Empty;

        if (criteria.RowEnd > 0)
        {
            // A window that starts at row 1 only needs TOP, e.g. rows 1 to 20 become TOP 20 with
            // the filter and ORDER BY.
            if (criteria.RowStart == 1)
            {
                sqlCommand = string.Format("SELECT TOP {0} * FROM dbo.ViewParametrosDocumentos WITH (NOLOCK) {1}{2}", criteria.RowEnd, filter, sortOrder);
            }
            else
            {
                // Other windows number the filtered rows with ROW_NUMBER() OVER (ORDER BY ...) and
                // keep Row from RowStart to RowEnd. Rows 21 to 40 give TOP 40 over Row 21 to 40.
                // The extra Row column is ignored, because children read their fields by name.
                sqlCommand = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.ViewParametrosDocumentos WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", sortOrder, filter, criteria.RowStart, criteria.RowEnd);
            }
        }
        else
        {
            // Unpaged: filter and optional ORDER BY over the whole view.
            sqlCommand = string.Format("SELECT * FROM dbo.ViewParametrosDocumentos WITH (NOLOCK) {0}{1}", filter, sortOrder);
        }

        using (SqlCommand command = cn.CreateCommand())
        {
            command.CommandType = CommandType.Text;
            command.CommandText = sqlCommand;

            using (SafeDataReader dr = new SafeDataReader(command.ExecuteReader()))
            {
                while (dr.Read())
                {
                    this.Add(ParametroDocumentoViewChildInfo.Get(dr));
                }
            }
        }

        // A paged fetch without RetrieveTotalRowCount leaves the total at 0, the field's default.
        if (criteria.RowEnd > 0)
        {
            if (criteria.RetrieveTotalRowCount)
                this._totalRowCount = GetCount(criteria.Filter);
        }
        else
            this._totalRowCount = this.Count;
    }

    #endregion
    #endregion




    #region FindBy
    /// <summary>
    /// Same search as ObterPorGuid, but a miss throws ArgumentException instead of
    /// ValidationException.
    /// </summary>
    public ParametroDocumentoViewChildInfo FindBy(Guid id)
    {

        foreach (ParametroDocumentoViewChildInfo documento in this)
            if (documento.Id.Equals(id))
                return documento;


        throw new ArgumentException("Elemento não encontrado na lista");
    }
    #endregion

    /// <summary>
    /// Retorna o total da query ao considerar o filtro do select.
    /// </summary>
    public int TotalRowCount
    {
        get { return _totalRowCount; }
    }

    public static ParametroDocumentoViewListInfo GetById(Guid id)
    {
        // Builds the filter through OtimizaCsla.FilterParser.Format rather than with string.Format
        // as ObterDocumentoPorGuid does.
        return ParametroDocumentoViewListInfo.Get(OtimizaCsla.FilterParser.Format("Id = '{0}'", id.ToString()));
    }

	#region Criteria
    /// <summary>
    /// Serializable so the criteria can cross the DataPortal; RetrieveTotalRowCount only matters
    /// when RowEnd is above 0.
    /// </summary>
    [Serializable()]
    private class FilterCriteria
    {
        public String Filter = string.Empty;
        public String SortOrder = string.Empty;
        public int RowStart;
        public int RowEnd;
        public bool RetrieveTotalRowCount;

        public FilterCriteria(String filter, String sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
        {
            Filter = filter;
            SortOrder = sortOrder;
            RowStart = rowStart;
            RowEnd = rowEnd;
            RetrieveTotalRowCount = retrieveTotalRowCount;
        }
    }
	#endregion 

    #region Obter por Guid

    /// <summary>
    /// Obter Documento por Guid na lista
    /// </summary>
    public ParametroDocumentoViewChildInfo ObterPorGuid(Guid guidRPT)
    {
        foreach (ParametroDocumentoViewChildInfo c in this)
            if (c.Id.Equals(guidRPT))
                return c;

        // ExportarDocumentosTemp catches exactly this exception type to skip reports that are
        // absent from the list.
        throw new Csla.Validation.ValidationException("Documento RPT não encontrado");
    }

    #endregion
}
    #endregion
}
