/*
 * Loads the Id and last-change time of every report from GetTabelaRelatorioUltimaAlteracaoListInfo
 * into a read-only list. One loaded copy is kept in a static field shared by all callers in the
 * process. Instance fetches that copy on first use. ObterDataUltimaAlteracaoPorId searches it for
 * an id and, when the id is missing, discards the copy and searches a freshly fetched one once.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;


namespace SIV.Library.Tabelas.TabelaRelatorios
{
    public class LaudoRelatorioUltimaAlteracaoListInfo : ReadOnlyListBase<LaudoRelatorioUltimaAlteracaoListInfo, LaudoRelatorioUltimaAlteracaoChildInfo>
    {
        #region Fields

        /// <summary>
        /// Null until Instance is first read, and set back to null by ObterDataUltimaAlteracaoPorId
        /// to force a reload.
        /// </summary>
        private static LaudoRelatorioUltimaAlteracaoListInfo _instance;
        #endregion

        #region Properties

        public static LaudoRelatorioUltimaAlteracaoListInfo Instance
        {
            get
            {
                if (_instance == null) _instance = LaudoRelatorioUltimaAlteracaoListInfo.Get();
                return _instance;
            }
        }
        #endregion

        #region Factory Methods

        private LaudoRelatorioUltimaAlteracaoListInfo()
        {
        }

        public static LaudoRelatorioUltimaAlteracaoListInfo Get()
        {
            return DataPortal.Fetch<LaudoRelatorioUltimaAlteracaoListInfo>(new FilterCriteria());
        }
        #endregion

        #region Data Access

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Events stay off, and the list stays writable, only while ExecuteFetch adds rows.
            this.RaiseListChangedEvents = false;
            IsReadOnly = false;
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                cn.Open();
                ExecuteFetch(cn, criteria);
            }
            this.RaiseListChangedEvents = true;
            IsReadOnly = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            using (SqlCommand cmd = cn.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "GetTabelaRelatorioUltimaAlteracaoListInfo";
                using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(new LaudoRelatorioUltimaAlteracaoChildInfo(dr));
                    }
                }
            }
        }
        #endregion

        [Serializable()]
        private class FilterCriteria
        {
            public FilterCriteria()
            { }
        }

        /// <summary>
        /// Searches the shared Instance, not this list. Example: a report added after the cache was
        /// built is not found at first, so the cache is dropped, refetched, and the new date
        /// returned. An id still absent after the reload gives DateTime.MinValue, and every such
        /// lookup costs a full refetch.
        /// </summary>
        public DateTime ObterDataUltimaAlteracaoPorId(Guid id)
        {
            DateTime dataUltimaAlteracao = ObterUltimaAlteracao(id);

            if(dataUltimaAlteracao == DateTime.MinValue)
            {
                _instance = null;
                dataUltimaAlteracao = ObterUltimaAlteracao(id);
                return dataUltimaAlteracao;
            }
            return dataUltimaAlteracao;
        }

        private DateTime ObterUltimaAlteracao(Guid id)
        {
            foreach(LaudoRelatorioUltimaAlteracaoChildInfo info in LaudoRelatorioUltimaAlteracaoListInfo.Instance)
            {
                if(id == info.Id)
                {
                    return info.UltimaAlteracaoDataHora;
                }
            }
            // DateTime.MinValue is the not-found value that ObterDataUltimaAlteracaoPorId checks
            // for.
            return DateTime.MinValue;
        }
    }
}
