/*
 * Loads rows of the dbo.ViewBancos view into a read-only list of BancoViewChildInfo items, either
 * all at once or as one page numbered by ROW_NUMBER. Each Get overload builds a FilterCriteria and
 * calls DataPortal.Fetch. That reaches DataPortal_Fetch, which opens a connection and hands it to
 * ExecuteFetch to build the SQL text and add one child per row. The filter and sort strings are
 * pasted into the SQL as given. GetCount runs a separate GetCountCommand that counts rows under
 * the same filter, and ExecuteFetch uses it to fill TotalRowCount for paged fetches.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using SIVWinMensagens;

namespace SIV.Library.Tabelas.Bancos
{
	[Serializable()]
	public class BancoViewListInfo : ReadOnlyListBase<BancoViewListInfo, BancoViewChildInfo>, Csla.Core.IReportTotalRowCount
	{
		private BancoViewListInfo()
		{
			
		}

		public static BancoViewListInfo Get()
		{
			return Get(string.Empty, string.Empty);
		}
		
		public static BancoViewListInfo Get(string filter)
		{
			return Get(filter, string.Empty);
		}
		
		/// <summary>
		/// Passes zero for both row bounds, which tells ExecuteFetch not to page, so TotalRowCount
		/// ends up as the number of rows loaded.
		/// </summary>
		public static BancoViewListInfo Get(string filter, string sortOrder)
		{
			return DataPortal.Fetch<BancoViewListInfo>(new FilterCriteria(filter, sortOrder, 0, 0, false));
		}

		/// <summary>
		/// Pages are 1-based and inclusive at both ends. For example, rowStart 11 with rowEnd 20
		/// returns rows 11 through 20 of the sorted result, at most ten items, and TotalRowCount
		/// holds the count for the whole filter.
		/// </summary>
		public static BancoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)		
		{
            if (rowStart == 0)
                    throw new Exception(MensagemAlerta.RowStartIgualZero);

            if (rowEnd < rowStart)
                throw new Exception(MensagemAlerta.RowEndMenorQueRowStart);

            // A sort order is required because the paged query puts it inside ROW_NUMBER() OVER
            // (...), which needs an ORDER BY.
            if (sortOrder == string.Empty)
                throw new Exception(MensagemAlerta.SortOrderNaoInformadonformado);

			return DataPortal.Fetch<BancoViewListInfo>(new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));
		}

		public SortedBindingList<BancoViewChildInfo> GetSortedList()
		{
			// Returns a SortedBindingList built over this list, so a bound control can sort the
			// items while the list itself stays read-only.
			return new SortedBindingList<BancoViewChildInfo>(this);
		}
		
		public static int GetCount()
		{
			return GetCount(string.Empty);
		}

		public static int GetCount(string filter)
		{
			// Runs the count through the data portal; an empty filter counts every row of the
			// view.
			return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
		}

#region Criteria Class

		[Serializable()]
		private class FilterCriteria
		{
			public string Filter = string.Empty;
			public string SortOrder = string.Empty;
			public int RowStart;
			public int RowEnd;
			/// <summary>
			/// Set only by the paged overload; it makes ExecuteFetch run a second query for the
			/// full count.
			/// </summary>
			public bool RetrieveTotalRowCount;
			
			public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
			{
				Filter = filter;
				SortOrder = sortOrder;
				RowStart = rowStart;
				RowEnd = rowEnd;
				RetrieveTotalRowCount = retrieveTotalRowCount;
			}
		}
#endregion
#region Data Access

		private void DataPortal_Fetch(FilterCriteria criteria)
		{
			// Change events are off, and the list is writable, only while rows are added, so bound
			// controls see one final state and callers get a list that refuses changes.
			this.RaiseListChangedEvents = false;
			IsReadOnly = false;

			using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
			{
				cn.Open();
				ExecuteFetch(cn, criteria);
			}

			IsReadOnly = true;
			this.RaiseListChangedEvents = true;
		}

		private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
		{
			// Filter
			string strFilter = string.Empty;
			if (criteria.Filter != string.Empty)
				strFilter = " WHERE " + criteria.Filter;

			// SortOrder
			string strSortOrder = string.Empty;
			if (criteria.SortOrder != string.Empty)
				strSortOrder = " ORDER BY " + criteria.SortOrder;

			// Paging Instructions
			string strSql = string.Empty;
			// A RowEnd above zero marks a paged fetch. Example: sort "Nome ASC" with rows 1 to 10
			// gives SELECT TOP 10 * FROM (SELECT ROW_NUMBER() OVER ( ORDER BY Nome ASC) AS Row, *
			// FROM dbo.ViewBancos) as Result WHERE Row >= 1 AND Row <= 10, and each row also
			// carries the extra Row column.
			if (criteria.RowEnd > 0)
			{
				// SELECT TOP [RowEnd] - For Performance
				// FROM (SELECT ROW_NUMBER() OVER ([ORDER BY-Clause]) AS Row, [RowStart]
				// FROM [TABELA][WHERE-Clause]) AS Result
				// WHERE Row >= [RowStart] AND Row <= [RowEnd]

				strSql = string.Format(
					"SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.ViewBancos{1}) as Result WHERE Row >= {2} AND Row <= {3}",
					strSortOrder, strFilter, criteria.RowStart, criteria.RowEnd);
			}
			else
				strSql = string.Format("SELECT * FROM dbo.ViewBancos{0}{1}", strFilter, strSortOrder);

			using (SqlCommand cmd = cn.CreateCommand())
			{
				cmd.CommandType = CommandType.Text;
				cmd.CommandText = strSql;
				
				using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
				{
					while (dr.Read())
					{
						this.Add(BancoViewChildInfo.Get(dr));
					}
				}
			}

			// For a paged fetch, the full count costs a second connection and query, opened while
			// this connection is still open. An unpaged fetch already holds every matching row, so
			// its Count is the total.
			if (criteria.RowEnd > 0)
			{
				if (criteria.RetrieveTotalRowCount)
					_totalRowCount = BancoViewListInfo.GetCount(criteria.Filter);
			}
			else
				_totalRowCount = this.Count;
		}
#endregion
#region Paging

		/// <summary>
		/// Stays zero when a paged fetch skips the count.
		/// </summary>
		private int _totalRowCount;
		public int TotalRowCount
		{
			get { return _totalRowCount; }
		}
#endregion
#region GetCountCommand

		[Serializable()]
		private class GetCountCommand : CommandBase
		{
			private int _count;

			public int Count
			{
				get { return _count; }
			}
			
			private string _filter;
			
			public GetCountCommand(string filter)
			{
				_filter = filter;
			}

			protected override void DataPortal_Execute()
			{
				using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
				{
					cn.Open();

					using (SqlCommand cmd = cn.CreateCommand())
					{
						string strSql = @"SELECT count(*) FROM dbo.ViewBancos";
						
						if (_filter != string.Empty)
							strSql = strSql + " WHERE " + _filter;

						cmd.CommandType = CommandType.Text;
						cmd.CommandText = strSql;

                        // On any failure the count is set back to zero and the exception still
                        // reaches the caller.
                        try
                        {
                            _count = (int)cmd.ExecuteScalar();
                        }
                        catch
                        {
                            _count = 0;
                            throw;
                        }
					}
				}
			}
		}
#endregion

        /// <summary>
        /// Builds a contains-match on Nome and doubles single quotes, so the input a'b becomes Nome
        /// LIKE '%a''b%'. A null name gives '%%', which matches every non-null Nome. The result is
        /// unpaged and sorted by name.
        /// </summary>
        public static BancoViewListInfo ObterPorNome(string nome)
        {
            var filter = string.Format("Nome LIKE '%{0}%'", (nome ?? string.Empty).Replace("'", "''"));
            string sortOrder = "Nome ASC";
            return BancoViewListInfo.Get(filter, sortOrder);
        }
    }
}
