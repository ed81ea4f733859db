/*
 * Represents one read-only row of the inspection documents view, filled from a SafeDataReader
 * positioned on that row. Get calls the private constructor, which calls Fetch, which copies the
 * columns in FetchObject. ObterDocumento reads the stored file from disk using this row's
 * sub-folder and file name under a caller-supplied base directory.
 */
using System;
using System.Data;
using Csla;
using Csla.Data;
using System.ComponentModel;
using System.IO;

namespace SIV.Library.SisLit.DocumentosInspecoes
{
    [Serializable]
    public class DocumentoInspecaoViewChildInfo : ReadOnlyBase<DocumentoInspecaoViewChildInfo>
    {
        #region Properties

        /// <summary>
        /// Marks Id as the key field for designers and data-bound controls. GetIdValue returns the
        /// same value.
        /// </summary>
        [DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        private int _inspecaoId;
        public int InspecaoId
        {
            get { return _inspecaoId; }
        }

        public Guid ProjetoDocumentoAnexoId
        {
            get { return _projetoDocumentoAnexoId; }
        }

        public string TipoArquivo
        {
            get { return _tipoArquivo; }
        }

        public string SubPasta
        {
            get { return _subPasta; }
        }

        public string DiretorioPadraoDocAnexo                
        {            
            get { return _diretorioPadraoDocAnexo; }
        }

        public string NomeArquivo                
        {            
            get { return _nomeArquivo; }
        }

        private bool _arquivoEnviadoWS;
        public bool ArquivoEnviadoWS
        {
            get { return _arquivoEnviadoWS; }
        }

        public string Tipo                
        {            
            get { return this._tipo; }
        }

        public Guid ArquivoStorageId                
        {            
            get { return _arquivoStorageId; }
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Internal so only code in this assembly, such as the list fetch, creates instances. The
        /// reader must already be on a row.
        /// </summary>
        internal static DocumentoInspecaoViewChildInfo Get(SafeDataReader dr)
        {
            return new DocumentoInspecaoViewChildInfo(dr);
        }

        #endregion

        #region Data Access

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        /// <summary>
        /// Every column named here must exist in the result set. Any read failure, such as a
        /// missing column or a type mismatch, is rethrown as DataReaderException wrapping the
        /// original exception.
        /// </summary>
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
                _diretorioPadraoDocAnexo = dr.GetString("DiretorioPadraoDocAnexo");
                this._tipo = dr.GetString("Tipo");
                _arquivoStorageId = dr.GetGuid("ArquivoStorageId");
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

        #region Private Fields

        private Guid _id = Guid.Empty;
        private Guid _projetoDocumentoAnexoId = Guid.Empty;
        private string _tipoArquivo = string.Empty;
        private string _subPasta = string.Empty;
        private string _nomeArquivo = string.Empty;
        private string _diretorioPadraoDocAnexo = string.Empty;
        private string _tipo = string.Empty;
        private Guid _arquivoStorageId = Guid.Empty;
        #endregion        

        #region Constructor

        private DocumentoInspecaoViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        /// <summary>
        /// Gives CSLA the row's Id as this object's identity.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        /// <summary>
        /// Joins the base directory, SubPasta and NomeArquivo with backslashes. For example,
        /// "D:\docs", "laudos" and "a.pdf" give "D:\docs\laudos\a.pdf". The stored
        /// DiretorioPadraoDocAnexo is not used here; the caller's directory is. A missing file
        /// throws from FileStream. FileShare.Read lets other readers open the file at the same
        /// time.
        /// </summary>
        public byte[] ObterDocumento(string diretorioPadrao)
        {
            string nome = diretorioPadrao + @"\" + _subPasta + @"\" + _nomeArquivo;
            byte[] buffer = null;
            using (FileStream fs = new FileStream(nome, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                BinaryReader br = new BinaryReader(fs);
                br.BaseStream.Seek(0, SeekOrigin.Begin);
                // The whole file is read in one call. Convert.ToInt32 throws OverflowException for
                // files larger than int.MaxValue bytes.
                buffer = br.ReadBytes(Convert.ToInt32(fs.Length));
            }

            return buffer;

        }
    }
}
