/*
 * Loads a read-only name/value list of project image types from the stored procedure
 * SISLIT_GetProjetoImagemListValue. Each pair uses Tipo as its key and the trimmed Titulo as its
 * value, which is not upper-cased. The two Get factories pass a FilterCriteria through
 * Csla.DataPortal.Fetch to DataPortal_Fetch. When the criteria's Inicial is not empty, a leading
 * entry with an empty key is added before the database rows.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Otimiza;

namespace SIV.Library.SisLit.ProjetosImagens
{
    public class FotoSisLitListValue: Csla.NameValueListBase<string, string>
    {
        #region Construtores

        /// <summary>
        /// Private so that instances come only from the Get factories through the data portal.
        /// </summary>
        private FotoSisLitListValue() { }

        #endregion

        #region Métodos de acesso

        /// <summary>
        /// Recupera a coleção de FotoSisLitListValue
        /// </summary>
        public static FotoSisLitListValue Get()
        {
            return Csla.DataPortal.Fetch<FotoSisLitListValue>(new FilterCriteria());
        }

        /// <summary>
        /// Recupera a coleção de FotoSisLitListValue utilizando o filtro
        /// </summary>
        public static FotoSisLitListValue Get (string inicial)
        {
            return Csla.DataPortal.Fetch<FotoSisLitListValue>(new FilterCriteria(inicial));
        }

        #endregion

        #region Métodos de acesso ao banco

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Notifications stay off while the list is unlocked and being filled.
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
                    cm.CommandText = "SISLIT_GetProjetoImagemListValue";

                    using (Csla.Data.SafeDataReader dr = new Csla.Data.SafeDataReader(cm.ExecuteReader()))
                    {
                        // The list must be writable for the Adds and is locked again once the
                        // reader has been read to the end.
                        IsReadOnly = false;

                        // The leading pair always has the key "", and its value is the trimmed
                        // text: Get(" x ") starts with ("", "x"). A null inicial passes this test
                        // and reaches Trim.
                        if (criteria.Inicial != String.Empty)
                            this.Add(new NameValuePair("", criteria.Inicial.Trim()));

                        while (dr.Read())
                        {
                            // Only Titulo is trimmed; Tipo is kept exactly as stored.
                            Add(new NameValuePair(dr.GetString("Tipo"), dr.GetString("Titulo").Trim()));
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
