using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Validation;
using OtimizaCsla;
using Csla.Data;


namespace SIV.Library.SERPRO.Tabelas.CoresSerpro {
	/// <summary>
	/// CorViewListInfo (read only list).<br/>
	/// This is a generated <see cref="CorViewListInfo"/> business object.
	/// </summary>
	[Serializable()]
	public partial class CorSerproViewListInfo : ReadOnlyListBase<CorSerproViewListInfo, CorSerproViewChildInfo> , Csla.Core.IReportTotalRowCount
	{
		private int _totalRowCount;
		#region Business Methods
		#endregion

		#region Factory Methods
		/// <summary>
		/// Construtor privado para previnir que seja instanciado esse objeto sem o uso do framework 
		/// </summary>
		private CorSerproViewListInfo() {/* require use of factory method */}

		/// <summary>
		/// Carrega a lista param SortedBindingList de <see cref="CorViewListInfo"/> utilizando o 
		/// filtro <param name = "filter"> </param> passado como parametro.
		/// </summary>
		/// <param name = "filter">Filtro do SQL para consulta dos dados.</param>
		public static CorSerproViewListInfo Get(string filter)
		{
			return Get(filter, string.Empty); 
		}	

		/// <summary>
		/// Carrega a lista param SortedBindingList de <see cref="CorViewListInfo"/> utilizando o 
		/// filtro <param name = "filter"> </param> e ordenando um campo especifico <param name="sortOrder"></param> 
		/// passados como parametro.
		/// </summary>
		/// <param name = "filter">Filtro do SQL para consulta dos dados.</param>
		/// <param name = "sortOrder">Campo que irá ordenar a consulta.</param>
		public static CorSerproViewListInfo Get(string filter, string sortOrder)
		{
            return Get(filter, sortOrder, 0, 0);
		}

        /// <summary>
        /// Versão em página para get na lista
        /// </summary>
        public static CorSerproViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            return DataPortal.Fetch<CorSerproViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

		/// <summary>
		/// Carrega a lista <see cref="CorViewListInfo"/> com o Id passado como parametro.
		/// </summary>
		/// <param name = "id">Id (primary key) do objeto a ser consultado.</param>
		/// <returns>Um objeto do tipo <see cref="CorViewListInfo"/> preenchido com os dados
		/// </returns>		
		public static CorSerproViewListInfo GetById(Guid id)
		{
			return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
		}

		/// <summary>
		/// Carrega a lista <see cref="CorViewListInfo"/> com o codigo passado como parametro.
		/// </summary>
		/// <param name = "Codigo">Key do objeto a ser consultado.</param>
		/// <returns>Um objeto do tipo <see cref="CorViewListInfo"/> preenchido com os dados
		/// </returns>	
		public static CorSerproViewListInfo GetByCodigo(string codigo) 
		{
			return Get(FilterParser.Format("Codigo = '{0}'", codigo));
		}

        /// <summary>
        /// Carrega o Id a partir do filtro passado como parametro.
        /// </summary>
        /// <param name = "filter">Filtro do SQL para consulta dos dados.</param>
        public static Guid GetId(string filter)
        {
            GetIdCommand cmd = new GetIdCommand(filter);

            cmd = DataPortal.Execute<GetIdCommand>(cmd);

            return cmd.Id;
        }

        /// <summary>
        /// Carrega a quantidade de registros a partir do filtro passado como parametro.
        /// </summary>
        /// <param name = "filter">Filtro do SQL para consulta dos dados.</param>
        public static int GetCount(string filter)
        {
            GetCountCommand cmd = new GetCountCommand(filter);

            cmd = DataPortal.Execute<GetCountCommand>(cmd);

            return cmd.Count;
        }

		/// <summary>
		/// Retorna lista ordenada de <see cref="CorViewListInfo"/>.
		/// </summary>
		public SortedBindingList<CorSerproViewChildInfo> GetSortedList()
		{
			return new SortedBindingList<CorSerproViewChildInfo>(this);
		}

		#endregion

		#region Data Access Portal

		/// <summary>
		/// Executa a operação de consulta na view de CorSerproView.
		/// </summary>
		private void DataPortal_Fetch(FilterCriteria criteria)
		{
			this.RaiseListChangedEvents = false; 		
			IsReadOnly = false;
			// Recupera a string de conexão
			using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
			{
				try
				{
					cn.Open();
				
				}
				catch (Exception ex)
				{
					// encapsula a exceção de sql
					throw new DatabaseConnectionException(cn, ex);
				}

				ExecuteFetch(cn, criteria);
			}
			IsReadOnly = true; 	
			this.RaiseListChangedEvents = true; 
		}

		private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
		{
            string clausula = string.Empty;

            if (criteria.Filter != string.Empty)
            {
                clausula = " WHERE " + criteria.Filter;
            }

            string order = string.Empty;

            if (criteria.SortOrder != string.Empty)
            {
                order = " ORDER BY " + criteria.SortOrder;
            }

            string query = string.Empty;

            if (criteria.RowEnd > 0)
            {
                // Versão que recupera páginas (início pela primeira linha)
                if (criteria.RowStart == 1)
                {
                    query = string.Format(@"SELECT TOP {0} * FROM dbo.SivWin_TabelaCorSerpro_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, clausula, order);
                }
                else // Versão que recupera páginas (início nas demais linhas)
                {
                    query = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SivWin_TabelaCorSerpro_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", order != string.Empty ? order : " ORDER BY Id", clausula, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                // Sql sem opção parcial de busca de dados
                query = string.Format(@"SELECT * FROM dbo.SivWin_TabelaCorSerpro_View WITH (NOLOCK) {0}{1}", clausula, order);
            }

			using (SqlCommand cm = cn.CreateCommand())
			{
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = query;

				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					while (dr.Read())
					{
                        this.Add(CorSerproViewChildInfo.Get(dr));
					}
				}
			}

			_totalRowCount = this.Count;

            if (criteria.RowStart > 0 && criteria.RowEnd > 0 && criteria.RowStart != criteria.RowEnd)
            {
                if (criteria.RowEnd - criteria.RowStart + 1 == this.Count)
                {
                    if (criteria.RetrieveTotalRowCount)
                    {
                        this._totalRowCount = CorSerproViewListInfo.GetCount(criteria.Filter);
                    }
                }
                else
                {
                    this._totalRowCount = this.Count + criteria.RowStart - 1;
                }
            }
        }

		#endregion

        #region ReportObject implementation

		/// <summary>
		/// Retorna um objeto do tipo <see cref="CorViewListInfo"/> a partir do Id
		/// recebido como parametro.
		/// </summary>
		/// <param name = "id">Id (primary key) do objeto a ser consultado.</param>
		/// <returns>Um objeto do tipo <see cref="CorViewChildInfo"/> preenchido com os dados.</returns>
		/// <exception cref="System.ArgumentException">Objeto do tipo <see cref="CorViewChildInfo"/> não encontrado.</exception>
		public CorSerproViewChildInfo FindBy(Guid id)
		{
			foreach (CorSerproViewChildInfo item in this)
			{  
				if (item.Id.Equals(id))
				{
					return item; 
				}
			}

            throw new ArgumentException("Elemento não encontrado na lista"); 
		}

        /// <summary>
        /// Total de registros recuperados caso consulta com RowStart e RowEnd
        /// </summary>
        public int TotalRowCount
        {
            get
            {
                return this._totalRowCount;
            }
        }
		#endregion

        #region " Static Count, Id and Exists Methods"

        /// <summary>
        /// Criteria
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public int RowStart;
            public int RowEnd;
            public bool RetrieveTotalRowCount;
            public string Filter = String.Empty;
            public string SortOrder = String.Empty;

            /// <summary>
            /// Criteria
            /// </summary>
            /// <param name="filter">Filter</param>
            /// <param name="sortOrder">SortOrder</param>
            /// <param name="rowStart">RowStart</param>
            /// <param name="rowEnd">RowEnd</param>
            /// <param name="retrieveTotalRowCount">RetrieveTotalRowCount</param>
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
        /// GetCount
        /// </summary>
        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            private int _count = 0;

            /// <summary>
            /// Count
            /// </summary>
            public int Count
            {
                get
                {
                    return _count;
                }
            }

            private string _filter = String.Empty;

            /// <summary>
            /// GetCount
            /// </summary>
            /// <param name="filter">Filter do carregamento da lista</param>
            public GetCountCommand(string filter)
            {
                this._filter = filter;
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
                        string sql = "SELECT count(*) FROM dbo.SivWin_TabelaCorSerpro_View WITH (NOLOCK)";
                        if (_filter != String.Empty)
                        {
                            sql += " WHERE " + _filter;
                        }

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = sql;

                        object count = cm.ExecuteScalar();

                        if (count != null)
                        {
                            _count = (int)count;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// GetId
        /// </summary>
        [Serializable()]
        private class GetIdCommand : CommandBase
        {
            private string _filter;

            /// <summary>
            /// Id
            /// </summary>
            public Guid Id
            {
                get
                {
                    return _id;
                }
            }

            private Guid _id = Guid.Empty;

            /// <summary>
            /// GetId
            /// </summary>
            /// <param name="filter">Filter do carregamento da lista</param>
            public GetIdCommand(string filter)
            {
                this._filter = filter;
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
                        string sql = "SELECT Id FROM dbo.SivWin_TabelaCorSerpro_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            sql += " WHERE " + _filter;
                        }

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = sql;

                        object id = cm.ExecuteScalar();

                        if (id != null)
                        {
                            _id = (Guid)id;
                        }
                    }
                }
            }
        }

        #endregion " Static Count, Id and Exists Methods "
    }
}
