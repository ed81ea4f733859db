/*
 * Read-only projection of the same columns that the editable object loads, built once per reader
 * row: the internal Get wraps the current SafeDataReader row in a new instance, and the private
 * constructor copies each column into fields. Properties have getters only, and no data portal or
 * connection is used here.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using System.ComponentModel;
using Csla.Core;
using Csla.Serialization.Mobile;
using Csla.Security;

namespace SIV.Library
{
    [Serializable]
    public class EscopoMELMELINSerproViewChildInfo : ReadOnlyBase<EscopoMELMELINSerproViewChildInfo>
    {
        #region [ Business Properties ]

        /// <summary>
        /// Starts as Guid.Empty, unlike the editable object; construction either replaces it with
        /// the stored key or throws.
        /// </summary>
        [NotUndoable]
        private Guid _id = Guid.Empty;
        [DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        private Int64 _codigo = default(Int64);
        public Int64 Codigo
        {
            get { return _codigo; }
        }

        private string _nome = string.Empty;
        public string Nome
        {
            get { return _nome; }
        }

        private string _alteracaoPermitidaCodigo = string.Empty;
        public string AlteracaoPermitidaCodigo
        {
            get { return _alteracaoPermitidaCodigo; }
        }

        private string _alteracaoPermitidaDescricao = string.Empty;
        public string AlteracaoPermitidaDescricao
        {
            get { return _alteracaoPermitidaDescricao; }
        }

        private string _alteracaoPermitidaTipo = string.Empty;
        public string AlteracaoPermitidaTipo
        {
            get { return _alteracaoPermitidaTipo; }
        }

        private string _tipoCSV = string.Empty;
        public string TipoCSV
        {
            get { return _tipoCSV; }
        }

        #endregion

        #region Mandatory Implementation

        /// <summary>
        /// CSLA uses this value for equality and hash codes.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// The reader must already be positioned on a row; the caller advances it between calls.
        /// </summary>
        internal static EscopoMELMELINSerproViewChildInfo Get(SafeDataReader dr)
        {
            return new EscopoMELMELINSerproViewChildInfo(dr);
        }

        #endregion

        #region Constructors

        private EscopoMELMELINSerproViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region Data Access

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        /// <summary>
        /// SafeDataReader yields empty strings for NULL columns; any read error becomes a
        /// DataReaderException. No rules are checked, since the object cannot be edited.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            // Populate the properties
            try
            {
                _id = dr.GetGuid("Id");
                _codigo = dr.GetInt64("Codigo");
                _nome = dr.GetString("Nome");
                _alteracaoPermitidaCodigo = dr.GetString("AlteracaoPermitidaCodigo");
                _alteracaoPermitidaDescricao = dr.GetString("AlteracaoPermitidaDescricao");
                _alteracaoPermitidaTipo = dr.GetString("AlteracaoPermitidaTipo");
                _tipoCSV = dr.GetString("TipoCSV");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion
    }
}
