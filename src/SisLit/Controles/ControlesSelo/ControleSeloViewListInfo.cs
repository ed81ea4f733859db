/*
 * Loads read-only lists of seal-control rows from the SISLIT_ControleSelo_View view and wraps each
 * row in a ControleSeloViewChildInfo. The public Get overloads fall through to one four-argument
 * Get, which sends a FilterCriteria to the data portal; DataPortal_Fetch opens the connection and
 * ExecuteFetch builds the SQL, with optional row-range paging, and fills the list. GetId and
 * GetCount run their own one-value queries through small command objects over the same view.
 * ExecuteFetch also sets the TotalRowCount field, and sometimes calls GetCount for it. The TryGet
 * methods wrap these calls and report errors through a Mensagem instead of throwing.
 */
#region .Net Framework class library assemly reference
using System;
using System.Data;
using System.Linq;
#endregion
#region CSLA framework assembly reference
using Csla;
using Csla.Core;
using Csla.Data;
using OtimizaCoreSF;
#endregion
#region Otimiza framework assembly reference
using OtimizaCsla;
using CoreLibrary;
#endregion
#region SIVWin libraries assembly reference
using SIV.Library;
using SIV.Library.Parametros;
#endregion

namespace SIV.Library.SisLit.Controles.ControlesSelo
{
    /// <summary>
    /// Lista somente leitura de <see cref="ControleSeloViewChildInfo"/>.
    /// </summary>
    [Serializable()]
    public class ControleSeloViewListInfo : ReadOnlyListBase<ControleSeloViewListInfo, ControleSeloViewChildInfo>, IReportTotalRowCount
    {
		#region Classes internas

		/// <summary>
		/// Carries the query arguments through the data portal to DataPortal_Fetch. A RowEnd of 0
		/// means no paging, and the full filtered result is read.
		/// </summary>
		[Serializable]
		private class FilterCriteria
		{
			public string Filter = string.Empty;
			public string SortOrder = string.Empty;
			public int RowStart = 0;
			public int RowEnd = 0;
			public bool RetrieveTotalRowCount = false;
			
			/// <summary>
			/// Filter and SortOrder are compared to string.Empty later, so an empty string means no
			/// WHERE or ORDER BY clause is added.
			/// </summary>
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
		/// Reads the Id of the first row that matches the filter, in whatever order the server
		/// returns rows, because no ORDER BY is added.
		/// </summary>
		[Serializable()]
		private class GetIdCommand : CommandBase
		{

			private Guid _id = Guid.Empty;
	        public Guid Id
			{
				get { return _id; }
			}

	        private string _filter;
			
			public GetIdCommand(string filter)
			{
				_filter = filter;
			}

			protected override void DataPortal_Execute()
			{
	            using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection))
				{
					try 
					{
						cn.Open();
					}
					catch (Exception ex)
					{
						throw new DatabaseConnectionException(cn.SqlConnection, ex);
					}

	                using (OtmSqlCommand cm = cn.CreateCommand())
					{
	                    string comando = "SELECT Id FROM dbo.SISLIT_ControleSelo_View WITH (NOLOCK)";

						if (_filter != string.Empty)
						{
	                        comando += " WHERE " + _filter;                        
						}
						
						cm.CommandType = CommandType.Text;
						cm.CommandText = comando;

	                    // ExecuteScalar returns the first column of the first row. When nothing
	                    // matches it returns null, so Id stays Guid.Empty.
	                    object result = cm.ExecuteScalar();
						
						if (result != null)
						{
	                        _id = (Guid)result;
						}
					}
				}
			}
		}

		/// <summary>
		/// Counts the rows in the view that match the filter, or all rows when the filter is empty.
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
	            using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection))
				{
					try 
					{
						cn.Open();
					}
					catch (Exception ex)
					{
						throw new DatabaseConnectionException(cn.SqlConnection, ex);
					}

	                using (OtmSqlCommand cm = cn.CreateCommand())
					{
	                    string comando = "SELECT count(*) FROM dbo.SISLIT_ControleSelo_View WITH (NOLOCK)";

						if (_filter != string.Empty)
						{
	                        comando += " WHERE " + _filter;
						}
						
						cm.CommandType = CommandType.Text;
						cm.CommandText = comando;

						// count(*) comes back as an int, so the cast below matches it directly.
						object result = cm.ExecuteScalar();
						
						if (result != null)
						{
							_count = (int)result;
						}
					}
				}
			}
		}

		#endregion

		#region Construtores e sincronização

		/// <summary>
        /// Construtor default de <see cref="ControleSeloViewListInfo"/>.
        /// </summary>
        private ControleSeloViewListInfo() {}

		#endregion

		#region Métodos de recuperação dos dados da lista
		#region Métodos públicos
		
		/// <summary>
        /// Recupera uma lista com os dados desejados.
        /// </summary>
        /// <param name="filter">Filtro.</param>
        /// <returns>Lista.</returns>
        public static ControleSeloViewListInfo Get(string filter)
		{
			// Passes an empty sort order, which leaves out the ORDER BY clause.
			return Get(filter, string.Empty);
		}
		
		/// <summary>
        /// Recupera uma lista com os dados desejados.
        /// </summary>
        /// <param name="filter">Filtro.</param>
        /// <param name="sortOrder">Ordenação.</param>
        /// <returns>Lista.</returns>
        public static ControleSeloViewListInfo Get(string filter, string sortOrder)
		{
			// Row bounds of 0 and 0 turn off paging in ExecuteFetch.
			return Get(filter, sortOrder, 0, 0);
		}
		
		/// <summary>
        /// Recupera uma lista com os dados desejados.
        /// </summary>
        /// <param name="filter">Filtro.</param>
        /// <param name="sortOrder">Ordenação.</param>
        /// <param name="rowStart">Inicio dos registros.</param>
        /// <param name="rowEnd">Fim dos registros.</param>
        /// <returns>Lista.</returns>
        public static ControleSeloViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // Always asks for the total row count. ExecuteFetch uses it only when a full page
            // comes back.
            return DataPortal.Fetch<ControleSeloViewListInfo>(new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));
        }

        /// <summary>
        /// Recupera uma lista com um registro a partir do <b>ID</b> de busca.
        /// </summary>
        /// <param name="id">Valor do campo <b>Id</b> da tabela <b>SisLit_ControleSelo</b>.</param>
        /// <returns>Lista.</returns>
        public static ControleSeloViewListInfo GetById(Guid id)
        {
            // Yields a list with at most the rows matching this Id. Use FindBy or an index to
            // reach the item.
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        /// <summary>
        /// Recupera o <b>objeto identificador único (ID)</b> a partir dos critérios de busca.
        /// </summary>
        /// <param name="filter">Filtro.</param>
        /// <returns>Identificador.</returns>
        public static Guid GetId(string filter)
        {
            // Returns Guid.Empty when no row matches the filter.
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        /// <summary>
        /// Recupera um número definido de <b>registros/objetos</b> disponíveis na tabela a partir dos critérios de busca.
        /// </summary>
        /// <param name="filter">Filtro, se nenhum informado trás todos os registros.</param>
        /// <returns>Quantidade de registros.</returns>
        public static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        /// <summary>
        /// Wraps this list in a CSLA SortedBindingList so callers can sort it for data binding.
        /// </summary>
        public SortedBindingList<ControleSeloViewChildInfo> GetSortedList()
        {
            SortedBindingList<ControleSeloViewChildInfo> retorno = new SortedBindingList<ControleSeloViewChildInfo>(this);
            return retorno;
        }

		#endregion
		#region Métodos de criação de requisição
		
		/// <summary>
		/// Cria um objeto de lista.
		/// </summary>
		/// <param name="criteria">Critério de filtro.</param>
		private void DataPortal_Fetch(FilterCriteria criteria)
		{
			// Turns off change notifications and read-only mode while Add is called for each row.
			// Both are turned back on once the fetch returns.
			RaiseListChangedEvents = false;
			IsReadOnly = false;

            using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection))
			{
				try
				{
					cn.Open();
				}
				catch (Exception ex)
				{
					throw new DatabaseConnectionException(cn.SqlConnection, ex);
				}
				
				// The connection stays open for the whole ExecuteFetch call and is disposed when
				// the using block ends.
				ExecuteFetch(cn, criteria);
			}

			IsReadOnly = true;
			RaiseListChangedEvents = true;
		}
		
		/// <summary>
		/// Executa a montagem do objeto.
		/// </summary>
		/// <param name="cn">Objeto conexão.</param>
		/// <param name="criteria">Objeto de critério de filtro.</param>
        private void ExecuteFetch(OtmSqlConnection cn, FilterCriteria criteria)
		{
            string where = string.Empty;
            if (criteria.Filter != string.Empty)
            {
                where = " WHERE " + criteria.Filter;
            }

            string orderBy = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                orderBy = " ORDER BY " + criteria.SortOrder;
            }

            string sql = string.Empty;
            // Paging applies only when RowEnd is positive. RowStart and RowEnd are 1-based and
            // inclusive.
            if (criteria.RowEnd > 0)
            {
                // For the first page a plain TOP query is enough. For example, rows 1 to 25 become
                // TOP 25 with the caller's WHERE and ORDER BY.
                if (criteria.RowStart == 1) // Buscando a primera linha.
                {
                    sql = string.Format(
                        "SELECT TOP {0} * FROM dbo.SISLIT_ControleSelo_View WITH (NOLOCK) {1}{2}",
                        criteria.RowEnd, where, orderBy);
                }
                else
                {
                    // Later pages number the rows with ROW_NUMBER and keep the requested range.
                    // For example, rows 11 to 20 keep Row 11 through 20. ROW_NUMBER needs an ORDER
                    // BY inside OVER, so ORDER BY (SELECT NULL) is used when no sort order is
                    // given. The row order is then not defined. The outer query has no ORDER BY of
                    // its own. A RowStart of 0 also lands here and works like the first page.
                    sql = string.Format(
                        "SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SISLIT_ControleSelo_View WITH (NOLOCK) {1}) as Result " +
                        "WHERE Row >= {2} AND Row <= {3}",
                        orderBy != string.Empty ? orderBy : " ORDER BY (SELECT NULL)", where, criteria.RowStart, criteria.RowEnd);
                }
            }
            else // Busca sem paginação.
            {
                sql = string.Format(
                    "SELECT * FROM dbo.SISLIT_ControleSelo_View WITH (NOLOCK) {0}{1}",
                    where, orderBy);
            }

            using (OtmSqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = sql;

                // Each row read becomes one child object, built by ControleSeloViewChildInfo.Get
                // from the current reader position.
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(ControleSeloViewChildInfo.Get(dr));
                    }
                }
            }

            // By default the total is just the number of rows loaded. This holds for unpaged reads
            // and for single-row ranges, where RowStart equals RowEnd.
            _totalRowCount = this.Count;

            // For a real range, the total can sometimes be worked out without another query.
            if (criteria.RowStart > 0 && criteria.RowEnd > 0 && criteria.RowStart != criteria.RowEnd) // Definindo o total de registros sem a busca do count.
            {
                // A full page means more rows may follow, so the true total is unknown. For
                // example, rows 11 to 20 returning 10 rows triggers GetCount, which opens its own
                // connection.
                if (((criteria.RowEnd - criteria.RowStart) + 1) == this.Count) // Se o número de registros foi o passado no filtro realiza busca do count
                {
                    if (criteria.RetrieveTotalRowCount)
                    {
                        _totalRowCount = GetCount(criteria.Filter);
                    }
                }
                else
                {
                    // A short page must be the last one. For example, rows 11 to 20 returning 4
                    // rows gives 4 + 10 = 14 rows in total.
                    _totalRowCount = this.Count + (criteria.RowStart - 1);
                }
            }
		}

        /// <summary>
        /// Searches the loaded items one by one and returns the first whose Id matches. Throws
        /// ArgumentException when none does, so it never returns null.
        /// </summary>
        public ControleSeloViewChildInfo FindBy(Guid id)
        {
            foreach (ControleSeloViewChildInfo ControleSelo in this)
            {
                if (ControleSelo.Id.Equals(id))
                {
                    return ControleSelo;
                }
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }

		#endregion
		#endregion
		#region Propriedades
		#region Propriedades privadas

		/// <summary>
		/// Set only by ExecuteFetch and exposed through TotalRowCount for IReportTotalRowCount.
		/// </summary>
		int _totalRowCount;
		
		#endregion
        #region Propriedades públicas

        /// <summary>
        /// For paged reads this is the size of the whole filtered result, not of the loaded page,
        /// when it could be worked out.
        /// </summary>
        public int TotalRowCount
        {
            get
            {
                return _totalRowCount;
            }
        }
        #endregion
		#endregion

		#region TryCatch

		/// <summary>
		/// On failure businessObject stays null, and the exception goes to
		/// ExceptionHandlerBlock.CatchGetBlock, which receives the returned Mensagem by ref.
		/// </summary>
		public static Mensagem TryGet(string filter, out ControleSeloViewListInfo businessObject)
        {
            Mensagem retorno = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = ControleSeloViewListInfo.Get(filter);
            }
            catch (Exception exc)
            {
                ExceptionHandlerBlock.CatchGetBlock(exc, ref retorno);
            }
            return retorno;
        }

        /// <summary>
        /// Same pattern as TryGet(filter), with a sort order passed on to Get.
        /// </summary>
        public static Mensagem TryGet(string filter, string sortOrder, out ControleSeloViewListInfo businessObject)
        {
            Mensagem retorno = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = ControleSeloViewListInfo.Get(filter, sortOrder);
            }
            catch (Exception exc)
            {
                ExceptionHandlerBlock.CatchGetBlock(exc, ref retorno);
            }
            return retorno;
        }

        /// <summary>
        /// Same pattern, passing row bounds on to the paging logic in ExecuteFetch.
        /// </summary>
        public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out ControleSeloViewListInfo businessObject)
        {
            Mensagem retorno = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = ControleSeloViewListInfo.Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception exc)
            {
                ExceptionHandlerBlock.CatchGetBlock(exc, ref retorno);
            }
            return retorno;
        }

        /// <summary>
        /// Same pattern as the other TryGet methods, around GetById.
        /// </summary>
        public static Mensagem TryGetById(Guid id, out ControleSeloViewListInfo businessObject)
        {
            Mensagem retorno = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = ControleSeloViewListInfo.GetById(id);
            }
            catch (Exception exc)
            {
                ExceptionHandlerBlock.CatchGetBlock(exc, ref retorno);
            }
            return retorno;
        }

        /// <summary>
        /// count is set to 0 first, so it reads 0 when the count query throws.
        /// </summary>
        public static Mensagem TryGetCount(string filter, out int count)
        {
            Mensagem retorno = new Mensagem();
            count = 0;
            try
            {
                count = ControleSeloViewListInfo.GetCount(filter);
            }
            catch (Exception exc)
            {
                ExceptionHandlerBlock.CatchGetBlock(exc, ref retorno);
            }
            return retorno;
        }

        #endregion

        #region Consultas Específicas

        /// <summary>
        /// Fetch no objeto ControleSeloViewChildInfo a partir do Numero do Selo.
        /// </summary>
        public static Mensagem TryGetByNumero(long numero, out ControleSeloViewListInfo businessObject)
        {
            Mensagem retorno = new Mensagem();
            businessObject = null;
            try
            {
                // The number is appended as a bare numeric literal, so the filter is, for example,
                // "Numero = 1050".
                businessObject = ControleSeloViewListInfo.Get("Numero = " + numero);
            }
            catch (Exception exc)
            {
                ExceptionHandlerBlock.CatchGetBlock(exc, ref retorno);
            }

            return retorno;
        }

        /// <summary>
        /// Fetch no objeto ControleSeloViewChildInfo consultando o próximo selo com status: DISPONIVEL.
        /// </summary>
        public static Mensagem TryGetProximoSeloDisponivel(out ControleSeloViewListInfo businessObject)
        {
            Mensagem retorno = new Mensagem();
            businessObject = null;
            try
            {
                // Filters on the status code for Disponivel and the current organizational unit
                // from ParametrosOperacionais, sorts by Numero ascending, and asks for rows 1 to
                // 1. ExecuteFetch turns that into TOP 1. The list holds the lowest-numbered
                // available seal for the unit, or nothing when none is left.
                businessObject = ControleSeloViewListInfo.Get(
                    "Status = '" + StatusCertificadoListValue.GetCodigo(StatusCertificado.Disponivel) + "' AND EmpresaId = '" + ParametrosOperacionais.Instance.IdUnidadeOrganizacional + "'",
                    "Numero ASC",
                    1,
                    1);
            }
            catch (Exception exc)
            {
                ExceptionHandlerBlock.CatchGetBlock(exc, ref retorno);
            }

            return retorno;
        }

        #endregion
    }
}
