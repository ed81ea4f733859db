/*
 * Builds a read-only list of Guid keys and upper-cased names from one of two stored procedures on
 * the MELMELIN connection, optionally headed by an entry the caller supplies. Both Get overloads
 * go through DataPortal.Fetch with a FilterCriteria, and DataPortal_Fetch picks the procedure from
 * it. The parameterless Get runs the unfiltered procedure with no leading entry. The two-argument
 * Get adds initialValue first under Guid.Empty and filters by tipoCsvId when that is not empty.
 */
using Csla;
using System;
using System.Data.SqlClient;
using Csla.Data;

namespace SIV.Library.SERPRO.Tabelas.EscoposMELMELINSerpro
{
    public class EscopoMELMELINSerproListValue : NameValueListBase<Guid, string>
    {
        #region Factory Methods

        private EscopoMELMELINSerproListValue()
        { /* require use of factory methods */ }

        public static EscopoMELMELINSerproListValue Get()
        {
            return DataPortal.Fetch<EscopoMELMELINSerproListValue>(new FilterCriteria());
        }

        /// <summary>
        /// A null or empty tipoCsvId still selects the unfiltered procedure, and the leading
        /// initialValue entry is added either way.
        /// </summary>
        public static EscopoMELMELINSerproListValue Get(string initialValue, string tipoCsvId)
        {
            return DataPortal.Fetch<EscopoMELMELINSerproListValue>(new FilterCriteria(initialValue, tipoCsvId));
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Serializable so the data portal can carry it to wherever DataPortal_Fetch runs.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            /// <summary>
            /// Only the two-argument constructor sets this, so criteria from the parameterless Get
            /// add no leading entry.
            /// </summary>
            public bool InitialValueEnabled;
            public string InitialValue = string.Empty;
            public string TipoCsvId = string.Empty;

            public FilterCriteria(string initialValue, string tipoCsvId)
            {
                InitialValue = initialValue;
                TipoCsvId = tipoCsvId;
                InitialValueEnabled = true;
            }

            public FilterCriteria()
            {
            }
        }

        /// <summary>
        /// Load values from database.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Change notifications stay off while the rows are added one by one, and are switched
            // back on after the connection is closed.
            RaiseListChangedEvents = false;

            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                using (var cmd = cn.CreateCommand())
                {
                    cn.Open();
                    if (string.IsNullOrEmpty(criteria.TipoCsvId))
                    {
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        cmd.CommandText = "SivWin_TabelaEscopoSerpro_GetListValue";
                    }
                    else
                    {
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        cmd.CommandText = "SivWin_TabelaEscopoSerpro_GetPorTipoCsv";
                        cmd.Parameters.AddWithValue("@TipoCsvId", criteria.TipoCsvId);
                    }
                    
                    using (var dr = new SafeDataReader(cmd.ExecuteReader()))
                    {
                        // The list stays locked except for the span of the adds, and is locked
                        // again before the reader is disposed.
                        IsReadOnly = false;

                        if (criteria.InitialValueEnabled)
                            Add(new NameValuePair(Guid.Empty, criteria.InitialValue));

                        // Rows keep the order the procedure returns, after the optional leading
                        // entry; SafeDataReader turns a null Nome into an empty string before
                        // ToUpper.
                        while (dr.Read())
                            Add(new NameValuePair(
                                (dr.GetGuid("Id")), dr.GetString("Nome").ToUpper()));

                        IsReadOnly = true;
                    }
                }
            }
            
            RaiseListChangedEvents = true;
        }

        #endregion
    }
}
