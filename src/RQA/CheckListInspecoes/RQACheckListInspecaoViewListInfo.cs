/*
 * Provides a read-only, optionally paged search over the dbo.RQA_CheckListInspecoes_View view,
 * building plain SQL text from a filter and sort order passed in by the caller. Every Get overload
 * ends in DataPortal_Fetch, which unlocks the list, runs one SELECT and adds one
 * RQACheckListInspecaoViewChildInfo per row. Paged fetches run a second count query with the same
 * filter to fill TotalRowCount, while unpaged fetches take the number of loaded rows. Two small
 * commands return a single count or a single Id for a filter. The Try* methods report failures as
 * a Mensagem instead of throwing.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using Csla;


using OtimizaCsla;
using Csla.Data;

using OtimizaCoreSF;

namespace SIV.Library.RQA.CheckListInspecoes
{
    /// <summary>
    /// Classe responsável por armazenar a busca dos itens da CheckListInspecao cadastrados
    /// </summary>
    [Serializable]
    public class RQACheckListInspecaoViewListInfo : ReadOnlyListBase<RQACheckListInspecaoViewListInfo, RQACheckListInspecaoViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region Propriedades Internas

        /// <summary>
        /// Total number of rows matching the filter, used for paging; filled at the end of
        /// ExecuteFetch.
        /// </summary>
        private int _totalRowCount;

        #endregion
        #region Construtores

        /// <summary>
        /// Inicializa uma nova instância da classe RQACheckListInspecaoViewListInfo
        /// </summary>
        private RQACheckListInspecaoViewListInfo()
        {
        }

        #endregion

        #region Factory Methods

        public static RQACheckListInspecaoViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }
        
        public static RQACheckListInspecaoViewListInfo Get(string filter, string sortOrder)
        {
            // rowStart and rowEnd of 0 select every matching row without paging.
            return RQACheckListInspecaoViewListInfo.Get(filter, sortOrder, 0, 0);
        }

        public static RQACheckListInspecaoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // The sort order passes through FilterParser.Parse before use, and the total row count
            // is always requested.
            return DataPortal.Fetch<RQACheckListInspecaoViewListInfo>(
                new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        public static RQACheckListInspecaoViewListInfo GetById(Guid id)
        {
            // Builds a filter on the view's Id column; the result is still a list, not a single
            // item.
            return RQACheckListInspecaoViewListInfo.Get(
                FilterParser.Format("Id = '{0}'", id.ToString()));
        }
        
        public static Guid GetId(string filter)
        {
            // Returns Guid.Empty when the filter matches no row; with several matches, the Id of
            // the first row returned is used.
            return DataPortal.Execute<GetIdCommand>(
                new GetIdCommand(filter)).Id;
        }

        public static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(
                new GetCountCommand(filter)).Count;
        }

        #endregion

        #region Busca

        public SortedBindingList<RQACheckListInspecaoViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<RQACheckListInspecaoViewChildInfo>(this);
        }

        #endregion

        #region DataAccess Retrieve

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

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            RaiseListChangedEvents = false;
            // The list is opened for writing only while rows are added and is locked again
            // afterwards; list-changed events are suspended for the same span.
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
            RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            // An empty filter or sort order adds no WHERE or ORDER BY clause; non-empty ones are
            // inserted into the SQL text as written.
            string filter = string.Empty;
            if (criteria.Filter != string.Empty)
            {
                filter = " WHERE " + criteria.Filter;
            }

            string sortOrder = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                sortOrder = " ORDER BY " + criteria.SortOrder;
            }

            string commandText = string.Empty;
            // A RowEnd above zero turns on paging. Starting at row 1 needs only TOP: for example,
            // RowStart 1 and RowEnd 20 give SELECT TOP 20.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    commandText = string.Format("SELECT TOP {0} * FROM dbo.RQA_CheckListInspecoes_View WITH (NOLOCK) {1}{2}",
                                    criteria.RowEnd, filter, sortOrder);
                }
                else
                {
                    // Other start rows are numbered with ROW_NUMBER and the inclusive range is
                    // kept: for example, RowStart 21 and RowEnd 40 return rows 21 through 40. OVER
                    // requires an ORDER BY, so without a sort order the rows are numbered by ORDER
                    // BY (SELECT NULL), which fixes no particular order.
                    commandText = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.RQA_CheckListInspecoes_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                                sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)", filter, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                // Without paging every matching row is read.
                commandText = string.Format("SELECT * FROM dbo.RQA_CheckListInspecoes_View WITH (NOLOCK) {0}{1}", filter, sortOrder);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;

                cm.CommandText = commandText;
              
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        Add(RQACheckListInspecaoViewChildInfo.Get(dr));
                    }
                }
            }

            // With paging, the total comes from a separate count query on the same filter, since
            // the loaded rows are only one page; without paging, it equals the loaded count.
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

        /// <summary>
        /// Busca na lista o item pela identificação única do registro
        /// </summary>
        public RQACheckListInspecaoViewChildInfo FindBy(Guid id)
        {
            // Returns the first item with the given Id and throws ArgumentException when none
            // matches.
            foreach (RQACheckListInspecaoViewChildInfo item in this)
            {
                if (item.Id.Equals(id))
                    return item;
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        #endregion

        #region TotalRowCount
        
        /// <summary>
        /// Retorna a quantidade total de linhas em uma busca caso os parametros rowStart e rowEnd tenham valores 
        /// diferentes de zero
        /// </summary>
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }
        
        /// <summary>
        /// Runs SELECT count(*) over the view with the optional filter; _count stays 0 if the
        /// scalar is null.
        /// </summary>
        [Serializable]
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
                this._filter = filter;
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
                        string commandText = "SELECT count(*) FROM dbo.RQA_CheckListInspecoes_View WITH (NOLOCK)";

                        if (this._filter != string.Empty)
                        {
                            commandText = commandText + " WHERE " + this._filter;
                        }

                        cm.CommandType = CommandType.Text;

                        cm.CommandText = commandText;
                        
                        object count = cm.ExecuteScalar();
                        if (count != null)
                        {
                            // count(*) yields an int, so the unboxing cast matches the returned
                            // type.
                            _count = (int)count;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the Id of the first row the view returns for the filter; ExecuteScalar yields null
        /// when there are no rows, which leaves Guid.Empty.
        /// </summary>
        [Serializable]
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
                this._filter = filter;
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
                        string commandText = "SELECT Id FROM dbo.RQA_CheckListInspecoes_View WITH (NOLOCK)";

                        if (this._filter != string.Empty)
                        {
                            commandText = commandText + " WHERE " + this._filter;
                        }

                        cm.CommandType = CommandType.Text;

                        cm.CommandText = commandText;

                        object id = cm.ExecuteScalar();
                        if (id != null)
                        {
                            _id = (Guid)id;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Tenta recuperar um objeto de negócio lidando com exceções conhecidas
        /// </summary>
        public static Mensagem TryGet(string filter, out RQACheckListInspecaoViewListInfo businessObject)
        {
            // On any exception businessObject stays null and the message is filled by
            // CatchGetBlock; the other Try overloads below follow the same pattern.
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = RQACheckListInspecaoViewListInfo.Get(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }
        
        /// <summary>
        /// Tenta recuperar um objeto de negócio lidando com exceções conhecidas
        /// </summary>
        public static Mensagem TryGet(string filter, string sortOrder, out RQACheckListInspecaoViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = RQACheckListInspecaoViewListInfo.Get(filter, sortOrder);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        /// <summary>
        /// Tenta recuperar um objeto de negócio lidando com exceções conhecidas
        /// </summary>
        public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out RQACheckListInspecaoViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = RQACheckListInspecaoViewListInfo.Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }
        
        /// <summary>
        /// Tenta recuperar um objeto de negócio lidando com exceções conhecidas
        /// </summary>
        public static Mensagem TryGetById(Guid id, out RQACheckListInspecaoViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = RQACheckListInspecaoViewListInfo.GetById(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }
        
        /// <summary>
        /// count stays 0 when the count query fails.
        /// </summary>
        public static Mensagem TryGetCount(string filter, out int count)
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

        #endregion
    }
}
