/*
 * Loads one read-only set of access parameters, an Id and five strings, through the CSLA data
 * portal. Get calls DataPortal.Fetch, which runs DataPortal_Fetch. That method opens the
 * connection, runs a stored procedure and copies the columns into the fields when ReadData accepts
 * the reader. Instance caches the first successful result in a static field, and TryGet turns
 * failures into a Mensagem instead of an exception.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCoreSF;

namespace SIV.Library.Parametros
{
    using System.ComponentModel;
    /// <summary>
    /// Área onde trafegam os metadados do sistema
    /// </summary>
    [Serializable]
    public class ParametrosAcesso : ReadOnlyBase<ParametrosAcesso>
    {
        /// <summary>
        /// Once filled it is never reset in this class, so database changes made after the first
        /// load are not seen through Instance.
        /// </summary>
        private static ParametrosAcesso _instancia = null; 

        #region Atributos de Instância

        private Guid _id = Guid.Empty;
        private string _ugcwsatual = string.Empty;
        private string _ugcwsantigo = string.Empty;
        private string _wsstorage = string.Empty;
        private string _wssivwin = string.Empty;
        private string _ugcwssislit = string.Empty;

        #endregion

        #region Propriedades

        /// <summary>
        /// Identificador único ou chave primária da instância da classe
        /// </summary>
        [DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        public string UGCWSAtual
        {
            get { return _ugcwsatual; }
        }

        public string UGCWSAntigo
        {
            get { return _ugcwsantigo; }
        }

        public string WSStorage
        {
            get { return _wsstorage; }
        }

        public string WSSivwin
        {
            get { return _wssivwin; }
        }

        public string UGCWSSislit
        {
            get { return _ugcwssislit; }
        }

        #endregion

        /// <summary>
        /// Identificador único ou chave primária da instância da classe
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        /// <summary>
        /// Singleton para ser usado apenas para deixar um único objeto em memória
        /// </summary>
        public static ParametrosAcesso Instance
        {
            get
            {
                // A failed Get leaves the field null, so the next access tries again. Once it is
                // set, no further fetch happens.
                if (_instancia == null)
                {
                    _instancia = ParametrosAcesso.Get();
                }
                return _instancia;
            }
        }

        #region Construtor

        protected ParametrosAcesso()
        {
            // Força o uso de métodos estáticos
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Retorna uma instância carregada da classe.
        /// </summary>
        public static ParametrosAcesso Get()
        {
            // The Criteria carries no values. The data portal uses its type to call this class's
            // DataPortal_Fetch(Criteria).
            return DataPortal.Fetch<ParametrosAcesso>(new Criteria());
        }

        public static bool CanGetObject()
        {
            return ApplicationContext.User.IsInRole("ParametrosAcessoGet");
        }

        #endregion

        #region DataPortal

        private void DataPortal_Fetch(Criteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    // Opening is done on its own so that a connection failure is reported as
                    // DatabaseConnectionException.
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SivWin_ParametrosAcessos_GetInfo";

                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // Fields are filled only when ReadData returns true. Otherwise the object
                    // comes back with the initial values from the field declarations.
                    if (this.ReadData(dr))
                    {
                        FetchObject(dr);

                        FetchChildren(dr);
                    }
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                // SafeDataReader returns default values for database nulls, so a null column gives
                // an empty string or Guid.Empty rather than an exception. Any other read error,
                // such as a missing column, is wrapped in DataReaderException.
                _id = dr.GetGuid("Id");

                _ugcwsatual = dr.GetString("UGCWSAtual");
                _ugcwsantigo = dr.GetString("UGCWSAntigo");
                _wsstorage = dr.GetString("WSStorage");
                _wssivwin = dr.GetString("WSSivwin");
                _ugcwssislit = dr.GetString("UGCWSSislit");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// Serializable because the data portal may send the criteria to another process or
        /// machine.
        /// </summary>
        [Serializable]
        protected class Criteria
        {
            public Criteria()
            { }

        }

        public static Mensagem TryGet(out ParametrosAcesso businessObject)
        {
            var mensagem = new Mensagem();

            // Set to null before the call so it stays null whenever Get throws. The exception goes
            // to CatchGetBlock, which receives mensagem by reference, and the same Mensagem is
            // returned on both success and failure.
            businessObject = null;
            try
            {
                businessObject = Get();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        #endregion

    }
}
