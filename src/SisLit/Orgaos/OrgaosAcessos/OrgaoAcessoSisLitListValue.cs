/*
 * Loads a read-only list of Guid-to-name pairs from the SISLIT_GetOrgaoAcessoListValue stored
 * procedure. Get() returns just the procedure's rows. Get(initialValue) first adds an entry keyed
 * by Guid.Empty with the given text, so that entry comes first. The list is writable only while it
 * is being filled.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIV.Library.SisLit.Orgaos.OrgaosAcessos
{
    [Serializable()]
    public class OrgaoAcessoSisLitListValue : NameValueListBase<Guid, string>
    {
        #region Factory Methods

        /// <summary>
        /// Private, so lists come only from Get through the DataPortal.
        /// </summary>
        private OrgaoAcessoSisLitListValue()
        { /* Require use of factory methods */ }

        public static OrgaoAcessoSisLitListValue Get()
        {
            return DataPortal.Fetch<OrgaoAcessoSisLitListValue>(new FilterCriteria());
        }

        public static OrgaoAcessoSisLitListValue Get(string initialValue)
        {
            return DataPortal.Fetch<OrgaoAcessoSisLitListValue>(new FilterCriteria(initialValue));
        }
        #endregion
        
        #region  Métodos

        [Serializable()]
        private class FilterCriteria
        {
            /// <summary>
            /// True only with the one-argument constructor, which also supplies the text.
            /// </summary>
            public bool InitialValueEnabled;
            public string InitialValue=string.Empty;


            public FilterCriteria(string initialValue)
            {
                InitialValue = initialValue;
                InitialValueEnabled = true;
            }

            public FilterCriteria()
            {}
        }

        #endregion

        #region Data Access

        //*****************************************************
        //
        /// <summary>
        /// Pega os acessos dos órgãos
        /// </summary>
        //
        //*****************************************************
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            this.RaiseListChangedEvents = false;

            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                using (SqlCommand cm = cn.CreateCommand())
                {
                    cn.Open();
                    cm.CommandType = CommandType.StoredProcedure;
                    cm.CommandText = "SISLIT_GetOrgaoAcessoListValue";
                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        // The list is opened for writing only inside the fill and closed again
                        // after the last row.
                        IsReadOnly = false;
                        // The optional entry is added before the reader rows, so it sits at index
                        // 0 with the key Guid.Empty.
                        if (criteria.InitialValueEnabled)
                            this.Add(new NameValuePair(Guid.Empty, criteria.InitialValue));

                        // Each row gives one pair from its Id and Nome columns.
                        while (dr.Read())
                        {
                            // pega a lista
                            this.Add(new NameValuePair(dr.GetGuid("Id"), dr.GetString("Nome")));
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
