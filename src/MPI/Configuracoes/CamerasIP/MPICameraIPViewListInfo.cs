using System;
using System.Data;
using System.Windows.Forms;
using Csla;
using OtimizaCsla;
using System.Data.SqlClient;
using Csla.Data;


namespace SIV.Library.MPI.Configuracoes.CamerasIP
{

    [Serializable()]
    public class MPICameraIPViewListInfo : ReadOnlyListBase<MPICameraIPViewListInfo, MPICameraIPViewChildInfo>, Csla.Core.IReportTotalRowCount
    #region Business Methods

    {

        #region Public Methods

        #region Create Methods

        private MPICameraIPViewListInfo() { }

        #endregion

        #region Factory Methods

        #region Large list

        /// <summary>
        /// Get a large list with all the columns
        /// that match the filter.
        /// </summary>
        /// <param name="filter">Filter expression.</param>
        /// <returns>A MPICameraIPViewListInfo collection.</returns>
        public static MPICameraIPViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        /// <summary>
        /// Get a large list with filtering and sorting.
        /// </summary>
        /// <param name="filter">Filter expression.</param>
        /// <param name="sortOrder">Sort order by.</param>
        /// <returns>List of MPICameraIPViewListInfo.</returns>
        public static MPICameraIPViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }



        /// <summary>
        /// Get a large list with filtering, sorting and paging.
        /// </summary>
        /// <param name="filter">Filter expression.</param>
        /// <param name="sortOrder">Sort order by.</param>
        /// <param name="rowStart">Row start for pagination.</param>
        /// <param name="rowEnd">Row end for pagination.</param>
        /// <returns>List of MPICameraIPViewListInfo.</returns>
        public static MPICameraIPViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            return DataPortal.Fetch<MPICameraIPViewListInfo>(new FilterCriteria(filter,
                FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        /// <summary>
        /// Get a list by Id synchronously with all the columns
        /// from the databse.
        /// </summary>
        /// <param name="id">Id of the camera.</param>
        /// <returns>List of MPICameraIPViewListInfo.</returns>
        public static MPICameraIPViewListInfo GetById(Guid id)
        {
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        /// <summary>
        /// Get an id of a element in the server side.
        /// </summary>
        /// <param name="filter">Filter expression.</param>
        /// <returns>Guid value.</returns>
        public static Guid GetId(string filter)
        {
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        /// <summary>
        /// Get a count of the elements.
        /// </summary>
        /// <param name="filter">Filter expression.</param>
        /// <returns>Number of rows found with the parameters of search.</returns>
        public static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        /// <summary>
        /// Get a list of values used on the combo box control.
        /// </summary>
        public SortedBindingList<MPICameraIPViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<MPICameraIPViewChildInfo>(this);
        }

        #endregion

        #endregion

        #region Data Access (Server)

        /// <summary>
        /// Initialize the list with the result set of the filter.
        /// </summary>
        /// <param name="criteria">FilterCriteria object.</param>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            RaiseListChangedEvents = false;
            IsReadOnly = false;

            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }

                ExecuteFetch(cn, criteria);
            }

            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Initialize using a database data reader.
        /// </summary>
        /// <param name="cn">Connection to the database.</param>
        /// <param name="criteria">FilterCriteria object.</param>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {

            #region Filter
            string whereFilter = string.Empty;
            if (criteria.Filter != string.Empty)
            {
                whereFilter = " WHERE " + criteria.Filter;
            }
            #endregion

            #region Sort order

            string sortOrder = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                sortOrder = " ORDER BY " + criteria.SortOrder;
            }

            #endregion

            #region Sql Fetch

            string sqlComand = string.Empty;
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    sqlComand = string.Format("SELECT TOP {0} * FROM dbo.MPICameraIp_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, whereFilter, sortOrder);
                }
                else
                {
                    sqlComand = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.MPICameraIp_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", sortOrder != string.Empty ? sortOrder : " ORDER BY (SELECT NULL)", whereFilter, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                sqlComand = string.Format("SELECT * FROM dbo.MPICameraIp_View WITH (NOLOCK) {0}{1}", whereFilter, sortOrder);
            }

            #endregion

            using (var cmd = cn.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = sqlComand;
                using (var dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        Add(MPICameraIPViewChildInfo.Get(dr));
                    }
                }
            }

            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount == true)
                {
                    _totalRowCount = GetCount(criteria.Filter);
                }
            }
            else
            {
                _totalRowCount = this.Count;
            }

        }

        #region FindBy

        public MPICameraIPViewChildInfo FindBy(String nomeCamera)
        {
            foreach (MPICameraIPViewChildInfo info in this)
            {
                if (info.Nome.Equals(nomeCamera))
                {
                    return info;
                }
            }
            return null;
        }



        #endregion

        #region Count Command

        /// <summary>
        /// Get count command class for Config.MPICameraIPView.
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
                using (var cn = new SqlConnection(Database.MELMELINConnection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new Csla.DatabaseConnectionException(cn, ex);
                    }

                    using (var cmd = cn.CreateCommand())
                    {
                        string sqlCommand = "SELECT count(*) FROM dbo.MPICameraIp_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            sqlCommand += " WHERE " + _filter;
                        }
                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = sqlCommand;
                        object returnObject = cmd.ExecuteScalar();
                        if (returnObject != null)
                        {
                            _count = (int)returnObject;
                        }
                    }
                }
            }
        }

        #endregion

        #region GetId Command

        /// <summary>
        /// Get an id command class for Config.MPICameraIPView.
        /// </summary>
        [Serializable]
        private class GetIdCommand : CommandBase
        {

            public System.Guid Id
            {
                get { return _id; }
            }
            private string _filter;
            private Guid _id = Guid.Empty;

            public GetIdCommand(string filter)
            {
                _filter = filter;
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
                        throw new Csla.DatabaseConnectionException(cn, ex);
                    }

                    using (var cmd = cn.CreateCommand())
                    {
                        string sqlCommand = "SELECT Id FROM dbo.MPICameraIp_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            sqlCommand += " WHERE " + _filter;
                        }
                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = sqlCommand;
                        object returnObject = cmd.ExecuteScalar();
                        if (returnObject != null)
                        {
                            _id = (Guid)returnObject;
                        }
                    }
                }
            }
        }

        #endregion

        #region Filter Criteria

        [Serializable()]
        private class FilterCriteria
        {
            public int RowStart;
            public int RowEnd;
            public bool RetrieveTotalRowCount;
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;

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

        #region Properties

        /// <summary>
        /// Number of rows found when retrieving the list from the database.
        /// </summary>
        public int TotalRowCount
        {
            get
            {
                return _totalRowCount;
            }
        }

        private int _totalRowCount = 0;
        #endregion

        #endregion

        #region Try methods

        /// <summary>
        /// Try to get a large list with all the columns
        /// that match the filter.
        /// </summary>
        /// <param name="filter">Filter expression.</param>
        /// <param name="businessObject">List of MPICameraIPViewListInfo.</param>
        /// <returns>Mensagem object.</returns>
        public static OtimizaCoreSF.Mensagem TryGet(string filter, out MPICameraIPViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem messageItem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter);
            }
            catch (Exception exception)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(exception, ref messageItem);
            }
            return messageItem;
        }

        /// <summary>
        /// Try to get a large list with filtering and sorting.
        /// </summary>
        /// <param name="filter">Filter expression.</param>
        /// <param name="sortOrder">Sort order by.</param>
        /// <param name="businessObject">List of MPICameraIPViewListInfo.</param>
        /// <returns>Mensagem object.</returns>
        public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, out MPICameraIPViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem messageItem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter, sortOrder);
            }
            catch (Exception exception)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(exception, ref messageItem);
            }
            return messageItem;
        }

        /// <summary>
        /// Try to get a large list with filtering, sorting and paging.
        /// </summary>
        /// <param name="filter">Filter expression.</param>
        /// <param name="sortOrder">Sort order by.</param>
        /// <param name="rowStart">Row start for pagination.</param>
        /// <param name="rowEnd">Row end for pagination.</param>
        /// <param name="businessObject">List of MPICameraIPViewListInfo.</param>
        /// <returns>Mensagem object.</returns>
        public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out MPICameraIPViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem messageItem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception exception)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(exception, ref messageItem);
            }
            return messageItem;
        }

        /// <summary>
        /// Try to get a list by id, synchronously with all the columns
        /// from the databse.
        /// </summary>
        /// <param name="id">Id of the camera.</param>
        /// <param name="businessObject">List of MPICameraIPViewListInfo.</param>
        /// <returns>Mensagem object.</returns>
        public static OtimizaCoreSF.Mensagem TryGetById(System.Guid id, out MPICameraIPViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem messageItem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = GetById(id);
            }
            catch (Exception exception)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(exception, ref messageItem);
            }
            return messageItem;
        }

        /// <summary>
        /// Try to get a count of the elements in the server side.
        /// </summary>
        /// <param name="filter">Filter expression.</param>
        /// <param name="count">Count item.</param>
        /// <returns>Mensagem object.</returns>
        public static OtimizaCoreSF.Mensagem TryGetCount(string filter, out int count)
        {
            OtimizaCoreSF.Mensagem messageItem = new OtimizaCoreSF.Mensagem();
            count = 0;
            try
            {
                count = GetCount(filter);
            }
            catch (Exception exception)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(exception, ref messageItem);
            }
            return messageItem;
        }

        #endregion


        #region Metodos Customizados

        public static MPICameraIPViewListInfo GetCamerasAtivas()
        {
            return Get(" Ativo = 1 ");
        }

        public static MPICameraIPViewListInfo GetCamerasGravacao()
        {
            return Get(" GravaVideo = 1 AND Ativo = 1 ");
        }

        public static MPICameraIPViewListInfo GetCamerasGravacaoPorComputador(int computadorNumero)
        {
            return Get(string.Format(" GravaVideo = 1 AND Ativo = 1 AND ComputadorNumeroGravacao = {0} ", computadorNumero));
        }

        #endregion


        #region TryCustomizados

        public static OtimizaCoreSF.Mensagem TryGetCamerasAtivas(out MPICameraIPViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem messageItem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = GetCamerasAtivas();
            }
            catch (Exception exception)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(exception, ref messageItem);
            }
            return messageItem;
        }

        public static OtimizaCoreSF.Mensagem TryGetCamerasGravacao(out MPICameraIPViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem messageItem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = GetCamerasGravacao();
            }
            catch (Exception exception)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(exception, ref messageItem);
            }
            return messageItem;
        }

        public static OtimizaCoreSF.Mensagem TryGetCamerasGravacaoPorComputador(int computador, out MPICameraIPViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem messageItem = new OtimizaCoreSF.Mensagem();
            businessObject = null;
            try
            {
                businessObject = GetCamerasGravacaoPorComputador(computador);
            }
            catch (Exception exception)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(exception, ref messageItem);
            }
            return messageItem;
        }


        #endregion


        #endregion

        #endregion

    }

}
