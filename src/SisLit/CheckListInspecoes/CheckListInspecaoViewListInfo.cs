/*
 * Loads read-only lists of checklist items from SISLIT_CheckListInspecao_View by building SQL text
 * from a caller-supplied filter and sort order, with optional row-range paging. Every Get overload
 * leads to the four-argument Get, which sends a FilterCriteria through the data portal to
 * DataPortal_Fetch and then ExecuteFetch, where each row becomes a CheckListInspecaoViewChildInfo.
 * For paging, the total row count comes either from a separate count command or from the rows
 * loaded. The TryGet wrappers report any exception in a returned message instead of throwing.
 */
namespace SIV.Library.SisLit.CheckListInspecoes
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using Csla;
	using OtimizaCsla;
	using Otimiza;

    [Serializable()]
    public class CheckListInspecaoViewListInfo : ReadOnlyListBase<CheckListInspecaoViewListInfo, CheckListInspecaoViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region Construtores
        private CheckListInspecaoViewListInfo()
        { /* Require use of factory methods */ }
        #endregion
        #region Metodos

        /// <summary>
        /// Unsorted and unpaged.
        /// </summary>
        public static CheckListInspecaoViewListInfo Get(string filter)
        {
            return Get(filter, String.Empty);
        }

        /// <summary>
        /// Metodo que retorna as inspecoes pelo id da inspecao
        /// </summary>
        /// <param name="inspecaoId">identificador da inspecao</param>
        /// <returns></returns>
        public static CheckListInspecaoViewListInfo GetByInspecaoId(int inspecaoId)
        {
            // Example: inspecaoId 42 becomes the filter " InspecaoId = 42 ", which ExecuteFetch
            // appends after WHERE.
            return Get(String.Format(" InspecaoId = {0} ", inspecaoId), String.Empty);
        }

        public static CheckListInspecaoViewListInfo Get(string filter, string sortOrder)
        {
            // A row range of 0 to 0 turns paging off: every matching row is loaded and
            // TotalRowCount equals Count.
            return Get(filter, sortOrder, 0, 0);
        }

        public static CheckListInspecaoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // The sort order passes through FilterParser.Parse before reaching the criteria; this
            // call always asks for the total row count.
            return DataPortal.Fetch<CheckListInspecaoViewListInfo>(
                new FilterCriteria(
                    filter,
                    FilterParser.Parse(sortOrder),
                    rowStart,
                    rowEnd,
                    true));
        }

        public static CheckListInspecaoViewListInfo GetById(int id)
        {
            // Unlike GetByInspecaoId, the filter text here is built with FilterParser.Format.
            return Get(FilterParser.Format("Id = {0}", id));
        }

        /// <summary>
        /// Returns the Id of the first row matching the filter, or 0 when none matches.
        /// </summary>
        public static int GetId(string filter)
        {
            GetIdCommand command = DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter));

            return command.Id;
        }

        /// <summary>
        /// Counts matching rows with the same filter text without loading them.
        /// </summary>
        public static int GetCount(string filter)
        {

            GetCountCommand command = DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));

            return command.Count;

        }

        #endregion

        /// <summary>
        /// Wraps this list as the source of a sortable view; the list itself stays read-only.
        /// </summary>
        public Csla.SortedBindingList<CheckListInspecaoViewChildInfo> GetSortedList()
        {
            return new Csla.SortedBindingList<CheckListInspecaoViewChildInfo>(this);
        }

        #region Criteria

        [Serializable()]
        private class FilterCriteria
        {
            /// <summary>
            /// One-based inclusive row bounds; RowEnd 0 disables paging whatever RowStart holds.
            /// </summary>
            public int RowStart;
            public int RowEnd;
            public string Filter = String.Empty;
            public string SortOrder = String.Empty;
            public bool RetrieveTotalRowCount;

            public FilterCriteria(string filter, string sortOrder, 
                int rowStart, int rowEnd, bool retrieveTotalRowCount)
            {
                Filter = filter;
                SortOrder = sortOrder;
                this.RowStart = rowStart;
                this.RowEnd = rowEnd;
                this.RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }

        #endregion // Fecha Criteria

        #region Data Access

        /// <summary>
        /// Método que busca uma lista de registros do banco de dados a partir de um filtro passado como parâmetro
        /// </summary>
        /// <param name="criteria">Capsula para o filtro</param>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // The list is made writable and its change events silenced so ExecuteFetch can Add
            // rows; both are restored after the connection is closed.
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
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }

            IsReadOnly = true; 
            RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string whereClauseString = String.Empty;
            // The filter goes verbatim after WHERE, so it must be a valid SQL predicate over the
            // view's columns; an empty filter selects every row.
            if (criteria.Filter != String.Empty)
            {
                whereClauseString = " WHERE " + criteria.Filter;
            }

            string orderClauseString = String.Empty;
            if (criteria.SortOrder != String.Empty)
            {
                // The sort text likewise goes verbatim after ORDER BY.
                orderClauseString = " ORDER BY " + criteria.SortOrder;
            }

            string utilizaPaginacao = String.Empty;

            //Resultado da busca
            if (criteria.RowEnd > 0)
            {
                // A range starting at 1 needs no numbering: TOP RowEnd with the caller's ordering
                // yields rows 1 to RowEnd.
                if (criteria.RowStart == 1)
                {
                    utilizaPaginacao = String.Format("SELECT TOP {0} * FROM dbo.SISLIT_CheckListInspecao_View WITH (NOLOCK) {1}{2}",
                        criteria.RowEnd, whereClauseString, orderClauseString);
                }
                else
                {
                    // Other ranges number rows with ROW_NUMBER over the caller's order, or over Id
                    // when none is given, and keep Row between RowStart and RowEnd. For example,
                    // 11 to 20 returns at most 10 rows in Row order; a RowStart of 0 behaves like
                    // 1 here.
                    utilizaPaginacao = String.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SISLIT_CheckListInspecao_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3} ORDER BY Row",
                        orderClauseString != String.Empty ? orderClauseString : " ORDER BY Id", whereClauseString, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                utilizaPaginacao = String.Format("SELECT * FROM dbo.SISLIT_CheckListInspecao_View WITH (NOLOCK) {0}{1}",
                    whereClauseString, orderClauseString);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;

                cm.CommandText = utilizaPaginacao;

                using (Csla.Data.SafeDataReader reader = new Csla.Data.SafeDataReader(cm.ExecuteReader()))
                {
                    while (reader.Read())
                    {
                        // Each row is turned into an item while the reader is still open, in the
                        // order the query returned them.
                        Add(CheckListInspecaoViewChildInfo.Get(reader));
                    }
                }
            }

            //Resultado de total de registros que satisfarizam o filtro
            if (criteria.RowEnd > 0)
            {
                // A page holds only part of the result, so the total needs a separate count query;
                // without RetrieveTotalRowCount it stays 0.
                if (criteria.RetrieveTotalRowCount)
                {
                    _totalRowCount = GetCount(criteria.Filter);
                }
            }
            else
            {
                // Unpaged, the rows loaded are the whole result.
                _totalRowCount = this.Count;
            }
        }
        #endregion // Fim - Data Access

        #region Methods to search object in collections (FindBy)

        /// <summary>
        /// Linear search by Id that throws ArgumentException rather than returning null when no
        /// item matches.
        /// </summary>
        public CheckListInspecaoViewChildInfo FindBy(int id)
        {
            foreach (CheckListInspecaoViewChildInfo childInfo in this)
            {
                if (childInfo.Id.Equals(id))
                {
                    return childInfo;
                }
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        #endregion // FIM - Methods to search object in collections (FindBy)

        #region Metodos - Obter Total de Registros

        /// <summary>
        /// Set only by ExecuteFetch and exposed as the IReportTotalRowCount value.
        /// </summary>
        int _totalRowCount = 0;
        public int TotalRowCount
        {
            get
            {
                return _totalRowCount;
            }
        }

        #endregion // Fecha Metodos - Obter Total de Registros

        #region Comandos

        [Serializable()]
        private class GetIdCommand : CommandBase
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
                        string getCountString = "SELECT Id FROM dbo.SISLIT_CheckListInspecao_View WITH (NOLOCK)";

                        if (_filter != String.Empty)
                        {
                            getCountString = getCountString + " WHERE " + _filter;
                        }

                        cm.CommandType = CommandType.Text;

                        cm.CommandText = getCountString;

                        // ExecuteScalar gives the first row's Id, or null when no row matches, in
                        // which case Id stays 0.
                        object count = cm.ExecuteScalar();

                        if (count != null)
                        {
                            _id = (int)count;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Comando para obtencao do total de registros que satisfazem o filtro passado como parametro para a validacao
        /// </summary>
        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            #region Atributos
            private int count;

            public int Count
            {
                get { return count; }
            }

            private string filter = String.Empty;
            #endregion

            #region Construtores

            public GetCountCommand(string filter)
            {
                this.filter = filter;
            }

            #endregion // Fecha Construtores

            #region Metodo EXECUTE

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
                        string getCountString = "SELECT count(*) FROM dbo.SISLIT_CheckListInspecao_View WITH (NOLOCK)";

                        if (filter != String.Empty)
                        {
                            getCountString = getCountString + " WHERE " + filter;
                        }

                        cm.CommandType = CommandType.Text;

                        cm.CommandText = getCountString;

                        // With no value back, Count stays 0.
                        object obj = cm.ExecuteScalar();

                        if (obj != null)
                            count = (int)obj;
                    }
                }
            }

            #endregion
        }

        #endregion // Fecha Comandos

        #region Try Get

        /// <summary>
        /// Each TryGet variant sets its out value to null or zero first, then calls the matching
        /// Get, and on any exception lets CatchGetBlock fill the message, so callers must check the
        /// message rather than catch.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGet(string filter, 
            out CheckListInspecaoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem message = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(filter);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref message);
            }

            return message;
        }

        public static OtimizaCoreSF.Mensagem TryGetByInspecaoId(int inspecaoId,
            out CheckListInspecaoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem message = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                businessObject = GetByInspecaoId(inspecaoId);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref message);
            }

            return message;
        }

        public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, 
            out CheckListInspecaoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem message = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(filter, sortOrder);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref message);
            }

            return message;
        }

        public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder,
            int rowStart, int rowEnd, out CheckListInspecaoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem message = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                businessObject = Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref message);
            }

            return message;
        }

        public static OtimizaCoreSF.Mensagem TryGetById(int id, out CheckListInspecaoViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem message = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                businessObject = GetById(id);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref message);
            }

            return message;
        }

        public static OtimizaCoreSF.Mensagem TryGetCount(string filter, out int count)
        {
            OtimizaCoreSF.Mensagem message = new OtimizaCoreSF.Mensagem();
            count = 0;

            try
            {
                count = GetCount(filter);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref message);
            }

            return message;
        }
        #endregion // FIM - Try Get
    }
}
