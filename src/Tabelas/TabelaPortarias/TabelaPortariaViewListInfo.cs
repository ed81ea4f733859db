/*
 * Read-only list of TabelaPortariaViewChildInfo rows queried from dbo.ViewTabelaPortarias. The SQL
 * text is built from a WHERE fragment and an ORDER BY fragment supplied by the caller. The Get
 * overloads run through DataPortal with FilterCriteria and load either the whole filtered result
 * or a ROW_NUMBER window from RowStart to RowEnd. GetCountCommand and GetIdCommand are separate
 * DataPortal commands that return a count or a single Id for the same filter. TotalRowCount
 * reports the rows loaded, or for paged loads optionally the filtered total.
 */
using System;
using Csla;
using Csla.Core;
using Csla.Data;
using Otimiza;
using System.Data.SqlClient;

namespace SIV.Library.Tabelas.TabelaPortarias
{
    [Serializable]
    public class TabelaPortariaViewListInfo : ReadOnlyListBase<TabelaPortariaViewListInfo, TabelaPortariaViewChildInfo>, IReportTotalRowCount
    {
        /// <summary>
        /// Set by ExecuteFetch: the loaded row count for unpaged loads, or the filtered total for
        /// paged loads when requested. Otherwise it stays 0.
        /// </summary>
        private int _totalRowCount;

        #region Construtor
        private TabelaPortariaViewListInfo(){}
        #endregion
        
        #region Metodos Estaticos
        
        /// <summary>
        /// Loads every row of the view, unfiltered and in the database's default order.
        /// </summary>
        public static TabelaPortariaViewListInfo Get()
        {                        
            return Get(string.Empty,string.Empty);
        }
        

        /// <summary>
        /// filter is a bare condition such as "Situacao=1", without the WHERE keyword.
        /// </summary>
        public static TabelaPortariaViewListInfo Get(string filter)
        {                        
            return Get(filter,string.Empty);
        }

        public static TabelaPortariaViewListInfo Get(string
            filter, string sortOrder)
        {
            // RowStart and RowEnd of 0 select the unpaged query. RetrieveTotalRowCount is then
            // irrelevant, because the total becomes the loaded count.
            return DataPortal.Fetch<TabelaPortariaViewListInfo>
                (new FilterCriteria(filter, sortOrder, 0, 0,false));
        }
        
        /// <summary>
        /// Paged load. A sort order is mandatory because it becomes the ROW_NUMBER() OVER clause.
        /// For example, Get("Situacao=1", "Portaria", 11, 20) loads rows 11 to 20 and runs an extra
        /// count query to fill TotalRowCount.
        /// </summary>
        public static TabelaPortariaViewListInfo Get(string filter,string sortOrder,int rowStart,int rowEnd)
        {
            if(rowStart == 0)
                throw new Exception("RowStart deve ser maior que 0");
            
            if(rowEnd < rowStart)
                throw new Exception("RowEnd deve ser maior que RowStart");
            
            if(sortOrder == string.Empty)
                throw new Exception("SortOrder deve ser informado");
            
            return DataPortal.Fetch<TabelaPortariaViewListInfo>
                (new FilterCriteria(filter, sortOrder, rowStart, rowEnd,true));
        }

        /// <summary>
        /// Returns a sorted view that wraps this list; sorting the view does not reorder the list
        /// itself.
        /// </summary>
        public SortedBindingList<TabelaPortariaViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<TabelaPortariaViewChildInfo>(this);
        }

        public static int GetCount()
        {
            return GetCount(string.Empty);
        }
        
        public static int GetCount(string filter)
        {
            // DataPortal.Execute returns the command after DataPortal_Execute has run, so Count is
            // read from the returned instance.
            var cmd = DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)); 
            return cmd.Count;
        }

        public static int GetId(string filter)
        {
            // Returns the first Id the filter selects, or 0 when no row matches.
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }
        
        #endregion

        #region Data Access
        //
        // Este regiao é responsável pela captura dos dados no banco de dados
        //
        
        [Serializable]
        private class FilterCriteria
        {
            /// <summary>
            /// Raw SQL fragments, without their WHERE and ORDER BY keywords, which ExecuteFetch
            /// adds.
            /// </summary>
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;

            public int RowStart;
            public int RowEnd;
            public bool RetrieveTotalRowCount;

            public FilterCriteria(string filter, string sortOrder,int rowStart,int rowEnd,bool retrieveTotalRowCount)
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
            // Events are suppressed and the list is unlocked so that Add can fill it; both are
            // restored after the load.
            RaiseListChangedEvents = false;

            IsReadOnly = false;

            using(var cn=new SqlConnection(Database.MELMELINConnection))
            {
                // Open failures are not wrapped here; they reach the caller as raised.
                cn.Open();
                ExecuteFetch(cn,criteria);
            }

            IsReadOnly = true;

            RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            var filter = string.Empty;
            // An empty fragment adds no clause. A non-empty one gains its keyword and a leading
            // space.
            if(criteria.Filter != string.Empty)
                filter = " WHERE " + criteria.Filter;

            var orderBy = string.Empty;
            if(criteria.SortOrder != string.Empty)
                orderBy = " ORDER BY " + criteria.SortOrder;

            var commandText = string.Empty;
            // Paged form: the ORDER BY goes inside OVER(...) and the window is filtered on the
            // computed Row column. For example, RowStart 11 and RowEnd 20 produce TOP 20 and Row
            // >= 11 AND Row <= 20, which returns 10 rows. TOP uses RowEnd because no more than
            // RowEnd rows can satisfy Row <= RowEnd.
            if(criteria.RowEnd > 0)
            {
                commandText = string.Format(@"SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.ViewTabelaPortarias WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",orderBy,filter,criteria.RowStart,criteria.RowEnd);
            }
            else
            {
                // Unpaged form: the filter comes before the ORDER BY, and each may be absent.
                commandText = string.Format(@"SELECT * FROM dbo.ViewTabelaPortarias WITH (NOLOCK) {0}{1}",filter,orderBy);
            }

            using(var cmd = cn.CreateCommand())
            {                
                cmd.CommandType = System.Data.CommandType.Text;                
                cmd.CommandText = commandText;
                
                using(var dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    while(dr.Read())
                    {
                        Add(TabelaPortariaViewChildInfo.Get(dr));
                    }
                }
            }

            // For paged loads, the total comes from a separate count query and only when asked
            // for, since the page holds at most RowEnd - RowStart + 1 rows. Unpaged loads already
            // hold every matching row.
            if(criteria.RowEnd > 0)
            {
                if(criteria.RetrieveTotalRowCount)
                    _totalRowCount = GetCount(criteria.Filter);
            }
            else
            {
                _totalRowCount = base.Count;
            }
        }


        /// <summary>
        /// Linear search by Id. A missing element raises ArgumentException instead of returning
        /// null.
        /// </summary>
        public TabelaPortariaViewChildInfo FindBy(int id)
        {
            foreach (var xx in this)
            {
                if(xx.Id == id)
                    return xx;
            }

            throw new ArgumentException("Elemento não encontrado na lista");
        }

        /// <summary>
        /// Exposed through IReportTotalRowCount so paging consumers can learn the full size of the
        /// result.
        /// </summary>
        public int TotalRowCount { get { return _totalRowCount; } }
        #endregion

        #region GetTableRecordCountCommand

        /// <summary>
        /// Runs through DataPortal as its own command, so it can count without loading any rows.
        /// </summary>
        [Serializable]
        private class GetCountCommand : CommandBase
        {
            private int _count;
            public int Count {get{return _count;}}

            private string _filter = string.Empty;
            
            public GetCountCommand(string filter)
            {
                _filter = filter;
            }
            
            protected override void DataPortal_Execute()
            {
                using(var cn=new SqlConnection(Database.MELMELINConnection))
                {
                    cn.Open();
                       
                    using(var cmd=cn.CreateCommand())
                    {  
                        var commandText = "SELECT count(*) FROM dbo.ViewTabelaPortarias WITH (NOLOCK)";
                        
                        if(_filter != string.Empty)
                            commandText += " WHERE " + _filter;
                        
                        cmd.CommandType = System.Data.CommandType.Text;
                        cmd.CommandText = commandText;
                        
                    	// COUNT(*) always returns one row, so the scalar is an int. The null check
                    	// only guards the case where no row comes back.
                    	var count = cmd.ExecuteScalar();
                        if(count != null)
                            _count = (int)count;
                    }
                }
            }
        }

        #endregion

        #region GetTableRecordIdCommand

        /// <summary>
        /// Serializable command that returns a single Id for a filter.
        /// </summary>
        [Serializable]
        private class GetIdCommand : CommandBase
        {
            private int _id;
            public int Id {get{return _id;}}

            private string _filter;
            
            public GetIdCommand(string filter)
            {
                _filter = filter;
            }
            
            protected override void DataPortal_Execute()
            {
                using(var cn=new SqlConnection(Database.MELMELINConnection))
                {
                    cn.Open();
                       
                    using(var cmd=cn.CreateCommand())
                    {  
                        var commandText = "SELECT Id FROM dbo.ViewTabelaPortarias WITH (NOLOCK)";
                        
                        if(_filter != string.Empty)
                            commandText += " WHERE " + _filter;
                        
                        cmd.CommandType = System.Data.CommandType.Text;
                        cmd.CommandText = commandText;
                        
                    	// When several rows match, ExecuteScalar takes the Id from the first row
                    	// returned, and no order is specified. When none match, _id stays 0.
                    	var id = cmd.ExecuteScalar();
                        if(id != null)
                            _id = (int)id;
                    }
                }
            }
        }

        #endregion
        
        #region Funções Específicas da Entidade

        /// <summary>
        /// Builds the filter "Id=5" for portariaId 5 and loads the matching rows unpaged.
        /// </summary>
        public static TabelaPortariaViewListInfo ObterPorPortariaId(int portariaId)
        {
            return Get(string.Format("Id={0}", portariaId));
        }

        #endregion
    }
}
