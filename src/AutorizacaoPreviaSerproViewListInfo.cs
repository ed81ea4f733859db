/*
 * Loads rows of the SivWin_AutorizacoesPreviasSerpro_View into a read-only list of
 * AutorizacaoPreviaSerproViewChildInfo, optionally filtered, sorted and paged. The static Get
 * overloads build a FilterCriteria and pass it to DataPortal.Fetch, which calls DataPortal_Fetch.
 * That method opens the connection, and ExecuteFetch writes the SELECT text, adds one child per
 * row and works out TotalRowCount. Row counts and single-Id lookups run as separate CommandBase
 * objects through DataPortal.Execute. The TryGet methods wrap the getters so that failures come
 * back as a Mensagem instead of an exception.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;
using OtimizaCoreSF;

namespace SIV.Library
{
	/// <summary>
	/// AutorizacaoPreviaSerproViewListInfo (read only list).
	/// </summary>
	[Serializable()]
	public class AutorizacaoPreviaSerproViewListInfo : ReadOnlyListBase<AutorizacaoPreviaSerproViewListInfo, AutorizacaoPreviaSerproViewChildInfo>, Csla.Core.IReportTotalRowCount
	{
		#region Business Methods

		/// <summary>
		/// Returns a SortedBindingList view over this list for binding; sorting the view does not
		/// reorder the list itself.
		/// </summary>
		public SortedBindingList<AutorizacaoPreviaSerproViewChildInfo> GetSortedList()
		{
			return new SortedBindingList<AutorizacaoPreviaSerproViewChildInfo>(this);
		}

		#endregion

		#region Factory Methods

		private AutorizacaoPreviaSerproViewListInfo()
		{/* require use of factory methods */}

		/// <summary>
		/// An empty sort order and a row range of 0 to 0 mean the query is neither sorted nor
		/// paged.
		/// </summary>
		public static AutorizacaoPreviaSerproViewListInfo Get(string filter)
		{
			return Get(filter, string.Empty);
		}

		public static AutorizacaoPreviaSerproViewListInfo Get(string filter, string sortOrder)
		{
			return Get(filter, sortOrder, 0, 0);
		}

		public static AutorizacaoPreviaSerproViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
		{
			// Always requests the total row count, so a completely filled page makes ExecuteFetch
			// run a second count query.
			return DataPortal.Fetch<AutorizacaoPreviaSerproViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
		}

		/// <summary>
		/// Still returns a list rather than one item; the list is empty when no row has this Id.
		/// </summary>
		public static AutorizacaoPreviaSerproViewListInfo GetById(Guid id)
		{
			return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
		}

		public static AutorizacaoPreviaSerproViewListInfo GetByNumeroAutorizacao(string numeroAutorizacao, int servicoId)
		{
			return Get(FilterParser.Format("NumeroAutorizacao = '{0}' AND ServicoId = {1}", numeroAutorizacao, servicoId));
		}
		/// <summary>
		/// When somenteAutorizacoesSelecionadas is true, only rows with AutorizacaoSelecionada = 1
		/// for the service are kept.
		/// </summary>
		public static AutorizacaoPreviaSerproViewListInfo GetByServicoId(int servicoId, bool somenteAutorizacoesSelecionadas)
		{
			string filter = string.Empty;

			if (somenteAutorizacoesSelecionadas)
			{
				filter = FilterParser.Format("ServicoId = {0} AND AutorizacaoSelecionada = 1", servicoId);
			}
			else
			{
				filter = FilterParser.Format("ServicoId = {0}", servicoId);
			}
			return Get(filter);
		}

		/// <summary>
		/// Reads Id from the command that DataPortal.Execute returns, because the portal may hand
		/// back a different instance from the one passed in.
		/// </summary>
		public static Guid GetId(string filter)
		{
			GetIdCommand cmd = new GetIdCommand(filter);
			cmd = DataPortal.Execute<GetIdCommand>(cmd);
			return cmd.Id;
		}

		public static int GetCount(string filter)
		{
			GetCountCommand cmd = new GetCountCommand(filter);
			cmd = DataPortal.Execute<GetCountCommand>(cmd);
			return cmd.Count;
		}

		#endregion
		
		#region Data Access

		
		/// <summary>
		/// Marked serializable because DataPortal may serialize criteria across its boundary.
		/// RowStart and RowEnd are 1-based and inclusive, and a RowEnd of 0 turns paging off.
		/// </summary>
		[Serializable()]
		private class FilterCriteria
		{
		public string Filter = string.Empty;
		public string SortOrder = string.Empty;		public int RowStart;		public int RowEnd;		public bool RetrieveTotalRowCount;
			public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
			{
				this.Filter = filter;
				this.SortOrder = sortOrder;				this.RowStart = rowStart;				this.RowEnd = rowEnd;				this.RetrieveTotalRowCount = retrieveTotalRowCount;
			}
		}

		[Serializable()]
		private class GetCountCommand : CommandBase
		{
			#region Business Methods

			private int _count;
			public int Count
			{
				get { return _count; }
			}

			#endregion

			#region Factory Methods

			private string _filter = string.Empty;

			public GetCountCommand(string filter)
			{
				_filter = filter;
			}

			/// <summary>
			/// An empty filter counts every row of the view. count(*) always returns one integer
			/// row, so the cast to int matches what ExecuteScalar returns.
			/// </summary>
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
						throw new DatabaseConnectionException(cn, ex);
					}

					using (SqlCommand cm = cn.CreateCommand())
					{
						string cnText = "SELECT count(*) FROM dbo.SivWin_AutorizacoesPreviasSerpro_View WITH (NOLOCK)";
						if (_filter != String.Empty)
							cnText += " WHERE " + _filter;

						cm.CommandType = System.Data.CommandType.Text;
						cm.CommandText = cnText;

						object count = cm.ExecuteScalar();
						if (count != null)
							_count = (int)count;
					}
				}
			}

			#endregion
		}

		[Serializable()]
		private class GetIdCommand : CommandBase
		{
			#region Business Methods

			private Guid _id = Guid.Empty;
			public Guid Id
			{
				get { return _id; }
			}

			#endregion

			#region Factory Methods

			private string _filter;

			public GetIdCommand(string filter)
			{
				_filter = filter;
			}

			/// <summary>
			/// ExecuteScalar yields the first column of the first row. With several matches only
			/// that first Id is kept, and with none Id stays Guid.Empty.
			/// </summary>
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
						throw new DatabaseConnectionException(cn, ex);
					}

					using (SqlCommand cm = cn.CreateCommand())
					{
						string cnText = "SELECT Id FROM dbo.SivWin_AutorizacoesPreviasSerpro_View WITH (NOLOCK)";
						if (_filter != String.Empty)
							cnText += " WHERE " + _filter;

						cm.CommandType = System.Data.CommandType.Text;
						cm.CommandText = cnText;
						
						object id = cm.ExecuteScalar();
						if (id != null)
							_id = (Guid)id;
					}
				}
			}

			#endregion
		}

		#endregion
		#region Total Row Count

		/// <summary>
		/// Filled by ExecuteFetch and exposed through IReportTotalRowCount so paged binding can
		/// show the size of the whole result and not just the page.
		/// </summary>
		private int _totalRowCount;

		/// <summary>
		/// Turns off change notifications so adding many rows raises no event per item, then
		/// restores both flags after loading.
		/// </summary>
		private void DataPortal_Fetch(FilterCriteria criteria)
		{
			this.RaiseListChangedEvents = false;
			// ReadOnlyListBase rejects Add while IsReadOnly is true, so the flag must be off while
			// ExecuteFetch fills the list.
			this.IsReadOnly = false;
			using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
			{
				try
				{
					cn.Open();
				}
				catch (Exception ex)
				{
					throw new DatabaseConnectionException(cn, ex);
				}
				ExecuteFetch(cn, criteria);
			}
			this.IsReadOnly = true;
			this.RaiseListChangedEvents = true;
		}

		private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
		{
			string filter = string.Empty;
			if (criteria.Filter != string.Empty)
				filter = " WHERE " + criteria.Filter;

			string sortOrder = string.Empty;
			if (criteria.SortOrder != string.Empty)
				sortOrder = " ORDER BY " + criteria.SortOrder;

			string cnText = string.Empty;
			// Paging applies only when RowEnd is positive. Page one uses TOP RowEnd with the
			// requested sort. Any other start numbers rows with ROW_NUMBER, falling back to ORDER
			// BY (SELECT NULL) because OVER needs an ORDER BY, and keeps rows RowStart to RowEnd;
			// for example, 21 to 40 returns rows numbered 21 through 40.
			if (criteria.RowEnd > 0)
			{
				if (criteria.RowStart == 1)
					cnText = string.Format("SELECT TOP {0} * FROM dbo.SivWin_AutorizacoesPreviasSerpro_View WITH (NOLOCK) {1}{2}", criteria.RowEnd.ToString(), filter, sortOrder);
				else
					cnText = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SivWin_AutorizacoesPreviasSerpro_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)", filter, criteria.RowStart.ToString(), criteria.RowEnd.ToString());
			}
			else
			{
				// Without paging, every matching row is read in the requested order.
				cnText = string.Format("SELECT * FROM dbo.SivWin_AutorizacoesPreviasSerpro_View WITH (NOLOCK) {0}{1}", filter, sortOrder);
			}

			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = System.Data.CommandType.Text;
				cm.CommandText = cnText;

				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					while (dr.Read())
					{
						this.Add(AutorizacaoPreviaSerproViewChildInfo.Get(dr));
					}
				}
			}

			// By default the total is simply the number of rows read, which is correct for unpaged
			// queries and for single-row ranges.
			_totalRowCount = this.Count;

			// For a real page the total is inferred. If the page came back full (21 to 40 returned
			// 20 rows), more rows may exist, so the filter is counted separately. If it came back
			// short (21 to 40 returned 7 rows), this is the last page and the total is 7 + 21 - 1
			// = 27.
			if (criteria.RowStart > 0 && criteria.RowEnd > 0 && criteria.RowStart != criteria.RowEnd)
			{
				if (criteria.RowEnd - criteria.RowStart + 1 == this.Count)
				{
					if (criteria.RetrieveTotalRowCount)
					{
						// GetCount uses only the filter, since sort order does not change the
						// count.
						_totalRowCount = GetCount(criteria.Filter);
						return;
					}
				}
				else
				{
					_totalRowCount = this.Count + criteria.RowStart - 1;
				}
			}
		}

		/// <summary>
		/// The total of all matching rows when paging found it, not just the rows held in this
		/// list.
		/// </summary>
		public int TotalRowCount
		{
			get { return _totalRowCount; }
		}

		#endregion

		#region GetChild

		/// <summary>
		/// Scans the loaded rows in order and throws ArgumentException instead of returning null
		/// when no item has the Id.
		/// </summary>
		public AutorizacaoPreviaSerproViewChildInfo FindBy(Guid id)
		{
			foreach (AutorizacaoPreviaSerproViewChildInfo item in this)
			{
				if (item.Id.Equals(id))
					return item;
			}

			throw new ArgumentException("Elemento não encontrado na lista");
		}

		#endregion
		#region [ Methods ]

		/// <summary>
		/// Each TryGet runs the matching getter and passes any exception to CatchGetBlock, which
		/// fills the returned Mensagem by reference. On failure businessObject stays null, so
		/// callers check the message before using the list.
		/// </summary>
		public static OtimizaCoreSF.Mensagem TryGet(string filter, out AutorizacaoPreviaSerproViewListInfo businessObject)
		{
			OtimizaCoreSF.Mensagem mensagemErro = new OtimizaCoreSF.Mensagem();
			businessObject = null;
			try
			{
				businessObject = AutorizacaoPreviaSerproViewListInfo.Get(filter);
			}
			catch (Exception ex)
			{
				OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagemErro);
			}

			return mensagemErro;
		}

		public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, out AutorizacaoPreviaSerproViewListInfo businessObject)
		{
			OtimizaCoreSF.Mensagem mensagemErro = new OtimizaCoreSF.Mensagem();
			businessObject = null;
			try
			{
				businessObject = AutorizacaoPreviaSerproViewListInfo.Get(filter, sortOrder);
			}
			catch (Exception ex)
			{
				OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagemErro);
			}

			return mensagemErro;
		}

		public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out AutorizacaoPreviaSerproViewListInfo businessObject)
		{
			OtimizaCoreSF.Mensagem mensagemErro = new OtimizaCoreSF.Mensagem();
			businessObject = null;
			try
			{
				businessObject = AutorizacaoPreviaSerproViewListInfo.Get(filter, sortOrder, rowStart, rowEnd);
			}
			catch (Exception ex)
			{
				OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagemErro);
			}

			return mensagemErro;
		}

		public static OtimizaCoreSF.Mensagem TryGetById(Guid id, out AutorizacaoPreviaSerproViewListInfo businessObject)
		{
			OtimizaCoreSF.Mensagem mensagemErro = new OtimizaCoreSF.Mensagem();
			businessObject = null;
			try
			{
				businessObject = AutorizacaoPreviaSerproViewListInfo.GetById(id);
			}
			catch (Exception ex)
			{
				OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagemErro);
			}

			return mensagemErro;
		}

		public static OtimizaCoreSF.Mensagem TryGetByNumeroAutorizacao(string numeroAutorizacao, int servicoId, out AutorizacaoPreviaSerproViewListInfo businessObject)
		{
			OtimizaCoreSF.Mensagem mensagemErro = new OtimizaCoreSF.Mensagem();
			businessObject = null;
			try
			{
				businessObject = AutorizacaoPreviaSerproViewListInfo.GetByNumeroAutorizacao(numeroAutorizacao, servicoId);
			}
			catch (Exception ex)
			{
				OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagemErro);
			}

			return mensagemErro;
		}

		public static OtimizaCoreSF.Mensagem TryGetByServicoId(int servicoId, bool somenteAutorizacoesSelecionadas, out AutorizacaoPreviaSerproViewListInfo businessObject)
		{
			OtimizaCoreSF.Mensagem mensagemErro = new OtimizaCoreSF.Mensagem();
			businessObject = null;
			try
			{
				businessObject = AutorizacaoPreviaSerproViewListInfo.GetByServicoId(servicoId, somenteAutorizacoesSelecionadas);
			}
			catch (Exception ex)
			{
				OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagemErro);
			}

			return mensagemErro;
		}

		/// <summary>
		/// On failure count stays 0, which cannot be told apart from an empty result without
		/// checking the returned Mensagem.
		/// </summary>
		public static OtimizaCoreSF.Mensagem TryGetCount(string filter, out int count)
		{
			OtimizaCoreSF.Mensagem mensagemErro = new OtimizaCoreSF.Mensagem();
			count = 0;
			try
			{
				count = AutorizacaoPreviaSerproViewListInfo.GetCount(filter);
			}
			catch (Exception ex)
			{
				OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagemErro);
			}

			return mensagemErro;
		}

		#endregion
	}
}
