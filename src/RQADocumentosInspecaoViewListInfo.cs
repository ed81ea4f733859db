using System;
using OtimizaCsla;
using Csla;
using Csla.Data;
using Csla.Core;
using Csla.Validation;
using System.Data;
using System.Data.SqlClient;
using OtimizaCoreSF;

namespace SIV.Library
{
    namespace RQA.DocumentosInspecao
    {
        /// <summary>
        /// This is a read-only list.
        /// </summary>
        /// <remarks>
        /// No remarks.
        /// </remarks>
        [Serializable]
        public class RQADocumentosInspecaoViewListInfo : ReadOnlyListBase<RQADocumentosInspecaoViewListInfo, RQADocumentosInspecaoViewChildInfo>, Csla.Core.IReportTotalRowCount
        {

            #region Fields

            private int _totalRowCount;

            #endregion //Fields

            #region Constructors

            private RQADocumentosInspecaoViewListInfo() { }
            /// <summary>
            /// Get an object with the specified criteria.
            /// </summary>
            /// <param name="filter">No parameter needed.</param>
            /// <returns>A RQADocumentosInspecaoViewListInfo object.</returns>
            public static RQADocumentosInspecaoViewListInfo Get(System.String filter)
            {
                return Get(filter, String.Empty);
            }
            /// <summary>
            /// Get an object with the specified criteria.
            /// </summary>
            /// <param name="filter">No parameter needed.</param>
            /// <returns>A RQADocumentosInspecaoViewListInfo object.</returns>
            public static RQADocumentosInspecaoViewListInfo Get(System.String filter, System.String sortOrder)
            {
                return Get(filter, sortOrder, 0, 0);
            }
            /// <summary>
            /// Get an object with the specified criteria.
            /// </summary>
            /// <param name="filter">No parameter needed.</param>
            /// <returns>A RQADocumentosInspecaoViewListInfo object.</returns>
            public static RQADocumentosInspecaoViewListInfo Get(System.String filter, System.String sortOrder, System.Int32 rowStart, Int32 rowEnd)
            {
                return DataPortal.Fetch<RQADocumentosInspecaoViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
            }
            /// <summary>
            /// Get an object with the specified criteria.
            /// </summary>
            /// <param name="id">The identifier of the object.</param>
            /// <returns>A RQADocumentosInspecaoViewListInfo object.</returns>
            public static RQADocumentosInspecaoViewListInfo GetById(Guid id)
            {
                return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
            }
            /// <summary>
            /// Get an object with the specified criteria.
            /// </summary>
            /// <param name="filter">No parameter needed.</param>
            /// <returns>A Guid object.</returns>
            public static Guid GetId(System.String filter)
            {
                var command = DataPortal.Execute(new GetIdCommand(filter));
                return command.Id;
            }
            /// <summary>
            /// Get an object with the specified criteria.
            /// </summary>
            /// <param name="filter">No parameter needed.</param>
            /// <returns>A int object.</returns>
            public static Int32 GetCount(System.String filter)
            {
                var command = DataPortal.Execute(new GetCountCommand(filter));
                return command.Count;
            }
            /// <summary>
            /// Método para retornar a lista ordenada via sorting By começa aqui.
            /// </summary>
            /// <returns>Retorna uma lista ordenada.</returns>
            public SortedBindingList<RQADocumentosInspecaoViewChildInfo> GetSortedList()
            {
                return new SortedBindingList<RQADocumentosInspecaoViewChildInfo>(this);
            }
            /// <summary>
            /// Method called by Csla framework to fetch the object.
            /// </summary>
            /// <param name="criteria">Criteria of the fetch method.</param>
            private void DataPortal_Fetch(FilterCriteria criteria)
            {
                this.RaiseListChangedEvents = false;
                IsReadOnly = false;

                using (var cn = new SqlConnection(Database.MELMELINConnection))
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
            /// Loads a collection of <see cref="RQADocumentosInspecaoViewChildInfo"/> objects.
            /// </summary>
            private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
            {
                //monta o filtro passado
                string strFiltro = string.Empty;
                if (criteria.Filter != string.Empty)
                {
                    strFiltro = " WHERE " + criteria.Filter;
                }

                //monta a ordenação passada
                string strOrdenacao = string.Empty;
                if (criteria.SortOrder != string.Empty)
                {
                    strOrdenacao = " ORDER BY " + criteria.SortOrder;
                }

                string commandText = string.Empty;
                if (criteria.RowEnd > 0)
                {
                    if (criteria.RowStart == 1)
	                {
		                commandText = String.Format("SELECT TOP {0} * FROM dbo.RQA_DocumentosInspecoes_View WITH (NOLOCK) {1}{2}",
                            criteria.RowEnd, strFiltro, strOrdenacao);
	                }
	                else
	                {
		                commandText = String.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.RQA_DocumentosInspecoes_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                            strOrdenacao != string.Empty ? strOrdenacao : " ORDER BY Id", strFiltro, criteria.RowStart, criteria.RowEnd);
	                }
                }
                else
	            {
		            commandText = String.Format("SELECT * FROM dbo.RQA_DocumentosInspecoes_View WITH (NOLOCK) {0}{1}",
                        strFiltro, strOrdenacao);
	            }

                using (var cm = cn.CreateCommand())
                {
                    cm.CommandType = CommandType.Text;
                    cm.CommandText = commandText;
                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        while (dr.Read())
                        {
                            this.Add(RQADocumentosInspecaoViewChildInfo.Get(dr));
                        }
                    }
                }

                //Caso seja uma consulta paginada, a contagem do total de registros é feita,
                //caso seja informado para realizar a contagem.
                if (criteria.RowEnd > 0)
                {
                    if (criteria.RetrieveTotalRowCount)
                        this._totalRowCount = GetCount(criteria.Filter);
                }
                else
                {
                    this._totalRowCount = this.Count;
                }
            }
            #endregion //Constructors

            #region Methods

            /// <summary>
            /// Método usado para retornar um determinado elemento da lista
            /// </summary>
            /// <param name="id">ID do elemento a ser pesquisado.</param>
            /// <returns>Caso encontre, retorna o objeto procurado.</returns>
            public RQADocumentosInspecaoViewChildInfo FindBy(Guid id)
            {
                foreach (var item in this)
                {
                    if (item.Id.Equals(id))
                        return item;
                }
                throw new ArgumentException("Elemento não encontrado na lista");
            }
            #endregion //Methods

            #region Properties

            /// <summary>
            /// Gets the value of the TotalRowCount property.
            /// </summary>
            public int TotalRowCount
            {
                get { return _totalRowCount; }
            }

            #endregion // Properties

            #region TryGets

            /// <summary>
            /// Tenta obter um objeto utilizando o filtro que foi passado, e não retorna uma exceção caso algo de errado ocorra.
            /// </summary>
            /// <param name="filter">No parameter needed.</param>
            /// <param name="businessObject">O objeto que será preenchido.</param>
            /// <returns>Mensagem que será gerada e pode se tornar uma exceção caso seja um erro crítico.</returns>
            public static Mensagem TryGet(System.String filter, out RQADocumentosInspecaoViewListInfo businessObject)
            {
                Mensagem mensagem = new Mensagem();
                businessObject = null;

                try
                {
                    businessObject = RQADocumentosInspecaoViewListInfo.Get(filter);
                }
                catch (Exception ex)
                {
                    ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                }

                return mensagem;
            }

            /// <summary>
            /// Tenta obter um objeto utilizando o filtro que foi passado, e não retorna uma exceção caso algo de errado ocorra.
            /// </summary>
            /// <param name="filter">No parameter needed.</param>
            /// <param name="sortOrder">No parameter needed.</param>
            /// <param name="businessObject">O objeto que será preenchido.</param>
            /// <returns>Mensagem que será gerada e pode se tornar uma exceção caso seja um erro crítico.</returns>
            public static Mensagem TryGet(System.String filter, System.String sortOrder, out RQADocumentosInspecaoViewListInfo businessObject)
            {
                Mensagem mensagem = new Mensagem();
                businessObject = null;

                try
                {
                    businessObject = RQADocumentosInspecaoViewListInfo.Get(filter, sortOrder);
                }
                catch (Exception ex)
                {
                    ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                }

                return mensagem;
            }

            /// <summary>
            /// Tenta obter um objeto utilizando o filtro que foi passado, e não retorna uma exceção caso algo de errado ocorra.
            /// </summary>
            /// <param name="filter">No parameter needed.</param>
            /// <param name="sortOrder">No parameter needed.</param>
            /// <param name="rowStart">No parameter needed.</param>
            /// <param name="rowEnd">No parameter needed.</param>
            /// <param name="businessObject">O objeto que será preenchido.</param>
            /// <returns>Mensagem que será gerada e pode se tornar uma exceção caso seja um erro crítico.</returns>
            public static Mensagem TryGet(System.String filter, System.String sortOrder, System.Int32 rowStart, System.Int32 rowEnd, out RQADocumentosInspecaoViewListInfo businessObject)
            {
                Mensagem mensagem = new Mensagem();
                businessObject = null;

                try
                {
                    businessObject = RQADocumentosInspecaoViewListInfo.Get(filter, sortOrder, rowStart, rowEnd);
                }
                catch (Exception ex)
                {
                    ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                }

                return mensagem;
            }

            /// <summary>
            /// Tenta obter um objeto utilizando o id que foi passado, e não retorna uma exceção caso algo de errado ocorra.
            /// </summary>
            /// <param name="id">The identifier of the object.</param>
            /// <param name="businessObject">O objeto que será preenchido.</param>
            /// <returns>Mensagem que será gerada e pode se tornar uma exceção caso seja um erro crítico.</returns>
            public static Mensagem TryGetById(Guid id, out RQADocumentosInspecaoViewListInfo businessObject)
            {
                Mensagem mensagem = new Mensagem();
                businessObject = null;

                try
                {
                    businessObject = RQADocumentosInspecaoViewListInfo.GetById(id);
                }
                catch (Exception ex)
                {
                    ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                }

                return mensagem;
            }
            /// <summary>
            /// Tenta obter o count de um objeto utilizando o filtro que foi passado, e não retorna uma exceção caso algo de errado ocorra.
            /// </summary>
            /// <param name="filter">No parameter needed.</param>
            /// <param name="count">Retorna a quantidade total que existem na base de dados.</param>
            /// <returns>Mensagem que será gerada e pode se tornar uma exceção caso seja um erro crítico.</returns>
            public static Mensagem TryGetCount(System.String filter, out System.Int32 count)
            {
                Mensagem mensagem = new Mensagem();
                count = 0;
                try
                {
                    count = RQADocumentosInspecaoViewListInfo.GetCount(filter);
                }
                catch (Exception ex)
                {
                    OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
                }

                return mensagem;
            }

            #endregion // TryGets

            #region Criteria

            /// <summary>
            /// Filter Criteria.
            /// </summary>
            [Serializable]
            private class FilterCriteria
            {
                /// <summary>
                /// The Filter.
                /// </summary>
                public String Filter = string.Empty;

                /// <summary>
                /// The sort Order.
                /// </summary>
                public String SortOrder = string.Empty;

                /// <summary>
                /// The index of the starting row.
                /// </summary>
                public int RowStart;

                /// <summary>
                /// The index of the ending row.
                /// </summary>
                public int RowEnd;
                public bool RetrieveTotalRowCount;

                /// <summary>
                /// Arguments constructor for the filter criteria.
                /// </summary>
                /// <param name="filter">The filter string.</param>
                public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
                {
                    this.Filter = filter;
                    this.SortOrder = sortOrder;
                    this.RowStart = rowStart;
                    this.RowEnd = rowEnd;
                    this.RetrieveTotalRowCount = retrieveTotalRowCount;
                }
            }

            /// <summary>
            /// Get the count of the object
            /// </summary>
            [Serializable]
            private class GetCountCommand : CommandBase
            {
                private int _count;
                /// <summary>
                /// Gets the count object.
                /// </summary>
                public int Count
                {
                    get { return this._count; }
                }

                private string _filter = string.Empty;
                public GetCountCommand(string filter)
                {
                    this._filter = filter;
                }

                protected override void DataPortal_Execute()
                {
                    using (var cn = new SqlConnection(Database.MELMELINConnection))
                    {
                        try
                        {
                            cn.Open();
                        }
                        catch (Exception ex)
                        {
                            throw new DatabaseConnectionException(cn, ex);
                        }
                        using (var cm = cn.CreateCommand())
                        {
                            string commandText = "SELECT count(*) FROM dbo.RQA_DocumentosInspecoes_View WITH (NOLOCK)";
                            if (_filter != string.Empty)
                            {
                                commandText += " WHERE " + _filter;
                            }

                            cm.CommandType = CommandType.Text;
                            cm.CommandText = commandText;
                            object count = cm.ExecuteScalar();
                            if (count != null)
                            {
                                _count = (int)count;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Get the Id of the object.
            /// </summary>
            [Serializable]
            private class GetIdCommand : CommandBase
            {
                Guid _id = Guid.Empty;
                /// <summary>
                /// Id of the object.
                /// </summary>
                public Guid Id
                {
                    get { return this._id; }
                }

                /// <summary>
                /// Filter needed to search the object.
                /// </summary>
                private string _filter;

                public GetIdCommand(string filter)
                {
                    this._filter = filter;
                }

                /// <summary>
                /// Method needed to complete the Command execution in the database.
                /// </summary>
                protected override void DataPortal_Execute()
                {
                    using (var cn = new SqlConnection(Database.MELMELINConnection))
                    {
                        try
                        {
                            cn.Open();
                        }
                        catch (Exception ex)
                        {
                            throw new DatabaseConnectionException(cn, ex);
                        }
                        using (var cm = cn.CreateCommand())
                        {
                            string commandText = "SELECT Id FROM dbo.RQA_DocumentosInspecoes_View WITH (NOLOCK)";
                            if (_filter != string.Empty)
                            {
                                commandText += " WHERE " + _filter;
                            }

                            cm.CommandType = CommandType.Text;
                            cm.CommandText = commandText;
                            object resultId = cm.ExecuteScalar();
                            if (resultId != null)
                            {
                                _id = (Guid)resultId;
                            }
                        }
                    }
                }
            }

            #endregion // Criteria
        }
    }
}
