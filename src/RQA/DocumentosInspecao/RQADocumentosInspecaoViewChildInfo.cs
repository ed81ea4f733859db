/*
 * Read-only snapshot of one inspection document row, built by the internal Get from a
 * SafeDataReader already positioned on that row. It exposes the stored ids, file type, sub-folder,
 * file name and sent flag. ObterDocumento reads the referenced file into memory from a base folder
 * the caller supplies.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using Csla.Data;
using OtimizaCoreSF;

namespace SIV.Library.RQA.DocumentosInspecao
{
    [Serializable()]
    public class RQADocumentosInspecaoViewChildInfo : Csla.ReadOnlyBase<RQADocumentosInspecaoViewChildInfo>
    {
        #region Declarations

        private Guid _id = Guid.Empty;
        private Int32 _inspecaoId;
        private Guid _projetoDocumentoAnexoId = Guid.Empty;
        private String _tipoArquivo = string.Empty;
        private String _subPasta = string.Empty;
        private String _nomeArquivo = string.Empty;
        private bool _arquivoEnviadoWS = false;

        #endregion

        #region Properties

        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }
        public Int32 InspecaoId
        {
            get { return _inspecaoId; }
        }
        public Guid ProjetoDocumentoAnexoId
        {
            get { return _projetoDocumentoAnexoId; }
        }
        public String TipoArquivo
        {
            get { return _tipoArquivo; }
        }
        public String SubPasta
        {
            get { return _subPasta; }
        }
        public String NomeArquivo
        {
            get { return _nomeArquivo; }
        }
        public bool ArquivoEnviadoWS
        {
            get { return _arquivoEnviadoWS; }
        }
        #endregion

        #region Business Methods

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// The reader must already be on a row; the constructor reads that row at once and does not
        /// advance the reader.
        /// </summary>
        internal static RQADocumentosInspecaoViewChildInfo Get(SafeDataReader dr)
        {
            return new RQADocumentosInspecaoViewChildInfo(dr);
        }

        private RQADocumentosInspecaoViewChildInfo(SafeDataReader dr)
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

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _inspecaoId = dr.GetInt32("InspecaoId");
                _projetoDocumentoAnexoId = dr.GetGuid("ProjetoDocumentoAnexoId");
                _tipoArquivo = dr.GetString("TipoArquivo");
                _subPasta = dr.GetString("SubPasta");
                _nomeArquivo = dr.GetString("NomeArquivo");
                _arquivoEnviadoWS = dr.GetBoolean("ArquivoEnviadoWS");
            }
            catch (Exception ex)
            {
                // Column or type errors are wrapped in a DataReaderException.
                throw new Csla.DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion

        /// <summary>
        /// Builds the path from diretorioPadrao, SubPasta and NomeArquivo joined by backslashes, so
        /// "D:\Docs", "A1" and "x.pdf" give "D:\Docs\A1\x.pdf". A missing file makes the FileStream
        /// constructor throw, and FileShare.Read lets other readers open the file while it is being
        /// read.
        /// </summary>
        public byte[] ObterDocumento(string diretorioPadrao)
        {
            using (var fs = new System.IO.FileStream(string.Format("{0}\\{1}\\{2}", diretorioPadrao, this._subPasta, this._nomeArquivo), System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
            using (var br = new System.IO.BinaryReader(fs))
            {
                br.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
                // Reads the whole file in one call, using the stream length as the byte count.
                return br.ReadBytes((int)fs.Length);
            }
        }
    }

}
