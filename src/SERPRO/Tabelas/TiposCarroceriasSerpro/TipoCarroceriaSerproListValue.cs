/*
 * Fills a read-only list of Guid keys and names of body types from the stored procedure
 * SivWin_TabelaTipoCarroceriaSerpro_GetListValue, optionally headed by a placeholder pair keyed
 * with Guid.Empty. Both Get overloads go through the data portal to DataPortal_Fetch.
 * DataPortal_Fetch unlocks the list, adds the optional placeholder, adds one pair per row and
 * locks the list again.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using OtimizaCsla;
using Csla;
using Csla.Data;

namespace SIV.Library.SERPRO.Tabelas.TiposCarroceriasSerpro
{
    /// <summary>
    /// Classe que representa um objeto ListValue de TipoCarroceria
    /// </summary>
    [global::System.Serializable()]
    public class TipoCarroceriaSerproListValue : NameValueListBase<Guid, string>
    {
        #region Construtores

        private TipoCarroceriaSerproListValue()
        {
            //Previne a criação de novas instâncias.
        }

        #endregion

        #region Métodos de Acesso ao Banco de Dados (ADO)

        /// <summary>
        /// Retorna a lista com todos os tipos de carroceria.
        /// </summary>
        public static TipoCarroceriaSerproListValue Get()
        {
            // Returns no placeholder entry.
            return DataPortal.Fetch<TipoCarroceriaSerproListValue>(new FilterCriteria());
        }

        public static TipoCarroceriaSerproListValue Get(string initialValue)
        {
            // Puts a leading Guid.Empty pair with the given text ahead of the database rows.
            return DataPortal.Fetch<TipoCarroceriaSerproListValue>(new FilterCriteria(initialValue));
        }

        /// <summary>
        /// Carrega a lista com os dados do banco.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Suppresses change events while loading; they are turned back on only after the
            // reader and the connection are disposed.
            RaiseListChangedEvents = false;
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                using (SqlCommand cm = cn.CreateCommand())
                {
                    // Unlike the other loaders, a failure to open is not wrapped here and
                    // propagates as it is.
                    cn.Open();
                    cm.CommandType = CommandType.StoredProcedure;
                    cm.CommandText = "SivWin_TabelaTipoCarroceriaSerpro_GetListValue";

                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        IsReadOnly = false;
                        if (criteria.InitialValueEnabled)
                        {
                            // Added before the rows, so the placeholder is always the first item.
                            Add(new NameValuePair(Guid.Empty, criteria.InitialValue));
                        }
                        while (dr.Read())
                        {
                            // Each row's Id becomes the key and its Nome the value, in the order
                            // the procedure returns them.
                            Add(new NameValuePair(dr.GetGuid("Id"), dr.GetString("Nome")));
                        }
                        IsReadOnly = true;
                    }
                }
            }
            RaiseListChangedEvents = true;
        }

        [Serializable()]
        private class FilterCriteria
        {
            public bool InitialValueEnabled = false;
            public string InitialValue = string.Empty;

            public FilterCriteria(string initialValue)
            {
                this.InitialValue = initialValue;
                // The flag is set even for a null or empty initialValue, so the placeholder pair
                // is still added.
                this.InitialValueEnabled = true;
            }

            public FilterCriteria()
            {
            }
        }

        #endregion
    }
}
