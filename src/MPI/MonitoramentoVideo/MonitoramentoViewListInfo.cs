/*
 * Read-only list of MonitoramentoViewChildInfo rows queried from dbo.ViewMonitoramentos with
 * caller-supplied WHERE and ORDER BY text. The Get overloads build a FilterCriteria and go through
 * DataPortal to DataPortal_Fetch, which composes either a plain SELECT or a ROW_NUMBER paging
 * query and adds one child per row. For paged fetches TotalRowCount comes from a separate
 * GetCountCommand; otherwise it equals the number of rows loaded. Two small command objects run
 * scalar queries against the same view for a row count and for a single process id.
 */
using System;
using Csla;
using Csla.Data;
using System.Data.SqlClient;
using OtimizaCsla;
using Csla.Core;

namespace SIV.Library.MPI.MonitoramentoVideo
{
    #region MonitoramentoViewListInfo

    [Serializable]
    public class MonitoramentoViewListInfo :
      ReadOnlyListBase<MonitoramentoViewListInfo, MonitoramentoViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        /// <summary>
        /// Exposed through TotalRowCount for IReportTotalRowCount, so a paging control can know the
        /// size of the whole filtered set, not just the current page.
        /// </summary>
        int _totalRowCount;

        #region Construtores

        private MonitoramentoViewListInfo() { /* empty */ }

        #endregion

        #region Get

        /// <summary>
        /// RowEnd of 0 selects the unpaged query; a positive RowEnd selects the paging query using
        /// RowStart and RowEnd as inclusive row numbers.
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

        public static MonitoramentoViewListInfo Get()
        {
            return Get(string.Empty, string.Empty);
        }

        public static MonitoramentoViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        public static MonitoramentoViewListInfo Get(string filter, string sortOrder)
        {
            return DataPortal.Fetch<MonitoramentoViewListInfo>(new FilterCriteria(filter, sortOrder, 0, 0, false));
        }

        /// <summary>
        /// Paging needs an ORDER BY because ROW_NUMBER requires one; a zero start, an end before
        /// the start or an empty sort order throws before any query is made.
        /// </summary>
        public static MonitoramentoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            if (rowStart == 0)
                throw new Exception("RowStart deve ser maior que 0");

            if (rowEnd < rowStart)
                throw new Exception("RowEnd deve ser maior que RowStart");

            if (sortOrder == String.Empty)
                throw new Exception("SortOrder deve ser informado");

            return DataPortal.Fetch<MonitoramentoViewListInfo>(new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));
        }

        /// <summary>
        /// Returns a sorted view wrapping this list, so sorting changes neither the list's own
        /// order nor its contents.
        /// </summary>
        public SortedBindingList<MonitoramentoViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<MonitoramentoViewChildInfo>(this);
        }

        #endregion

        #region GetCount

        /// <summary>
        /// Runs through DataPortal like the fetch, so the count is computed where the data access
        /// runs; Count stays 0 if no result comes back.
        /// </summary>
        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            private int _count;
            private string _filter = string.Empty;

            public int Count
            {
                get { return _count; }
            }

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
                        throw new DatabaseConnectionException(cn, ex);
                    }

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        // The filter text is appended after WHERE exactly as given, so it must be
                        // valid SQL against the view's columns.
                        string filter = "SELECT count(*) FROM dbo.ViewMonitoramentos WITH (NOLOCK)";

                        if (_filter != string.Empty)
                        {
                            filter += " WHERE " + _filter;
                        }

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = filter;

                        object result = cm.ExecuteScalar();
                        if (result != null)
                        {
                            _count = (int)result;
                        }
                    }
                }
            }
        }

        public static int GetCount()
        {
            return GetCount(string.Empty);
        }

        public static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(
              new GetCountCommand(filter)).Count;
        }

        #endregion

        #region GetProcessoId

        /// <summary>
        /// Returns the ProcessoId of the first row matching the filter, or 0 if nothing matches.
        /// </summary>
        [Serializable]
        private class GetProcessoIdCommand : CommandBase
        {
            private int _processoId;
            private string _filter;

            public int ProcessoId
            {
                get { return _processoId; }
            }

            public GetProcessoIdCommand(string filter)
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
                        string filter = "SELECT ProcessoId FROM dbo.ViewMonitoramentos WITH (NOLOCK)";

                        if (_filter != string.Empty)
                        {
                            filter += " WHERE " + _filter;
                        }

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = filter;

                        // ExecuteScalar returns only the first column of the first row, so with
                        // several matches only one id is returned, and with none it returns null
                        // and the id stays 0.
                        object result = cm.ExecuteScalar();
                        if (result != null)
                        {
                            _processoId = (int)result;
                        }
                    }
                }
            }
        }

        public static int GetProcessoId(string filter)
        {
            return DataPortal.Execute<GetProcessoIdCommand>(
              new GetProcessoIdCommand(filter)).ProcessoId;
        }

        #endregion

        #region Acesso a Dados

        /// <summary>
        /// List-changed events are silenced and the read-only flag is lifted so Add can be used
        /// while loading; both are restored after the connection is closed.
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
        /// Builds optional WHERE and ORDER BY clauses from the criteria; empty strings add nothing.
        /// </summary>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string filter = string.Empty;
            if (criteria.Filter != string.Empty)
            {
                filter = " WHERE " + criteria.Filter;
            }

            string sort = string.Empty;
            if (criteria.SortOrder != String.Empty)
            {
                sort = " ORDER BY " + criteria.SortOrder;
            }

            string command = string.Empty;
            // For example RowStart 11 and RowEnd 20 with sort Nome give ROW_NUMBER() OVER ( ORDER
            // BY Nome) and keep rows numbered 11 to 20, at most 10 rows; TOP 20 never cuts those.
            if (criteria.RowEnd > 0)
            {
                //Obs: Para o retorno dos dados é nescessário a ordenação
                command = String.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.ViewMonitoramentos WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                      sort, filter, criteria.RowStart, criteria.RowEnd);
            }
            else
            {
                // Unpaged form: the sort, if any, applies to the whole result.
                command = string.Format("SELECT * FROM dbo.ViewMonitoramentos WITH (NOLOCK) {0}{1}", filter, sort);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = command;

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // Each MonitoramentoViewChildInfo copies the current row, so rows appear in
                    // the list in the order the query returned them.
                    while (dr.Read())
                    {
                        Add(MonitoramentoViewChildInfo.Get(dr));
                    }
                }
            }

            // A paged fetch with RetrieveTotalRowCount issues an extra count query with the same
            // filter; a paged fetch without it leaves the total at 0, and an unpaged fetch uses
            // the loaded row count.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                    _totalRowCount = GetCount(criteria.Filter);
            }
            else
            {
                _totalRowCount = this.Count;
            }

        }

        #endregion

        #region Métodos Uteis

        /// <summary>
        /// Linear search that returns the first item with that id and throws ArgumentException when
        /// none matches, instead of returning null.
        /// </summary>
        public MonitoramentoViewChildInfo FindBy(int processoId)
        {
            foreach (MonitoramentoViewChildInfo item in this)
            {
                if (item.ProcessoId.Equals(processoId))
                {
                    return item;
                }
            }

            throw new ArgumentException("Elemento não encontrado na lista");
        }

        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        #endregion

        /// <summary>
        /// Fetches, unsorted and unpaged, the rows matching the filter text FilterParser.Format
        /// builds from the template and the id.
        /// </summary>
        public static MonitoramentoViewListInfo GetByProcessoId(int processoId)
        {
            return Get(FilterParser.Format("ProcessoId = {0}", processoId));
        }
    }

    #endregion
}
