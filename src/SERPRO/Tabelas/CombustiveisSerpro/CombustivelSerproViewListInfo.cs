/*
 * Loads read-only rows of the view dbo.SivWin_TabelaCombustivelSerpro_View into a list of
 * CombustivelSerproViewChildInfo items through the CSLA data portal, with optional filtering,
 * sorting and paging. Every Get overload ends in one FilterCriteria that the data portal passes to
 * DataPortal_Fetch. DataPortal_Fetch opens the connection and hands it to ExecuteFetch, which
 * splices the filter and sort strings into a SELECT and turns each row into a child. After
 * loading, ExecuteFetch works out TotalRowCount, and it runs the separate GetCountCommand only
 * when a requested page comes back full. The Try methods wrap the getters so that any error comes
 * back as a Mensagem instead of being thrown.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using OtimizaCsla;
using OtimizaCoreSF;
using Csla;
using Csla.Data;

namespace SIV.Library.SERPRO.Tabelas.CombustiveisSerpro
{
    /// <summary>
    /// Classe que representa um objeto CombustivelSerproListInfo.
    /// </summary>
    [global::System.Serializable()]
    public class CombustivelSerproViewListInfo : ReadOnlyListBase<CombustivelSerproViewListInfo, CombustivelSerproViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region Variáveis, Propriedades e Métodos da Classe

        /// <summary>
        /// Value reported through IReportTotalRowCount; it is written only at the end of
        /// ExecuteFetch.
        /// </summary>
        private int _totalRowCount = 0;

        /// <summary>
        /// Serializable so it can travel through the data portal; it carries the WHERE text, the
        /// ORDER BY text and an inclusive, 1-based row window.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
            /// <summary>
            /// RowStart and RowEnd are inclusive row positions; a RowEnd of zero or less turns
            /// paging off.
            /// </summary>
            public int RowStart;
            public int RowEnd;
            /// <summary>
            /// The four-argument Get is the only place that builds this class, and it always passes
            /// true, so a full page always triggers the extra count query.
            /// </summary>
            public bool RetrieveTotalRowCount = false;

            public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
            {
                this.Filter = filter;
                this.SortOrder = sortOrder;
                this.RowStart = rowStart;
                this.RowEnd = rowEnd;
                this.RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }

        #endregion

        #region Construtores

        /// <summary>
        /// Private, so instances come only from the data portal through the static Get methods.
        /// </summary>
        private CombustivelSerproViewListInfo() 
        {
        }

        #endregion

        #region Métodos de Acesso ao Banco de Dados (ADO)

        /// <summary>
        /// Retorna um CombustivelSerproViewListInfo com os registros
        /// que passam no filtro.
        /// </summary>
        public static CombustivelSerproViewListInfo Get(string filter)
        {
            // An empty sort and then a zero row window mean the whole filtered view comes back
            // unpaged.
            return Get(filter, string.Empty);
        }

        public static CombustivelSerproViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);                        
        }

        public static CombustivelSerproViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        { 
            // The sort string goes through FilterParser.Parse before it is stored, while the
            // filter is stored as given and later becomes the WHERE clause verbatim.
            return DataPortal.Fetch<CombustivelSerproViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true)); 
        }

        public static CombustivelSerproViewListInfo GetById(Guid id)
        {
            // Builds the filter with FilterParser.Format, using the Guid's text inside quotes.
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        public static CombustivelSerproViewListInfo GetByCodigo(string codigo)
        {
            // A null codigo becomes empty, and single quotes are doubled so the value stays inside
            // the SQL literal; for example O'X becomes 'O''X'.
            return Get(string.Format("Codigo = '{0}'", (codigo ?? string.Empty).Replace("'", "''")));
        }

        /// <summary>
        /// Retorna o Id do CombustivelSerpro que passar no filtro.
        /// </summary>
        /// <param name="filter">filtro.</param>
        public static Guid GetId(string filter)
        {
            // Runs GetIdCommand through the data portal; the result is Guid.Empty when no row
            // matches.
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        /// <summary>
        /// Retorna a quantidade de registros de CombustivelSerproView.
        /// </summary>
        public static int GetCount(string filter)
        {
            // Runs GetCountCommand through the data portal and returns the number of view rows
            // that pass the filter, ignoring any paging.
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        /// <summary>
        /// Retorna um SortedBindingList.
        /// </summary>
        public SortedBindingList<CombustivelSerproViewChildInfo> GetSortedList()
        {
            // Wraps this list in a SortedBindingList, so callers can sort a view of it without
            // changing the read-only list itself.
            return new SortedBindingList<CombustivelSerproViewChildInfo>(this);
        }
        
        /// <summary>
        /// Carrega a lista com os dados do banco.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // List-change events and the read-only flag are turned off so that Add works and bound
            // controls are not notified once per row; both are restored after loading.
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
                    // Only failures to open are wrapped in DatabaseConnectionException; errors
                    // raised inside ExecuteFetch propagate as they are.
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Carrega a lista com os dados do banco.
        /// </summary>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            // An empty filter adds no WHERE clause, so every row of the view is read.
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

            string command = string.Empty;
            // There are three query shapes: the first page with TOP, a later page with ROW_NUMBER,
            // and everything when RowEnd is zero or less.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    // When the window starts at row 1, TOP is enough; for example, rows 1 to 20
                    // become SELECT TOP 20 with the filter and the sort.
                    command = string.Format("SELECT TOP {0} * " +
                                            "FROM dbo.SivWin_TabelaCombustivelSerpro_View WITH (NOLOCK) {1}{2}",
                                            criteria.RowEnd, where, order);
                }
                else
                {
                    // Later pages number the rows with ROW_NUMBER over the sort, falling back to
                    // ORDER BY (SELECT NULL) because OVER needs an ORDER BY. The outer WHERE keeps
                    // rows RowStart to RowEnd; for example, 21 to 40 keeps 20 rows, so TOP RowEnd
                    // never cuts anything.
                    command = string.Format("SELECT TOP {3} * " +
                                            "FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * " +
                                            "FROM dbo.SivWin_TabelaCombustivelSerpro_View WITH (NOLOCK) {1}) as Result " +
                                            "WHERE Row >= {2} AND Row <= {3}",
                                            order != string.Empty ? order : " ORDER BY (SELECT NULL)", where, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                // With no paging, the filtered view is returned whole, with the sort appended when
                // one was given.
                command = string.Format("SELECT * " +
                                        "FROM dbo.SivWin_TabelaCombustivelSerpro_View WITH (NOLOCK) {0}{1}",
                                        where, order);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = command;
                // SafeDataReader wraps the raw reader, and CombustivelSerproViewChildInfo.Get
                // builds one child from each row.
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(CombustivelSerproViewChildInfo.Get(dr));
                    }
                }
            }
            
            // By default the total equals the rows loaded, which is exact when no paging was
            // requested.
            _totalRowCount = this.Count;
            // The total is adjusted only when both bounds are positive and differ; a RowStart of 1
            // counts too, because that case also uses TOP.
            if (criteria.RowStart > 0 && criteria.RowEnd > 0 && criteria.RowStart != criteria.RowEnd)
            {
                // A full page means more rows may exist beyond it, so the real total is fetched;
                // for example, rows 21 to 40 returning 20 rows calls GetCount with the same filter
                // through a second connection.
                if ( ( (criteria.RowEnd - criteria.RowStart) + 1) == this.Count)
                {
                    if (criteria.RetrieveTotalRowCount)
                    {
                        _totalRowCount = GetCount(criteria.Filter);
                    }
                }
                else
                {
                    // A short page means the end has been reached, so the total is the rows before
                    // the window plus the rows loaded; for example, rows 21 to 40 returning 7
                    // gives 7 + 21 - 1 = 27.
                    _totalRowCount = this.Count + criteria.RowStart - 1;
                }                
            }

        }

        #endregion

        #region Métodos Auxiliares

        /// <summary>
        /// Retorna o CombustivelSerproChild de acordo com o id.
        /// É importante lembrar que esse método ira retornar apenas
        /// os objetos que estão na lista, ou seja, retornar apenas
        /// os filhos de acordo com o filtro da consulta.
        /// </summary>
        public CombustivelSerproViewChildInfo FindBy(Guid id)
        {
            // A linear scan over the loaded items only, so rows outside the filter or the page are
            // never found.
            foreach (CombustivelSerproViewChildInfo combustivelSerproChild in this)
            {
                if (combustivelSerproChild.Id.Equals(id))
                {
                    return combustivelSerproChild;
                }
            }

            // A missing id throws ArgumentException instead of returning null.
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        /// <summary>
        /// Retorna o número total de registros antes de terem sidos aplicados os parâmetros
        /// rowStart e rowEnd na consulta.
        /// </summary>
        public int TotalRowCount
        {
            // Set by ExecuteFetch; with paging it may exceed Count, as the worked cases in
            // ExecuteFetch show.
            get { return _totalRowCount; }
        }

        #endregion

        #region Métodos Try

        /// <summary>
        /// Tenta acessar o banco de dados com 
        /// os filtros indicados.
        /// </summary>
        public static Mensagem TryGet(string filter, out CombustivelSerproViewListInfo businessObject)
        {
            // Try pattern: the result starts as a new Mensagem, the out value stays null on
            // failure, and CatchGetBlock records the exception into the result.
            Mensagem resultado = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = CombustivelSerproViewListInfo.Get(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref resultado);
            }
            return resultado;
        }

        /// <summary>
        /// Same pattern as the filter-only TryGet, forwarding the sort as well.
        /// </summary>
        public static Mensagem TryGet(
            string filter,
            string sortOrder,
            out CombustivelSerproViewListInfo businessObject)
        {
            Mensagem resultado = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = CombustivelSerproViewListInfo.Get(filter, sortOrder);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref resultado);
            }
            return resultado;
        }

        /// <summary>
        /// Same pattern, forwarding the row window to the paged Get.
        /// </summary>
        public static Mensagem TryGet(
            string filter,
            string sortOrder,
            int rowStart,
            int rowEnd,
            out CombustivelSerproViewListInfo businessObject)
        {
            Mensagem resultado = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = CombustivelSerproViewListInfo.Get(
                    filter,
                    sortOrder,
                    rowStart,
                    rowEnd);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref resultado);
            }
            return resultado;
        }

        /// <summary>
        /// Same pattern, using GetById.
        /// </summary>
        public static Mensagem TryGetById(Guid id, out CombustivelSerproViewListInfo businessObject)
        {
            Mensagem resultado = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = CombustivelSerproViewListInfo.GetById(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref resultado);
            }
            return resultado;
        }

        /// <summary>
        /// Same pattern, using GetByCodigo, so a null codigo is allowed.
        /// </summary>
        public static Mensagem TryGetByCodigo(string codigo, out CombustivelSerproViewListInfo businessObject)
        {
            Mensagem resultado = new Mensagem();
            businessObject = null;

            try
            {
                businessObject = CombustivelSerproViewListInfo.GetByCodigo(codigo);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref resultado);
            }
            return resultado;
        }

        /// <summary>
        /// Tenta Obter o número de registros que correspondem ao filtro
        /// informado.
        /// </summary>
        public static Mensagem TryGetCount(string filter, out int count)
        {
            // The count stays 0 when the query fails, and the reason is in the returned Mensagem.
            Mensagem resultado = new Mensagem();
            count = 0;

            try
            {
                count = CombustivelSerproViewListInfo.GetCount(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref resultado);
            }
            return resultado;
        }

        #endregion

        #region Comandos

        /// <summary>
        /// Conta os registros da view que passam no filtro.
        /// </summary>
        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            /// <summary>
            /// Stays 0 when ExecuteScalar returns null.
            /// </summary>
            private int _count = 0;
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
                        throw new DatabaseConnectionException(cn, ex);
                    }
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        // The filter is spliced the same way as in ExecuteFetch, with no sorting
                        // or paging.
                        string command = "SELECT count(*) FROM dbo.SivWin_TabelaCombustivelSerpro_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            command = command + " WHERE " + _filter;
                        }
                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = command;
                        object result = cm.ExecuteScalar();
                        if (result != null)
                        {
                            // count(*) yields an int in SQL Server, so the direct cast matches the
                            // scalar's type.
                            _count = (int)result;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Obtém o Id do registro da view que passa no filtro.
        /// </summary>
        [Serializable()]
        private class GetIdCommand : CommandBase
        {
            private string _filter;

            /// <summary>
            /// Stays Guid.Empty when no row matches, because ExecuteScalar then returns null.
            /// </summary>
            private Guid _id = Guid.Empty;
            public Guid Id
            {
                get { return _id; }
            }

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
                        throw new DatabaseConnectionException(cn, ex);
                    }
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string command = "SELECT Id FROM dbo.SivWin_TabelaCombustivelSerpro_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            command = command + " WHERE " + _filter;
                        }
                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = command;
                        // If several rows match, ExecuteScalar returns the Id of the first one the
                        // database yields.
                        object result = cm.ExecuteScalar();
                        if (result != null)
                        {
                            _id = (Guid)result;
                        }
                    }
                }
            }
        }

        #endregion
    }
}
