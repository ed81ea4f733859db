/*
 * Builds a read-only lookup of Guid keys to trimmed names from the stored procedure
 * SivWin_TabelaMarcaModeloSerpro_GetListValue. Both factory methods hand a Criteria to
 * DataPortal.Fetch, which runs DataPortal_Fetch. A non-empty InitialText becomes a first entry
 * keyed by Guid.Empty, placed ahead of the database rows.
 */
using System;
using Csla;
using Csla.Data;
using System.Data.SqlClient;

namespace SIV.Library.SERPRO.Tabelas.MarcasModelosSerpro
{
    [Serializable()]
    public class MarcaModeloSerproListValue : NameValueListBase<Guid,string>
	{
		#region "Construtores"   
 
        private MarcaModeloSerproListValue() { }

		public static MarcaModeloSerproListValue GetMarcaModeloListValue()
        { 
            // An empty Criteria has InitialText equal to string.Empty, so the list holds only the
            // database rows.
            return DataPortal.Fetch<MarcaModeloSerproListValue>(new Criteria());
        }

        public static MarcaModeloSerproListValue GetMarcaModeloListValue(string initialText)
        {
            // Passing "" here gives the same list as the parameterless overload.
            return DataPortal.Fetch<MarcaModeloSerproListValue>(new Criteria(initialText));
        }

        #endregion

		#region "Sobrescrita"

        [Serializable()]
        private class Criteria
        {
            /// <summary>
            /// Initial text to show in the list of values.
            /// </summary>
            public string InitialText = string.Empty;

            public Criteria(string initialText)
            {
                InitialText = initialText;
            }

            public Criteria()
            { }
        }

        #region "DataAccess"

        /// <summary>
        /// Loads list of values
        /// </summary>
        private void DataPortal_Fetch(Criteria criteria)
        {
          // Turns off change notifications while rows are added, so bound controls are not
          // refreshed once per row; they are turned back on at the end.
          RaiseListChangedEvents = false;

          using (var cn = new SqlConnection(Database.MELMELINConnection))
          {
            using (var cmd = cn.CreateCommand())
            {
              try
              {
                cn.Open();
              }
              catch (Exception ex)
              {
                // Wraps only failures to open the connection; errors from executing the procedure
                // propagate unchanged.
                throw new DatabaseConnectionException(cn, ex);
              }

              cmd.CommandType = System.Data.CommandType.StoredProcedure;
              cmd.CommandText = "SivWin_TabelaMarcaModeloSerpro_GetListValue";

              using (var dr = new SafeDataReader(cmd.ExecuteReader()))
              {
                // The list is unlocked only while it is being filled and is locked again before
                // the reader closes.
                IsReadOnly = false;
                if (criteria.InitialText != string.Empty)
                {
                  // Guid.Empty marks the placeholder, so a caller can tell that no real row was
                  // picked.
                  Add(new NameValuePair(Guid.Empty, criteria.InitialText));
                }

                while (dr.Read())
                {
                  // Trim drops padding from Nome, so a stored value "FIAT  " is shown and matched
                  // as "FIAT".
                  Add(new NameValuePair(dr.GetGuid("Id"), dr.GetString("Nome").Trim()));
                }
                IsReadOnly = true;
              }
            }
          }
          RaiseListChangedEvents = true;
        }

        #endregion

        #endregion
	}
}
