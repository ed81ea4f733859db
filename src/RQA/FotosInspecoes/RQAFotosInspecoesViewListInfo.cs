using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCoreSF;
using OtimizaCsla;
using Otimiza.Utils;
using SIV.Library.Fotos;
using SIV.Library.RQA.ProjetosImagens;

namespace SIV.Library.RQA.FotosInspecoes
{
	/// <summary>
	/// RQAFotosInspecoesView_ChildList object.
	/// </summary>
	/// <remarks>
	/// This class contains properties and methods to manage
	/// the data portal.
	/// </remarks>
	[Serializable]
	public class RQAFotosInspecoesViewListInfo : ReadOnlyListBase<RQAFotosInspecoesViewListInfo, RQAFotosInspecoesViewChildInfo>, Csla.Core.IReportTotalRowCount
	{
		#region Variable declaration

		private int _totalRowCount;

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		private RQAFotosInspecoesViewListInfo()
		{ /* Require use of factory method */ }

		#endregion

		#region Factory Methods

		/// <summary>
		/// Factory method. Loads a <see cref="RQAFotosInspecoesViewListInfo"/> list object.
		/// </summary>
		/// <param name="filter">String parameters containing a filter's expression,
		/// <para>Syntax: filter.propertyName1.propertyName1=value1;propertyName2.propertyName2.negateOperator=value2&amp;</para>
		/// <para>Example: filter.EmpresaId.greaterOrEquals=1;EmpresaId.lessOrEquals=10&amp;</para>
		/// </param>
		/// <returns>A reference to the fetched <see cref="RQAFotosInspecoesViewListInfo"/> list.</returns>
		public static RQAFotosInspecoesViewListInfo Get(string filter)
		{
			return Get(filter, string.Empty);
		}
		/// <summary>
		/// Factory method. Loads a <see cref="RQAFotosInspecoesViewListInfo"/> list object.
		/// </summary>
		/// <param name="filter">String parameters containing a filter's expression,
		/// <para>Syntax: filter.propertyName1.propertyName1=value1;propertyName2.propertyName2.negateOperator=value2&amp;</para>
		/// <para>Example: filter.EmpresaId.greaterOrEquals=1;EmpresaId.lessOrEquals=10&amp;</para>
		/// </param>
		/// <param name="sortOrder">String parameters containing a sort's expression,
		/// <para>Syntax: orderBy.propertyName1=asc;propertyName2=desc&amp;</para>
		/// <para>Example: orderBy=EmpresaId=desc;DataCadastro=asc&amp;</para>
		/// </param>
		/// <returns>A reference to the fetched <see cref="RQAFotosInspecoesViewListInfo"/> list.</returns>
		public static RQAFotosInspecoesViewListInfo Get(string filter, string sortOrder)
		{
			return Get(filter, sortOrder, 0, 0);
		}
		/// <summary>
		/// Factory method. Loads a <see cref="RQAFotosInspecoesViewListInfo"/> list object.
		/// </summary>
		/// <param name="filter">String parameters containing a filter's expression,
		/// <para>Syntax: filter.propertyName1.propertyName1=value1;propertyName2.propertyName2.negateOperator=value2&amp;</para>
		/// <para>Example: filter.EmpresaId.greaterOrEquals=1;EmpresaId.lessOrEquals=10&amp;</para>
		/// </param>
		/// <param name="sortOrder">String parameters containing a sort's expression,
		/// <para>Syntax: orderBy.propertyName1=asc;propertyName2=desc&amp;</para>
		/// <para>Example: orderBy=EmpresaId=desc;DataCadastro=asc&amp;</para>
		/// </param>
		/// <param name="rowStart">Starting row of the query.
		/// </param>
		/// <param name="rowEnd">Ending row of the query.
		/// </param>
		/// <returns>A reference to the fetched <see cref="RQAFotosInspecoesViewListInfo"/> list.</returns>
		public static RQAFotosInspecoesViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
		{
			return DataPortal.Fetch<RQAFotosInspecoesViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
		}

		/// <summary>
		/// Factory method. Loads a <see cref="RQAFotosInspecoesViewListInfo"/> list object, based on given parameters.
		/// </summary>
		/// <param name="id">The Id parameter of the RQAFotosInspecoesView to fetch.</param>
		/// <returns>A reference to the fetched <see cref="RQAFotosInspecoesViewListInfo"/> list.</returns>
		public static RQAFotosInspecoesViewListInfo GetById(Guid id)
		{
			return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
		}

		/// <summary>
		/// Factory method. Finds and loads a <see cref="RQAFotosInspecoesViewListInfo"/> list object, based on given parameters.
		/// </summary>
		/// <param name="filter">String parameters containing a filter's expression,
		/// <para>Syntax: filter.propertyName1.propertyName1=value1;propertyName2.propertyName2.negateOperator=value2&amp;</para>
		/// <para>Example: filter.EmpresaId.greaterOrEquals=1;EmpresaId.lessOrEquals=10&amp;</para>
		/// </param>
		/// <returns>Return the id of the first object fetched.</returns>
		public static Guid GetId(string filter)
		{
			return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
		}

		/// <summary>
		/// Factory method. Finds and loads a <see cref="RQAFotosInspecoesViewListInfo"/> list object, based on given parameters.
		/// </summary>
		/// <param name="filter">String parameters containing a filter's expression,
		/// <para>Syntax: filter.propertyName1.propertyName1=value1;propertyName2.propertyName2.negateOperator=value2&amp;</para>
		/// <para>Example: filter.EmpresaId.greaterOrEquals=1;EmpresaId.lessOrEquals=10&amp;</para>
		/// </param>
		/// <returns>Return a initialized object.</returns>
		public static int GetCount(string filter)
		{
			return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
		}

		/// <summary>
		/// Factory method. Gets a <see cref="Csla.SortedBindingList<RQAFotosInspecoesViewChildInfo>"/> wrapping the RQAFotosInspecoesViewListInfo list.
		/// </summary>
		/// <returns>Returns a <see cref="Csla.SortedBindingList<RQAFotosInspecoesViewChildInfo>"/> wrapping the RQAFotosInspecoesViewListInfo list.</returns>
		public Csla.SortedBindingList<RQAFotosInspecoesViewChildInfo> GetSortedList()
		{
			return new Csla.SortedBindingList<RQAFotosInspecoesViewChildInfo>(this);
		}

		#endregion

		#region Data Access

		/// <summary>
		/// Loads a <see cref="RQAFotosInspecoesViewListInfo"/> list object with its child list.
		/// </summary>
		/// <param name="criteria">The criteria to find.</param>
		private void DataPortal_Fetch(FilterCriteria criteria)
		{
			this.RaiseListChangedEvents = false;
			IsReadOnly = false;

			using (SqlConnection cn = new SqlConnection(SIV.Library.Database.MELMELINConnection))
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

		/// <summary>
		/// Executes the query and loads the children from the database.
		/// </summary>
		/// <param name="cn">The open connection.</param>
		/// <param name="criteria">The criteria to find.</param>
		private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
		{
			string whereString = string.Empty;

			if (criteria.Filter != string.Empty)
			{
				whereString = " WHERE " + criteria.Filter;
			}

			string orderByString = string.Empty;

			if (criteria.SortOrder != string.Empty)
			{
				orderByString = " ORDER BY " + criteria.SortOrder;
			}

			string selectString = string.Empty;

			if (criteria.RowEnd > 0)
			{
				if (criteria.RowStart == 1)
				{
					selectString = string.Format("SELECT TOP {0} * FROM dbo.RQA_FotosInspecoes_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, whereString, orderByString);
				}
				else
				{
					selectString = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.RQA_FotosInspecoes_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", orderByString != string.Empty ? orderByString : " ORDER BY Id", whereString, criteria.RowStart, criteria.RowEnd);
				}
			}
			else
			{
				selectString = string.Format("SELECT * FROM dbo.RQA_FotosInspecoes_View WITH (NOLOCK) {0}{1}", whereString, orderByString);
			}

			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.Text;
				cm.CommandText = selectString;

				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					while (dr.Read())
					{
						this.Add(RQAFotosInspecoesViewChildInfo.Get(dr));
					}
				}
			}

			if (criteria.RowEnd > 0)
			{
				if (criteria.RetrieveTotalRowCount)
				{
					_totalRowCount = GetCount(criteria.Filter);
				}
			}
			else
			{
				_totalRowCount = this.Count;
			}
		}

		#endregion

		#region Commands

		#region GetCountCommand

		[Serializable()]
		private class GetCountCommand : CommandBase
		{
			#region Variable declaration

			private string _filter = string.Empty;

			private int _count;

			#endregion

			#region Properties

			public int Count
			{
				get { return _count; }
			}

			#endregion

			#region Factory Methods

			public GetCountCommand(string filter)
			{
				_filter = filter;
			}

			#endregion

			#region Server-Side Code

			protected override void DataPortal_Execute()
			{
				using (SqlConnection cn = new SqlConnection(SIV.Library.Database.MELMELINConnection))
				{
					try
					{
						cn.Open();
					}
					catch (Exception ex)
					{
						throw new DatabaseConnectionException(cn, ex);
					}

					using (var cm = cn.CreateCommand())
					{
						string selectString = "SELECT count(*) FROM dbo.RQA_FotosInspecoes_View WITH (NOLOCK)";

						if (_filter != string.Empty)
						{
							selectString += " WHERE " + _filter;
						}

						cm.CommandType = CommandType.Text;
						cm.CommandText = selectString;

						object returnValue = cm.ExecuteScalar();

						if (returnValue != null)
						{
							_count = (int)returnValue;
						}
					}
				}
			}
			#endregion
		}
		#endregion

		#region GetIdCommand

		[Serializable()]
		private class GetIdCommand : CommandBase
		{
			#region Variable declaration

			private string _filter;

			private Guid _id = Guid.Empty;

			#endregion

			#region Properties

			public Guid Id
			{
				get { return _id; }
			}

			#endregion

			#region Factory Methods

			public GetIdCommand(string filter)
			{
				_filter = filter;
			}

			#endregion

			#region Server-Side Code

			protected override void DataPortal_Execute()
			{

				using (SqlConnection cn = new SqlConnection(SIV.Library.Database.MELMELINConnection))
				{
					try
					{
						cn.Open();
					}
					catch (Exception ex)
					{
						throw new DatabaseConnectionException(cn, ex);
					}

					using (var cm = cn.CreateCommand())
					{
						string selectString = "SELECT Id FROM dbo.RQA_FotosInspecoes_View WITH (NOLOCK)";

						if (_filter != string.Empty)
						{
							selectString += " WHERE " + _filter;
						}

						cm.CommandType = CommandType.Text;
						cm.CommandText = selectString;

						object returnValue = cm.ExecuteScalar();

						if (returnValue != null)
						{
							_id = (Guid)returnValue;
						}
					}
				}
			}
			#endregion
		}
		#endregion


		[Serializable]
		private class FilterCriteria
		{

			public string Filter = string.Empty;
			public string SortOrder = string.Empty;

			public int RowStart;
			public int RowEnd;

			public bool RetrieveTotalRowCount = true;

			public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
			{
				this.Filter = filter;
				this.SortOrder = sortOrder;

				this.RowStart = rowStart;
				this.RowEnd = rowEnd;

				this.RetrieveTotalRowCount = retrieveTotalRowCount;
			}
		}

		#endregion

		public RQAFotosInspecoesViewChildInfo FindBy(Guid id)
		{
			foreach (var item in this)
			{
				if (item.Id.Equals(id)) { return item; }
			}

			throw new ArgumentException("Elemento não encontrado na lista");
		}

		public RQAFotosInspecoesViewChildInfo FindBy(string tipoImagem)
		{
			foreach (var item in this)
			{
				if (item.Tipo.ToUpper().Equals(tipoImagem.ToUpper())) { return item; }
			}

			throw new ArgumentException("Elemento não encontrado na lista");
		}

		public bool Contains(string tipoImagem)
		{
			foreach (var item in this)
			{
				if (item.Tipo.ToUpper().Equals(tipoImagem.ToUpper())) { return true; }
			}

			return false;
		}


		public int TotalRowCount { get { return _totalRowCount; } }

		#region TryGetMethods
		/// <summary>
		/// Metodo para capturar uma exceção lançada pelo método <see cref="Get(string)"/>
		/// </summary>
		/// <param name="filter">String parameters containing a filter's expression.</param>
		/// <returns>retorna um objeto do tipo <see cref="RQAFotosInspecoesViewListInfo"/></returns>
		public static Mensagem TryGet(string filter, out RQAFotosInspecoesViewListInfo businessObject)
		{
			Mensagem erro = new Mensagem();
			businessObject = null;

			try
			{
				businessObject = Get(filter);
			}
			catch (Exception ex)
			{
				ExceptionHandlerBlock.CatchGetBlock(ex, ref erro);
			}

			return erro;
		}
		/// <summary>
		/// Metodo para capturar uma exceção lançada pelo método <see cref="Get(string, string)"/>
		/// </summary>
		/// <param name="filter">String parameters containing a filter's expression.</param>
		/// <param name="sortOrder">String parameters containing a sort's expression.</param>
		/// <returns>retorna um objeto do tipo <see cref="RQAFotosInspecoesViewListInfo"/></returns>
		public static Mensagem TryGet(string filter, string sortOrder, out RQAFotosInspecoesViewListInfo businessObject)
		{
			Mensagem erro = new Mensagem();
			businessObject = null;

			try
			{
				businessObject = Get(filter, sortOrder);
			}
			catch (Exception ex)
			{
				ExceptionHandlerBlock.CatchGetBlock(ex, ref erro);
			}

			return erro;
		}
		/// <summary>
		/// Metodo para capturar uma exceção lançada pelo método <see cref="Get(string , string , int , int)"/>
		/// </summary>
		/// <param name="filter">String parameters containing a filter's expression.</param>
		/// <param name="sortOrder">String parameters containing a sort's expression.</param>
		/// <param name="rowStart">Starting row of the query.</param>
		/// <param name="rowEnd">Ending row of the query.</param>
		/// <returns>retorna um objeto do tipo <see cref="RQAFotosInspecoesViewListInfo"/></returns>
		public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out RQAFotosInspecoesViewListInfo businessObject)
		{
			Mensagem erro = new Mensagem();
			businessObject = null;

			try
			{
				businessObject = Get(filter, sortOrder, rowStart, rowEnd);
			}
			catch (Exception ex)
			{
				ExceptionHandlerBlock.CatchGetBlock(ex, ref erro);
			}

			return erro;
		}
		/// <summary>
		/// Metodo para capturar uma exceção lançada pelo método <see cref="GetById(Guid)"/>
		/// </summary>
		/// <param name="id">The Id parameter of the RQAFotosInspecoesView to fetch.</param>
		/// <returns>retorna um objeto do tipo <see cref="RQAFotosInspecoesViewListInfo"/></returns>
		public static Mensagem TryGetById(Guid id, out RQAFotosInspecoesViewListInfo businessObject)
		{
			Mensagem erro = new Mensagem();
			businessObject = null;

			try
			{
				businessObject = GetById(id);
			}
			catch (Exception ex)
			{
				ExceptionHandlerBlock.CatchGetBlock(ex, ref erro);
			}

			return erro;
		}
		/// <summary>
		/// Metodo para capturar uma exceção lançada pelo método <see cref="GetCount(string)"/>
		/// </summary>
		/// <param name="filter">String parameters containing a filter's expression.</param>
		/// <returns>retorna um objeto do tipo <see cref="int"/></returns>
		public static Mensagem TryGetCount(string filter, out int count)
		{
			Mensagem erro = new Mensagem();
			count = 0;

			try
			{
				count = GetCount(filter);
			}
			catch (Exception ex)
			{
				ExceptionHandlerBlock.CatchGetBlock(ex, ref erro);
			}

			return erro;
		}
		#endregion

		public void Fill(ref DataTable dataTable, ref DataRow dataRow, RQAProjetosImagensViewListInfo configuracaoCampos, FotoViewListInfo listaFotosProcesso, string caminhoRelativo)
        {

			foreach (RQAProjetosImagensViewChildInfo item in configuracaoCampos)
			{
				RQAFotosInspecoesViewChildInfo imagemInspecao = null;

				FotoViewChildInfo imagemProcesso = null;

				if (this.Contains(item.Tipo))
				{
					imagemInspecao = this.FindBy(item.Tipo);
				}
				else if (listaFotosProcesso != null)
				{
					foreach (FotoViewChildInfo itemFotoProcesso in listaFotosProcesso)
					{
						if ((int)itemFotoProcesso.FotoLocalizacaoId == item.LocalizacaoMPI)
						{
							imagemProcesso = itemFotoProcesso;
							break;
						}
					}
				}

				DataColumn dataColumn = new DataColumn(item.Tipo, typeof(byte[]));
				dataTable.Columns.Add(dataColumn);

				if (imagemInspecao != null)
				{
					dataRow[dataTable.Columns.IndexOf(dataColumn.ColumnName)] = imagemInspecao.ObterImagem(caminhoRelativo);

				}
				else if (imagemProcesso != null)
				{
					dataRow[dataTable.Columns.IndexOf(dataColumn.ColumnName)] = imagemProcesso.ObterFoto();
				}

			}

		}
	}
}
