/*
 * Loads rows of the RQA_ProjetoCheckList_View view into a read-only list of
 * RQAProjetosCheckListViewChildInfo, optionally filtered, sorted and paged. The static Get
 * overloads build a FilterCriteria and pass it through the CSLA DataPortal to DataPortal_Fetch.
 * DataPortal_Fetch opens a connection and hands it to ExecuteFetch, which builds the SELECT, reads
 * each row into a child and sets TotalRowCount. GetId and GetCount run separate single-value
 * queries through private commands that use the same filter text. The TryGet methods call the
 * matching Get and return any exception as a Mensagem instead of throwing it.
 */
using System;
using Csla;
using System.Data.SqlClient;
using Csla.Data;
using System.Data;
using System.ComponentModel;
using System.Collections.Generic;
using OtimizaCsla;

namespace SIV.Library.RQA.ProjetosCheckList
{
    /// <summary>
    /// Project ReadOnly list Object.
    /// </summary>
    [Serializable()]
    public class RQAProjetosCheckListViewListInfo : ReadOnlyListBase<RQAProjetosCheckListViewListInfo, RQAProjetosCheckListViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region Atributos

        /// <summary>
        /// Set only by ExecuteFetch. When paged it is the number of rows the filter matches, and
        /// otherwise it is the number of rows loaded.
        /// </summary>
        private int _totalRowCount = 0;

        #endregion //Atributos

        #region Propriedades

        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        #endregion //Propriedades

        #region Factory Methods

        /// <summary>
        /// Private, so instances come only from the DataPortal fetch.
        /// </summary>
        private RQAProjetosCheckListViewListInfo()
        {
        }

        public static RQAProjetosCheckListViewListInfo Get(string filter)
        {
            // Uses an empty sort order and, through the next overload, a rowStart and rowEnd of 0,
            // which means no paging.
            return Get(filter, string.Empty);
        }

        public static RQAProjetosCheckListViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

        public static RQAProjetosCheckListViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // The sort text passes through FilterParser.Parse before it is stored. Total row count
            // retrieval is always requested, so a paged fetch always runs a second count query.
            return DataPortal.Fetch<RQAProjetosCheckListViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        public static RQAProjetosCheckListViewListInfo GetById(Guid id)
        {
            // Builds a filter that matches the Id column against the Guid's text form, then
            // fetches it as an ordinary filtered list.
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        public static Guid GetId(string filter)
        {
            // Returns Guid.Empty when no row matches; see GetIdCommand.
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        public static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        /// <summary>
        /// Wraps this list in a sortable view for binding.
        /// </summary>
        public SortedBindingList<RQAProjetosCheckListViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<RQAProjetosCheckListViewChildInfo>(this);
        }

        #endregion //Factory Methods

        #region TryMethods


        public static OtimizaCoreSF.Mensagem TryGet(string filter, out RQAProjetosCheckListViewListInfo businessObject)
        {

            OtimizaCoreSF.Mensagem MensagemRetorno = new OtimizaCoreSF.Mensagem();

            // Cleared first, so on failure the caller gets null together with the filled Mensagem.
            businessObject = null;
            try
            {
                businessObject = RQAProjetosCheckListViewListInfo.Get(filter);
            }
            catch (Exception ex)
            {
                // Any exception, including a connection failure, is handed to CatchGetBlock, which
                // fills the returned message instead of letting the exception propagate.
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref MensagemRetorno);
            }
            return MensagemRetorno;
        }
        public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, out RQAProjetosCheckListViewListInfo businessObject)
        {

            OtimizaCoreSF.Mensagem MensagemRetorno = new OtimizaCoreSF.Mensagem();

            businessObject = null;
            try
            {
                businessObject = RQAProjetosCheckListViewListInfo.Get(filter, sortOrder);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref MensagemRetorno);
            }
            return MensagemRetorno;
        }
        public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out RQAProjetosCheckListViewListInfo businessObject)
        {

            OtimizaCoreSF.Mensagem MensagemRetorno = new OtimizaCoreSF.Mensagem();

            businessObject = null;
            try
            {
                businessObject = RQAProjetosCheckListViewListInfo.Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref MensagemRetorno);
            }
            return MensagemRetorno;
        }
        public static OtimizaCoreSF.Mensagem TryGetById(Guid id, out RQAProjetosCheckListViewListInfo businessObject)
        {

            OtimizaCoreSF.Mensagem MensagemRetorno = new OtimizaCoreSF.Mensagem();

            businessObject = null;
            try
            {
                businessObject = RQAProjetosCheckListViewListInfo.GetById(id);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref MensagemRetorno);
            }
            return MensagemRetorno;
        }
        public static OtimizaCoreSF.Mensagem TryGetCount(string filter, out int count)
        {

            OtimizaCoreSF.Mensagem MensagemRetorno = new OtimizaCoreSF.Mensagem();

            // Stays 0 when the query fails, so check the Mensagem rather than the value.
            count = 0;
            try
            {
                count = RQAProjetosCheckListViewListInfo.GetCount(filter);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref MensagemRetorno);
            }
            return MensagemRetorno;
        }
        #endregion //TryMethods

        #region Data Access

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Notifications are turned off and the read-only flag is lifted so that ExecuteFetch
            // can Add items. Both are restored after the connection is disposed.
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
                    // A failure to open is rethrown as a DatabaseConnectionException that carries
                    // the connection.
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string where = string.Empty;
            // An empty filter or sort adds no clause. Otherwise the text is inserted as given.
            if (criteria.Filter != string.Empty)
                where = " WHERE " + criteria.Filter;

            string orderBy = string.Empty;
            if (criteria.SortOrder != string.Empty)
                orderBy = " ORDER BY " + criteria.SortOrder;

            string sql = string.Empty;
            // Paging applies only when RowEnd is positive. For example, RowStart 1 and RowEnd 20
            // give SELECT TOP 20 with the filter and ordering, while RowStart 21 and RowEnd 40
            // number the filtered rows and keep rows 21 to 40.
            if (criteria.RowEnd > 0)
            {
                // Only a start of 1 uses plain TOP. Any other start, including 0, uses the
                // ROW_NUMBER subquery. ROW_NUMBER needs an OVER ordering, so ORDER BY (SELECT
                // NULL) is used when no sort is given, which leaves the row order to the server.
                if (criteria.RowStart == 1)
                    sql = string.Format("SELECT TOP {0} * FROM dbo.RQA_ProjetoCheckList_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, where, orderBy);
                else
                    sql = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.RQA_ProjetoCheckList_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", orderBy != string.Empty ? orderBy : " ORDER BY (SELECT NULL)", where, criteria.RowStart, criteria.RowEnd);
            }
            else
            {
                // Unpaged, so every row matching the filter is loaded.
                sql = string.Format("SELECT * FROM dbo.RQA_ProjetoCheckList_View WITH (NOLOCK) {0}{1}", where, orderBy);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = sql;
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // Each row becomes one child through its Get, in the order the server returns
                    // the rows.
                    while (dr.Read())
                    {
                        this.Add(RQAProjetosCheckListViewChildInfo.Get(dr));
                    }
                }
            }

            // A paged fetch holds only one page, so the total comes from a separate count with the
            // same filter. Unpaged, the loaded count is already the total.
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

        #endregion //Data Access

            #region  Metodos

            /// <summary>
            /// Scans the loaded items in order. It throws ArgumentException rather than returning
            /// null when no item has the Id.
            /// </summary>
            public RQAProjetosCheckListViewChildInfo FindBy(Guid id)
            {
                foreach (RQAProjetosCheckListViewChildInfo item in this)
                {
                    if (item.Id.Equals(id))
                        return item;
                }
                throw new ArgumentException("Elemento não encontrado na lista");
            }

            /// <summary>
            /// Compares codes without regard to case by upper-casing both sides, and returns the
            /// first match. It throws ArgumentException if nothing matches, and a null codigo
            /// throws when ToUpper is called on it.
            /// </summary>
            public RQAProjetosCheckListViewChildInfo FindBy(string codigo)
            {
                foreach (RQAProjetosCheckListViewChildInfo item in this)
                {
                    if (item.Codigo.ToUpper().Equals(codigo.ToUpper()))
                        return item;
                }
                throw new ArgumentException("Elemento não encontrado na lista");
            }

            /// <summary>
            /// Uses the same case-insensitive comparison as FindBy(string), but returns false
            /// instead of throwing.
            /// </summary>
            public bool Contains(string codigo)
            {
                foreach (RQAProjetosCheckListViewChildInfo item in this)
                {
                    if (item.Codigo.ToUpper().Equals(codigo.ToUpper()))
                        return true;
                }
                return false;
            }

            /// <summary>
            /// Obtém uma lista contendo os códigos dos itens da lista
            /// </summary>
            /// <returns>lista de códigos</returns>
            public List<string> ObterListaCodigo()
            {
               
                List<string> lista = new List<string>();
                // Codes are added in list order, with duplicates kept.
                foreach (RQAProjetosCheckListViewChildInfo rqaProjetosCheckListViewChildInfo in this)
                {
                    lista.Add(rqaProjetosCheckListViewChildInfo.Codigo);
                }
                return lista;
            }
        #endregion

        #region Criteria

        /// <summary>
        /// Carried through the DataPortal to DataPortal_Fetch, so it must be serializable. A RowEnd
        /// of 0 means no paging.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public int RowStart;
            public int RowEnd;
            public bool RetrieveTotalRowCount;
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;

            public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
            {
                Filter = filter;
                SortOrder = sortOrder;
                RowStart = rowStart;
                RowEnd = rowEnd;
                RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }

        #endregion //Criteria

        #region Commands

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

            /// <summary>
            /// Counts the rows that match the filter, using the same WHERE text as ExecuteFetch, so
            /// TotalRowCount agrees with the paged query.
            /// </summary>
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
                        string sql = "SELECT count(*) FROM dbo.RQA_ProjetoCheckList_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                            sql = sql + " WHERE " + _filter;
                        cm.CommandType = CommandType.Text;
                        cm.CommandText = sql;
                        object result = cm.ExecuteScalar();
                        // COUNT(*) comes back as an int. A null result leaves the count at 0.
                        if (result != null)
                            _count = (int)result;
                    }
                }
            }
        }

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

            /// <summary>
            /// ExecuteScalar returns the Id from the first row returned. With several matches and
            /// no ORDER BY, the server decides which row comes first.
            /// </summary>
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
                        string sql = "SELECT Id FROM dbo.RQA_ProjetoCheckList_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                            sql = sql + " WHERE " + _filter;
                        cm.CommandType = CommandType.Text;
                        cm.CommandText = sql;
                        object result = cm.ExecuteScalar();
                        // With no matching row the result is null, and Id stays Guid.Empty.
                        if (result != null)
                            _id = (Guid)result;
                    }
                }
            }
        }

        #endregion //Commands
    }
}
