/*
 * Loads a read-only list of rows from dbo.ViewServicoGnv through the CSLA data portal. The public
 * factories pack the filter, sort order and row range into a FilterCriteria. DataPortal_Fetch
 * opens the connection, and ExecuteFetch turns those values into SQL text, adds one
 * ServicoGnvViewChildInfo per row and, on paged calls only, also stores the count of all matching
 * rows. GetCount runs a separate command object that returns only that count. The filter and sort
 * strings are inserted into the SQL as given.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using Csla;
using Csla.Data;

using CoreLibrary;

namespace SIV.Library.Servicos
{
    [Serializable()]
    public class ServicoGnvViewListInfo : ReadOnlyListBase<ServicoGnvViewListInfo, ServicoGnvViewChildInfo>
    {
        /// <summary>
        /// Is filled only by the paged overload, because only it sets RetrieveTotalRowCount; other
        /// loads leave it at 0.
        /// </summary>
        private int _totalRowCount;

        #region Factory Methods

        private ServicoGnvViewListInfo()
        { /* Require use of factory method */ }

        public static ServicoGnvViewListInfo GetServicoGnvViewListInfo(string filter)
        {
            // An empty sort order means no ORDER BY clause is added.
            return GetServicoGnvViewListInfo(filter, String.Empty);
        }

        public static ServicoGnvViewListInfo GetServicoGnvViewListInfo(string filter, string sortOrder)
        {
            // A zero row range selects the unpaged query, and the total count is not retrieved.
            return DataPortal.Fetch<ServicoGnvViewListInfo>
                (new FilterCriteria(filter, sortOrder, 0, 0, false));
        }

        public static ServicoGnvViewListInfo GetServicoGnvViewListInfo(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // Row numbers produced by ROW_NUMBER start at 1, so a start of 0 is rejected.
            if (rowStart == 0)
                throw new Exception(SIVWinMensagens.MensagemAlerta.RowStartIgualZero);

            // A range where rowEnd equals rowStart is allowed and returns one row.
            if (rowEnd < rowStart)
                throw new Exception(SIVWinMensagens.MensagemAlerta.RowEndMenorQueRowStart);

            // The paged query places the sort order inside ROW_NUMBER() OVER, which needs an ORDER
            // BY, so an empty sort is rejected.
            if (sortOrder == String.Empty)
                throw new Exception(SIVWinMensagens.MensagemAlerta.SortOrderNaoInformadonformado);

            return DataPortal.Fetch<ServicoGnvViewListInfo>
                (new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));
        }

        /// <summary>
        /// Sorts in memory over this already loaded list and runs no query.
        /// </summary>
        public SortedBindingList<ServicoGnvViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<ServicoGnvViewChildInfo>(this);
        }

        public static int GetCount()
        {
            return GetCount(String.Empty);
        }

        public static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(
                       new GetCountCommand(filter)).Count;
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Change events are switched off and the read-only flag is lifted so that Add works
            // while loading; both are restored after the connection closes.
            this.RaiseListChangedEvents = false;
            IsReadOnly = false;

            using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection))
            {
                // Abre a conexão
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // Wraps an open failure together with the connection.
                    throw new Csla.DatabaseConnectionException(
                        cn.SqlConnection, ex);
                }

                ExecuteFetch(cn, criteria);
            }

            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(OtmSqlConnection cn, FilterCriteria criteria)
        {

            string filter = String.Empty;
            if (criteria.Filter != String.Empty)
            {
                filter = String.Format(" WHERE {0}", criteria.Filter);
            }

            string sortOrder = String.Empty;
            if (criteria.SortOrder != String.Empty)
            {
                sortOrder = String.Format(" ORDER BY {0}", criteria.SortOrder);
            }

            string sqlCommand = String.Empty;
            // Paged form. For example, rows 11 to 20 with sort "ServicoId DESC" produce an ORDER
            // BY inside ROW_NUMBER over the filtered view, then keep rows where Row >= 11 AND Row
            // <= 20, which is at most 10 rows. The TOP 20 is an upper bound that does not narrow
            // the result further, and each result also carries the extra Row column.
            if (criteria.RowEnd > 0)
            {
                sqlCommand = String.Format(
                   "SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.ViewServicoGnv{1}) as Result WHERE Row >= {2} AND Row <= {3}",
                   sortOrder, filter, criteria.RowStart, criteria.RowEnd);
            }
            else
            {
                // Unpaged form: the WHERE clause comes first, then the ORDER BY clause.
                sqlCommand = String.Format(
                "SELECT * FROM dbo.ViewServicoGnv{0}{1}",
                filter, sortOrder);
            }


            // Cria o comando de acesso ao banco de dados.
            using (OtmSqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = sqlCommand;

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each reader row becomes one child object, in the order the query returns
                        // them.
                        this.Add(ServicoGnvViewChildInfo.GetServicoGnvViewChildInfo(dr));
                    }
                }

                // Runs after the reader's using block has ended, so the read is finished before
                // the same command gets new text.
                if (criteria.RetrieveTotalRowCount)
                {
                    cm.CommandText = String.Format("SELECT count(*) FROM dbo.ViewServicoGnv{0}", filter);
                    // Counts every row that matches the filter, not just the requested page, so
                    // callers can compute the number of pages.
                    _totalRowCount = (int)cm.ExecuteScalar();
                }
            }
        }

        #endregion

        #region Workers

        /// <summary>
        /// Is serializable so the data portal can pass it to wherever DataPortal_Fetch runs.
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
                Filter = filter;
                SortOrder = sortOrder;
                RowStart = rowStart;
                RowEnd = rowEnd;
                RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }

        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            private int _count;

            public int Count
            {
                get { return _count; }
                set { _count = value; }
            }

            private string _filter = String.Empty;

            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {

                using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection))
                {
                    cn.Open();

                    ExecuteFetch(cn, _filter);
                }
            }

            private void ExecuteFetch(OtmSqlConnection cn, string _filter)
            {
                using (OtmSqlCommand cm = cn.CreateCommand())
                {
                    string selectCommand = "SELECT count(*) from ViewServicoGnv";

                    // An empty filter counts every row in the view.
                    if (_filter != String.Empty)
                    {
                        selectCommand += " WHERE " + _filter;
                    }

                    cm.CommandType = CommandType.Text;
                    cm.CommandText = selectCommand;

                    this._count = (int)cm.ExecuteScalar();
                }
            }
        }
        #endregion

        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        #region Methods

        public static ServicoGnvViewListInfo GetServicoGnvPorPlacaChassiServicoId(string placa, string chassi, int servicoId)
        {
            // Finds other services for the same plate and chassis, excluding servicoId, with the
            // highest ids first. Null values become empty strings and single quotes are doubled.
            // For example, a plate of AB'C becomes Placa = 'AB''C'. The call is not paged, so
            // TotalRowCount stays 0.
            return GetServicoGnvViewListInfo(String.Format("Placa = '{0}' AND Chassi = '{1}' AND ServicoId <> {2}", (placa ?? String.Empty).Replace("'", "''"), (chassi ?? String.Empty).Replace("'", "''"), servicoId), "ServicoId DESC");
        }

        #endregion
    }
}
