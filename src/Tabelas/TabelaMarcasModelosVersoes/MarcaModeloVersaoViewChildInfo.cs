/*
 * Read-only CSLA child item that holds an integer Id and a description. It copies both from the
 * current row of a SafeDataReader that the caller has already positioned with Read. It never
 * advances the reader itself.
 */
using System;
using Csla;
using Csla.Data;
using Otimiza;
using System.ComponentModel;

namespace SIV.Library.Tabelas.TabelaMarcasModelosVersoes
{
    [Serializable()]
    public class MarcaModeloVersaoViewChildInfo : ReadOnlyBase<MarcaModeloVersaoViewChildInfo>
    {
        #region Propriedades
        private int _id;
        [DataObjectField(true, false)]
        public int Id { get { return _id; } }
        private string _descricao = string.Empty;

        public string Descricao
        {
            get { return _descricao; }
            // Null becomes an empty string, and the field changes only when the new text differs.
            // No change notification or dirty marking is raised.
            set 
            {
                if(value == null)
                    value = string.Empty;

                if (!(_descricao.Equals(value)))
                {
                    _descricao = value;
                }
            }
        }

        #endregion

        #region Factory Methods
        /// <summary>
        /// CSLA uses this value as the object's identity, so equality is decided by Id.
        /// </summary>
        protected override object  GetIdValue()
        {
            return _id;
        }

        internal static MarcaModeloVersaoViewChildInfo GetMarcaModeloVersaoViewChildInfo(SafeDataReader dr)
        {
            return new MarcaModeloVersaoViewChildInfo(dr);
        }

        private MarcaModeloVersaoViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
            FetchChildren();
        }

        /// <summary>
        /// A missing column or wrong type surfaces as a DataReaderException that wraps the original
        /// error.
        /// </summary>
        private void Fetch(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetInt32("Id");
                _descricao = dr.GetString("Descricao");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }
        
        /// <summary>
        /// Intentionally empty: this item loads no children.
        /// </summary>
        private void FetchChildren()
        {
        }
        #endregion
    }
}
