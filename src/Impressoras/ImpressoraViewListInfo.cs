/*
 * Loads a read-only, optionally paged list of printer rows from the view dbo.Impressora_View,
 * using SQL text built from a caller's WHERE filter and ORDER BY list. Each Get overload ends in
 * the four-argument Get, which goes through DataPortal.Fetch to DataPortal_Fetch and then
 * ExecuteFetch. ExecuteFetch picks one of three query shapes, adds one child per row and works out
 * TotalRowCount, sometimes by calling GetCount. GetCount and GetId run single-value queries
 * through small command objects. The Try methods call the getters and report failures through a
 * Mensagem instead of throwing.
 */
using System;
using System.Data;
using Csla;
using System.Data.SqlClient;
using Csla.Data;
using CoreLibrary;

namespace SIV.Library.Impressoras
{
    [Serializable()]
    public class ImpressoraViewListInfo : ReadOnlyListBase<ImpressoraViewListInfo, ImpressoraViewChildInfo>, Csla.Core.IReportTotalRowCount
    {

        #region Business Methods

        private int _totalRowCount;


        /// <summary>
        /// RowEnd 0 means no paging; otherwise RowStart and RowEnd are 1-based, inclusive positions
        /// in the sorted result.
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
                this.Filter = filter;
                this.SortOrder = sortOrder;
                this.RowStart = rowStart;
                this.RowEnd = rowEnd;

                this.RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }


        /// <summary>
        /// Set by ExecuteFetch to one of three values: the number of rows loaded, a total inferred
        /// from a short page, or a GetCount result.
        /// </summary>
        public int TotalRowCount { get { return this._totalRowCount; } }

        #endregion

        #region Authorization Rules

        #endregion

        #region Factory Methods


        private ImpressoraViewListInfo()
        { /* Require use of factory methods */
        }

        /// <summary>
        /// Retorna uma coleção de ImpressoraViewChildInfo a partir da view dbo.Impressora_View.
        /// </summary>
        /// <param name="filter">Filtro desejado no resultado da coleção</param>
        public static ImpressoraViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        /// <summary>
        /// Retorna uma coleção de ImpressoraViewChildInfo a partir da view dbo.Impressora_View.
        /// </summary>
        /// <param name="filter">Filtro desejado no resultado da coleção</param>
        /// <param name="sortOrder">Separados por vírgulas, os campos para ordenação crescente ou decrescente utilizados na coleção</param> 
        public static ImpressoraViewListInfo Get(string filter, string sortOrder)
        {
            // Zero bounds select the unpaged query, so the whole filtered list is loaded.
            return Get(filter, sortOrder, 0, 0);
        }

        /// <summary>
        /// Retorna uma coleção de ImpressoraViewChildInfo a partir da view dbo.Impressora_View.
        /// </summary>
        /// <param name="filter">Filtro desejado no resultado da coleção</param>
        /// <param name="sortOrder">Separados por vírgulas, os campos para ordenação crescente ou decrescente utilizados na coleção</param> 
        /// <param name="rowStart">Número da primeira linha da coleção a ser retornada</param>
        /// <param name="rowEnd">Número da última linha da coleção a ser retornada</param>
        public static ImpressoraViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {

            // No range checks are made here. RetrieveTotalRowCount is always true, so a full page
            // triggers a second query to count the rows.
            return DataPortal.Fetch<ImpressoraViewListInfo>(new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));
        }

        /// <summary>
        /// Retorna os filhos desta coleção através do filtro Id = ?
        /// </summary>
        /// <param name="id">Propriedade Id dos filhos desejados</param>
        public static ImpressoraViewListInfo GetById(int id)
        {
            // Returns a list, empty when no printer has that Id, not a single item.
            return Get(OtimizaCsla.FilterParser.Format("Id = {0}", id));
        }
        /// <summary>
        /// Retorna a propriedade id correspondente ao filtro passado.
        /// </summary>
        /// <param name="filter">Filtro desejado no resultado da coleção</param>
        public static int GetId(string filter)
        {

            // Returns 0 when no row matches, because _id keeps its default when ExecuteScalar
            // yields null; with several matches it is the Id of the first row returned.
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        /// <summary>
        /// Retorna o valor do count(*) equivalente a combinação do filtro parametrizado.
        /// </summary>
        /// <param name="filter">Filtro do count(*)</param>
        public static int GetCount(string filter)
        {

            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        /// <summary>
        /// Carrega uma lista ordenada através de uma coleção de itens ImpressoraViewChildInfo 
        /// </summary>
        public SortedBindingList<ImpressoraViewChildInfo> GetSortedList()
        {
            // The sorted view wraps this list rather than copying it, so sorting the view leaves
            // the list's own order untouched.
            return new SortedBindingList<ImpressoraViewChildInfo>(this);
        }


        #endregion

        #region Data Access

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
                using (var cn = new OtmSqlConnection(Database.MELMELINConnection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception e)
                    {
                        // Open failures are wrapped with the inner SqlConnection so they are
                        // reported apart from query errors.
                        throw new DatabaseConnectionException(cn.SqlConnection, e);
                    }
                    using (var cm = cn.CreateCommand())
                    {
                        var statement = "SELECT count(*) FROM dbo.Impressora_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                            statement += " WHERE " + _filter;

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = statement;
                        var result = cm.ExecuteScalar();
                        // count(*) comes back as a boxed int, so the cast holds.
                        if (result != null)
                            _count = (int)result;
                    }
                }
            }
        }

        [Serializable()]
        private class GetIdCommand : CommandBase
        {

            private int _id;

            public int Id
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
                using (var cn = new OtmSqlConnection(Database.MELMELINConnection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception e)
                    {
                        throw new DatabaseConnectionException(cn.SqlConnection, e);
                    }
                    using (var cm = cn.CreateCommand())
                    {
                        var statement = "SELECT Id FROM dbo.Impressora_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                            statement += " WHERE " + _filter;

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = statement;
                        var result = cm.ExecuteScalar();
                        if (result != null)
                            _id = (int)result;
                    }
                }
            }


        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // A ReadOnlyListBase rejects Add while it is read-only, so the flag is lifted for the
            // load and restored afterwards. List-changed events stay off so bound controls see no
            // event for each row.
            RaiseListChangedEvents = false;
            IsReadOnly = false;
            using (var cn = new OtmSqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception e)
                {
                    throw new DatabaseConnectionException(cn.SqlConnection, e);
                }

                ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }


        private void ExecuteFetch(OtmSqlConnection cn, FilterCriteria criteria)
        {

            var filter = string.Empty;
            if (criteria.Filter != string.Empty)
                filter = " WHERE " + criteria.Filter;
            var sortOrder = string.Empty;
            if (criteria.SortOrder != string.Empty)
                sortOrder = " ORDER BY " + criteria.SortOrder;
            var statement = string.Empty;
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    // First page: a plain TOP query, so rows 1 to 20 become SELECT TOP 20 with the
                    // filter and sort.
                    statement = string.Format("SELECT TOP {0} * FROM dbo.Impressora_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, filter, sortOrder);
                }
                else
                {
                    // Later pages number the rows with ROW_NUMBER over the sort order and keep Row
                    // from RowStart to RowEnd, for example 21 to 40. ROW_NUMBER needs an ORDER BY,
                    // so ORDER BY (SELECT NULL) is used when no sort is given. TOP RowEnd never
                    // cuts this range, which holds at most RowEnd - RowStart + 1 rows. Each row
                    // carries an extra Row column.
                    statement = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.Impressora_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)", filter, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                statement = string.Format("SELECT * FROM dbo.Impressora_View WITH (NOLOCK) {0}{1}", filter, sortOrder);
            }
            using (var cm = cn.CreateCommand())
            {

                cm.CommandType = CommandType.Text;

                cm.CommandText = statement;

                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each child reads the current row, which the while condition has already
                        // advanced to.
                        Add(ImpressoraViewChildInfo.Get(dr));
                    }
                }
            }
            // Starts as the number of rows loaded. This is final for unpaged loads and for
            // single-row pages where RowStart equals RowEnd.
            _totalRowCount = this.Count;
            if (criteria.RowStart > 0 && criteria.RowEnd > 0 && criteria.RowStart != criteria.RowEnd)
            {
                // A full page means more rows may follow, so the real total is counted. A short
                // page must be the last one, so the total is inferred: rows 21 to 40 returning 7
                // rows gives 7 + 21 - 1 = 27.
                if (criteria.RowEnd - criteria.RowStart + 1 == this.Count)
                {
                    if (criteria.RetrieveTotalRowCount)
                        _totalRowCount = GetCount(criteria.Filter);
                }
                else
                {
                    _totalRowCount = this.Count + criteria.RowStart - 1;
                }
            }
        }

        #endregion

        #region FindBy Methods

        /// <summary>
        /// Linear search of the loaded rows; throws ArgumentException instead of returning null
        /// when the Id is absent.
        /// </summary>
        public ImpressoraViewChildInfo FindBy(int id)
        {
            foreach (ImpressoraViewChildInfo item in this)
            {
                if (item.Id.Equals(id)) return item;
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }
        #endregion

        #region Try Methods

        /// <summary>
        /// Each Try method sets its out value to null, or 0 for the count, before calling. After a
        /// failure it still holds that default, and the exception is passed to CatchGetBlock with
        /// the Mensagem by reference. The Mensagem is returned in every case.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGet(string filter, out ImpressoraViewListInfo businessObject)
        {
            var msg = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, out ImpressoraViewListInfo businessObject)
        {
            var msg = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter, sortOrder);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out ImpressoraViewListInfo businessObject)
        {
            var msg = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        public static OtimizaCoreSF.Mensagem TryGetById(int id, out ImpressoraViewListInfo businessObject)
        {
            var msg = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = GetById(id);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        public static OtimizaCoreSF.Mensagem TryGetCount(string filter, out int count)
        {
            var msg = new OtimizaCoreSF.Mensagem();
            count = 0;
            try
            {
                // count stays 0 when GetCount throws, the same value a filter matching no rows
                // gives.
                count = GetCount(filter);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        public static OtimizaCoreSF.Mensagem TryGetByRelatorioId(Guid relatorioId, out ImpressoraViewListInfo businessObject)
        {
            var msg = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                // The Guid is written in its default hyphenated form inside quotes, and the
                // unpaged, unsorted Get loads every matching printer.
                businessObject = ImpressoraViewListInfo.Get(string.Format("RelatorioId = '{0}'", relatorioId));
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        #endregion
    }
}
