using System;
using System.Data.SqlClient;
using System.Data;
using Csla;
using Csla.Data;
using CoreLibrary;

namespace SIV.Library.Declaracoes
{
    [Serializable()]
    public class DeclaracaoViewListInfo : ReadOnlyListBase<DeclaracaoViewListInfo, DeclaracaoViewChildInfo>, Csla.Core.IReportTotalRowCount
    {

        #region Business Methods

        private int _totalRowCount;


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


        public int TotalRowCount { get { return this._totalRowCount; } }

        #endregion

        #region Factory Methods

        private DeclaracaoViewListInfo()
        { /* Require use of factory methods */
        }

        /// <summary>
        /// Retorna uma coleção de DeclaracaoViewChildInfo a partir da view dbo.ViewDeclaracoes.
        /// </summary>
        public static DeclaracaoViewListInfo Get()
        {
            return Get(string.Empty, string.Empty);
        }

        /// <summary>
        /// Retorna uma coleção de DeclaracaoViewChildInfo a partir da view dbo.ViewDeclaracoes.
        /// </summary>
        /// <param name="filter">Filtro desejado no resultado da coleção</param>
        public static DeclaracaoViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        /// <summary>
        /// Retorna uma coleção de DeclaracaoViewChildInfo a partir da view dbo.ViewDeclaracoes.
        /// </summary>
        /// <param name="filter">Filtro desejado no resultado da coleção</param>
        /// <param name="sortOrder">Separados por vírgulas, os campos para ordenação crescente ou decrescente utilizados na coleção</param> 
        public static DeclaracaoViewListInfo Get(string filter, string sortOrder)
        {
            return DataPortal.Fetch<DeclaracaoViewListInfo>(new FilterCriteria(filter, sortOrder, 0, 0, false));
        }

        /// <summary>
        /// Retorna uma coleção ordenada entre os números de linhas informadas de DeclaracaoViewChildInfo a partir da view dbo.ViewDeclaracoes.
        /// </summary>
        /// <param name="filter">Filtro desejado no resultado da coleção</param>
        /// <param name="sortOrder">Separados por vírgulas, os campos para ordenação crescente ou decrescente utilizados na coleção</param> 
        /// <param name="rowStart">Número da primeira linha da coleção a ser retornada</param>
        /// <param name="rowEnd">Número da última linha da coleção a ser retornada</param>
        public static DeclaracaoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            if (rowStart == 0)
                throw new Exception("RowStart deve ser maior que 0");
            if (rowEnd < rowStart)
                throw new Exception("RowEnd deve ser maior que RowStart");
            if (sortOrder == string.Empty)
                throw new Exception("SortOrder deve ser informado");

            return DataPortal.Fetch<DeclaracaoViewListInfo>(new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));
        }

        /// <summary>
        /// Carrega uma lista ordenada através de uma coleção de itens DeclaracaoViewChildInfo 
        /// </summary>
        public SortedBindingList<DeclaracaoViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<DeclaracaoViewChildInfo>(this);
        }


        #endregion

        #region Data Access

        /// <summary>
        /// Retorna o valor do count(*) equivalente a coleção sem aplicar os filtros.
        /// </summary>
        public static int GetCount()
        {
            return GetCount(string.Empty);
        }

        /// <summary>
        /// Retorna o valor do count(*) equivalente a combinação do filtro parametrizado.
        /// </summary>
        /// <param name="filter">Filtro do count(*)</param>
        public static int GetCount(string filter)
        {

            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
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

            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
                {
                    cn.Open();
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string statement = "SELECT count(*) FROM dbo.ViewDeclaracoes WITH (NOLOCK)";
                        if (_filter != string.Empty)
                            statement += " WHERE " + _filter;

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = statement;
                        object result = cm.ExecuteScalar();
                        if (result != null)
                            _count = (int)result;
                    }
                }
            }
        }


        #endregion

        #region Tunning Methods 

        /// <summary>
        /// Retorna a propriedade id correspondente ao filtro passado.
        /// </summary>
        /// <param name="filter">Filtro desejado no resultado da coleção</param>
        public static Guid GetId(string filter)
        {

            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        [Serializable()]
        private class GetIdCommand : CommandBase
        {

            private Guid _id;

            public Guid Id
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
                    cn.Open();
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string statement = "SELECT Id FROM dbo.ViewDeclaracoes WITH (NOLOCK)";
                        if (_filter != string.Empty)
                            statement += " WHERE " + _filter;

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = statement;
                        object result = cm.ExecuteScalar();
                        if (result != null)
                            _id = (Guid)result;
                    }
                }
            }
        }

        #endregion

        #region Data Access

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            RaiseListChangedEvents = false;
            IsReadOnly = false;

            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                cn.Open();
                ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }


        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {

            string filter = string.Empty;
            if (criteria.Filter != string.Empty)
                filter = " WHERE " + criteria.Filter;
            string sortOrder = string.Empty;
            if (criteria.SortOrder != string.Empty)
                sortOrder = " ORDER BY " + criteria.SortOrder;
            string statement = string.Empty;
            if (criteria.RowEnd > 0)
                statement = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.ViewDeclaracoes WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", sortOrder, filter, criteria.RowStart, criteria.RowEnd);
            else
                statement = string.Format("SELECT * FROM dbo.ViewDeclaracoes WITH (NOLOCK) {0}{1}", filter, sortOrder);
            using (SqlCommand cm = cn.CreateCommand())
            {

                cm.CommandType = CommandType.Text;

                cm.CommandText = statement;

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        Add(DeclaracaoViewChildInfo.Get(dr));
                    }
                }
            }
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                    _totalRowCount = GetCount(criteria.Filter);
            }
            else
            {
                _totalRowCount = this.Count;
            }
        }

        #endregion

        public DeclaracaoViewChildInfo FindBy(Guid id)
        {
            foreach (DeclaracaoViewChildInfo item in this)
            {
                if (item.Id == id) return item;
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }
    }
}
