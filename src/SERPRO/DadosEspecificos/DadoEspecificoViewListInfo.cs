using System;
using System.Linq;
using Csla;
using Csla.Data;
using System.Data;
using System.Data.SqlClient;
using OtimizaCoreSF;
using OtimizaCsla;

namespace SIV.Library.SERPRO.DadosEspecificos
{
    /// <summary>
    /// Lista somente leitura de Registros de DADOS ESPECIFICOS - Tela Modal de DadosEspecificos.
    /// <para>A visão fiel de SIVWin_DadosEspecificosSerpro_List é SivWin_DadosEspecificosSerpro_View</para>
    /// </summary>
    [Serializable]
    public class DadoEspecificoViewListInfo : Csla.ReadOnlyListBase<DadoEspecificoViewListInfo, DadoEspecificoViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region Construtor
        /// <summary>
        /// Construtor privado para obrigar o uso dos métodos factory.
        /// </summary>
        private DadoEspecificoViewListInfo()
        { /* require use of factory method */ }
        #endregion
        #region Métodos de Recuperação
        /// <summary>
        /// Obtém um lista geral pelo filtro.
        /// </summary>
        /// <param name="filter">Expressão NHibernate com critérios de filtragem. Ex: Descricao like 'MELMELIN%'</param>
        public static DadoEspecificoViewListInfo Get(string filter)
        {
            return Get(filter, String.Empty);
        }
        /// <summary>
        /// Obtém um lista geral pelo filtro em uma ordenação principal.
        /// </summary>
        /// <param name="filter">Expressão NHibernate com critérios de filtragem. Ex: Descricao like 'MELMELIN%'</param>
        /// <param name="sortOrder">Colunas para ordenação Ex:. Descricao DESC, Modelo</param>
        public static DadoEspecificoViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }
        /// <summary>
        /// Obtém um lista geral pelo filtro em uma ordenação principal e um range de linhas do resultset
        /// </summary>
        /// <param name="filter">Expressão NHibernate com critérios de filtragem. Ex: Descricao like 'MELMELIN%'</param>
        /// <param name="sortOrder">Colunas para ordenação Ex:. Descricao DESC, Modelo</param>
        /// <param name="rowStart">Row inicial para o range de busca. Ex: 31</param>
        /// <param name="rowEnd">Row final para o range de busca. Ex: 60</param>
        public static DadoEspecificoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            return DataPortal.Fetch<DadoEspecificoViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }
        /// <summary>
        /// Obtém uma lista apenas do registro pela Chave Primária - Id
        /// </summary>
        public static DadoEspecificoViewListInfo GetById(Guid id)
        {
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }
        /// <summary>
        /// Obtém um lista de Registros de DADOS ESPECIFICOS - Tela Modal de DadosEspecificos pelo Identificador único do Registro de Dados Específicos
        /// </summary>
        /// <param name="dadoEspecificoId">Identificador único do Registro de Dados Específicos. VeiculoId.</param>
        /// <param name="servicoId">Servico ao quais os DadosEspecificos se referem</param>
        public static DadoEspecificoViewListInfo GetByDadoEspecificoId(Guid dadoEspecificoId, int servicoId)
        {
            return Get(FilterParser.Format("DadosEspecificosId = '{0}' AND ServicoId = {1}", dadoEspecificoId.ToString(), servicoId));
        }
        /// <summary>
        /// Obtém um lista de Registros de DADOS ESPECIFICOS - Tela Modal de DadosEspecificos pelo Chave estrangeira de Servico
        /// </summary>
        /// <param name="servicoId">Servico ao quais os DadosEspecificos se referem</param>
        public static DadoEspecificoViewListInfo GetByServicoId(int servicoId)
        {
            return Get(FilterParser.Format("ServicoId = {0}", servicoId));
        }
        /// <summary>
        /// Obtém o Id do registro filtrado.
        /// </summary>
        /// <param name="filter">Expressão NHibernate com critérios de filtragem. Ex: Descricao like 'MELMELIN%'</param>
        public static Guid GetId(string filter)
        {
            GetIdCommand command = DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter));
            return command.Id;
        }
        /// <summary>
        /// Obtém a quantidade de registros de uma determinada lista
        /// </summary>
        /// <param name="filter">Expressão de filtragem</param>
        public static int GetCount(string filter)
        {
            GetCountCommand command = DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));
            return command.Count;
        }
        #endregion
        #region Funções Auxiliares
        /// <summary>
        /// Obtém uma lista ordenável
        /// </summary>
        public Csla.SortedBindingList<DadoEspecificoViewChildInfo> GetSortedList()
        { return new Csla.SortedBindingList<DadoEspecificoViewChildInfo>(this); }
        #endregion
        #region Data Access - Fetch
        /// <summary>
        /// Obtém uma lista somente leitura a partir dos dados.
        /// </summary>
        /// <param name="criteria">Filtro de critériada</param>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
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

        /// <summary>
        /// Método para processamento dos dados.
        /// </summary>
        /// <param name="cn">Conexão a ser usada</param>
        /// <param name="criteria">Filtro de critérios</param>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            //Filtro
            string filter = string.Empty;
            if (criteria.Filter != string.Empty)
            {
                filter = " WHERE " + criteria.Filter;
            }
            
            //SortOrder
            string sortOrder = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                sortOrder = " ORDER BY " + criteria.SortOrder;
            }

            //Select
            string selectCommand = string.Empty;
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    selectCommand = string.Format("SELECT TOP {0} * FROM dbo.SivWin_DadosEspecificosSerpro_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, filter, sortOrder);
                }
                else
                {
                    selectCommand = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SivWin_DadosEspecificosSerpro_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", sortOrder == string.Empty ? " ORDER BY (SELECT NULL)" : sortOrder, filter, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                selectCommand = string.Format("SELECT * FROM dbo.SivWin_DadosEspecificosSerpro_View WITH (NOLOCK) {0}{1}", filter, sortOrder);
            }

            //Execução
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = selectCommand;
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(DadoEspecificoViewChildInfo.Get(dr));
                    }
                }
            }

            //Tratamento para paginação
            this._totalRowCount = this.Count;
            if (criteria.RowStart > 0 && criteria.RowEnd > 0 && criteria.RowStart != criteria.RowEnd)
            {
                if (criteria.RowEnd - criteria.RowStart + 1 == this.Count)
                {
                    if (criteria.RetrieveTotalRowCount)
                    {
                        this._totalRowCount = DadoEspecificoViewListInfo.GetCount(criteria.Filter);
                    }
                }
                else
                {
                    this._totalRowCount = this.Count + criteria.RowStart - 1;
                }
            }
        }
        #endregion
        #region Criteria
        /// <summary>
        /// Critério de filtragem
        /// </summary>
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
                this.Filter = filter;
                this.SortOrder = sortOrder;
                this.RowStart = rowStart;
                this.RowEnd = rowEnd;
                this.RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }
        #endregion
        #region Métodos de Comandos
        /// <summary>
        /// Obtém um objeto pelo seu id.
        /// </summary>
        /// <param name="id">Id do objeto</param>
        public DadoEspecificoViewChildInfo FindBy(Guid id)
        {
            foreach (DadoEspecificoViewChildInfo item in this)
            {
                if (item.Id.Equals(id))
                {
                    return item;
                }
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }
        #endregion

        #region implementação de IReportTotalRowCount
        private int _totalRowCount;
        /// <summary>
        /// Obtém o total de registro do range sem o filtro de paginação
        /// </summary>
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }
        #endregion
        #region Commands
        #region GetCommand
        /// <summary>
        /// Comando para obtenção do ID da entidade DadosEspecificosListCommand
        /// </summary>
        [Serializable]
        private class GetIdCommand : CommandBase
        {
            private string _filter;
            #region Propriedades
            private Guid _id = Guid.Empty;
            /// <summary>
            /// Obtém o id do registro
            /// </summary>
            public Guid Id
            {
                get
                {
                    return _id;
                }
            }
            #endregion
            /// <summary>
            /// Construtor com critério de filtragem.
            /// </summary>
            /// <param name="filter">Expressão NHibernate com critérios de filtragem. Ex: Descricao like 'ITC%'</param>
            public GetIdCommand(string filter)
            {
                _filter = filter;
            }
            /// <summary>
            /// Método responsável pela execução do comando no banco de dados.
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
                        string selectCommand = "SELECT Id FROM dbo.SivWin_DadosEspecificosSerpro_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            selectCommand += " WHERE " + _filter;
                        }
                        cm.CommandType = CommandType.Text;
                        cm.CommandText = selectCommand;
                        object id = cm.ExecuteScalar();
                        if (id != null)
                        {
                            _id = (Guid)id;
                        }
                    }
                }
            }
        }
        #endregion
        #region GetCount
        /// <summary>
        /// Comando para obtenção da contagem de uma lista de DadosEspecificos
        /// </summary>
        [Serializable]
        private class GetCountCommand : CommandBase
        {
            private string _filter = string.Empty;
            #region Propriedades
            private int _count;
            /// <summary>
            /// Obtem a quantidade
            /// </summary>
            public int Count
            {
                get
                {
                    return _count;
                }
            }
            #endregion
            /// <summary>
            /// Construtor com critério e ordenação principal.
            /// </summary>
            /// <param name="filter">Expressão NHibernate com critérios de filtragem. Ex: Descricao like 'ITC%'</param>
            public GetCountCommand(string filter)
            {
                _filter = filter;
            }
            /// <summary>
            /// Método responsável pela execução do comando no banco de dados.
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
                        string selectCommand = "SELECT count(*) FROM dbo.SivWin_DadosEspecificosSerpro_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            selectCommand += " WHERE " + _filter;
                        }
                        cm.CommandType = CommandType.Text;
                        cm.CommandText = selectCommand;
                        object id = cm.ExecuteScalar();
                        if (id != null)
                        {
                            _count = (int)id;
                        }
                    }
                }
            }
        }
        #endregion
        #endregion
        public static Mensagem TryGet(string filter, out DadoEspecificoViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();

            businessObject = null;

            try
            {
                businessObject = DadoEspecificoViewListInfo.Get(filter);

            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }
        public static Mensagem TryGetByRelacionamentosId(int servicoId, Guid dadosEspecificosId, out DadoEspecificoViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();

            businessObject = null;

            try
            {
                businessObject = DadoEspecificoViewListInfo.Get(string.Format(" ServicoId = {0} AND DadosEspecificosId = '{1}' ", servicoId, dadosEspecificosId));

            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        public static Mensagem TryGet(string filter, string sortOrder, out DadoEspecificoViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();

            businessObject = null;

            try
            {
                businessObject = DadoEspecificoViewListInfo.Get(filter, sortOrder);

            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out DadoEspecificoViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();

            businessObject = null;

            try
            {
                businessObject = DadoEspecificoViewListInfo.Get(filter, sortOrder, rowStart, rowEnd);

            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        public static Mensagem TryGetById(Guid id, out DadoEspecificoViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();

            businessObject = null;

            try
            {
                businessObject = DadoEspecificoViewListInfo.GetById(id);

            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        public static Mensagem TryGetByDadoEspecificoId(Guid dadoEspecificoId, int servicoId, out DadoEspecificoViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();

            businessObject = null;

            try
            {
                businessObject = DadoEspecificoViewListInfo.GetByDadoEspecificoId(dadoEspecificoId, servicoId);

            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        public static Mensagem TryGetByServicoId(int servicoId, out DadoEspecificoViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();

            businessObject = null;

            try
            {
                businessObject = DadoEspecificoViewListInfo.GetByServicoId(servicoId);

            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        public static Mensagem TryGetCount(string filter, out int count)
        {
            Mensagem msg = new Mensagem();

            count = 0;

            try
            {
                count = DadoEspecificoViewListInfo.GetCount(filter);

            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

    }
}
