/*
 * Builds a read-only id/description lookup list of adaptation types from the
 * GetListTabelaTipoAdaptacao stored procedure. GetTipoAdaptacao() loads just the database rows,
 * while GetTipoAdaptacao(inicial) can put a placeholder entry first. Both reach DataPortal_Fetch
 * through DataPortal.Fetch, which unlocks the list, adds the entries and locks it again.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIV.Library.Tabelas.TabelaAcessibilidadeTipoAdaptacao
{
    [Serializable()]
    public class TipoAdaptacaoListValue : NameValueListBase<int, string>
    {
        #region Constructors
        private TipoAdaptacaoListValue()
        {
        }
        #endregion

        #region Factory Methods
        public static TipoAdaptacaoListValue GetTipoAdaptacao()
        {
            return DataPortal.Fetch<TipoAdaptacaoListValue>(new FilterCriteria());
        }

        public static TipoAdaptacaoListValue GetTipoAdaptacao(string inicial)
        {
            return DataPortal.Fetch<TipoAdaptacaoListValue>(new FilterCriteria(inicial));
        }
        #endregion

        #region Data Access
        [Serializable()]
        private class FilterCriteria
        {
            /// <summary>
            /// An empty value means no placeholder, and the parameterless constructor leaves it
            /// empty.
            /// </summary>
            public string Inicial = string.Empty;

            public FilterCriteria(string inicial)
            {
                Inicial = inicial;
            }

            public FilterCriteria()
            {
            }
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            this.RaiseListChangedEvents = false;

            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                using (SqlCommand cmd = cn.CreateCommand())
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cn, ex);
                    }
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = "GetListTabelaTipoAdaptacao";

                    using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
                    {
                        IsReadOnly = false;

                        // Unlike TabelaCaracteristicaTipoListValue, an empty initial text adds
                        // nothing here. A non-empty one becomes key 0 with surrounding spaces
                        // trimmed, so " Selecione " gives (0, "Selecione"). A null text passes
                        // this test and then throws at Trim.
                        if (criteria.Inicial != string.Empty)
                        {
                            Add(new NameValuePair(0, criteria.Inicial.Trim()));
                        }

                        while (dr.Read())
                        {
                            // Descriptions are trimmed of leading and trailing whitespace before
                            // they are stored, with Id as the key.
                            Add(new NameValuePair(dr.GetInt32("Id"), dr.GetString("Descricao").Trim()));
                        }

                        IsReadOnly = true;
                    }
                }
            }
            this.RaiseListChangedEvents = true;
        }
        #endregion
    }
}
