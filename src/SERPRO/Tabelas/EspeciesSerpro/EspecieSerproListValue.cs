/*
 * Read-only list of Guid keys and names for filling a combo box, loaded by one stored procedure on
 * a fresh connection. The two Get factories differ only in whether FilterCriteria carries an
 * initial value. That value becomes a first entry keyed by Guid.Empty, ahead of the database rows.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIV.Library.SERPRO.Tabelas.EspeciesSerpro
{
    /// <summary>
    /// Listagem como limitada pela estrutura para servir
    /// de entrada em combobox.
    /// </summary>
    [Serializable]
    public class EspecieSerproListValue : NameValueListBase<Guid, String>
    {
        #region FilterCriteria

        [Serializable()]
        private class FilterCriteria
        {
            #region Attributes

            /// <summary>
            /// Only the one-argument constructor sets InitialValueEnabled. So Get() adds no
            /// placeholder, while Get(text) always adds one, even for empty text.
            /// </summary>
            public Boolean InitialValueEnabled;
            public String InitialValue = string.Empty;

            #endregion

            #region Constructors

            public FilterCriteria(String initialValue)
            {
                InitialValue = initialValue;
                InitialValueEnabled = true;
            }

            public FilterCriteria() { }

            #endregion
        }

        #endregion

        #region Constructors

        private EspecieSerproListValue()
        { }

        #endregion

        #region Factory Methods

        public static EspecieSerproListValue Get()
        {
            return DataPortal.Fetch<EspecieSerproListValue>(new FilterCriteria());
        }

        public static EspecieSerproListValue Get(String initialValue)
        {
            return DataPortal.Fetch<EspecieSerproListValue>(new FilterCriteria(initialValue));
        }

        #endregion

        #region Data Access

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // List change events are suppressed while loading and turned back on at the end.
            this.RaiseListChangedEvents = false;
            using (var cn = new SqlConnection(Database.MELMELINConnection))
            using (var cm = cn.CreateCommand())
            {
                cn.Open();
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SivWin_TabelaEspecieSerpro_GetListValue";
                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // The list is writable only while rows are added and is locked again before
                    // the reader is closed.
                    IsReadOnly = false;
                    if (criteria.InitialValueEnabled)
                    {
                        // For example, Get("(none)") puts (Guid.Empty, "(none)") first, followed
                        // by the rows in the order the procedure returns them.
                        this.Add(new NameValuePair(Guid.Empty, criteria.InitialValue));
                    }

                    while(dr.Read())
                    {
                        // Only the Id and Nome columns are read, as key and value.
                        this.Add(new NameValuePair(dr.GetGuid("Id"), dr.GetString("Nome")));
                    }
                    IsReadOnly = true;
                }
            }
            this.RaiseListChangedEvents = true;
        }

        #endregion
    }
}
