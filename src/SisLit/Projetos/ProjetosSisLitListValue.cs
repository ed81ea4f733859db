/*
 * Loads a read-only name/value list of projects from the stored procedure SISLIT_GetProjetosValue.
 * Each pair uses NomeIdentificacaoRapida as its key and the trimmed, upper-cased NomeProjeto as
 * its value. Both static factories hand a FilterCriteria to Csla.DataPortal.Fetch, which runs the
 * private DataPortal_Fetch. When the criteria carries a non-empty Inicial, that text is added
 * first, as both key and value, ahead of the database rows.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace SIV.Library.SisLit.Projetos
{
    public class ProjetosSisLitListValue: Csla.NameValueListBase<string, string>
    {
        #region Construtores

        /// <summary>
        /// Private so that instances come only from the factories through the data portal.
        /// </summary>
        private ProjetosSisLitListValue() { }

        #endregion

        #region Métodos de acesso

        /// <summary>
        /// Recupera a coleção de ProjetosSisLitListValue
        /// </summary>
        public static ProjetosSisLitListValue GetProjetosSisLitListValue()
        {
            return Csla.DataPortal.Fetch<ProjetosSisLitListValue>(new FilterCriteria());
        }

        /// <summary>
        /// Recupera a coleção de ProjetosSisLitListValue utilizando o filtro
        /// </summary>
        public static ProjetosSisLitListValue GetProjetosSisLitListValue(string inicial)
        {
            return Csla.DataPortal.Fetch<ProjetosSisLitListValue>(new FilterCriteria(inicial));
        }

        #endregion

        #region Métodos de acesso ao banco

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Turned off so bound controls are not notified once for every Add during the load.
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
                        throw new Csla.DatabaseConnectionException(cn, ex);
                    }

                    cm.CommandType = CommandType.StoredProcedure;
                    cm.CommandText = "SISLIT_GetProjetosValue";

                    using (Csla.Data.SafeDataReader dr = new Csla.Data.SafeDataReader(cm.ExecuteReader()))
                    {
                        // The list is kept read-only outside this load, so it has to be unlocked
                        // before the Add calls below.
                        IsReadOnly = false;

                        // The parameterless factory leaves Inicial at String.Empty, so no leading
                        // entry is added. A null inicial passes this test and reaches Trim.
                        if (criteria.Inicial != String.Empty)
                            this.Add(new NameValuePair(criteria.Inicial.Trim(), criteria.Inicial.Trim()));

                        while (dr.Read())
                        {
                            // The key is kept as read, and only the value is normalised. For
                            // example, a NomeProjeto of " projeto a " becomes "PROJETO A".
                            Add(new NameValuePair(dr.GetString("NomeIdentificacaoRapida"), dr.GetString("NomeProjeto").Trim().ToUpper()));
                        }

                        IsReadOnly = true;
                    }
                }
            }

            this.RaiseListChangedEvents = true;
        }

        #endregion

        #region FilterCriteria

        [Serializable()]
        private class FilterCriteria
        {
            public string Inicial = String.Empty;

            public FilterCriteria(string inicial)
            {
                Inicial = inicial;
            }

            public FilterCriteria() { }
        }

        #endregion

    } // Fim da Classe
} // Fim do Namespace
