/*
 * Reads rows of the SivWin_TabelaMarcaModeloSerpro_View view into a read-only list of
 * MarcaModeloSerproViewChildInfo, with an optional filter, sort order and row range for paging.
 * Every Get overload ends in the four-argument Get, which passes a FilterCriteria to the data
 * portal. DataPortal_Fetch opens the connection, and ExecuteFetch builds the SELECT text, reads
 * the rows and sets the total row count. Filter and sort arguments are SQL fragments, written
 * without the WHERE or ORDER BY keywords, that are placed into the query text as given. GetCount
 * and GetId run their own small commands through the data portal.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using Csla;
using Csla.Core;
using Csla.Data;
using OtimizaCoreSF;
using OtimizaCsla;

namespace SIV.Library.SERPRO.Tabelas.MarcasModelosSerpro
{
    [Serializable()]
    public class MarcaModeloSerproViewListInfo : ReadOnlyListBase<MarcaModeloSerproViewListInfo, MarcaModeloSerproViewChildInfo>, IReportTotalRowCount
    {
        #region . Member Variables .
        /// <summary>
        /// Number of rows available across all pages; set by ExecuteFetch and exposed as
        /// TotalRowCount.
        /// </summary>
        private int _totalRowCount;
        #endregion

        #region . Constructor .
        private MarcaModeloSerproViewListInfo() { }
        #endregion

        #region . Client Interface .

        #region 9.8.1 Get

        #region . Get .
        /// <summary>
        /// Get Object
        /// </summary>
        /// <param name="filter">Where clause without the Where keyword</param>
        public static MarcaModeloSerproViewListInfo Get(string filter)
        {
            // An empty sortOrder means no ORDER BY clause, and 0 for both row bounds means all
            // matching rows.
            return Get(filter, String.Empty);
        }
        /// <summary>
        /// Get Object
        /// </summary>
        /// <param name="filter">Where clause without the Where keyword</param>
        /// <param name="sortOrder">Sort clause without Order By keywords</param>
        public static MarcaModeloSerproViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }
        /// <summary>
        /// Get Object
        /// </summary>
        /// <param name="filter">Where clause without the Where keyword</param>
        /// <param name="sortOrder">Sort clause without Order By keywords</param>
        /// <param name="rowStart">Row number for first object</param>
        /// <param name="rowEnd">Row number for last object</param>
        public static MarcaModeloSerproViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // The sort text goes through FilterParser.Parse first. RetrieveTotalRowCount is always
            // true here, so a full page triggers a separate count query.
            return DataPortal.Fetch<MarcaModeloSerproViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }
        /// <summary>
        /// Get Object By Id
        /// </summary>
        /// <param name="id">Primary Key value</param>
        /// <returns>Business Object</returns>
        public static MarcaModeloSerproViewListInfo GetById(Guid id)
        {
            // The Guid is written as a quoted string literal compared against the Id column.
            string filter = FilterParser.Format("Id = '{0}'", id.ToString());
            return Get(filter);
        }
        /// <summary>
        /// Get Object by Codigo
        /// </summary>
        /// <param name="codigo">Codigo used to retrieve this Business Object.</param>
        public static MarcaModeloSerproViewListInfo GetByCodigo(string codigo)
        {
            string filter = FilterParser.Format("Codigo = '{0}'", codigo);
            return Get(filter);
        }
        /// <summary>
        /// Get Object by Nome
        /// </summary>
        /// <param name="nome">Nome used to retrieve this Business Object.</param>
        public static MarcaModeloSerproViewListInfo GetByName(string nome)
        {
            // The ORDER BY is part of the filter text, so it lands after WHERE in the unpaged
            // SELECT. The LIKE pattern matches the name anywhere inside Nome.
            string filter = FilterParser.Format("Nome LIKE '%{0}%' ORDER BY Nome ASC ", nome);
            return Get(filter);
        }
        #endregion

        #region . GetId .
        /// <summary>
        /// Get id
        /// </summary>
        /// <param name="filter">Where clause without the Where keyword</param>
        public static Guid GetId(string filter)
        {
            // Returns the Id from the first row the query returns, or Guid.Empty when nothing
            // matches.
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }
        #endregion

        #region . GetCount .
        /// <summary>
        /// Get count
        /// </summary>
        /// <param name="filter">Where clause without the Where keyword</param>
        public static int GetCount(string filter)
        {
            // The command runs on the data portal server side; Count stays 0 if the query yields
            // no result.
            GetCountCommand cmd = DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));
            return cmd.Count;
        } 
        #endregion

        /// <summary> 
        /// Returns sorted list 
        /// </summary> 
        /// <returns>SortedList</returns> 
        public SortedBindingList<MarcaModeloSerproViewChildInfo> GetSortedList()
        {
            // SortedBindingList sorts a view over this list; the list itself keeps the order in
            // which rows were loaded.
            return new SortedBindingList<MarcaModeloSerproViewChildInfo>(this);
        }
        #endregion

        #endregion

        #region . Data Access Portal (Server-Side) .

        #region 10.1.1 DataPortal_Fetch

        private void DataPortal_Fetch(FilterCriteria criteria) 
        {
            // ListChanged events are suppressed and the read-only lock is lifted only while rows
            // are added; both are restored at the end.
            this.RaiseListChangedEvents = false;
            this.IsReadOnly = false;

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

            this.IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string filter = string.Empty;

            // An empty filter produces no WHERE clause; otherwise the fragment is prefixed with "
            // WHERE ".
            if (criteria.Filter != String.Empty)
            {
                filter = " WHERE " + criteria.Filter;
            }

            string sortOrder = string.Empty;

            if (criteria.SortOrder != string.Empty)
            {
                sortOrder = " ORDER BY " + criteria.SortOrder;
            }

            string sqlCommand = string.Empty;

            // A RowEnd of 0, the value the shorter Get overloads pass, selects every matching row.
            // Otherwise one of two paged query shapes is used.
            if (criteria.RowEnd > 0)
            {
                // For a first page TOP alone is enough: RowStart 1 and RowEnd 20 give SELECT TOP
                // 20 * followed by the filter and the sort.
                if (criteria.RowStart == 1)
                {
                    sqlCommand = string.Format("SELECT TOP {0} * FROM dbo.SivWin_TabelaMarcaModeloSerpro_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, filter, sortOrder);
                }
                else
                {
                    // Later pages number the filtered rows with ROW_NUMBER over the sort order, or
                    // over Id when no sort is given, and keep rows RowStart to RowEnd. For
                    // example, RowStart 21 and RowEnd 40 return rows 21 to 40, ordered by Row,
                    // which follows the requested sort. A RowStart of 0 also takes this branch.
                    sqlCommand = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SivWin_TabelaMarcaModeloSerpro_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3} ORDER BY Row", sortOrder != string.Empty ? sortOrder : " ORDER BY Id", filter, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                sqlCommand = String.Format("SELECT * FROM dbo.SivWin_TabelaMarcaModeloSerpro_View WITH (NOLOCK) {0}{1}", filter, sortOrder);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = sqlCommand;

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each row becomes an immutable child read from the reader's current
                        // position.
                        this.Add(MarcaModeloSerproViewChildInfo.Get(dr));
                    }
                }

                // By default the total is the number of rows read, which is what an unpaged load
                // or a one-row range reports.
                _totalRowCount = this.Count;

                if (criteria.RowStart > 0 && criteria.RowEnd > 0 && criteria.RowStart != criteria.RowEnd)
                {
                    // A full page means more rows may exist, so the real total is counted with the
                    // same filter. A short page means the end was reached, so the total is
                    // computed instead: RowStart 21, RowEnd 40 with 15 rows gives 15 + 21 - 1 =
                    // 35.
                    if (criteria.RowEnd - criteria.RowStart + 1 == this.Count)
                    {
                        if (criteria.RetrieveTotalRowCount)
                        {
                            _totalRowCount = GetCount(criteria.Filter);
                        }
                    }
                    else
                    {
                        _totalRowCount = this.Count + criteria.RowStart - 1;
                    }
                }
            }
        }
        #endregion

        #region . Nested Classes .

        #region . FilterCriteria .
        /// <summary>
        /// Serializable so it can cross the data portal; it carries everything ExecuteFetch needs
        /// to build the query.
        /// </summary>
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
                this.Filter = filter;
                this.SortOrder = sortOrder;
                this.RowStart = rowStart;
                this.RowEnd = rowEnd;
                this.RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }
        #endregion

        #region . GetCountCommand .
        /// <summary>
        /// Gets objects count
        /// </summary>
        [Serializable()]
        class GetCountCommand : CommandBase
        {
            private string _filter = string.Empty;

            public int Count
            {
                get { return _count; }
            }
            private int _count;

            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            /// <summary>
            /// Counts rows in the view, adding the filter as a WHERE clause when it is not empty.
            /// </summary>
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
                        string sqlCommand = "SELECT count(*) FROM dbo.SivWin_TabelaMarcaModeloSerpro_View WITH (NOLOCK)";
                        if (_filter != String.Empty)
                        {
                            sqlCommand = sqlCommand + " WHERE " + _filter;
                        }

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = sqlCommand;

                        // ExecuteScalar returns the first column of the first row. COUNT(*) is an
                        // int, so the cast matches, and _count stays 0 if null comes back.
                        object result = cm.ExecuteScalar();

                        if (result != null)
                        {
                            _count = (int)result;
                        }
                    }
                }
            }
        }
        #endregion

        #region . GetIdCommand .
        /// <summary>
        /// Gets object id with simple filter
        /// </summary>
        [Serializable()]
        class GetIdCommand : CommandBase
        {
            private string _filter;

            public Guid Id
            {
                get { return _id; }
            }
            private Guid _id = Guid.Empty;

            public GetIdCommand(string filter)
            {
                _filter = filter;
            }

            /// <summary>
            /// Follows the same pattern as the count command but selects the Id column; with
            /// several matching rows, only the first one returned is kept.
            /// </summary>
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
                        string sqlCommand = "SELECT Id FROM dbo.SivWin_TabelaMarcaModeloSerpro_View WITH (NOLOCK)";
                        if (_filter != String.Empty)
                        {
                            sqlCommand = sqlCommand + " WHERE " + _filter;
                        }

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = sqlCommand;

                        object result = cm.ExecuteScalar();

                        // ExecuteScalar returns null when no row matches, so _id then stays
                        // Guid.Empty.
                        if (result != null)
                        {
                            _id = (Guid)result;
                        }
                    }
                }
            }
        }
        #endregion

        #endregion

        #endregion

        #region ITotalRecords Members
        /// <summary>
        /// Total row count available if RowStart and RowEnd filter params used
        /// </summary>
        public int TotalRowCount
        {
            // Set by ExecuteFetch; for an unpaged load it equals the number of items in the list.
            get { return _totalRowCount; }
        }
        #endregion

        /// <summary>    
        /// Método Get com tratamento de exceções.    
        /// </summary>
        public static Mensagem TryGet(string filter, out MarcaModeloSerproViewListInfo businessObject)
        {
            Mensagem ret = new Mensagem();
            // Every Try* method here follows the same pattern: the output starts null or 0 and
            // stays that way if the call throws, while the handler writes the error into the
            // returned Mensagem.
            businessObject = null;
            try
            {
                businessObject = MarcaModeloSerproViewListInfo.Get(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref ret);
            }
            return ret;
        }

        /// <summary>    
        /// Método Get com tratamento de exceções.    
        /// </summary>
        public static Mensagem TryGet(string filter, string sortOrder, out MarcaModeloSerproViewListInfo businessObject)
        {
            Mensagem ret = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = MarcaModeloSerproViewListInfo.Get(filter, sortOrder);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref ret);
            }
            return ret;
        }

        /// <summary>    
        /// Método Get com tratamento de exceções.    
        /// </summary>
        public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out MarcaModeloSerproViewListInfo businessObject)
        {
            Mensagem ret = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = MarcaModeloSerproViewListInfo.Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref ret);
            }
            return ret;
        }

        /// <summary>    
        /// Método GetById com tratamento de exceções.    
        /// </summary>
        public static Mensagem TryGetById(Guid id, out MarcaModeloSerproViewListInfo businessObject)
        {
            Mensagem ret = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = MarcaModeloSerproViewListInfo.GetById(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref ret);
            }
            return ret;
        }

        /// <summary>    
        /// Método GetByCodigo com tratamento de exceções.    
        /// </summary>
        public static Mensagem TryGetByCodigo(string codigo, out MarcaModeloSerproViewListInfo businessObject)
        {
            Mensagem ret = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = MarcaModeloSerproViewListInfo.GetByCodigo(codigo);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref ret);
            }
            return ret;
        }

        /// <summary>    
        /// Método GetCount com tratamento de exceções.    
        /// </summary>
        public static Mensagem TryGetCount(string filter, out int count)
        {
            Mensagem ret = new Mensagem();
            // count stays 0 when the query fails.
            count = 0;
            try
            {
                count = MarcaModeloSerproViewListInfo.GetCount(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref ret);
            }
            return ret;
        }

        /// <summary>    
        /// Método GetPorNome com tratamento de exceções.    
        /// </summary>
        public static Mensagem TryGetPorNome(string nome, out MarcaModeloSerproViewListInfo businessObject)
        {
            Mensagem ret = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = MarcaModeloSerproViewListInfo.GetByName(nome);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref ret);
            }
            return ret;
        }

        /// <summary>
        /// Busca um objeto na lista
        /// </summary>
        /// <param name="id">Id a ser localizado</param>
        /// <returns></returns>
        public MarcaModeloSerproViewChildInfo FindBy(Guid id)
        {
            // Linear search by Id over the loaded items only; it does not query the database.
            foreach (MarcaModeloSerproViewChildInfo item in this)
            {
                if (item.Id.Equals(id))
                {
                    return item;
                }
            }
            // An Id that is not in the list throws ArgumentException instead of returning null.
            throw new ArgumentException("Elemento não encontrado na lista");
        }
    }
}
