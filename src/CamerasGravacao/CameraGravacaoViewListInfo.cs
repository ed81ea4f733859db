/*
 * Reads dbo.ViewCameraGravacao into a read-only list of CameraGravacaoViewChildInfo rows. Callers
 * can pass a raw SQL filter, a sort order and an inclusive row window for paging, and the list
 * reports a total row count for the unpaged result. Every Get overload ends in one call that
 * passes FilterCriteria to the CSLA DataPortal, which runs DataPortal_Fetch. GetId and GetCount
 * each run a small command that opens its own connection. The Try methods wrap the same calls:
 * they catch any exception into a returned message object and leave the out value null or zero.
 * Filter text is placed after WHERE exactly as given.
 */
using System;
using System.Data;
using Csla;
using Csla.Data;
using System.Data.SqlClient;
using OtimizaCsla;

namespace SIV.Library.CamerasGravacao
{
    
    /// <summary>
    /// IReportTotalRowCount lets paging-aware CSLA data sources read TotalRowCount, which can be
    /// larger than the number of rows actually loaded.
    /// </summary>
    [global::System.Serializable()]
    public class CameraGravacaoViewListInfo
        : ReadOnlyListBase<CameraGravacaoViewListInfo, CameraGravacaoViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region  Factory Methods 

        private CameraGravacaoViewListInfo() { /* require use of factory method */ }

        public static CameraGravacaoViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        /// <summary>
        /// Passing 0 for both rowStart and rowEnd selects the unpaged branch of ExecuteFetch.
        /// </summary>
        public static CameraGravacaoViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

       
        
        public static CameraGravacaoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {

            // The sort order goes through FilterParser.Parse before use. RetrieveTotalRowCount is
            // always true here, so a paged fetch also runs a separate count query.
            return DataPortal.Fetch<CameraGravacaoViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        public static CameraGravacaoViewListInfo GetById(Guid id)
        {
          
            // The result is a list; it is empty when no row matches, and FindBy can pull the item
            // out of it.
            return Get(FilterParser.Format("Id = '{0}'",id.ToString()));
        }
        

        public static Guid GetId(string filter)
        {
            // Returns Guid.Empty when the query yields no row. When several rows match,
            // ExecuteScalar returns the Id from the first row the server sends back.
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }


        public static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }
        

        
        
        /// <summary>
        /// The sorted wrapper is a view over this list, so sorting it does not reorder the list
        /// itself.
        /// </summary>
        public SortedBindingList<CameraGravacaoViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<CameraGravacaoViewChildInfo>(this);
        }
        

        #endregion

        #region Data Access

        /// <summary>
        /// Serializable so that the portal can carry it to DataPortal_Fetch. A RowEnd of 0 or less
        /// turns paging off, and RowStart and RowEnd are inclusive 1-based row numbers.
        /// </summary>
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
                Filter = filter;
                SortOrder = sortOrder;
                RowStart = rowStart;
                RowEnd = rowEnd;
                RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }

       
        /// <summary>
        /// Unlocks the list for Add and silences change events while it loads, then restores both
        /// flags after the connection is disposed.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
           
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
            this.RaiseListChangedEvents = true;
     

        }

        

        /// <summary>
        /// Builds one of three query shapes. With RowEnd 0, it reads every matching row with the
        /// optional ORDER BY. With RowStart 1, it uses TOP RowEnd; for example, 1 to 20 becomes TOP
        /// 20. Otherwise it numbers the rows with ROW_NUMBER and keeps the window; for example, 11
        /// to 20 keeps Row 11 through 20, which is 10 rows. ROW_NUMBER needs an ORDER BY, so the
        /// query falls back to Id when no sort is given. A RowStart of 0 also takes this branch and
        /// behaves like 1.
        /// </summary>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {

            string strWhere = string.Empty;
            if (criteria.Filter != string.Empty)
                strWhere = " WHERE " + criteria.Filter;


            string strOrderBy = string.Empty;
            if (criteria.SortOrder != string.Empty)
                strOrderBy = " ORDER BY " + criteria.SortOrder;


            string sqlCommand = string.Empty;
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    sqlCommand = string.Format("SELECT TOP {0} * FROM dbo.ViewCameraGravacao WITH (NOLOCK) {1}{2}",
                        criteria.RowEnd, strWhere, strOrderBy);
                }
                else
                {
                    sqlCommand = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * " +
                        "FROM dbo.ViewCameraGravacao WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                        strOrderBy != string.Empty ? strOrderBy : " ORDER BY Id", strWhere,
                        criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                sqlCommand = string.Format("SELECT * FROM dbo.ViewCameraGravacao WITH (NOLOCK) {0}{1}",
                strWhere, strOrderBy);
            }


            using (SqlCommand cmd = cn.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;

                cmd.CommandText = sqlCommand;

                using (SafeDataReader dr = new
                  SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Adds one child per row read; the child reads from the reader's current
                        // row.
                        Add(CameraGravacaoViewChildInfo.Get(dr));
                    }
                }
            }

            // For a paged fetch, the total comes from a second query that uses the same filter;
            // for example, 57 matches fetched as rows 11 to 20 give Count 10 and TotalRowCount 57.
            // An unpaged fetch simply uses the number of rows loaded.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                    _totalRowCount = GetCount(criteria.Filter);
            }
            else {
                _totalRowCount = this.Count;
            }
        }

        /// <summary>
        /// Searches the loaded rows in order and returns the first whose Id matches. It throws
        /// ArgumentException when none does, so it never returns null.
        /// </summary>
        public CameraGravacaoViewChildInfo FindBy(Guid id)
        {
            foreach (CameraGravacaoViewChildInfo childInfo in this)
            {
                if (childInfo.Id.Equals(id))
                    return childInfo;
            }
            
            throw new ArgumentException("Elemento não encontrado na lista");
        }



        #endregion

        /// <summary>
        /// Stays 0 until a fetch sets it.
        /// </summary>
        int _totalRowCount = 0;
        public int TotalRowCount
        {
            get
            {
                return _totalRowCount;
            }
        }

        #region "Try" Methods

        /// <summary>
        /// Loads only the rows whose Ativa column equals 1.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGetTodasAtivas(out CameraGravacaoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem msg = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            #region try_block
            try
            {
                businessObject = Get(" Ativa = 1 ");
            }
            catch (Exception ex)
            {
                // The handler fills msg through the ref parameter; the exception is not rethrown,
                // so callers must inspect msg, and businessObject stays null.
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            #endregion
            return msg;
        }



        /// <summary>
        /// Like the other Try methods, it reports failure only through the returned message and
        /// never throws.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGet(string filter, out CameraGravacaoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem msg = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            #region try_block
            try
            {
                businessObject = Get(filter);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            #endregion
            return msg;
        }


        /// <summary>
        /// Forwards to the filter-and-sort overload of Get; on failure businessObject stays null.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, out CameraGravacaoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem msg = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            #region try_block
            try
            {
                businessObject = Get(filter, sortOrder);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            #endregion
            return msg;
        }

        /// <summary>
        /// Paged form; the out list's TotalRowCount reflects the full match count when the fetch
        /// succeeds.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out CameraGravacaoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem msg = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            #region try_block
            try
            {
                businessObject = Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            #endregion
            return msg;
        }

 /// <summary>
 /// On failure businessObject stays null; on success the list may still be empty.
 /// </summary>
 public static OtimizaCoreSF.Mensagem TryGetById(Guid id, out CameraGravacaoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem msg = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            #region try_block
            try
            {
                businessObject = GetById(id);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            #endregion
            return msg;
        }

      

        /// <summary>
        /// Count stays 0 on failure, so a 0 alone does not tell an empty result from an error; the
        /// returned message does.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGetCount(string filter, out int count)
        {

            OtimizaCoreSF.Mensagem msg = new OtimizaCoreSF.Mensagem();
            count = 0;
            #region try_block
            try
            {
                count = GetCount(filter);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            #endregion
            return msg;
        }
        #endregion

        /// <summary>
        /// Fetches a single Id through the data portal; Id keeps Guid.Empty unless the query
        /// returns a value.
        /// </summary>
        [global::System.Serializable()]
        private class GetIdCommand
            : CommandBase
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
                    using (SqlCommand cmd = cn.CreateCommand())
                    {
                        string sqlCommand = "SELECT Id FROM dbo.ViewCameraGravacao WITH (NOLOCK)";
                        if (_filter != string.Empty)
                            sqlCommand += " WHERE " + _filter;

                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = sqlCommand;
                        // ExecuteScalar returns null when the query yields no rows, which leaves
                        // _id at Guid.Empty.
                        object val = cmd.ExecuteScalar();
                        
                        if (val != null)
                            _id = (Guid)val;
                    }
                }

            }
        }

        [global::System.Serializable()]
        private class GetCountCommand
        : CommandBase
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

            /// <summary>
            /// count(*) always yields one row, and its int result is cast directly into Count;
            /// Count stays 0 only if the scalar comes back null.
            /// </summary>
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
                    using (SqlCommand cmd = cn.CreateCommand())
                    {
                        string sqlCommand = "SELECT count(*) FROM dbo.ViewCameraGravacao WITH (NOLOCK)";
                        if (_filter != string.Empty)
                            sqlCommand += " WHERE " + _filter;

                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = sqlCommand;

                        object val = cmd.ExecuteScalar();
                        if (val != null)
                            _count = (int)val;
                    }
                }
                
            }
        }
    }

}
