/*
 * Loads Id and Nome pairs for lookup lists. Each factory method builds a FilterCriteria and passes
 * it to DataPortal.Fetch, which runs DataPortal_Fetch. That method calls the stored procedure
 * SivWin_TabelaCombustivelSerpro_GetListValue without parameters and adds one pair per returned
 * row, with Id as the key and Nome as the value. The criteria only decides whether an extra first
 * entry comes before those rows.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Validation;
using Csla.Data;
using OtimizaCsla;
namespace SIV.Library.SERPRO.Tabelas.CombustiveisSerpro {
    /// <summary>
    /// View de combustíveis SERPRO (ListInfo).<br/>
    /// </summary>
    [Serializable()]
    public partial class CombustivelSerproListValue : NameValueListBase<Guid, string> {
        #region Factory Methods - ADD | DELETE | UPDATE

        /// <summary>
        /// Construtor private para previnir que seja instanciado esse objeto sem o uso do framework.
        /// </summary>
        private CombustivelSerproListValue() {/* require use of factory method */}

        /// <summary>
        /// Carrega uma lista de <see cref="CombustivelViewListInfo"/>.
        /// </summary>
        public static CombustivelSerproListValue Get() {

            return DataPortal.Fetch<CombustivelSerproListValue>(new FilterCriteria());


        }
        /// <summary>
        /// Same load with one extra first entry. For example, Get("Selecione") yields the pair
        /// (Guid.Empty, "Selecione") followed by the database rows.
        /// </summary>
        public static CombustivelSerproListValue Get(string initialValue) {

            return DataPortal.Fetch<CombustivelSerproListValue>(new FilterCriteria(initialValue));


        }

        #endregion

        #region Data Access Portal - ADD | DELETE | UPDATE

        [Serializable()]
        private class FilterCriteria {

            /// <summary>
            /// Both fields keep these defaults when the parameterless constructor is used, so no
            /// leading entry is added.
            /// </summary>
            public bool InitialValueEnabled = false;
            public string InitialValue = String.Empty;

            public FilterCriteria(string initialValue) {
                this.InitialValue = initialValue;
                this.InitialValueEnabled = true;
            }

            public FilterCriteria() { }

        }


        /// <summary>
        /// Chama stored procedure para consultar todos as colunas da tabela CombustivelSerproView.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Change notifications stay off while the list is filled, so bound listeners do not
            // react to each Add. They are turned back on after loading.
            this.RaiseListChangedEvents = false;
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                using (SqlCommand cm = cn.CreateCommand())
                {
                    cn.Open();
                    cm.CommandType = System.Data.CommandType.StoredProcedure;
                    cm.CommandText = "SivWin_TabelaCombustivelSerpro_GetListValue";                    

                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        // The list is writable only while rows are added and is locked again after
                        // the last one, so callers receive a read-only list.
                        this.IsReadOnly = false;

                        // Valor inicial (opcional)
                        if (criteria.InitialValueEnabled)
                        {
                            // Valor inicial
                            this.Add(new NameValuePair(Guid.Empty, criteria.InitialValue));
                        }

                        // Rows keep the order in which the procedure returns them, and its result
                        // must include Id and Nome columns.
                        while (dr.Read())
                        {
                            this.Add(new NameValuePair(dr.GetGuid("Id"), dr.GetString("Nome")));                        
                        }

                        this.IsReadOnly = true;
                    }
                }
            }
            this.RaiseListChangedEvents = true;
        }

        #endregion
    }
}
