using System;
using System.Data;
using Csla;
using Csla.Data;
using OtimizaCsla;
using OtimizaCoreSF;
using CoreLibrary;
using SIV.Library.Parametros;
namespace SIV.Library.SisLit.Controles.ControlesCIPP
{
    /// <summary>
    /// ControleCIPPViewListInfo (read only list).
    /// </summary>
    [Serializable]
    public class ControleCIPPViewListInfo : ReadOnlyListBase<ControleCIPPViewListInfo, ControleCIPPViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region Variables

        // the total row count.
        private int _totalRowCount;

        #endregion

        #region Factory Methods

        /// <summary>
        /// Factory method. Loads a <see cref="ControleCIPPViewListInfo"/> collection.
        /// </summary>
        /// <param name="filter">Filter expression.</param>
        /// <returns>A reference to the created <see cref="ControleCIPPViewListInfo"/> collection.</returns>
        public static ControleCIPPViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        /// <summary>
        /// Factory method. Loads a <see cref="ControleCIPPViewListInfo"/> collection.
        /// </summary>
        /// <param name="filter">Filter expression.</param>
        /// <param name="sortOrder">Sort order expression.</param>
        /// <returns>A reference to the created <see cref="ControleCIPPViewListInfo"/> collection.</returns>
        public static ControleCIPPViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

        /// <summary>
        /// Factory method. Loads a <see cref="ControleCIPPViewListInfo"/> collection.
        /// </summary>
        /// <param name="filter">Filter expression.</param>
        /// <param name="sortOrder">Sort order expression.</param>
        /// <param name="rowStart">First row index.</param>
        /// <param name="rowEnd">Last row index.</param>
        /// <returns>A reference to the created <see cref="ControleCIPPViewListInfo"/> collection.</returns>
        public static ControleCIPPViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            return DataPortal.Fetch<ControleCIPPViewListInfo>(new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));
        }

        /// <summary>
        /// Factory method. Loads a <see cref="ControleCIPPViewListInfo"/> collection.
        /// </summary>
        /// <param name="id">ID Value.</param>
        /// <returns>A reference to the created <see cref="ControleCIPPViewListInfo"/> collection.</returns>
        public static ControleCIPPViewListInfo GetById(Guid id)
        {
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        /// <summary>
        /// Returns the ID from the first element of a delimited filter expression.
        /// </summary>
        /// <param name="filter">A filter expression.</param>
        /// <returns>An ID.</returns>
        public static Guid GetId(string filter)
        {
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        /// <summary>
        /// Gets the count of <see cref="ControleCIPPViewListInfo"/> type of objects for a given <paramref name="filter"/> expression.
        /// </summary>
        /// <param name="filter">A filter expression.</param>
        /// <returns>A count value.</returns>
        public static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        /// <summary>
        /// Returns a sorted view of the current <see cref="ControleCIPPViewListInfo"/> collection.
        /// </summary>
        /// <returns>A sorted list wrapping the current collection.</returns>
        public SortedBindingList<ControleCIPPViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<ControleCIPPViewChildInfo>(this);
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ControleCIPPViewListInfo"/> class.
        /// </summary>
        /// <remarks> Do not use to create a Csla object.</remarks>
        private ControleCIPPViewListInfo()
        {
            // Use factory methods and do not use direct creation.
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Loads a <see cref="ControleCIPPViewListInfo"/> collection from the database.
        /// </summary>
        /// <param name="criteria">A criteria.</param>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            this.RaiseListChangedEvents = false;
            IsReadOnly = false;
            using (var cn = new OtmSqlConnection(Database.MELMELINConnection))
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

        /// <summary>
        /// Executes the DataPortal_Select operation.
        /// </summary>
        /// <param name="cn">An OtmSqlConnection object.</param>
        /// <param name="criteria">The selection criteria.</param>
        private void ExecuteFetch(OtmSqlConnection cn, FilterCriteria criteria)
        {
            // define filter
            string filterString = string.Empty;
            if (criteria.Filter != string.Empty)
            {
                filterString = " WHERE " + criteria.Filter;
            }

            // define sort order
            string sortOrderString = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                sortOrderString = " ORDER BY " + criteria.SortOrder;
            }
            
            // define select clause
            string selectClause = string.Empty;
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    selectClause = string.Format("SELECT TOP {0} * FROM dbo.SISLIT_ControleCIPP_View WITH (NOLOCK) {1}{2}",
                                                 criteria.RowEnd, filterString, sortOrderString);
                }
                else
                {
                    selectClause = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SISLIT_ControleCIPP_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                                                 sortOrderString != string.Empty ? sortOrderString : " ORDER BY (SELECT NULL)", filterString, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                selectClause = string.Format("SELECT * FROM dbo.SISLIT_ControleCIPP_View WITH (NOLOCK) {0}{1}", filterString, sortOrderString);
            }

            using (var cmd = cn.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = selectClause;
                using (var dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        Add(ControleCIPPViewChildInfo.Get(dr));
                    }
                }
            }

            // count total rows
            _totalRowCount = Count;
            
            // retrieve total row count
            if (criteria.RowStart > 0 && criteria.RowEnd > 0 && criteria.RowStart != criteria.RowEnd)
            {
                // get the total row count from the database once
                if ((criteria.RowEnd - criteria.RowStart) + 1 == Count)
                {
                    // should retrieve total row count?
                    if (criteria.RetrieveTotalRowCount)
                    {
                        _totalRowCount = GetCount(criteria.Filter);
                    }
                }
                else // add the actual row start to the counted total row count
                    _totalRowCount = Count + criteria.RowStart - 1;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns a <see cref="ControleCIPPViewChildInfo"/> item from the current collection.
        /// </summary>
        /// <param name="id">The Id property of the item to be returned.</param>
        /// <returns>A <see cref="ControleCIPPViewChildInfo"/> object.</returns>
        public ControleCIPPViewChildInfo FindBy(Guid id)
        {
            foreach (ControleCIPPViewChildInfo child in this)
                if (child.Id.Equals(id))
                    return child;
            throw new System.ArgumentException("Elemento não encontrado na lista");
        }

        #endregion

        #region Reporting Totals

        /// <summary>
        /// The total number of rows available, based upon the last query criteria
        /// regardless of any server 'paging'.
        /// </summary>
        public int TotalRowCount { get { return _totalRowCount; } }

        #endregion

        #region Exception Handler Block - Static Methods

        /// <summary>
        /// Factory method. Loads a <see cref="ControleCIPPViewListInfo" /> collection.
        /// </summary>
        /// <param name="businessObject">A reference of the created <see cref="ControleCIPPViewListInfo" /> collection.</param>
        /// <param name="filter">Filter expression.</param>
        /// <returns>A <see cref="Mensagem" />.</returns>
        public static Mensagem TryGet(string filter, out ControleCIPPViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = ControleCIPPViewListInfo.Get(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// Factory method. Loads a <see cref="ControleCIPPViewListInfo" /> collection.
        /// </summary>
        /// <param name="businessObject">A reference of the created <see cref="ControleCIPPViewListInfo" /> collection.</param>
        /// <param name="filter">Filter expression.</param>
        /// <param name="sortOrder">Sort order expression.</param>
        /// <returns>A <see cref="Mensagem" />.</returns>
        public static Mensagem TryGet(string filter, string sortOrder, out ControleCIPPViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = ControleCIPPViewListInfo.Get(filter, sortOrder);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// Factory method. Loads a <see cref="ControleCIPPViewListInfo" /> collection.
        /// </summary>
        /// <param name="businessObject">A reference of the created <see cref="ControleCIPPViewListInfo" /> collection.</param>
        /// <param name="filter">Filter expression.</param>
        /// <param name="sortOrder">Sort order expression.</param>
        /// <param name="rowStart">First row index.</param>
        /// <param name="rowEnd">Last row index.</param>
        /// <returns>A <see cref="Mensagem" />.</returns>
        public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out ControleCIPPViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = ControleCIPPViewListInfo.Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// Factory method. Loads a <see cref="ControleCIPPViewListInfo" /> collection.
        /// </summary>
        /// <param name="businessObject">A reference of the created <see cref="ControleCIPPViewListInfo" /> collection.</param>
        /// <param name="id">ID value.</param>
        /// <returns>A <see cref="Mensagem" />.</returns>
        public static Mensagem TryGetById(Guid id, out ControleCIPPViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = ControleCIPPViewListInfo.GetById(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        /// <summary>
        /// Gets the count of <see cref="ControleCIPPViewListInfo" /> type of objects for a given <paramref name="filter" /> expression.
        /// </summary>
        /// <param name="count">A reference of the created <see cref="int" />.</param>
        /// <param name="filter">A filter expression.</param>
        /// <returns>A <see cref="Mensagem" />.</returns>
        public static Mensagem TryGetCount(string filter, out int count)
        {
            Mensagem mensagem = new Mensagem();
            count = 0;
            try
            {
                count = ControleCIPPViewListInfo.GetCount(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        public static Mensagem TryGetByNumero(long numero, out ControleCIPPViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = ControleCIPPViewListInfo.Get(string.Format("Numero = {0}", numero));
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        public static Mensagem TryGetProximoCippDisponivel(out ControleCIPPViewListInfo businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = ControleCIPPViewListInfo.Get(string.Format("Status = '{0}' AND EmpresaId = '{1}'", StatusCertificadoListValue.GetCodigo(StatusCertificado.Disponivel), ParametrosOperacionais.Instance.IdUnidadeOrganizacional), "Numero ASC", 1, 1);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        #endregion

        //Esse bloco representa as coisas que posso criar para filtrar na consulta do banco
        #region Criteria

        /// <summary>
        /// Filter Criteria.
        /// </summary>
        [Serializable]
        private class FilterCriteria
        {
            public int RowStart;
            public int RowEnd;
            public bool RetrieveTotalRowCount;

            public string Filter = string.Empty;
            public string SortOrder = string.Empty;

            public FilterCriteria(string filter, string sortOrder,
                                  int rowStart, int rowEnd, 
                                  bool retrieveTotalRowCount)
            {
                // set filter and sort order
                Filter = filter;
                SortOrder = sortOrder;
                
                // set variables
                RowStart = rowStart;
                RowEnd = rowEnd;
                RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Get Count Command
        /// </summary>
        [Serializable]
        private class GetCountCommand : CommandBase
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
                using (var cn = new OtmSqlConnection(Database.MELMELINConnection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cn.SqlConnection, ex);
                    }
                    using (var cmd = cn.CreateCommand())
                    {
                        string commandStr = "SELECT count(*) FROM dbo.SISLIT_ControleCIPP_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                        {
                            commandStr = commandStr + " WHERE " + _filter;
                        }
                        
                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = commandStr;
                        
                        object _count = cmd.ExecuteScalar();
                        if (_count != null)
                        {
                            this._count = (int)_count;
                        }
                    }
                }
            }
        }
        //Fim do command que retorna a quantidade do banco

        //Command para o Get em banco
        /// <summary>
        /// Get Id Command
        /// </summary>
        [Serializable]
        private class GetIdCommand : CommandBase
        {
            private string _filter;

            public Guid Id { get { return _id; } }
            private Guid _id = Guid.Empty;

            public GetIdCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                using (var cn = new OtmSqlConnection(Database.MELMELINConnection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cn.SqlConnection, ex);
                    }
                    using (var cmd = cn.CreateCommand())
                    {
                        string commandStr = "SELECT Id FROM dbo.SISLIT_ControleCIPP_View WITH (NOLOCK)";

                        if (_filter != string.Empty)
                        {
                            commandStr = commandStr + " WHERE " + _filter;
                        }

                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = commandStr;
                        
                        object _id = cmd.ExecuteScalar();
                        if (_id != null)
                        {
                            this._id = (Guid)_id;
                        }
                    }
                }
            }
        }
        #endregion
    }
}
