/*
 * Builds a read-only list of payment methods from the stored procedure GetTabelaFormaPagamento
 * through the CSLA data portal, using the Nome column as both key and text. An optional initial
 * text becomes a leading entry with an empty key.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIV.Library.Tabelas.TabelaFormaPagamento
{

	[Serializable()]
	public class FormaPagamentoNameValueList : NameValueListBase<string, string>
	{

		#region Construtor

		private FormaPagamentoNameValueList()
		{ /* require use of factory method */ }

		#endregion

		#region Factory Methods

		/// <summary>
		/// Passes a Criteria with empty InitialText, so no leading entry is added.
		/// </summary>
		public static FormaPagamentoNameValueList GetFormaPagamentoNameValueList()
		{
			return DataPortal.Fetch<FormaPagamentoNameValueList>(new Criteria());
		}

		public static FormaPagamentoNameValueList GetFormaPagamentoNameValueList(string initialText)
		{
			return DataPortal.Fetch<FormaPagamentoNameValueList>(new Criteria(initialText));
		}

		#endregion

		#region Data Access

		[Serializable()]
		private class Criteria
		{

			public string InitialText = string.Empty;

			public Criteria(string initialText)
			{
				InitialText = initialText;
			}

			public Criteria() { }
		}

		private void DataPortal_Fetch(Criteria criteria)
		{
			// ListChanged notifications are off during the fill and restored at the end.
			RaiseListChangedEvents = false;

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
						throw new DatabaseConnectionException(cn, ex);
					}

					cm.CommandType = System.Data.CommandType.StoredProcedure;
					cm.CommandText = "GetTabelaFormaPagamento";

					using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
					{
						IsReadOnly = false;

						if (criteria.InitialText != string.Empty)
						{
							this.Add(new NameValuePair(string.Empty, criteria.InitialText));
						}

						while (dr.Read())
						{
							// Key and text are the same Nome, so two rows with one name give two
							// identical pairs.
							this.Add(new NameValuePair(dr.GetString("Nome"), dr.GetString("Nome")));
						}

						IsReadOnly = true;
					}
				}

			}

			RaiseListChangedEvents = true;
		}

		#endregion
	}
}
