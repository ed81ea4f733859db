using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;
using System.ComponentModel;
using Database = PrincipalLibrary.Database;

namespace SIV.Library.Recebimentos
{
    /// <summary>
    /// Class RecebimentoViewChildInfo (read only object).<br/>
    /// This is a generated base class of <see cref="RecebimentoViewChildInfo"/> business object.
    /// </summary>
    [Serializable()]
    public class RecebimentoViewChildInfo : ReadOnlyBase<RecebimentoViewChildInfo>
    {
        #region Fields

        private int _servicoId;
        private decimal _valorDinheiro;
        private bool _emitirNotaFiscal;

        #endregion

        #region Properties

        [System.ComponentModel.DataObjectField(true, false)]
        public int ServicoId
        {
            get
            {
                return _servicoId;
            }
        }

        /// <summary>
        /// Maintains metadata about <see cref="ValorDinheiro"/> property.
        /// </summary>
        public decimal ValorDinheiro
        {
            get
            {
                return _valorDinheiro;
            }
        }

        /// <summary>
        /// Maintains metadata about <see cref="EmitirNotaFiscal"/> property.
        /// </summary>
        public bool EmitirNotaFiscal
        {
            get
            {
                return _emitirNotaFiscal;
            }
        }

        #endregion

        #region Business Methods
        /// <summary>
        /// Returns the identity value of the object.
        /// </summary>
        protected override object GetIdValue()
        {
            return _servicoId;
        }

        #endregion

        #region Factory Methods

        internal static RecebimentoViewChildInfo Get(SafeDataReader dr)
        {
            return new RecebimentoViewChildInfo(dr);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecebimentoViewChildInfo"/> class.
        /// </summary>
        /// <param name="dr">The <see cref="SafeDataReader"/> object for this instance.</param>
        private RecebimentoViewChildInfo(SafeDataReader dr)
        {
            /* Require use of factory method */
            Fetch(dr);
        }

        #endregion
        #region Data Access

        /// <summary>
        /// Loads the properties of the <see cref="RecebimentoViewChildInfo"/> object properties.
        /// </summary>
        /// <param name="dr">The <see cref="SafeDataReader" /> object for this instance.</param>
        private void Fetch(SafeDataReader dr)
        {
            // Fetch properties
            FetchObject(dr);

            FetchChildren(dr);
        }

        /// <summary>
        ///  Loads the properties 
        /// </summary>
        /// <param name="dr"><see cref="SafeDataReader"/></param>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _servicoId = dr.GetInt32("ServicoId");
                _valorDinheiro = dr.GetDecimal("ValorDinheiro");
                _emitirNotaFiscal = dr.GetBoolean("EmitirNotaFiscal");

            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        /// <summary>
        /// Loads child objects.
        /// </summary>
        /// <param name="dr"><see cref="SafeDataReader"/></param>
        private void FetchChildren(SafeDataReader dr)
        {

        }

        #endregion
    }
}

namespace SIV.Library.Recebimentos
{
    /// <summary>
    /// Class RecebimentoViewListInfo (read only list).<br/>
    /// This is a generated base class of <see cref="RecebimentoViewListInfo"/> business object.
    /// </summary>
    [Serializable()]
    public class RecebimentoViewListInfo : ReadOnlyListBase<RecebimentoViewListInfo, RecebimentoViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region Ctor
        private RecebimentoViewListInfo()
        {
            /* Require use of factory methods */
        }
        #endregion
        #region Factory Methods

        /// <summary>
        /// Returns a Recebimento View List Info.
        /// </summary>
        public static RecebimentoViewListInfo Get()
        {

            return Get(string.Empty, string.Empty);

        }
        /// <summary>
        /// Returns a Recebimento View List Info.
        /// </summary>
        public static RecebimentoViewListInfo Get(String filter)
        {

            return Get(filter, string.Empty);

        }
        /// <summary>
        /// Returns a Recebimento View List Info.
        /// </summary>
        public static RecebimentoViewListInfo Get(String filter, String sortOrder)
        {

            return DataPortal.Fetch<RecebimentoViewListInfo>(new FilterCriteria(filter, sortOrder, 0, 0, false));

        }


        /// <summary>
        /// Returns a Recebimento View List Info with paging
        /// </summary>
        /// <param name="filter">Filtro a ser aplicado na consulta</param>
        /// <param name="sortOrder">Ordenação de resultados da consulta</param>
        /// <param name="rowStart">Página inicial dos resultados</param>
        /// <param name="rowEnd">Página final dos resultados</param>
        public static RecebimentoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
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

            return DataPortal.Fetch<RecebimentoViewListInfo>(new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));

        }

        /// <summary>
        /// Returns a list SortedBindingList
        /// </summary>
        public SortedBindingList<RecebimentoViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<RecebimentoViewChildInfo>(this);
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

        /// <summary>
        /// Verifica o código do serviço de recebimentos com base no filtro passado.
        /// </summary>
        /// <param name="filter">Filtro lógico a ser aplicado na consulta.</param>
        /// <returns>Código do serviço.</returns>
        public static int GetServicoId(string filter)
        {
            return DataPortal.Execute<GetServicoIdCommand>
                (new GetServicoIdCommand(filter)).ServicoId;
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
                                       "FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.ViewRecebimentos WITH (NOLOCK) {1}) as Result " +
                                       "WHERE Row >= {2} AND Row <= {3}", strOrderBy, strFilter,
                                       criteria.RowStart, criteria.RowEnd);
            }
            else
            {
                strSQL = String.Format("SELECT * " +
                                       "FROM dbo.ViewRecebimentos WITH (NOLOCK) {0}{1}",strFilter, strOrderBy);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = strSQL;
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {

                    while (dr.Read())
                    {
                        Add(RecebimentoViewChildInfo.Get(dr));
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
        /// Retorna o objeto RecebimentoViewChildInfo com base no código do serviço.
        /// </summary>
        /// <param name="servicoId">Código do serviço</param>
        /// <returns>RecebimentoViewChildInfo com os dados.</returns>
        public RecebimentoViewChildInfo FindBy(int servicoId)
        {
            foreach (var recebimentoViewInfo in this)
                if (recebimentoViewInfo.ServicoId.Equals(servicoId))
                    return recebimentoViewInfo;

            throw new ArgumentException("Elemento não encontrado na lista");
        }


        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            private int _count;

            public int Count
            {
                get { return _count; }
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
                        // count remains zero
                        String strSql = "SELECT count(*) FROM dbo.ViewRecebimentos WITH (NOLOCK)";

                        if (_filter != string.Empty)
                        {
                            strSql += " WHERE " + _filter;
                        }

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = strSql;

                        object returnValue = cm.ExecuteScalar();
                        if (returnValue != null)
                        {
                            _count = (int)returnValue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Retorna o códgio do serviço com base no filtro informado.
        /// </summary>
        [Serializable()]
        private class GetServicoIdCommand : CommandBase
        {
            private int _servicoId;

            public int ServicoId
            {
                get { return _servicoId; }
            }

            private string _filter;

            /// <summary>
            /// Inicializa a classe.
            /// </summary>
            /// <param name="filter">Filtro lógico a ser aplicado</param>
            public GetServicoIdCommand(string filter)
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
                        String strSql = "SELECT ServicoId FROM dbo.ViewRecebimentos WITH (NOLOCK)";

                        if (_filter != string.Empty)
                            strSql += " WHERE " + _filter;

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = strSql;

                        object returnValue = cm.ExecuteScalar();
                        if (returnValue != null)
                            _servicoId = (int) returnValue;
                    }
                }
            }
        }



        #endregion

        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        /// <summary>
        /// Retorna a lista de recebimentos filtrada com base no código do serviço.
        /// </summary>
        public static RecebimentoViewListInfo GetByServicoId(int servicoId)
        {
            return Get(FilterParser.Format("ServicoId = {0}", servicoId));
        }

    }
}
