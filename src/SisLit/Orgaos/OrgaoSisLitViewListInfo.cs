/*
 * Loads read-only lists of organs from the dbo.SISLIT_ViewOrgaos view, either all matching rows or
 * one page at a time, and also answers count and single-name lookups on the same view. Every
 * public Get overload builds a FilterCriteria and hands it to the CSLA DataPortal, which calls
 * DataPortal_Fetch. That method opens a connection, and ExecuteFetch turns the criteria into SQL
 * text, reads each row into an OrgaoSisLitViewChildInfo and sets the total row count. Filter and
 * sort strings are pasted into the SQL text as given, so callers must pass valid SQL fragments.
 * GetCount and GetNomeIdentificacaoRapida run separate CSLA commands, each on its own connection.
 */
using System;
using Csla;
using Csla.Core;
using Csla.Data;
using System.Data;
using System.Data.SqlClient;
using OtimizaCoreSF;

namespace SIV.Library.SisLit.Orgaos
{
    /// <summary>
    /// Read-only list of organ rows that also exposes TotalRowCount through IReportTotalRowCount,
    /// so a pager can know how many rows match beyond the page it holds.
    /// </summary>
    [Serializable()]
    public class OrgaoSisLitViewListInfo : ReadOnlyListBase<OrgaoSisLitViewListInfo, OrgaoSisLitViewChildInfo>,
                                          IReportTotalRowCount
    {
        #region Factory Methods

        /// <summary>
        /// Number of rows matching the filter. For a full load it is this list's own row count; for
        /// a paged load it comes from a separate count query. It stays 0 for a paged load with
        /// RetrieveTotalRowCount false.
        /// </summary>
        private int _totalRowCount;

        /// <summary>
        /// Private, so instances come only from the static Get methods through the DataPortal.
        /// </summary>
        private OrgaoSisLitViewListInfo()
        { /* Require use of factory methods */ }

        /// <summary>
        /// Loads every row of the view with no WHERE and no ORDER BY, in whatever order the server
        /// returns.
        /// </summary>
        public static OrgaoSisLitViewListInfo Get()
        {
            return Get(string.Empty,string.Empty);
        }

        /// <summary>
        /// Loads all rows matching a raw SQL WHERE fragment, unsorted.
        /// </summary>
        public static OrgaoSisLitViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        /// <summary>
        /// Pega todos os órgãos
        /// </summary>
        public static OrgaoSisLitViewListInfo Get(string filter, string sortOrder)
        {
            // RowStart and RowEnd of 0 send ExecuteFetch down its non-paged branch. There,
            // TotalRowCount is taken from Count and the false flag is never read.
            return DataPortal.Fetch<OrgaoSisLitViewListInfo>(new FilterCriteria(filter, sortOrder, 0, 0, false));
        }

        /// <summary>
        /// Pega os órgãos paginaveis
        /// </summary>
        public static OrgaoSisLitViewListInfo Get(string filter,
                                                               string sortOrder,
                                                               int rowStart,
                                                               int rowEnd)
        {
            // A paged load needs a nonzero start, an end not below the start and a sort order,
            // because ROW_NUMBER() OVER needs an ORDER BY. For example, rowStart 11 and rowEnd 20
            // return the 10 rows numbered 11 to 20.
            if (rowStart == 0)
                throw new Exception("RowStart deve ser maior que 0");
            if (rowEnd < rowStart)
                throw new Exception("RowEnd deve ser maior que RowStart");
            if (sortOrder == string.Empty)
                throw new Exception("SortOrder deve ser informado");

            // Passing true makes ExecuteFetch also run GetCount with the same filter, so
            // TotalRowCount holds the full match count, not the page size.
            return DataPortal.Fetch<OrgaoSisLitViewListInfo>
                                    (new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));
        }

        #endregion

        /// <summary>
        /// Retona uma lista sortable dos órgãos
        /// </summary>
        public SortedBindingList<OrgaoSisLitViewChildInfo> GetSortedList()
        {
            // SortedBindingList view over this list, letting bound controls sort the read-only
            // items while the list keeps its fetched order.
            return new SortedBindingList<OrgaoSisLitViewChildInfo>(this);
        }

        //*****************************************************
        //
        /// <summary>
        /// Pega o numero total de itens no banco
        /// </summary>
        //
        //*****************************************************
        public static int GetCount()
        {
            // An empty filter means no WHERE clause, so this counts every row of the view.
            return GetCount(string.Empty);
        }

        //*****************************************************
        //
        /// <summary>
        /// Pega o número total de itens que atendem o filtro informado
        /// </summary>
        //
        //*****************************************************
        public static int GetCount(string filter)
        {
            // Runs GetCountCommand through the DataPortal and returns its Count. The filter is the
            // same raw WHERE fragment that Get uses.
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        /// <summary>
        /// Returns NomeIdentificacaoRapida from the first row the view yields for the filter, or an
        /// empty string when no row matches.
        /// </summary>
        public static string GetNomeIdentificacaoRapida(string filter)
        {
            return DataPortal.Execute<GetNomeIdentificacaoRapidaCommand>(new GetNomeIdentificacaoRapidaCommand(filter)).NomeIdentificacaoRapida;
        }

        /// <summary>
        /// Serializable so the DataPortal can pass it to DataPortal_Fetch, which reads its public
        /// fields directly.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            /// <summary>
            /// Row bounds are 1-based and inclusive, since they are compared with ROW_NUMBER
            /// values. A RowEnd of 0 means no paging.
            /// </summary>
            public int RowStart;
            public int RowEnd;
            /// <summary>
            /// Read only on the paged branch of ExecuteFetch.
            /// </summary>
            public bool RetrieveTotalRowCount;

            public string Filter = string.Empty;
            public string SortOrder = string.Empty;

            /// <summary>
            /// Cria o criteria de uma Page.
            /// </summary>
            public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
            {
                Filter = filter;
                SortOrder = sortOrder;
                RowStart = rowStart;
                RowEnd = rowEnd;
                RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }

        #region Data Access

        //*****************************************************
        //
        /// <summary>
        /// Pega os órgãos
        /// </summary>
        //
        //*****************************************************
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // List change events are turned off, and the list is made writable, only while rows
            // are added. It goes back to read-only once the connection is closed.
            this.RaiseListChangedEvents = false;
            IsReadOnly = false;

            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                cn.Open();
                ExecuteFetch(cn, criteria);
            }

            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            // A nonempty filter becomes " WHERE <filter>" and a nonempty sort becomes " ORDER BY
            // <sort>". Each is left out when empty.
            string filter = string.Empty;
            if (criteria.Filter != string.Empty)
            {
                filter = " WHERE " + criteria.Filter;
            }
            string sort = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                sort = " ORDER BY " + criteria.SortOrder;
            }

            string sql = string.Empty;
            // RowEnd above 0 selects paging. The inner query numbers rows with ROW_NUMBER over the
            // sort order, the outer WHERE keeps Row from RowStart to RowEnd, and TOP caps the
            // result at RowEnd rows. With sort " ORDER BY X", no filter and rows 1 to 10, all rows
            // are numbered by X and rows 1 to 10 come back.
            if (criteria.RowEnd > 0)
            {
                sql = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SISLIT_ViewOrgaos WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", sort, filter, criteria.RowStart, criteria.RowEnd);
            }
            else
            {
                // Non-paged form: the WHERE and ORDER BY pieces follow the NOLOCK hint, in that
                // order.
                sql = string.Format("SELECT * FROM dbo.SISLIT_ViewOrgaos WITH (NOLOCK) {0}{1}", filter, sort);
            }

            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = sql;

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each row becomes a child built from the reader's current record.
                        Add(OrgaoSisLitViewChildInfo.Get(dr));
                    }
                }

                // The count is set only after the rows are read, because on the non-paged branch
                // it is this list's own Count.
                if (criteria.RowEnd > 0)
                {
                    if (criteria.RetrieveTotalRowCount)
                    {
                        // GetCountCommand opens a second connection while this one is still open.
                        _totalRowCount = GetCount(criteria.Filter);
                    }
                }
                else
                {
                    _totalRowCount = this.Count;
                }
            }
        }

        #endregion

        //*****************************************************
        //
        /// <summary>
        /// Busca um órgão nesta lista
        /// onde NomeIdentificacaoRapida = arg
        /// </summary>
        //
        //*****************************************************
        public OrgaoSisLitViewChildInfo FindBy(String nomeIdentificacaoRapida)
        {
            // Linear scan returning the first child whose NomeIdentificacaoRapida is exactly
            // equal, using ordinal, case-sensitive string equality. If nothing matches, it throws
            // ArgumentException instead of returning null.
            foreach (OrgaoSisLitViewChildInfo child in this)
            {
                if (child.NomeIdentificacaoRapida == nomeIdentificacaoRapida)
                {
                    return child;
                }
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        //*****************************************************
        //
        /// <summary>
        /// PROPERTIES
        /// </summary>
        //
        //*****************************************************
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        /// <summary>
        /// Same as Get(): every row, with no filter and no sort.
        /// </summary>
        public static OrgaoSisLitViewListInfo ObterOrgaos()
        {
            return Get();
        }

        public static OrgaoSisLitViewListInfo ObterOrgaosAtivos(bool ativo)
        {
            // A bool formats as True or False, so ObterOrgaosAtivos(true) filters with
            // Ativo='True'.
            return Get(string.Format("Ativo='{0}'", ativo));
        }

        public static OrgaoSisLitViewListInfo ObterPorNomeIdentificacaoRapida(string orgaoNomeIdentificacaoRapida)
        {
            // Single quotes are doubled so the name stays inside the SQL literal; for example, A'B
            // becomes A''B. A null name formats as an empty string, giving
            // NomeIdentificacaoRapida=''.
            string nome = orgaoNomeIdentificacaoRapida == null ? null : orgaoNomeIdentificacaoRapida.Replace("'", "''");
            return Get(string.Format("NomeIdentificacaoRapida='{0}'", nome));
        }

        public static Mensagem TryGetByOrgaoNomeIdentificacaoRapida(string orgaoNomeIdentificacaoRapida, out OrgaoSisLitViewListInfo businessObject)
        {
            // Returns a Mensagem instead of throwing. Any exception goes to
            // ExceptionHandlerBlock.CatchGetBlock, which receives msg by reference, and
            // businessObject then stays null.
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = ObterPorNomeIdentificacaoRapida(orgaoNomeIdentificacaoRapida);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        /// <summary>
        /// Command that fetches one NomeIdentificacaoRapida value for a raw WHERE filter.
        /// </summary>
        [Serializable()]
        private class GetNomeIdentificacaoRapidaCommand : CommandBase
        {
            private string _filter;

            public string NomeIdentificacaoRapida
            {
                get { return _nomeIdentificacaoRapida; }
            }

            /// <summary>
            /// Stays empty when the query returns no row.
            /// </summary>
            private string _nomeIdentificacaoRapida = string.Empty;

            public GetNomeIdentificacaoRapidaCommand(string filter)
            {
                _filter = filter;
            }

            /// <summary>
            /// Override this method to implement the actual call to the
            /// data source (and copy values to fields) when running in
            /// the server's DataPortal.
            /// </summary>
            protected override void DataPortal_Execute()
            {
                using (var cn = new SqlConnection(Database.MELMELINConnection))
                {
                    cn.Open();
                    using (var cm = cn.CreateCommand())
                    {
                        string sql = "SELECT NomeIdentificacaoRapida FROM dbo.SISLIT_ViewOrgaos WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            sql = sql + " WHERE " + _filter;
                        }
                        cm.CommandType = CommandType.Text;
                        cm.CommandText = sql;

                        // ExecuteScalar reads only the first column of the first row and returns
                        // null when there is no row, which leaves the empty default in place.
                        object result = cm.ExecuteScalar();
                        if (result != null)
                        {
                            _nomeIdentificacaoRapida = (string)result;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Command that counts the view rows matching a raw WHERE fragment.
        /// </summary>
        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            #region Properties

            private int _count;
            public int Count
            {
                get
                {
                    return _count;
                }
            }

            private string _filter = string.Empty;
            #endregion

            #region Factory Methods

            /// <summary>
            /// Create a new object, which invokes the private 
            /// constructor.
            /// </summary>
            public GetCountCommand(string filter)
            {
                _filter = filter;
            }
            #endregion

            #region Server-Side Code

            /// <summary>
            /// Override this method to implement the actual call to the
            /// data source (and copy values to fields) when running in
            /// the server's DataPortal.
            /// </summary>
            protected override void DataPortal_Execute()
            {
                using (var cn = new SqlConnection(Database.MELMELINConnection))
                {
                    cn.Open();
                    using (var cm = cn.CreateCommand())
                    {
                        // Without a filter, this counts every row of the view.
                        string sql = "SELECT count(*) FROM dbo.SISLIT_ViewOrgaos WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            sql = sql + " WHERE " + _filter;
                        }
                        cm.CommandType = CommandType.Text;
                        cm.CommandText = sql;

                        object result = cm.ExecuteScalar();
                        if (result != null)
                        {
                            // count(*) returns an int, so the direct cast matches the returned
                            // type.
                            _count = (int)result;
                        }
                    }
                }
            }
            #endregion
        }
    }
}
