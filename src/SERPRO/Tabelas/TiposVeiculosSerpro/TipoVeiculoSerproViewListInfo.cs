/*
 * Read-only, optionally paged list of vehicle type rows, queried with text SQL from the
 * SivWin_TabelaTipoVeiculoSerpro_View view. The Get overloads build a FilterCriteria, and
 * DataPortal.Fetch runs DataPortal_Fetch, which opens a connection, builds a SELECT from the
 * filter, sort and row range, and adds one TipoVeiculoSerproViewChildInfo per row. GetCountCommand
 * and GetIdCommand run single-value queries over the same view with the same filter text, and a
 * full page calls GetCount to fill TotalRowCount. The Try* wrappers turn exceptions into a
 * Mensagem.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCoreSF;
using OtimizaCsla;

namespace SIV.Library.SERPRO.Tabelas.TiposVeiculosSerpro
{
    /// <summary>
    /// Tabela Tipo de Veículo Serpro - Classe somente de consulta
    /// </summary>
    [Serializable()]
    public class TipoVeiculoSerproViewListInfo : ReadOnlyListBase<TipoVeiculoSerproViewListInfo, TipoVeiculoSerproViewChildInfo>, Csla.Core.IReportTotalRowCount 
    {
        /// <summary>
        /// Set at the end of ExecuteFetch and reported through IReportTotalRowCount; for a page it
        /// can exceed Count.
        /// </summary>
        private int _totalRowCount;

        #region Construtores
        /// <summary>
        /// Construtor da classe
        /// </summary>
        private TipoVeiculoSerproViewListInfo() 
        { /* Use factory methods instead */ }

        /// <summary>
        /// Obtém os registros baseados em parte de um nome informado
        /// </summary>
        /// <param name="filter"></param>
        public static TipoVeiculoSerproViewListInfo Get(String filter)
        {
            // An empty sort and rows 0 and 0 mean no ORDER BY and no paging.
            return Get(filter, string.Empty);
        }
        /// <summary>
        /// Obtém os registros baseados em parte de um nome informado
        /// </summary>
        /// <param name="filter"></param>
        public static TipoVeiculoSerproViewListInfo Get(String filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }
        /// <summary>
        /// Obtém os registros baseados em parte de um nome informado
        /// </summary>
        /// <param name="filter"></param>
        public static TipoVeiculoSerproViewListInfo Get(String filter, String sortOrder, Int32 rowStart, Int32 rowEnd)
        {
            // Construimos o filtro
            FilterCriteria criteria = new FilterCriteria(filter, OtimizaCsla.FilterParser.Parse(sortOrder), rowStart, rowEnd, true);
            // Invocamos o método de pesquisa
            return DataPortal.Fetch<TipoVeiculoSerproViewListInfo>(criteria);
        }

        /// <summary>
        /// The fetch places filters as raw text after WHERE, so these helpers only shape a
        /// condition on one column through FilterParser.Format and then delegate to Get.
        /// </summary>
        public static TipoVeiculoSerproViewListInfo GetById(Guid id)
        {
            string filtro = OtimizaCsla.FilterParser.Format("Id = '{0}'", id.ToString());
            return Get(filtro);
        }
        public static TipoVeiculoSerproViewListInfo GetByCodigo(String codigo)
        {
            string filtro = OtimizaCsla.FilterParser.Format("Codigo = '{0}'", codigo);
            return Get(filtro);
        }
        public static TipoVeiculoSerproViewListInfo GetByNome(String nome)
        {
            string filtro = OtimizaCsla.FilterParser.Format("Nome = '{0}'", nome);
            return Get(filtro);
        }
        /// <summary>
        /// Returns Guid.Empty when no row matches the filter.
        /// </summary>
        public static Guid GetId(String filter)
        {
            // Invocamos o método de pesquisa
            GetIdCommand cmd = DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter));
            return cmd.Id;
        }
        /// <summary>
        /// Uses the same filter text as the list fetch, so the count matches an unpaged Get with
        /// that filter.
        /// </summary>
        public static int GetCount(String filter)
        {
            GetCountCommand cmd = DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));
            return cmd.Count;
        }
        /// <summary>
        /// Wraps this list in a SortedBindingList, so sorting applies to the wrapper and this list
        /// keeps its fetch order.
        /// </summary>
        public SortedBindingList<TipoVeiculoSerproViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<TipoVeiculoSerproViewChildInfo>(this);
        }
        #endregion

        #region Ajustes conforme Criteria utilizado
        /// <summary>
        /// Filtro de pesquisa para esse tipo de lista
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            /// <summary>
            /// RowStart and RowEnd are row numbers counted from 1; RowEnd 0 turns paging off.
            /// </summary>
            public Int32 RowStart = 0;
            public Int32 RowEnd = 0;
            public string Filter = "";
            public string SortOrder = "";
            /// <summary>
            /// Always true from the Get overloads; it lets a full page trigger a separate count
            /// query.
            /// </summary>
            public bool RetrieveTotalRowCount;
            public FilterCriteria(string filter, string sortOrder, Int32 rowStart, Int32 rowEnd, bool retrieveTotalRowCount)
            {
                Filter = filter;
                SortOrder = sortOrder;
                RowStart = rowStart;
                RowEnd = rowEnd;
                RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }

        /// <summary>
        /// Command para obter a quantidade de itens correspondente ao filtro informado
        /// </summary>
        [Serializable()]
        private class GetCountCommand : Csla.CommandBase
        {
            private int _count;
            public Int32 Count
            {
                [System.Diagnostics.DebuggerStepThrough()]
                get
                {
                    return _count;
                }
            }

            private String _filter = String.Empty;
            public GetCountCommand(String filter) { this._filter = filter; }

            protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
                {
                    // Estabelece uma conexão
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
                        // Escolhemos os campos e o filtro desejado
                        string query = "SELECT count(*) FROM dbo.SivWin_TabelaTipoVeiculoSerpro_View WITH (NOLOCK)";

                        // An empty filter counts the whole view.
                        if (_filter != String.Empty)
                            query += " WHERE " + _filter;

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = query;

                        // count(*) comes back as an int, which the cast relies on; a null result
                        // leaves _count at 0.
                        object value = cm.ExecuteScalar();
                        if (value != null)
                            _count = (int)value;
                    }
                }
            }
        }

        /// <summary>
        /// Command para obter o identificador do item correspondente ao filtro informado
        /// </summary>
        [Serializable()]
        private class GetIdCommand : Csla.CommandBase
        {
            private Guid _id = Guid.Empty;
            public Guid Id
            {
                [System.Diagnostics.DebuggerStepThrough()]
                get
                {
                    return _id;
                }
            }

            private String _filter;
            public GetIdCommand(String filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
                {
                    // Estabelece uma conexão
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
                        // Escolhemos os campos e o filtro desejado
                        string query = "SELECT Id FROM dbo.SivWin_TabelaTipoVeiculoSerpro_View WITH (NOLOCK)";

                        if (_filter != String.Empty)
                            query += " WHERE " + _filter;

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = query;

                        // ExecuteScalar takes the Id from the first returned row only. With no
                        // rows it gives null and _id stays Guid.Empty.
                        object value = cm.ExecuteScalar();
                        if (value != null)
                            _id = (Guid)value;
                    }
                }
            }
        }
        #endregion

        #region DataPortal_XYZ
        /// <summary>
        /// Obtém uma lista de itens que confirmem com o filtro de pesquisa
        /// </summary>
        /// <param name="criteria"></param>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Cria uma instância que será exibida para o usuário
            this.RaiseListChangedEvents = false;
            // Adding items requires editing to be on, and list events stay off while rows load;
            // both settings are put back after the fetch.
            this.IsReadOnly = false;

            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                // Estabelece uma conexão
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

            // Restored only after ExecuteFetch returns normally.
            this.IsReadOnly = true;
            this.RaiseListChangedEvents = true;

        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            // Monta o filtro
            string where = string.Empty;
            if (criteria.Filter != string.Empty)
            {
                where = " WHERE " + criteria.Filter;
            }

            string order = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                order = " ORDER BY " + criteria.SortOrder;
            }

            // Escolhemos os campos e o filtro desejado
            string query = string.Empty;

            // RowEnd 0 fetches every matching row. RowStart 1 uses TOP, so rows 1 to 20 become TOP
            // 20. Any other start numbers the rows with ROW_NUMBER over the sort order, or over Id
            // when no sort is given, and keeps Row from RowStart to RowEnd. For example, rows 21
            // to 40 return at most 20 rows. A start of 0 acts like 1.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    query = string.Format("SELECT TOP {0} * FROM dbo.SivWin_TabelaTipoVeiculoSerpro_View WITH (NOLOCK) {1}{2}", 
                                            criteria.RowEnd, where, order);
                }
                else
                {
                    // The extra Row column is ignored by the child reader, which reads only Id,
                    // Codigo and Nome.
                    query = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SivWin_TabelaTipoVeiculoSerpro_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", 
                                            (order != string.Empty ? order : " ORDER BY Id"), where, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                query = string.Format("SELECT * FROM dbo.SivWin_TabelaTipoVeiculoSerpro_View WITH (NOLOCK) {0}{1}",
                                            where, order);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = query;

                // Executa o comando e salva os valores
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(TipoVeiculoSerproViewChildInfo.Get(dr));
                    }
                }
            }
            // Unless RowStart and RowEnd are both positive and differ, the total is simply Count.
            // A full page, where RowEnd - RowStart + 1 equals Count, asks GetCount for the real
            // total. A short page means the end was reached, so the total is Count + RowStart - 1:
            // rows 21 to 40 returning 7 rows give 27.
            _totalRowCount = this.Count;
            if (criteria.RowStart > 0 && criteria.RowEnd > 0 && criteria.RowStart != criteria.RowEnd)
            {
                if ((criteria.RowEnd - criteria.RowStart + 1) == this.Count)
                {
                    if (criteria.RetrieveTotalRowCount)
                        _totalRowCount = GetCount(criteria.Filter);
                }
                else
                    _totalRowCount = this.Count + criteria.RowStart - 1;
            }
        }
        /// <summary>
        /// Linear search in fetch order; throws ArgumentException instead of returning null when no
        /// item has the id.
        /// </summary>
        public TipoVeiculoSerproViewChildInfo FindBy(Guid id)
        {
            foreach (TipoVeiculoSerproViewChildInfo obj in this)
            {
                if (obj.Id.Equals(id))
                {
                    return obj;
                }
            }

            throw new ArgumentException("Elemento não encontrado na lista");
        }
        #endregion

        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        /// <summary>
        /// If the call throws, every Try* method here fills the message through CatchGetBlock and
        /// leaves businessObject null (or count 0); otherwise it returns an empty Mensagem.
        /// </summary>
        public static Mensagem TryGet(string filter, out TipoVeiculoSerproViewListInfo businessObject)
        {
            Mensagem message = new Mensagem();

            businessObject = null;
            try
            {
                businessObject = Get(filter);
            }
            catch (Exception e)
            {
                ExceptionHandlerBlock.CatchGetBlock(e, ref message);
            }

            return message;
        }

        public static Mensagem TryGet(string filter, string sortOrder, out TipoVeiculoSerproViewListInfo businessObject)
        {
            Mensagem message = new Mensagem();

            businessObject = null;
            try
            {
                businessObject = Get(filter, sortOrder);
            }
            catch (Exception e)
            {
                ExceptionHandlerBlock.CatchGetBlock(e, ref message);
            }

            return message;
        }

        public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out TipoVeiculoSerproViewListInfo businessObject)
        {
            Mensagem message = new Mensagem();

            businessObject = null;
            try
            {
                businessObject = Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception e)
            {
                ExceptionHandlerBlock.CatchGetBlock(e, ref message);
            }

            return message;
        }

        /// <summary>
        /// Works through GetById, so the result is a list that may be empty, not a single item.
        /// </summary>
        public static Mensagem TryGetById(Guid id, out TipoVeiculoSerproViewListInfo businessObject)
        {
            Mensagem message = new Mensagem();

            businessObject = null;
            try
            {
                businessObject = GetById(id);
            }
            catch (Exception e)
            {
                ExceptionHandlerBlock.CatchGetBlock(e, ref message);
            }

            return message;
        }

        public static Mensagem TryGetByCodigo(string codigo, out TipoVeiculoSerproViewListInfo businessObject)
        {
            Mensagem message = new Mensagem();

            businessObject = null;
            try
            {
                businessObject = GetByCodigo(codigo);
            }
            catch (Exception e)
            {
                ExceptionHandlerBlock.CatchGetBlock(e, ref message);
            }

            return message;
        }

        public static Mensagem TryGetByNome(string nome, out TipoVeiculoSerproViewListInfo businessObject)
        {
            Mensagem message = new Mensagem();

            businessObject = null;
            try
            {
                businessObject = GetByNome(nome);
            }
            catch (Exception e)
            {
                ExceptionHandlerBlock.CatchGetBlock(e, ref message);
            }

            return message;
        }


        /// <summary>
        /// Count errors, such as a filter the database rejects, come back in the message with count
        /// 0.
        /// </summary>
        public static Mensagem TryGetCount(String filter, out int count)
        {
            Mensagem message = new Mensagem();

            count = 0;
            try
            {
                count = GetCount(filter);
            }
            catch (Exception e)
            {
                ExceptionHandlerBlock.CatchGetBlock(e, ref message);
            }

            return message;
        }
    }
}
