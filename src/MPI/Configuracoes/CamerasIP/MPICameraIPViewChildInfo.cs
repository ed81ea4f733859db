/*
 * Holds one read-only camera row from dbo.MPICameraIp_View. MPICameraIPViewListInfo.ExecuteFetch
 * calls the internal Get factory once for each reader row. Get runs the private constructor, and
 * Fetch copies every column into a private field through FetchObject. No code changes the fields
 * after construction, and the public properties only return them. AtivoString turns the active
 * flag into display text. Any failure while reading a column is rethrown as a DataReaderException,
 * so no partly loaded object ever reaches the list.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Csla;
using OtimizaCsla;
using System.Data.SqlClient;
using Csla.Data;

namespace SIV.Library.MPI.Configuracoes.CamerasIP
{
    /// <summary>
    /// Serializable lets the CSLA DataPortal move the object, inside its list, between the server
    /// that fetched it and the client.
    /// </summary>
    [Serializable]
    public class MPICameraIPViewChildInfo : ReadOnlyBase<MPICameraIPViewChildInfo>
    #region Business Methods

    {

        #region Attributes

        /// <summary>
        /// These defaults only last until FetchObject runs. It assigns all seventeen fields, so a
        /// successful load replaces every one of them, including the true for _ativo and the 1 for
        /// _zoomValor.
        /// </summary>
        private Guid _id = Guid.Empty;
        private String _nome = string.Empty;
        private String _urlCamera = string.Empty;
        private int _connectionTimeout;
        private int _receiveTimeout;
        private String _userName = string.Empty;
        private String _password = string.Empty;
        private Boolean _ativo = true;
        private Boolean _zoom = false;
        private int _zoomValor = 1;
        private int _zoomXCenter;
        private int _zoomYCenter;
        private Boolean _utilizarConexaoPortaPTZ;
        private int _portaPTZ;
        private Boolean _obterImagemPorUrl;
        private String _urlObterImagem = string.Empty;
        private int _identificadorSequencial;

        #endregion

        #region Public properties

        /// <summary>
        /// DataObjectField(true, false) tells data-binding designers that Id is the primary key and
        /// not an identity column.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get
            {
                return _id;
            }
        }

        public String Nome
        {
            get
            {
                return _nome;
            }
        }
        public String UrlCamera
        {
            get { return _urlCamera; }
        }

        public int ConnectionTimeout
        {
            get
            {
                return _connectionTimeout;
            }
        }

        public int ReceiveTimeout
        {
            get
            {
                return _receiveTimeout;
            }
        }

        public String UserName
        {
            get
            {
                return _userName;
            }
        }

        public String Password
        {
            get
            {
                return _password;
            }
        }

        public Boolean Ativo
        {
            get
            {
                return _ativo;
            }
        }

        /// <summary>
        /// Display text for the active flag: false gives "Não" and true gives "Sim".
        /// </summary>
        public String AtivoString
        {
            get
            {
                if (!_ativo)
                {
                    return "Não";
                }
                else
                {
                    return "Sim";
                }
            }
        }

        public Boolean Zoom
        {
            get
            {
                return _zoom;
            }
        }


        public int ZoomValor
        {
            get
            {
                return _zoomValor;
            }
        }


        public int ZoomXCenter
        {
            get
            {
                return _zoomXCenter;
            }
        }


        public int ZoomYCenter
        {
            get
            {
                return _zoomYCenter;
            }
        }



        public Boolean UtilizarConexaoPortaPTZ
        {
            get
            {
                return _utilizarConexaoPortaPTZ;
            }
        }


        public int PortaPTZ
        {
            get
            {
                return _portaPTZ;
            }
        }


        public Boolean ObterImagemPorUrl
        {
            get
            {
                return _obterImagemPorUrl;
            }
        }


        public String UrlObterImagem
        {
            get
            {
                return _urlObterImagem;
            }
        }

        public int IdentificadorSequencial
        {
            get
            {
                return _identificadorSequencial;
            }
        }





        #endregion

        /// <summary>
        /// Returns the _id value
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        /// <summary>
        /// Reads only the reader's current row and never advances it. The caller must already have
        /// had dr.Read() return true, as the list's fetch loop does, before calling this once per
        /// row.
        /// </summary>
        internal static MPICameraIPViewChildInfo Get(SafeDataReader dr)
        {
            return new MPICameraIPViewChildInfo(dr);
        }

        #region Constructors

        /// <summary>
        /// Private, so Get is the only way to create an instance, and every instance is filled from
        /// a reader row.
        /// </summary>
        private MPICameraIPViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Loads a MPICameraIPViewChildInfo object from the database row.
        /// </summary>
        /// <param name="dr">The SafeDataReader to use.</param>
        private void Fetch(SafeDataReader dr)
        {
            // Value properties
            FetchObject(dr);
            // load child objects
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {

            try
            {

                // SafeDataReader returns empty strings, zero, false or Guid.Empty for database
                // nulls instead of throwing. A column name that is missing from the result set, or
                // a value of the wrong type, still raises an exception, which the catch below
                // wraps.
                _id = dr.GetGuid("Id");
                _nome = dr.GetString("Nome");
                _urlCamera = dr.GetString("UrlCamera");
                _connectionTimeout = dr.GetInt32("ConnectionTimeout");
                _receiveTimeout = dr.GetInt32("ReceiveTimeout");
                _userName = dr.GetString("UserName");
                _password = dr.GetString("Password");
                _ativo = dr.GetBoolean("Ativo");
                _zoom = dr.GetBoolean("Zoom");
                _zoomValor = dr.GetInt32("ZoomValor");
                _zoomXCenter = dr.GetInt32("ZoomXCenter");
                _zoomYCenter = dr.GetInt32("ZoomYCenter");
                _utilizarConexaoPortaPTZ = dr.GetBoolean("UtilizarConexaoPortaPTZ");
                _portaPTZ = dr.GetInt32("PortaPTZ");
                _obterImagemPorUrl = dr.GetBoolean("ObterImagemPorUrl");
                _urlObterImagem = dr.GetString("UrlObterImagem");
                _identificadorSequencial = dr.GetInt32("IdentificadorSequencial");

            }
            catch (Exception ex)
            {
                // Rethrowing aborts the constructor, so the list's while loop stops and the whole
                // fetch fails. It does not skip just this row.
                throw new DataReaderException(ex);
            }

        }

        private void FetchChildren(SafeDataReader dr)
        {
        }


        #endregion
    }
}
