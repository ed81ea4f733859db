/*
 * Loads read-only lists of vehicle characteristic rows from a database view through the CSLA data
 * portal. Every Get overload funnels into one FilterCriteria, and DataPortal_Fetch opens a
 * connection so ExecuteFetch can turn the criteria into SQL text, optionally limited to a row
 * window. ExecuteFetch adds one child per row and then derives TotalRowCount. Two private commands
 * return a single Id or a row count for a filter, and the TryGet methods wrap the factories so
 * failures come back in a Mensagem instead of as exceptions.
 */
using System;
using System.Data;
using Csla;
using CoreLibrary;
using OtimizaCsla;
using OtimizaCoreSF;

namespace SIV.Library.SERPRO.Caracteristicas {

[System.Serializable]
public class CaracteristicaSerproViewListInfo : Csla.ReadOnlyListBase<CaracteristicaSerproViewListInfo, CaracteristicaSerproViewChildInfo>, Csla.Core.IReportTotalRowCount {
    #region Atributos
    
    /// <summary>
    /// Total rows matching the filter, not just those loaded; ExecuteFetch derives it and queries
    /// the count only when a full page came back.
    /// </summary>
    private int _totalRowCount;
    
    #endregion

    #region Propriedades
    
    public int TotalRowCount {
        get { return _totalRowCount; }
    }

    #endregion
    
    #region Factory Methods
    
    private CaracteristicaSerproViewListInfo() {/* require use of factory method */}

    public static CaracteristicaSerproViewListInfo Get(string filter) {
        // Empty sort order and a 0..0 row window, which ExecuteFetch treats as no paging.
        return Get(filter, string.Empty);
    }
    
    public static CaracteristicaSerproViewListInfo Get(string filter, string sortOrder) {
        return Get(filter, sortOrder, 0, 0);
    }
    
    public static CaracteristicaSerproViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd) {
        // Sort order is passed through FilterParser.Parse and total-row counting is always
        // requested; the filter text is later appended as the WHERE clause as given.
        return DataPortal.Fetch<CaracteristicaSerproViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true)); 
    }
    
    public static CaracteristicaSerproViewListInfo GetById(System.Guid id) {
        // Filter on the Id column, built with FilterParser.Format.
        return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
    }
    
    public static CaracteristicaSerproViewListInfo GetPorPlacaOuChassiConsultouBIN(string placa, string chassi) {
        // Each branch applies only when its value is non-empty: placa '' with chassi 'X' matches
        // on chassi alone, and both empty match nothing; rows whose chassi holds the BIN-pending
        // marker are excluded in every case.
        string filter = FilterParser.Format("((Placa = '{0}' AND '{0}' != '' ) OR (Chassi = '{1}' AND '{1}' != '')) and Chassi!='PENDENTE CONSULTA BIN'", placa, chassi);
        // Newest update first, so index 0 is the most recent match.
        string sortOrder = " DataUltimaAtualizacao DESC ";
        return Get(filter, sortOrder);
    }
    
    public static System.Guid GetId(string filter) {
        // ExecuteScalar yields the Id of the first row the query returns, or Guid.Empty when
        // nothing matches.
        return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
    }
    
    public static int GetCount(string filter) {
        return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
    }
    
    /// <summary>
    /// Sorted view over this list; sorting it leaves the list's own order as loaded.
    /// </summary>
    public SortedBindingList<CaracteristicaSerproViewChildInfo> GetSortedList() {
        return new SortedBindingList<CaracteristicaSerproViewChildInfo>(this);
    }

    #endregion

    #region DataAccess - Serialização dos Critérios

    /// <summary>
    /// Serializable so the data portal can carry it to wherever DataPortal_Fetch runs.
    /// </summary>
    [Serializable()]
    private class FilterCriteria {
        
        public int RowStart = 0;
        public int RowEnd = 0;
        public bool RetrieveTotalRowCount = false;
        public string Filter = string.Empty;
        public string SortOrder = string.Empty;
        
        public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount) {
            Filter = filter;
            SortOrder = sortOrder;
            RowStart = rowStart;
            RowEnd = rowEnd;
            RetrieveTotalRowCount = retrieveTotalRowCount;
        }
    }

    #endregion
    
    #region DataAccess

    private void DataPortal_Fetch(FilterCriteria criteria) {
        // Change events are muted and the read-only flag lifted so Add can fill the list; both are
        // restored after the load.
        RaiseListChangedEvents = false;
        IsReadOnly = false;
	    using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection)) {
            try {
                cn.Open();
            } catch (Exception ex) {
                // Connection failures are rethrown as a CSLA exception that carries the connection
                // along with the cause.
                throw new Csla.DatabaseConnectionException(cn.SqlConnection, ex);
            }
            ExecuteFetch(cn, criteria);
        }
        IsReadOnly = true;
        RaiseListChangedEvents = true;
    }
    
    private void ExecuteFetch(OtmSqlConnection cn, FilterCriteria criteria) {
        string strWhere = string.Empty;
        // An empty filter or sort adds no WHERE or ORDER BY at all.
        if (criteria.Filter != string.Empty) {
            strWhere = " WHERE " + criteria.Filter;
        }
        string strOrderBy = string.Empty;
        if (criteria.SortOrder != string.Empty) {
            strOrderBy = " ORDER BY " + criteria.SortOrder;
        }
        string commandText = string.Empty;
        // RowEnd 0 means no paging. RowStart 1 uses a plain TOP, and any other start numbers rows
        // with ROW_NUMBER and keeps Row between RowStart and RowEnd, so 21..40 returns rows 21 to
        // 40 and a start of 0 behaves like 1.
        if (criteria.RowEnd > 0) {
            if (criteria.RowStart == 1) {
                commandText = string.Format(
                    "SELECT TOP {0} * FROM dbo.SivWin_CaracteristicasSerpro_View WITH (NOLOCK) {1}{2}", 
                    criteria.RowEnd, 
                    strWhere, 
                    strOrderBy
                );
            } else {
                // ROW_NUMBER needs an ORDER BY inside OVER, so without a sort order ORDER BY
                // (SELECT NULL) is supplied; the sort sits only inside OVER, and the outer query
                // adds none of its own.
                commandText = string.Format(
                    "SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SivWin_CaracteristicasSerpro_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", 
                    strOrderBy != string.Empty ? strOrderBy : " ORDER BY (SELECT NULL)", 
                    strWhere, 
                    criteria.RowStart, 
                    criteria.RowEnd
                );
            }
        } else {
            commandText = string.Format(
                "SELECT * FROM dbo.SivWin_CaracteristicasSerpro_View WITH (NOLOCK) {0}{1}", 
                strWhere, 
                strOrderBy
            );
        }
        using (OtmSqlCommand cmd = cn.CreateCommand()) {
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = commandText;
            using (Csla.Data.SafeDataReader dr = new Csla.Data.SafeDataReader(cmd.ExecuteReader())) {
                // Each reader row becomes one child object, in the order the query returned them.
                while (dr.Read()) {
                    Add(CaracteristicaSerproViewChildInfo.Get(dr));
                }
            }
        }
        // Without a multi-row window the total is simply the number loaded.
        _totalRowCount = Count;
        if ((criteria.RowStart > 0) && (criteria.RowEnd > 0) && (criteria.RowStart != criteria.RowEnd)) {
            // A full page means more rows may exist, so the count query runs: window 21..40 with
            // 20 rows loaded asks the database. A short page ends the data: 7 rows from start 21
            // gives 7 + 21 - 1 = 27.
            if (((criteria.RowEnd - criteria.RowStart) + 1) == Count) {
                if (criteria.RetrieveTotalRowCount) {
                    _totalRowCount = GetCount(criteria.Filter);
                }
            } else {
                _totalRowCount = Count + criteria.RowStart - 1;
            }
        }
    }
    
    #endregion

    #region DataAccess - Comandos

    [Serializable()]
    private class GetIdCommand : Csla.CommandBase {
        public System.Guid Id {
            get { return _id; }
        }
        
        private string _filter;
        private System.Guid _id = System.Guid.Empty;
        
        public GetIdCommand(string filter) {
            _filter = filter;
        }

        protected override void DataPortal_Execute() {
	        using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection)) {
                try {
                    cn.Open();
                } catch (Exception ex) {
                    throw new Csla.DatabaseConnectionException(cn.SqlConnection, ex);
                }
                using (OtmSqlCommand cmd = cn.CreateCommand()) {
                    string strCommand = "SELECT Id FROM dbo.SivWin_CaracteristicasSerpro_View WITH (NOLOCK)";
                    // Same WHERE rule as ExecuteFetch: the filter is appended as given, and no
                    // WHERE at all when it is empty.
                    if (_filter != string.Empty) {
                        strCommand += " WHERE " + _filter;
                    }
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = strCommand;
                    object objId = cmd.ExecuteScalar();
                    if (objId != null) {
                        _id = (System.Guid)objId;
                    }
                }
            }
        }
    }

    [Serializable()]
    private class GetCountCommand : Csla.CommandBase {
        public int Count {
            get { return _count; }
        }
        
        private string _filter = string.Empty;
        private int _count;
        
        public GetCountCommand(string filter) {
            _filter = filter;
        }

        protected override void DataPortal_Execute() {
	        using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection)) {
                try {
                    cn.Open();
                } catch (Exception ex) {
                    throw new Csla.DatabaseConnectionException(cn.SqlConnection, ex);
                }
                using (OtmSqlCommand cmd = cn.CreateCommand()) {
                    string strCommand = "SELECT count(*) FROM dbo.SivWin_CaracteristicasSerpro_View WITH (NOLOCK)";
                    if (_filter != string.Empty) {
                        strCommand += " WHERE " + _filter;
                    }
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = strCommand;
                    object objCount = cmd.ExecuteScalar();
                    if (objCount != null) {
                        // count(*) comes back as an int; _count stays 0 if the scalar is null.
                        _count = (int)objCount;
                    }
                }
            }
        }
    }

    #endregion
    
    #region Utilitários
	
	/// <summary>
	/// Linear search over the loaded rows by Id; throws ArgumentException when no row matches
	/// instead of returning null.
	/// </summary>
	public CaracteristicaSerproViewChildInfo FindBy(System.Guid id) {
		foreach (CaracteristicaSerproViewChildInfo item in this) {
			if (item.Id.Equals(id)) {
				return item;
			}
		}
		throw new ArgumentException("Elemento não encontrado na lista");
	}
    #endregion

    #region Factory Methods de Mensagem
    
    /// <summary>
    /// Fetch exceptions are caught: businessObject is left null and the exception goes to
    /// ExceptionHandlerBlock.CatchGetBlock together with the message that is returned.
    /// </summary>
    public static Mensagem TryGet(string filter, out CaracteristicaSerproViewListInfo businessObject) {
        Mensagem message = new Mensagem();
        businessObject = null;
        
        try {
            businessObject = Get(filter);
        } catch (Exception ex) {
            ExceptionHandlerBlock.CatchGetBlock(ex, ref message);
        }
        return message;
    }
    
    public static Mensagem TryGet(string filter, string sortOrder, out CaracteristicaSerproViewListInfo businessObject) {
        Mensagem message = new Mensagem();
        businessObject = null;
        
        try {
            businessObject = Get(filter, sortOrder);
        } catch (Exception ex) {
            ExceptionHandlerBlock.CatchGetBlock(ex, ref message);
        }
        return message;
    }
    
    public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out CaracteristicaSerproViewListInfo businessObject) {
        Mensagem message = new Mensagem();
        businessObject = null;
        
        try {
            businessObject = Get(filter, sortOrder, rowStart, rowEnd);
        } catch (Exception ex) {
            ExceptionHandlerBlock.CatchGetBlock(ex, ref message);
        }
        return message;
    }
    
    public static Mensagem TryGetById(System.Guid id, out CaracteristicaSerproViewListInfo businessObject) {
        Mensagem message = new Mensagem();
        businessObject = null;
        
        try {
            businessObject = GetById(id);
        } catch (Exception ex) {
            ExceptionHandlerBlock.CatchGetBlock(ex, ref message);
        }
        return message;
    }
    
    /// <summary>
    /// Same pattern for the count, which is left at 0 when the fetch fails.
    /// </summary>
    public static Mensagem TryGetCount(string filter, out int count) {
        Mensagem message = new Mensagem();
        count = 0;
        
        try {
            count = GetCount(filter);
        } catch (Exception ex) {
            ExceptionHandlerBlock.CatchGetBlock(ex, ref message);
        }
        return message;
    }
    
    /// <summary>
    /// Wraps the placa/chassi search the same way, leaving businessObject null on failure.
    /// </summary>
    public static Mensagem TryGetPorPlacaOuChassiConsultouBIN(string placa, string chassi, out CaracteristicaSerproViewListInfo businessObject) {
        Mensagem message = new Mensagem();
        businessObject = null;
        
        try {
            businessObject = GetPorPlacaOuChassiConsultouBIN(placa, chassi);
        } catch (Exception ex) {
            ExceptionHandlerBlock.CatchGetBlock(ex, ref message);
        }
        return message;
    }
    #endregion
}

}
