/*
 * Builds a read-only object from the current row of a data reader: the internal factory calls the
 * private constructor, which copies the ServicoId and ServicoNumero columns into the two fields.
 * The id also serves as the object's identity. Any read failure is rethrown as a
 * DataReaderException.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using Csla;
using Csla.Data;

namespace SIV.Library.Servicos
{
    [Serializable()]
    public class ServicoGnvViewChildInfo : ReadOnlyBase<ServicoGnvViewChildInfo>
    {
        /// <summary>
        /// Holds the ServicoId column, not a column named Id.
        /// </summary>
        private int _id;
        private int _servicoNumero;

        public int Id
        {
            get { return _id; }
        }

        public int ServicoNumero
        {
            get { return _servicoNumero; }
        }


        internal static ServicoGnvViewChildInfo GetServicoGnvViewChildInfo(SafeDataReader dr)
        {
            return new ServicoGnvViewChildInfo(dr);
        }

        private ServicoGnvViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        private void Fetch(SafeDataReader dr)
        {
            // Carrega a raiz
            FetchObject(dr);
            // Has an empty body, so no child data is loaded.
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            // Preenche os campos do objeto com o que
            // estiver no data reader
            try
            {
                this._id = dr.GetInt32("ServicoId");
                this._servicoNumero = dr.GetInt32("ServicoNumero");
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
        /// The base class identifies this object by this value, which is ServicoId.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }
    }
}
