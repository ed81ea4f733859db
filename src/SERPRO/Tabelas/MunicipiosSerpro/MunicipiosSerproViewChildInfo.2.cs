/*
 * Read-only snapshot of one row from the municipality view, with a Guid key, a 64-bit Codigo, Uf,
 * Municipio and MunicipioSivWin. Instances come only from the internal Get, which reads the
 * reader's current row without advancing it. MunicipiosSerproViewListInfo calls it once for each
 * row it reads.
 */
using System;
using Csla;
using Csla.Data;

namespace SIV.Library.SERPRO.Tabelas.MunicipiosSerpro
{
    [Serializable]
    public class MunicipiosSerproViewChildInfo : ReadOnlyBase<MunicipiosSerproViewChildInfo>
    {
        #region Business Methods

        Guid _id = Guid.Empty;
        /// <summary>
        /// Codigo is Int64, which is why GetByCodigo in the list class parses its string argument
        /// to a number before filtering.
        /// </summary>
        Int64 _codigo = 0;
        String _uf = String.Empty;
        String _municipio = String.Empty;
        String _municipioSivWin = String.Empty;

        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        public Int64 Codigo
        {
            get { return _codigo; }
        }

        public String Uf
        {
            get { return _uf; }
        }

        public String Municipio
        {
            get { return _municipio; }
        }

        public string MunicipioSivWin
        {
            get { return _municipioSivWin; }
        }

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        internal static MunicipiosSerproViewChildInfo Get(SafeDataReader dr)
        {
            return new MunicipiosSerproViewChildInfo(dr);
        }

        private MunicipiosSerproViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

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
                // Columns are read by name, so their order in the view does not matter. Codigo
                // must come back as a 64-bit integer for GetInt64, and any read failure is wrapped
                // in DataReaderException.
                _id = dr.GetGuid("Id");
                _codigo = dr.GetInt64("Codigo");
                _municipio = dr.GetString("Municipio");
                _uf = dr.GetString("Uf");
                _municipioSivWin = dr.GetString("MunicipioSivWin");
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
