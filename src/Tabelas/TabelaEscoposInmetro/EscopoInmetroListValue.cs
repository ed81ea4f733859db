/*
 * Loads a read-only list of id-to-description pairs filtered by TipoCsvId, PortariaId and
 * TipoVeiculoId. The Get overloads fill a criteria object that DataPortal.Fetch hands to
 * DataPortal_Fetch. That method sends all three ids to a stored procedure and adds one upper-cased
 * pair per row. An optional leading entry with key 0 goes first.
 */
using System;
using Csla;
using Csla.Data;
using System.Data.SqlClient;

namespace SIV.Library.Tabelas.TabelaEscoposInmetro
{
    public class EscopoInmetroListValue : NameValueListBase<int, string>
    {
        #region Constructors
        private EscopoInmetroListValue() { }
        #endregion

        #region Factory Methods
        public static EscopoInmetroListValue Get()
        {
            // Every filter field stays at 0 and Inicial stays empty, so the procedure gets three
            // zero ids and no placeholder is added.
            return DataPortal.Fetch<EscopoInmetroListValue>(new FilterCriteria());
        }
        public static EscopoInmetroListValue Get(string inicial, int tipoCsvId, int portariaId, int tipoVeiculoId)
        {
            return DataPortal.Fetch<EscopoInmetroListValue>(new FilterCriteria(inicial, tipoCsvId, portariaId, tipoVeiculoId));
        }

        public static EscopoInmetroListValue Get(string inicial, int tipoCsvId, int portariaId)
        {
            // Sends -1 as @TipoVeiculoId instead of a real vehicle type id. How that value filters
            // rows is decided by the stored procedure.
            return DataPortal.Fetch<EscopoInmetroListValue>(new FilterCriteria(inicial, tipoCsvId, portariaId, -1));
        }

        #endregion

        #region DataAcess

        [Serializable]
        private class FilterCriteria
        {
            public string Inicial = string.Empty;
            public int TipoCsvId;
            public int PortariaId;
            /// <summary>
            /// Defaults to 0 when built with the parameterless constructor, which differs from the
            /// -1 that the three-argument Get sends.
            /// </summary>
            public int TipoVeiculoId;
            public FilterCriteria(string inicial, int tipoCsvId, int portariaId, int tipoVeiculoId)
            {
                Inicial = inicial;
                TipoCsvId = tipoCsvId;
                PortariaId = portariaId;
                TipoVeiculoId = tipoVeiculoId;
            }

            public FilterCriteria() { }
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            RaiseListChangedEvents = false;

            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                using (SqlCommand cm = cn.CreateCommand())
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new Csla.DatabaseConnectionException(cn, ex);
                    }
                    cm.CommandType = System.Data.CommandType.StoredProcedure;
                    cm.CommandText = "GetTabelaEscopoInmetroListValue";
                    // All three parameters are always sent, whichever overload built the criteria.
                    cm.Parameters.AddWithValue("@TipoCsvId", criteria.TipoCsvId);
                    cm.Parameters.AddWithValue("@PortariaId", criteria.PortariaId);
                    cm.Parameters.AddWithValue("@TipoVeiculoId", criteria.TipoVeiculoId);

                    using (var dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        // The list must be writable for Add to work; it is set read-only again
                        // once loading finishes.
                        IsReadOnly = false;

                        if (criteria.Inicial != string.Empty)
                        {
                            // The placeholder's key 0 separates it from real ids, and it always
                            // lands at index 0.
                            Add(new NameValuePair(0, criteria.Inicial.Trim()));
                        }

                        while (dr.Read())
                        {
                            // Descriptions are trimmed and upper-cased, so " leve " becomes
                            // "LEVE".
                            Add(new NameValuePair(dr.GetInt32("Id"), dr.GetString("Descricao").Trim().ToUpper()));
                        }
                        IsReadOnly = true;
                    }
                }
            }
            RaiseListChangedEvents = true;

        }
        #endregion
    }
}
