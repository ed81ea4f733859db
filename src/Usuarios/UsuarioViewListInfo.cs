/*
 * Loads rows of dbo.ViewUsuarios into a read-only CSLA list through the data portal, with an
 * optional filter, sort order and row window. The factory overloads build a FilterCriteria.
 * DataPortal_Fetch opens the connection and unlocks the list, and ExecuteFetch builds the SELECT,
 * adds one child per row and sets TotalRowCount. Paged fetches number rows with ROW_NUMBER and can
 * take the full count from GetCountCommand, which runs COUNT(*) with the same filter. The filter
 * and sort strings are pasted into the SQL text verbatim, so each must be a valid T-SQL fragment.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using Csla;
using SIVWinMensagens;
using Csla.Data;
using System.Data;

namespace SIV.Library.Usuarios
{
	public class UsuarioViewListInfo : ReadOnlyListBase<UsuarioViewListInfo, UsuarioViewChildInfo>
	{
		#region Business Methods
		
		/// <summary>
		/// For an unpaged fetch this equals the number of loaded items. For a paged fetch that
		/// requests it, it is the COUNT(*) of the whole filtered view; otherwise it stays 0.
		/// </summary>
		private int _totalRowCount = 0;
		
		#endregion
		
		#region Factory Methods

		private UsuarioViewListInfo()
		{ /* require use of factory methods */ }
		public static UsuarioViewListInfo GetUsuarioViewListInfo()
		{		
			return GetUsuarioViewListInfo(string.Empty, string.Empty);
		}
		public static UsuarioViewListInfo GetUsuarioViewListInfo(string filter)
		{
			return GetUsuarioViewListInfo(filter, string.Empty);
		}
		public static UsuarioViewListInfo GetUsuarioViewListInfo(string filter, string sortOrder)
		{
			// RowEnd 0 makes ExecuteFetch take the unpaged branch, so every matching row is
			// loaded.
			return DataPortal.Fetch<UsuarioViewListInfo>(new FilterCriteria(filter, sortOrder, 0, 0, false));
		}
		public static UsuarioViewListInfo GetUsuarioViewListInfo(string filter, string sortOrder, int rowStart, int rowEnd)
		{
			// ROW_NUMBER starts at 1, so rowStart 0 is rejected. The window is inclusive at both
			// ends: 11 and 20 give up to ten rows.
			if (rowStart == 0)
			{
				throw new Exception(MensagemAlerta.RowStartIgualZero);
			}
			else if (rowEnd < rowStart)
			{
				throw new Exception(MensagemAlerta.RowEndMenorQueRowStart);
			}
			else if (sortOrder == string.Empty)
			{
				// A sort order is required because ROW_NUMBER() OVER needs an ORDER BY clause.
				throw new Exception(MensagemAlerta.SortOrderNaoInformadonformado);
			}
			return DataPortal.Fetch<UsuarioViewListInfo>(new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));
		}
		public SortedBindingList<UsuarioViewChildInfo> GetSortedList()
		{
			return new SortedBindingList<UsuarioViewChildInfo>(this);
		}
		public static int GetCountUsuarioViewListInfo()
		{
			return GetCountUsuarioViewListInfo(string.Empty);
		}
		public static int GetCountUsuarioViewListInfo(string filter)
		{
			// Runs the count through the data portal and returns the command's Count once it comes
			// back.
			return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
		}		
		#endregion

		#region Serialization
		[Serializable()]
		private class GetCountCommand : CommandBase
		{
			private int _count;
			public int Count { get { return _count; } }
			private string _filter = string.Empty;
			public GetCountCommand(string filter)
			{
				_filter = filter;
			}

			protected override void DataPortal_Execute()
			{
				using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
				{
					try
					{
						cn.Open();
					}
					catch (Exception ex)
					{
						// A failure to open is rethrown as DatabaseConnectionException, which
						// carries the connection and the original error.
						throw new DatabaseConnectionException(cn, ex);
					}
					using (SqlCommand cm = cn.CreateCommand())
					{
						string sql = "SELECT count(*) FROM dbo.ViewUsuarios";

						if (_filter != string.Empty)
						{
							sql += " WHERE " + _filter;
						}

						cm.CommandType = CommandType.Text;
						cm.CommandText = sql;

						// COUNT(*) yields an int, so the object from ExecuteScalar can be unboxed
						// directly.
						_count = (int) cm.ExecuteScalar();
					}
				}
			}
		}
		#endregion

		#region Serialization
		/// <summary>
		/// RowEnd 0 means no paging. RetrieveTotalRowCount only matters for paged fetches.
		/// </summary>
		[Serializable()]
		private class FilterCriteria
		{
			public string Filter = string.Empty;
			public string SortOrder = string.Empty;
			public int RowStart = 0;
			public int RowEnd = 0;
			public bool RetrieveTotalRowCount = false;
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
			// The list is read-only outside loading, so IsReadOnly must be lifted before Add.
			// Change events are held off while items are added, and both settings are restored
			// afterwards.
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
			string strWhere = string.Empty;
			
			if (criteria.Filter != string.Empty)
			{
				strWhere = " WHERE " + criteria.Filter;
			}

			string strSortOrder = string.Empty;
			
			if (criteria.SortOrder != string.Empty)
			{
				strSortOrder = " ORDER BY " + criteria.SortOrder;
			}

			string strStatement = string.Empty;
			if (criteria.RowEnd > 0)
			{
				// Example: sort "Nome", filter "Ativo = 1", rows 11 to 20 give SELECT TOP 20 *
				// FROM (SELECT ROW_NUMBER() OVER ( ORDER BY Nome) AS Row, * FROM dbo.ViewUsuarios
				// WHERE Ativo = 1) as Result WHERE Row >= 11 AND Row <= 20.
				strStatement = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.ViewUsuarios{1}) as Result WHERE Row >= {2} AND Row <= {3}", strSortOrder, strWhere, criteria.RowStart, criteria.RowEnd );
			}
			else
			{
				strStatement = string.Format("SELECT * FROM dbo.ViewUsuarios{0}{1}", strWhere, strSortOrder);
			}

			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.Text;
				cm.CommandText = strStatement;
			
				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					while (dr.Read())
					{
						// Rows whose Login matches "svcsuporte" in any letter case are skipped. A
						// page can then hold fewer rows than its window, while a COUNT(*)-based
						// TotalRowCount still includes them.
						if (dr.GetString("Login").ToUpper() != "svcsuporte".ToUpper()) // Excluindo Login
						{
							this.Add(UsuarioViewChildInfo.GetUsuarioViewChildInfo(dr));
						}
					}
				}
			}
			
			if (criteria.RowEnd > 0)
			{
				if (criteria.RetrieveTotalRowCount)
				{
					_totalRowCount = UsuarioViewListInfo.GetCountUsuarioViewListInfo(criteria.Filter);
				}
			}
			else
			{
				// Count is the list's item count after the skipped login, not the view's row
				// count.
				_totalRowCount = Count;
			}
		}
		
		public int TotalRowCount 
		{ 
			get
			{
				return _totalRowCount;
			}
		}		
		#endregion

		#region Metodos Personalizados
		/// <summary>
		/// Builds the filter Id= '&lt;guid&gt;' and runs an unpaged fetch, returning a list with
		/// zero or more items.
		/// </summary>
		public static UsuarioViewListInfo GetPorId(Guid id)
		{
			return GetUsuarioViewListInfo(string.Format("Id= '{0}'", id));
		}
		#endregion
	}
}
