using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Core;
using Csla.Data;

namespace SIV.Library.Lancamentos
{
    /// <summary>
    /// LancamentosPorContatoViewChild (somente leitura)<br/>
    /// Representa um registro na view ViewLancamentosPorContato.
    /// </summary>
    [Serializable()]
    public class LancamentosPorContatoViewChildInfo : ReadOnlyBase<LancamentosPorContatoViewChildInfo>
    {
        #region Propriedades

        private string _contratante = string.Empty;
        private string _indicacao = string.Empty;
        private Guid _contatoId;
        private Guid _indicacaoId;
        private int _recebimentoVinculado;

        /// <summary>
        /// Pega o valor da propriedade Contratante
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public string Contratante
        {
            get { return _contratante; }
        }

        public string Indicacao
        {
            get { return _indicacao; }
        }

        public Guid ContatoId
        {
            get { return _contatoId; }
        }

        public Guid IndicacaoId
        {
            get { return _indicacaoId; }
        }

        public string Contato
        {
            get
            {
                if (_indicacaoId != Guid.Empty)
                {
                    return _indicacao;
                }
                else
                {
                    return _contratante;
                }
            }
        }

        public int RecebimentoVinculado
        {
            get
            {
                return _recebimentoVinculado;
            }
        }

        protected override object GetIdValue()
        {
            return _contratante;
        }
        
        #endregion


        #region Construtores
        /// <summary>
        /// Obtém uma instancia de LancamentosPorContatoViewChildInfo carregando a partir de um SafeDataReader.
        /// </summary>
        /// <remarks></remarks>
        internal static LancamentosPorContatoViewChildInfo Get(SafeDataReader dr)
        {
            return new LancamentosPorContatoViewChildInfo(dr);
        }

        /// <summary>
        /// Construtor de LancamentosPorContatoViewChild
        /// </summary>
        /// <remarks></remarks>
        private LancamentosPorContatoViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region Métodos Internos do Datastore

        /// <summary>
        /// Carrega LancamentosPorContatoViewChild de um SafeDataReader.
        /// </summary>
        /// <remarks></remarks>
        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        /// <summary>
        /// Carrega propriedades LancamentosPorContatoViewChild de SafeDataReader.
        /// </summary>
        /// <remarks></remarks>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _contratante = dr.GetString("Contratante");                
                _indicacao = dr.GetString("Indicacao");
                _contatoId = dr.GetGuid("ContatoId");
                _indicacaoId = dr.GetGuid("IndicacaoId");
                _recebimentoVinculado = dr.GetInt32("RecebimentoVinculado");
            }

            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        /// <summary>
        /// Chamado quando a classe filha carrega os dados
        /// </summary>
        /// <param name="dr">Os dados da filha</param>
        /// <remarks></remarks>
        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion
    }

    /// <summary>
    /// LancamentosPorContatoViewList (somente leitura)<br/>
    /// Representa uma lista de registros da view ViewLancamentosPorContato.
    /// </summary>
    [Serializable()]
    public class LancamentosPorContatoViewListInfo : ReadOnlyListBase<LancamentosPorContatoViewListInfo, LancamentosPorContatoViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region Propriedades Privadas

        private int _totalRowCount;

        #endregion
        
        #region Construtores
        /// <summary>
        /// Construtor de LancamentosPorContatoViewList.
        /// </summary>
        /// <remarks></remarks>
        private LancamentosPorContatoViewListInfo()
        {
            /* Construtor privado para forçar definições através dos métodos estáticos. */
        }
        #endregion

        #region Critérios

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
                this.Filter = filter;
                this.SortOrder = sortOrder;
                this.RowStart = rowStart;
                this.RowEnd = rowEnd;
                this.RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }

        #endregion
        #region Funções Get
        /// <summary>
        /// Lista de instâncias de LancamentosPorContatoViewChild.
        /// </summary>
        /// <remarks></remarks>
        public static LancamentosPorContatoViewListInfo Get()
        {
            return Get(string.Empty, string.Empty);
        }

        /// <summary>
        /// Busca uma lista de LancamentosPorContatoViewChild.
        /// </summary>
        /// <param name="filter">Critérios de busca</param>
        /// <remarks></remarks>
        public static LancamentosPorContatoViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        /// <summary>
        /// Busca uma lista de LancamentosPorContatoViewChild.
        /// </summary>
        /// <param name="filter">Critérios de busca</param>
        /// <param name="sortOrder">Ordenação da busca</param>
        /// <remarks></remarks>
        public static LancamentosPorContatoViewListInfo Get(string filter, string sortOrder)
        {
            return DataPortal.Fetch<LancamentosPorContatoViewListInfo>(new FilterCriteria(filter, sortOrder, 0, 0, false));
        }

        /// <summary>
        /// Busca uma lista de LancamentosPorContatoViewChild.
        /// Os parâmetros para busca são os seguintes:<br/>
        /// rowStart: Número do registro a partir do qual será feito o retorno. Deve ser diferente de Zero;<br/>
        /// rowEnd: Número do último registro a ser retornado. Não pode ser menor que rowStart;<br/>
        /// sortOrder: Coluna na qual será feita a ordenação. Não pode ser informada coluna com campo Text (varchar). Para ordenação decrescente: "Descrescente" = DESC.<br/>        
        /// </summary>
        /// <param name="filter">Critérios de busca</param>
        /// <param name="sortOrder">Ordenação da busca</param>
        /// <param name="rowStart">Número do registro a partir do qual será feito o retorno. Deve ser diferente de Zero.</param>
        /// <param name="rowEnd">Número do último registro a ser retornado.</param>
        /// <remarks></remarks>
        public static LancamentosPorContatoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {

            if (rowStart == 0)
            {
                throw new Exception(SIVWinMensagens.MensagemAlerta.RowStartIgualZero);
            }

            else if (rowEnd < rowStart)
            {
                throw new Exception(SIVWinMensagens.MensagemAlerta.RowEndMenorQueRowStart); 
            }

            else if (sortOrder == string.Empty)
            {
                throw new Exception(SIVWinMensagens.MensagemAlerta.SortOrderNaoInformadonformado);
            }

            return DataPortal.Fetch<LancamentosPorContatoViewListInfo>(new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));
        }

        public SortedBindingList<LancamentosPorContatoViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<LancamentosPorContatoViewChildInfo>(this);
        }

        #endregion

        public static int GetCount()
        {
            return GetCount(string.Empty);
        }

        public static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }


        public static string GetContratante(string filter)
        {
            return DataPortal.Execute<GetContratanteCommand>(new GetContratanteCommand(filter)).Contratante;
        }


        [Serializable()]
        private class GetCountCommand : Csla.CommandBase
        {
            #region Propreidade Count
            private int _count;

            public int Count
            {
                get { return _count; }
            }
            #endregion

            private string _filter = string.Empty;

            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            /// <summary>
            /// Exectua a chamada ao banco de dados
            /// </summary>
            /// <remarks></remarks>
            protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
                {
                    cn.Open();
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string sql = "SELECT count(*) FROM dbo.ViewLancamentosPorContato WITH (NOLOCK)";
                        if (_filter != string.Empty)
                            sql += " WHERE " + _filter;
                        cm.CommandType = CommandType.Text;
                        cm.CommandText = sql;
                        object val = cm.ExecuteScalar();
                        if (val != null) _count = (int)val;
                    }
                }
            }
        }

        [Serializable()]
        private class GetContratanteCommand : Csla.CommandBase
        {
            #region Propreidade Contratante
            private string _contratante = string.Empty;

            public string Contratante
            {
                get { return _contratante; }
            }
            #endregion

            private string _filter;

            public GetContratanteCommand(string filter)
            {
                _filter = filter;
            }

            /// <summary>
            /// Exectua a chamada ao banco de dados
            /// </summary>
            /// <remarks></remarks>
            protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
                {
                    cn.Open();
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string sql = "SELECT Contratante FROM dbo.ViewLancamentosPorContato WITH (NOLOCK)";
                        if (_filter != string.Empty)
                            sql += " WHERE " + _filter;
                        cm.CommandType = CommandType.Text;
                        cm.CommandText = sql;
                        object val = cm.ExecuteScalar();
                        if (val != null) _contratante = (string)val;
                    }
                }
            }
        }
        #region DataPortal_Fetch

        /// <summary>
        /// Busca do banco de dados uma lista de registros.
        /// </summary>
        /// <param name="criteria">O critério de busca</param>
        /// <remarks></remarks>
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
            string whereClause = string.Empty;
            if (criteria.Filter != string.Empty)
                whereClause = " WHERE " + criteria.Filter;
            string orderByClause = string.Empty;
            if (criteria.SortOrder != string.Empty)
                orderByClause = " ORDER BY " + criteria.SortOrder;

            string selectClause = string.Empty;
            if (criteria.RowEnd > 0)
                selectClause = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.ViewLancamentosPorContato WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", orderByClause, whereClause, criteria.RowStart, criteria.RowEnd);
            else
                selectClause = string.Format("SELECT * FROM dbo.ViewLancamentosPorContato WITH (NOLOCK) {0}{1}", whereClause, orderByClause);

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = selectClause;
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                       this.Add(LancamentosPorContatoViewChildInfo.Get(dr));
                    }
                }
            }
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                    _totalRowCount = GetCount(criteria.Filter);
            }
            else
                _totalRowCount = this.Count;
        }
        #endregion
        
        /// <summary>
        /// Encontra um registro na lista a partir de um critério.
        /// </summary>
        /// <param name="contratante">Critério de busca</param>
        /// <remarks></remarks>
        public LancamentosPorContatoViewChildInfo FindBy(string contratante)
        {
            foreach (LancamentosPorContatoViewChildInfo lcvc in this)
            {
                if (lcvc.Contratante == contratante)
                {
                    return lcvc;
                }
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        public int TotalRowCount
        {
            get
            {
                return this._totalRowCount;
            }
        }

        #region Métodos Gerados

        /// <summary>
        /// Busca na lista de Lançamentos Recebíveis/Pagáveis por Contato pelo campo Contratante (ou nome de Indicação) ou LIKE
        /// </summary>
        /// <param name="contatoNome">Nome do campo Contratante (ou o nome de Indicação) na lista</param>
        public static LancamentosPorContatoViewListInfo ObterPorContato(string contatoNome)
        {
            return LancamentosPorContatoViewListInfo.Get(string.Format("Contratante Like '%{0}%' or Indicacao Like '%{0}%'", (contatoNome ?? string.Empty).Replace("'", "''")));
        }
        #endregion
    }
}
