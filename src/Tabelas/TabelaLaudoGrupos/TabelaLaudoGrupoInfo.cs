/*
 * Loads one laudo group by id as a read-only object. GetTipoLaudoInfo wraps the id in a Criteria
 * and asks the CSLA DataPortal to fetch, which then calls DataPortal_Fetch. That method runs the
 * stored procedure GetTabelaLaudoGrupo on the MELMELIN connection and copies Id and Descricao from
 * the first row. A missing row raises RowNotFoundException, and column read errors become
 * DataReaderException.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIV.Library.Tabelas.TabelaLaudoGrupos
{
    /// <summary>
    /// Read-only laudo group (tipo de laudo) that the sub-groups belong to.
    /// </summary>
    [Serializable()]
    public class TabelaLaudoGrupoInfo : ReadOnlyBase<TabelaLaudoGrupoInfo>
    {
        #region Business Methods

        private int _id;
        [System.ComponentModel.DataObjectField(true, false)]
        public int Id
        {
            get { return _id; }
        }

        private string _descricao = string.Empty;
        public string Descricao
        {
            get { return _descricao; }
        }

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        private TabelaLaudoGrupoInfo() { /* require use of factory methods */ }

        /// <summary>
        /// Each call goes to the database, and no result is cached between calls.
        /// </summary>
        public static TabelaLaudoGrupoInfo GetTipoLaudoInfo(int id)
        {
            return DataPortal.Fetch<TabelaLaudoGrupoInfo>(new Criteria(id));
        }

        #endregion

        #region Data Access

        /// <summary>
        /// The class is serializable because the DataPortal may send the criteria across a process
        /// boundary, and Id is its only key.
        /// </summary>
        [Serializable()]
        private class Criteria
        {
            public int Id;

            public Criteria(int id)
            {
                Id = id;
            }
        }

        private void DataPortal_Fetch(Criteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // Open failures are wrapped together with the connection, so callers see a
                    // DatabaseConnectionException instead of the original exception.
                    throw new DatabaseConnectionException(cn, ex);
                }

                using (SqlCommand cm = cn.CreateCommand())
                {
                    cm.CommandType = CommandType.StoredProcedure;
                    cm.CommandText = "GetTabelaLaudoGrupo";
                    cm.Parameters.AddWithValue("@Id", criteria.Id);

                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        // Only the first row is read, and any further rows the procedure returns
                        // are ignored.
                        if (!dr.Read()) throw new RowNotFoundException();

                        try
                        {
                            _id = dr.GetInt32("Id");
                            _descricao = dr.GetString("Descricao");
                        }
                        catch (Exception ex)
                        {
                            throw new DataReaderException(ex);
                        }
                    }
                }
            }
        }

        #endregion
    }
}
