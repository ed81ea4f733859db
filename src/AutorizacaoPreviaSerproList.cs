using System;
using Csla;
using Csla.Data;
using System.Data.SqlClient;
using OtimizaCoreSF;
using OtimizaCsla;

namespace SIV.Library
{
	/// <summary>
	/// Representa uma lista de <see cref="AutorizacaoPreviaSerpro"/>.
	/// </summary>
	[Serializable()]
	public class AutorizacaoPreviaSerproList : BusinessListBase<AutorizacaoPreviaSerproList, AutorizacaoPreviaSerpro>, Csla.Core.IReportTotalRowCount
	{
		#region Variables
		
		private int _totalRowCount;
		
		#endregion
		
		#region Criteria Classes
		
		/// <summary>
		/// Constitui os Parâmetros de Filtro de <see cref="AutorizacaoPreviaSerproList"/>.
		/// </summary>
		[Serializable()]
		private class FilterCriteria
		{
			#region Properties
			
			public string Filter = string.Empty;
			public string SortOrder = string.Empty;
			public int RowStart;
			public int RowEnd;
			public bool RetrieveTotalRowCount;
			
			#endregion
			
			#region Construtores
			
			public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
			{
				Filter = filter;
				SortOrder = sortOrder;
				RowStart = rowStart;
				RowEnd = rowEnd;
				RetrieveTotalRowCount = retrieveTotalRowCount;
			}
			
			#endregion
		}
		
		#endregion
		
		#region Construtores
		
		private AutorizacaoPreviaSerproList()
		{
		}
		
		#endregion
		
		#region Factory Methods

		/// <summary>
		/// Retorna uma lista de <see cref="AutorizacaoPreviaSerpro"/>, contendo todas as linhas de dados relacionadas aos critérios de seleção especificados.
		/// </summary>
		public static AutorizacaoPreviaSerproList Get(string filter)
		{
			return AutorizacaoPreviaSerproList.Get(filter, string.Empty);
		}

		/// <summary>
		/// Retorna uma lista de <see cref="AutorizacaoPreviaSerpro"/>, contendo todas as linhas de dados relacionadas aos critérios de seleção especificados e ordenadas de acordo com os parâmetros de ordenação.
		/// </summary>
		public static AutorizacaoPreviaSerproList Get(string filter, string sortOrder)
		{
			return AutorizacaoPreviaSerproList.Get(filter, sortOrder, 0, 0);
		}

		/// <summary>
		/// Retorna uma lista de <see cref="AutorizacaoPreviaSerpro"/>, contendo as linhas de dados selecionadas, relacionadas aos critérios de seleção especificados, ordenadas de acordo com os parâmetros de ordenação e ordinalmente compreendidas na faixa de linhas especificadas.
		/// </summary>
		public static AutorizacaoPreviaSerproList Get(string filter, string sortOrder, int rowStart, int rowEnd)
		{
			return DataPortal.Fetch<AutorizacaoPreviaSerproList>(new FilterCriteria(filter, OtimizaCsla.FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
		}
		
		/// <summary>
		/// Retorna uma lista de <see cref="AutorizacaoPreviaSerpro"/>, contendo a linha de dado selecionada, relacionada ao identificador único especificado.
		/// </summary>
		public static AutorizacaoPreviaSerproList GetById(System.Guid id)
		{
			return AutorizacaoPreviaSerproList.Get(OtimizaCsla.FilterParser.Format("Id = '{0}'", id.ToString()));
		}

        /// <summary>
        /// Retorna uma lista de <see cref="AutorizacaoPreviaSerpro"/>, contendo a(s) Autorizacao(ões) Prévia(s) - <see cref="AutorizacaoPreviaSerpro"/> - correspondente(s) ao número de autorização e ao tipo de serpro serviço (<see cref="TipoServicoSerpro"/>) especificados.
        /// </summary>
        public static AutorizacaoPreviaSerproList GetByNumeroAutorizacao(string numeroAutorizacao, int servicoId)
        {
            return AutorizacaoPreviaSerproList.Get(OtimizaCsla.FilterParser.Format("NumeroAutorizacao = '{0}' AND ServicoId = {1}", numeroAutorizacao, servicoId));
        }

        /// <summary>
        /// Retorna uma lista de <see cref="AutorizacaoPreviaSerpro"/>, contendo a(s) Autorizacao(ões) Prévia(s) - <see cref="AutorizacaoPreviaSerpro"/> - correspondente(s) ao tipo de serpro serviço (<see cref="TipoServicoSerpro"/>) especificados.
        /// </summary>
        public static AutorizacaoPreviaSerproList GetByServicoId(int servicoId, bool somenteAutorizacoesSelecionadas)
        {
                string filter = string.Empty;

                if (somenteAutorizacoesSelecionadas)
                {
                    filter = OtimizaCsla.FilterParser.Format("ServicoId = {0} AND AutorizacaoSelecionada = 1", servicoId);
                }
                else
                {
                    filter = OtimizaCsla.FilterParser.Format("ServicoId = {0}", servicoId);
                }            

                return AutorizacaoPreviaSerproList.Get(filter);
        }
		
		/// <summary>
		/// Retorna o Id contido na primeira linha, resultante da busca configurada pelo <see cref="AutorizacaoPreviaSerproList.FilterCriteria"/> passado por parâmetro.
		/// </summary>
		public static System.Guid GetId(string filter)
		{
			GetIdCommand command = new GetIdCommand(filter);
			command = DataPortal.Execute<GetIdCommand>(command);

			return command.Id;
		}

		/// <summary>
		/// Retorna o número de linhas resultantes da busca configurada pelo <see cref="AutorizacaoPreviaSerproList.FilterCriteria"/> passado por parâmetro.
		/// </summary>
		public static int GetCount(string filter)
		{
			GetCountCommand command = new GetCountCommand(filter);
			command = DataPortal.Execute<GetCountCommand>(command);
			
			return command.Count;
		}	
		
		/// <summary>
		/// Retorna a lista de <see cref="AutorizacaoPreviaSerpro"/> ordenada de acordo com as propriedades de ordenação especificadas pelo método <see cref="Csla.SortedBindingList<T>.ApplySort"/>.
		/// </summary>
		public SortedBindingList<AutorizacaoPreviaSerpro> GetSortedList()
		{
			return new SortedBindingList<AutorizacaoPreviaSerpro>(this);
		}
		
		#endregion
		
		#region DataPortal Calls
		
		private void DataPortal_Fetch(AutorizacaoPreviaSerproList.FilterCriteria criteria)
		{
			// prevent a RLE in the RaiseListChangedEvents handler
			this.RaiseListChangedEvents = false;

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
				
				this.ExecuteFetch(cn, criteria);
			}
			
			this.RaiseListChangedEvents = true;
		}
		
		private void ExecuteFetch(SqlConnection cn, AutorizacaoPreviaSerproList.FilterCriteria criteria)
		{
			string filter = string.Empty;
			
			if (criteria.Filter != string.Empty)
			{
				filter = " WHERE " + criteria.Filter;
			}
			
			string sortOrder = string.Empty;
			
			if (criteria.SortOrder != string.Empty)
			{
				sortOrder = " ORDER BY " + criteria.SortOrder;
			}
			
			string commandText = string.Empty;
			
			if (criteria.RowEnd > 0)
			{
				if (criteria.RowStart == 1)
				{
					commandText = string.Format("SELECT TOP {0} * FROM dbo.SivWin_AutorizacoesPreviasSerpro_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, filter, sortOrder);
				}
				else
				{
					commandText = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SivWin_AutorizacoesPreviasSerpro_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", sortOrder != string.Empty ? sortOrder : " ORDER BY Id", filter, criteria.RowStart, criteria.RowEnd);
				}
			}
			else
			{
				commandText = string.Format("SELECT * FROM dbo.SivWin_AutorizacoesPreviasSerpro_View WITH (NOLOCK) {0}{1}", filter, sortOrder);
			}

			using (SqlCommand command = cn.CreateCommand())
			{
				command.CommandType = System.Data.CommandType.Text;
				command.CommandText = commandText;
				
				using (SafeDataReader dr = new SafeDataReader(command.ExecuteReader()))
				{
					while (dr.Read())
					{
						Add(AutorizacaoPreviaSerpro.GetChild(dr));
					}
				}
			}
			
			_totalRowCount = Count;

			if (criteria.RowStart > 0 && criteria.RowEnd > 0 && criteria.RowStart != criteria.RowEnd)
			{
				if (((criteria.RowEnd - criteria.RowStart) + 1) == Count)
				{
					if (criteria.RetrieveTotalRowCount)
					{
						_totalRowCount = GetCount(criteria.Filter);
					}
				}
				else
				{
					_totalRowCount = (Count + criteria.RowStart - 1);
				}
			}
		}
		
		#endregion
		
		#region Methods
		
		/// <summary>
		/// Procura o elemento especificado e retorna sua posição.
		/// </summary>
		public AutorizacaoPreviaSerpro FindBy(System.Guid id)
		{
			foreach (AutorizacaoPreviaSerpro envelope in this)
			{
				if (envelope.Id.Equals(id))
				{
					return envelope;
				}
			}

			throw new ArgumentException("Elemento não encontrado na lista");
		}
		
		#region IReportTotalRowCount Members
		
		public int TotalRowCount
		{
			get
			{
				return _totalRowCount;
			}
		}
		
		#endregion
		
		#endregion
		
		/// <summary>
		/// Retorna uma lista de <see cref="AutorizacaoPreviaSerpro"/>, contendo todas as linhas de dados relacionadas aos critérios especificados e que não excedam um tempo limite de execução. Caso ocorra alguma exceção durante esse intervalo, é retornado um objeto de Mensagem - <see cref="Mensagem"/> - representado o erro ocorrido.
		/// </summary>
		public static Mensagem TryGet(string filter, out AutorizacaoPreviaSerproList businessObject)
		{
			Mensagem mensagem = new Mensagem();

			businessObject = null;
			
			try
			{
				businessObject = AutorizacaoPreviaSerproList.Get(filter);
			}
			catch(Exception ex)
			{
				ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
			}	 
	
			return mensagem;
		}

		/// <summary>
		/// Retorna uma lista de <see cref="AutorizacaoPreviaSerpro"/>, contendo todas as linhas de dados relacionadas aos critérios especificados e que não excedam um tempo limite de execução. Caso ocorra alguma exceção durante esse intervalo, é retornado um objeto de Mensagem - <see cref="Mensagem"/> - representado o erro ocorrido.
		/// </summary>
		public static Mensagem TryGet(string filter, string sortOrder, out AutorizacaoPreviaSerproList businessObject)
		{
			Mensagem mensagem = new Mensagem();
			
			businessObject = null;

			try
			{
				businessObject = AutorizacaoPreviaSerproList.Get(filter, sortOrder);
			}
			catch(Exception ex)
			{
				ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
			}	 
	
			return mensagem;
		}	

		/// <summary>
		/// Retorna uma lista de <see cref="AutorizacaoPreviaSerpro"/>, contendo as linhas de dados selecionadas, relacionadas aos critérios especificados e que não excedam um tempo limite de execução. Caso ocorra alguma exceção durante esse intervalo, é retornado um objeto de Mensagem - <see cref="Mensagem"/> - representado o erro ocorrido.
		/// </summary>
		public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out AutorizacaoPreviaSerproList businessObject)
		{
			Mensagem mensagem = new Mensagem();
			
			businessObject = null;

			try
			{
				businessObject = AutorizacaoPreviaSerproList.Get(filter, sortOrder, rowStart, rowEnd);
			}
			catch(Exception ex)
			{
				ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
			}

			return mensagem;
		}
		
		/// <summary>
		/// Retorna uma lista de <see cref="AutorizacaoPreviaSerpro"/>, contendo a linha de dado selecionada, relacionada ao identificador único especificado e que não exceda um tempo limite de execução. Caso ocorra alguma exceção durante esse intervalo, é retornado um objeto de Mensagem - <see cref="Mensagem"/> - representado o erro ocorrido.
		/// </summary>
		public static Mensagem TryGetById(System.Guid id, out AutorizacaoPreviaSerproList businessObject)
		{
			Mensagem mensagem = new Mensagem();
			
			businessObject = null;

			try
			{
				businessObject = AutorizacaoPreviaSerproList.GetById(id);
			}
			catch(Exception ex)
			{
				ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
			}

			return mensagem;
		}

		/// <summary>
		/// Retorna uma lista de <see cref="AutorizacaoPreviaSerpro"/>, contendo a(s) Autorizacao(ões) Prévia(s) - <see cref="AutorizacaoPreviaSerpro"/> - correspondente(s) ao número de autorização e ao tipo de serpro serviço (<see cref="TipoServicoSerpro"/>) especificados e que não excedam um tempo limite de execução. Caso ocorra alguma exceção durante esse intervalo, é retornado um objeto de Mensagem - <see cref="Mensagem"/> - representado o erro ocorrido.
		/// </summary>
		public static Mensagem TryGetByNumeroAutorizacao(string numeroAutorizacao, int servicoId, out AutorizacaoPreviaSerproList businessObject)
		{
			Mensagem mensagem = new Mensagem();
			
			businessObject = null;

			try
			{
				businessObject = AutorizacaoPreviaSerproList.GetByNumeroAutorizacao(numeroAutorizacao, servicoId);
			}
			catch(Exception ex)
			{
				ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
			}

			return mensagem;
		}

		/// <summary>
		/// Retorna uma lista de <see cref="AutorizacaoPreviaSerpro"/>, contendo a(s) Autorizacao(ões) Prévia(s) - <see cref="AutorizacaoPreviaSerpro"/> - correspondente(s) ao tipo de serpro serviço (<see cref="TipoServicoSerpro"/>) especificados e que não excedam um tempo limite de execução. Caso ocorra alguma exceção durante esse intervalo, é retornado um objeto de Mensagem - <see cref="Mensagem"/> - representado o erro ocorrido.
		/// </summary>
		public static Mensagem TryGetByServicoId(int servicoId, bool somenteAutorizacoesSelecionadas, out AutorizacaoPreviaSerproList businessObject)
		{
			Mensagem mensagem = new Mensagem();
			
			businessObject = null;

			try
			{
				businessObject = AutorizacaoPreviaSerproList.GetByServicoId(servicoId, somenteAutorizacoesSelecionadas);
			}
			catch(Exception ex)
			{
				ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
			}

			return mensagem;
		}
		
		/// <summary>
		/// Retorna o número de linhas resultantes da busca configurada pelo <see cref="AutorizacaoPreviaSerproList.FilterCriteria"/> passado por parâmetro.
		/// </summary>
		public static Mensagem TryGetCount(string filter, out int count)
		{
			Mensagem mensagem = new Mensagem();
			
			count = 0;

			try
			{
				count = AutorizacaoPreviaSerproList.GetCount(filter);
			}
			catch(Exception ex)
			{
				ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
			}	 

			return mensagem;
		}

		#region Commands

		[Serializable()]
		private class GetCountCommand : CommandBase
		{
			#region Properties
			
			private int _count;
			
			public int Count
			{
				get
				{
					return _count;
				}
			}
			
			#endregion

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

					using (SqlCommand command = cn.CreateCommand())
					{
						string commandText = "SELECT count(*) FROM dbo.SivWin_AutorizacoesPreviasSerpro_View WITH (NOLOCK)";

						if (_filter != string.Empty)
						{
							commandText += " WHERE " + _filter;
						}

						command.CommandType = System.Data.CommandType.Text;
						command.CommandText = commandText;

						object rowCount = command.ExecuteScalar();

						if (rowCount != null)
						{
							_count = (int)rowCount;
						}
					}
				}
			}
		}

		[Serializable()]
		private class GetIdCommand : CommandBase
		{
			#region Properties

            private System.Guid _id = System.Guid.Empty;

            public System.Guid Id
			{
				get
				{
					return _id;
				}
			}

			#endregion

			private string _filter;

			public GetIdCommand(string filter)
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

					using (SqlCommand command = cn.CreateCommand())
					{
						string commandText = "SELECT Id FROM dbo.SivWin_AutorizacoesPreviasSerpro_View WITH (NOLOCK)";

						if (_filter != string.Empty)
						{
							commandText += " WHERE " + _filter;
						}

						command.CommandType = System.Data.CommandType.Text;
						command.CommandText = commandText;

						object id = command.ExecuteScalar();

						if (id != null)
						{
							_id = (System.Guid)id;
						}
					}
				}
			}
		}
		#endregion
	}
}
