/*
 * Builds a read-only Id/description list of fuels from GetTabelaCombustiveis, with an optional
 * leading prompt entry and a filter on the 'N/A' row. The LaudoGeral and VeiculoTipo criteria
 * affect only that row. It is kept only when LaudoGeral is true and VeiculoTipo is exactly REBOQUE
 * or SEMI-REBOQUE; every other row always passes.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using Csla;
using Csla.Data;

namespace SIV.Library.Tabelas.TabelaCombustiveis
{
	[Serializable()]
	public class CombustivelListValue : NameValueListBase<int, string>
	{
		
		#region Factory Methods
		private CombustivelListValue() 
		{ 
		}

        public static CombustivelListValue GetCombustivelListValue()
        {
            return DataPortal.Fetch<CombustivelListValue>(new FilterCriteria());
        }

        public static CombustivelListValue GetCombustivelListValue(string inicial)
        {
            return DataPortal.Fetch<CombustivelListValue>(new FilterCriteria(inicial));
        }

        /// <summary>
        /// This overload leaves Inicial empty, so its list never starts with a prompt entry.
        /// </summary>
        public static CombustivelListValue GetCombustivelListValue(bool laudoGeral, string veiculoTipo)
        {
            return DataPortal.Fetch<CombustivelListValue>(new FilterCriteria(laudoGeral, veiculoTipo));
        }

		#endregion

		#region Data Access

		[Serializable()]
        private class FilterCriteria
        {
            /// <summary>
            /// With these defaults, the overloads that take only a string or nothing behave as
            /// outside LaudoGeral, so 'N/A' is dropped.
            /// </summary>
            public bool LaudoGeral = false;
            public string Inicial = string.Empty;
            public string VeiculoTipo = string.Empty;

            public FilterCriteria(string inicial)
            {
                this.Inicial = inicial;
            }

            public FilterCriteria(bool laudoGeral, string veiculoTipo)
            {
                this.LaudoGeral = laudoGeral;
                this.VeiculoTipo = veiculoTipo;
            }

            public FilterCriteria()
            { }
        }

		private void DataPortal_Fetch(FilterCriteria criteria)
		{
			this.RaiseListChangedEvents = false;
			using (var cn = new SqlConnection(Database.MELMELINConnection))
			{
				using (var cm = cn.CreateCommand())
				{
					try
					{
						cn.Open();
					}
					catch (Exception ex)
					{
						throw new DatabaseConnectionException(cn, ex);
					}

                    cm.CommandType = CommandType.StoredProcedure;
                    cm.CommandText = "GetTabelaCombustiveis";

					using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
					{
						base.IsReadOnly = false;
						if (criteria.Inicial != string.Empty)
						{
							// The prompt is trimmed and keyed -1, and it comes ahead of every
							// fetched row.
							base.Add(new NameValuePair(-1, criteria.Inicial.Trim()));
						}

						while (dr.Read())
						{
                            // Trimming happens before the 'N/A' test, so a stored ' N/A ' is
                            // filtered as well. Example: with LaudoGeral true and VeiculoTipo
                            // "CARRO", the row passes the outer test but fails all three inner
                            // ones, so 'N/A' is dropped. With "REBOQUE" the third inner test
                            // passes and the row is added.
                            var novo = new NameValuePair(dr.GetInt32("Id"),
                                               dr.GetString("Descricao").Trim());

                            // Fora do Laudo Geral, 'N/A' não entra na lista
                            if (criteria.LaudoGeral || novo.Value != "N/A")
                            {
                                // No Laudo Geral, 'N/A' só entra se o veiculo é REBOQUE ou SEMI-REBOQUE
                                if (!criteria.LaudoGeral || novo.Value != "N/A" ||
                                    criteria.VeiculoTipo == "REBOQUE" || criteria.VeiculoTipo == "SEMI-REBOQUE")
                                {
                                    base.Add(novo);
                                }
                            }
						}
						base.IsReadOnly = true;
					}
				}
			}
			this.RaiseListChangedEvents = true;
		}

        #endregion
    }
}
