/*
 * Fetches the last-change time of one report by its Guid from the
 * GetTabelaRelatorioUltimaAlteracao stored procedure. Get creates the command object and returns
 * only its date. The private constructor stores the id and calls DataPortal_Execute directly, so
 * the query runs in the calling process and does not pass through the data portal.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;

namespace SIV.Library.Tabelas.TabelaRelatorios
{
    [Serializable()]
    public class LaudoRelatorioUltimaAlteracaoInfo : CommandBase
    {
        #region Fields

        private DateTime _ultimaAlteracao = DateTime.MinValue;

        private Guid _id = Guid.Empty;

        #endregion

        #region Properties

        public DateTime UltimaAlteracao
        {
            get { return _ultimaAlteracao; }
        }

        public Guid Id
        {
            get { return _id; }
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Returns DateTime.MinValue when the procedure yields no usable date.
        /// </summary>
        public static DateTime Get(Guid id)
        {
            return new LaudoRelatorioUltimaAlteracaoInfo(id).UltimaAlteracao;
        }

        private LaudoRelatorioUltimaAlteracaoInfo(Guid id)
        {
            _id = id;
            DataPortal_Execute();
        }

        #endregion

        #region Data Access

        private void DataPortal_Execute()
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
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = "GetTabelaRelatorioUltimaAlteracao";
                    cmd.Parameters.AddWithValue("Id", Id);
                    // Any failure of the query or the cast, including a null or DBNull result, is
                    // swallowed and leaves UltimaAlteracao at DateTime.MinValue. A failed open
                    // still throws DatabaseConnectionException.
                    try
                    {
                        _ultimaAlteracao = (DateTime)cmd.ExecuteScalar();
                    }
                    catch
                    { }
                }
            }
        }
        #endregion
    }
}
