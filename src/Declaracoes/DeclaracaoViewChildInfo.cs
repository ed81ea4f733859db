/*
 * Holds one read-only row of the declarations view: Id, Nome and the document bytes, plus a temp
 * file path built from the Id. Instances come only from the internal Get, which reads the row that
 * the calling list's reader is already positioned on.
 */
using System;
using Csla;
using Csla.Data;
using CoreLibrary;
using PrincipalLibrary;

namespace SIV.Library.Declaracoes
{
    [Serializable()]
    public class DeclaracaoViewChildInfo : ReadOnlyBase<DeclaracaoViewChildInfo>
    {

        #region Business Properties and Methods

        private Guid _id = System.Guid.Empty;

        private string _nome = string.Empty;
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id { get { return _id; } }

        public string Nome { get { return _nome; } }
        
        private byte[] _documento;
        public byte[] Documento { get { return _documento; } }

        public string Diretorio
        {
            get 
            {
                // Path.GetTempPath ends with a separator, so a temp path of C:\Temp\ gives
                // C:\Temp\SIVWin\ followed by the Id as a Guid string, with no file extension.
                return System.IO.Path.GetTempPath() + "SIVWin\\" + _id.ToString(); 
            }
        }

        protected override object GetIdValue()
        {
            return _id;
        }
        #endregion

        #region Factory Methods

        internal static DeclaracaoViewChildInfo Get(SafeDataReader dr)
        {

            return new DeclaracaoViewChildInfo(dr);
        }
        private DeclaracaoViewChildInfo(SafeDataReader dr)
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
        /// Does not call Read, so the caller must advance the reader first; any read or cast
        /// failure becomes DataReaderException.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            //Faz a carga dos dados no objeto
            try
            {
                _id = dr.GetGuid("Id");
                _nome = dr.GetString("Nome");
                _documento = (Byte[])dr["Documento"];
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
