using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIV.Library.UsuariosUgcBiometria
{
    /// <summary>
    /// ResponsavelTecnicoViewList (read only list).<br/>
    /// This is a generated base class of <see cref="ResponsavelTecnicoViewList"/> business object.
    /// </summary>
    /// <remarks>
    /// This class is a root collection.
    /// </remarks>
    [Serializable]
    public partial class ResponsavelTecnicoViewListInfo : ReadOnlyListBase<ResponsavelTecnicoViewListInfo, ResponsavelTecnicoViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region Properties

        private Int32 _totalRowCount;

        #endregion

        #region Constructor

        private ResponsavelTecnicoViewListInfo()
        { /* require use of factory method */ }
		
		/// <summary>
		/// Popula uma lista de objetos.
		/// </summary>
		public static ResponsavelTecnicoViewListInfo Get()
        {
            return Get(String.Empty, String.Empty);
        }

        /// <summary>
        /// Popula uma lista de objetos com base em uma expressão where.
        /// </summary>
        /// <param name="filter">Expressão where</param>
        /// <returns>Uma lista de objetos</returns>
        public static ResponsavelTecnicoViewListInfo Get(string filter)
        {
            return Get(filter, String.Empty);
        }

        /// <summary>
        /// Popula uma lista de objetos com base em uma expressão where e um campo para ordenação.
        /// </summary>
        /// <param name="filter">Expressão where</param>
        /// <param name="sortOrder">Campo para ordenação. Ex: Nome asc, DataCadastro desc</param>
        /// <returns>Uma lista de objetos</returns>
        public static ResponsavelTecnicoViewListInfo Get(string filter, string sortOrder)
        {
            return DataPortal.Fetch<ResponsavelTecnicoViewListInfo>(new FilterCriteria(filter, sortOrder, 0, 0, false));
        }

        /// <summary>
        /// Popula uma lista de objetos com base em uma expressão where, um campo para ordenação, linha inicial, linha final e se deseja retornar o total registros encontrados.
        /// </summary>
        /// <param name="filter">Expressão where</param>
        /// <param name="sortOrder">Campo para ordenação. Ex: Nome asc, DataCadastro desc</param>
        /// <param name="rowStart">Número da linha para iniciar o retorno dos registros</param>
        /// <param name="rowEnd">Número da linha para finalizar o retorno dos registros</param>
        /// <returns>Uma lista de objetos</returns>
        public static ResponsavelTecnicoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            if (rowStart == 0)
                throw new Exception("RowStart deve ser maior que 0");
            if (rowEnd < rowStart)
                throw new Exception("RowEnd deve ser maior que RowStart");
            if (sortOrder == String.Empty)
                throw new Exception("SortOrder deve ser informado");
            return DataPortal.Fetch<ResponsavelTecnicoViewListInfo>(new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));
        }
		
        /// <summary>
        /// Converte a lista em um <see cref="SortedBindingList" />.
        /// </summary>
        /// <returns>Uma referência a lista ordenada.</returns>
        public SortedBindingList<ResponsavelTecnicoViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<ResponsavelTecnicoViewChildInfo>(this);
        }

        /// <summary>
        /// Retorna o número de registros encontrados.
        /// </summary>
        /// <returns>Número de registros encontrados</returns>
        public static int GetCount()
        {
            return GetCount(String.Empty);
        }

        /// <summary>
        /// Retorna o número de registros encontrados com base em uma expressão where.
        /// </summary>
        /// <param name="filter">Expressão where</param>
        /// <returns>Número de registros encontrados</returns>
        public static int GetCount(string filter)
        {
            return DataPortal.Execute(new GetCountCommand(filter)).Count;
        }

        /// <summary>
        /// Retorna o ID do primeiro registro encontrado com base em uma expressão where.
        /// </summary>
        /// <param name="filter">Expressão where</param>
        /// <returns>ID do registro encontrado</returns>
        public static int GetId(string filter)
        {
            return DataPortal.Execute(new GetIdCommand(filter)).Id;
        }

        #endregion

        #region Data Access Portal

		 /// <summary>
		/// Carrega a lista com dados.
		/// </summary>
		/// <param name="criteria">Filtro, ordenação, paginação.</param>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            this.RaiseListChangedEvents = false;
            this.IsReadOnly = false;
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                cn.Open();
                ExecuteFetch(cn, criteria);
            }
            this.IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }
		
		
        /// <summary>
        /// Le os dados da view passando o filtro e a ordenação.
        /// </summary>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
        	string whereClause = string.Empty;
            if (criteria.Filter != string.Empty)
            {
                whereClause = " WHERE " + criteria.Filter;
            }
            string sortOrderClause = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                sortOrderClause = " ORDER BY " + criteria.SortOrder;
            }
            string commandText = string.Empty;
            if (criteria.RowEnd > 0)
            {
                commandText = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.ViewResponsaveisTecnicosLaudo WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", sortOrderClause, whereClause, criteria.RowStart, criteria.RowEnd);
            }
            else
            {
                commandText = string.Format("SELECT * FROM dbo.ViewResponsaveisTecnicosLaudo WITH (NOLOCK) {0}{1}", whereClause, sortOrderClause);
            }
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = commandText;
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(ResponsavelTecnicoViewChildInfo.Get(dr));
                    }
                }
            }
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                    this._totalRowCount = GetCount(criteria.Filter);
            }
            else
            {
                this._totalRowCount = this.Count;
            }
        }

        /// <summary>
        /// Verifica se um ID existe na coleção.
        /// </summary>
        /// <param name="id">Id para pesquisa</param>
        /// <returns>Item encontrado</returns>
        public ResponsavelTecnicoViewChildInfo FindBy(int id)
        {
            foreach (ResponsavelTecnicoViewChildInfo item in this)
            {
                if (item.Id == id) { return item; }
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }

		/// <summary>
		/// Total de registros.
		/// </summary>
		/// <value>Total de registros na lista.</value>
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }
		
		[Serializable]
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
		
        /// <summary>
        /// Command para execução da contagem de registros no backend.
        /// </summary>
        [Serializable]
        private class GetCountCommand : CommandBase
        {
            private int _count;
            public Int32 Count
            {
                get { return _count; }
            }
			
			private string _filter = string.Empty;
            public GetCountCommand(string filter)
            {
                _filter = filter;
            }


            /// <summary>
            /// Override DataPortal_Execute to load properties
            /// </summary>
            protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
                {
                    cn.Open();
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string query = "SELECT count(*) FROM dbo.ViewResponsaveisTecnicosLaudo WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            query = query + " WHERE " + _filter;
                        }
                        cm.CommandType = CommandType.Text;
                        cm.CommandText = query;
                        object obj = cm.ExecuteScalar();
                        if (obj != null)
                        {
                            _count = (int)obj;
                        }
                    }
                }
            }
        }
		
        /// <summary>
        /// Command para execução da recupeação do primeiro ID de registro no backend.
        /// </summary>
        [Serializable]
        private class GetIdCommand : CommandBase
        {
            private int _id;
            public Int32 Id
            {
                get { return _id; }
            }
			
			private string _filter;
            public GetIdCommand(string filter)
            {
                _filter = filter;
            }


            /// <summary>
            /// Override DataPortal_Execute to load properties
            /// </summary>
            protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
                {
                    cn.Open();
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string query = "SELECT Id FROM dbo.ViewResponsaveisTecnicosLaudo WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            query = query + " WHERE " + _filter;
                        }
                        cm.CommandType = CommandType.Text;
                        cm.CommandText = query;
                        object obj = cm.ExecuteScalar();
                        if (obj != null)
                        {
                            _id = (int)obj;
                        }
                    }
                }
            }
        }
		
		#endregion
    }
}
