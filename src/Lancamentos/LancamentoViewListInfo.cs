/*
 * Loads read-only lists of entries from the ViewLancamentos view through the Csla data portal.
 * Every factory ends in Get(filter, sortOrder), which wraps both strings in a FilterCriteria.
 * DataPortal_Fetch appends them to the SELECT as WHERE and ORDER BY clauses, each only when not
 * empty, and adds one LancamentoViewChildInfo per row.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIV.Library.Lancamentos
{
    /// <summary>
    /// LancamentoViewList (somente leitura)<br/>
    /// Lista de lançamentos da view ViewLancamentos.
    /// </summary>
    [Serializable()]
    public class LancamentoViewListInfo : ReadOnlyListBase<LancamentoViewListInfo, LancamentoViewChildInfo>
    {
        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;

            public FilterCriteria(string filter, string sortOrder)
            {
                Filter = filter;
                SortOrder = sortOrder;
            }
        }

        private LancamentoViewListInfo()
        {
            /* Construtor privado para forçar definições através dos métodos estáticos. */
        }

        /// <summary>
        /// Busca uma lista de LancamentoViewChildInfo (filtro da LancamentoPesquisa).
        /// </summary>
        public static LancamentoViewListInfo Get(string filter)
        {
            // An empty sort order means no ORDER BY is added, so rows come in whatever order the
            // database returns them.
            return Get(filter, string.Empty);
        }

        public static LancamentoViewListInfo Get(string filter, string sortOrder)
        {
            return DataPortal.Fetch<LancamentoViewListInfo>(new FilterCriteria(filter, sortOrder));
        }

        /// <summary>
        /// Lançamentos a receber vinculados à ordem de serviço (parcelas), pelo vencimento.
        /// </summary>
        public static LancamentoViewListInfo GetReceberOs(int servicoNumero)
        {
            // For service number 15 the filter is "LancamentoTipo = 'R' AND StatusLancamento <>
            // 'C' AND OsVinculada = 15", sorted by VencimentoData.
            return Get(string.Format("LancamentoTipo = 'R' AND StatusLancamento <> 'C' AND OsVinculada = {0}", servicoNumero), "VencimentoData");
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // List events are silenced and the read-only lock is lifted so rows can be added in
            // bulk; both are restored after loading.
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
                    throw new DatabaseConnectionException(cn, ex);
                }
                using (SqlCommand cm = cn.CreateCommand())
                {
                    cm.CommandType = CommandType.Text;
                    // NOLOCK reads without taking shared locks, so rows that other transactions
                    // are still changing may be seen. For example, filter "A = 1" with an empty
                    // sort gives the SELECT with " WHERE A = 1" and no ORDER BY.
                    cm.CommandText = "SELECT * FROM dbo.ViewLancamentos WITH (NOLOCK)" +
                        (criteria.Filter != string.Empty ? " WHERE " + criteria.Filter : string.Empty) +
                        (criteria.SortOrder != string.Empty ? " ORDER BY " + criteria.SortOrder : string.Empty);
                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        while (dr.Read())
                            this.Add(LancamentoViewChildInfo.Get(dr));
                    }
                }
            }
            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }
    }
}
