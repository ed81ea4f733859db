/*
 * Read-only CSLA list of rows from the ViewGnv view, filtered by a SQL WHERE fragment supplied by
 * the caller. Fetching unlocks the list, adds one GNVViewChildInfo per row and locks it again. A
 * nested command counts rows with the same filter. Static helpers build filter strings by service
 * id, by service and process, or by seal number.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;

namespace SIV.Library.Gnv
{
    [Serializable()]
    public class GNVViewListInfo : ReadOnlyListBase<GNVViewListInfo, GNVViewChildInfo>
    {
        [Serializable()]
        private class FilterCriteria
        {
            /// <summary>
            /// An empty filter means no WHERE clause is added, so all rows are selected.
            /// </summary>
            public string Filter = string.Empty;
            public FilterCriteria(string filter)
            {
                Filter = filter;
            }
        }

        private GNVViewListInfo() { }

        public static GNVViewListInfo GetGNVViewListInfo(string filter)
        {
            return DataPortal.Fetch<GNVViewListInfo>(new FilterCriteria(filter));
        }

        public static int GetCountGNVViewListInfo(string filter)
        {
            // DataPortal.Execute returns the executed command, so the count is read from that
            // returned instance.
            GetCountCommand cmd = new GNVViewListInfo.GetCountCommand(filter);
            cmd = DataPortal.Execute<GNVViewListInfo.GetCountCommand>(cmd);
            return cmd.Count;
        }

        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            private int _count;
            public int Count { get { return _count; } }

            private string _filter;

            public GetCountCommand(string filter)
            {
                _filter = filter;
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
                        // The filter is appended verbatim after WHERE; "ServicoId=5" gives "SELECT
                        // count(*) FROM ViewGnv WHERE ServicoId=5".
                        string sql = "SELECT count(*) FROM ViewGnv";

                        if (_filter != string.Empty)
                            sql += " WHERE " + _filter;

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = sql;
                        try
                        {
                            _count = (int)cm.ExecuteScalar();
                        }
                        catch
                        {
                            _count = 0;
                            throw;
                        }
                    }
                }
            }
        }


        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // The list is unlocked so Add is allowed, and change events are suppressed while rows
            // are added; both are restored after the fetch.
            RaiseListChangedEvents = false;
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
            // Built the same way as the count query.
            string sql = "SELECT * FROM ViewGnv";

            if (criteria.Filter != string.Empty)
                sql += " WHERE " + criteria.Filter;

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = sql;

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(GNVViewChildInfo.GetGNVViewChildInfo(dr));
                    }
                }
            }
        }

        public static GNVViewChildInfo GetPrimeiraGNVEmitidaPorServico(int servicoId, int processoId)
        {
            // The filter ends with ORDER BY, so the first item is the earliest GNVEmissaoDataHora
            // among rows with status 1, 2, 3 or 5. For service 7 and process 3 it reads "ServicoId
            // = '7' AND ProcessoId = '3' AND …". It returns null when no row matches.
            GNVViewListInfo itens = GetGNVViewListInfo(" ServicoId = '" + servicoId + "' AND ProcessoId = '" + processoId + "' AND Status IN (1, 2, 3, 5) ORDER BY GNVEmissaoDataHora");
            return (itens.Count == 0) ? null : itens[0];
        }

        public static GNVViewListInfo GetPorServicoId(int servicoId)
        {
            return GetGNVViewListInfo("ServicoId=" + servicoId);
        }

        public static GNVViewListInfo ObterPorSeloNumero(string numeroSelo)
        {
            // Null becomes empty and single quotes are doubled, so O'B becomes 'O''B' inside the
            // filter.
            return GetGNVViewListInfo("SeloNumero='" + (numeroSelo ?? string.Empty).Replace("'", "''") + "'");
        }
    }
}
