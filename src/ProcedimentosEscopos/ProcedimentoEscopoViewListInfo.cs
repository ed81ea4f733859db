/*
 * Loads read-only lists of procedure-scope rows from the dbo.ViewProcedimentosEscopos view, with
 * an optional raw SQL filter, sort order and row range. Each Get overload builds a FilterCriteria
 * and goes through the data portal to DataPortal_Fetch. That method opens one connection and hands
 * it to ExecuteFetch, which builds the query, turns each row into a
 * ProcedimentoEscopoViewChildInfo and sets TotalRowCount. Two private commands run count and
 * single-id queries over the same view. The Obter methods wrap Get with fixed filter text built
 * from integer ids.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIV.Library.ProcedimentosEscopos
{
    [Serializable()]
    public class ProcedimentoEscopoViewListInfo : ReadOnlyListBase<ProcedimentoEscopoViewListInfo, ProcedimentoEscopoViewChildInfo>, Csla.Core.IReportTotalRowCount
    {

        #region Variáveis de Estado

        /// <summary>
        /// Number of rows matching the filter, which for a paged fetch can exceed the rows actually
        /// held.
        /// </summary>
        private int _totalRowCount = 0;

        #endregion

        #region Construtor

        private ProcedimentoEscopoViewListInfo()
        { /* require use of factory method */ }

        #endregion

        #region Métodos principais para busca e acesso à coleção

        public static ProcedimentoEscopoViewListInfo Get()
        { return Get(string.Empty, string.Empty); }

        public static ProcedimentoEscopoViewListInfo Get(string filter)
        { return Get(filter, string.Empty); }

        /// <summary>
        /// Passing 0 for both row bounds makes ExecuteFetch run an unpaged query, so these
        /// overloads load every matching row.
        /// </summary>
        public static ProcedimentoEscopoViewListInfo Get(string filter, string sortOrder)
        { return DataPortal.Fetch<ProcedimentoEscopoViewListInfo>(new FilterCriteria(filter, sortOrder, 0, 0, false)); }

        /// <summary>
        /// Rejects a rowStart of exactly 0, a rowEnd below rowStart and an empty sortOrder, because
        /// the paged query numbers rows with ROW_NUMBER over that ordering. It always asks for the
        /// total row count.
        /// </summary>
        public static ProcedimentoEscopoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            if (rowStart == 0)
            { throw new Exception("RowStart deve ser maior que 0"); }
            if (rowEnd < rowStart)
            { throw new Exception("RowEnd deve ser maior que RowStart"); }
            if (sortOrder == string.Empty)
            { throw new Exception("SortOrder deve ser informado"); }

            return DataPortal.Fetch<ProcedimentoEscopoViewListInfo>(new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));
        }

        /// <summary>
        /// Wraps this list in a CSLA sorted view rather than copying it.
        /// </summary>
        public SortedBindingList<ProcedimentoEscopoViewChildInfo> GetSortedList()
        { return new SortedBindingList<ProcedimentoEscopoViewChildInfo>(this); }

        #endregion

        #region Métodos para manipulação do TotalRowCount

        public static int GetCount()
        { return GetCount(string.Empty); }

        public static int GetCount(string filter)
        {
            GetCountCommand command = DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));
            return command.Count;
        }

        /// <summary>
        /// Returns the Id of the first row the server returns for the filter, or 0 when no row
        /// matches.
        /// </summary>
        public static int GetId(string filter)
        {
            GetIdCommand command =
              DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter));
            return command.Id;
        }

        #endregion

        #region Métodos de fetch

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Events stay off and the list stays writable only while ExecuteFetch adds rows; both
            // are restored after the connection closes.
            this.RaiseListChangedEvents = false;
            IsReadOnly = false;
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                cn.Open();
                ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(
            SqlConnection cn, FilterCriteria criteria)
        {
            // Filter and sort text are inserted into the SQL as given, so they must be valid SQL
            // Server fragments that use the view's column names.
            string where = string.Empty;
            if (criteria.Filter != string.Empty)
            { where = " WHERE " + criteria.Filter; }

            string orderBy = string.Empty;
            if (criteria.SortOrder != string.Empty)
            { orderBy = " ORDER BY " + criteria.SortOrder; }

            string selectQuery = string.Empty;
            // A positive RowEnd selects the paged form. For RowStart 11, RowEnd 20 and sort Nome,
            // it numbers rows by Nome and keeps rows 11 to 20, at most ten rows, with TOP 20 only
            // as an upper bound. The child ignores the extra Row column.
            if (criteria.RowEnd > 0)
            {
                selectQuery = string.Format(
                  "SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.ViewProcedimentosEscopos WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
                  orderBy, where, criteria.RowStart, criteria.RowEnd);
            }
            else { selectQuery = "SELECT * FROM dbo.ViewProcedimentosEscopos WITH (NOLOCK) " + where + orderBy; }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = selectQuery;
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // Rows are added in the order the query returns them.
                    while (dr.Read())
                        this.Add(ProcedimentoEscopoViewChildInfo.Get(dr));
                }
            }

            // Paged fetches get the total from a separate count query over the same filter;
            // unpaged fetches already hold every match, so Count is the total.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                { _totalRowCount = GetCount(criteria.Filter); }
            }
            else { _totalRowCount = this.Count; }
        }

        #endregion

        #region Métodos básicos da classe

        /// <summary>
        /// Linear search by Id; throws ArgumentException when no item matches rather than returning
        /// null.
        /// </summary>
        public ProcedimentoEscopoViewChildInfo FindBy(int id)
        {
            foreach (ProcedimentoEscopoViewChildInfo item in this)
            {
                if (item.Id == id)
                    return item;
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        #endregion

        #region Métodos customizados

        /// <summary>
        /// The Obter methods format integer ids into quoted literals such as TipoCsvId='3'. The
        /// first two exclude the given id, and the ordering is TipoVeiculoNome then
        /// EscopoMELMELINDescricao, both ascending since ascending is the default.
        /// </summary>
        public static ProcedimentoEscopoViewListInfo ObterPorTipoCsvId(int id, int tipoCsvId, int tipoVeiculo)
        { return Get(string.Format("Id!='{0}' AND TipoCsvId='{1}' AND TipoVeiculoId='{2}'", id, tipoCsvId, tipoVeiculo), " TipoVeiculoNome, EscopoMELMELINDescricao ASC"); }

        public static ProcedimentoEscopoViewListInfo ObterPorTipoCsvPortariaTipoVeiculo(int id, int tipoCsvId, int portariaId, int tipoVeiculoId)
        { return Get(string.Format("Id != '{0}' AND TipoCsvId='{1}' AND PortariaId='{2}' AND TipoVeiculoId='{3}'", id, tipoCsvId, portariaId, tipoVeiculoId), " TipoVeiculoNome, EscopoMELMELINDescricao ASC "); }

        public static ProcedimentoEscopoViewListInfo ObterPorTipoCsvIdPortariaId(int tipoCsvId, int portariaId)
        { return Get(string.Format("TipoCsvId='{0}' AND PortariaId='{1}'", tipoCsvId, portariaId), " TipoVeiculoNome, EscopoMELMELINDescricao ASC "); }

        /// <summary>
        /// Passes no sort order, so the query has no ORDER BY.
        /// </summary>
        public static ProcedimentoEscopoViewListInfo ObterPorProcedimentoEscopoId(int procedimentoEscopoId)
        { return Get(string.Format("Id='{0}'", procedimentoEscopoId)); }

        public static ProcedimentoEscopoViewListInfo ObterPorEscopoDravolinIdTipoVeiculoId(int escopoDravolinId, int tipoVeiculoId)
        { return Get(string.Format("EscopoDravolinId = {0} AND TipoVeiculoId = {1} ", escopoDravolinId, tipoVeiculoId)); }

        #endregion

        #region Comandos

        /// <summary>
        /// Carries the fetch parameters through the data portal, hence serializable; a RowEnd of 0
        /// means no paging.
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
                Filter = filter;
                SortOrder = sortOrder;
                RowStart = rowStart;
                RowEnd = rowEnd;
                RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }

        /// <summary>
        /// Runs SELECT count(*) over the view with the same optional WHERE text that the fetch
        /// uses.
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
            { _filter = filter; }

            protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
                {
                    cn.Open();
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string query = "SELECT count(*) FROM dbo.ViewProcedimentosEscopos WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        { query = query + " WHERE " + _filter; }
                        cm.CommandType = CommandType.Text;
                        cm.CommandText = query;
                        // COUNT(*) yields an int in SQL Server, so the unboxing cast matches;
                        // Count stays 0 if nothing is returned.
                        object count = cm.ExecuteScalar();
                        if (count != null)
                            _count = (int)count;
                    }
                }
            }
        }

        /// <summary>
        /// Reads a single Id matching a filter; used by GetId.
        /// </summary>
        [Serializable()]
        private class GetIdCommand : CommandBase
        {
            private int _id;
            private string _filter;

            public int Id
            {
                get { return _id; }
            }

            public GetIdCommand(string filter)
            { _filter = filter; }

            protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
                {
                    cn.Open();
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string query = "SELECT Id FROM dbo.ViewProcedimentosEscopos WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        { query = query + " WHERE " + _filter; }
                        cm.CommandType = CommandType.Text;
                        cm.CommandText = query;
                        // ExecuteScalar takes the first column of the first row and returns null
                        // when there are no rows, which leaves Id at 0. The cast needs the Id
                        // column to be an int.
                        object result = cm.ExecuteScalar();
                        if (result != null)
                            _id = (int)result;
                    }
                }
            }
        }

        #endregion

    }
}
