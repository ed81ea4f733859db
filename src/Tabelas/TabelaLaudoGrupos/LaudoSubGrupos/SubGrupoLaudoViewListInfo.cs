/*
 * Loads read-only lists of laudo subgroup rows from the ViewTabelaLaudoSubGrupo view and counts
 * those rows. Each fetch factory builds a FilterCriteria and hands it to the CSLA DataPortal,
 * which calls DataPortal_Fetch. That method opens a connection and lets ExecuteFetch turn the
 * criteria into SQL, add one child object per row and set TotalRowCount. Counting runs
 * GetCountCommand through DataPortal.Execute, and the paged fetch reuses it for its total. Filter
 * and sort texts are spliced into the SQL as given, so they must be valid SQL fragments for that
 * view.
 */
using System;
using Csla;
using Csla.Data;
using Otimiza;
using OtimizaCsla;
using System.Data.SqlClient;
using SIVWinMensagens;

namespace SIV.Library.Tabelas.TabelaLaudoGrupos.LaudoSubGrupos
{
    [Serializable()]
    public class SubGrupoLaudoViewListInfo : ReadOnlyListBase<SubGrupoLaudoViewListInfo, SubGrupoLaudoViewChildInfo>
    {

        #region Business Methods

        /// <summary>
        /// Number of matching rows: the loaded row count for an unpaged fetch, and the result of a
        /// separate count query for a paged one.
        /// </summary>
        int _totalRowCount = 0;

        #endregion

        #region Factory Methods

        private SubGrupoLaudoViewListInfo() { /* require use of factory methods */ }

        public static SubGrupoLaudoViewListInfo GetSubGrupoLaudoViewListInfo()
        {
            return GetSubGrupoLaudoViewListInfo(String.Empty, String.Empty);
        }

        public static SubGrupoLaudoViewListInfo GetSubGrupoLaudoViewListInfo(string filter)
        {
            return GetSubGrupoLaudoViewListInfo(filter, String.Empty);
        }

        /// <summary>
        /// Passes RowEnd 0, which ExecuteFetch treats as no paging, so every matching row is
        /// loaded.
        /// </summary>
        public static SubGrupoLaudoViewListInfo GetSubGrupoLaudoViewListInfo(string filter, string sortOrder)
        {
            return DataPortal.Fetch<SubGrupoLaudoViewListInfo>(new FilterCriteria(filter, sortOrder, 0, 0, false));
        }

        /// <summary>
        /// Paged fetch, with rowStart and rowEnd as 1-based inclusive row numbers. Row numbering
        /// starts at 1, so a rowStart of 0 is rejected. A sort order is required because
        /// ROW_NUMBER() OVER needs an ORDER BY.
        /// </summary>
        public static SubGrupoLaudoViewListInfo GetSubGrupoLaudoViewListInfo(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            if (rowStart == 0) throw new Exception(MensagemAlerta.RowStartIgualZero);
            if (rowEnd < rowStart) throw new Exception(MensagemAlerta.RowEndMenorQueRowStart);
            if (sortOrder == String.Empty) throw new Exception(MensagemAlerta.SortOrderNaoInformadonformado);

            return DataPortal.Fetch<SubGrupoLaudoViewListInfo>(new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));
        }

        public SortedBindingList<SubGrupoLaudoViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<SubGrupoLaudoViewChildInfo>(this);
        }

        public static int GetCount()
        {
            return GetCount(String.Empty);
        }

        /// <summary>
        /// DataPortal.Execute runs the command and returns it, and its Count property then holds
        /// the number of matching rows.
        /// </summary>
        public static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }
        #endregion

        #region Data Access

        /// <summary>
        /// RowEnd 0 means unpaged, and RetrieveTotalRowCount is read only for paged fetches.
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
            public int Count
            {
                get { return _count; }
                set { _count = value; }
            }
            private int _count;
            private string _filter = String.Empty;
            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
                {
                    cn.Open();
                    ExecuteFetch(cn, _filter);
                }
            }

            private void ExecuteFetch(SqlConnection cn, string _filter)
            {
                using (SqlCommand cm = cn.CreateCommand())
                {
                    string strSQL = "SELECT count(*) from ViewTabelaLaudoSubGrupo";

                    if (_filter != String.Empty)
                        strSQL += " WHERE " + _filter;
      
                    cm.CommandType = System.Data.CommandType.Text;
                    cm.CommandText = strSQL;
                    try
                    {
                        // COUNT(*) returns an int in SQL Server, which matches the unboxing cast.
                        _count = (int)cm.ExecuteScalar();
                    }
                    catch
                    {
                        // The count is reset before the exception is rethrown unchanged to the
                        // caller.
                        _count = 0;
                        throw;
                    }
                    
                }
            }

        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // List-changed events are switched off and IsReadOnly is cleared so rows can be added
            // without a notification per row; both are restored after the load.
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
                    // A failed Open is wrapped in a DatabaseConnectionException, which also
                    // receives the connection.
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            #region Calculando os Filtros
            string strFilter = string.Empty;
            if (criteria.Filter != string.Empty)
            {
                strFilter = " WHERE " + criteria.Filter;
            }

            string strOrderBy = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                strOrderBy = " ORDER BY " + criteria.SortOrder;
            }

            string strSQL = string.Empty;
            // For example, rowStart 11, rowEnd 20 and the sort "Descricao" number the filtered
            // rows by Descricao and keep rows 11 to 20, at most ten of them; TOP uses rowEnd as an
            // upper bound. Each returned row also carries the extra Row column.
            if (criteria.RowEnd > 0)
            {
                strSQL = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.ViewTabelaLaudoSubGrupo{1}) as Result WHERE Row >= {2} AND Row <= {3}",
                   strOrderBy, strFilter, criteria.RowStart, criteria.RowEnd);
            }
            else
            {
                // Unpaged: the WHERE and ORDER BY parts are appended directly, each one only when
                // it was given.
                strSQL = string.Format("SELECT * FROM dbo.ViewTabelaLaudoSubGrupo{0}{1}", strFilter, strOrderBy);
            }
            #endregion

            #region Obtendo os dados.
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = strSQL;
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each reader row becomes one child object, in the order the query
                        // returned the rows.
                        this.Add(SubGrupoLaudoViewChildInfo.GetSubGrupoLaudoViewChildInfo(dr));
                    }
                }
            }
            #endregion

            #region Deterimnando o número de Rows totais
            // Paged fetches get their total from GetCount, which runs its own query on its own
            // connection; unpaged fetches already hold every matching row, so the loaded count is
            // the total.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                {
                    this._totalRowCount = GetCount(criteria.Filter);
                }
                else
                    _totalRowCount = 0;
            }
            else
                _totalRowCount = this.Count;

            #endregion
        }

        public int TotalRowCount { get { return _totalRowCount; } }

        #endregion

        /// <summary>
        /// Fetches with an Id filter and no sort, so the list holds the rows whose Id matches and
        /// is empty when none does.
        /// </summary>
        public static SubGrupoLaudoViewListInfo GetSubGrupoLaudoPorId(int id)
        {
            return SubGrupoLaudoViewListInfo.GetSubGrupoLaudoViewListInfo(string.Format("Id = '{0}'", id));
        }
    }
}
