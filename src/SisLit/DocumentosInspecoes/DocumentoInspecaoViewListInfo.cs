/*
 * Provides a read-only, optionally paged list of rows from the inspection documents view, plus
 * scalar lookups against the same view. The Get overloads and shortcut lookups all end in the
 * four-argument Get. That Get parses the sort text and sends FilterCriteria through the data
 * portal to DataPortal_Fetch. ExecuteFetch then builds the SQL from the filter, sort and row
 * range, adds one child per row, and sets TotalRowCount. GetIdCommand and GetCountCommand run
 * single-value queries with the same filter text. The Try methods call the matching Get and,
 * instead of throwing, report failures through a Mensagem filled by ExceptionHandlerBlock.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;
using OtimizaCoreSF;

namespace SIV.Library.SisLit.DocumentosInspecoes
{
    [Serializable]
    public class DocumentoInspecaoViewListInfo : ReadOnlyListBase<DocumentoInspecaoViewListInfo, DocumentoInspecaoViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        /// <summary>
        /// Reported through IReportTotalRowCount. In a paged fetch it holds the count of all
        /// matching rows; otherwise it holds the number of rows loaded.
        /// </summary>
        private int _totalRowCount;

        #region Construtores

        private DocumentoInspecaoViewListInfo() { }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Returns a DocumentoInspecaoViewListInfo collection with all not-deleted items.
        /// </summary>
        public static DocumentoInspecaoViewListInfo Get(string filter)
        {
            // Empty sort and a row end of 0, so every row matching the filter is loaded. The
            // filter is raw WHERE text without the keyword.
            return Get(filter, string.Empty);
        }

        /// <summary>
        /// Returns a DocumentoInspecaoViewListInfo collection with the active items of the given inspection.
        /// </summary>
        public static DocumentoInspecaoViewListInfo GetAtivosPorInspecao(Int32 inspecaoId)
        {
            // For inspecaoId 7 this gives " InspecaoId = 7 AND Ativo = 1". The leading space is
            // harmless because ExecuteFetch prefixes " WHERE ".
            String criterio = String.Format(" InspecaoId = {0} AND Ativo = 1", inspecaoId);
            return Get(criterio, string.Empty);
        }


        /// <summary>
        /// Returns a DocumentoInspecaoViewListInfo collection with all not-deleted items.
        /// </summary>
        public static DocumentoInspecaoViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

        /// <summary>
        /// Returns a DocumentoInspecaoViewListInfo collection with the requested range of items.
        /// </summary>
        public static DocumentoInspecaoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // The sort text goes through FilterParser.Parse before it becomes ORDER BY text. The
            // filter is passed on unchanged. Every fetch through this path asks for the total row
            // count.
            return DataPortal.Fetch<DocumentoInspecaoViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }


        /// <summary>
        /// Returns DocumentoInspecaoViewListInfo with all not-deleted items where Id == id.
        /// </summary>
        public static DocumentoInspecaoViewListInfo GetById(Guid id)
        {
            // The Guid is quoted into the filter text. When no row has that Id, the result is an
            // empty list, not an exception.
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        public static DocumentoInspecaoViewListInfo GetByInspecaoId(int inspecaoId)
        {
            return Get(FilterParser.Format("InspecaoId = {0}", inspecaoId));
        }

        /// <summary>
        /// Returns Guid.Empty when no row matches. When several match, the query has no ORDER BY,
        /// so which Id comes back is not fixed.
        /// </summary>
        public static Guid GetId(string filter)
        {
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        public static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets a <see cref="SortedBindingList<DocumentoInspecaoViewChildInfo>"/>
        /// </summary>
        public Csla.SortedBindingList<DocumentoInspecaoViewChildInfo> GetSortedList()
        {
            return new Csla.SortedBindingList<DocumentoInspecaoViewChildInfo>(this);
        }

        /// <summary>
        /// Linear search by Id that throws ArgumentException when nothing matches, as the editable
        /// list does.
        /// </summary>
        public DocumentoInspecaoViewChildInfo FindBy(Guid id)
        {
            foreach (var documentoInspecao in this)
            {
                if (documentoInspecao.Id.Equals(id))
                {
                    return documentoInspecao;
                }
            }

            throw new ArgumentException("Elemento não encontrado na lista");
        }

        #region FetchCommand

        /// <summary>
        /// Carries the fetch arguments across the data portal, so it must stay serializable.
        /// </summary>
        [Serializable]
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

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            RaiseListChangedEvents = false;
            // ReadOnlyListBase rejects Add while IsReadOnly is true. It is lowered only for the
            // load and raised again afterwards.
            IsReadOnly = false;
            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // A failure to open is rethrown as DatabaseConnectionException carrying the
                    // connection, so callers can tell connection faults apart from query faults.
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Builds one of three queries. With RowEnd 0, all matching rows load. With RowStart 1 and
        /// RowEnd 20, a plain TOP 20 is used. With RowStart 21 and RowEnd 40, rows are numbered by
        /// the sort and rows 21 to 40 inclusive are kept. Row positions are 1-based.
        /// </summary>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string filter = string.Empty;
            // An empty filter or sort string means no WHERE or ORDER BY clause is added.
            if (criteria.Filter != string.Empty)
                filter = " WHERE " + criteria.Filter;

            string sort = string.Empty;
            if (criteria.SortOrder != string.Empty)
                sort = " ORDER BY " + criteria.SortOrder;

            string cmdText = string.Empty;
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    cmdText = string.Format("SELECT TOP {0} * FROM dbo.SISLIT_DocumentosInspecoes_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, filter, sort);
                }
                else
                {
                    // ROW_NUMBER needs an ORDER BY, so an empty sort falls back to ORDER BY
                    // (SELECT NULL), which numbers rows in no set order. A RowStart of 0 also
                    // takes this branch; Row >= 0 then matches from the first row, giving rows 1
                    // to RowEnd.
                    cmdText = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SISLIT_DocumentosInspecoes_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3} ORDER BY Row", sort != string.Empty ? sort : " ORDER BY (SELECT NULL)", filter, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                cmdText = string.Format("SELECT * FROM dbo.SISLIT_DocumentosInspecoes_View WITH (NOLOCK) {0}{1}", filter, sort);
            }

            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = cmdText;

                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        Add(DocumentoInspecaoViewChildInfo.Get(dr));
                    }
                }

                // In a paged fetch the loaded rows are only one page, so the total comes from a
                // separate count query with the same filter. That query goes through GetCount and
                // the data portal again.
                if (criteria.RowEnd > 0)
                {
                    if (criteria.RetrieveTotalRowCount)
                    {
                        _totalRowCount = GetCount(criteria.Filter);
                    }
                }
                else
                {
                    // Without paging, every matching row has been loaded, so their number is the
                    // total.
                    _totalRowCount = this.Count;
                }
            }
        }

        #endregion

        #region GetByIdCommand

        /// <summary>
        /// A CSLA command run by DataPortal.Execute. DataPortal_Execute runs at the data portal,
        /// and the result returns in _id on the command object.
        /// </summary>
        [Serializable]
        private class GetIdCommand : CommandBase
        {
            private string _filter;

            public Guid Id
            {
                get { return _id; }
            }
            private Guid _id = Guid.Empty;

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
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string cmdText = "SELECT Id FROM dbo.SISLIT_DocumentosInspecoes_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                            cmdText += " WHERE " + _filter;

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = cmdText;

                        // ExecuteScalar gives the first column of the first row, or null when no
                        // row matches. In that case _id keeps its Guid.Empty default.
                        object obj = cm.ExecuteScalar();
                        if (obj != null)
                            _id = (System.Guid)obj;
                    }
                }
            }
        }

        #endregion

        #region GetCountCommand

        /// <summary>
        /// Counts rows in the view under the same raw filter text the fetch uses. Used for
        /// TotalRowCount in paged fetches.
        /// </summary>
        [Serializable]
        private class GetCountCommand : CommandBase
        {
            private string _filter = string.Empty;

            public int Count
            {
                get { return _count; }
            }
            private int _count;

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
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string cmdText = "SELECT count(*) FROM dbo.SISLIT_DocumentosInspecoes_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                            cmdText += " WHERE " + _filter;

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = cmdText;

                        object obj = cm.ExecuteScalar();
                        // count(*) always returns one int row, matching the cast. It returns 0
                        // when nothing matches.
                        if (obj != null)
                            _count = (int)obj;
                    }
                }
            }
        }
        #endregion

        #region Busca

        public int TotalRowCount { get { return _totalRowCount; } }

        #endregion

        #endregion
   

        #region TryMethods

        /// <summary>
        /// On failure, businessObject stays null and the returned Mensagem is filled by
        /// CatchGetBlock. Callers must inspect the message rather than catch exceptions.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGet(string filter, out DocumentoInspecaoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem msg = new OtimizaCoreSF.Mensagem();
            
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

        public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, out DocumentoInspecaoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem msg = new OtimizaCoreSF.Mensagem();
            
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

        public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out DocumentoInspecaoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem msg = new OtimizaCoreSF.Mensagem();
            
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

        public static OtimizaCoreSF.Mensagem TryGetById(Guid id, out DocumentoInspecaoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem msg = new OtimizaCoreSF.Mensagem();
            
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
        /// count stays 0 when the query fails, so a failure looks like an empty result unless the
        /// returned message is checked.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGetCount(string filter, out int count)
        {
            OtimizaCoreSF.Mensagem msg = new OtimizaCoreSF.Mensagem();
            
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

        public static OtimizaCoreSF.Mensagem TryGetByInspecaoId(int inspecaoId, out DocumentoInspecaoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem msg = new OtimizaCoreSF.Mensagem();

            businessObject = null;
            try
            {
                businessObject = GetByInspecaoId(inspecaoId);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        public static OtimizaCoreSF.Mensagem TryGetAtivosPorInspecao(int inspecaoId, out DocumentoInspecaoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem msg = new OtimizaCoreSF.Mensagem();

            businessObject = null;
            try
            {
                businessObject = GetAtivosPorInspecao(inspecaoId);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        /// <summary>
        /// Uses a case-sensitive, ordinal string comparison and stops at the first match. An empty
        /// list returns false. Only rows already loaded are checked, so on a paged list just the
        /// current page is searched.
        /// </summary>
        public Boolean VerificarExistenciaDocumentoObrigatorio(String Tipo)
        {
            foreach (var doc in this)
            {
                if (doc.Tipo == Tipo)
                {
                    return true;
                }
            }
            return false;        
        }

        #endregion
    }
}
