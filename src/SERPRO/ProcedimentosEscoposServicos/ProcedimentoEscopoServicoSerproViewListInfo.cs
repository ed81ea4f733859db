/*
 * Loads rows of dbo.SivWin_ProcedimentosEscopoServicoSerpro_View into a read-only list, optionally
 * filtered, sorted and paged. The static Get overloads build a FilterCriteria and pass it to
 * DataPortal.Fetch, which runs DataPortal_Fetch: that opens a connection, builds SQL text from the
 * filter and sort strings, and adds one child per row. Row counts and a single ServicoId come from
 * two CommandBase classes, each run through DataPortal.Execute with its own connection.
 * ObterPorServicoId builds the filter for one servico, and TryGetbyServidoId wraps it, returning
 * errors in a Mensagem.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using ClientDeployment.Library;
using Database = SIV.Library.Database;
	
namespace SIV.Library.SERPRO.ProcedimentosEscoposServicos
{
    /// <summary>
    /// Escopos do Serpro de um procedimento de análise documental
    /// </summary>
    [Serializable]
    public class ProcedimentoEscopoServicoSerproViewListInfo : ReadOnlyListBase<ProcedimentoEscopoServicoSerproViewListInfo, ProcedimentoEscopoServicoSerproViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
		#region Factory Methods

        /// <summary>
        /// An empty filter and an empty sort order fetch every row of the view, unpaged.
        /// </summary>
        public static ProcedimentoEscopoServicoSerproViewListInfo Get()
        {
            return Get(string.Empty, string.Empty);
        }

        public static ProcedimentoEscopoServicoSerproViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        public static ProcedimentoEscopoServicoSerproViewListInfo Get(string filter, string sortOrder)
        {
            return DataPortal.Fetch<ProcedimentoEscopoServicoSerproViewListInfo>(new FilterCriteria(filter, sortOrder, 0, 0, false));
        }

        /// <summary>
        /// Paged fetch. Rows are numbered from 1 by ROW_NUMBER, so rowStart 11 and rowEnd 20 return
        /// rows 11 to 20. A sort order is required because ROW_NUMBER needs an ORDER BY. This
        /// overload always asks for the total row count.
        /// </summary>
        public static ProcedimentoEscopoServicoSerproViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            if (rowStart == 0)
                throw new Exception("RowStart deve ser maior que 0");
            if (rowEnd < rowStart)
                throw new Exception("RowEnd deve ser maior que RowStart");
            if (sortOrder == string.Empty)
                throw new Exception("SortOrder deve ser informado");
            return DataPortal.Fetch<ProcedimentoEscopoServicoSerproViewListInfo>(new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));
        }

        /// <summary>
        /// Wraps this list in a SortedBindingList so the rows can be sorted for binding.
        /// </summary>
        public SortedBindingList<ProcedimentoEscopoServicoSerproViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<ProcedimentoEscopoServicoSerproViewChildInfo>(this);
        }

        public static int GetCount()
        {
            return GetCount(string.Empty);
        }

        public static int GetCount(string filter)
        {
            var cmd = DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));
            return cmd.Count;
        }

        /// <summary>
        /// ExecuteScalar returns the first column of the first row, so this is the ServicoId of the
        /// first matching row, or 0 when no row matches.
        /// </summary>
        public static int GetServicoId(string filter)
        {
            var cmd = DataPortal.Execute<GetServicoIdCommand>(new GetServicoIdCommand(filter));
            return cmd.ServicoId;
        }
        #endregion

        #region Constructor

        private ProcedimentoEscopoServicoSerproViewListInfo()
        { }
        #endregion

        #region Criteria
        /// <summary>
        /// Serializable so DataPortal can carry the criteria to wherever DataPortal_Fetch runs.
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
        #endregion

        #region Data Access (Fetch)

        /// <summary>
        /// The list is made writable only while loading, because Add is rejected on a read-only
        /// list. List-changed events are paused so that binding does not get one event per row.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            RaiseListChangedEvents = false;
            IsReadOnly = false;
            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                cn.Open();
                ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Example: filter "ServicoId='15'", sort "Valor" and rows 1 to 10 give SELECT TOP 10 *
        /// FROM (SELECT ROW_NUMBER() OVER ( ORDER BY Valor) AS Row, * FROM the view ... WHERE
        /// ServicoId='15') as Result WHERE Row &gt;= 1 AND Row &lt;= 10. The filter and sort text
        /// are inserted into the SQL as given.
        /// </summary>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            var filter = string.Empty;
            if (criteria.Filter != string.Empty)
                filter = " WHERE " + criteria.Filter;
            var sortOrder = string.Empty;
            if (criteria.SortOrder != string.Empty)
                sortOrder = " ORDER BY " + criteria.SortOrder;
            var query = string.Empty;
            // RowEnd above 0 selects the paged query. The unpaged Get overloads pass 0.
            if (criteria.RowEnd > 0)
                query = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SivWin_ProcedimentosEscopoServicoSerpro_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", sortOrder, filter, criteria.RowStart, criteria.RowEnd);
            else
                query = string.Format("SELECT * FROM dbo.SivWin_ProcedimentosEscopoServicoSerpro_View WITH (NOLOCK) {0}{1}", filter, sortOrder);
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = query;
                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                        Add(ProcedimentoEscopoServicoSerproViewChildInfo.Get(dr));
                }
            }
            // For a paged load, the total is a separate count query over the same filter. For an
            // unpaged load, it is simply the number of rows read.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                    _totalRowCount = GetCount(criteria.Filter);
            }
            else
                _totalRowCount = this.Count;
        }

        /// <summary>
        /// Linear search returning the first row for the servico. Unlike the lookup in the editable
        /// list, it throws ArgumentException instead of returning null.
        /// </summary>
        public ProcedimentoEscopoServicoSerproViewChildInfo FindBy(int servicoId)
        {
            foreach (var item in this)
            {
                if (item.ServicoId == servicoId)
                    return item;
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        /// <summary>
        /// This is the total the list reports through IReportTotalRowCount, for example to a paging
        /// control.
        /// </summary>
        int _totalRowCount;

        public int TotalRowCount
        {
            get
            {
                return _totalRowCount;
            }
        }
        #endregion

        #region GetCountCommand & GetServicoIdCommand

        [Serializable]
        private class GetCountCommand : CommandBase
        {
            private int _count; 

            public int Count
            {
                get
                {
                    return _count;
                }
            }

            private string _filter = string.Empty;

            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            /// <summary>
            /// SQL count(*) returns an int, so the cast holds. The null check guards the case where
            /// ExecuteScalar returns null, leaving _count at 0.
            /// </summary>
            protected override void DataPortal_Execute()
            {
                using (var cn = new SqlConnection(Database.MELMELINConnection))
                {
                    cn.Open();
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        var strCount = @"SELECT count(*) FROM dbo.SivWin_ProcedimentosEscopoServicoSerpro_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                            strCount += " WHERE " + _filter;
                        cm.CommandType = CommandType.Text;
                        cm.CommandText = strCount;
                        object count = cm.ExecuteScalar();
                        if (count != null)
                            _count = (int)count;
                    }
                }
            }
        }

        [Serializable]
        private class GetServicoIdCommand : CommandBase
        {
            private int _servicoId;

            public int ServicoId
            {
                get
                {
                    return _servicoId;
                }
            }

            private string _filter;

            public GetServicoIdCommand(string filter)
            {
                _filter = filter;
            }

            /// <summary>
            /// Takes ServicoId from the first row the filter matches. The variable named count
            /// holds that ServicoId, and when no row matches it is null, so _servicoId stays 0.
            /// </summary>
            protected override void DataPortal_Execute()
            {
                using (var cn = new SqlConnection(Database.MELMELINConnection))
                {
                    cn.Open();
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        var strProcedimentoPai = @"SELECT ServicoId FROM dbo.SivWin_ProcedimentosEscopoServicoSerpro_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                            strProcedimentoPai += " WHERE " + _filter;
                        cm.CommandType = CommandType.Text;
                        cm.CommandText = strProcedimentoPai;
                        object count = cm.ExecuteScalar();
                        if (count != null)
                            _servicoId = (int)count;
                    }
                }
            }
        } 

        #endregion

        #region Extend

        /// <summary>
        /// For servico 15, the default gives the filter "ServicoId='15' AND EscopoDesistido = 0 AND
        /// EscopoReavaliado = 0", unsorted. Passing false returns every row of servico 15, sorted
        /// ascending so rows with both flags 0 come first.
        /// </summary>
        public static ProcedimentoEscopoServicoSerproViewListInfo ObterPorServicoId(int servicoId, bool somenteEscoposServico = true)
        {
            if (somenteEscoposServico)
                return ProcedimentoEscopoServicoSerproViewListInfo.Get(string.Format("ServicoId='{0}' AND EscopoDesistido = 0 AND EscopoReavaliado = 0", servicoId));
            else
                return ProcedimentoEscopoServicoSerproViewListInfo.Get(string.Format("ServicoId='{0}'", servicoId), "EscopoDesistido, EscopoReavaliado");
        }

        /// <summary>
        /// Sums Valor over the loaded rows. An empty list gives 0, because new Decimal() is zero.
        /// </summary>
        public decimal ObterValorTotalEscopos()
        {
            Decimal valor = new Decimal();
            foreach (var escopo in this)
            {
                valor += escopo.Valor;
            }
            return valor;
        }
        #endregion

        #region TryGetbyServidoId
        /// <summary>
        /// On failure, businessObject stays null and the error is recorded in the returned Mensagem
        /// by CatchGetBlock, so callers check the message rather than catch.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGetbyServidoId(int servicoId, bool somenteEscoposServico, out ProcedimentoEscopoServicoSerproViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem msg = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = ProcedimentoEscopoServicoSerproViewListInfo.ObterPorServicoId(servicoId, somenteEscoposServico);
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
