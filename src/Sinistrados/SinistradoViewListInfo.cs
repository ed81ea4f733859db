/*
 * Loads rows of the view dbo.ViewSinistrados into a read-only list of SinistroViewChildInfo items.
 * A fetch can take optional filter text, sort text and an inclusive row window for paging. The Get
 * overloads build a FilterCriteria, which the data portal passes to DataPortal_Fetch. ExecuteFetch
 * then composes the SQL text and sets the total row count reported through IReportTotalRowCount.
 * Two nested commands run scalar queries on the same view: one counts matching rows and one
 * returns a ServicoId. Filter and sort strings are inserted into the SQL text as given, so they
 * must be valid SQL fragments over the view's columns.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Net.Mail;
using Csla;
using Csla.Core;
using Csla.Data;

namespace SIV.Library.Sinistrados
{
    [Serializable()]
    public class SinistradoViewListInfo : ReadOnlyListBase<SinistradoViewListInfo, SinistroViewChildInfo>, IReportTotalRowCount
    {
        #region Construtores

        private SinistradoViewListInfo() { }

        #endregion

        #region Factory Methods

        public static SinistradoViewListInfo Get()
        {
           return SIV.Library.Sinistrados.SinistradoViewListInfo.Get(string.Empty, string.Empty);
        }

        public static SinistradoViewListInfo Get(string filter)
        {
           return SIV.Library.Sinistrados.SinistradoViewListInfo.Get(filter, string.Empty);
        }

        public static SinistradoViewListInfo Get(string filter, string sortOrder)
        {
            // This is the unpaged path. With RowStart and RowEnd at 0, ExecuteFetch uses the plain
            // SELECT, and TotalRowCount becomes the number of rows loaded.
            return DataPortal.Fetch<SinistradoViewListInfo>(new FilterCriteria(filter, sortOrder, 0, 0, false));
        }

        public static SinistradoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // The range is inclusive and follows SQL Server ROW_NUMBER values, which start at 1,
            // so rowStart 11 and rowEnd 20 returns rows 11 to 20. A sort order is required because
            // ROW_NUMBER needs an ORDER BY inside OVER.
            if (rowStart == 0)
                throw new Exception("RowStart deve ser maior que 0");
            if (rowEnd < rowStart)
                throw new Exception("RowEnd deve ser maior que RowStart");
            if (sortOrder == string.Empty)
                throw new Exception("SortOrder deve ser informado");

            // Paged fetches always request the total count, which costs a second query through
            // GetCountCommand.
            return DataPortal.Fetch<SinistradoViewListInfo>(new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));
        }

        public SortedBindingList<SinistroViewChildInfo> GetSortedList()
        {
            // Wraps this list in a CSLA SortedBindingList so bound views can sort it.
            return new SortedBindingList<SinistroViewChildInfo>(this);
        }

        public static int GetCount()
        {
            return SIV.Library.Sinistrados.SinistradoViewListInfo.GetCount(string.Empty);
        }

        public static int GetCount(string filter)
        {
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        public static int GetServicoId(string filter)
        {
            // Returns 0 when no row matches, because the command keeps its default. When several
            // rows match, ExecuteScalar gives the first row's value.
            return DataPortal.Execute<GetServicoIdCommand>(new GetServicoIdCommand(filter)).ServicoId;
        }

        #endregion

        #region Data Access

        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
            public Int32 RowStart;
            public Int32 RowEnd;
            public Boolean RetrieveTotalRowCount;

            public FilterCriteria(string filter, string sortOrder, Int32 rowStart, Int32 rowEnd, Boolean retrieveTotalRowCount)
            {
                this.Filter = filter;
                this.SortOrder = sortOrder;
                this.RowStart = rowStart;
                this.RowEnd = rowEnd;
                this.RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // List-changed events are off and the read-only flag is lifted while Add runs; both
            // are restored after the connection block ends.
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
                    throw new DatabaseConnectionException(cn, ex);
                }

                ExecuteFetch(cn, criteria);
            }

            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string criteriaWhere = string.Empty;
            if (criteria.Filter != string.Empty)
            {
                // The filter is appended after WHERE as given, so "ServicoId = 5" gives " WHERE
                // ServicoId = 5".
                criteriaWhere = " WHERE " + criteria.Filter;
               
              }

            string criteriaOrderBy = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                criteriaOrderBy = " ORDER BY " + criteria.SortOrder;
            }

            string sqlCommand = string.Empty;

            if (criteria.RowEnd > 0)
            {
                // Example with sort "ServicoId", rowStart 11 and rowEnd 20. The inner query
                // numbers the filtered rows OVER ( ORDER BY ServicoId), and the outer query keeps
                // Row 11 through 20. TOP uses RowEnd (20) as a cap, which is never smaller than
                // the window. The results also carry the extra Row column.
                sqlCommand = string.Format("SELECT TOP {3} * " +
                                            "FROM (" +
                                            "SELECT ROW_NUMBER() OVER ({0}) AS Row, * " +
                                            "FROM dbo.ViewSinistrados WITH (NOLOCK) {1}" +
                                            ") as Result WHERE Row >= {2} AND Row <= {3}", criteriaOrderBy, criteriaWhere, criteria.RowStart, criteria.RowEnd);
            }
            else
            {
                // Without paging, WHERE comes before ORDER BY. For example, filter "A = 1" and
                // sort "B" give SELECT * FROM dbo.ViewSinistrados WITH (NOLOCK)  WHERE A = 1 ORDER
                // BY B.
                sqlCommand = string.Format("SELECT * " +
                                            "FROM dbo.ViewSinistrados WITH (NOLOCK) {0}{1}", criteriaWhere, criteriaOrderBy);
            }

            using (var comm = cn.CreateCommand())
            {
                comm.CommandType = CommandType.Text;
                comm.CommandText = sqlCommand;

                using (var dr = new SafeDataReader(comm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(SinistroViewChildInfo.Get(dr));
                    }
                }
            }

            // A paged list holds only one window, so its total comes from a separate COUNT query
            // with the same filter. Otherwise the loaded count is the total. A paged criteria with
            // RetrieveTotalRowCount false leaves the total at 0.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                    _totalRowCount = GetCount(criteria.Filter);
            }
            else
                _totalRowCount = this.Count;
        }

        /// <summary>
        /// A linear search that returns the first item with this ServicoId; a missing id throws
        /// ArgumentException rather than returning null.
        /// </summary>
        public SinistroViewChildInfo FindBy(Int32 servicoId)
        {
            foreach (SinistroViewChildInfo item in this)
            {
                if (item.ServicoId.Equals(servicoId))
                    return item;
            }

            throw new ArgumentException("Elemento não encontrado na lista");
        }

        private int _totalRowCount;

        public int TotalRowCount
        {
            get
            {
                return this._totalRowCount;
            }
        }

        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            int _count;
            public int Count
            {
                get { return _count; }
            }

            private String _filter = string.Empty;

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
                        throw new DatabaseConnectionException(cn, ex);
                    }
                    using (var cm = cn.CreateCommand())
                    {

                        // The count uses the same filter text as the list query but no sort, so it
                        // matches the rows a paged fetch numbers.
                        string queryString = "SELECT count(*) FROM dbo.ViewSinistrados WITH (NOLOCK)";

                        if (_filter != string.Empty)
                            queryString += " WHERE " + _filter;

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = queryString;

                       var result = cm.ExecuteScalar();

                        // COUNT(*) returns an int in SQL Server, which is what the cast expects; a
                        // null result leaves the count at 0.
                        if (result != null)
                            _count = (int)result;
                    }
                }
            }
        }

        public static SinistradoViewListInfo GetByServicoId(int servicoId)
        {
            // Builds the filter "ServicoId = {id}", so 42 gives "ServicoId = 42", and loads it
            // through the unpaged Get.
            return SIV.Library.Sinistrados.SinistradoViewListInfo.Get(string.Format("ServicoId = {0}", servicoId));
        }

        [Serializable()]
        private class GetServicoIdCommand : CommandBase
        {
            int _servicoId;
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
                    using (var cm = cn.CreateCommand())
                    {

                        // Without a filter this selects every row, and ExecuteScalar keeps only
                        // the first value returned.
                        string queryString = "SELECT ServicoId FROM dbo.ViewSinistrados WITH (NOLOCK)";

                        if (_filter != string.Empty)
                            queryString += " WHERE " + _filter;

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = queryString;

                        var result = cm.ExecuteScalar();

                        // A null result means no row was returned, and ServicoId stays 0.
                        if (result != null)
                            _servicoId = (int)result;
                    }
                }
            }
        }

        #endregion

        
    }
}
