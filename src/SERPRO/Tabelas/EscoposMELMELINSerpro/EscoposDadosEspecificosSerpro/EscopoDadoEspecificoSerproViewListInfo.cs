/*
 * Loads a read-only, optionally paged list of rows from
 * dbo.SivWin_TabelaEscopoDadoEspecificoSerpro_View and builds each item with
 * EscopoDadoEspecificoSerproViewChildInfo.Get from the current reader row. Every Get overload
 * funnels into the four-argument Get, which sends a FilterCriteria through the data portal to
 * DataPortal_Fetch. That method opens the connection, and ExecuteFetch builds a SELECT from the
 * caller's filter and sort text and then works out _totalRowCount. GetIdCommand and
 * GetCountCommand run single-value queries on the same view with the same filter text. The Try
 * methods wrap the static getters and return a Mensagem instead of throwing.
 */
#region Using Diretivas

using Csla;
using Csla.Data;
using OtimizaCsla;
using OtimizaCoreSF;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

using FilterParser = OtimizaCsla.FilterParser;

#endregion Using Diretivas

namespace SIV.Library.SERPRO.Tabelas.EscoposMELMELINSerpro.EscoposDadosEspecificosSerpro
{
    /// <summary>
    /// Generated base class for EscopoDadoEspecificoSerproViewListInfo business object.
    /// </summary>
    /// <remarks>
    /// This is a read-only list of EscopoDadoEspecificoSerproViewChildInfo objects.
    /// </remarks>
    [Serializable()]
    public class EscopoDadoEspecificoSerproViewListInfo : ReadOnlyListBase<EscopoDadoEspecificoSerproViewListInfo, EscopoDadoEspecificoSerproViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region Properties

        /// <summary>
        /// Value reported by TotalRowCount. ExecuteFetch sets it at the end to the loaded count or,
        /// for a paged query, to a queried or derived total.
        /// </summary>
        private int _totalRowCount;

        #endregion Properties

        #region Construtor

        /// <summary>
        /// Private, so lists come only from the data portal through the static factories.
        /// </summary>
        private EscopoDadoEspecificoSerproViewListInfo()
        {
            /* Force use of Factory Methods */
        }

        #endregion Construtor

        #region Source Code

        #region Factory Methods

        /// <summary>
        /// Unsorted, unpaged query: an empty sort order and rowStart and rowEnd of 0, which
        /// ExecuteFetch treats as returning every matching row.
        /// </summary>
        public static EscopoDadoEspecificoSerproViewListInfo Get(string filter)
        {
            return Get(filter, String.Empty);
        }

        public static EscopoDadoEspecificoSerproViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

        /// <summary>
        /// The sort text passes through FilterParser.Parse before it is stored.
        /// RetrieveTotalRowCount is always true here, so a full page triggers the extra count query
        /// in ExecuteFetch.
        /// </summary>
        public static EscopoDadoEspecificoSerproViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            return DataPortal.Fetch<EscopoDadoEspecificoSerproViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        public static EscopoDadoEspecificoSerproViewListInfo GetById(Guid id)
        {
            // Filters on the Id column with the Guid as a quoted literal. The result is still a
            // list holding whatever rows match, not a single item.
            string filter = FilterParser.Format("Id = '{0}'", id.ToString());
            return Get(filter);
        }

        public static EscopoDadoEspecificoSerproViewListInfo GetByCodigoEscopoCodigoDadoEspecifico(Int64 codigoEscopo, Int64 codigoDadoEspecifico)
        {
            // Both codes must match, and the result is a list that can hold several rows.
            string filter = FilterParser.Format("EscopoCodigo = {0} AND DadoEspecificoCodigo = {1}", codigoEscopo, codigoDadoEspecifico);
            return Get(filter);
        }

        public static EscopoDadoEspecificoSerproViewListInfo GetByCodigoEscopo(Int64 codigoEscopo)
        {
            string filter = FilterParser.Format("EscopoCodigo = {0}", codigoEscopo);
            return Get(filter);
        }

        public static EscopoDadoEspecificoSerproViewListInfo GetByCodigoEscopoList(List<long> codigosEscopo)
        {
            string filter = string.Empty;

            // Each pass puts the new code in front of the text built so far and follows it with
            // OR. For codes 1 and 2 this gives "EscopoCodigo = 2 OR EscopoCodigo = 1 OR ", with
            // the codes in reverse order. A null list throws at the foreach.
            foreach(long codigoEscopo in codigosEscopo)
            {
                filter = FilterParser.Format("EscopoCodigo = {0} OR {1}", codigoEscopo, filter);
            }

            // Rows come back ordered by DadoEspecificoCodigo, whatever the order of the input
            // codes.
            string sortOrder = "DadoEspecificoCodigo ASC";

            // Remove(Length - 3, 2) deletes the final "OR" and leaves a trailing space. An empty
            // list gives "1 = 0", a condition no row meets, so the query returns an empty list
            // instead of the whole view.
            filter = filter.Length > 0 ? filter.Remove(filter.Length - 3, 2) : "1 = 0";

            return Get(filter, sortOrder);
        }

        /// <summary>
        /// Retorna o Guid correspondente ao filtro passado por parametro.
        /// OBS.: Caso nenhum registro seja encontrado, retorna valor default uniqueidentifier.
        /// </summary>
        public static Guid GetId(string filter)
        {
            // Runs the query through the data portal and reads Id from the returned command. The
            // result is Guid.Empty when the filter matches nothing. With several matches,
            // ExecuteScalar takes the first row, and the query has no ORDER BY to fix which row
            // that is.
            GetIdCommand command = DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter));
            return command.Id;
        }

        public static int GetCount(string filter)
        {
            // Runs the count through the data portal. ExecuteFetch also calls this to learn the
            // total behind a full page.
            GetCountCommand command = DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));
            return command.Count;
        }

        public SortedBindingList<EscopoDadoEspecificoSerproViewChildInfo> GetSortedList()
        {
            // Wraps this list in a sortable view, so sorting the view leaves the read-only list's
            // own order untouched.
            return new SortedBindingList<EscopoDadoEspecificoSerproViewChildInfo>(this);
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Change events are muted and the read-only lock is lifted while rows are added. Both
            // are restored after the connection is disposed.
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
                    // A failure to open is wrapped in DatabaseConnectionException together with
                    // the connection. Errors from the query itself propagate unchanged.
                    throw new DatabaseConnectionException(cn, ex);
                }

                ExecuteFetch(cn, criteria);
            }

            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string filter = string.Empty;

            // An empty filter adds no WHERE clause, so every row in the view is returned.
            if (criteria.Filter != string.Empty)
            {
                filter = " WHERE " + criteria.Filter;
            }

            string sortOrder = string.Empty;

            // Each fragment carries its own leading keyword and space, so it can be appended
            // directly after the FROM clause.
            if (criteria.SortOrder != string.Empty)
            {
                sortOrder = " ORDER BY " + criteria.SortOrder;
            }

            string sql = string.Empty;

            // A RowEnd of 0 or less turns paging off, and RowStart is then ignored.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    // First page: TOP RowEnd is enough, so rows 1 to 20 become SELECT TOP 20.
                    sql = string.Format("SELECT TOP {0} * FROM dbo.SivWin_TabelaEscopoDadoEspecificoSerpro_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, filter, sortOrder);
                }
                else
                {
                    // Later pages number the filtered rows with ROW_NUMBER and keep those numbered
                    // from RowStart to RowEnd; 21 to 40 returns rows 21 through 40. SQL Server
                    // requires an ORDER BY inside OVER, so ORDER BY (SELECT NULL) is used when no
                    // sort was given. The numbering order is then unspecified.
                    sql = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SivWin_TabelaEscopoDadoEspecificoSerpro_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                            sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)",
                            filter,
                            criteria.RowStart,
                            criteria.RowEnd);
                }
            }
            else
            {
                sql = string.Format("SELECT * FROM dbo.SivWin_TabelaEscopoDadoEspecificoSerpro_View WITH (NOLOCK) {0}{1}", filter, sortOrder);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = sql;

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each reader row becomes one child, added in the order the query returns
                        // them.
                        this.Add(EscopoDadoEspecificoSerproViewChildInfo.Get(dr));
                    }
                }
            }

            // By default the total equals the rows loaded. Unpaged queries, a RowStart of 0 and
            // one-row pages (RowStart equal to RowEnd) all keep this value.
            this._totalRowCount = this.Count;

            if (criteria.RowStart > 0 && criteria.RowEnd > 0)
            {
                if (criteria.RowStart != criteria.RowEnd)
                {
                    // A full page means more rows may follow, so the real total is asked of the
                    // database. With RowStart 21 and RowEnd 40, 20 loaded rows trigger GetCount on
                    // the same filter.
                    if (criteria.RowEnd - criteria.RowStart + 1 == this.Count)
                    {
                        if (criteria.RetrieveTotalRowCount)
                        {
                            this._totalRowCount = GetCount(criteria.Filter);
                        }
                    }
                    else
                    {
                        // A short page must be the last one, so the total is derived without a
                        // query. RowStart 21, RowEnd 40 and 7 loaded rows give 7 + 20 = 27.
                        this._totalRowCount = this.Count + (criteria.RowStart - 1);
                    }
                }
            }
        }

        #endregion Factory Methods

        /// <summary>
        /// Gets a child object based on its Id property.
        /// </summary>
        /// <param name="id">The desired object's <see cref="EscopoDadoEspecificoSerproViewChildInfo.Id"/> value.</param>
        public EscopoDadoEspecificoSerproViewChildInfo FindBy(Guid id)
        {
            // Linear scan in list order that returns the first item whose Id equals the argument.
            foreach (EscopoDadoEspecificoSerproViewChildInfo item in this)
            {
                if (item.Id.Equals(id))
                {
                    return item;
                }
            }
            // A missing Id is reported by throwing, not by returning null.
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        #region Criteria

        [Serializable()]
        private class FilterCriteria
        {
            /// <summary>
            /// Filter and SortOrder are SQL fragments that ExecuteFetch appends to the query text.
            /// RowStart and RowEnd are 1-based row numbers, and a RowEnd of 0 turns paging off.
            /// </summary>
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

        #endregion Criteria

        #region GetIdCommand

        [Serializable()]
        private class GetIdCommand : CommandBase
        {
            private string _filter;

            public Guid Id
            {
                get { return _id; }
            }

            /// <summary>
            /// Stays Guid.Empty when the query returns no row.
            /// </summary>
            private Guid _id = Guid.Empty;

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
                        string sql = "SELECT Id FROM dbo.SivWin_TabelaEscopoDadoEspecificoSerpro_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                        {
                            sql += " WHERE " + _filter;
                        }

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = sql;

                        // ExecuteScalar yields the Id of the first row, or null when nothing
                        // matches, which leaves _id at Guid.Empty.
                        object result = cm.ExecuteScalar();
                        if (result != null)
                        {
                            _id = (Guid)result;
                        }
                    }
                }
            }
        }

        #endregion GetIdCommand

        #region GetCountCommand

        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            private string _filter = string.Empty;
            private int _count;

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
                        string sql = "SELECT count(*) FROM dbo.SivWin_TabelaEscopoDadoEspecificoSerpro_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                        {
                            sql += " WHERE " + _filter;
                        }

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = sql;

                        // count(*) always returns exactly one row holding an int, so the cast to
                        // int matches the column type.
                        object result = cm.ExecuteScalar();
                        if (result != null)
                        {
                            _count = (int)result;
                        }
                    }
                }
            }
        }

        #endregion GetCountCommand
        #endregion Source Code

        /// <summary>
        /// Exposes the total worked out in ExecuteFetch through Csla.Core.IReportTotalRowCount. It
        /// can exceed Count when only one page was fetched.
        /// </summary>
        public int TotalRowCount
        {
            get
            {
                return _totalRowCount;
            }
        }

        #region Try

        /// <summary>
        /// Traduz os erros relacionados à regras de negócio.
        /// Retorna objetos culture sensitive.
        /// </summary>
        public static Mensagem TryGet(string filter,
                                      out EscopoDadoEspecificoSerproViewListInfo businessObject)
        {
            // Returns an empty Mensagem on success. On any exception, businessObject stays null
            // and CatchGetBlock fills the message, so callers check the message instead of
            // catching.
            Mensagem mensagem = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(filter);
            }
            catch (Exception exception)
            {
                ExceptionHandlerBlock.CatchGetBlock(exception, ref mensagem);
            }

            return mensagem;
        }

        /// <summary>
        /// Traduz os erros relacionados à regras de negócio.
        /// Retorna objetos culture sensitive.
        /// </summary>
        public static Mensagem TryGet(string filter, string sortOrder,
                                      out EscopoDadoEspecificoSerproViewListInfo businessObject)
        {
            // Same pattern as the single-filter TryGet, with the sort passed on to Get.
            Mensagem mensagem = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(filter, sortOrder);
            }
            catch (Exception exception)
            {
                ExceptionHandlerBlock.CatchGetBlock(exception, ref mensagem);
            }

            return mensagem;
        }

        /// <summary>
        /// Traduz os erros relacionados à regras de negócio.
        /// Retorna objetos culture sensitive.
        /// </summary>
        public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd,
                                      out EscopoDadoEspecificoSerproViewListInfo businessObject)
        {
            // Same pattern with paging. A failed count query inside a full page also ends up here,
            // because it runs within Get.
            Mensagem mensagem = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception exception)
            {
                ExceptionHandlerBlock.CatchGetBlock(exception, ref mensagem);
            }

            return mensagem;
        }

        public static Mensagem TryGetById(Guid id,
                                          out EscopoDadoEspecificoSerproViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = GetById(id);
            }
            catch (Exception exception)
            {
                ExceptionHandlerBlock.CatchGetBlock(exception, ref mensagem);
            }

            return mensagem;
        }

        public static Mensagem TryGetByCodigoEscopoCodigoDadoEspecifico(Int64 codigoEscopo, Int64 codigoDadoEspecifico,
                                          out EscopoDadoEspecificoSerproViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = GetByCodigoEscopoCodigoDadoEspecifico(codigoEscopo, codigoDadoEspecifico);
            }
            catch (Exception exception)
            {
                ExceptionHandlerBlock.CatchGetBlock(exception, ref mensagem);
            }

            return mensagem;
        }

        public static Mensagem TryGetByCodigoEscopo(Int64 codigoEscopo,
                                          out EscopoDadoEspecificoSerproViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = GetByCodigoEscopo(codigoEscopo);
            }
            catch (Exception exception)
            {
                ExceptionHandlerBlock.CatchGetBlock(exception, ref mensagem);
            }

            return mensagem;
        }

        public static Mensagem TryGetByCodigoEscopoList(List<Int64> codigosEscopo,
                                          out EscopoDadoEspecificoSerproViewListInfo businessObject)
        {
            // An empty list is not an error here: the filter becomes "1 = 0" and an empty list is
            // returned.
            Mensagem mensagem = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = GetByCodigoEscopoList(codigosEscopo);
            }
            catch (Exception exception)
            {
                ExceptionHandlerBlock.CatchGetBlock(exception, ref mensagem);
            }

            return mensagem;
        }

        public static Mensagem TryGetCount(string filter,
                                           out int count)
        {
            Mensagem mensagem = new Mensagem();
            // count stays 0 when the query fails, which looks like a real zero unless the returned
            // message is checked.
            count = 0;

            try
            {
                count = GetCount(filter);
            }
            catch (Exception exception)
            {
                ExceptionHandlerBlock.CatchGetBlock(exception, ref mensagem);
            }

            return mensagem;
        }

        #endregion Try
    }
}
