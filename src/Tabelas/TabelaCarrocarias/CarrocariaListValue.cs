/*
 * Loads every Carrocaria as an Id/description pair for lookup lists, optionally preceded by a
 * prompt entry the caller supplies. The list is read-only once filled.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using Csla;
using Csla.Data;

namespace SIV.Library.Tabelas.TabelaCarrocarias
{
	[Serializable()]
	public class CarrocariaListValue : NameValueListBase<int, string>
	{
		
		#region Factory Methods
		private CarrocariaListValue() 
		{ 
		}

        public static CarrocariaListValue GetCarrocariaListValue()
        {
            return DataPortal.Fetch<CarrocariaListValue>(new FilterCriteria());
        }

        public static CarrocariaListValue GetCarrocariaListValue(string inicial)
        {
            return DataPortal.Fetch<CarrocariaListValue>(new FilterCriteria(inicial));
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
			// Change events are off while filling, so bound controls are not notified once per
			// added item.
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
                    cm.CommandText = "GetTabelaCarrocarias";

					using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
					{
						// The base list is unlocked only for the fill and relocked afterward, so
						// consumers cannot add or remove pairs.
						base.IsReadOnly = false;
						// A non-empty Inicial becomes the first entry, trimmed, with key -1. The
						// parameterless factory leaves Inicial empty, so no such entry appears.
						if (criteria.Inicial != string.Empty)
						{
							base.Add(new NameValuePair(-1, criteria.Inicial.Trim()));
						}

						while (dr.Read())
						{
                            // Descriptions are trimmed as they are read, and rows are added in
                            // reader order.
                            base.Add(new NameValuePair(dr.GetInt32("Id"),
                                               dr.GetString("Descricao").Trim()));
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
