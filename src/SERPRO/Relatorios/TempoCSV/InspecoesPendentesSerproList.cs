/*
 * Loads a read-only list of rows returned by a stored procedure through the CSLA data portal.
 * GetTempoSISCSV triggers DataPortal_Fetch, which opens the SQL connection and hands it to
 * ExecuteFetch. ExecuteFetch runs the procedure with a cutoff time from AddFetchParameters and
 * wraps each row as a child item. The list is made writable for loading and read-only again
 * afterward.
 */
using System;
using Csla;
using System.Data;
using Csla.Data;
using Otimiza;
using System.Data.SqlClient;
using SIV.Library.SERPRO.Relatorios;

namespace SIV.Library.SERPRO.Relatorios.TempoCSV
{
	[Serializable()]
	public class InspecoesPendentesSerproList : ReadOnlyListBase<InspecoesPendentesSerproList, InspecoesPendentesSerproChildInfo>
	{
		
		/// <summary>
		/// Number of hours subtracted from the current time to form the cutoff.
		/// </summary>
		const double _TEMPOMAX = 3;
		#region Factory Methods

        public static InspecoesPendentesSerproList GetTempoSISCSV()
		{
            return DataPortal.Fetch<InspecoesPendentesSerproList>();
		}

		#endregion #region Factory Methods
		
		#region Data Access
		
		[Serializable()]
		private class FilterCriteria
		{
			public string Filter;
            public FilterCriteria(string filter) { Filter = filter; }
		}

		private void DataPortal_Fetch()
		{
			// Events are silenced and the list is unlocked so Add can fill it; both are restored
			// after loading.
			RaiseListChangedEvents = false;
			IsReadOnly = false;

			using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
			{
				try
				{
					cn.Open();
				}
				catch (System.Exception ex)
				{
					// Open failures are rethrown with the connection attached.
					throw new DatabaseConnectionException(cn, ex);
				}

				ExecuteFetch(cn);
			}

			IsReadOnly = true;
			RaiseListChangedEvents = true;
		}

		private void ExecuteFetch(SqlConnection cn) 
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SivWin_TempoSISCSV_Get";
                AddFetchParameters(cm);
                using (var dr = new SafeDataReader(cm.ExecuteReader()))
				{
					while (dr.Read())
					{
                        Add(InspecoesPendentesSerproChildInfo.GetTempoSISCSVChildInfo(dr));
					}
				}                				
			}
		}

        private void AddFetchParameters(SqlCommand cm)
        {
            var strDataLimite = "";
            DateTime dt = Otimiza.InternalDateTime.Now;
            dt = dt.AddHours(-_TEMPOMAX);
            // The cutoff is sent as text without a time zone, so a time of 14:30 becomes 11:30.
            strDataLimite = dt.ToString("yyyy-MM-ddTHH:mm:ss");
            cm.Parameters.AddWithValue("@DataLimite", strDataLimite);
            
        }

        #endregion #region Data Access
	}
}
