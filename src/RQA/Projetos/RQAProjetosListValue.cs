/*
 * Read-only key/value list of the projects returned by RQA_Projetos_GetListAtivos, mapping
 * NomeIdentificacaoRapida to the trimmed Descricao column. The only filter is an optional first
 * entry with an empty key, added when a non-empty text is passed to Get.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;

namespace SIV.Library.RQA.Projetos
{
    public class RQAProjetosListValue
        : NameValueListBase<string, string>
    {
        #region Construtores
        private RQAProjetosListValue()
        { /* require use of factory method */ }
        #endregion // Construtores

        #region Factory Methods

        public static RQAProjetosListValue Get()
        {
            return DataPortal.Fetch<RQAProjetosListValue>(new FilterCriteria());
        }
        public static RQAProjetosListValue Get(string inicial)
        {
            return DataPortal.Fetch<RQAProjetosListValue>(new FilterCriteria(inicial));
        }

        /// <summary>
        /// List-change events are switched off, and IsReadOnly is lifted only while loading, so
        /// bound controls see one finished list and callers cannot add to it afterwards.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            RaiseListChangedEvents = false;
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection ))
            {
                using (SqlCommand cm = cn.CreateCommand())
                {
                    try 
                    {
                        cn.Open(); 
                    }
                    catch (Exception e) 
                    {
                        throw new DatabaseConnectionException(cn, e);
                    }
                    cm.CommandType = CommandType.StoredProcedure;
                    cm.CommandText = "RQA_Projetos_GetListAtivos";
                    using (var dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        IsReadOnly = false;
                        // Get() leaves Inicial empty, so no leading entry is added. Get(" (none)
                        // ") starts the list with the pair ("", "(none)").
                        if (criteria.Inicial != String.Empty)
                          Add(new NameValuePair(string.Empty, criteria.Inicial.Trim()));
                        while (dr.Read())
                        {
                            Add(new NameValuePair(dr.GetString("NomeIdentificacaoRapida"), dr.GetString("Descricao").Trim()));
                        }
                        IsReadOnly = true;
                    }
                }
            }
            RaiseListChangedEvents = true;
        }

        #endregion // Factory Methods

        #region Geração do Filtro

        /// <summary>
        /// Travels through the DataPortal, so it must stay serializable. The parameterless form
        /// leaves Inicial empty, which means no leading entry.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public string Inicial = String.Empty;
            public FilterCriteria(string inicial)
            {
                Inicial = inicial;
            }
            public FilterCriteria()
            {
            }
        }
        #endregion // Geração do Filtro
    }

}
