/*
 * Builds a read-only list of image records for one project, keyed by Id with the title as text,
 * from the SISLIT_GetListProjetosImagensPendentes procedure. Both factory methods pass a
 * FilterCriteria to DataPortal.Fetch, and the two-argument one can also put a leading entry before
 * the database rows.
 */
using System;
using System.Security.Principal;
using System.Web;
using System.Transactions;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Csla;
using Csla.Data;
using Csla.Validation;
using Otimiza;

namespace SIV.Library.SisLit.ProjetosImagens
{
    public class ProjetoImagemPendenteListValue : NameValueListBase<int, string>
    {
        private ProjetoImagemPendenteListValue() { /* require use of factory methods */ }

        public static ProjetoImagemPendenteListValue GetProjetosImagensPendentesListValue(string projetoIdentificacao)
        {
            return DataPortal.Fetch<ProjetoImagemPendenteListValue>(new FilterCriteria(projetoIdentificacao));
        }

        public static ProjetoImagemPendenteListValue GetProjetosImagensPendentesListValue(string inicial, string projetoIdentificacao)
        {
            return DataPortal.Fetch<ProjetoImagemPendenteListValue>(new FilterCriteria(inicial, projetoIdentificacao));
        }

        #region Data Access
        [Serializable()]
        private class FilterCriteria
        {
            /// <summary>
            /// Starts empty, and the one-argument constructor leaves it that way, so no leading
            /// entry is added.
            /// </summary>
            public string Inicial = string.Empty;
            public string ProjetoIdentificacao = string.Empty;

            public FilterCriteria(string inicial, string projetoIdentificacao)
            {
                this.Inicial = inicial;
                this.ProjetoIdentificacao = projetoIdentificacao;
            }

            public FilterCriteria(string projetoIdentificacao)
            {
                this.ProjetoIdentificacao = projetoIdentificacao;
            }
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // List-changed events are switched off while the list is filled and switched back on
            // at the end. IsReadOnly is lifted only around the Add calls.
            this.RaiseListChangedEvents = false;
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
                        throw new DatabaseConnectionException(cn, ex);
                    }

                    cm.CommandType = CommandType.StoredProcedure;
                    cm.CommandText = "SISLIT_GetListProjetosImagensPendentes";

                    cm.Parameters.AddWithValue("@ProjetoIdentificacao", criteria.ProjetoIdentificacao);

                    using (var dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        IsReadOnly = false;

                        // Key 0 marks the leading entry. For example, an Inicial of " (all) " is
                        // added as (0, "(all)") before any database rows.
                        if (criteria.Inicial != string.Empty)
                            Add(new NameValuePair(0, criteria.Inicial.Trim()));

                        while (dr.Read())
                        {
                            // Titles are trimmed and upper-cased, so " foto placa " is listed as
                            // "FOTO PLACA", and rows keep the order the procedure returns them in.
                            this.Add(new NameValuePair((int)dr.GetInt32("Id"), dr.GetString("Titulo").Trim().ToUpper()));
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
