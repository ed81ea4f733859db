using System;
using System.Security;
using System.Data;
using System.Data.SqlClient;

using Csla;
using Csla.Core;
using Csla.Data;

using OtimizaCsla;
using OtimizaCore = OtimizaCoreSF;

namespace SIV.Library.Versoes
{
    /// <summary>
    /// Lista de objetos de negócio apenas de leitura utilizada para relatórios e consultas no sistema.
    /// </summary>
    [Serializable()]
    public class VersaoViewListInfo : ReadOnlyListBase<VersaoViewListInfo,VersaoViewChildInfo>, IReportTotalRowCount
    {
        #region Membros da Classe

        #region Métodos Básicos do Objeto

        /// <summary>
        /// Construtor.
        /// </summary>
        private VersaoViewListInfo()
        { /* Require use of factory methods */ }

        /// <summary>
        /// Obtém uma lista de objetos existente com base nos parâmetros informados.
        /// </summary>
        /// <param name="filter">Critério de Filtragem dos objetos retornados no WHERE da consulta principal (tabela principal)</param>
        /// <returns>Uma lista de objetos correspondente Versao existentes na base de dados com base nos filtros informados.</returns>
        public static VersaoViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        /// <summary>
        /// Obtém uma lista de objetos existente com base nos parâmetros informados.
        /// </summary>
        /// <param name="sortOrder">Ordenação utilizada para envio dos dados para o View</param>
        /// <param name="filter">Critério de Filtragem dos objetos retornados no WHERE da consulta principal (tabela principal)</param>
        /// <returns>Uma lista de objetos correspondente Versao existentes na base de dados com base nos filtros informados.</returns>
        public static VersaoViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

        /// <summary>
        /// Obtém uma lista de objetos existente com base nos parâmetros informados.
        /// </summary>
        /// <param name="filter">Critério de Filtragem dos objetos retornados no WHERE da consulta principal (tabela principal)</param>
        /// <param name="sortOrder">Ordenação utilizada para envio dos dados para o View</param>
        /// <param name="rowStart">Ordem da primeira linha retornada pela consulta (execução de um Row_Number no SELECT principal, ou seja, na tabela principal)</param>
        /// <param name="rowEnd">Ordem da última linha retornada pela consulta (execução de um Row_Number no SELECT principal, ou seja, na tabela principal)</param>
        /// <returns>Uma lista de objetos correspondente Versao existentes na base de dados com base nos filtros informados.</returns>
        public static VersaoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            return DataPortal.Fetch<VersaoViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        /// <summary>
        /// Obtém um objeto existente a partir de seu identificador e utilizado para view.
        /// </summary>
        /// <param name="id">Identificador único do registro na base de dados.</param>
        /// <returns>Um objeto Versao existente com base no identificador informado.</returns>
        public static VersaoViewListInfo GetById(Guid id)
        {
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        /// <summary>
        /// Obtém o primeiro identificador único de acordo com os critérios de filtragem definidos.
        /// </summary>
        /// <param name="filter">Critério de Filtragem dos objetos retornados no WHERE da consulta principal (tabela principal)</param>
        /// <returns>O identificador único do primeiro registro retornado na consulta com os filtros estabelecidos.</returns>
        public static Guid GetId(string filter)
        {
            GetIdCommand obj = new GetIdCommand(filter);
            obj = DataPortal.Execute<GetIdCommand>(obj);
            return obj.Id;
        }

        /// <summary>
        /// Obtém o número de registros existentes com a consulta principal de acordo com os filtros informados.
        /// </summary>
        /// <param name="filter">Critério de Filtragem dos objetos retornados no WHERE da consulta principal (tabela principal)</param>
        /// <returns>Número de registros existentes com a consulta principal de acordo com os filtros informados.</returns>
        public static int GetCount(string filter)
        {
            GetCountCommand obj = new GetCountCommand(filter);
            obj = DataPortal.Execute<GetCountCommand>(obj);
            return obj.Count;
        }

        /// <summary>
        /// Obtém a lista de objetos existentes através do retorno de <see cref="VersaoViewListInfo.Get"/> no formato de coleção indexada no tipo SortedBindingList permitindo ao Controller configurar os atributos de exibição dos itens (SortDirection e SortList).
        /// </summary>
        /// <returns>Coleção indexada no formato SortedBindingList</returns>
        public SortedBindingList<VersaoViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<VersaoViewChildInfo>(this);
        }

        #endregion
        #region Fetch do Objeto
        /// <summary>
        /// Executa o procedimento de preenchimento do(s) objeto(s) seguindo os passos:
        /// 1) Abre a conexão com a base de dados
        /// 2) Executa método que preenche o vetor de dados
        /// 3) Fecha a conexão com a base de dados
        /// </summary>
        /// <param name="criteria">Conjunto de parâmetros de busca que farão parte da cláusula WHERE do SELECT principal da busca na base (tabela principal)</param>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            RaiseListChangedEvents = false;
            IsReadOnly = false;

            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                try { cn.Open(); }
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
        /// Executa o comando de busca na base de dados.
        /// </summary>
        /// <param name="cn">Conexão com a base de dados.</param>
        /// <param name="criteria">Conjunto de parâmetros de busca que farão parte da cláusula WHERE do SELECT principal da busca na base.</param>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string SQLWhere = string.Empty;
            string SQLOrderBy = string.Empty;
            string SQL = string.Empty;

            if (criteria.Filter != string.Empty) SQLWhere = " WHERE " + criteria.Filter;
            if (criteria.SortOrder != string.Empty) SQLOrderBy = " ORDER BY " + criteria.SortOrder;

            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    SQL = string.Format("SELECT TOP {0} * FROM dbo.ViewVersao WITH (NOLOCK) {1}{2}", criteria.RowEnd, SQLWhere, SQLOrderBy);
                }
                else
                {
                    SQL = string.Format(
                        "SELECT TOP {3} * FROM " +
                        "(SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.ViewVersao WITH (NOLOCK) {1}) as Result " +
                        "WHERE Row >= {2} AND Row <= {3}"
                        , SQLOrderBy != string.Empty ? SQLOrderBy : " ORDER BY (SELECT NULL)", SQLWhere, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                SQL = string.Format("SELECT * FROM dbo.ViewVersao WITH (NOLOCK) {0}{1}"
                                        , SQLWhere, SQLOrderBy);
            }

            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = SQL;
                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(VersaoViewChildInfo.Get(dr));
                    }
                }
            } // fin using command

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
        #region Pesquisa

        /// <summary>
        /// Retorna o elemento correspondente no vetor de elementos com base no seu identificador único.
        /// </summary>
        /// <param name="id">Identificador único do registro na base de dados.</param>
        /// <returns>Instância do objeto no vetor de dados.</returns>
        public VersaoViewChildInfo FindBy(Guid id)
        {
            foreach (VersaoViewChildInfo item in this)
            {
                if (item.Id.Equals(id))
                {
                    return item;
                }
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }


        #endregion // fin Pesquisa
        #endregion // fim dos métodos básicos
        #region Totalizador de Registros da Lista

        /// <summary>
        /// Quantidade de linhas retornadas por uma busca
        /// </summary>
        private int _totalRowCount;
        /// <summary>
        /// Total de registros upadrão retornados do SGBD
        /// </summary>
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        #endregion
        #region Critérios de Busca

        /// <summary>
        /// Critérios de busca e view da lista de dados de acesso à aplicação.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            /// <summary>
            /// Primeira linha retornada na execução da consulta à base de dados (indica retorno parcial de registros)
            /// </summary>
            public int RowStart;
            /// <summary>
            /// Última linha retornada na execução da consulta à base de dados (indica retorno parcial de registros)
            /// </summary>
            public int RowEnd;
            /// <summary>
            /// Determina se deverá ser efetuado um novo SELECT na tabela indicando o número total de registros com os filtros de WHERE na base de dados
            /// </summary>
            public bool RetrieveTotalRowCount;
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;

            /// <summary>
            /// Construtor para a criação dos filtros.
            /// </summary>
            /// <param name="filter">Filtro a ser aplicado na consulta</param>
            /// <param name="sortOrder">Ordenação dos registros na consulta</param>
            /// <param name="rowStart">Primeiro registro a ser retornado na consulta</param>
            /// <param name="rowEnd">Último registro a ser retornado na consulta</param>
            /// <param name="retrieveTotalRowCount">Determina se é para executar o SELECT de total de linhas na base de dados</param>
            public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
            {
                Filter = filter;
                SortOrder = sortOrder;
                RowStart = rowStart;
                RowEnd = rowEnd;
                RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }

        #region GetCountCommand

        /// <summary>
        /// Comando para a busca do total de registros existents na tabela principal de acordo com os filtros informados.
        /// </summary>
        [Serializable()]
        private class GetCountCommand : CommandBase
        {

            private int _count;
            /// <summary>
            /// Quantidade total de registros retornados em uma busca.
            /// </summary>
            public int Count
            {
                get { return _count; }
            }

            private string _filter = string.Empty;

            /// <summary>
            /// Construtor da busca.
            /// </summary>
            /// <param name="filter">Filtros a serem aplicados na consulta.</param>
            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            /// <summary>
            /// Executa o comando de busca em memória.
            /// </summary>
            protected override void DataPortal_Execute()
            {
                using (var cn = new SqlConnection(Database.MELMELINConnection))
                {
                    try { cn.Open(); }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cn, ex);
                    }

                    using (var cm = cn.CreateCommand())
                    {
                        var SQL = "SELECT count(*) FROM dbo.ViewVersao WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            SQL += " WHERE " + _filter;
                        }

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = SQL;
                        object item = cm.ExecuteScalar();
                        if (item != null)
                        {
                            _count = (int)item;
                        }
                    } // fin using command
                }
            }
        }

        #endregion

        #region GetIdCommand

        /// <summary>
        /// Comando de busca do identificador único do primeiro registro retornado pelo comando de busca.
        /// </summary>
        [Serializable()]
        private class GetIdCommand : CommandBase
        {

            private Guid _id = Guid.Empty;
            /// <summary>
            /// Identificador único do primeiro registro de uma consulta.
            /// </summary>
            public Guid Id
            {
                get { return _id; }
            }

            private string _filter;

            /// <summary>
            /// Construtor do comando de busca.
            /// </summary>
            /// <param name="filter">Filtros a serem aplicados na consulta.</param>
            public GetIdCommand(string filter)
            {
                _filter = filter;
            }

            /// <summary>
            /// Executa o comando.
            /// </summary>
            protected override void DataPortal_Execute()
            {
                using (var cn = new SqlConnection(Database.MELMELINConnection))
                {
                    try { cn.Open(); }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cn, ex);
                    }

                    using (var cm = cn.CreateCommand())
                    {
                        var SQL = "SELECT Id FROM dbo.ViewVersao WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            SQL += " WHERE " + _filter;
                        }

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = SQL;
                        object item = cm.ExecuteScalar();
                        if (item != null)
                        {
                            _id = (Guid)item;
                        }
                    } // fin using command
                }
            }
        }

        #endregion
        #endregion

        #region Métodos de Busca

        /// <summary>
        /// Retorna a lista de todas versões existentes na tabela en Ordem Decrescente
        /// </summary>
        /// <returns></returns>
        public static VersaoViewListInfo GetListaVersoesOrdenada()
        {
            return VersaoViewListInfo.Get(String.Empty, "AtualizadoDataHora desc");
        }

        /// <summary>
        /// Retorna a última versao
        /// </summary>
        /// <param name="businessObject"></param>
        /// <returns></returns>
        public static OtimizaCore.Mensagem TryGetUltimaVersao(out VersaoViewListInfo businessObject)
        {
            OtimizaCore.Mensagem message = new OtimizaCore.Mensagem();
            businessObject = null;

            try
            {
                var businessObjectReturn = VersaoViewListInfo.Get(String.Empty, "AtualizadoDataHora DESC", 1,1);

                businessObject = businessObjectReturn;
            }
            catch (Exception ex)
            {
                OtimizaCore.ExceptionHandlerBlock.CatchGetBlock(ex, ref message);
            }


            return message;
        }

        #endregion

    } // fim da classe

} // fim do namespace
