/*
 * Read-only, optionally paged list of rows from the view dbo.SivWin_TabelaMunicipioSerpro_View,
 * queried with SQL text built at run time. The factories turn their arguments into a filter and a
 * parsed sort order and call DataPortal.Fetch. ExecuteFetch builds the SELECT, adds one
 * MunicipiosSerproViewChildInfo per row and derives TotalRowCount for paging. Two private commands
 * run single-value queries on the same view: the first matching Id, and the row count for a
 * filter. The Try* wrappers return a Mensagem, and TryGetByMunicipioUf retries with altered
 * spellings when nothing matches.
 */
using System;
using System.Data.SqlClient;
using System.Globalization;
using Csla;
using Csla.Data;
using OtimizaCsla;
using OtimizaCoreSF;
using Otimiza;

namespace SIV.Library.SERPRO.Tabelas.MunicipiosSerpro
{
    /// <summary>
    /// Listagem da tabela view Municipio Serpro.
    /// </summary>
    [Serializable]
    public class MunicipiosSerproViewListInfo : ReadOnlyListBase<MunicipiosSerproViewListInfo, MunicipiosSerproViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region Attributes

        /// <summary>
        /// Exposed through IReportTotalRowCount. ExecuteFetch sets it to the loaded count, the full
        /// count from GetCount, or a total worked out from the page bounds.
        /// </summary>
        private Int32 _totalRowCount = 0;

        #endregion

        #region FilterCriteria

        [Serializable()]
        private class FilterCriteria
        {
            #region Attributes

            public String Filter = String.Empty;
            public String SortOrder = String.Empty;
            /// <summary>
            /// RowStart and RowEnd are 1-based, inclusive row numbers. A RowEnd of 0 turns paging
            /// off.
            /// </summary>
            public Int32 RowStart;
            public Int32 RowEnd;
            public Boolean RetrieveTotalRowCount;

            #endregion

            #region Constructors

            public FilterCriteria(String filter, String sortOrder, Int32 rowStart, Int32 rowEnd, Boolean retrieveTotalRowCount)
            {
                Filter = filter;
                SortOrder = sortOrder;
                RowStart = rowStart;
                RowEnd = rowEnd;
                RetrieveTotalRowCount = retrieveTotalRowCount;
            }

            #endregion
        }

        #endregion

        #region Constructors

        private MunicipiosSerproViewListInfo()
        { 
            
        }

        #endregion

        #region Factory Methods

        public static MunicipiosSerproViewListInfo Get(String filter)
        {
            return Get(filter, String.Empty);
        }

        public static MunicipiosSerproViewListInfo Get(String filter, String sortOrder)
        {
            // With no bounds, rowStart and rowEnd are both 0, so the whole filtered set is loaded.
            return Get(filter,sortOrder, 0, 0);
        }

        public static MunicipiosSerproViewListInfo Get(String filter, String sortOrder, Int32 rowStart, Int32 rowEnd)
        {
            // Only the sort order goes through FilterParser.Parse; the filter text is passed on as
            // given. These factories always ask for the total row count.
            return DataPortal.Fetch<MunicipiosSerproViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        public static MunicipiosSerproViewListInfo GetById(Guid id)
        {
            // Filters are SQL predicate text over the view's columns, built with
            // FilterParser.Format. Here the Guid is compared as a quoted string.
            return MunicipiosSerproViewListInfo.Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        public static MunicipiosSerproViewListInfo GetByCodigo(String codigo)
        {
            // Parsing with the invariant culture allows only a sign and surrounding spaces. For
            // example, " 123 " becomes the filter "Codigo = 123", while "12a" or empty text throws
            // before any query runs.
            Int64 numero = Int64.Parse(codigo, NumberStyles.Integer, CultureInfo.InvariantCulture);
            return MunicipiosSerproViewListInfo.Get(FilterParser.Format("Codigo = {0}", numero.ToString(CultureInfo.InvariantCulture)));
        }

        public static MunicipiosSerproViewListInfo GetByMunicipioUfSuggestedList(String municipio, string uf)
        {
            // Matches names that contain the text anywhere. GetByMunicipioUf below requires an
            // exact match.
            return Get(FilterParser.Format("Uf = '{0}' AND Municipio LIKE '%{1}%'", uf, municipio));
        }

        public static MunicipiosSerproViewListInfo GetByMunicipioUf(String municipio, string uf)
        {
            return Get(FilterParser.Format("Uf = '{0}' AND Municipio ='{1}'", uf, municipio));
        }

        public static MunicipiosSerproViewListInfo GetByUf(string uf)
        {
            return Get(FilterParser.Format(" Uf = '{0}'", uf));
        }

        /// <summary>
        /// Returns the Id from the first row of an unordered query, or Guid.Empty when no row
        /// matches.
        /// </summary>
        public static Guid GetId(String filter)
        {
            GetIdCommand cmd = new GetIdCommand(filter);
            cmd = DataPortal.Execute<GetIdCommand>(cmd);
            return cmd.Id;
        }

        /// <summary>
        /// Counts the rows that match the filter, regardless of paging.
        /// </summary>
        public static Int32 GetCount(String filter)
        {
            GetCountCommand cmd = new GetCountCommand(filter);
            cmd = DataPortal.Execute<GetCountCommand>(cmd);
            return cmd.Count;
        }

        #endregion

        #region List Methods

        public SortedBindingList<MunicipiosSerproViewChildInfo> GetSortedList()
        {
            // Returns a sortable view over this list, so callers can sort without changing the
            // list itself.
            return new SortedBindingList<MunicipiosSerproViewChildInfo>(this);
        }

        #endregion

        #region Data Access

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Change events are off, and the list is writable only while rows are added.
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

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            var filterWhere = String.Empty;
            // An empty filter or sort order produces no WHERE or ORDER BY clause.
            if (criteria.Filter != String.Empty)
                filterWhere = " WHERE " + criteria.Filter;

            var sortOrder = String.Empty;
            if (criteria.SortOrder != String.Empty)
                sortOrder = " ORDER BY " + criteria.SortOrder;

            var sqlCommand = String.Empty;
            // There are three query shapes. RowEnd > 0 with RowStart 1 gives a plain TOP RowEnd.
            // RowEnd > 0 with any other start numbers the rows and keeps RowStart through RowEnd,
            // for example rows 21 to 40. RowEnd 0 loads the whole filtered set.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    sqlCommand = string.Format("SELECT TOP {0} * FROM dbo.SivWin_TabelaMunicipioSerpro_View WITH (NOLOCK) {1}{2}",
                        criteria.RowEnd, filterWhere, sortOrder);
                }
                else
                {
                    // The sortOrder text already begins with ORDER BY, so it drops straight into
                    // OVER(). ROW_NUMBER requires an ordering, so ORDER BY (SELECT NULL) is used
                    // when none is given, and the page then follows whatever order the server
                    // produces.
                    sqlCommand = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SivWin_TabelaMunicipioSerpro_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                        sortOrder != String.Empty ? sortOrder : " ORDER BY (SELECT NULL)", filterWhere, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                sqlCommand = String.Format("SELECT * FROM dbo.SivWin_TabelaMunicipioSerpro_View WITH (NOLOCK) {0}{1}", filterWhere, sortOrder);
            }

            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = sqlCommand;
                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each row becomes a child object whose columns are read by name.
                        this.Add(MunicipiosSerproViewChildInfo.Get(dr));
                    }
                }
            }

            // The total defaults to the rows loaded. When RowStart and RowEnd are both positive
            // and different, a full page (RowEnd - RowStart + 1 rows) means more rows may exist,
            // so the real count is queried. A short page must be the last one, so for example
            // start 21 and end 40 with 7 rows gives 7 + 21 - 1 = 27.
            _totalRowCount = this.Count;
            if (criteria.RowStart > 0 && criteria.RowEnd > 0 && criteria.RowStart != criteria.RowEnd)
            {
                if ((criteria.RowEnd - criteria.RowStart) + 1 == this.Count)
                {
                    // GetCount goes through the data portal again and opens a second connection.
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

        #region FindBy

        public MunicipiosSerproViewChildInfo FindBy(Guid id)
        {
            foreach (MunicipiosSerproViewChildInfo item in this)
            {
                if (item.Id.Equals(id)) return item;
            }
            // Searches the loaded rows in order. A missing Id throws ArgumentException rather than
            // returning null.
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        #endregion

        #region Static TryGet Methods

        /// <summary>
        /// Cria um nova instancia tratando os erros e devolvendo uma mensagem
        /// com seu resultado, evitando erros deletérios à aplicação.
        /// </summary>
        public static Mensagem TryGet(string filter, out MunicipiosSerproViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter);
            }
            catch (Exception ex)
            {
                // On failure businessObject stays null and msg goes to CatchGetBlock. An empty
                // list is not treated as an error.
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        public static Mensagem TryGet(string filter, string sortOrder, out MunicipiosSerproViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter, sortOrder);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        public static Mensagem TryGet(string filter, string sortOrder, Int32 rowStart, Int32 rowEnd, out MunicipiosSerproViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        public static Mensagem TryGetById(Guid id, out MunicipiosSerproViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = GetById(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        public static Mensagem TryGetByCodigo(String codigo, out MunicipiosSerproViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = GetByCodigo(codigo);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        public static Mensagem TryGetCount(String filter, out int count)
        {
            Mensagem msg = new Mensagem();
            // count stays 0 when GetCount fails, so a 0 does not by itself mean no rows; check the
            // message.
            count = 0;
            try
            {
                count = GetCount(filter);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        public static Mensagem TryGetByMunicipioUf(String muncicpio, string uf, out MunicipiosSerproViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                // Tries up to three exact matches and stops at the first that returns rows: the
                // name as given, then with lowercase ç replaced by c, then after
                // MaskedString.RemoveMask. For example, "Açu" is tried as "Açu" and then "Acu".
                // The last list is kept even if it is empty, and msg carries no error in that
                // case.
                businessObject = GetByMunicipioUf(muncicpio, uf);

                if (businessObject.Count == 0)
                {
                    businessObject = GetByMunicipioUf(muncicpio.Replace("ç", "c"), uf);
                }

                if (businessObject.Count == 0)
                {
                    muncicpio = MaskedString.RemoveMask(muncicpio);
                    businessObject = GetByMunicipioUf(muncicpio, uf);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }



        #endregion

        #region IReportTotalRowCount

        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        #endregion

        #region GetIdCommand

        /// <summary>
        /// Serializable command run through DataPortal.Execute. The filter is set on construction,
        /// and the Id is read from the instance that comes back.
        /// </summary>
        [Serializable()]
        private class GetIdCommand : CommandBase
        {
            #region Attributes

            private Guid _id = Guid.Empty;
            private String _filter;

            #endregion


            #region Properties

            public Guid Id
            {
                get { return _id; }
            }

            #endregion

            #region Constructors

            public GetIdCommand(String filter)
            {
                _filter = filter;
            }

            #endregion

            #region Server Side Code

            protected override void DataPortal_Execute()
            {
                using (var cnn = new SqlConnection(Database.MELMELINConnection))
                {
                    try
                    {
                        cnn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cnn, ex);
                    }

                    using (SqlCommand cmd = cnn.CreateCommand())
                    {
                        var sql = "SELECT Id FROM dbo.SivWin_TabelaMunicipioSerpro_View WITH (NOLOCK)";
                        // Follows the list query's rule: an empty filter means no WHERE clause.
                        if (_filter != String.Empty)
                        {
                            sql += " WHERE " + _filter;
                        }
                        cmd.CommandType = System.Data.CommandType.Text;
                        cmd.CommandText = sql;

                        // ExecuteScalar takes the first column of the first row and returns null
                        // when there are no rows, leaving _id as Guid.Empty. With no ORDER BY, the
                        // server decides which matching row comes first.
                        Object id = cmd.ExecuteScalar();
                        if (id != null)
                        {
                            _id = (Guid)id;
                        }
                    }
                }
            }

            #endregion

        }

        #endregion

        #region GetCountCommand

        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            #region Attributes

            private Int32 _count;
            private String _filter = String.Empty;

            #endregion

            #region Properties

            public Int32 Count
            {
                get { return _count; }
            }

            #endregion

            #region Constructors

            public GetCountCommand(String filter)
            {
                _filter = filter;
            }

            #endregion

            #region Server Side Code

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

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        // An empty filter counts every row in the view.
                        var sql = "SELECT count(*) FROM dbo.SivWin_TabelaMunicipioSerpro_View WITH (NOLOCK)";
                        if (_filter != String.Empty)
                            sql += " WHERE " + _filter;

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = sql;

                        // count(*) returns one int row even when nothing matches, and that value
                        // unboxes directly to Int32.
                        Object cont = cm.ExecuteScalar();
                        if (cont != null)
                            _count = (Int32)cont;
                    }
                }
            }

            #endregion
        }

        #endregion
    }
}
