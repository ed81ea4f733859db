/*
 * Loads read-only lists of rows from the dbo.SivWin_TabelaEscopoSerpro_View view in the MELMELIN
 * database, with an optional filter, sort order and row range. Each static Get overload ends in
 * the four-argument form, which sends a FilterCriteria through the CSLA DataPortal.
 * DataPortal_Fetch then opens the connection, and ExecuteFetch builds the SQL text, turns each row
 * into a child item and works out TotalRowCount. GetId and GetCount run their own commands against
 * the same view with the same filter text, returning a single Id or a row count.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using PrincipalLibrary;
using Csla;
using Csla.Data;
using OtimizaCsla;

namespace SIV.Library 
{
    [Serializable()]
    public partial class EscopoMELMELINSerproViewListInfo : ReadOnlyListBase<EscopoMELMELINSerproViewListInfo, EscopoMELMELINSerproViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        /// <summary>
        /// Number of rows matching the filter as far as the last fetch could tell; the end of
        /// ExecuteFetch shows how it is derived.
        /// </summary>
        private int _totalRowCount;

        #region Singleton / Constructors
        private EscopoMELMELINSerproViewListInfo()
        {}

        public static EscopoMELMELINSerproViewListInfo Get(string filter)
        {
            return Get(filter, String.Empty);
        }

        public static EscopoMELMELINSerproViewListInfo Get(string filter, string sortOrder)
        {
            // A row range of 0 to 0 means no paging, so the whole filtered view is returned.
            return Get(filter, sortOrder, 0, 0);
        }

        public static EscopoMELMELINSerproViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // Always asks for the total count, so a fetch that returns a full page also runs a
            // count query.
            return DataPortal.Fetch<EscopoMELMELINSerproViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        public static EscopoMELMELINSerproViewListInfo GetById(Guid id)
        {
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        public static EscopoMELMELINSerproViewListInfo GetByCodigo(long codigo)
        {
            return Get(FilterParser.Format("Codigo = {0}", codigo));
        }

        public static EscopoMELMELINSerproViewListInfo GetByDescricao(string descricao)
        {
            // Matches the view's Nome column with the given text.
            return Get(FilterParser.Format("Nome = '{0}'", descricao));
        }

        public static EscopoMELMELINSerproViewListInfo GetByCodigoAlteracao(string alteracaoCodigo, string alteracaoPermitidaTipo)
        {
            return Get(FilterParser.Format("AlteracaoPermitidaCodigo = '{0}' AND AlteracaoPermitidaTipo = '{1}'", alteracaoCodigo, alteracaoPermitidaTipo));
        }

        public static Guid GetId(string filter)
        {
            // Returns Guid.Empty when the filter matches no row; with several matches, whichever
            // row the server returns first wins.
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        public static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }
        #endregion

        #region Gets
        public SortedBindingList<EscopoMELMELINSerproViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<EscopoMELMELINSerproViewChildInfo>(this);
        }

        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }
        #endregion

        #region Data Portal

        /// <summary>
        /// Marked serializable because the DataPortal may carry criteria across process boundaries.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = String.Empty;
            public string SortOrder = String.Empty;
            public int RowStart;
            public int RowEnd;
            public bool RetrieveTotalRowCount;

            public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
            {
                Filter = filter; SortOrder = sortOrder; RowStart = rowStart; RowEnd = rowEnd; RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }

        // Called when retrieving data from data portal.
        void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Change events are silenced and the read-only flag lifted only while rows are added;
            // both are restored after the connection is disposed.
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
                    // A failed Open is rethrown wrapped together with the connection, so callers
                    // see a DatabaseConnectionException instead of the raw error.
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string strFilter = String.Empty;
            if (criteria.Filter != String.Empty)
            {
                strFilter = " WHERE " + criteria.Filter;
            }

            string strSortOrder = String.Empty;
            if (criteria.SortOrder != String.Empty)
            {
                strSortOrder = " ORDER BY " + criteria.SortOrder;
            }

            string strCmd = String.Empty;
            // A RowEnd of 0 skips paging. With RowStart 1, a plain TOP RowEnd is enough. Any other
            // start numbers the rows by the sort order and keeps Row RowStart to RowEnd, so 11 to
            // 20 returns rows 11 through 20, and a start of 0 behaves like 1.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    strCmd = string.Format("SELECT TOP {0} * FROM dbo.SivWin_TabelaEscopoSerpro_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, strFilter, strSortOrder);
                }
                else
                {
                    // ROW_NUMBER needs an ORDER BY, so with no sort order rows are numbered in no
                    // particular order. The outer TOP RowEnd never trims the range, because at
                    // most RowEnd - RowStart + 1 rows pass the Row filter.
                    strCmd = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SivWin_TabelaEscopoSerpro_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", strSortOrder == String.Empty ? " ORDER BY (SELECT NULL)" : strSortOrder, strFilter, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                strCmd = string.Format("SELECT * FROM dbo.SivWin_TabelaEscopoSerpro_View WITH (NOLOCK) {0}{1}", strFilter, strSortOrder);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = strCmd;
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        Add(EscopoMELMELINSerproViewChildInfo.Get(dr));
                    }
                }
            }
            _totalRowCount = this.Count;
            // Without a real range (either bound 0, or both equal), the total is just the rows
            // read. A full page, such as 11 to 20 returning 10 rows, means more rows may follow,
            // so the total is counted on the server. A short page, such as 4 rows starting at 11,
            // means the view ends there and the total is 4 + 11 - 1 = 14.
            if (criteria.RowStart > 0 && criteria.RowEnd > 0 && criteria.RowStart != criteria.RowEnd)
            {
                if (criteria.RowEnd - criteria.RowStart + 1 == this.Count)
                {
                    if (criteria.RetrieveTotalRowCount)
                    {
                        // The count uses the filter only; sort order and range play no part.
                        _totalRowCount = GetCount(criteria.Filter);
                    }
                    else
                    {
                        // Reached only when RetrieveTotalRowCount is false, which none of the Get
                        // overloads pass.
                        _totalRowCount = this.Count;
                    }
                }
                else
                {
                    _totalRowCount = this.Count + criteria.RowStart - 1;
                }
            }
        }
        #endregion

        #region Find /indexer
        public EscopoMELMELINSerproViewChildInfo FindBy(Guid id)
        {
            // Linear scan of the rows already loaded; throws ArgumentException instead of
            // returning null when the id is absent.
            foreach (EscopoMELMELINSerproViewChildInfo item in this)
            {
                if (item.Id.Equals(id))
                {
                    return item;
                }
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }
        #endregion

        [Serializable()]
        private class GetIdCommand : CommandBase
        {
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

                    string strCmd = "SELECT Id FROM dbo.SivWin_TabelaEscopoSerpro_View WITH (NOLOCK)";
                    if (_filter != String.Empty)
                    {
                        strCmd = strCmd + " WHERE " + _filter;
                    }

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        cm.CommandType = CommandType.Text;
                        cm.CommandText = strCmd;

                        // ExecuteScalar yields the first column of the first row, or null when
                        // nothing matches, in which case Id stays Guid.Empty.
                        object obj = cm.ExecuteScalar();
                        if (obj != null)
                        {
                            _id = (Guid)obj;
                        }
                    }
                }
            }
        }

        [Serializable()]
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
                        throw new DatabaseConnectionException(cn, ex);
                    }

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string strCmd = "SELECT count(*) FROM dbo.SivWin_TabelaEscopoSerpro_View WITH (NOLOCK)";
                        if (_filter != String.Empty)
                        {
                            strCmd = strCmd + " WHERE " + _filter;
                        }

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = strCmd;

                        // count(*) comes back as an int; a null result leaves Count at 0.
                        object result = cm.ExecuteScalar();
                        if (result != null)
                        {
                            _count = (int)result;
                        }
                    }
                }
            }
        }

    }
}
