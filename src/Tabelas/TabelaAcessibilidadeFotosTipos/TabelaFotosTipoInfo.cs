/*
 * Loads one row of the accessibility photo type table by Id into a read-only object, using the
 * GetTabelaAcessibilidadeFotoTipo stored procedure. Get wraps the Id in a Criteria and calls
 * DataPortal.Fetch, whose DataPortal_Fetch opens the connection and passes it to ExecuteFetch.
 * ExecuteFetch runs the procedure and hands the reader first to FetchObject, which copies the
 * first row into the fields, then to FetchChildren, which reads nothing. A failed open, a missing
 * row and a bad column each surface as their own exception type.
 */
using System;
using System.Data.SqlClient;
using System.ComponentModel;
using Csla;
using Csla.Data;
using System.Data;
using Csla.Validation;


namespace SIV.Library.Tabelas.TabelaAcessibilidadeFotosTipos
{
    [Serializable()]
    public class TabelaFotosTipoInfo : ReadOnlyBase<TabelaFotosTipoInfo>
    {
        #region Fields
        private int _id;
        private string _caracteristicaTipo = string.Empty;
        private int _fotoNumero;
        private bool _fotoRequerida;
        private string _textoToolTip = string.Empty;

        #endregion

        #region Properties

        /// <summary>
        /// Both Id and CaracteristicaTipo are flagged as key fields for data binding.
        /// </summary>
        [DataObjectField(true, false)]
        public int Id
        {
            get { return _id; }
        }

        [DataObjectField(true, false)]
        public string CaracteristicaTipo
        {
            get { return _caracteristicaTipo; }
        }

        public int FotoNumero
        {
            get { return _fotoNumero; }
        }

        public bool FotoRequerida
        {
            get { return _fotoRequerida; }
        }

        public string TextoToolTip
        {
            get { return _textoToolTip; }
        }
        #endregion

        #region Constructor

        private TabelaFotosTipoInfo()
        { /* require use of factory methods */ }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Throws RowNotFoundException when the procedure returns no row for this Id.
        /// </summary>
        public static TabelaFotosTipoInfo Get(int Id)
        {
            return DataPortal.Fetch<TabelaFotosTipoInfo>(new Criteria(Id));
        }
        #endregion

        #region Data Access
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

                    // Open failures are rethrown as DatabaseConnectionException holding the
                    // connection; query and read errors are not wrapped at this point.
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
        }

        /*Busca o valor */
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cmd = cn.CreateCommand())
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "GetTabelaAcessibilidadeFotoTipo";
                cmd.Parameters.AddWithValue("@Id", criteria.Id);
                using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    FetchObject(dr);
                    FetchChildren(dr);
                }
            }
        }

        /*Carrega os valores */
        private void FetchObject(SafeDataReader dr)
        {
            // Only the first row is read and any further rows are ignored. An empty result throws
            // instead of leaving the fields at their defaults.
            if (!dr.Read())
                throw new RowNotFoundException();
            try
            {
                _id = dr.GetInt32("Id");
                _caracteristicaTipo = dr.GetString("CaracteristicaTipo");
                _fotoNumero = dr.GetInt32("FotoNumero");
                _fotoRequerida = dr.GetBoolean("FotoRequerida");
                _textoToolTip = dr.GetString("TextoToolTip");
            }
            catch (Exception ex)
            {
                // Column errors, such as a missing name or a wrong type, are rethrown as
                // DataReaderException wrapping the original exception.
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {}
        #endregion

        #region Overridden Methods

        /// <summary>
        /// Id is the identity CSLA uses when comparing and hashing this object.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }
        #endregion
    }
}
