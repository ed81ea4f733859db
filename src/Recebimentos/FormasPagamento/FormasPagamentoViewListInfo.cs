/*
 * Loads a read-only list of payment-form rows from the ViewFormasPagamento view, sorted by name.
 * Callers go through Get, which wraps the filter text in a FilterCriteria and sends it through the
 * CSLA data portal to DataPortal_Fetch. That method unlocks the list, adds one child per row and
 * locks it again.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIV.Library.Recebimentos.FormasPagamento
{
	/// <summary>
	/// Class FormasPagamentoViewListInfo (read only list) of <see cref="FormasPagamentoViewChildInfo"/>.
	/// </summary>
	[Serializable()]
	public class FormasPagamentoViewListInfo : ReadOnlyListBase<FormasPagamentoViewListInfo, FormasPagamentoViewChildInfo>
	{
		private FormasPagamentoViewListInfo()
		{
			/* Require use of factory methods */
		}

		public static FormasPagamentoViewListInfo Get()
		{
			// An empty filter makes DataPortal_Fetch leave out the WHERE clause, so every row of
			// the view is returned.
			return Get(string.Empty);
		}

		/// <summary>
		/// Returns the list filtered by <paramref name="filter"/> (see <see cref="FormasPagamentoPesquisa.GetFilter"/>).
		/// </summary>
		public static FormasPagamentoViewListInfo Get(string filter)
		{
			return DataPortal.Fetch<FormasPagamentoViewListInfo>(new FilterCriteria(filter));
		}

		[Serializable()]
		private class FilterCriteria
		{
			public string Filter = string.Empty;

			public FilterCriteria(string filter)
			{
				Filter = filter;
			}
		}

		private void DataPortal_Fetch(FilterCriteria criteria)
		{
			// Notifications and the read-only flag are lowered only while rows are added, and both
			// are restored at the end.
			RaiseListChangedEvents = false;
			IsReadOnly = false;
			using (SqlConnection cn = new SqlConnection(PrincipalLibrary.Database.MELMELINConnection))
			{
				try
				{
					cn.Open();
				}
				catch (Exception ex)
				{
					// The open failure is wrapped together with the connection, so callers can
					// tell it apart from query errors.
					throw new DatabaseConnectionException(cn, ex);
				}
				using (SqlCommand cm = cn.CreateCommand())
				{
					cm.CommandType = CommandType.Text;
					// The filter text is appended as it stands after WHERE. For example, the
					// filter Nome LIKE 'A%' gives SELECT * FROM dbo.ViewFormasPagamento WITH
					// (NOLOCK) WHERE Nome LIKE 'A%' ORDER BY Nome.
					cm.CommandText = "SELECT * FROM dbo.ViewFormasPagamento WITH (NOLOCK)" +
						(criteria.Filter != string.Empty ? " WHERE " + criteria.Filter : string.Empty) + " ORDER BY Nome";
					using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
					{
						while (dr.Read())
							Add(FormasPagamentoViewChildInfo.GetFormasPagamentoViewChildInfo(dr));
					}
				}
			}
			IsReadOnly = true;
			RaiseListChangedEvents = true;
		}
	}
}
