/*
 * Reads rows of the SISLIT_AcessoOrgao_View view into a read-only list, building SQL text from a
 * caller-supplied filter, sort order and optional row range. Every Get overload ends in
 * DataPortal.Fetch with a FilterCriteria. DataPortal_Fetch opens the connection, and ExecuteFetch
 * composes the query, turns each row into an AcessoOrgaoViewChildInfo and works out the total row
 * count for paging. Two nested commands run scalar queries with the same filter, one for a count
 * and one for a single Id. Try wrappers turn exceptions into Mensagem results.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using Csla;
using Csla.Core;
using Csla.Data;

using OtimizaCsla;
using OtimizaCoreSF;
using CoreLibrary;

namespace SIV.Library.SisLit.AcessoOrgao
{
    /// <summary>
    /// Classe de acesso de dados
    /// </summary>
    [Serializable()]
    public class AcessoOrgaoViewListInfo : ReadOnlyListBase<AcessoOrgaoViewListInfo, AcessoOrgaoViewChildInfo>, IReportTotalRowCount
    {
        /// <summary>
        /// Exposed through TotalRowCount. After a paged fetch it can be the size of the whole
        /// filtered set, not just Count.
        /// </summary>
        private int _totalRowCount;

        #region Métodos de Objetos

        /// <summary>
        /// Private, so lists come only from the static Get methods through DataPortal.
        /// </summary>
        private AcessoOrgaoViewListInfo()
        {
            /* Impede o uso em UI */
        }

        #region DataSourceObject Methods

        /// <summary>
        /// Retorna a lista de objetos a partir do filtro
        /// </summary>
        /// <param name="filter">Parâmetros do filtro</param>
        /// <returns>Objeto da classe de acesso a dados</returns>
        public static AcessoOrgaoViewListInfo Get(string filter)
        {
            // An empty sort adds no ORDER BY clause.
            return Get(filter, string.Empty);
        }

        /// <summary>
        /// Retorna a lista de objetos a partir do filtro
        /// </summary>
        /// <param name="filter">Parâmetros do filtro</param>
        /// <param name="sortOrder">Ordenamento dos resultados</param>
        /// <returns>Objeto da classe de acesso a dados</returns>
        public static AcessoOrgaoViewListInfo Get(string filter, string sortOrder)
        {
            // A row range of 0 to 0 means no paging: the whole filtered set is read.
            return Get(filter, sortOrder, 0, 0);
        }

        /// <summary>
        /// Retorna a lista de objetos a partir do filtro
        /// </summary>
        /// <param name="filter">Parâmetros do filtro</param>
        /// <param name="sortOrder">Ordenamento dos resultados</param>
        /// <param name="rowStart">Linha inicial</param>
        /// <param name="rowEnd">Linha final</param>
        /// <returns>Objeto da classe de acesso a dados</returns>
        public static AcessoOrgaoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // The total-count flag is always true here, so a full page triggers a second count
            // query.
            return DataPortal.Fetch<AcessoOrgaoViewListInfo>(new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));
        }

        /// <summary>
        /// Retorna o objeto a partir do seu Id
        /// </summary>
        /// <param name="id">Id do objeto</param>
        /// <returns>Objeto da classe de acesso a dados</returns>
        public static AcessoOrgaoViewListInfo GetById(Guid id)
        {
            // The filter is SQL text built by FilterParser.Format from the id, producing a list of
            // at most the matching rows rather than a single item.
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        /// <summary>
        /// Same name match as GetByNomeIdentificacaoRapida, restricted to rows with Ativo = 1.
        /// </summary>
        private static AcessoOrgaoViewListInfo GetByAtivos(string nomeIdentificacaoRapida)
        {
            return Get(FilterParser.Format("NomeIdentificacaoRapida = '{0}' AND Ativo = 1", nomeIdentificacaoRapida));
        }

        private static AcessoOrgaoViewListInfo GetByNomeIdentificacaoRapida(string nomeIdentificacaoRapida)
        {
            return Get(FilterParser.Format("NomeIdentificacaoRapida = '{0}'", nomeIdentificacaoRapida));
        }

        /// <summary>
        /// Retorna o Id do objeto de acesso a dados a partir do filtro
        /// </summary>
        /// <param name="filter">Parâmetros do filtro</param>
        /// <returns>Id do objeto</returns>
        public static Guid GetId(string filter)
        {
            // Runs GetIdCommand through DataPortal and reads its Id after execution.
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        /// <summary>
        /// Retorna a quantidade de objetos a partir do filtro
        /// </summary>
        /// <param name="filter">Parâmetros do filtro</param>
        public static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }
        #endregion

        public SortedBindingList<AcessoOrgaoViewChildInfo> GetSortedList()
        {
            // The sorted view wraps this list, so sorting through it leaves the list's own order
            // untouched.
            return new SortedBindingList<AcessoOrgaoViewChildInfo>(this);
        }
        #endregion

        #region DataPortal
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            /*
             * Disable Notifications
             */
            this.RaiseListChangedEvents = false;
            // The list is unlocked and notifications are off while rows are added, and it is
            // locked again once loading ends.
            IsReadOnly = false;

            using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection))
            {
                /*
                 * Open the connection
                 */
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // The wrapper exposes the underlying SqlConnection for the exception.
                    throw new DatabaseConnectionException(cn.SqlConnection, ex);
                }
                /*
                 * Fetch
                 */
                ExecuteFetch(cn, criteria);
            }

            /*
             * Enable Notifications
             */
            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Executa o acesso aos dados
        /// </summary>
        /// <param name="cn">Conexão aberta</param>
        /// <param name="criteria">Parâmetros do filtro</param>
        private void ExecuteFetch(OtmSqlConnection cn, FilterCriteria criteria)
        {
            /*
             * Filter 
             */
            String filterString = string.Empty;
            // The filter and sort are inserted into the SQL text as given, so they must already be
            // valid SQL clause bodies; an empty string leaves the clause out.
            if (criteria.Filter != string.Empty)
            {
                filterString = " WHERE " + criteria.Filter;
            }
            
            /*
             * Sort Order 
             */
            String orderString = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                orderString = " ORDER BY " + criteria.SortOrder;
            }

            /* 
             * Paging
             */
            String commandText = string.Empty;
            // A RowEnd of 0 or less means no paging. With RowStart 1 a plain TOP query is enough.
            // Any other start uses ROW_NUMBER over the sort, or over Id when none is given, and
            // keeps rows RowStart through RowEnd; rows 21 to 40 give 20 rows. A RowStart of 0 with
            // RowEnd 10 also takes this path and returns rows 1 to 10.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    commandText = string.Format("SELECT TOP {0} * FROM dbo.SISLIT_AcessoOrgao_View WITH (NOLOCK) {1}{2}",
                                                criteria.RowEnd,
                                                filterString,
                                                orderString);
                }
                else
                {
                    commandText = string.Format("SELECT TOP {3} * " +
                                                "FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SISLIT_AcessoOrgao_View WITH (NOLOCK) {1}) as Result " +
                                                "WHERE Row >= {2} AND Row <= {3}",
                                                orderString != string.Empty ? orderString : " ORDER BY Id",
                                                filterString,
                                                criteria.RowStart,
                                                criteria.RowEnd);
                }
            }
            else
            {
                // No row range, so the whole filtered set is read in the requested order.
                commandText = string.Format("SELECT * FROM dbo.SISLIT_AcessoOrgao_View WITH (NOLOCK) {0}{1}", filterString, orderString);
            }

            using (OtmSqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = commandText;

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Read has already positioned the reader, and each row becomes one child
                        // item.
                        this.Add(AcessoOrgaoViewChildInfo.Get(dr));
                    }
                }
            }
            // The total starts as the number of rows read. A range with RowStart > 0 and RowStart
            // different from RowEnd is then handled in two ways. A full page, RowEnd - RowStart +
            // 1 rows, may have more rows after it, so a count query runs if one was requested. A
            // short page means the data ended inside the range, giving RowStart - 1 plus the rows
            // read; rows 21 to 40 returning 7 rows gives 27.
            _totalRowCount = this.Count;
            if (criteria.RowStart > 0 && criteria.RowEnd > 0 && criteria.RowStart != criteria.RowEnd)
            {
                if (criteria.RowEnd - criteria.RowStart + 1 == this.Count)
                {
                    if (criteria.RetrieveTotalRowCount)
                    {
                        // The count uses the same filter but ignores the sort and range, giving
                        // the size of the whole filtered set.
                        _totalRowCount = GetCount(criteria.Filter);
                    }
                }
                else
                {
                    _totalRowCount = this.Count + criteria.RowStart - 1;
                }
            }
        }
        #endregion

        #region Busca por Id
        /// <summary>
        /// Busca o Objeto Filho da lista a partir do seu Id
        /// </summary>
        /// <param name="id">Id do objeto filho</param>
        /// <returns>Objeto da classe AcessoOrgaoViewChildInfo</returns>
        public AcessoOrgaoViewChildInfo FindBy(Guid id)
        {
            // A linear scan; a missing id throws ArgumentException instead of returning null.
            foreach (AcessoOrgaoViewChildInfo item in this)
            {
                if (item.Id.Equals(id))
                    return item;
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }
        #endregion

        #region IReportTotalRowCount Members

        public int TotalRowCount
        {
            get
            {
                return _totalRowCount;
            }
        }
        #endregion

        #region TryMethods
        /// <summary>
        /// In this and the other Try methods, a failure leaves businessObject null and lets the
        /// handler fill the message; success returns the empty Mensagem built at the start.
        /// </summary>
        public static Mensagem TryGet(string filter, out AcessoOrgaoViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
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

        /// <summary>Try metodo Get</summary>
        public static Mensagem TryGet(string filter, string sortOrder, out AcessoOrgaoViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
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

        /// <summary>Try metodo Get</summary>
        public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out AcessoOrgaoViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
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

        /// <summary>Try metodo GetById</summary>
        public static Mensagem TryGetById(Guid id, out AcessoOrgaoViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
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
        /// On failure count stays 0 and the message carries the error.
        /// </summary>
        public static Mensagem TryGetCount(string filter, out Int32 count)
        {
            Mensagem msg = new Mensagem();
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

        /// <summary>
        /// Public entry to the private GetByAtivos; exceptions are turned into the message as in
        /// the other Try methods.
        /// </summary>
        public static Mensagem TryGetByAtivos(string nomeIdentificacaoRapida, out AcessoOrgaoViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = GetByAtivos(nomeIdentificacaoRapida);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }

            return msg;
        }

        /// <summary>
        /// Public entry to the private GetByNomeIdentificacaoRapida, with the same error handling.
        /// </summary>
        public static Mensagem TryGetByNomeIdentificacaoRapida(string nomeIdentificacaoRapida, out AcessoOrgaoViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = GetByNomeIdentificacaoRapida(nomeIdentificacaoRapida);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }

            return msg;
        }
        #endregion

        #region Subclasses
        /// <summary>
        /// Classe utilizada como filtro
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            /// <summary>
            /// The constructor overwrites these defaults with whatever the caller passes.
            /// </summary>
            public string Filter = string.Empty;

            public string SortOrder = string.Empty;

            /// <summary>
            /// RowStart and RowEnd are inclusive row numbers counted from 1 in the ordered set;
            /// ExecuteFetch treats a RowEnd of 0 as unpaged.
            /// </summary>
            public int RowStart;

            public int RowEnd;

            /// <summary>
            /// When true, a full page makes ExecuteFetch run GetCount for the total.
            /// </summary>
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

        #region GetCountCommand
        /// <summary>
        /// Retorna a quantidade
        /// </summary>
        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            /// <summary>
            /// Stays 0 when the query returns no value.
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
                using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection))
                {
                    /*
                    * Open the connection
                    */
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cn.SqlConnection, ex);
                    }

                    using (OtmSqlCommand cm = cn.CreateCommand())
                    {
                        // Applies the same filter rule as ExecuteFetch, so a count and a fetch
                        // with the same filter cover the same rows.
                        string commandText = "SELECT count(*) FROM dbo.SISLIT_AcessoOrgao_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                        {
                            commandText += " WHERE " + _filter;
                        }

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = commandText;

                        // COUNT(*) comes back as an int, which the unboxing cast requires.
                        object value = cm.ExecuteScalar();
                        if (value != null)
                        {
                            _count = (int)value;
                        }
                    }

                }
            }
        }
        #endregion

        #region GetIdCommand
        /// <summary>
        /// Retorna o Id
        /// </summary>
        [Serializable()]
        private class GetIdCommand : CommandBase
        {
            /// <summary>
            /// SQL filter text appended after WHERE, or left out when empty.
            /// </summary>
            private string _filter;
            private Guid _id = Guid.Empty;
            public Guid Id
            {
                get
                {
                    return _id;
                }
            }

            public GetIdCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection))
                {
                    /*
                    * Open the connection
                    */
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cn.SqlConnection, ex);
                    }

                    using (OtmSqlCommand cm = cn.CreateCommand())
                    {
                        // Only the first column of the first returned row is used, so when several
                        // rows match, the Id depends on the order the database returns them in.
                        string commandText = "SELECT Id FROM dbo.SISLIT_AcessoOrgao_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                        {
                            commandText += " WHERE " + _filter;
                        }

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = commandText;

                        // With no matching row ExecuteScalar returns null and _id keeps its
                        // initial value.
                        object value = cm.ExecuteScalar();
                        if (value != null)
                        {
                            _id = (Guid)value;
                        }
                    }
                }
            }
        }
        #endregion
    }
}
