/*
 * Reads rows of the view dbo.SISLIT_ControlePlacaInspecao_View into a read-only CSLA list of
 * ControlePlacaInspecaoViewChildInfo items, with optional filtering, sorting and paging. The
 * static Get overloads funnel into one DataPortal.Fetch call with a FilterCriteria, and
 * DataPortal_Fetch opens the connection and hands it to ExecuteFetch, which builds the SELECT and
 * fills the list. When a page is full, ExecuteFetch calls GetCount, which runs GetCountCommand, to
 * fill TotalRowCount. The TryGet methods wrap the getters and turn exceptions into a Mensagem
 * instead of throwing. The filter and sort strings are pasted into the SQL text as written.
 */
using System;
using Csla;
using Csla.Validation;
using Csla.Data;
using CoreLibrary;
using System.Data;
using System.Linq;
using SIV.Library.Parametros;
using Acesso.Library;
using OtimizaCoreSF;

namespace SIV.Library.SisLit.Controles.ControlesPlacaInspecao
{
    /// <summary>
    /// Read-only list that also reports, through IReportTotalRowCount, how many rows the unpaged
    /// query would return.
    /// </summary>
    [Serializable()]
    public class ControlePlacaInspecaoViewListInfo : ReadOnlyListBase<ControlePlacaInspecaoViewListInfo, ControlePlacaInspecaoViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        /// <summary>
        /// Set only by ExecuteFetch; it is either the fetched count, a total derived from the page
        /// position, or a separate COUNT(*) result.
        /// </summary>
        private int _totalRowCount = 0;
        private ControlePlacaInspecaoViewListInfo()//Construtor esta no modo private para ser utilizado apenas por métodos estáticos dentro deste objeto de negócios
        { /* require use of factory method */ }

        /// <summary>
        /// Carries the fetch arguments through the data portal. RowStart and RowEnd are 1-based and
        /// inclusive, and RowEnd of 0 means no paging.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public int RowStart = 0, RowEnd = 0;
            public string Filter = string.Empty, SortOrder = string.Empty;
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

        public static ControlePlacaInspecaoViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        public static ControlePlacaInspecaoViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

        /// <summary>
        /// Every public fetch ends here, always asking for the total row count when a page turns
        /// out full.
        /// </summary>
        public static ControlePlacaInspecaoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            return DataPortal.Fetch<ControlePlacaInspecaoViewListInfo>(new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));
        }

        /// <summary>
        /// The Guid is formatted into a filter string, so the result is a list that holds the
        /// match, or is empty if none exists.
        /// </summary>
        public static ControlePlacaInspecaoViewListInfo GetById(System.Guid id)
        {
            return Get(OtimizaCsla.FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        /// <summary>
        /// ExecuteScalar takes the Id of the first row only, so a filter that matches several rows
        /// returns just one of them, and Guid.Empty comes back when nothing matches.
        /// </summary>
        public static System.Guid GetId(string filter)
        {
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        public static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        /// <summary>
        /// Wraps this list in a sortable view for binding without changing the list's own order.
        /// </summary>
        public SortedBindingList<ControlePlacaInspecaoViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<ControlePlacaInspecaoViewChildInfo>(this);
        }

        /// <summary>
        /// The list must be unlocked and its change events muted before ExecuteFetch adds items,
        /// then both are restored after the connection is disposed.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            this.RaiseListChangedEvents = false;
            this.IsReadOnly = false;
            using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // Connection failures are rethrown as the CSLA connection exception, keeping
                    // the original as the inner exception.
                    throw new Csla.DatabaseConnectionException(cn.SqlConnection, ex);
                }
                ExecuteFetch(cn, criteria);
            }
            this.IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(OtmSqlConnection cn, FilterCriteria criteria)
        {
            string cWHERE = string.Empty;
            string cORDERBY = string.Empty;

            // The filter is used as raw SQL. An empty string means no WHERE clause, so every row
            // of the view is read.
            if (criteria.Filter != string.Empty)
            {
                cWHERE = " WHERE " + criteria.Filter;
            }

            if (criteria.SortOrder != string.Empty)
            {
                cORDERBY = " ORDER BY " + criteria.SortOrder;
            }

            string cSELECT = string.Empty;
            // Paging only happens when RowEnd is positive. For example, RowStart 1 and RowEnd 10
            // gives TOP 10, while RowStart 11 and RowEnd 20 numbers the rows and keeps rows 11
            // through 20.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RowStart == 1)
                {
                    cSELECT = string.Format(@"SELECT TOP {0} * FROM dbo.SISLIT_ControlePlacaInspecao_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, cWHERE, cORDERBY);
                }
                else
                {
                    // ROW_NUMBER needs an ORDER BY inside OVER, so ORDER BY (SELECT NULL) fills in
                    // when no sort order was given. In that case the numbering follows no defined
                    // order. With RowStart 0, the condition Row >= 0 keeps rows 1 through RowEnd.
                    cSELECT = string.Format(@"SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SISLIT_ControlePlacaInspecao_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", cORDERBY != string.Empty ? cORDERBY : " ORDER BY (SELECT NULL)", cWHERE, criteria.RowStart, criteria.RowEnd);
                }

            }
            else
            {
                // Without paging, the whole filtered result is returned in the requested order.
                cSELECT = string.Format(@"SELECT * FROM dbo.SISLIT_ControlePlacaInspecao_View WITH (NOLOCK) {0}{1}", cWHERE, cORDERBY); 
            }

            using (OtmSqlCommand cmd = cn.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = cSELECT;
                using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each row of the reader becomes one child object built from the current
                        // record.
                        this.Add(ControlePlacaInspecaoViewChildInfo.Get(dr));
                    }
                }
            }

            // By default the total equals the rows fetched, which holds whenever there was no
            // paging or only one row was requested.
            _totalRowCount = this.Count;

            //Se houve paginação e a contagem não foi o suficiente então recupera a contagem total
            if (criteria.RowStart > 0 && criteria.RowEnd > 0 && criteria.RowStart != criteria.RowEnd)
            {
                if ((criteria.RowEnd - criteria.RowStart + 1) == this.Count)
                {
                    if (criteria.RetrieveTotalRowCount)
                    {
                        _totalRowCount = GetCount(criteria.Filter);
                        return;
                    }

                }
                else
                {
                    _totalRowCount = this.Count + criteria.RowStart - 1;
                }
            }
        }

        /// <summary>
        /// Pesquisa na lista pela identidade do objeto, Id, e 
        /// deverá ser executado depois da pesquisa da lista
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public ControlePlacaInspecaoViewChildInfo FindBy(Guid id)
        {
            // Linear search of the rows already loaded. A missing Id throws ArgumentException
            // rather than returning null.
            foreach (ControlePlacaInspecaoViewChildInfo item in this)
                if (item.Id.Equals(id)) return item;
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        #region IReportTotalRowCount Members

        /// <summary>
        /// Meaningful only after a fetch, and it reflects the rules traced in ExecuteFetch.
        /// </summary>
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        #endregion

        #region TryGet

        /// <summary>
        /// On any exception businessObject stays null and the error is recorded in the returned
        /// Mensagem by CatchGetBlock. The other Try methods follow the same pattern.
        /// </summary>
        public static Mensagem TryGet(string filter, out ControlePlacaInspecaoViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        public static Mensagem TryGet(string filter, string sortOrder, out ControlePlacaInspecaoViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter, sortOrder);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out ControlePlacaInspecaoViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        public static Mensagem TryGetById(Guid id, out ControlePlacaInspecaoViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = GetById(id);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        /// <summary>
        /// count is 0 when the query fails, which callers cannot tell apart from a real zero
        /// without checking the Mensagem.
        /// </summary>
        public static Mensagem TryGetCount(string filter, out int count)
        {
            Mensagem msg = new Mensagem();
            count = 0;
            try
            {
                count = GetCount(filter);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        /// <summary>
        /// The number is written unquoted into the filter, so Numero is compared as a numeric
        /// column.
        /// </summary>
        public static Mensagem TryGetByNumero(long numero, out ControlePlacaInspecaoViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(string.Format(@"Numero = {0}", numero));
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        /// <summary>
        /// Finds the lowest-numbered inspection plate whose status is the code for Disponivel in
        /// the current organizational unit. Rows 1 to 1 take the TOP 1 path, so the list holds at
        /// most one item.
        /// </summary>
        public static Mensagem TryGetProximaPlacaInspecaoDisponivel(out ControlePlacaInspecaoViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(string.Format(@"Status = '{0}' AND EmpresaId = '{1}'", 
                                                        StatusCertificadoListValue.GetCodigo(StatusCertificado.Disponivel),
                                                        ParametrosOperacionais.Instance.IdUnidadeOrganizacional),
                                                        "Numero ASC", 1, 1);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
            }
            return msg;
        }

        #endregion

        #region [GetCommands]

        /// <summary>
        /// Command object run through the data portal so the Id lookup executes wherever the portal
        /// runs data access.
        /// </summary>
        [Serializable()]
        private class GetIdCommand : CommandBase
        {
            System.Guid _id = System.Guid.Empty; public System.Guid Id { get { return _id; } }
            private string _filter;

            public GetIdCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new Csla.DatabaseConnectionException(cn.SqlConnection, ex);
                    }
                    using (OtmSqlCommand cmd = cn.CreateCommand())
                    {
                        string cSELECT = "SELECT Id FROM dbo.SISLIT_ControlePlacaInspecao_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            cSELECT = cSELECT + " WHERE " + _filter;
                        }
                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = cSELECT;
                        object result = cmd.ExecuteScalar();
                        // A null result means no row matched, leaving _id as Guid.Empty.
                        if (result != null)
                            _id = (Guid)result;
                    }
                }
            }
        }

        /// <summary>
        /// Used by GetCount and by ExecuteFetch when a full page needs the real total.
        /// </summary>
        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            int _count = 0; public int Count { get { return _count; } }
            private string _filter = string.Empty;

            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new Csla.DatabaseConnectionException(cn.SqlConnection, ex);
                    }
                    using (OtmSqlCommand cmd = cn.CreateCommand())
                    {
                        string cSELECT = "SELECT count(*) FROM dbo.SISLIT_ControlePlacaInspecao_View WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            cSELECT = cSELECT + " WHERE " + _filter;
                        }
                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = cSELECT;
                        object result = cmd.ExecuteScalar();
                        // COUNT(*) always yields one Int32 row, so the cast matches what SQL
                        // Server returns for it.
                        if (result != null)
                            _count = (Int32)result;
                    }
                }
            }
        }

        #endregion 
    }
}
