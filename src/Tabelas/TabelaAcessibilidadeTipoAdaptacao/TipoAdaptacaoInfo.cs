/*
 * Reads one adaptation type by Id into a read-only Id and description pair, using the
 * GetTabelaTipoAdaptacao stored procedure. GetTipoAdaptacaoInfo builds a Criteria and calls
 * DataPortal.Fetch. DataPortal_Fetch opens the connection, and ExecuteFetch runs the procedure and
 * copies the first row if there is one.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;

namespace SIV.Library.Tabelas.TabelaAcessibilidadeTipoAdaptacao
{
    public class TipoAdaptacaoInfo : ReadOnlyBase<TipoAdaptacaoInfo>
    {
        #region Fields
        private int _id;
        private string _descricao = string.Empty;
        #endregion

        #region Validation Rules
        #endregion

        #region Properties

        public int Id { get { return _id; } }
        public string Descricao { get { return _descricao; } }
        #endregion

        #region Factory Methods

        public static TipoAdaptacaoInfo GetTipoAdaptacaoInfo(int id)
        {
            return DataPortal.Fetch<TipoAdaptacaoInfo>(new Criteria(id));
        }
        #endregion

        #region Data Access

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

                    // Only the open is wrapped as DatabaseConnectionException; procedure and read
                    // errors propagate unwrapped.
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cmd = cn.CreateCommand())
            {
                cmd.CommandText = "GetTabelaTipoAdaptacao";
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Id", criteria.Id);
                using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    // When no row comes back, no exception is raised. The object is returned with
                    // Id 0 and an empty Descricao, so callers test Id instead of catching.
                    if (dr.Read())
                    {
                        FetchObject(dr);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the current row without a try block, so a missing column or a type mismatch
        /// surfaces as the reader's own exception.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            // field-object collection
            _id = dr.GetInt32("Id");
            _descricao = dr.GetString("Descricao");            
        }

        //sobrecarrega o método GetIdValue usado para retornar o hascode de um objeto
        protected override object GetIdValue()
        {
            return _id;
        }
        #endregion
    }
}
