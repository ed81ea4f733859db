/*
 * Read-only snapshot of one species row (Id, Codigo, Nome). It can be built only through the
 * internal Get from a SafeDataReader already positioned on a row, so the containing list controls
 * which row is read.
 */
using System;
using Csla;
using Csla.Data;

namespace SIV.Library.SERPRO.Tabelas.EspeciesSerpro
{
    [Serializable]
    public class EspecieSerproViewChildInfo : ReadOnlyBase<EspecieSerproViewChildInfo>
    {
        #region Business Properties and Methods

        Guid _id = Guid.Empty;
        String _codigo = String.Empty;
        String _nome = String.Empty;

        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        public String Codigo
        {
            get { return _codigo; }
        }

        public String Nome
        {
            get { return _nome; }
        }

        /// <summary>
        /// CSLA takes the object's identity from the row's Guid.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        internal static EspecieSerproViewChildInfo Get(SafeDataReader dr)
        {
            return new EspecieSerproViewChildInfo(dr);
        }

        private EspecieSerproViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        /// <summary>
        /// Reads the reader's current row and never calls Read, so the caller must advance the
        /// reader first.
        /// </summary>
        private void Fetch(SafeDataReader dr)
        {
            // Value properties
            FetchObject(dr);
            // load child object(s)
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                // Columns are read by name. A missing column or a mismatched type is wrapped in
                // Csla.DataReaderException.
                _id = dr.GetGuid("Id");
                _codigo = dr.GetString("Codigo");
                _nome = dr.GetString("Nome");
            }
            catch (Exception err)
            {
                throw new Csla.DataReaderException(err);
            }
        }
        private void FetchChildren(SafeDataReader dr)
        {

        }
        #endregion
    }
}
