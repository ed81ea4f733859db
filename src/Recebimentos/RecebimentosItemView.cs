using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using OtimizaCsla;
using Csla;
using Csla.Data;
using Database = PrincipalLibrary.Database;

namespace SIV.Library.Recebimentos
{
    /// <summary>
    /// Class RecebimentosItemViewListInfo (read only list).<br/>
    /// This is a generated base class of <see cref="RecebimentosItemViewListInfo"/> business object.
    /// </summary>
    public class RecebimentosItemViewListInfo : ReadOnlyListBase<RecebimentosItemViewListInfo, RecebimentosItemViewChildInfo>
    {

        #region Ctor
        private RecebimentosItemViewListInfo()
        {
            /* Require use of factory methods */
        }
        #endregion
        #region Factory Methods


        /// <summary>
        /// Returns a Recebimentos Item View List.
        /// </summary>
        public static RecebimentosItemViewListInfo GetRecebimentosItemViewListInfo()
        {

            return GetRecebimentosItemViewListInfo(string.Empty, string.Empty);

        }
        /// <summary>
        /// Returns a Recebimentos Item View List.
        /// </summary>
        public static RecebimentosItemViewListInfo GetRecebimentosItemViewListInfo(String filter)
        {

            return GetRecebimentosItemViewListInfo(filter, string.Empty);

        }
        /// <summary>
        /// Returns a Recebimentos Item View List.
        /// </summary>
        public static RecebimentosItemViewListInfo GetRecebimentosItemViewListInfo(String filter, String sortOrder)
        {

            return DataPortal.Fetch<RecebimentosItemViewListInfo>(new FilterCriteria(filter, sortOrder, 0, 0, false));

        }


        /// <summary>
        /// Returns a Recebimentos Item View List with paging
        /// </summary>
        /// <param name="filter">Filtro a ser aplicado na consulta</param>
        /// <param name="sortOrder">Ordenação de resultados da consulta</param>
        /// <param name="rowStart">Página inicial dos resultados</param>
        /// <param name="rowEnd">Página final dos resultados</param>
        public static RecebimentosItemViewListInfo GetRecebimentosItemViewListInfo(string filter, string sortOrder, int rowStart, int rowEnd)
        {

            if (rowStart == 0)
            {
                throw new Exception(SIVWinMensagens.MensagemAlerta.RowStartIgualZero);
            }

            if (rowEnd < rowStart)
            {
                throw new Exception(SIVWinMensagens.MensagemAlerta.RowEndMenorQueRowStart);
            }

            if (sortOrder == string.Empty)
            {
                throw new Exception(SIVWinMensagens.MensagemAlerta.SortOrderNaoInformadonformado);
            }

            return DataPortal.Fetch<RecebimentosItemViewListInfo>(new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));

        }

        /// <summary>
        /// Returns a list SortedBindingList
        /// </summary>
        public SortedBindingList<RecebimentosItemViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<RecebimentosItemViewChildInfo>(this);
        }

        /// <summary>
        /// Verifica a quantidade total de registro da lista.
        /// </summary>
        public static int GetCount()
        {

            return GetCount(string.Empty);

        }
        /// <summary>
        /// Verifica a quantidade total de registro da lista com base em filtro passado.
        /// </summary>
        /// <param name="filter">Filtro lógico a ser aplicado na contagem</param>
        public static int GetCount(String filter)
        {
            return DataPortal.Execute<GetCountCommand>
                (new GetCountCommand(filter)).Count;
        }

        #endregion
        #region Data Access

        /// <summary>
        /// Contém os parâmetros necessários para 
        /// filtragem e ordenação da lista.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {

            public int RowStart;
            public int RowEnd;
            public bool RetrieveTotalRowCount;

            public FilterCriteria(String filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
            {
                Filter = filter;
                this.SortOrder = sortOrder;
                this.RowStart = rowStart;
                this.RowEnd = rowEnd;
                this.RetrieveTotalRowCount = retrieveTotalRowCount;
            }

            public String Filter = string.Empty;
            public String SortOrder = string.Empty;

        }

        private int _totalRowCount;
        /// <summary>
        /// Trata a chamada do método DataPortal_Fetch caso seja necessário paginar o resultado
        /// </summary>
        /// <param name="criteria">Objeto com os parâmetros de filtragem e ordenação da lista</param>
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
                ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            String strFilter = string.Empty;
            if (criteria.Filter != string.Empty)
                strFilter = " WHERE " + criteria.Filter;

            String strOrderBy = string.Empty;
            if (criteria.SortOrder != string.Empty)
                strOrderBy = " ORDER BY " + criteria.SortOrder;

            String strSQL = string.Empty;

            if (criteria.RowEnd > 0)
            {
                strSQL = String.Format("SELECT TOP {3} * " +
                                       "FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.ViewRecebimentosItem{1}) as Result " +
                                       "WHERE Row >= {2} AND Row <= {3}", strOrderBy, strFilter,
                                       criteria.RowStart, criteria.RowEnd);
            }
            else
            {
                strSQL = String.Format("SELECT * " +
                                       "FROM dbo.ViewRecebimentosItem{0}{1}",strFilter, strOrderBy);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = strSQL;
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {

                    while (dr.Read())
                    {
                        Add(RecebimentosItemViewChildInfo.GetRecebimentoItemChild(dr));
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
                this._totalRowCount = Count;
            }
        }
        /// <summary>
        /// Retorna a quantidade total de registros da consulta
        /// </summary>
        public int TotalRowCount
        {
            get
            {
                return _totalRowCount;
            }
        }

        /// <summary>
        /// Obtém a list com base em uma forma de pagamento
        /// </summary>
        /// <param name="formaPgto"></param>
        /// <returns></returns>
        public static RecebimentosItemViewListInfo GetPorFormaPagamento(string formaPgto)
        {
            return GetRecebimentosItemViewListInfo(String.Format(" FormaPagamento='{0}'", 
                FilterParser.Parse(formaPgto)));
        }

        /// <summary>
        /// Retorna uma lista de recebimentos.
        /// </summary>
        /// <param name="servicoId">Código do serviço.</param>
        /// <returns>RecebimentosItemViewListInfo contendo os dados.</returns>
        public static RecebimentosItemViewListInfo ObterPorServicoId(int servicoId)
        {
            return GetRecebimentosItemViewListInfo(String.Format("ServicoId='{0}'", servicoId));
        }

        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            private int _count;

            public int Count
            {
                get { return _count; }
                set { _count = value; }
            }

            private string _filter = string.Empty;

            /// <summary>
            /// Inicializa a classe.
            /// </summary>
            /// <param name="filter">Filtro lógico a ser aplicado</param>
            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
                {
                    cn.Open();
                    ExecuteFetch(cn, _filter);
                }
            }

            private void ExecuteFetch(SqlConnection cn, string filter)
            {
                using (SqlCommand cm = cn.CreateCommand())
                {
                    String strSql = "SELECT count(*) from ViewRecebimentosItem";

                    if (filter != string.Empty)
                    {
                        strSql += " WHERE " + filter;
                    }

                    cm.CommandType = CommandType.Text;
                    cm.CommandText = strSql;

                    _count = (int)cm.ExecuteScalar();
                }
            }
        }

        #endregion

    }
}
