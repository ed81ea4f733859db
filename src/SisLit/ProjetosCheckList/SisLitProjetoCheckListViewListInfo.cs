/*
 * Loads a read-only list of checklist rows from the SISLIT_ProjetosCheckList_View view by building
 * SQL text from a caller-supplied WHERE fragment and ORDER BY fragment, with optional row paging.
 * Each Get overload funnels into the four-argument Get, which sends a FilterCriteria through the
 * DataPortal to DataPortal_Fetch. That method opens a connection, and ExecuteFetch runs the query,
 * adds one child info per row and fills the total row count. Two nested commands return the first
 * matching Id or the row count for a filter, each on its own connection. The Try methods wrap the
 * factories and report failures as a Mensagem instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Core;

namespace SIV.Library.SisLit.ProjetosCheckList
{
	[Serializable()]
	public class SisLitProjetoCheckListViewListInfo : ReadOnlyListBase<SisLitProjetoCheckListViewListInfo, SisLitProjetoCheckListViewChildInfo>, IReportTotalRowCount
	{
		#region Business Methods

		/// <summary>
		/// Set at the end of ExecuteFetch and exposed through TotalRowCount. With paging it counts
		/// all rows matching the filter, not just the returned page.
		/// </summary>
		private int _totalRowCount;

		#endregion

		#region Factory Methods

		public static SisLitProjetoCheckListViewListInfo Get(string filter)
		{
			return Get(filter, string.Empty);
		}

		public static SisLitProjetoCheckListViewListInfo Get(string filter, string sortOrder)
		{
			// Zero for both row bounds means no paging, so ExecuteFetch returns every matching
			// row.
			return Get(filter, sortOrder, 0, 0);
		}

		public static SisLitProjetoCheckListViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
		{
			// The last argument is always true here, so every paged fetch also runs a separate
			// count query.
			return DataPortal.Fetch<SisLitProjetoCheckListViewListInfo>(new FilterCriteria(filter, OtimizaCsla.FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
		}

		public static SisLitProjetoCheckListViewListInfo GetById(System.Guid id)
		{
			// Returns a whole list filtered by Id. An Id that matches nothing gives an empty list,
			// not an exception.
			return Get(OtimizaCsla.FilterParser.Format("Id = '{0}'", new object[ ]{id.ToString()}));
		}

		public static System.Guid GetId(string filter)
		{
			// Runs GetIdCommand through the DataPortal. When no row matches, Guid.Empty comes
			// back.
			return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
		}

		public static int GetCount(string filter)
		{
			return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
		}

		public Csla.SortedBindingList<SisLitProjetoCheckListViewChildInfo> GetSortedList()
		{
			// The sorted view wraps this list instead of filling a new one, so sorting it leaves
			// this list's own order unchanged.
			return new Csla.SortedBindingList<SisLitProjetoCheckListViewChildInfo>(this);
		}

		private SisLitProjetoCheckListViewListInfo()
		{
			/* force use of factory methods */
		}

		#endregion

		#region Data Access

		[Serializable()]
		private class FilterCriteria
		{

			public int RowStart;
			public int RowEnd;
			public bool RetrieveTotalRowCount;

			public string Filter = string.Empty;

			public string SortOrder = string.Empty;

			public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
			{
				Filter = filter;
				SortOrder = sortOrder;
				RowStart = rowStart;
				RowEnd = rowEnd;
				RetrieveTotalRowCount = retrieveTotalRowCount;
			}
		}

		private void DataPortal_Fetch(FilterCriteria criteria)
		{
			// Events are muted and the read-only flag is lifted so that Add can fill the list
			// without raising a change event per row. Both are restored after loading.
			this.RaiseListChangedEvents = false;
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
			this.RaiseListChangedEvents = true;
		}

		private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
		{
			string filter = string.Empty;

			// The fragments are appended as given. An empty filter or sort order adds no WHERE or
			// ORDER BY clause at all.
			if (criteria.Filter != string.Empty)
				filter = " WHERE " + criteria.Filter;

			string sortOrder = string.Empty;

			if (criteria.SortOrder != string.Empty)
				sortOrder = " ORDER BY " + criteria.SortOrder;

			string cmdText = string.Empty;

			// Paging applies only when RowEnd is positive. With rowStart 1 and rowEnd 10 a plain
			// TOP 10 is used. With rowStart 11 and rowEnd 20 the rows are numbered and rows 11
			// through 20 are kept. A RowStart of 0 takes the numbered branch and yields rows 1
			// through RowEnd.
			if (criteria.RowEnd > 0)
			{
				if (criteria.RowStart == 1)
					cmdText = string.Format("SELECT TOP {0} * FROM dbo.SISLIT_ProjetosCheckList_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, filter, sortOrder);
				else
					cmdText = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SISLIT_ProjetosCheckList_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)", filter, criteria.RowStart, criteria.RowEnd);
			}
			else
				cmdText = string.Format("SELECT * FROM dbo.SISLIT_ProjetosCheckList_View WITH (NOLOCK) {0}{1}", filter, sortOrder);

			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.Text;
				cm.CommandText = cmdText;

				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					while (dr.Read())
					{
						this.Add(SisLitProjetoCheckListViewChildInfo.Get(dr));
					}
				}
			}

			// A paged list needs a separate count over the same filter. An unpaged list already
			// holds every matching row, so its own Count is the total.
			if (criteria.RowEnd > 0)
			{
				if (criteria.RetrieveTotalRowCount)
				{
					_totalRowCount = GetCount(criteria.Filter);
				}
			}
			else
				_totalRowCount = this.Count; // Quando nao foi usado paginacao o total de registros nao precisa ser recuperado.

		}

		#region FindBy Methods

		public SisLitProjetoCheckListViewChildInfo FindBy(System.Guid id)
		{
			// Linear scan that returns the first item whose Id matches.
			foreach (SisLitProjetoCheckListViewChildInfo sislitprojetochecklistviewchildinfo in this)
			{
				if (sislitprojetochecklistviewchildinfo.Id.Equals(id))
				{
					return sislitprojetochecklistviewchildinfo;
				}
			}

			// A missing item throws instead of returning null, so callers that are unsure should
			// check first.
			throw new System.ArgumentException("Elemento não encontrado na lista");
		}
		public SisLitProjetoCheckListViewChildInfo FindBy(string codigo)
		{
			foreach (SisLitProjetoCheckListViewChildInfo sislitprojetochecklistviewchildinfo in this)
			{
				// Both sides are upper-cased, so the match ignores case: "abc" finds an item coded
				// "ABC".
				if (sislitprojetochecklistviewchildinfo.Codigo.ToUpper().Equals(codigo.ToUpper()))
				{
					return sislitprojetochecklistviewchildinfo;
				}
			}

			throw new System.ArgumentException("Elemento não encontrado na lista");
		}

		#endregion

		#region Other Methods

		/// <summary>
		/// Uses the same case-insensitive comparison as FindBy(string), but returns false instead
		/// of throwing.
		/// </summary>
		public bool Contains(string codigo)
		{
			foreach (SisLitProjetoCheckListViewChildInfo sislitprojetochecklistviewchildinfo in this)
			{
				if (sislitprojetochecklistviewchildinfo.Codigo.ToUpper().Equals(codigo.ToUpper()))
				{
					return true;
				}
			}

			return false;
		}

		#endregion

		#region Implementacao IReportTotalRowCount

		/// <summary>
		/// Gets the total row count.
		/// </summary>
		/// <value>
		/// The total rows.
		/// </value>
		/// <returns>
		/// Count.
		/// </returns>
		public int TotalRowCount
		{
			get
			{
				return _totalRowCount;
			}
		}

		#endregion

		#region Funções auxiliares
		/// <summary>
		/// Like each Try method below, it returns a Mensagem. On an exception the handler fills
		/// that message, and the out value stays null.
		/// </summary>
		public static OtimizaCoreSF.Mensagem TryGet(string filter, out SIV.Library.SisLit.ProjetosCheckList.SisLitProjetoCheckListViewListInfo businessObject)
		{
			OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
			businessObject = null;

			try
			{
				businessObject = SisLitProjetoCheckListViewListInfo.Get(filter);
			}
			catch (Exception erro)
			{
				OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(erro, ref mensagem);
			}

			return mensagem;
		}

		public static OtimizaCoreSF.Mensagem TryGetByCodigo(string codigo, out SIV.Library.SisLit.ProjetosCheckList.SisLitProjetoCheckListViewListInfo businessObject)
		{
			OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
			businessObject = null;

			try
			{
				// The code is wrapped in quotes inside the filter text, so its own single quotes
				// are doubled first.
				businessObject = SisLitProjetoCheckListViewListInfo.Get(string.Format(" Codigo = '{0}' ", EscaparAspas(codigo)));
			}
			catch (Exception erro)
			{
				OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(erro, ref mensagem);
			}

			return mensagem;
		}

		public static OtimizaCoreSF.Mensagem TryGetByCodigoProjeto(string codigo, string projetoIdentificacaoRapida, out SIV.Library.SisLit.ProjetosCheckList.SisLitProjetoCheckListViewListInfo businessObject)
		{
			OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
			businessObject = null;

			try
			{
				// Sorting by Ativo DESC puts rows where Ativo is true ahead of rows where it is
				// false.
				businessObject = SisLitProjetoCheckListViewListInfo.Get(string.Format(" Codigo = '{0}' AND SisLit_ProjetoIdentificacaoRapida = '{1}' ", EscaparAspas(codigo), EscaparAspas(projetoIdentificacaoRapida)), "Ativo DESC");
			}
			catch (Exception erro)
			{
				OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(erro, ref mensagem);
			}

			return mensagem;
		}

		public static OtimizaCoreSF.Mensagem TryGetByProjeto(string projetoIdentificacao, out SIV.Library.SisLit.ProjetosCheckList.SisLitProjetoCheckListViewListInfo businessObject)
		{
			OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
			businessObject = null;

			try
			{
				businessObject = SisLitProjetoCheckListViewListInfo.Get(string.Format(" SISLIT_ProjetoIdentificacaoRapida = '{0}' ", EscaparAspas(projetoIdentificacao)));
			}
			catch (Exception erro)
			{
				OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(erro, ref mensagem);
			}

			return mensagem;
		}

		public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, out SIV.Library.SisLit.ProjetosCheckList.SisLitProjetoCheckListViewListInfo businessObject)
		{
			OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
			businessObject = null;

			try
			{
				businessObject = SisLitProjetoCheckListViewListInfo.Get(filter, sortOrder);
			}
			catch (Exception erro)
			{
				OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(erro, ref mensagem);
			}

			return mensagem;
		}

		public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out SIV.Library.SisLit.ProjetosCheckList.SisLitProjetoCheckListViewListInfo businessObject)
		{
			OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
			businessObject = null;

			try
			{
				businessObject = SisLitProjetoCheckListViewListInfo.Get(filter, sortOrder, rowStart, rowEnd);
			}
			catch (Exception erro)
			{
				OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(erro, ref mensagem);
			}

			return mensagem;
		}

		public static OtimizaCoreSF.Mensagem TryGetById(System.Guid id, out SisLitProjetoCheckListViewListInfo businessObject)
		{
			OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
			businessObject = null;

			try
			{
				businessObject = SisLitProjetoCheckListViewListInfo.GetById(id);
			}
			catch (Exception erro)
			{
				OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(erro, ref mensagem);
			}

			return mensagem;
		}

		/// <summary>
		/// On failure, count stays 0 and the returned message carries the error.
		/// </summary>
		public static OtimizaCoreSF.Mensagem TryGetCount(string filter, out int count)
		{
			OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
			count = 0;

			try
			{
				count = SisLitProjetoCheckListViewListInfo.GetCount(filter);
			}
			catch (Exception erro)
			{
				OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(erro, ref mensagem);
			}

			return mensagem;
		}

		/// <summary>
		/// Collects the codes in list order, keeping duplicates.
		/// </summary>
		public List<string> ObterListaCodigo()
		{
			List<string> lista = new List<string>();

			foreach (SisLitProjetoCheckListViewChildInfo item in this)
			{
				lista.Add(item.Codigo);
			}

			return lista;
		}

		/// <summary>
		/// Doubles each single quote so the value can sit inside a quoted SQL literal: d'agua
		/// becomes d''agua. Null passes through as null.
		/// </summary>
		private static string EscaparAspas(string valor)
		{
			if (valor == null)
				return null;

			return valor.Replace("'", "''");
		}
		#endregion

		/// <summary>
		/// GetIdCommand.
		/// </summary>
		[Serializable()]
		private class GetIdCommand : CommandBase
		{
			private System.Guid _id = System.Guid.Empty;
			public System.Guid Id
			{
				get { return _id; }

			}
			private string _filter;

			public GetIdCommand(string filter)
			{
				_filter = filter;
			}

			/// <summary>
			/// Uses its own connection. The filter is appended as given, exactly as in
			/// ExecuteFetch.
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
						string cmdText = "SELECT Id FROM dbo.SISLIT_ProjetosCheckList_View WITH (NOLOCK)";

						if (_filter != string.Empty)
							cmdText += " WHERE " + _filter;

						cm.CommandType = CommandType.Text;
						cm.CommandText = cmdText;

						// ExecuteScalar yields the first column of the first row, or null when no
						// row matches, so _id then stays Guid.Empty.
						object id = cm.ExecuteScalar();

						if (id != null)
							_id = (System.Guid)id;
					}
				}
			}
		}

		/// <summary>
		/// GetCountCommand.
		/// </summary>
		[Serializable()]
		private class GetCountCommand : CommandBase
		{
			private int _count;

			public int Count
			{
				get { return _count; }
			}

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
						throw new DatabaseConnectionException(cn, ex);
					}

					using (SqlCommand cm = cn.CreateCommand())
					{
						string cmdText = "SELECT count(*) FROM dbo.SISLIT_ProjetosCheckList_View WITH (NOLOCK)";

						if (_filter != string.Empty)
							cmdText += " WHERE " + _filter;

						cm.CommandType = CommandType.Text;
						cm.CommandText = cmdText;

						// count(*) always returns one row, so the scalar holds the number of
						// matching rows, which is 0 when nothing matches.
						object count = cm.ExecuteScalar();

						if (count != null)
							_count = (int)count;
					}
				}
			}
		}
		#endregion
	}
}
