using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;
using Database = SIV.Library.Database;
using Otimiza;
using PrincipalLibrary.Atributos;
using PrincipalLibrary.Propriedades;

#if WINFORMS
#else
using System.Web;
using CoreLibrary;
#endif

namespace SIV.Library.SERPRO.Caracteristicas
{
    [Serializable()]
    public class CaracteristicaCarroceriaSerproViewListInfo :
        ReadOnlyListBase<CaracteristicaCarroceriaSerproViewListInfo, CaracteristicaCarroceriaSerproViewChildInfo>,
        Csla.Core.IReportTotalRowCount
    {
        private int _totalRowCount;

        #region Programação baseada em domínio
        #region Construtores
        /// <summary>
        /// Construtor padrão da classe
        /// </summary>
        private CaracteristicaCarroceriaSerproViewListInfo()
        {

        }
        #endregion

        #region Métodos de fábrica
        /// <summary>
        /// Retorna um lista de informações a partir de um critério de filtragem
        /// </summary>
        /// <param name="filter">Filtro a ser utilizando na filtragem da lista</param>
        public static CaracteristicaCarroceriaSerproViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        /// <summary>
        /// Retorna um lista de informações a partir de um critério de filtragem e/ou ordenação
        /// </summary>
        /// <param name="filter">Filtro a ser utilizando na filtragem da lista</param>
        /// <param name="sortOrder">Ordenação da lista</param>
        public static CaracteristicaCarroceriaSerproViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

        /// <summary>
        /// Retorna um lista de informações a partir de um critério de filtragem e/ou ordenação e paginação
        /// </summary>
        /// <param name="filter">Filtro a ser utilizando na filtragem da lista</param>
        /// <param name="rowStart">Linha inicial do select</param>
        /// <param name="rowEnd">Linha final do select</param>
        public static CaracteristicaCarroceriaSerproViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            return DataPortal.Fetch<CaracteristicaCarroceriaSerproViewListInfo>(
                new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        /// <summary>
        /// Retorna um lista de informações a partir do identificador
        /// </summary>
        /// <param name="id">Identificador a ser utilizado na filtragem da lista</param>
        public static CaracteristicaCarroceriaSerproViewListInfo GetById(Guid id)
        {
            return Get(FilterParser.Format("Id = '{0}'", id));
        }

        /// <summary>
        /// Retorna um lista de informações a partir do identificador da característica
        /// </summary>
        /// <param name="id">Identificador a ser utilizado na filtragem da lista</param>
        public static CaracteristicaCarroceriaSerproViewListInfo GetByCaracteristicaSerproId(Guid id)
        {
            return Get(FilterParser.Format("CaracteristicaSerproId = '{0}'", id));
        }
        #endregion
        #endregion

        #region Métodos estáticos de consulta
        /// <summary>
        /// Retorna o identificador na base de dados a partir de um filtro
        /// </summary>
        /// <param name="filter">Filtro a ser utilizando na consulta</param>
        public static System.Guid GetId(string filter)
        {
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        /// <summary>
        /// Retorna a quantidade de registros na base de dados a partir de um filtro
        /// </summary>
        /// <param name="filter">Filtro a ser utilizando na consulta</param>
        public static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }
        #endregion

        #region Métodos públicos
        public SortedBindingList<CaracteristicaCarroceriaSerproViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<CaracteristicaCarroceriaSerproViewChildInfo>(this);
        }
        #endregion

        #region Data Access

        #region Criteria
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
                Filter = filter;
                SortOrder = sortOrder;
                RowStart = rowStart;
                RowEnd = rowEnd;
                RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }
        #endregion

        #region Métodos DataPortal
        [Serializable()]
        class GetCountCommand : CommandBase
        {
            private int _count;
            public int Count { get { return _count; } }

            private string _filter = string.Empty;

            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                using (var cn = new CoreLibrary.OtmSqlConnection(Database.MELMELINConnection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cn.SqlConnection, ex);
                    }

                    using (CoreLibrary.OtmSqlCommand cm = cn.CreateCommand())
                    {
                        string cmdSqlCount = "SELECT count(*) FROM dbo.SivWin_CaracteristicasCarroceriaSerpro_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                            cmdSqlCount = cmdSqlCount + " WHERE " + _filter;

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = cmdSqlCount;
                        object resultado = cm.ExecuteScalar();
                        
                        if (resultado != null)
                        {
                            _count = (int)resultado;
                        }
                    }
                }
            }
        }

        [Serializable()]
        class GetIdCommand : CommandBase
        {
            private Guid _id = System.Guid.Empty;
            public Guid Id { get { return _id; } }

            private string _filter;

            public GetIdCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                using (var cn = new CoreLibrary.OtmSqlConnection(Database.MELMELINConnection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cn.SqlConnection, ex);
                    }

                    using (CoreLibrary.OtmSqlCommand cm = cn.CreateCommand())
                    {
                        string cmdSqlId = "SELECT Id FROM dbo.SivWin_CaracteristicasCarroceriaSerpro_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                            cmdSqlId = cmdSqlId + " WHERE " + _filter;

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = cmdSqlId;
                        object resultado = cm.ExecuteScalar();

                        if (resultado != null)
                        {
                            _id = (Guid)resultado;
                        }
                    }
                }
            }
        }
        #endregion

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            this.RaiseListChangedEvents = false;
            IsReadOnly = false;
            using (var cn = new CoreLibrary.OtmSqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn.SqlConnection, ex);
                }

                ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(CoreLibrary.OtmSqlConnection cn, FilterCriteria criteria)
        {
            string commandCriteria = string.Empty;
            if (criteria.Filter != string.Empty)
            {
                commandCriteria = " WHERE " + criteria.Filter;
            }
            string orderCriteria = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                orderCriteria = " ORDER BY " + criteria.SortOrder;
            }

            
            string strCommand = string.Empty;

            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    strCommand = string.Format(
                        "SELECT TOP {0} * FROM dbo.SivWin_CaracteristicasCarroceriaSerpro_View WITH (NOLOCK) {1}{2}",
                        criteria.RowEnd, commandCriteria, orderCriteria);
                }
                else
                {
                    strCommand = string.Format(
                        "SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SivWin_CaracteristicasCarroceriaSerpro_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                        orderCriteria != string.Empty ? orderCriteria : " ORDER BY (SELECT NULL)", commandCriteria, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                strCommand = string.Format(
                   "SELECT * FROM dbo.SivWin_CaracteristicasCarroceriaSerpro_View WITH (NOLOCK) {0}{1}",
                   commandCriteria, orderCriteria);
            }

            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = strCommand;
                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(CaracteristicaCarroceriaSerproViewChildInfo.Get(dr));
                    }
                }
            }
            _totalRowCount = this.Count;

            if (criteria.RowStart > 0 && criteria.RowEnd > 0 && criteria.RowStart != criteria.RowEnd)
            {
                if (criteria.RowEnd - criteria.RowStart + 1 == this.Count)
                {
                    if (criteria.RetrieveTotalRowCount)
                        _totalRowCount = GetCount(criteria.Filter);
                }
                else
                {
                    _totalRowCount = this.Count + criteria.RowStart - 1;
                }
            }
        }

        #endregion

        #region Métodos de acesso

        public CaracteristicaCarroceriaSerproViewChildInfo FindBy(Guid id)
        {
            foreach (CaracteristicaCarroceriaSerproViewChildInfo child in this)
            {
                if (child.Id.Equals(id))
                    return child;
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        public int TotalRowCount
        {
            get
            {
                return _totalRowCount;
            }
        }
        #endregion

        #region Métodos TryGet

        public static OtimizaCoreSF.Mensagem TryGet(string filter, out CaracteristicaCarroceriaSerproViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(filter);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, 
                	Atributos.TraduzParaPortugues(Propriedades.Traduz("EntidadeNegocio").ToLower()), ref mensagem);
            }

            return mensagem;
        }

        public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, out CaracteristicaCarroceriaSerproViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(filter, sortOrder);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex,
                	Atributos.TraduzParaPortugues(Propriedades.Traduz("EntidadeNegocio").ToLower()), ref mensagem);
            }

            return mensagem;
        }

        public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out CaracteristicaCarroceriaSerproViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex,
                	Atributos.TraduzParaPortugues(Propriedades.Traduz("EntidadeNegocio").ToLower()), ref mensagem);
            }

            return mensagem;
        }

        public static OtimizaCoreSF.Mensagem TryGetById(Guid id, out CaracteristicaCarroceriaSerproViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                businessObject = GetById(id);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex,
                	Atributos.TraduzParaPortugues(Propriedades.Traduz("EntidadeNegocio").ToLower()), ref mensagem);
            }

            return mensagem;
        }

        public static OtimizaCoreSF.Mensagem TryGetByCaracteristicaSerproId(Guid id, out CaracteristicaCarroceriaSerproViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                businessObject = GetByCaracteristicaSerproId(id);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex,
                	Atributos.TraduzParaPortugues(Propriedades.Traduz("EntidadeNegocio").ToLower()), ref mensagem);
            }

            return mensagem;
        }
        
        public static OtimizaCoreSF.Mensagem TryGetCount(string filter, out int count)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            count = 0;
            
            try
            {
                count = GetCount(filter);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex,
                	Atributos.TraduzParaPortugues(Propriedades.Traduz("EntidadeNegocio").ToLower()), ref mensagem);
            }

            return mensagem;
        }
        #endregion
    }
}
