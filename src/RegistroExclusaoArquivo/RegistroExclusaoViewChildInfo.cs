/*
 * Read-only snapshot of the same five values the editable RegistroExclusao holds, filled from one
 * reader row. Instances come only from the internal Get, so there is no data portal access, no
 * validation and no setters.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using Csla;
using Csla.Data;
using Otimiza;

namespace SIV.Library.RegistroExclusaoArquivo
{
    [Serializable()]
    public class RegistroExclusaoViewChildInfo : ReadOnlyBase<RegistroExclusaoViewChildInfo>
    {
        #region Business Methods

        private Guid _id = Guid.Empty;
        /// <summary>
        /// Starts as an empty SmartDate with EmptyIsMin set, and FetchObject passes that flag on
        /// when it reads the column.
        /// </summary>
        private SmartDate _registroDataHora = new SmartDate(true);
        private Guid _usuarioId = Guid.Empty;
        private string _nomeComputador = string.Empty;
        private bool _videosExcluidos = false;

        [DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        public DateTime RegistroDataHora
        {
            get { return _registroDataHora.Date; }
        }

        public string RegistroDataHoraString
        {
            get { return _registroDataHora.Text; }
        }

        public Guid UsuarioId
        {
            get { return _usuarioId; }
        }

        public string NomeComputador
        {
            get { return _nomeComputador; }
        }

        public bool VideosExcluidos
        {
            get { return _videosExcluidos; }
        }

        #endregion

        #region Exists, GetChild, GetDados

        /// <summary>
        /// CSLA uses this Id as the identity of the read-only object.
        /// </summary>
        protected override object GetIdValue() { return _id; }

        /// <summary>
        /// Does not advance the reader; the caller must already have moved it onto the row to copy.
        /// </summary>
        internal static RegistroExclusaoViewChildInfo Get(SafeDataReader dr)
        {
            return new RegistroExclusaoViewChildInfo(dr);
        }

        private RegistroExclusaoViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        /// <summary>
        /// Column read failures are wrapped in a DataReaderException; unlike the editable class, no
        /// rules are checked.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _registroDataHora = dr.GetSmartDate("RegistroDataHora", _registroDataHora.EmptyIsMin, DateTimeKind.Local);
                _usuarioId = dr.GetGuid("UsuarioId");
                _nomeComputador = dr.GetString("NomeComputador");
                _videosExcluidos = dr.GetBoolean("VideosExcluidos");
            }
            catch (Exception ex) { throw new DataReaderException(ex); }
        }

        /// <summary>
        /// Empty; this type loads no child data.
        /// </summary>
        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion
    }
}
