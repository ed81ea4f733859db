using System;
using Csla;
using Csla.Core;
using Csla.Data;
using System.Data.SqlClient;
using OtimizaCoreSF;
using OtimizaCsla;

namespace SIV.Library.SERPRO.Tabelas.DefeitosSerpro
{
    [Serializable()]
    public class DefeitoSerproViewListInfo : ReadOnlyListBase<DefeitoSerproViewListInfo, DefeitoSerproViewChildInfo>, IReportTotalRowCount
    {
        #region Business Properties and Methods
        private int _totalRowCount;

        /// <summary>
        /// Retorna a quantidade de itens que a pesquisa retornaria, caso não houve os parâmetros
        /// RowStart e RowEnd
        /// </summary>
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        /// <summary>
        /// Retorna a lista ordenável com os elementos
        /// </summary>
        /// <returns>Lista ordenável</returns>
        public SortedBindingList<DefeitoSerproViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<DefeitoSerproViewChildInfo>(this);
        }

        /// <summary>
        /// Obtém o elemento da lista a partir do Id
        /// </summary>
        /// <param name="id">Id do elemento desejado</param>
        /// <returns>Elemento encontrado</returns>
        public DefeitoSerproViewChildInfo FindBy(Guid id)
        {
            foreach (DefeitoSerproViewChildInfo item in this)
            {
                if (item.Id.Equals(id))
                    return item;
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }
        #endregion

        #region Factory Methods
        /// <summary>
        /// Obtém a lista de acordo com o valor desejado
        /// </summary>
        /// <param name="filter">Critério de pesquisa</param>
        /// <returns>Lista com os elementos recuperados</returns>
        public static DefeitoSerproViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        /// <summary>
        /// Obtém a lista de acordo com o valor desejado e a ordenação escolhida
        /// </summary>
        /// <param name="filter">Critério de pesquisa</param>
        /// <param name="sortOrder">Ordeção desejada</param>
        /// <returns>Lista com os elementos recuperados</returns>
        public static DefeitoSerproViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

        /// <summary>
        /// Obtém a lista de acordo com o valor desejado e a ordenação escolhida
        /// </summary>
        /// <param name="filter">Critério de pesquisa</param>
        /// <param name="sortOrder">Ordeção desejada</param>
        /// <param name="rowStart">Primeira linha</param>
        /// <param name="rowEnd">Última linha</param>
        /// <returns>Lista com os elementos recuperados</returns>
        public static DefeitoSerproViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            FilterCriteria critieria = new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart,
                rowEnd, true);
            return DataPortal.Fetch<DefeitoSerproViewListInfo>(critieria);
        }
        /// <summary>
        /// Obtém um elemento a partir do Id
        /// </summary>
        /// <param name="id">Id do elemento desejado</param>
        /// <returns>Lista com o elemento</returns>
        public static DefeitoSerproViewListInfo GetById(Guid id)
        {
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }
        /// <summary>
        /// Obtém um elemento a partir do codigo
        /// </summary>
        /// <param name="codigo">Codigo do elemento desejado</param>
        /// <returns>Lista com o elemento</returns>
        public static DefeitoSerproViewListInfo GetByCodigo(string codigo)
        {
            return Get(FilterParser.Format("Codigo = '{0}'", codigo));
        }
        /// <summary>
        /// Obtém um elemento a partir do codigo
        /// </summary>
        /// <param name="codigo">Codigo do elemento desejado</param>
        /// <returns>Lista com o elemento</returns>
        public static DefeitoSerproViewListInfo GetByCodigoDefeito(string codigo)
        {
            return Get(FilterParser.Format("Codigo = '{0}' AND Grupo = 0 AND Elemento = 0", codigo));
        }
        public static DefeitoSerproViewListInfo GetPorGrupoSubGrupo(string grupo, string elemento)
        {
            string filter = string.Empty;

            if (grupo.Equals(string.Empty))
            {
                filter += " Elemento=0 AND Grupo=1 ORDER BY Ordem";
            }
            else if (elemento.Equals(string.Empty))
            {
                filter += string.Format("Codigo like '{0}.%' AND Elemento=1 ORDER BY CODIGO", grupo.Replace("'", "''"));
            }
            else
            {
                filter += string.Format("Codigo like '{0}.%' AND Elemento=0 ORDER BY CODIGO", elemento.Replace("'", "''"));
            }
            return Get(filter);
        }
        /// <summary>
        /// Obtém o Id do primeiro elemento da lista recuperada pelo filtro
        /// </summary>
        /// <param name="filter">Filtro desejado</param>
        /// <returns>Primeiro Id da lista recuperada pelo filtro</returns>
        public static Guid GetId(string filter)
        {
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        /// <summary>
        /// Obtém o total de registros de acordo com as regras de filtro
        /// </summary>
        /// <param name="filter">As regras do filtro</param>
        public static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        #endregion

        #region Criteria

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
        #endregion

        #region Data Access
        private DefeitoSerproViewListInfo()
        { /* require use of factory methods */ }

        /// <summary>
        /// Obtém uma lista de acordo com os valores enviados como parâmetro
        /// </summary>
        /// <param name="criteria">Parâmetros de pesquisa</param>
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

                // faz realmente o fetch
                ExecuteFetch(cn, criteria);
            }

            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Realiza as operações para efetuar a leitura dos dados
        /// </summary>
        /// <param name="cn">Objeto de conexão de dados</param>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            // cria o filtro SQL
            string filter = string.Empty;
            if (criteria.Filter != string.Empty)
                filter = " WHERE " + criteria.Filter;

            string orderBy = string.Empty;
            if (criteria.SortOrder != string.Empty)
                orderBy = " ORDER BY " + criteria.SortOrder;

            string sql = string.Empty;

            // realiza a consulta, levando em consideração que serão apresentados apenas alguns registros
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    sql = string.Format("SELECT TOP {0} * FROM dbo.SivWin_TabelaDefeitoSerpro_View WITH (NOLOCK) {1}{2}",
                        criteria.RowEnd,
                        filter,
                        orderBy);
                }
                else
                {
                    sql = string.Format(
                        "SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, " +
                        "* FROM dbo.SivWin_TabelaDefeitoSerpro_View WITH (NOLOCK) {1}) as Result " +
                        "WHERE Row >= {2} AND Row <= {3}",
                        orderBy != string.Empty ? orderBy : " ORDER BY Id", filter, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                sql = string.Format("SELECT * FROM dbo.SivWin_TabelaDefeitoSerpro_View WITH (NOLOCK) {0}{1}",
                    filter,
                    orderBy);
            }

            // trata a fonte de informação
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = sql;

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        Add(DefeitoSerproViewChildInfo.Get(dr));
                    }
                }
            }

            // recupera o número total de páginas
            _totalRowCount = this.Count;
            if ((criteria.RowStart > 0) && (criteria.RowEnd > 0) && (criteria.RowStart != criteria.RowEnd))
            {
                // verifica se a quantidade de registros é igual a de exibição
                if ((criteria.RowEnd - criteria.RowStart + 1) == Count)
                {
                    // verifica se é para retornar o total de registros
                    if (criteria.RetrieveTotalRowCount)
                    {
                        _totalRowCount = GetCount(criteria.Filter);
                    }
                }
                else
                {
                    _totalRowCount = this.Count + (criteria.RowStart - 1);
                }
            }
        }
        /// <summary>
        /// Valida a classe de persistência tentando recuperar os dados a partir do filtro enviado 
        /// sem o disparo de uma exceção.
        /// </summary>
        /// <param name="filter">Filtro para realizar a pesquisa</param>
        /// <param name="businessObject">Objeto de persistência</param>
        /// <returns>
        /// Menssagem de erro caso não seja possível recuperar os dados a partir do filtro 
        /// enviado.
        /// </returns>
        public static Mensagem TryGet(string filter, out DefeitoSerproViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();

            businessObject = null;
            try
            {
                businessObject = Get(filter);
            }
            catch (Exception erro)
            {
                ExceptionHandlerBlock.CatchGetBlock(erro, ref msg);
            }
            return msg;
        }

        /// <summary>
        /// Valida a classe de persistência tentando recuperar os dados a partir do filtro enviado 
        /// e a ordenação desejada sem o disparo de uma exceção.
        /// </summary>
        /// <param name="filter">Filtro para realizar a pesquisa</param>
        /// <param name="sortOrder">Ordenação dos dados recuperados</param>
        /// <param name="businessObject">Objeto de persistência</param>
        /// <returns>
        /// Menssagem de erro caso não seja possível recuperar os dados a partir do filtro 
        /// enviado.
        /// </returns>
        public static Mensagem TryGet(string filter, string sortOrder, out DefeitoSerproViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();

            businessObject = null;
            try
            {
                businessObject = Get(filter, sortOrder);
            }
            catch (Exception erro)
            {
                ExceptionHandlerBlock.CatchGetBlock(erro, ref msg);
            }
            return msg;
        }

        /// <summary>
        /// Valida a classe de persistência tentando recuperar os dados a partir do filtro enviado 
        /// e a ordenação desejada sem o disparo de uma exceção.
        /// </summary>
        /// <param name="filter">Filtro para realizar a pesquisa</param>
        /// <param name="sortOrder">Ordenação dos dados recuperados</param>
        /// <param name="rowStart">Linha inicial</param>
        /// <param name="rowEnd">Linha Final</param>
        /// <param name="businessObject">Objeto de persistência</param>
        /// <returns>
        /// Menssagem de erro caso não seja possível recuperar os dados a partir do filtro 
        /// enviado.
        /// </returns>
        public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out DefeitoSerproViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();

            businessObject = null;
            try
            {
                businessObject = Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception erro)
            {
                ExceptionHandlerBlock.CatchGetBlock(erro, ref msg);
            }
            return msg;
        }
        /// <summary>
        /// Valida a classe de persistência tentando recuperar o elemento do "id" enviado 
        /// sem o disparo de uma exceção.
        /// </summary>
        /// <param name="id">Id do elemento a ser recuperado</param>
        /// <param name="businessObject">Objeto de persistência</param>
        /// <returns>
        /// Menssagem de erro caso não seja possível recuperar os dados a partir do filtro 
        /// enviado.
        /// </returns>
        public static Mensagem TryGetById(Guid id, out DefeitoSerproViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();

            businessObject = null;
            try
            {
                businessObject = GetById(id);
            }
            catch (Exception erro)
            {
                ExceptionHandlerBlock.CatchGetBlock(erro, ref msg);
            }
            return msg;
        }
        /// <summary>
        /// Valida a classe de persistência tentando recuperar o elemento do "codigo" enviado 
        /// sem o disparo de uma exceção.
        /// </summary>
        /// <param name="codigo">codigo do elemento a ser recuperado</param>
        /// <param name="businessObject">Objeto de persistência</param>
        /// <returns>
        /// Menssagem de erro caso não seja possível recuperar os dados a partir do filtro 
        /// enviado.
        /// </returns>
        public static Mensagem TryGetByCodigo(string codigo, out DefeitoSerproViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();

            businessObject = null;
            try
            {
                businessObject = GetByCodigo(codigo);
            }
            catch (Exception erro)
            {
                ExceptionHandlerBlock.CatchGetBlock(erro, ref msg);
            }
            return msg;
        }
        /// <summary>
        /// Valida a classe de persistência tentando recuperar o elemento do "codigo" enviado 
        /// sem o disparo de uma exceção.
        /// </summary>
        /// <param name="codigo">codigo do elemento a ser recuperado</param>
        /// <param name="businessObject">Objeto de persistência</param>
        /// <returns>
        /// Menssagem de erro caso não seja possível recuperar os dados a partir do filtro 
        /// enviado.
        /// </returns>
        public static Mensagem TryGetByCodigoDefeito(string codigo, out DefeitoSerproViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();

            businessObject = null;
            try
            {
                businessObject = GetByCodigoDefeito(codigo);
            }
            catch (Exception erro)
            {
                ExceptionHandlerBlock.CatchGetBlock(erro, ref msg);
            }
            return msg;
        }
        public static Mensagem TryGetPorGrupoSubGrupo(string grupo, string elemento, out DefeitoSerproViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();

            businessObject = null;
            try
            {
                businessObject = GetPorGrupoSubGrupo(grupo, elemento);
            }
            catch (Exception erro)
            {
                ExceptionHandlerBlock.CatchGetBlock(erro, ref msg);
            }
            return msg;
        }
        /// <summary>
        /// Valida a classe de persistência tentando recuperar a quantidade de registros sem 
        /// o disparo de uma exceção.
        /// </summary>
        /// <param name="filter">Filtro para realizar a pesquisa</param>
        /// <param name="count">Quantidade de registros</param>
        /// <returns>
        /// Menssagem de erro caso não seja possível recuperar os dados a partir do filtro 
        /// enviado.
        /// </returns>
        public static Mensagem TryGetCount(string filter, out int count)
        {
            Mensagem msg = new Mensagem();

            count = 0;

            try
            {
                count = GetCount(filter);
            }
            catch (Exception erro)
            {
                ExceptionHandlerBlock.CatchGetBlock(erro, ref msg);
            }
            return msg;
        }
        #endregion // Data Access

        #region GetIdCommand - Recupera o primeiro Id de acordo com o filtro desejado

        [Serializable]
        private class GetIdCommand : CommandBase
        {
            public Guid Id
            {
                get { return _id; }
            }
            private Guid _id = Guid.Empty;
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

                    // trata a fonte de informação
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string sql = "SELECT Id FROM dbo.SivWin_TabelaDefeitoSerpro_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            sql += " WHERE " + _filter;
                        }

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = sql;

                        object r = cm.ExecuteScalar();
                        if (r != null)
                            _id = (Guid)r;
                    }
                }
            }
        }
        #endregion // GetId

        #region GetCountCommand - Recupera a quantidade de registros de acordo com as regras de filtro

        [Serializable]
        private class GetCountCommand : CommandBase
        {
            private string _filter = string.Empty;

            public int Count
            {
                get { return _count; }
            }
            private int _count;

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

                    // trata a fonte de informação
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string sql = "SELECT count(*) FROM dbo.SivWin_TabelaDefeitoSerpro_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            sql += " WHERE " + _filter;
                        }

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = sql;

                        object r = cm.ExecuteScalar();
                        if (r != null)
                            _count = (int)r;
                    }
                }
            }
        }
        #endregion // GetCountCommand
    }
}
