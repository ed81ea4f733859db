/*
 * Loads a read-only list of Guid-to-name pairs from the
 * SivWin_TabelaDadoEspecificoSerpro_GetListValue stored procedure, using each row's Id column as
 * the key and its Nome column as the value. Both Get overloads build a FilterCriteria and send it
 * through the data portal to DataPortal_Fetch. The string overload also adds a leading entry keyed
 * by Guid.Empty.
 */
#region Using Diretivas

using Csla;
using Csla.Data;
using System;
using System.Data.SqlClient;

#endregion Using Diretivas

namespace SIV.Library.SERPRO.Tabelas.EscoposMELMELINSerpro.DadosEspecificosSerpro
{
    /// <summary>
    /// Generated base class for DadoEspecificoSerpro business object.
    /// </summary>
    [Serializable()]
    public class DadoEspecificoSerproListValue : NameValueListBase<Guid, string>
    {
        #region Construtor

        /// <summary>
        /// Private, so instances come only from the Get factories through the data portal.
        /// </summary>
        private DadoEspecificoSerproListValue()
        {
            /* Force use of Factory Methods */
        }

        #endregion Construtor

        #region Source Code

        #region Factory Methods

        public static DadoEspecificoSerproListValue Get()
        {
            return DataPortal.Fetch<DadoEspecificoSerproListValue>(new FilterCriteria());
        }

        public static DadoEspecificoSerproListValue Get(string initialValue)
        {
            // initialValue becomes the text of a first entry keyed by Guid.Empty, placed ahead of
            // every database row.
            return DataPortal.Fetch<DadoEspecificoSerproListValue>(new FilterCriteria(initialValue));
        }

        #region DataPortal Methods

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Change events stay off while the list is filled and are turned back on only after
            // the connection is closed.
            RaiseListChangedEvents = false;

            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                using (SqlCommand cm = cn.CreateCommand())
                {
                    cn.Open();
                    cm.CommandType = System.Data.CommandType.StoredProcedure;
                    cm.CommandText = "SivWin_TabelaDadoEspecificoSerpro_GetListValue";

                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        // The list is unlocked only while the pairs are added and is locked again
                        // once the reader is exhausted.
                        IsReadOnly = false;

                        if (criteria.InitialValueEnabled)
                        {
                            // The placeholder is keyed by Guid.Empty and always comes first,
                            // before the rows in the order the procedure returns them.
                            Add(new NameValuePair(Guid.Empty, criteria.InitialValue));
                        }

                        while (dr.Read())
                        {
                            Add(new NameValuePair(dr.GetGuid("Id"), dr.GetString("Nome")));
                        }

                        IsReadOnly = true;
                    }
                }
            }
            RaiseListChangedEvents = true;
        }

        #endregion DataPortal Methods

        #region Criteria

        [Serializable()]
        private class FilterCriteria
        {
            /// <summary>
            /// Only the string constructor sets InitialValueEnabled, so the parameterless one adds
            /// no placeholder even though InitialValue defaults to an empty string.
            /// </summary>
            public bool InitialValueEnabled = false;
            public string InitialValue = string.Empty;

            public FilterCriteria(string initialValue)
            {
                this.InitialValue = initialValue;
                this.InitialValueEnabled = true;
            }

            public FilterCriteria()
            {
            }
        }

        #endregion Criteria
        #endregion Factory Methods
        #endregion Source Code
    }
}
