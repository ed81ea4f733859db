/*
 * Reads the version of one module's database objects through a stored procedure on the given
 * connection, and reports whether that module was found. GetDatabaseVersion sends a Criteria
 * through the CSLA data portal, which runs DataPortal_Fetch. That method opens the connection,
 * ExecuteFetch runs the procedure, and FetchObject copies the first row's Version into the fields.
 * Any exception reaching GetDatabaseVersion is swallowed and replaced by an instance with an empty
 * version and ModuloExistente false.
 */
using System;
using Csla;
using System.Data.SqlClient;
using Csla.Data;

namespace SIV.Library
{
    [Serializable()]
    public class DatabaseVersion : ReadOnlyBase<DatabaseVersion>
    {
        #region Propriedades

        private bool _moduloExistente = false;
        public bool ModuloExistente
        {
            get { return _moduloExistente; }
        }

        private string _version = string.Empty;
        [System.ComponentModel.DataObjectField(true, false)]
        public string Version
        {
            get { return _version; }
        }
        #endregion

        #region Métodos Especiais
        /// <summary>
        /// The version string is the identity CSLA uses for this read-only object.
        /// </summary>
        protected override object GetIdValue()
        {
            return _version;
        }
        #endregion
        #region Factory Methods
        private DatabaseVersion()
        {
            //Prevent direct creation.
        }

        public static DatabaseVersion GetDatabaseVersion(ModulosTalberia modulo, string connection)
        {
            try
            {
                return DataPortal.Fetch<DatabaseVersion>(new Criteria(modulo, connection));
            }
            catch (Exception)
            {
                return new DatabaseVersion(modulo, connection);
            }
        }

        /// <summary>
        /// Fallback built when the fetch fails. The arguments are not stored, so the result always
        /// reads as a missing module with an empty version.
        /// </summary>
        internal DatabaseVersion(ModulosTalberia modulo, string connection)
        {
            _moduloExistente = false;
            _version = string.Empty;
        }
        #endregion

        #region Data Access
        [Serializable()]
        private class Criteria
        {
            public ModulosTalberia Modulo;
            public string Connection;
            


            public Criteria(ModulosTalberia modulo, string connection)
            {
                Modulo = modulo;
                Connection = connection;
            }
        }

        /// <summary>
        /// A SqlException raised while the procedure runs, for example when the procedure does not
        /// exist, is absorbed here. The portal then returns the object normally, with
        /// ModuloExistente false. A failed Open becomes a DatabaseConnectionException instead,
        /// which this catch cannot match because SqlException is sealed, so that case ends in the
        /// fallback.
        /// </summary>
        private void DataPortal_Fetch(Criteria criteria)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(criteria.Connection))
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
            }
            catch(SqlException)
            {
                _moduloExistente = false;
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                // The procedure name is built from the enum member's name, so a member named Abc
                // calls the procedure _AbcVersion.
                cm.CommandText = string.Format("_{0}Version",criteria.Modulo.ToString());

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    FetchObject(dr);
                    FetchChildren(dr);
                }
            }
        }

        /// <summary>
        /// Only the first row is read. No rows raises RowNotFoundException, and an unreadable
        /// Version raises DataReaderException; both leave the fetch, so GetDatabaseVersion falls
        /// back.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            // check if row was found
            if (dr.Read())
            {
                try
                {
                    _version = dr.GetString("Version");
                    _moduloExistente = true;
                }
                catch (Exception ex)
                {
                    _moduloExistente = false;
                    throw new DataReaderException(ex);
                }
            }
            else
            {
                throw new RowNotFoundException();

            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }
        #endregion

    }
}
