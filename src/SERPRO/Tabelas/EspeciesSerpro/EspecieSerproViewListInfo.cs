/*
 * Read-only, pageable list of EspecieSerproViewChildInfo rows read from
 * dbo.SivWin_TabelaEspecieSerpro_View using SQL text built from a caller's filter and sort order.
 * Every Get overload ends in DataPortal.Fetch with a FilterCriteria. DataPortal_Fetch unlocks the
 * list, builds a SELECT with an optional WHERE, ORDER BY and TOP or ROW_NUMBER paging, adds one
 * child per row, and then works out TotalRowCount for IReportTotalRowCount. GetId and GetCount run
 * separate CommandBase commands against the same view with the same filter text. The Try* methods
 * wrap the getters and return exceptions as a Mensagem.
 */
using Csla;
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using Csla.Data;
using OtimizaCoreSF;

namespace SIV.Library.SERPRO.Tabelas.EspeciesSerpro
{
    [Serializable()]
	public class EspecieSerproViewListInfo : ReadOnlyListBase<EspecieSerproViewListInfo, EspecieSerproViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region List Management
        private EspecieSerproViewListInfo()
        {
            // Evita a criação com "new"
        }

        /// <summary>
        /// rowStart and rowEnd of 0 turn paging off, so the whole filtered view is read.
        /// </summary>
        public static EspecieSerproViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty, 0, 0);
        }

        public static EspecieSerproViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

        public static EspecieSerproViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // Only the sort order passes through FilterParser.Parse; the filter text goes into the
            // WHERE clause as given. RetrieveTotalRowCount is always true from here.
            return DataPortal.Fetch<EspecieSerproViewListInfo>(new FilterCriteria(filter, OtimizaCsla.FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        /// <summary>
        /// Builds an equality filter with FilterParser.Format and returns a list, which is empty
        /// when no row matches.
        /// </summary>
        public static EspecieSerproViewListInfo GetById(Guid id)
        {
            return Get(OtimizaCsla.FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        public static EspecieSerproViewListInfo GetByCodigo(string codigo)
        {
            return Get(OtimizaCsla.FilterParser.Format("Codigo = '{0}'", codigo));
        }

        /// <summary>
        /// ExecuteScalar takes the Id of the first row returned, with no ORDER BY, and the result
        /// is Guid.Empty when nothing matches.
        /// </summary>
        public static Guid GetId(string filter)
        {
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        public static Int32 GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        /// <summary>
        /// Wraps this list in a sortable view over the same items; sorting the view leaves this
        /// list's order unchanged.
        /// </summary>
        public SortedBindingList<EspecieSerproViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<EspecieSerproViewChildInfo>(this);
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Notifications are off and the list is unlocked only while rows are added; both are
            // restored after the connection is closed.
            RaiseListChangedEvents = false;
            IsReadOnly = false;
            using (var cn = new SqlConnection(Database.MELMELINConnection))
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
            var whereClause = string.Empty;
            // An empty filter or sort order leaves that clause out of the SQL.
            if (criteria.Filter != string.Empty)
                whereClause = " WHERE " + criteria.Filter;

            string orderByClause = string.Empty;
            if (criteria.SortOrder != string.Empty)
                orderByClause = " ORDER BY " + criteria.SortOrder;

            string commandText = string.Empty;
            // RowEnd > 0 turns paging on. With RowStart 1 a plain TOP RowEnd is enough. Otherwise
            // ROW_NUMBER numbers the filtered rows by the sort order, or in no set order if none
            // is given, and the outer WHERE keeps Row from RowStart to RowEnd. Example: RowStart
            // 21 and RowEnd 40 return at most rows 21 to 40, which is 20 rows.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                    commandText = string.Format("SELECT TOP {0} * FROM dbo.SivWin_TabelaEspecieSerpro_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, whereClause, orderByClause);
                else
                    commandText = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SivWin_TabelaEspecieSerpro_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", orderByClause != string.Empty ? orderByClause : " ORDER BY (SELECT NULL)", whereClause, criteria.RowStart, criteria.RowEnd);
            }
            else
            {
                // Without RowEnd, RowStart is ignored and every matching row is read.
                commandText = string.Format("SELECT * FROM dbo.SivWin_TabelaEspecieSerpro_View WITH (NOLOCK) {0}{1}", whereClause, orderByClause);
            }

            using (var cmd = cn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = commandText;
                using (var dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each child is built straight from the reader's current row.
                        this.Add(EspecieSerproViewChildInfo.Get(dr));
                    }
                }
            }

            // TotalRowCount starts as the number of rows read. For a page where RowStart and
            // RowEnd are both set and different, a full page means more rows may follow, so the
            // real count is queried. A short page is the last one, so the total is the rows before
            // it plus the rows read. Example: RowStart 21 and RowEnd 40 with 12 rows read gives 12
            // + 21 - 1 = 32; with 20 rows read, GetCount runs.
            _totalRowCount = Count;
            if ((criteria.RowStart > 0) && (criteria.RowEnd > 0) && (criteria.RowStart != criteria.RowEnd))
            {
                if ((criteria.RowEnd - criteria.RowStart + 1) == Count)
                {
                    // Get always passes true, so each full page costs one extra count query over
                    // the same filter.
                    if (criteria.RetrieveTotalRowCount)
                        _totalRowCount = GetCount(criteria.Filter);
                }
                else
                    _totalRowCount = Count + criteria.RowStart - 1;
            }
        }

        /// <summary>
        /// Serializable so it can cross the data portal; SortOrder holds the already-parsed text.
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
        #endregion

        #region Find
        
        /// <summary>
        /// Linear search over the loaded rows only; it throws ArgumentException instead of
        /// returning null when the Id is not in this list.
        /// </summary>
        public EspecieSerproViewChildInfo FindBy(Guid id)
        {
           foreach (var child in this)
            {
                if (child.Id.Equals(id))
                    return child;
            }

            throw new ArgumentException("Elemento não encontrado na lista");
        }
        #endregion 

        /// <summary>
        /// Written only by ExecuteFetch and read through TotalRowCount.
        /// </summary>
        private int _totalRowCount;

        #region Command

        /// <summary>
        /// Runs through the data portal like the fetch; _id keeps Guid.Empty when the query returns
        /// no row.
        /// </summary>
        [Serializable()]
        private class GetIdCommand : CommandBase
        {
            private Guid _id = Guid.Empty;
            public Guid Id { get { return _id; } }

            private string _filter;
            public GetIdCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                using (var cn = new SqlConnection(Database.MELMELINConnection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cn, ex);
                    }

                    using (var cmd = cn.CreateCommand())
                    {
                        var commandText = "SELECT Id FROM dbo.SivWin_TabelaEspecieSerpro_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                            commandText += " WHERE " + _filter;

                        cmd.CommandType = System.Data.CommandType.Text;
                        cmd.CommandText = commandText;
                        object id = cmd.ExecuteScalar();
                        // ExecuteScalar returns null when the query yields no rows, which leaves
                        // _id unchanged.
                        if (id != null)
                        {
                            _id = (Guid)id;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same WHERE text as the fetch but no paging or ordering, so the count covers the
        /// whole filtered view.
        /// </summary>
        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            private int _count;

            public int Count { get { return _count; } }

            private string _filter = string.Empty;

            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                using (var cn = new SqlConnection(Database.MELMELINConnection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cn, ex);
                    }

                    using (var cmd = cn.CreateCommand())
                    {
                        var commandText = "SELECT count(*) FROM dbo.SivWin_TabelaEspecieSerpro_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                            commandText += " WHERE " + _filter;

                        cmd.CommandType = System.Data.CommandType.Text;
                        cmd.CommandText = commandText;
                        object count = cmd.ExecuteScalar();
                        if (count != null)
                        {
                            // COUNT(*) always returns one row of type int, so the direct cast
                            // holds.
                            _count = (int)count;
                        }
                    }
                }
            }
        }
        #endregion

        #region IReportTotalRowCount implementation

        public Int32 TotalRowCount
        {
            get { return _totalRowCount; }
        }

        #endregion

        #region Métodos Try
        /// <summary>
        /// Each Try wrapper sets businessObject to null first, so on failure the caller gets null
        /// plus the message built by CatchGetBlock.
        /// </summary>
        public static Mensagem TryGet(string filter,
                                      out EspecieSerproViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();

            businessObject = null;
            try
            {
                businessObject = EspecieSerproViewListInfo.Get(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
                return msg;
            }

            return msg;
        }

        public static Mensagem TryGet(string filter,
                              string sortOrder,
                              out EspecieSerproViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();

            businessObject = null;
            try
            {
                businessObject = EspecieSerproViewListInfo.Get(filter, sortOrder);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
                return msg;
            }

            return msg;
        }

        public static Mensagem TryGet(string filter,
                           string sortOrder,
                           int rowStart,
                           int rowEnd,
                           out EspecieSerproViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();

            businessObject = null;
            try
            {
                businessObject = EspecieSerproViewListInfo.Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
                return msg;
            }

            return msg;
        }

        public static Mensagem TryGetById(Guid id, out EspecieSerproViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();

            businessObject = null;
            try
            {
                businessObject = EspecieSerproViewListInfo.GetById(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
                return msg;
            }

            return msg;
        }

        public static Mensagem TryGetByCodigo(string codigo, out EspecieSerproViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();

            businessObject = null;
            try
            {
                businessObject = EspecieSerproViewListInfo.GetByCodigo(codigo);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
                return msg;
            }

            return msg;
        }

        /// <summary>
        /// count stays 0 when the query fails; check the returned Mensagem to tell that apart from
        /// a real count of zero.
        /// </summary>
        public static Mensagem TryGetCount(string filter, out int count)
        {
            Mensagem msg = new Mensagem();
            count = 0;
            try
            {
                count = EspecieSerproViewListInfo.GetCount(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
                return msg;
            }

            return msg;
        }
        #endregion
    }
}
