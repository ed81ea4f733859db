/*
 * Loads read-only rows of the ViewProcedimentosEscopoServico view through the CSLA data portal,
 * either every matching row or one numbered page of them. Separate command objects return a row
 * count or a single service id. Each Get overload packs its arguments into a FilterCriteria, and
 * DataPortal.Fetch passes it to DataPortal_Fetch. That method opens the connection and lets
 * ExecuteFetch build the SQL text, add one child per row and set TotalRowCount. Filter and sort
 * strings are put into the SQL as given, after WHERE and ORDER BY.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using Csla;
using Csla.Data;

using SIV.Library.Servicos;

namespace SIV.Library.ProcedimentosEscoposServicos
{
    #region ProcedimentoEscopoServicoViewListInfo
    
    [Serializable]
    public class ProcedimentoEscopoServicoViewListInfo : ReadOnlyListBase<ProcedimentoEscopoServicoViewListInfo, ProcedimentoEscopoServicoViewChildInfo>, Csla.Core.IReportTotalRowCount 
    {
        #region Criteria

        /// <summary>
        /// RowEnd of 0 means no paging. RetrieveTotalRowCount only matters when RowEnd is above 0.
        /// </summary>
        [Serializable]
        private class FilterCriteria
        {
            public int RowStart;
            public int RowEnd;
            public bool RetrieveTotalRowCount;
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;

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

        #region Business Properties

        private int _totalRowCount;

        #endregion

        #region Factory Methods

        /// <summary>
        /// Construtor. Não possibilita criação via new. Deve-se usar um método Get
        /// </summary>
        private ProcedimentoEscopoServicoViewListInfo()
        { /* require use of factory methods */ }

        /// <summary>
        /// Retorna uma nova lista completa
        /// </summary>
        /// <returns>Uma nova lista cheia de informações</returns>
        public static ProcedimentoEscopoServicoViewListInfo Get()
        {
            // With an empty filter and sort order, this loads every row of the view in the order
            // the database returns them.
            return Get(string.Empty, string.Empty);
        }

        public static ProcedimentoEscopoServicoViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        public static ProcedimentoEscopoServicoViewListInfo Get(string filter, string sortOrder)
        {
            // Passing 0, 0 and false selects the plain SELECT path in ExecuteFetch, so
            // TotalRowCount ends up equal to the number of rows loaded.
            FilterCriteria criteria = new FilterCriteria(filter, sortOrder, 0, 0, false);
            return DataPortal.Fetch<ProcedimentoEscopoServicoViewListInfo>(criteria);
        }

        /// <summary>
        /// Row numbers are 1-based and both ends are included: rowStart 11 and rowEnd 20 return up
        /// to ten rows. A sort order is needed because the paged query puts it inside ROW_NUMBER()
        /// OVER.
        /// </summary>
        public static ProcedimentoEscopoServicoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            if (rowStart == 0)
                throw new System.Exception("RowStart deve ser maior que 0");

            if (rowEnd < rowStart)
                throw new System.Exception("RowEnd deve ser maior que RowStart");

            if (sortOrder == string.Empty)
                throw new System.Exception("SortOrder deve ser informado");

            // passa um critério de filtro para o DataPortal
            FilterCriteria criteria = new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true);
            return DataPortal.Fetch<ProcedimentoEscopoServicoViewListInfo>(criteria);
        }


        /// <summary>
        /// Retorna uma lista ordenada.
        /// </summary>
        public Csla.SortedBindingList<ProcedimentoEscopoServicoViewChildInfo> GetSortedList()
        {
            // The sorted binding list is a view over this list for sorting in the UI; the list
            // keeps its load order.
            return new Csla.SortedBindingList<ProcedimentoEscopoServicoViewChildInfo>(this);
        }



        #region Métodos

        public static int GetCount()
        {
            return GetCount(string.Empty);
        }

        public static int GetCount(string filter)
        {
            // The filter has the same SQL syntax as in Get, so a count can match a paged fetch.
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        public static int GetServicoId(string filter)
        {
            // ExecuteScalar returns the first column of the first row, so with several matches
            // this is the ServicoId of whichever row comes first.
            return DataPortal.Execute<GetServicoIdCommand>(new GetServicoIdCommand(filter)).ServicoId;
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
                // Each command opens its own connection and closes it when the using block ends.
                using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
                {
                    cn.Open();
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string sql = "SELECT count(*) FROM dbo.ViewProcedimentosEscopoServico WITH (NOLOCK)";
                        if (_filter != string.Empty)
                            sql = sql + " WHERE " + _filter;

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = sql;


                        object result = cm.ExecuteScalar();
                        // count(*) always yields one row, so result is set here even when nothing
                        // matches, and then the count is 0.
                        if (result != null)
                            _count = (int)result;
                    }
                }
            }
        }

        [Serializable()]
        private class GetServicoIdCommand : CommandBase
        {
            private int _servicoId;
            private string _filter;

            public int ServicoId
            {
                get { return _servicoId; }
            }

            public GetServicoIdCommand(string filter)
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
                        string sql = "SELECT ServicoId FROM dbo.ViewProcedimentosEscopoServico WITH (NOLOCK)";
                        if (_filter != string.Empty)
                            sql = sql + " WHERE " + _filter;

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = sql;


                        object result = cm.ExecuteScalar();
                        // When no row matches, ExecuteScalar returns null and _servicoId stays 0.
                        if (result != null)
                            _servicoId = (int)result;
                    }
                }
            }
        }

        #endregion

        #endregion

        #region Data Access
        
        /// <summary>
        /// Carrega a lista.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            this.RaiseListChangedEvents = false;
            // IsReadOnly is lowered so that Add is allowed while loading and is raised again
            // afterwards. List-changed events stay off so bound controls are not told about each
            // row.
            IsReadOnly = false;
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                cn.Open();
                ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Preenche os dados da lista a partir de um DataReader
        /// </summary>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            // Montar Filtro
            string filter = string.Empty;
            if (criteria.Filter != string.Empty)
                filter = " WHERE " + criteria.Filter;

            //Montar Ordenacao
            string sortOrder = string.Empty;
            if (criteria.SortOrder != string.Empty)
                sortOrder = " ORDER BY " + criteria.SortOrder;

            // When RowEnd is above 0, rows of the filtered view are numbered in the sort order and
            // the outer query keeps RowStart to RowEnd. For example, ORDER BY ServicoId with rows
            // 11 to 20 gives TOP 20 … WHERE Row >= 11 AND Row <= 20, and TOP 20 only caps the
            // ten-row result. Otherwise the filter and sort are appended to a plain SELECT.
            string sql = string.Empty;
            //Montar Linhas
            if (criteria.RowEnd > 0)
                sql = string.Format("SELECT TOP {3} * FROM (" +
                    "SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.ViewProcedimentosEscopoServico WITH (NOLOCK) {1}) as Result " +
                    "WHERE Row >= {2} AND Row <= {3}", sortOrder, filter, criteria.RowStart, criteria.RowEnd);
            else
                sql = string.Format("SELECT * FROM dbo.ViewProcedimentosEscopoServico WITH (NOLOCK) {0}{1}", filter, sortOrder);

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = sql;

                // Disposing the SafeDataReader closes the reader it wraps before the command is
                // disposed.
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        Add(ProcedimentoEscopoServicoViewChildInfo.Get(dr));
                    }
                }
            }

            // se tiver paginando então a contagem de linhas deve ser executada sempre
            if (criteria.RowEnd > 0)
            {
                // When paging, the total comes from a separate count query with the same filter,
                // so TotalRowCount can be larger than Count. If no total was asked for, it stays
                // 0.
                if (criteria.RetrieveTotalRowCount)
                    _totalRowCount = GetCount(criteria.Filter);
            }
            else
                // caso contrário basta ser 1 ou zero 
                _totalRowCount = this.Count;
        }

        /// <summary>
        /// Searches the loaded rows in order and returns the first one with this ServicoId.
        /// </summary>
        public ProcedimentoEscopoServicoViewChildInfo FindBy(int servicoId)
        {
            foreach (ProcedimentoEscopoServicoViewChildInfo info in this)
                if (info.ServicoId == servicoId) return info;
            // A missing service is an error here rather than a null result.
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        #endregion

        #region Core.IReportTotalRowCount Members

        /// <summary>
        /// Returns the value set by ExecuteFetch: the full filtered count when paging, otherwise
        /// the number of rows loaded.
        /// </summary>
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        #endregion

        #region Statics Methods

        public static ProcedimentoEscopoServicoViewListInfo ObterPorServicoId(int servicoId)
        {
            // For servicoId 5 the filter becomes ServicoId='5', and the rows are loaded unsorted
            // and without paging.
            return Get(string.Format("ServicoId='{0}'", servicoId));
        }

        public decimal ObterValorTotalEscopos()
        {
            // Adds up Valor over the loaded rows only; an empty list gives 0.
            decimal valor = 0;
            foreach (ProcedimentoEscopoServicoViewChildInfo info in this)
                valor += info.Valor;

            return valor;
        }
        #endregion
    }


    #endregion
}
