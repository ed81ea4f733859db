/*
 * Holds one row of the SivWin_TabelaMarcaModeloSerpro_View view (Id, Codigo and Nome), filled once
 * from a reader and never changed afterwards. MarcaModeloSerproViewListInfo creates one per row
 * through the internal Get. Get calls the private constructor, which reads the fields from the
 * reader. There is no public way to create or edit an instance.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;

using Csla;
using Csla.Data;
using OtimizaCsla;

namespace SIV.Library.SERPRO.Tabelas.MarcasModelosSerpro
{
    [Serializable()]
    public class MarcaModeloSerproViewChildInfo : ReadOnlyBase<MarcaModeloSerproViewChildInfo>
    {
        #region . Business Properties and Methods .

        #region Id
        /// <summary>
        /// Flags Id as the primary key for binding designers; CSLA also uses it through GetIdValue.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }
        #endregion

        #region Codigo
        public string Codigo
        {
            get { return _codigo; }
        }
        #endregion

        #region Nome
        public string Nome
        {
            get { return _nome; }
        }
        #endregion

        #region . GetIdValue .
        /// <summary>
        /// CSLA ReadOnlyBase uses this value for equality, so two items with the same Id are equal.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }
        #endregion

        #endregion

        #region . Factory Methods .

        #region . Get (Retrieve from DataReader) .
        /// <summary>
        /// Reads the reader's current row and does not advance the reader; the caller loops with
        /// Read.
        /// </summary>
        internal static MarcaModeloSerproViewChildInfo Get(SafeDataReader dr)
        {
            return new MarcaModeloSerproViewChildInfo(dr);
        }
        #endregion

        #endregion

        #region . Data Access .

        #region . Member Variables .

        private Guid _id = Guid.Empty;
		private string _codigo = string.Empty;
		private string _nome = string.Empty;
		#endregion

        #region . Fetch Operations .

        #region . Constructor .
        /// <summary>
        /// Initialize business object with a safedatareader
        /// </summary>
        /// <param name="dr">SafeDataReader</param>
        private MarcaModeloSerproViewChildInfo(SafeDataReader dr) 
        {
            // All fields are set here, once; the properties have no setters.
            Fetch(dr);
        }
        #endregion

        #region . Fetch .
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
				_codigo = dr.GetString("Codigo");
				_nome = dr.GetString("Nome");
            }
            catch (Exception ex)
            {
                // A missing column or a type mismatch is rethrown as DataReaderException, so the
                // constructor fails and no item is created.
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }
        #endregion

        #endregion

        #endregion
    }
}
