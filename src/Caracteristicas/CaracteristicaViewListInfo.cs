/*
 * Loads CaracteristicaViewChildInfo rows from dbo.ViewCaracteristicas into a read-only list,
 * optionally filtered, sorted and paged. Each Get overload packs its arguments into a
 * FilterCriteria and hands it to DataPortal.Fetch. That reaches DataPortal_Fetch, which opens the
 * connection. ExecuteFetch then builds the SELECT text, turns each row into a child and records
 * TotalRowCount. GetCount sends the same filter text through GetCountCommand to run a count query.
 * Filter and sort strings are inserted into the SQL text exactly as given, so they must already be
 * valid SQL fragments for that view. The GetPor helpers build such fragments from plain values.
 */
using System;
using Csla;
using Csla.Core;
using System.Data.SqlClient;
using Csla.Data;
using System.Data;
using CoreLibrary;
using SIVWinMensagens;
using OtimizaCsla;

namespace SIV.Library.Caracteristicas
{
    /// <summary>
    /// Implements IReportTotalRowCount through TotalRowCount. This lets a paged caller know how
    /// many rows exist beyond the page it loaded.
    /// </summary>
    [Serializable()]
    public class CaracteristicaViewListInfo : ReadOnlyListBase<CaracteristicaViewListInfo, CaracteristicaViewChildInfo>, IReportTotalRowCount
    {
        /// <summary>
        /// In paged mode this is set only when RetrieveTotalRowCount is true; otherwise it stays 0.
        /// In unpaged mode it equals the number of rows loaded.
        /// </summary>
        private int _totalRowCount;

        #region Factory Methods

        private CaracteristicaViewListInfo()
        { /* require use of factory methods */ }

        /// <summary>
        /// Retrieves a list of CaracteristicaViewChildInfo.
        /// </summary>
        public static CaracteristicaViewListInfo Get()
        {
            
            // An empty filter and an empty sort add no WHERE or ORDER BY clause, so this loads
            // every row of the view in whatever order the database returns.
            return Get(string.Empty, string.Empty);
        }

        public static CaracteristicaViewListInfo Get(string filter)
        {
           return Get(filter, string.Empty);
        }

        public static CaracteristicaViewListInfo Get(string filter, string sortOrder)
        {
            // RowStart and RowEnd of 0 send ExecuteFetch down the unpaged branch, so TotalRowCount
            // becomes the number of rows loaded.
            return DataPortal.Fetch<CaracteristicaViewListInfo>(new FilterCriteria(filter, sortOrder, 0, 0, false));
        }

        /// <summary>
        /// Paged load: rows are numbered from 1 in sort order, and rowStart and rowEnd are
        /// inclusive. For example, 11 and 20 return the tenth page of ten. This overload always
        /// asks for the total row count.
        /// </summary>
        public static CaracteristicaViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            if (rowStart == 0)
                throw new Exception(MensagemAlerta.RowStartIgualZero);

            if (rowEnd < rowStart)
                throw new Exception(MensagemAlerta.RowEndMenorQueRowStart);

            // A sort order is required because ExecuteFetch places it inside ROW_NUMBER() OVER
            // (...), and SQL Server needs an ORDER BY there.
            if (sortOrder == String.Empty)
                throw new Exception(MensagemAlerta.SortOrderNaoInformadonformado);
            
            return DataPortal.Fetch<CaracteristicaViewListInfo>(new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));
        }

        public SortedBindingList<CaracteristicaViewChildInfo> GetSortedList()
        {
            // Wraps this list in a CSLA SortedBindingList, a sortable view over these same items.
            return new SortedBindingList<CaracteristicaViewChildInfo>(this);
        }

        public static int GetCount()
        {
            return GetCount(string.Empty);
        }

        public static int GetCount(string filter)
        {
            // Runs the count on its own data portal call, so it can be used without loading any
            // rows.
            GetCountCommand result = DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));
            return result.Count;
        }

        #endregion

        #region Construtor
        /// <summary>
        /// Turns off list-change events and unlocks the read-only list while rows are added, then
        /// sets both back once loading finishes. Without the unlock, Add would be refused on a
        /// read-only list.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            RaiseListChangedEvents = false;
            IsReadOnly = false;
            using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // A failure to open is rethrown as DatabaseConnectionException, with the
                    // connection's SqlConnection and the original exception passed to it.
                    throw new DatabaseConnectionException(cn.SqlConnection, ex);
                }
                ExecuteFetch(cn, criteria);
            }

            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(OtmSqlConnection cn, FilterCriteria criteria)
        {

            string filter = string.Empty;

            // A non-empty filter gets the WHERE keyword added here, so callers pass only the
            // condition.
            if (criteria.Filter != String.Empty)
            {
                filter = " WHERE " + criteria.Filter;
            }

            string sortOrder = string.Empty;

            // Likewise, callers pass only the column list; the ORDER BY keyword is added here.
            if (criteria.SortOrder != string.Empty)
            {
                sortOrder = " ORDER BY " + criteria.SortOrder;
            }

            string commandText = string.Empty;

            // Paged query. With RowStart 11, RowEnd 20, sort "Placa" and filter "Id > 5" it
            // becomes SELECT TOP 20 * FROM (SELECT ROW_NUMBER() OVER ( ORDER BY Placa) AS Row, *
            // FROM dbo.ViewCaracteristicas WHERE Id > 5) as Result WHERE Row >= 11 AND Row <= 20.
            // The extra Row column is ignored by the child, which reads columns by name.
            if (criteria.RowEnd > 0)
            {
                commandText =
                    string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.ViewCaracteristicas{1}) as Result WHERE Row >= {2} AND Row <= {3}",
                    sortOrder,
                    filter,
                    criteria.RowStart,
                    criteria.RowEnd);
            }
            else
            {
                // Unpaged query: the filter and the sort are appended directly after the view
                // name.
                commandText =
                string.Format("SELECT * FROM dbo.ViewCaracteristicas{0}{1}",
                filter,
                sortOrder);
            }

            using (OtmSqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = commandText;
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Read has just moved to the next row, which is the precondition
                        // CaracteristicaViewChildInfo.Get relies on.
                        this.Add(CaracteristicaViewChildInfo.Get(dr));
                    }
                }
            }
                if (criteria.RowEnd > 0)
                {
                    if (criteria.RetrieveTotalRowCount)
                    {
                        // Runs a separate count query through the data portal with the same
                        // filter, on a connection of its own. This gives the total across all
                        // pages, not just the rows loaded.
                        _totalRowCount = GetCount(criteria.Filter);
                    }

                }
                else
                {
                    _totalRowCount = this.Count;
                }

        }

        /// <summary>
        /// Total de registros da consulta.
        /// </summary>
        public int TotalRowCount
        {
            get
            {
                return this._totalRowCount;
            }
        }

        #endregion

        #region Métodos auxiliares (Sprocs)

        /// <summary>
        /// Matches rows whose Placa or Chassi equals the given value. Each value passes through
        /// FilterParser.Parse before being placed between quotes. An empty value still takes part
        /// in the match, so rows with a blank field would match too.
        /// </summary>
        public static CaracteristicaViewListInfo GetPorPlacaOuChassi(string placa, string chassi)
        {
            return Get(String.Format("Placa = '{0}' or Chassi = '{1}'", FilterParser.Parse(placa), FilterParser.Parse(chassi)));
        }

        public static CaracteristicaViewListInfo GetPorId(int id)
        {
            // The integer is formatted directly, so no quoting or parsing is needed.
            return Get(String.Format("Id = {0}", id));
        }

        public static CaracteristicaViewListInfo GetPorPlacaOuChassiConsultouBIN(string placa, string chassi)
        {
            // Newest rows come first, based on DataUltimaAtualizacao. That column is only used for
            // sorting here and is not copied into the child objects.
            String sortOrder = " DataUltimaAtualizacao DESC ";

            // Each side matches only when its own value is non-empty, so an empty chassi cannot
            // pull in rows with a blank Chassi. For example, placa "ABC1234" with chassi ""
            // matches only on Placa. Rows whose Chassi is the literal 'PENDENTE CONSULTA BIN' are
            // always excluded.
            return Get(String.Format("((Placa = '{0}' AND '{0}' != '' ) or (Chassi = '{1}' AND '{1}' != '' )) and Chassi!='PENDENTE CONSULTA BIN'",
                FilterParser.Parse(placa),
                FilterParser.Parse(chassi)),
                sortOrder);
        }
        #endregion

        #region Códigos auxiliares

        /// <summary>
        /// Carries the load arguments through DataPortal.Fetch, which is why it must be
        /// serializable. DataPortal_Fetch receives it, matched by its parameter type.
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

        /// <summary>
        /// A CSLA command that carries the filter in and the count back. DataPortal.Execute runs
        /// DataPortal_Execute and returns the command, so callers read Count from the returned
        /// instance.
        /// </summary>
        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            private int _count;
            private string _filter;

            public int Count { get { return _count; } }

            public GetCountCommand(string filter)
            {
                this._filter = filter;
            }

            /// <summary>
            /// Code that must be implemented when inheriting from CommandBase.
            /// </summary>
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
                        throw new DatabaseConnectionException(cn.SqlConnection, ex);
                    }

                    using (OtmSqlCommand cm = cn.CreateCommand())
                    {
                        // Uses the same view and the same WHERE rule as ExecuteFetch. No sort is
                        // added, since it would not change a count.
                        string commandText = "SELECT count(*) FROM dbo.ViewCaracteristicas";

                        if (_filter != string.Empty)
                            commandText += " WHERE " + this._filter;

                        cm.CommandType = CommandType.Text;

                        cm.CommandText = commandText;

                        try
                        {
                            // count(*) comes back as an int from SQL Server, so the cast holds. If
                            // the query fails, _count is reset to 0 and the exception is rethrown,
                            // so the caller gets the exception and not a count.
                            _count = (int)cm.ExecuteScalar();
                        }
                        catch(Exception)
                        {
                            _count = 0;
                            throw;
                        }

                    }
                }
            }
        }
        #endregion

    }
}
