/*
 * Read-only list of rows from the view dbo.SivWin_ProcedimentosEscoposIndicacoesSepro_View.
 * Caller-supplied filter and sort text are concatenated into the SQL, with optional row-window
 * paging. The Get overloads all lead to one FilterCriteria fetched through the DataPortal;
 * ExecuteFetch builds the SELECT, adds one child per row and works out TotalRowCount. GetIdCommand
 * and GetCountCommand are data portal commands that run scalar queries with the same filter text.
 * The Try* methods wrap these static calls and report failures through OW.Mensagem.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

using OW = OtimizaCoreSF;

namespace SIV.Library.SERPRO.ProcedimentosEscoposIndicacoes
{
	[Serializable()]
	public class ProcedimentoEscopoIndicacaoSerproViewListInfo : ReadOnlyListBase<ProcedimentoEscopoIndicacaoSerproViewListInfo, ProcedimentoEscopoIndicacaoSerproViewChildInfo>, Csla.Core.IReportTotalRowCount
	{
		#region Business Methods
		
		/// <summary>
		/// Set by ExecuteFetch and exposed through IReportTotalRowCount; when paging, it can exceed
		/// Count.
		/// </summary>
		private int _totalRowCount;
		
		private ProcedimentoEscopoIndicacaoSerproViewListInfo() { }
		
		public static ProcedimentoEscopoIndicacaoSerproViewListInfo Get(string filter)
		{
			return Get(filter, string.Empty); 
		}
		
		public static ProcedimentoEscopoIndicacaoSerproViewListInfo Get(string filter, string sortOrder) 
		{
			// Row bounds 0 and 0 mean no paging: ExecuteFetch runs a plain SELECT of all matching
			// rows.
			return Get(filter, sortOrder, 0, 0); 
		}
		
		public static ProcedimentoEscopoIndicacaoSerproViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
		{
			// The sort text goes through FilterParser.Parse first, and every fetch made here asks
			// for the total row count.
			return DataPortal.Fetch<ProcedimentoEscopoIndicacaoSerproViewListInfo>(new FilterCriteria(filter, 
				OtimizaCsla.FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
		}

        public static ProcedimentoEscopoIndicacaoSerproViewListInfo GetById(Guid id)
		{
            // The result is still a list, with one element when the id matches a row and none
            // otherwise.
            return Get(OtimizaCsla.FilterParser.Format("Id = '{0}'", id.ToString()));
		}
		
		public static Guid GetId(string filter)
		{
			// Returns Guid.Empty when no row matches.
			GetIdCommand cmd = DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter));
			return cmd.Id;
		}

		public static int GetCount(string filter) 
		{
			GetCountCommand cmd = DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));
			return cmd.Count;
		}
		
		public Csla.SortedBindingList<ProcedimentoEscopoIndicacaoSerproViewChildInfo> GetSortedList()
		{
			return new Csla.SortedBindingList<ProcedimentoEscopoIndicacaoSerproViewChildInfo>(this);
		}
		
		#endregion
		
		#region Data Access
		
		[Serializable()]
		private class FilterCriteria
		{
			public string Filter = string.Empty;
			public string SortOrder = string.Empty;
			public int RowStart;
			public int RowEnd;
			public bool RetrieveTotalRowCount;
			
			public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
			{
				this.Filter = filter;
				this.SortOrder = sortOrder;
				this.RowStart = rowStart;
				this.RowEnd = rowEnd;
				this.RetrieveTotalRowCount = retrieveTotalRowCount;
			}
		}
		
		/// <summary>
		/// List change events are silenced and the read-only flag is lifted while rows are added,
		/// then both are restored.
		/// </summary>
		private void DataPortal_Fetch(FilterCriteria criteria)
		{
			RaiseListChangedEvents = false;
			IsReadOnly = false;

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

			IsReadOnly = true;
			RaiseListChangedEvents = true;
		}
		
		private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
		{
			string filter = string.Empty;

			// An empty filter or sort adds no WHERE or ORDER BY clause; non-empty text is inserted
			// into the SQL as given.
			if (criteria.Filter != string.Empty)
			{
				filter = " WHERE " + criteria.Filter;
			}

			string sortOrder = string.Empty;

			if (criteria.SortOrder != string.Empty)
			{
				sortOrder = " ORDER BY " + criteria.SortOrder;
			}

			string query = string.Empty;

			// Paging applies only when RowEnd is positive. A window starting at row 1 uses TOP
			// RowEnd. Any other start numbers rows with ROW_NUMBER over the sort (ORDER BY Id if
			// none) and keeps rows RowStart to RowEnd; for example, 21 and 40 return rows 21
			// through 40.
			if (criteria.RowEnd > 0)
			{
				if (criteria.RowStart == 1)
				{
					//primeira leitura
					query = string.Format("SELECT TOP {0} * FROM dbo.SivWin_ProcedimentosEscoposIndicacoesSepro_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, filter, sortOrder);
				}
				else
				{
					//demais leituras
					query = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SivWin_ProcedimentosEscoposIndicacoesSepro_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3} ORDER BY Row", sortOrder != string.Empty ? sortOrder : " ORDER BY Id", filter, criteria.RowStart, criteria.RowEnd);
				}
			}
			else
			{
				query = string.Format("SELECT * FROM dbo.SivWin_ProcedimentosEscoposIndicacoesSepro_View WITH (NOLOCK) {0}{1}", filter, sortOrder);
			}

			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.Text;
				cm.CommandText = query;

				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					while (dr.Read())
					{
						Add(ProcedimentoEscopoIndicacaoSerproViewChildInfo.Get(dr));
					}
				}
			}

			// Outside paging, the total is just the rows read. For a window where RowStart differs
			// from RowEnd, a full page (for example 20 rows for 21–40) triggers a separate
			// GetCount query. A short page means the end was reached: 7 rows for 21–40 gives 7 +
			// 21 - 1 = 27.
			_totalRowCount = Count;

			if (criteria.RowStart > 0 && criteria.RowEnd > 0 && criteria.RowStart != criteria.RowEnd)
			{
				if (criteria.RowEnd - criteria.RowStart + 1 == Count)
				{
					if (criteria.RetrieveTotalRowCount)
					{
						_totalRowCount = GetCount(criteria.Filter);
					}
				}
				else
				{
					_totalRowCount = Count + criteria.RowStart - 1;
				}
			}
		}
		
		#endregion
		
		#region Pseudo Factory
		
		[Serializable()]
		private class GetIdCommand : CommandBase
		{
			private Guid _id = Guid.Empty;
			private string _filter;
			
			public Guid Id
			{
				get { return _id;}
			}
			
			public GetIdCommand(string filter)
			{
				_filter = filter;
			}

			/// <summary>
			/// Runs through the data portal. ExecuteScalar takes the first Id returned; with no
			/// ORDER BY, which row that is when several match is up to the server.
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
						string query = "SELECT Id FROM dbo.SivWin_ProcedimentosEscoposIndicacoesSepro_View WITH (NOLOCK)";
						
						if (_filter != string.Empty)
						{
							query += " WHERE " + _filter;
						}

						cm.CommandType = CommandType.Text;
						cm.CommandText = query;

						object id = cm.ExecuteScalar();

						if (id != null)
						{
							_id = (Guid)id;
						}
					}
				}
			}
		}
		
		[Serializable()]
		private class GetCountCommand : CommandBase
		{
			private int _count;
			private string _filter = string.Empty;
			
			public int Count
			{
				get { return _count;}
			}
			
			public GetCountCommand(string filter)
			{
				_filter = filter;
			}

			/// <summary>
			/// count(*) yields an int, so the cast matches; _count stays 0 if nothing comes back.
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
						string query = "SELECT count(*) FROM dbo.SivWin_ProcedimentosEscoposIndicacoesSepro_View WITH (NOLOCK)";
						
						if (_filter != string.Empty)
						{
							query += " WHERE " + _filter;
						}

						cm.CommandType = CommandType.Text;
						cm.CommandText = query;

						object count = cm.ExecuteScalar();

						if (count != null)
						{
							_count = (int)count;
						}
					}
				}
			}
		}
		
		#endregion
		
		#region Child Data Access

        /// <summary>
        /// Linear search over the loaded rows. It throws ArgumentException instead of returning
        /// null when the id is absent.
        /// </summary>
        public ProcedimentoEscopoIndicacaoSerproViewChildInfo FindBy(Guid id)
        {
            foreach (ProcedimentoEscopoIndicacaoSerproViewChildInfo item in this)
            {
                if (item.Id.Equals(id)) { return item; }
            }
            throw new ArgumentException("Elemento não encontrado na lista");

        }
		
		#endregion
		
		#region IReportTotalRowCount Members

		public int TotalRowCount
		{
			get { return _totalRowCount; }
		}

		#endregion

		#region TryMethods

        /// <summary>
        /// On failure businessObject stays null and the message is filled by the handler; on
        /// success the message is empty.
        /// </summary>
        public static OW.Mensagem TryGet(string filter, out ProcedimentoEscopoIndicacaoSerproViewListInfo businessObject)
		{
			OW.Mensagem mensagem = new OW.Mensagem();
			businessObject = null;

			try
			{
				businessObject = ProcedimentoEscopoIndicacaoSerproViewListInfo.Get(filter);
			}
			catch(System.Exception ex)
			{
				int result = OW.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
			}

			return mensagem;
		}

        public static OW.Mensagem TryGetByIndicacaoProcedimento(Guid indicacaoId, Guid procedimentoId, out ProcedimentoEscopoIndicacaoSerproViewListInfo businessObject)
		{
			OW.Mensagem mensagem = new OW.Mensagem();
			businessObject = null;

			try
			{
                // This filter is built with string.Format directly, not with FilterParser.Format,
                // and the Guids appear in their default text form.
                businessObject = ProcedimentoEscopoIndicacaoSerproViewListInfo.Get(string.Format("IndicacaoId = '{0}' AND ProcedimentoEscopoSerproId = '{1}'", indicacaoId, procedimentoId));
			}
			catch (System.Exception ex)
			{
				int result = OW.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
			}

			return mensagem;
		}
		
		public static OW.Mensagem TryGet(string filter, string sortOrder, out ProcedimentoEscopoIndicacaoSerproViewListInfo businessObject)
		{
			OW.Mensagem mensagem = new OW.Mensagem();
			businessObject = null;

			try
			{
				businessObject = ProcedimentoEscopoIndicacaoSerproViewListInfo.Get(filter, sortOrder);
			}
			catch (System.Exception ex)
			{
				int result = OW.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
			}

			return mensagem;
		}

		public static OW.Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out ProcedimentoEscopoIndicacaoSerproViewListInfo businessObject)
		{
			OW.Mensagem mensagem = new OW.Mensagem();
			businessObject = null;

			try
			{
                businessObject = ProcedimentoEscopoIndicacaoSerproViewListInfo.Get(filter, sortOrder, rowStart, rowEnd);
			}
			catch (System.Exception ex)
			{
				int result = OW.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
			}

			return mensagem;
		}

        public static OW.Mensagem TryGetById(Guid id, out ProcedimentoEscopoIndicacaoSerproViewListInfo businessObject)
		{
			OW.Mensagem mensagem = new OW.Mensagem();
			businessObject = null;

			try
			{
				businessObject = ProcedimentoEscopoIndicacaoSerproViewListInfo.GetById(id);
			}
			catch (System.Exception ex)
			{
				int result = OW.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
			}

			return mensagem;
		}

		/// <summary>
		/// count stays 0 when the query fails, so callers must check the message, not the value.
		/// </summary>
		public static OW.Mensagem TryGetCount(string filter, out int count)
		{
			OW.Mensagem mensagem = new OW.Mensagem();
			count = 0;

			try
			{
				count = ProcedimentoEscopoIndicacaoSerproViewListInfo.GetCount(filter);
			}
			catch (System.Exception ex)
			{
				int result = OW.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
			}

			return mensagem;
		}

		#endregion
	}
}
