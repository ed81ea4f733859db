/*
 * Loads a read-only list of ProjetosViewChildInfo from the view dbo.SISLIT_ViewProjetoSisLit using
 * SQL built at runtime. Every Get overload ends in the four-argument one. That overload parses the
 * sort order with FilterParser and passes a FilterCriteria to the data portal, which calls
 * DataPortal_Fetch and then ExecuteFetch. ExecuteFetch adds WHERE, ORDER BY and optional row
 * paging, and builds one child per row. The filter text must be a SQL predicate over the view's
 * columns and is inserted into the query as given. Only the ObterPor helpers double single quotes.
 * The Try methods turn exceptions into a Mensagem and leave the out list null.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Otimiza;
using OtimizaCoreSF;
using OtimizaCsla;

namespace SIV.Library.SisLit.Projetos
{
    [Serializable()]
    public class ProjetosViewListInfo : Csla.ReadOnlyListBase<ProjetosViewListInfo, ProjetosViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        /// <summary>
        /// Filled by ExecuteFetch: with paging it is the count for the whole filter, otherwise it
        /// is the number of rows loaded.
        /// </summary>
        int _totalRowCount;
        #region Construtores

        private ProjetosViewListInfo() { }

        #endregion

        #region Métodos de acesso

        /// <summary>
        /// An empty sortOrder means no ORDER BY, and zero row bounds mean no paging.
        /// </summary>
        public static ProjetosViewListInfo Get(string filter)
        {
            return Get(filter, String.Empty);
        }

        public static ProjetosViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

        public static ProjetosViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // The parsed sortOrder is inserted after ORDER BY. This overload always asks for the
            // total row count.
            return Csla.DataPortal.Fetch<ProjetosViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        public static ProjetosViewListInfo GetById(string nomeIdentificacaoRapida)
        {
            return ProjetosViewListInfo.Get(FilterParser.Format("NomeIdentificacaoRapida = '{0}'", nomeIdentificacaoRapida));
        }

        /// <summary>
        /// Recupera o id de uma list statica de acordo com o filtro escolhido
        /// </summary>
        /// <param name="filter">Filtro a ser aplicado.</param>
        public static int GetId(string filter)
        {
            // ExecuteScalar returns the Id of the first matching row only. When no row matches, it
            // returns null and Id stays 0.
            var command = Csla.DataPortal.Execute<ProjetosViewListInfo.GetIdCommand>(new ProjetosViewListInfo.GetIdCommand(filter));
            return command.Id;
        }

        /// <summary>
        /// Retorna o número de objetos que existem como critério de busca
        /// </summary>
        public static int GetCount(string filter)
        {
            // Runs a separate count query through the data portal. ExecuteFetch also uses this to
            // count paged results.
            var command = Csla.DataPortal.Execute<ProjetosViewListInfo.GetCountCommand>(new ProjetosViewListInfo.GetCountCommand(filter));
            return command.Count;
        }

        /// <summary>
        /// Retorna Projetos com NomeIdentificacaoRapida igual a do parametro
        /// </summary>
        public static ProjetosViewListInfo ObterPorNomeIdentificacaoRapida(string nomeIdentificacao)
        {
            // Single quotes are doubled so the name stays inside the SQL literal: O'Neil becomes
            // 'O''Neil'. A null name becomes '' and matches only empty names.
            return Get(String.Format("NomeIdentificacaoRapida = '{0}'", (nomeIdentificacao ?? String.Empty).Replace("'", "''")));
        }

        /// <summary>
        /// Retorna todos os ProjetosViewListInfo
        /// </summary>
        public static ProjetosViewListInfo ObterTodosProjetos()
        {
            // With an empty filter, ExecuteFetch adds no WHERE clause, so every row of the view is
            // loaded.
            return Get("");
        }

        /// <summary>
        /// Utiliza caso seja necessário que a lista seja ordenada ou aceite alteração dos dados dos itens
        /// </summary>
        public Csla.SortedBindingList<ProjetosViewChildInfo> GetSortedList() { return new Csla.SortedBindingList<ProjetosViewChildInfo>(this); }

        #endregion

        #region Métodos de acesso ao banco

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Events stay off and the list stays unlocked until every row has been added.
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
                    throw new Csla.DatabaseConnectionException(cn, ex);                    
                }
                // Runs while the connection is still open; the using block closes it afterwards.
                ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string filter = String.Empty;
            if (criteria.Filter != String.Empty)
                filter = " WHERE " + criteria.Filter;

            string sortOrder = String.Empty;
            if (criteria.SortOrder != String.Empty)
                sortOrder = " ORDER BY " + criteria.SortOrder;

            string query = String.Empty;

            // Paging is turned on only when RowEnd > 0. For RowStart 1 and RowEnd 20, the query is
            // a plain TOP 20. For any other start, for example 21 to 40, ROW_NUMBER numbers the
            // filtered rows, rows 21 through 40 are kept and they are ordered by that number.
            // ROW_NUMBER needs an ORDER BY, so ORDER BY (SELECT NULL) is used when no sort is
            // given, and the page order is then undefined. RowStart 0 with RowEnd 20 goes to the
            // ROW_NUMBER branch and returns rows 1 to 20. The extra Row column does no harm
            // because children read their columns by name.
            if (criteria.RowEnd > 0)
            {
              if (criteria.RowStart == 1)
                query = String.Format(@"SELECT TOP {0} * FROM dbo.SISLIT_ViewProjetoSisLit WITH (NOLOCK) {1}{2}", criteria.RowEnd, filter, sortOrder);
              else
                query = String.Format(@"SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SISLIT_ViewProjetoSisLit WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3} ORDER BY Row", sortOrder == String.Empty ? " ORDER BY (SELECT NULL)" : sortOrder, filter, criteria.RowStart, criteria.RowEnd);
            }
            else
              query = String.Format(@"SELECT * FROM dbo.SISLIT_ViewProjetoSisLit WITH (NOLOCK) {0}{1}", filter, sortOrder);

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = query;
                using (Csla.Data.SafeDataReader dr = new Csla.Data.SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each Get builds a child from the current row, so the order of the list
                        // follows the order of the query.
                        this.Add(ProjetosViewChildInfo.Get(dr));
                    }
                }
            }

            //recupera a quantidade de linhas sem levar em consideração o paginamento
            if (criteria.RowEnd > 0)
            {
                // A paged load runs a second query for the unpaged total and ignores the sort
                // order. If RetrieveTotalRowCount is false, the total stays 0.
                if (criteria.RetrieveTotalRowCount)
                    _totalRowCount = GetCount(criteria.Filter);
            }
            else
                _totalRowCount = this.Count;

        }

        #endregion

        #region GetCountCommand    
        
        /// <summary>
        /// Counts the view's rows that match the filter on its own connection, so a filter that
        /// works here also works for ExecuteFetch.
        /// </summary>
        [Serializable()]
        private class GetCountCommand: Csla.CommandBase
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
                        throw new Csla.DatabaseConnectionException(cn, ex);
                    }

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string query = "SELECT count(*) FROM dbo.SISLIT_ViewProjetoSisLit WITH (NOLOCK)";
                        if (_filter != String.Empty)
                            query = query + " WHERE " + _filter;

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = query;

                        object countValue = cm.ExecuteScalar();
                        // SQL Server's count(*) gives an int, so the unboxing cast matches. With a
                        // null result, Count stays 0.
                        if (countValue != null)
                            _count = (int)countValue;
                    }
                }
            }
        }

        #endregion

        #region GetIdCommand    

        /// <summary>
        /// Reads the Id column of the view for the filter. Only the first row's value is kept.
        /// </summary>
        [Serializable()]
        private class GetIdCommand : Csla.CommandBase
        {
            private int _id;
            public int Id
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
                using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new Csla.DatabaseConnectionException(cn, ex);
                    }

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string query = "SELECT Id FROM dbo.SISLIT_ViewProjetoSisLit WITH (NOLOCK)";
                        if (_filter != String.Empty)
                            query = query + " WHERE " + _filter;

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = query;

                        object idValue = cm.ExecuteScalar();
                        if (idValue != null)
                            _id = (int)idValue;
                    }
                }
            }
        }

        #endregion

        #region FilterCriteria

        /// <summary>
        /// Must be serializable so that it can cross the data portal to DataPortal_Fetch.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public int RowStart = 0;
            public int RowEnd = 0;
            public bool RetrieveTotalRowCount = false;
            public String Filter = String.Empty;
            public String SortOrder = String.Empty;

            public FilterCriteria(String filter, String sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
            {
                Filter = filter;
                SortOrder = sortOrder;
                RowStart = rowStart;
                RowEnd = rowEnd;
                RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }

        #endregion
    
        #region Métodos de Busca

        /// <summary>
        /// Retorna o objeto cuja NomeIdentificacaoRapida é igual a nomeIdentificacao
        /// </summary>
        public ProjetosViewChildInfo FindBy(string nomeIdentificacao)
        {
            // Scans the list in order and compares with exact, case-sensitive string equality. It
            // returns the first match, and throws ArgumentException when nothing matches,
            // including when nomeIdentificacao is null.
            foreach (ProjetosViewChildInfo item in this)
            {
                if (item.NomeIdentificacaoRapida.Equals(nomeIdentificacao))
                    return item;
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        #endregion
    
        /// <summary>
        /// Retorna o numero o total de registros que seria obtido caso não fosse utilizado paginamento
        /// </summary>
        public int TotalRowCount
        {
            // Only meaningful after a fetch. Without paging it equals Count.
            get { return _totalRowCount; }
        }

        /// <summary>
        /// Retorna true se existir um projeto na collection cuja propriedade NomeIdentificacaoRapida seja igual a do parametro
        /// </summary>
        /// <param name="nomeIdentificacaoRapida">Valor da propriedade NomeIdentificacaoRapida a procurar nos itens da collection</param>
        public bool ExisteProjeto(string nomeIdentificacaoRapida)
        {
            // Uses the same case-sensitive comparison as FindBy, but returns false instead of
            // throwing. An empty list always gives false.
            foreach (ProjetosViewChildInfo item in this)
            {
                if (item.NomeIdentificacaoRapida == nomeIdentificacaoRapida)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Retorna projetos do Orgão com NomeIdentificacaoRapida igual a do parametro
        /// </summary>
        /// <param name="orgaoNomeIdentificacaoRapida">NomeIdentificacaoRapida do Orgão</param>
        public static ProjetosViewListInfo ObterPorNomeIdentificacaoRapidaOrgao(string orgaoNomeIdentificacaoRapida)
        {
            // Uses the same quote doubling and null handling as ObterPorNomeIdentificacaoRapida,
            // applied to the OrgaoNomeIdentificacaoRapida column.
            return Get(string.Format("OrgaoNomeIdentificacaoRapida='{0}'", (orgaoNomeIdentificacaoRapida ?? string.Empty).Replace("'", "''")));
        }

        /// <summary>
        /// Retorna projetos com NomeIdentificacaoRapida igual a do parametro
        /// </summary>
        /// <param name="nomeIdentificacaoRapida">NomeIdentificacaoRapida do Projeto</param>
        public static Mensagem TryGetByNomeIdentificacaoRapida(string nomeIdentificacaoRapida, out ProjetosViewListInfo businessObject)
        {
            // On failure the exception and retorno are passed by ref to
            // ExceptionHandlerBlock.CatchGetBlock, and businessObject stays null. Callers should
            // check both.
            Mensagem retorno = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = ObterPorNomeIdentificacaoRapida(nomeIdentificacaoRapida);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref retorno);
            }

            return retorno;
        }

        /// <summary>
        /// Retorna os projetos que necessitam de informações do veiculo
        /// </summary>
        public static Mensagem TryGetProjetosVeiculos(out ProjetosViewListInfo businessObject)
        {
            Mensagem retorno = new Mensagem();
            businessObject = null;
            try
            {
                // The fixed predicate keeps rows that need vehicle data, have AtivoSisLit 'A' and
                // have AtivoMELMELIN set. The result is neither sorted nor paged.
                businessObject = ProjetosViewListInfo.Get("ExigeInformacoesVeiculo = 1 AND AtivoSisLit = 'A' AND AtivoMELMELIN = 1");
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref retorno);
            }
            return retorno;
        }

        /// <summary>
        /// Retorna os projetos que necessitam de informações do equipamento
        /// </summary>
        public static Mensagem TryGetProjetosEquipamentos(out ProjetosViewListInfo businessObject)
        {
            Mensagem retorno = new Mensagem();
            businessObject = null;
            try
            {
                // Same as the vehicle query, but filtered on ExigeInformacoesEquipamento.
                businessObject = ProjetosViewListInfo.Get("ExigeInformacoesEquipamento = 1 AND AtivoSisLit = 'A' AND AtivoMELMELIN = 1");
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref retorno);
            }
            return retorno;
        }

        /// <summary>
        /// Retorna todos os projetos ativos
        /// </summary>
        public static Mensagem TryGetTodosProjetos(out ProjetosViewListInfo businessObject)
        {
            Mensagem retorno = new Mensagem();
            businessObject = null;
            try
            {
                // Keeps only the two active flags, so unlike ObterTodosProjetos, inactive projects
                // are left out.
                businessObject = ProjetosViewListInfo.Get("AtivoSisLit = 'A' AND AtivoMELMELIN = 1");
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref retorno);
            }

            return retorno;
        }


    } // Fim da Classe
} // Fim do Namespace
