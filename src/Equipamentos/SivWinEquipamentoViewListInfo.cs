/*
 * Loads read-only lists of equipment rows from the dbo.SivWin_Equipamentos_View view, with an
 * optional filter, sort order and row range. Every Get overload ends in the four-argument form,
 * which sends a FilterCriteria through CSLA's DataPortal to DataPortal_Fetch. That method opens a
 * connection, lets ExecuteFetch build the SELECT, turns each record into a
 * SivWinEquipamentoViewChildInfo and sets TotalRowCount. GetCount and GetId run their own scalar
 * queries through small CommandBase classes, and the TryGet methods wrap the same calls, reporting
 * failures in a Mensagem instead of throwing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using Csla;
using Csla.Data;
using OTM = CoreLibrary;

namespace SIV.Library.Equipamentos
{
    [Serializable()]
    public class SivWinEquipamentoViewListInfo : Csla.ReadOnlyListBase<SivWinEquipamentoViewListInfo, SivWinEquipamentoViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region Factory Methods
        private SivWinEquipamentoViewListInfo()
        { /* require use of factory methods */ }

        /// <summary>
        /// An empty sort order means no ORDER BY clause.
        /// </summary>
        public static SivWinEquipamentoViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        public static SivWinEquipamentoViewListInfo GetByServicoId(int servicoId)
        {
            // Builds the filter "ServicoId = n" directly from the integer.
            return Get(string.Format("ServicoId = {0}", servicoId));
        }

        public static SivWinEquipamentoViewListInfo Get(string filter, string sortOrder)
        {
            // A row range of 0, 0 means no paging, because ExecuteFetch pages only when rowEnd is
            // positive.
            return Get(filter, sortOrder, 0, 0);
        }

        public static SivWinEquipamentoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // Always asks for the total row count, so a full page triggers an extra count query in
            // ExecuteFetch.
            return DataPortal.Fetch<SivWinEquipamentoViewListInfo>(new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));
        }

        public static SivWinEquipamentoViewListInfo GetById(Guid id)
        {
            return Get(OtimizaCsla.FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        /// <summary>
        /// Returns the Id of the first row the scalar query yields, or Guid.Empty when nothing
        /// matches; with no ORDER BY, which row comes first among several matches is not
        /// determined.
        /// </summary>
        public static Guid GetId(string filter)
        {
            GetIdCommand command = DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter));
            return command.Id;
        }

        /// <summary>
        /// Runs its own count query through the data portal; ExecuteFetch also calls this to find
        /// the total size behind a full page.
        /// </summary>
        public static int GetCount(string filter)
        {
            GetCountCommand command = DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));
            return command.Count;
        }
        #endregion

        #region GetSortedList
        /// <summary>
        /// Wraps this list in CSLA's SortedBindingList so callers can sort a view without
        /// reordering the list itself.
        /// </summary>
        public SortedBindingList<SivWinEquipamentoViewChildInfo> GetSortedList()
        {
            SortedBindingList<SivWinEquipamentoViewChildInfo> sortedList = 
                new SortedBindingList<SivWinEquipamentoViewChildInfo>(this);
            return sortedList;
        }
        #endregion

        #region Nested Classes
        /// <summary>
        /// Serializable so the data portal can carry it to the server side; its type is what
        /// selects DataPortal_Fetch(FilterCriteria).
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

        [Serializable]
        private class GetCountCommand : CommandBase
        {
            private int _count = 0;
            public int Count
            {
                get { return _count; }
            }

            private string _filter = string.Empty;

            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            /// <summary>
            /// SQL Server returns count(*) as int, which matches the cast below; an empty filter
            /// counts every row of the view.
            /// </summary>
            protected override void DataPortal_Execute()
            {
                using (OTM.OtmSqlConnection cn = new OTM.OtmSqlConnection(Database.MELMELINConnection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        // A failed open is rethrown as DatabaseConnectionException carrying the
                        // underlying SqlConnection and the original error.
                        throw new DatabaseConnectionException(cn.SqlConnection, ex);
                    }

                    using (OTM.OtmSqlCommand command = cn.CreateCommand())
                    {
                        // NOLOCK reads without taking shared locks, so the count may include
                        // uncommitted rows.
                        string commandText = "SELECT count(*) FROM dbo.SivWin_Equipamentos_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                            commandText += " WHERE " + _filter;
                        command.CommandType = CommandType.Text;
                        command.CommandText = commandText;
                        object result = command.ExecuteScalar();
                        if (result != null)
                            _count = (int)result;
                    }
                }
            }
        }

        [Serializable]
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
                using (OTM.OtmSqlConnection cn = new OTM.OtmSqlConnection(Database.MELMELINConnection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cn.SqlConnection, ex);
                    }

                    using (OTM.OtmSqlCommand command = cn.CreateCommand())
                    {
                        string commandText = "SELECT Id FROM dbo.SivWin_Equipamentos_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                            commandText += " WHERE " + _filter;
                        command.CommandType = CommandType.Text;
                        command.CommandText = commandText;
                        // ExecuteScalar yields the first column of the first row, or null when no
                        // row matches, which leaves _id as Guid.Empty.
                        object result = command.ExecuteScalar();
                        if (result != null)
                            _id = (Guid)result;
                    }
                }
            }
        }
        #endregion

        #region DataPortal
        /// <summary>
        /// List change events are muted and the read-only lock lifted so rows can be added; both
        /// are restored after the connection is disposed.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            RaiseListChangedEvents = false;
            IsReadOnly = false;
            using (OTM.OtmSqlConnection cn = new OTM.OtmSqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn.SqlConnection, ex);
                }

                ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(OTM.OtmSqlConnection cn, FilterCriteria criteria)
        {
            // The filter and sort pieces carry their own leading keyword, so either can drop out
            // as an empty string.
            string tempFilter = string.Empty;
            if (criteria.Filter != string.Empty)
                tempFilter = " WHERE " + criteria.Filter;

            string tempSortOrder = string.Empty;
            if (criteria.SortOrder != string.Empty)
                tempSortOrder = " ORDER BY " + criteria.SortOrder;

            string commandText = string.Empty;
            // Paging applies only when RowEnd is positive. Starting at row 1, TOP RowEnd with the
            // usual WHERE and ORDER BY is enough. Otherwise ROW_NUMBER numbers the filtered rows
            // by the sort order, or by (SELECT NULL) when none is given, since OVER requires an
            // ORDER BY, and the outer WHERE keeps rows RowStart to RowEnd. For example, rowStart
            // 21 and rowEnd 40 return up to 20 rows.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                    commandText = string.Format("SELECT TOP {3} * FROM dbo.SivWin_Equipamentos_View WITH (NOLOCK) {1}{2}",
                       criteria.SortOrder, tempFilter, tempSortOrder, criteria.RowEnd);
                else
                    commandText = string.Format(
                        "SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SivWin_Equipamentos_View WITH (NOLOCK) {1}) as Result " +
                        "WHERE Row >= {2} AND Row <= {3}",
                        tempSortOrder != string.Empty ? tempSortOrder : " ORDER BY (SELECT NULL)", tempFilter, criteria.RowStart, criteria.RowEnd);
            }
            else
                commandText = string.Format("SELECT * FROM dbo.SivWin_Equipamentos_View WITH (NOLOCK) {0}{1}",
                    tempFilter, tempSortOrder);
            using (OTM.OtmSqlCommand command = cn.CreateCommand())
            {
                command.CommandType = CommandType.Text;
                command.CommandText = commandText;
                using (SafeDataReader dr = new SafeDataReader(command.ExecuteReader()))
                {
                    // Each record becomes one child info read from the current reader position.
                    while (dr.Read())
                        this.Add(SivWinEquipamentoViewChildInfo.Get(dr));
                }
            }

            // Without a range, TotalRowCount is just the number of rows read. With a range, a full
            // page means more rows may follow, so the real total is queried; a short page must be
            // the last one, so the total follows from it. For example, rowStart 21 and rowEnd 40
            // returning 15 rows gives 15 + 21 - 1 = 35. A single-row request (RowStart equal to
            // RowEnd) keeps the count of rows read.
            _totalRowCount = this.Count;
            if (criteria.RowStart > 0 && criteria.RowEnd > 0 && criteria.RowStart != criteria.RowEnd)
            {
                if (criteria.RowEnd - criteria.RowStart + 1 == this.Count)
                {
                    if (criteria.RetrieveTotalRowCount)
                        _totalRowCount = GetCount(criteria.Filter);
                }
                else
                    _totalRowCount = this.Count + criteria.RowStart - 1;
            }
        }
        #endregion

        #region FindBy
        /// <summary>
        /// Linear search by Id that throws ArgumentException when no element matches, instead of
        /// returning null.
        /// </summary>
        public SivWinEquipamentoViewChildInfo FindBy(Guid id)
        {
            foreach (SivWinEquipamentoViewChildInfo element in this)
            {
                if (element.Id.Equals(id))
                    return element;
            }
            throw new System.ArgumentException("Elemento não encontrado na lista");
        }
        #endregion

        #region IReportTotalRowCount
        /// <summary>
        /// Set only in ExecuteFetch and exposed through Csla.Core.IReportTotalRowCount.
        /// </summary>
        private int _totalRowCount = 0;
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }
        #endregion

        #region TryGet
        /// <summary>
        /// Never lets Get throw to the caller: on failure businessObject stays null and the
        /// exception is passed with the message to ExceptionHandlerBlock.CatchGetBlock. Callers
        /// check the returned Mensagem; the overloads below follow the same pattern.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGet(string filter, out SivWinEquipamentoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, out SivWinEquipamentoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter, sortOrder);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out SivWinEquipamentoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        public static OtimizaCoreSF.Mensagem TryGetByServicoId(int servicoId, out SivWinEquipamentoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = GetByServicoId(servicoId);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        public static OtimizaCoreSF.Mensagem TryGetById(Guid id, out SivWinEquipamentoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = GetById(id);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// count stays 0 when the query fails, so the returned message is what tells a failure
        /// apart from an empty result.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGetCount(string filter, out int count)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            count = 0;
            try
            {
                count = GetCount(filter);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }
        #endregion
    }
}
