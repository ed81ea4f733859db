/*
 * Loads a read-only, optionally paged list of rows from
 * dbo.SivWin_TabelaTipoCarroceriaSerpro_View, plus count and single-Id lookups over the same view.
 * Every Get overload funnels into the four-argument Get, which parses the sort text and sends a
 * FilterCriteria through the data portal to DataPortal_Fetch and ExecuteFetch. The filter and sort
 * strings are pasted into the SQL text as given. After paging, ExecuteFetch may call GetCount to
 * fill TotalRowCount. The TryGet wrappers turn exceptions into a Mensagem instead of throwing.
 */
using System;
using System.Linq;
using Csla;
using Csla.Data;
using System.Data.SqlClient;
using OtimizaCoreSF;
using OtimizaCsla;

namespace SIV.Library.SERPRO.Tabelas.TiposCarroceriasSerpro
{
    [Serializable()]
    public class TipoCarroceriaSerproViewListInfo : ReadOnlyListBase<TipoCarroceriaSerproViewListInfo, TipoCarroceriaSerproViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
		#region Business Methods

        /// <summary>
        /// Reported through IReportTotalRowCount; it can exceed Count when only one page was
        /// fetched.
        /// </summary>
        private int _totalRowCount = 0;

        #endregion

		#region Factory Methods

        private TipoCarroceriaSerproViewListInfo()
        { }

        /// <summary>
        /// Factory method. Loads the list of TipoCarroceriaSerproViewChildInfo matching the filter.
        /// </summary>
        public static TipoCarroceriaSerproViewListInfo Get(string filter)
        {
            // rowStart and rowEnd of 0 disable paging, so every matching row is loaded.
            return Get(filter, string.Empty, 0, 0);
        }

        public static TipoCarroceriaSerproViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

        public static TipoCarroceriaSerproViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // RetrieveTotalRowCount is always true from here, so a full page always triggers an
            // extra count query.
            return DataPortal.Fetch<TipoCarroceriaSerproViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        public static TipoCarroceriaSerproViewListInfo GetById(Guid id)
        {
            // The result is a list that holds at most the rows whose Id matches, not a single
            // item.
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        public static TipoCarroceriaSerproViewListInfo GetByCodigo(string codigo)
        {
            return Get(FilterParser.Format("Codigo = '{0}'", codigo));
        }

        public static Guid GetId(string filter)
        {
            // Runs a separate query; it does not use any list that is already loaded.
            GetIdCommand result = DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter));
            return result.Id;
        }

        public static int GetCount(string filter)
        {
            GetCountCommand result = DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));
            return result.Count;
        }

        public SortedBindingList<TipoCarroceriaSerproViewChildInfo> GetSortedList()
        {
            // The sorted list is a view over this list, so sorting it leaves this list's own order
            // unchanged.
            return new SortedBindingList<TipoCarroceriaSerproViewChildInfo>(this);
        }

		#endregion

		#region Data Access

        [Serializable()]
        private class FilterCriteria
        {
            /// <summary>
            /// 1-based row numbers, inclusive at both ends; a RowEnd of 0 means no paging.
            /// </summary>
            public int RowStart = 0;
            public int RowEnd = 0;
            public bool RetrieveTotalRowCount = false;
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;

            public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd,
                                  bool retrieveTotalRowCount)
            {
                Filter = filter;
                SortOrder = sortOrder;
                RowStart = rowStart;
                RowEnd = rowEnd;
                RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }

        /// <summary>
        /// Called by the server-side DataPortal to load the list.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Notifications stay off and the list stays writable only while ExecuteFetch adds
            // rows.
            this.RaiseListChangedEvents = false;
            IsReadOnly = false;
            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // Only the failure to open the connection is wrapped; query errors reach the
                    // caller unchanged.
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Retrieves the TipoCarroceriaSerproViewChildInfo objects matching the criteria.
        /// </summary>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string whereClause2 = string.Empty;
            // The filter is used as raw SQL after WHERE, so it must already be valid SQL for this
            // view.
            if (criteria.Filter != string.Empty)
            {
                whereClause2 = " WHERE " + criteria.Filter;
            }

            string orderBy = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                orderBy = " ORDER BY " + criteria.SortOrder;
            }

            string query2 = string.Empty;
            if (criteria.RowEnd > 0)
            {
                // The first page needs no row numbering: with RowStart 1 and RowEnd 20, TOP 20
                // applied after the ORDER BY gives rows 1 to 20.
                if (criteria.RowStart == 1)
                {
                    query2 = string.Format("SELECT TOP {0} * FROM dbo.SivWin_TabelaTipoCarroceriaSerpro_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, whereClause2, orderBy);
                }
                else
                {
                    // ROW_NUMBER needs an OVER clause, so without a sort order it uses ORDER BY
                    // (SELECT NULL) and the row order is not defined. With RowStart 11 and RowEnd
                    // 20 this keeps Row 11 through 20. A RowStart of 0 also lands here and returns
                    // rows 1 through RowEnd.
                    query2 = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SivWin_TabelaTipoCarroceriaSerpro_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                        (orderBy != string.Empty ? orderBy : " ORDER BY (SELECT NULL)"), whereClause2, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                // With RowEnd 0 or negative, RowStart is ignored and every matching row is
                // returned.
                query2 = string.Format("SELECT * FROM dbo.SivWin_TabelaTipoCarroceriaSerpro_View WITH (NOLOCK) {0}{1}", whereClause2, orderBy);
            }
            using (SqlCommand cmd = cn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = query2;
                using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each reader row becomes one child object built by the child class from
                        // the current record.
                        this.Add(TipoCarroceriaSerproViewChildInfo.Get(dr));
                    }
                }
            }

            // totalRowCount: if we have a collection but no row criteria, it will be
            // set to the count of items in the collection.
            _totalRowCount = this.Count;

            // if we had row criteria, we need to get the db count
            if (criteria.RowStart > 0 && criteria.RowEnd > 0 &&
                criteria.RowStart != criteria.RowEnd)
            {
                // For RowStart 11 and RowEnd 20, getting 10 rows means more rows may exist, so the
                // total comes from a count query. Getting 4 rows gives a total of 4 + 10 = 14.
                // When RowStart equals RowEnd, or RowStart is 0, the total stays equal to Count.
                if (((criteria.RowEnd - criteria.RowStart) + 1) == this.Count)
                {
                    // if we got back the same number of rows as in the total row range,
                    // we don't know the total - re-query to get actual count
                    if (criteria.RetrieveTotalRowCount)
                        _totalRowCount = GetCount(criteria.Filter);
                }
                else
                {
                    // we got back fewer rows than the range, so this is the last page
                    // and the total is the rows before it plus the rows returned
                    _totalRowCount = this.Count + (criteria.RowStart - 1);
                }
            }
        }

        /// <summary>
        /// Linear scan of the loaded items only. A missing Id throws ArgumentException rather than
        /// returning null.
        /// </summary>
        public TipoCarroceriaSerproViewChildInfo FindBy(Guid id)
        {
            foreach (TipoCarroceriaSerproViewChildInfo info in this)
            {
                if (info.Id.Equals(id))
                    return info;
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        /// <summary>
        /// Valid only after a fetch; see ExecuteFetch for how it is worked out.
        /// </summary>
        public int TotalRowCount
        {
            get
            {
                return _totalRowCount;
            }
        }

        #endregion

        #region Data Access - GetCount

        /// <summary>
        /// Retrieves the number of rows matching the filter.
        /// </summary>
        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            /// <summary>
            /// Stays 0 if the scalar result is null.
            /// </summary>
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
                    using (SqlCommand cmd = cn.CreateCommand())
                    {
                        string whereClause = "SELECT count(*) FROM dbo.SivWin_TabelaTipoCarroceriaSerpro_View WITH (NOLOCK)";
                        // Uses the same raw filter text as ExecuteFetch, so both queries count the
                        // same rows.
                        if (_filter != string.Empty) whereClause += " WHERE " + _filter;

                        cmd.CommandType = System.Data.CommandType.Text;
                        cmd.CommandText = whereClause;
                        // COUNT(*) always returns one row, so the result is the matching row
                        // count; the cast assumes a SQL int.
                        object result = cmd.ExecuteScalar();
                        if (result != null)
                            _count = (int)result;
                    }
                }
            }
        }

		#endregion

		#region Data Access - GetId

        /// <summary>
        /// Retrieves the Id of the first row matching the filter.
        /// </summary>
        [Serializable()]
        private class GetIdCommand : CommandBase
        {
            /// <summary>
            /// Stays Guid.Empty when no row matches, because ExecuteScalar returns null for an
            /// empty result.
            /// </summary>
            private Guid _id = Guid.Empty;
            public Guid Id
            {
                get { return _id; }
            }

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
                    using (SqlCommand cmd = cn.CreateCommand())
                    {
                        string whereClause = "SELECT Id FROM dbo.SivWin_TabelaTipoCarroceriaSerpro_View WITH (NOLOCK)";
                        if (_filter != string.Empty) whereClause += " WHERE " + _filter;

                        cmd.CommandType = System.Data.CommandType.Text;
                        cmd.CommandText = whereClause;
                        // ExecuteScalar reads only the first column of the first row. With no
                        // ORDER BY, which matching row comes first is not defined when several
                        // match.
                        object id = cmd.ExecuteScalar();
                        if (id != null)
                            _id = (System.Guid)id;
                    }
                }
            }
        }

        #endregion


        #region Retornando Mensagens de Exceção da DLL

        /// <summary>
        /// Calls Get(filter) and never throws. On failure businessObject stays null and the handler
        /// fills msg, so callers check msg rather than catching.
        /// </summary>
        public static Mensagem TryGet(string filter, out TipoCarroceriaSerproViewListInfo businessObject)
        {
            var msg = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }

            return msg;
        }


        /// <summary>
        /// Same pattern as the filter-only overload, adding a sort order.
        /// </summary>
        public static Mensagem TryGet(string filter, string sortOrder, out TipoCarroceriaSerproViewListInfo businessObject)
        {
            var msg = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(filter, sortOrder);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }

            return msg;
        }


        /// <summary>
        /// Same pattern with paging; the row arguments keep the meaning they have in Get.
        /// </summary>
        public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out TipoCarroceriaSerproViewListInfo businessObject)
        {
            var msg = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }

            return msg;
        }


        /// <summary>
        /// On failure businessObject stays null, and the error is reported only through msg.
        /// </summary>
        public static Mensagem TryGetById(Guid id, out TipoCarroceriaSerproViewListInfo businessObject)
        {
            var msg = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = GetById(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }

            return msg;
        }


        /// <summary>
        /// On failure businessObject stays null, and the error is reported only through msg.
        /// </summary>
        public static Mensagem TryGetByCodigo(string codigo, out TipoCarroceriaSerproViewListInfo businessObject)
        {
            var msg = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = GetByCodigo(codigo);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }

            return msg;
        }


        /// <summary>
        /// count stays 0 on failure, so a 0 result alone does not tell "no rows" from "error";
        /// check msg.
        /// </summary>
        public static Mensagem TryGetCount(string filter, out int count)
        {
            var msg = new Mensagem();
            count = 0;

            try
            {
                count = GetCount(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }

            return msg;
        }

        #endregion
    }
}
