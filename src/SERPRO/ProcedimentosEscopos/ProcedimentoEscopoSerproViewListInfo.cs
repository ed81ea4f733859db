/*
 * Loads read-only lists of rows from the SQL view dbo.SivWin_ProcedimentosEscoposSerpro_View
 * through CSLA's DataPortal. The static factory methods build a WHERE text and a sort text, and
 * all of them end in Get(filter, sortOrder, rowStart, rowEnd), which packs them into a
 * FilterCriteria. The DataPortal then calls DataPortal_Fetch, which opens the connection and lets
 * ExecuteFetch build the SELECT, add one child per row and work out the total row count. The
 * Try... methods make the same calls but return a SI.Mensagem instead of throwing. Two private
 * commands run scalar queries on the same view to get a count or a single Id.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
 
using SI = OtimizaCoreSF;
using OtimizaCsla;

namespace SIV.Library.SERPRO.ProcedimentosEscopos
{
	[Serializable()]
	public class ProcedimentoEscopoSerproViewListInfo : ReadOnlyListBase<ProcedimentoEscopoSerproViewListInfo, ProcedimentoEscopoSerproViewChildInfo>, Csla.Core.IReportTotalRowCount
	{
		/// <summary>
		/// Set only by ExecuteFetch and exposed as TotalRowCount. It holds the loaded count, the
		/// database count, or an estimate, depending on the paging window.
		/// </summary>
		private int _totalRowCount;

		#region Collection Business Methods

		/// <summary>
		/// Scans the list in order and returns the first child whose Id matches. When nothing
		/// matches it throws an ArgumentException rather than returning null.
		/// </summary>
		public ProcedimentoEscopoSerproViewChildInfo FindBy(Guid id)
		{
			foreach (ProcedimentoEscopoSerproViewChildInfo procedimentoEscopoSerproView in this)
			{
				if (procedimentoEscopoSerproView.Id.Equals(id))
				{
					return procedimentoEscopoSerproView;
				}
			}
			throw new ArgumentException("Elemento não encontrado na lista");
		}

		#endregion

		#region Factory Methods

		private ProcedimentoEscopoSerproViewListInfo()
		{}

        public static ProcedimentoEscopoSerproViewListInfo Get(string filter)
		{
			// An empty sort order leaves ExecuteFetch with no ORDER BY clause.
			return Get(filter, string.Empty);
		}

        public static ProcedimentoEscopoSerproViewListInfo Get(string filter, string sortOrder)
		{
			// A row window of 0 to 0 means no paging: ExecuteFetch takes the plain SELECT branch
			// and returns every matching row.
			return Get(filter, sortOrder, 0, 0);
		}

        public static ProcedimentoEscopoSerproViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
		{
            // The last argument is always true here, so a full page makes ExecuteFetch run an
            // extra count query.
            return DataPortal.Fetch<ProcedimentoEscopoSerproViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
		}

        public static ProcedimentoEscopoSerproViewListInfo GetById(Guid id)
        {
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        public static ProcedimentoEscopoSerproViewListInfo GetByEscopoIdTipoVeiculoId(Guid escopoId, Guid tipoVeiculoId)
        {
            string filtro = string.Empty;

            // Guid.Empty for the vehicle type drops that condition, so rows of every vehicle type
            // in the scope are returned.
            if (tipoVeiculoId == Guid.Empty)
            {
                filtro = FilterParser.Format("EscopoDravolinId = '{0}' AND Ativo = 1 ", escopoId);
            }
            else
            {
                filtro = FilterParser.Format("EscopoDravolinId = '{0}' AND TipoVeiculoId = '{1}' AND Ativo = 1 ", escopoId, tipoVeiculoId); 
            }

            return Get(filtro);
        }

        public static ProcedimentoEscopoSerproViewListInfo ObterPorTipoCsvId(Guid id, string tipoCsvId, Guid tipoVeiculo)
        {
            // The text value goes through EscaparAspas so that a quote inside it stays within the
            // SQL literal. The Guid values are formatted directly.
            return Get(string.Format("Id!='{0}' AND TipoCsvId='{1}' AND TipoVeiculoId='{2}'", id, EscaparAspas(tipoCsvId), tipoVeiculo), " TipoVeiculoNome, EscopoMELMELINDescricao ASC");
        }

        public static ProcedimentoEscopoSerproViewListInfo ObterPorTipoCsvId(string tipoCsvId)
        {
            return Get(string.Format("TipoCsvId='{0}'", EscaparAspas(tipoCsvId)), " EscopoMELMELINDescricao ASC");
        }

        public static ProcedimentoEscopoSerproViewListInfo ObterPorTipoCsvPortariaTipoVeiculo(Guid id, string tipoCsvId, int portariaId, Guid tipoVeiculoId)
        {
            return Get(string.Format("Id != '{0}' AND TipoCsvId='{1}' AND PortariaId='{2}' AND TipoVeiculoId='{3}' AND Ativo = 1 ", id, EscaparAspas(tipoCsvId), portariaId, tipoVeiculoId), " TipoVeiculoNome, EscopoMELMELINDescricao ASC ");
        }

        public static ProcedimentoEscopoSerproViewListInfo ObterPorTipoCsvPortariaTipoVeiculoEscopoDravolin(Guid id, string tipoCsvId, int portariaId, Guid tipoVeiculoId, Guid escopoDravolinId)
        {
            return Get(string.Format("Id != '{0}' AND TipoCsvId='{1}' AND PortariaId='{2}' AND TipoVeiculoId='{3}' AND EscopoDravolinId = '{4}'", id, EscaparAspas(tipoCsvId), portariaId, tipoVeiculoId, escopoDravolinId), " TipoVeiculoNome, EscopoMELMELINDescricao ASC ");
        }

        public static ProcedimentoEscopoSerproViewListInfo ObterPorTipoCsvIdPortariaId(string tipoCsvId, int portariaId, bool somenteAtivos)
        {
            string filtroTemp = string.Empty;
            // The leading space belongs to the base filters below. Both branches end with a space,
            // so the two strings can be joined with "{0}{1}".
            string filtroAtivos = somenteAtivos ? "AND Ativo = 1" : string.Empty;

            // quando for PCJ buscar PCJ outros e PCJ vencedor
            if (portariaId == 10)
            {
                // Here the given portariaId is not used in the text: the filter is fixed to the
                // two values 1 and 10.
                filtroTemp = string.Format("TipoCsvId='{0}' AND (PortariaId= 1 OR PortariaId= 10) ", EscaparAspas(tipoCsvId));
            }
            else
            {
                filtroTemp = string.Format("TipoCsvId='{0}' AND PortariaId='{1}' ", EscaparAspas(tipoCsvId), portariaId);
            }

            return Get(string.Format("{0}{1}", filtroTemp, filtroAtivos), " TipoVeiculoNome, EscopoMELMELINDescricao ASC ");
        }

        public static ProcedimentoEscopoSerproViewListInfo ObterPorTipoCsvIdEscopoSerpro(Guid id, string tipoCsvId, Guid tipoVeiculo, Guid escopoSerpro, Guid escopoInmetro)
        {
            return Get(string.Format("Id!='{0}' AND TipoCsvId='{1}' AND TipoVeiculoId='{2}' AND EscopoDravolinId='{3}' AND EscopoInmetroId = '{4}'", id, EscaparAspas(tipoCsvId), tipoVeiculo, escopoSerpro, escopoInmetro), " TipoVeiculoNome, EscopoMELMELINDescricao ASC");
        }

        public static ProcedimentoEscopoSerproViewListInfo GetByEscopoId(Guid escopoId)
        {
            return Get(string.Format("EscopoDravolinId='{0}'", escopoId));
        }

        /// <summary>
        /// Doubles each single quote, for example d'agua becomes d''agua, so the value can sit
        /// inside a '...' SQL literal. Null returns null, which string.Format writes as an empty
        /// string.
        /// </summary>
        private static string EscaparAspas(string valor)
        {
            return valor == null ? null : valor.Replace("'", "''");
        }

		#endregion

        #region Factory Methods - Static DataPortal Access

        public static Guid GetId(string filter)
        {
            // ExecuteScalar reads the first column of the first row, so if several rows match,
            // only one Id comes back. If none match, the result is Guid.Empty.
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

		public static int GetCount(string filter)
		{
            // Counts matching rows in the database without loading them into a list.
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
		}

        public SortedBindingList<ProcedimentoEscopoSerproViewChildInfo> GetSortedList()
		{
            // Returns a sortable view over this read-only list. Sorting the view does not change
            // the order of the list itself.
            return new SortedBindingList<ProcedimentoEscopoSerproViewChildInfo>(this);
		}

		#endregion

		#region Data Access

		/// <summary>
		/// Carries the fetch parameters through the DataPortal, so it must stay serializable.
		/// </summary>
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
				Filter = filter;
				SortOrder = sortOrder;
				RowStart = rowStart;
				RowEnd = rowEnd;
				RetrieveTotalRowCount = retrieveTotalRowCount;
			}
		}

		private void DataPortal_Fetch(FilterCriteria criteria)
		{
			// Turns off change events and read-only mode so Add works while the list is being
			// filled. Both are switched back on after the fetch.
			RaiseListChangedEvents = false;
			IsReadOnly = false;

            using (SqlConnection connection = new SqlConnection(Database.MELMELINConnection))
			{
				try
				{
					connection.Open();
				}
				catch (Exception ex)
				{
					// Wraps any failure to open the connection in DatabaseConnectionException,
					// together with the connection.
					throw new DatabaseConnectionException(connection, ex);
				}

				ExecuteFetch(connection, criteria);
			}
			IsReadOnly = true;
			RaiseListChangedEvents = true;
		}

		private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
		{
			#region Filtro

			string filter = string.Empty;
			// The WHERE keyword is added only when a filter exists, so an empty filter selects
			// every row of the view.
			if (criteria.Filter != string.Empty)
			{
				filter = " WHERE " + criteria.Filter;
			}

			#endregion

			#region Ordenação

			string orderBy = string.Empty;
			// SortOrder is a full ORDER BY list, for example " TipoVeiculoNome,
			// EscopoMELMELINDescricao ASC ".
			if (criteria.SortOrder != string.Empty)
			{
				orderBy = " ORDER BY " + criteria.SortOrder;
			}

			#endregion

			#region Linhas

			string procedure = string.Empty;
			// Paging applies only when RowEnd is positive; otherwise the plain SELECT runs.
			if (criteria.RowEnd > 0)
			{
				// quando for a primeira linha então usar o operador TOP
				if (criteria.RowStart == 1)
				{
					procedure = string.Format("SELECT TOP {0} * FROM dbo.SivWin_ProcedimentosEscoposSerpro_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, filter, orderBy);
				}
				else
				{
					// ROW_NUMBER needs an ORDER BY inside OVER, so "ORDER BY (SELECT NULL)" is
					// used when no sort was given. Row numbers start at 1: for rows 21 to 40, rows
					// 21 through 40 are kept.
					procedure = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SivWin_ProcedimentosEscoposSerpro_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", orderBy == string.Empty ? " ORDER BY (SELECT NULL)" : orderBy, filter, criteria.RowStart, criteria.RowEnd);
				}
			}
			else
			{
				procedure = string.Format("SELECT * FROM dbo.SivWin_ProcedimentosEscoposSerpro_View WITH (NOLOCK) {0}{1}", filter, orderBy);
			}

			#endregion

			using (SqlCommand command = cn.CreateCommand())
			{
				command.CommandType = CommandType.Text;
				command.CommandText = procedure;

				using (SafeDataReader dr = new SafeDataReader(command.ExecuteReader()))
				{
					while (dr.Read())
					{
                        // Each row becomes a child built from the reader, in the order the query
                        // returns them.
                        Add(ProcedimentoEscopoSerproViewChildInfo.Get(dr));
					}
				}
			}

			_totalRowCount = Count; // inicializa o total de linhas com a quantidade e linhas carregadas
			// definição do valor total de linhas que estão armazenadas no banco com a seguinte regra:
			if (criteria.RowStart > 0 && criteria.RowEnd > 0 && criteria.RowStart != criteria.RowEnd)
			{
				// A full window suggests more rows may exist, so the real total is queried.
				// Example: window 21 to 40 gives 20 expected rows; if 20 load, GetCount runs.
				if ((criteria.RowEnd - criteria.RowStart + 1) == Count) // somente será feito o acesso do total de linhas quando o número de linhas carregadas for igual ao número de linhas do enquadramento do filtro de acesso a estas linhas
				{
					if (criteria.RetrieveTotalRowCount)
					{
						// This goes through the DataPortal and opens its own connection while the
						// fetch connection is still open.
						_totalRowCount = GetCount(criteria.Filter);
					}
				}
				else
				{
					// A short page must be the last one, so the total is worked out. Example:
					// window 21 to 40 with 7 rows loaded gives 7 + 21 - 1 = 27.
					_totalRowCount = Count + criteria.RowStart - 1;
				}
			}
		}
		#endregion

		#region Métodos

        /*
         * Interface IReportTotalRowCount
         */
        public int TotalRowCount
        {
            // Returns the value set in ExecuteFetch; it stays 0 until a fetch has run.
            get { return _totalRowCount; }
        }

		/// <summary>
		/// Any exception from Get is passed to CatchGetBlock, which fills the returned message. In
		/// that case businessObject stays null.
		/// </summary>
		public static SI.Mensagem TryGet(string filter, out ProcedimentoEscopoSerproViewListInfo businessObject)
		{
			SI.Mensagem mensagem = new SI.Mensagem();
			businessObject = null;
			try
			{
				businessObject = Get(filter);
			}
			catch (Exception ex)
			{
				SI.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
			}
			return mensagem;
		}

        /// <summary>
        /// Same pattern as TryGet(filter), with a sort order.
        /// </summary>
        public static SI.Mensagem TryGet(string filter, string sortOrder, out ProcedimentoEscopoSerproViewListInfo businessObject)
		{
			SI.Mensagem mensagem = new SI.Mensagem();
			businessObject = null;
			try
			{
				businessObject = Get(filter, sortOrder);
			}
			catch (Exception ex)
			{
				SI.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
			}
			return mensagem;
		}

        /// <summary>
        /// Same pattern, with a row window; see ExecuteFetch for how rowStart and rowEnd are read.
        /// </summary>
        public static SI.Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out ProcedimentoEscopoSerproViewListInfo businessObject)
		{
			SI.Mensagem mensagem = new SI.Mensagem();
			businessObject = null;
			try
			{
				businessObject = Get(filter, sortOrder, rowStart, rowEnd);
			}
			catch (Exception ex)
			{
				SI.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
			}
			return mensagem;
		}

        /// <summary>
        /// Same pattern, wrapping GetById.
        /// </summary>
        public static SI.Mensagem TryGetById(Guid id, out ProcedimentoEscopoSerproViewListInfo businessObject)
        {
            SI.Mensagem mensagem = new SI.Mensagem();
            businessObject = null;
            try
            {
                businessObject = GetById(id);
            }
            catch (Exception ex)
            {
                SI.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// Same pattern; Guid.Empty for tipoVeiculoId drops the vehicle type condition.
        /// </summary>
        public static SI.Mensagem TryGetByEscopoIdTipoVeiculoId(Guid escopoId, Guid tipoVeiculoId, out ProcedimentoEscopoSerproViewListInfo businessObject)
        {
            SI.Mensagem mensagem = new SI.Mensagem();
            businessObject = null;
            try
            {
                businessObject = GetByEscopoIdTipoVeiculoId(escopoId, tipoVeiculoId);
            }
            catch (Exception ex)
            {
                SI.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// This overload filters on the scope code and the vehicle type name, not on Ids. The name
        /// is escaped and the code is written as a number.
        /// </summary>
        public static SI.Mensagem TryGetByEscopoIdTipoVeiculoId(long escopoDravolinCodigo, string tipoVeiculoNome, out ProcedimentoEscopoSerproViewListInfo businessObject)
        {
            SI.Mensagem mensagem = new SI.Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(string.Format("EscopoDravolinCodigo = {0} AND TipoVeiculoNome = '{1}'", escopoDravolinCodigo, EscaparAspas(tipoVeiculoNome)));
            }
            catch (Exception ex)
            {
                SI.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

		/// <summary>
		/// If the count fails, count stays 0 and the error is reported in the message.
		/// </summary>
		public static SI.Mensagem TryGetCount(string filter, out int count)
		{
			SI.Mensagem mensagem = new SI.Mensagem();
			count = 0;

			try
			{
				count = GetCount(filter);
			}
			catch (Exception ex)
			{
				SI.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
			}
			return mensagem;
		}


        /// <summary>
        /// Matches the Id only when its scope code is one of the two listed values. Otherwise the
        /// list comes back empty.
        /// </summary>
        public static SI.Mensagem TryGetEscopoReavaliacaoDesistencia(Guid id, out ProcedimentoEscopoSerproViewListInfo businessObject)
        {
            SI.Mensagem mensagem = new SI.Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(string.Format("Id = '{0}' AND (EscopoDravolinCodigo = 2023 OR EscopoDravolinCodigo = 2024)", id));
            }
            catch (Exception ex)
            {
                SI.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

		#endregion
		#region Internal classes for data access

        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            private string _filter = string.Empty;
            private int _count;
            public int Count
            {
                get
                {
                    return _count;
                }
            }

            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                using (SqlConnection connection = new SqlConnection(Database.MELMELINConnection))
                {
                    try
                    {
                        connection.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(connection, ex);
                    }

                    using (SqlCommand command = connection.CreateCommand())
                    {
                        string procedure = "SELECT count(*) FROM dbo.SivWin_ProcedimentosEscoposSerpro_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                        {
                            procedure += " WHERE " + _filter;
                        }

                        command.CommandType = CommandType.Text;
                        command.CommandText = procedure;

                        object val = command.ExecuteScalar();
                        if (val != null)
                        {
                            // count(*) returns an int in SQL Server, so the direct cast matches.
                            _count = (int)val;
                        }
                    }
                }
            }
        }
		#endregion
		#region Find/Create/Delete/Execute (for data access)

        [Serializable()]
        private class GetIdCommand : CommandBase
        {
            private string _filter;
            private Guid _id = Guid.Empty;
            public Guid Id
            {
                get
                {
                    return _id;
                }
            }

            public GetIdCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                using (SqlConnection connection = new SqlConnection(Database.MELMELINConnection))
                {
                    try
                    {
                        connection.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(connection, ex);
                    }

                    using (SqlCommand command = connection.CreateCommand())
                    {
                        string procedure = "SELECT Id FROM dbo.SivWin_ProcedimentosEscoposSerpro_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                        {
                            procedure += " WHERE " + _filter;
                        }

                        command.CommandType = CommandType.Text;
                        command.CommandText = procedure;

                        object val = command.ExecuteScalar();
                        if (val != null)
                        {
                            // The cast assumes the view's Id column is a uniqueidentifier.
                            _id = (Guid)val;
                        }
                    }
                }
            }
        }
		#endregion
	}
}
