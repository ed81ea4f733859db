/*
 * Lookup list of CSV types as TipoCsvId/Nome pairs from GetTabelaTipoCsvListValue, with an
 * optional prompt entry first, read-only once loaded.
 */
using System;
using System.Data;
using System.Data.SqlClient;


using Csla;
using Csla.Data;

namespace SIV.Library.Tabelas.TabelaTiposCsv
{
	[Serializable()]
    public class TipoCsvListValue : NameValueListBase<int, string> 
	{
        #region Factory Methods
		private TipoCsvListValue() 
		{ 
		}

        public static TipoCsvListValue GetTipoCsvListValue()
        {
            return DataPortal.Fetch<TipoCsvListValue>(new FilterCriteria());
        }

        public static TipoCsvListValue GetTipoCsvListValue(string inicial)
        {
            return DataPortal.Fetch<TipoCsvListValue>(new FilterCriteria(inicial));
        }

		#endregion

		#region Data Access

		[Serializable()]
        private class FilterCriteria
        {
            public string Inicial = string.Empty;          

            public FilterCriteria(string inicial)
            {
                this.Inicial = inicial;
            }

            public FilterCriteria()
            { }
        }

		private void DataPortal_Fetch(FilterCriteria criteria)
		{
			// Events are off during the fill and restored at the end, so bound controls are not
			// notified per item.
			this.RaiseListChangedEvents = false;
			using (var cn = new SqlConnection(Database.MELMELINConnection))
			{
				using (var cm = cn.CreateCommand())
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
                    cm.CommandText = "GetTabelaTipoCsvListValue";

                   
					using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
					{
						// The list is unlocked only to fill it, then relocked so consumers cannot
						// change it.
						base.IsReadOnly = false;
						// The prompt entry here is keyed 0, not -1 as in the other lookup lists,
						// so a caller testing for the prompt must check for 0.
						// GetTipoCsvListValue() adds no prompt.
						if (criteria.Inicial != string.Empty)
						{
							base.Add(new NameValuePair(0, criteria.Inicial.Trim()));
						}

						while (dr.Read())
						{
                            // Keys come from TipoCsvId and text from Nome, trimmed. Rows are added
                            // in reader order without filtering.
                            base.Add(new NameValuePair(dr.GetInt32("TipoCsvId"),
                                               dr.GetString("Nome").Trim()));
						}
						base.IsReadOnly = true;
					}
				}
			}
			this.RaiseListChangedEvents = true;
		}
        #endregion
    }
}
