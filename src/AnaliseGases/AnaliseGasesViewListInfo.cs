/*
 * Loads the ViewAnaliseGases view as a read-only list of AnaliseGasesViewChildInfo rows, or counts
 * the view's rows, given a raw SQL condition. The static factories hand a FilterCriteria or a
 * GetCountCommand to the CSLA DataPortal. The portal then runs DataPortal_Fetch or
 * DataPortal_Execute, and each opens its own connection. The filter text is appended after WHERE
 * exactly as given, so it must be a valid condition over the view's columns; an empty string
 * selects every row.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIV.Library.AnaliseGases
{
    
    [global::System.Serializable()]
    public class AnaliseGasesViewListInfo : 
        ReadOnlyListBase<AnaliseGasesViewListInfo, AnaliseGasesViewChildInfo>
    {

        #region Factory Methods

        private AnaliseGasesViewListInfo()
        { /* require use of factory method */
        }

        #endregion

        public static AnaliseGasesViewListInfo GetAnaliseGasesViewListInfo(string filter)
        {
            // The data portal picks the private DataPortal_Fetch overload whose parameter type
            // matches FilterCriteria.
            return DataPortal.Fetch<AnaliseGasesViewListInfo>(new FilterCriteria(filter));
        }

        public static int GetCountAnaliseGasesViewListInfo(string filter)
        {
            // Execute runs the command's DataPortal_Execute and returns the command object, whose
            // Count holds the result.
            return DataPortal.Execute(new GetCountCommand(filter)).Count;
        }

  

        #region Data Access

        #region Criteria

        /// <summary>
        /// The criteria object is serializable so that the portal can send it to wherever
        /// DataPortal_Fetch runs.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {

            public string Filter = string.Empty;

            public FilterCriteria(string filter)
            {
                Filter = filter;
            }
        }

        #endregion
        /// <summary>
        /// The list is made writable and change notifications are silenced while rows are added,
        /// because a read-only list rejects Add. Both flags are restored once the connection block
        /// finishes.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {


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
                    // A failed open is wrapped together with the connection, so callers see a
                    // connection error distinct from query errors.
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);

            }


            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
       

        }


        #region sql_command

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            // For example, a filter of "ServicoId=5" produces "SELECT * FROM ViewAnaliseGases
            // WHERE ServicoId=5".
            string strWhere = "SELECT * FROM ViewAnaliseGases";


            if (criteria.Filter != string.Empty)
                strWhere += " WHERE " + criteria.Filter;


            using (SqlCommand cmd = cn.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = strWhere;


                // Each Read advances the shared reader by one row, and the child factory copies
                // the current row before the next iteration.
                using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                    {

                        Add(AnaliseGasesViewChildInfo.GetAnaliseGasesViewChildInfo(dr));
                    }
                }
            }

        }
        #endregion
        #endregion

        #region inicio
        /// <summary>
        /// Builds the filter from the integer; for example, servicoId 42 becomes "ServicoId=42".
        /// The result is still a list.
        /// </summary>
        public static AnaliseGasesViewListInfo GetPorServicoId(int servicoId)
        {
            return GetAnaliseGasesViewListInfo(
                string.Format("ServicoId={0}", servicoId.ToString()));
        }
        #endregion

        /// <summary>
        /// Counting runs as a CSLA command so that it can go through the data portal like the
        /// fetch.
        /// </summary>
        [global::System.Serializable()]
        private class GetCountCommand
            : CommandBase
        {
            private int _count;
            public int Count
            {
                get { return _count; }
            }
            private string _filter;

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
                    using (SqlCommand cmd = cn.CreateCommand())
                    {
                        string sqlCommand = "SELECT count(*) FROM ViewAnaliseGases";
                        if (_filter != string.Empty)
                            sqlCommand += " WHERE " + _filter;

                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = sqlCommand;

                       

                        try
                        {
                            // count(*) comes back from SQL Server as an int, so the direct cast
                            // matches. On failure Count is reset to 0 and the original exception
                            // is rethrown to the caller.
                            _count = (int)cmd.ExecuteScalar();
                        }
                        catch
                        {
                            _count = 0;
                            throw;
                        }
                    }
                }
            }
        }
    }
}
