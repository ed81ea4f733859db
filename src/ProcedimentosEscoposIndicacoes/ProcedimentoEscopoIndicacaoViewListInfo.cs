/*
 * Loads read-only lists of rows from the dbo.ProcedimentosEscoposIndicacoes_View view through the
 * CSLA DataPortal, optionally filtered, sorted and paged by row numbers. Every factory overload
 * ends in the four-argument Get, which sends a FilterCriteria to DataPortal_Fetch.
 * DataPortal_Fetch opens a connection, and ExecuteFetch builds one of three SELECT shapes, fills
 * the list and computes TotalRowCount for paging. Two private commands run a scalar count or Id
 * query against the same view with the same filter text. The TryGet family wraps these calls so
 * failures come back as a Mensagem instead of an exception.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;

namespace SIV.Library.ProcedimentosEscoposIndicacoes
{
    /// <summary>
    /// Por enquanto é read-only.
    /// </summary>
    [Serializable()]
    public class ProcedimentoEscopoIndicacaoViewListInfo : ReadOnlyListBase<ProcedimentoEscopoIndicacaoViewListInfo, ProcedimentoEscopoIndicacaoViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region Paginação

        /// <summary>
        /// Backs TotalRowCount. ExecuteFetch sets it to the number of loaded rows, then may replace
        /// it with a paging estimate or a count query result.
        /// </summary>
        int _totalRowCount = 0;

        #endregion Paginação

        #region Construtores

        /// <summary>
        /// Private so instances only come from the static factories via DataPortal.Fetch.
        /// </summary>
        private ProcedimentoEscopoIndicacaoViewListInfo() { }

        #endregion Construtores

        #region Factory Methods

        public static ProcedimentoEscopoIndicacaoViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        public static ProcedimentoEscopoIndicacaoViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

        /// <summary>
        /// A rowEnd of 0, which the shorter overloads pass, means no paging and loads every
        /// matching row. The filter text is placed verbatim after WHERE.
        /// </summary>
        public static ProcedimentoEscopoIndicacaoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            ProcedimentoEscopoIndicacaoViewListInfo obj;
            // The last argument is always true here, so a full page always triggers the extra
            // count query in ExecuteFetch.
            FilterCriteria criteria = new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true);
            obj = DataPortal.Fetch<ProcedimentoEscopoIndicacaoViewListInfo>(criteria);

            return obj;
        }

        /// <summary>
        /// The result is a list, which is empty when no row has this Id, rather than a single item.
        /// </summary>
        public static ProcedimentoEscopoIndicacaoViewListInfo GetById(Guid id)
        {
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        /// <summary>
        /// Obtém o Id do objeto com base no filtro especificado.
        /// </summary>
        /// <param name="filter">Formato: Campo1 = Valor1 AND ... AND CampoN = ValorN</param>
        public static Guid GetId(string filter)
        {
            // Returns Guid.Empty when no row matches. When several rows match, the Id comes from
            // whichever row the server returns first.
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        /// <summary>
        /// Obtém o total de linhas com base no filtro especificado.
        /// </summary>
        /// <param name="filter">Formato: Campo1 = Valor1 AND ... AND CampoN = ValorN</param>
        public static int GetCount(string filter)
        {
            // Runs a separate count(*) over the view with the same filter. ExecuteFetch uses it to
            // learn the total beyond the current page.
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        /// <summary>
        /// Get a sortable bindable copy of the list.
        /// </summary>
        public SortedBindingList<ProcedimentoEscopoIndicacaoViewChildInfo> GetSortedList()
        {
            // Wraps this list in a sortable binding view for UI binding. The list itself stays
            // read-only.
            SortedBindingList<ProcedimentoEscopoIndicacaoViewChildInfo> objList = new SortedBindingList<ProcedimentoEscopoIndicacaoViewChildInfo>(this);
            return objList;
        }

        /// <summary>
        /// Marked serializable because the DataPortal passes the criteria object to
        /// DataPortal_Fetch, possibly across a process boundary.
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
                this.Filter = filter;
                this.SortOrder = sortOrder;
                this.RowStart = rowStart;
                this.RowEnd = rowEnd;
                this.RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }

        #endregion Factory Methods

        #region Data Access

        // called to retrieve business object state;
        // executed by reflection by DataPortal.Fetch()
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // The read-only flag and change events are suspended so Add can fill the list without
            // raising a ListChanged per row. Both are restored after the connection block.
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
                    // Open failures are rethrown as DatabaseConnectionException with the
                    // connection and original error, separating connection faults from query
                    // faults.
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }

            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Builds the SQL from the criteria, loads each row as a child item, then sets
        /// _totalRowCount.
        /// </summary>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string filter = string.Empty;
            string sortOrder = string.Empty;
            string commandText = string.Empty;

            // An empty filter or sort order adds no clause, so a plain Get("") returns the whole
            // view.
            if (criteria.Filter != string.Empty)
            {
                filter = " WHERE " + criteria.Filter;
            }
            
            if (criteria.SortOrder != string.Empty)
            {
                sortOrder = " ORDER BY " + criteria.SortOrder;
            }

            if (criteria.RowEnd > 0)
            {
                // The first page needs no row numbering. For example, rows 1 to 20 become SELECT
                // TOP 20 with the optional WHERE and ORDER BY.
                if (criteria.RowStart == 1)
                {
                    commandText = string.Format(@"SELECT TOP {0} * FROM dbo.ProcedimentosEscoposIndicacoes_View WITH (NOLOCK) {1}{2}",
                        criteria.RowEnd,
                        filter, 
                        sortOrder);
                }
                else
                {
                    // Later pages number rows inside a subquery and keep the window
                    // RowStart..RowEnd. For example, 21 to 40 keeps rows 21 through 40. ROW_NUMBER
                    // requires an ORDER BY, so "ORDER BY (SELECT NULL)" stands in when no sort is
                    // given, and then row order is not guaranteed. A RowStart of 0 also takes this
                    // path and acts like 1.
                    commandText = string.Format(@"SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.ProcedimentosEscoposIndicacoes_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                        sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)",
                        filter,
                        criteria.RowStart,
                        criteria.RowEnd);
                }
            }
            else
            {
                // Unpaged path, taken whenever RowEnd is 0 or negative.
                commandText = string.Format(@"SELECT * FROM dbo.ProcedimentosEscoposIndicacoes_View WITH (NOLOCK) {0}{1}",
                    filter,
                    sortOrder);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = commandText;

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each reader row becomes a child item through the child's own factory, in
                        // the order the query returns them.
                        Add(ProcedimentoEscopoIndicacaoViewChildInfo.Get(dr));
                    }
                }
            }

            // This default holds when no paging is requested or when RowStart equals RowEnd.
            _totalRowCount = this.Count;

            #region Paginação

            if (criteria.RowStart > 0 && criteria.RowEnd > 0 && criteria.RowStart != criteria.RowEnd)
            {
                // A full page means more rows may exist, so the real total must be queried. For
                // example, rows 21 to 40 returning 20 items triggers GetCount.
                if (criteria.RowEnd - criteria.RowStart + 1 == Count)
                {
                    if (criteria.RetrieveTotalRowCount)
                    {
                        _totalRowCount = GetCount(criteria.Filter);
                    }
                }
                else
                {
                    // A short page must be the last one, so the total is derived without a query.
                    // For example, rows 21 to 40 returning 7 items gives 7 + 21 - 1 = 27.
                    _totalRowCount = Count + criteria.RowStart - 1;
                }
            }
            #endregion Paginação
        }

        #endregion Data Access

        /// <summary>
        /// Localiza um registro na lista com base na Id
        /// </summary>
        /// <param name="id">Id do registro</param>
        public ProcedimentoEscopoIndicacaoViewChildInfo FindBy(Guid id)
        {
            // Linear scan that returns the first item with a matching Id.
            foreach (ProcedimentoEscopoIndicacaoViewChildInfo info in this)
            {
                if (info.Id.Equals(id))
                {
                    return info;
                }
            }
            // A missing Id is an error here, not a null result.
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        #region "Paginação"

        /// <summary>
        /// Exposes the paging total through Csla.Core.IReportTotalRowCount so pagers know how many
        /// rows exist overall.
        /// </summary>
        public int TotalRowCount
        {
            get
            {
                return _totalRowCount;
            }
        }


        #endregion "Paginação"

        #region Try Get

        /// <summary>
        /// On any exception the out parameter stays null and the error is recorded in the returned
        /// Mensagem by CatchGetBlock. The caller must check the message before using the list.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGet(string filter, out ProcedimentoEscopoIndicacaoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = ProcedimentoEscopoIndicacaoViewListInfo.Get(filter);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        public static OtimizaCoreSF.Mensagem TryGetByIndicacaoProcedimento(Guid indicacaoId, int procedimentoId, out ProcedimentoEscopoIndicacaoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {

                // The procedure id is formatted with the en-US culture so the number text does not
                // depend on the machine's culture settings. Both values are quoted inside the
                // filter string.
                businessObject = ProcedimentoEscopoIndicacaoViewListInfo.Get(string.Format("IndicacaoId = '{0}' AND ProcedimentoEscopoId = '{1}'", indicacaoId, procedimentoId.ToString(new System.Globalization.CultureInfo("en-US"))));
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, out ProcedimentoEscopoIndicacaoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = ProcedimentoEscopoIndicacaoViewListInfo.Get(filter, sortOrder);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out ProcedimentoEscopoIndicacaoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = ProcedimentoEscopoIndicacaoViewListInfo.Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        public static OtimizaCoreSF.Mensagem TryGetById(Guid id, out ProcedimentoEscopoIndicacaoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = ProcedimentoEscopoIndicacaoViewListInfo.GetById(id);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        public static OtimizaCoreSF.Mensagem TryGetCount(string filter, out Int32 count)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            count = 0;
            try
            {
                // Loads the full matching list and counts it in memory, unlike GetCount, which
                // runs count(*) on the server. count stays 0 when the load fails.
                count = Get(filter).Count;
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        #endregion Try Get

        #region GetCount Command

        #region Command Pattern (Security Permissive) 
        /// <summary>
        /// Serializable command run by DataPortal.Execute. The result is read back from the command
        /// object that the DataPortal returns.
        /// </summary>
        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            private string _filter = string.Empty;
            private int _count = 0;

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
                        // The filter goes after WHERE unchanged, so it must use the view's column
                        // names, as in the row queries.
                        string commandText = "SELECT count(*) FROM dbo.ProcedimentosEscoposIndicacoes_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                        {
                            commandText += " WHERE " + _filter;
                        }

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = commandText;

                        object result = cm.ExecuteScalar();

                        // count(*) returns an int, so the cast fits. If no value comes back,
                        // _count keeps its initial 0.
                        if (result != null)
                        {
                            _count = (Int32)result;
                        }
                    }
                }
            }
        }
        #endregion

        #endregion GetCount Command

        #region GetId

        #region Command Pattern (Security Permissive)
        /// <summary>
        /// Serializable command that fetches a single Id through DataPortal.Execute, returned via
        /// the Id property.
        /// </summary>
        [Serializable()]
        private class GetIdCommand : CommandBase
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

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string commandText = @"SELECT Id FROM dbo.ProcedimentosEscoposIndicacoes_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                        {
                            commandText += " WHERE " + _filter;
                        }

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = commandText;

                        // ExecuteScalar reads the first column of the first row and returns null
                        // when no row matches, which leaves _id as Guid.Empty.
                        object result = cm.ExecuteScalar();

                        if (result != null)
                        {
                            _id = (Guid)result;
                        }
                    }
                }
            }
        }
        #endregion
        #endregion GetId
    }
}
