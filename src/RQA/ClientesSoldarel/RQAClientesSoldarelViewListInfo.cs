using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using OtimizaCsla;
using OtimizaCoreSF;
using Csla;
using Csla.Data;
using Csla.Core;

namespace SIV.Library.RQA.ClientesSoldarel
{
    /// <summary>
    /// RQAClientesSoldarelViewListInfo (read only list).<br />
    /// This is a generated <see cref="ReadOnlyListBase{T,C}"/> base class.<br />
    /// A tabela RQA_ClientesSoldarel_View não possui chave primária<br />
    /// Criado manualmente.<br />
    /// 24/08/2012 - A pedido do cliente foi criado mais esse filtro para busca.<br />
    /// Filter para Cliente Soldarel
    /// </summary>
    [Serializable()]
    public class RQAClientesSoldarelViewListInfo
      : ReadOnlyListBase<RQAClientesSoldarelViewListInfo, RQAClientesSoldarelViewChildInfo>
      , Csla.Core.IReportTotalRowCount
    {

        #region Factory Methods

        private RQAClientesSoldarelViewListInfo()
        {
        }

        /// <summary>
        /// Todos os registros conforme o filtro (sem ordenação e sem paginação).
        /// </summary>
        /// <param name="filter">Filtro a ser aplicado na busca dos registros.</param>
        public static RQAClientesSoldarelViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        /// <summary>
        /// Todos os registros conforme o filtro e ordenação (sem paginação)
        /// </summary>
        /// <param name="filter">Filtro a ser aplicado na busca dos registros.</param>
        /// <param name="sortOrder">Ordenação a ser aplicada na busca dos registros.</param>
        public static RQAClientesSoldarelViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

        /// <summary>
        /// Todos os registros conforme o filtro, ordenação e paginação
        /// </summary>
        /// <param name="filter">Filtro a ser aplicado na busca dos registros.</param>
        /// <param name="sortOrder">Ordenação a ser aplicada na busca dos registros.</param>
        /// <param name="rowStart">Registro inicial da página.</param>
        /// <param name="rowEnd">Registro final da página.</param>
        public static RQAClientesSoldarelViewListInfo Get(
            string filter, string sortOrder, int rowStart, int rowEnd)
        {
            return DataPortal.Fetch<RQAClientesSoldarelViewListInfo>(
                new FilterCriteria(
                    filter,
                    FilterParser.Parse(sortOrder),
                    rowStart, rowEnd, true));
        }

        /// <summary>
        /// Todos os registros com o NomeIdentificacaoRapida filtrado
        /// </summary>
        /// <param name="nomeIdentificacaoRapida">Valor de NomeIdentificacaoRapida a ser filtrado</param>
        public static RQAClientesSoldarelViewListInfo GetByNomeIdentificacaoRapida(string nomeIdentificacaoRapida)
        {
            return Get(FilterParser.Format("NomeIdentificacaoRapida = '{0}'", nomeIdentificacaoRapida));
        }

        /// <summary>
        /// Todos os valores de NomeIdentificacaoRapida conforme o filtro.
        /// </summary>
        /// <param name="filter">Filtro a ser aplicado na busca dos registros.</param>
        public static string GetNomeIdentificacaoRapida(string filter)
        {
            return DataPortal.Execute<GetNomeIdentificacaoRapidaCommand>(new GetNomeIdentificacaoRapidaCommand(filter)).NomeIdentificacaoRapida;
        }

        /// <summary>
        /// Obtém a quantidade de elementos existentes atendendo ao filtro passado como parâmetro.
        /// <param name="filter">Filtro a ser aplicado na busca do número de registros.</param>
        /// </summary>
        public static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        /// <summary>
        /// Retorna os itens desta coleção em ordem classificada. 
        /// </summary>
        public SortedBindingList<RQAClientesSoldarelViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<RQAClientesSoldarelViewChildInfo>(this);
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Carrega a lista com os dados conforme os critérios passados.
        /// </summary>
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

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string filter = String.Empty;
            if (criteria.Filter != String.Empty)
            {
                filter = " WHERE " + criteria.Filter;
            }

            string sortOrder = String.Empty;
            if (criteria.SortOrder != String.Empty)
            {
                sortOrder = " ORDER BY " + criteria.SortOrder;
            }

            string sql = String.Empty;
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    sql = String.Format(
                        "SELECT TOP {0} * FROM dbo.RQA_ClientesSoldarel_View WITH (NOLOCK) {1}{2}",
                        criteria.RowEnd, filter, sortOrder);
                }
                else
                {
                    sql = String.Format(
                        "SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * " +
                        "FROM dbo.RQA_ClientesSoldarel_View WITH (NOLOCK) {1}) as Result " +
                        "WHERE Row >= {2} AND Row <= {3}",
                        sortOrder != String.Empty ? sortOrder : " ORDER BY (SELECT NULL)",
                        filter, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                sql = String.Format(
                    "SELECT * FROM dbo.RQA_ClientesSoldarel_View WITH (NOLOCK) {0}{1}",
                    filter, sortOrder);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = sql;
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(RQAClientesSoldarelViewChildInfo.Get(dr));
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

        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = String.Empty;
            public string SortOrder = String.Empty;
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
        /// Retorna o registro que contenha os dados passados pelos parâmetros.
        /// </summary>
        /// <param name="nomeIdentificacaoRapida">Valor do NomeIdentificacaoRapida a ser buscado</param>
        public RQAClientesSoldarelViewChildInfo FindBy(string nomeIdentificacaoRapida)
        {
            foreach (RQAClientesSoldarelViewChildInfo item in this)
            {
                if (item.NomeIdentificacaoRapida.ToUpper().Equals(nomeIdentificacaoRapida.ToUpper()))
                {
                    return item;
                }
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        /// <summary>
        /// Retorna se este objeto contém no registro os valores passados pelos parâmetros.
        /// </summary>
        /// <param name="nomeIdentificacaoRapida">Valor do NomeIdentificacaoRapida a ser buscado</param>
        public bool Contains(string nomeIdentificacaoRapida)
        {
            foreach (RQAClientesSoldarelViewChildInfo item in this)
            {
                if (item.NomeIdentificacaoRapida.ToUpper().Equals(nomeIdentificacaoRapida.ToUpper()))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Carrega o número total de linhas que atendem ao filtro.
        /// </summary>
        private int _totalRowCount = 0;

        /// <summary>
        /// Informa o número total de linhas que atendem ao filtro.
        /// </summary>
        public int TotalRowCount
        {
            get
            {
                return _totalRowCount;
            }
        }

        /// <summary>
        /// Todos os valores de NomeIdentificacaoRapida conforme o filtro.
        /// </summary>
        [Serializable()]
        private class GetNomeIdentificacaoRapidaCommand : CommandBase
        {
            public string NomeIdentificacaoRapida
            {
                get { return _nomeIdentificacaoRapida; }
            }

            private string _nomeIdentificacaoRapida = string.Empty;

            private string _filter;
            public GetNomeIdentificacaoRapidaCommand(string filter)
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
                        string sql = "SELECT " +
                            "NomeIdentificacaoRapida " +
                            "FROM dbo.RQA_ClientesSoldarel_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            sql += " WHERE " + _filter;
                        }
                        cm.CommandType = CommandType.Text;
                        cm.CommandText = sql;
                        object oretorno = cm.ExecuteScalar();
                        if (oretorno != null)
                        {
                            _nomeIdentificacaoRapida = (string)oretorno;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Obtém, de forma simples, a quantidade de elementos existentes atendendo ao filtro passado como parâmetro.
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
                        String sql = "SELECT count(*) FROM dbo.RQA_ClientesSoldarel_View WITH (NOLOCK)";
                        if (_filter != String.Empty)
                        {
                            sql += " WHERE " + _filter;
                        }

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = sql;
                        object oretorno = cm.ExecuteScalar();
                        if (oretorno != null)
                        {
                            _count = (int)oretorno;
                        }
                    }
                }
            }
        }

        #endregion

        #region Tratamento de falhas

        /// <summary>
        /// Tenta retornar os itens desta coleção, conforme os critérios passados. 
        /// </summary>
        /// <param name="filter">Filtro a ser aplicado na busca dos registros.</param>
        /// <param name="businessObject">Objeto recuperado após a execução do método.</param>
        public static Mensagem TryGet(string filter, out RQAClientesSoldarelViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }

            return msg;
        }

        /// <summary>
        /// Tenta retornar os itens desta coleção ordenada, conforme os critérios passados. 
        /// </summary>
        /// <param name="filter">Filtro a ser aplicado na busca dos registros.</param>
        /// <param name="sortOrder">Ordenação a ser aplicada na busca dos registros.</param>
        /// <param name="businessObject">Objeto recuperado após a execução do método.</param>
        public static Mensagem TryGet(string filter, string sortOrder, out RQAClientesSoldarelViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter, sortOrder);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }

            return msg;
        }

        /// <summary>
        /// Tenta retornar os itens desta coleção ordenada e paginada, conforme os critérios passados. 
        /// </summary>
        /// <param name="filter">Filtro a ser aplicado na busca dos registros.</param>
        /// <param name="sortOrder">Ordenação a ser aplicada na busca dos registros.</param>
        /// <param name="rowStart">Registro inicial da página.</param>
        /// <param name="rowEnd">Registro final da página.</param>
        /// <param name="businessObject">Objeto recuperado após a execução do método.</param>
        public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out RQAClientesSoldarelViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }

            return msg;
        }

        /// <summary>
        /// Tenta retornar os registros filtrados pelo NomeIdentificacaoRapida.
        /// </summary>
        /// <param name="nomeIdentificacaoRapida">Valor a ser filtrado.</param>
        /// <param name="businessObject">Objeto recuperado após a execução do método.</param>
        public static Mensagem TryGetByNomeIdentificacaoRapida(string nomeIdentificacaoRapida, out RQAClientesSoldarelViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = GetByNomeIdentificacaoRapida(nomeIdentificacaoRapida);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }

            return msg;
        }

        /// <summary>
        /// Tenta obter a quantidade de elementos existentes atendendo ao filtro passado como parâmetro.
        /// <param name="filter">Filtro a ser aplicado na busca do número de registros.</param>
        /// <param name="count">Quantidade de elementos retornados.</param>
        /// </summary>
        public static Mensagem TryGetCount(string filter, out int count)
        {
            Mensagem msg = new Mensagem();
            count = 0;
            try
            {
                count = GetCount(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }

            return msg;
        }

        #endregion

        #region Metodos de negócio

        /// <summary>
        /// Obtém um lista com o valor de NomeIdentificacaoRapida de cada registro filtrado.
        /// </summary>
        public List<string> ObterListaNomeIdentificacao()
        {
            List<string> retorno = new List<string>();
            foreach (RQAClientesSoldarelViewChildInfo item in this)
            {
                retorno.Add(item.NomeIdentificacaoRapida);
            }

            return retorno;
        }
        #endregion
    }
}
