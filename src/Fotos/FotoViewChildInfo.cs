/*
 * Holds one read-only photo row, image included, built from a reader that the caller has already
 * positioned on a row. GetFotoViewChildInfo is its only public way in, and building the object
 * reads the current row without advancing the reader.
 */
using System;
using Csla;
using Csla.Data;

namespace SIV.Library.Fotos
{
    /// <summary>
    /// Nome da Classe          : FotoViewChildInfo
    /// Descrição da Classe     : Foto de processo fotográfico para exibição dentro de DataGrids
    /// </summary> 
    [Serializable]
    public class FotoViewChildInfo : ReadOnlyBase<FotoViewChildInfo>
    {
        private int _id;
        private int _processoId;
        private FotosLocalizacao _fotoLocalizacaoId;
        private byte _canal;
        private string _nome = string.Empty;
        /// <summary>
        /// Starts empty; its EmptyIsMin setting is reused when the row's date is read, so a null
        /// column stays empty the same way.
        /// </summary>
        private SmartDate _inclusaoDataHora = new SmartDate(false);
        private byte[] _imagem;

        [System.ComponentModel.DataObjectField(true, true)]
        public int Id { get { return _id; } }
        public int ProcessoId { get { return _processoId; } }
        public FotosLocalizacao FotoLocalizacaoId { get { return _fotoLocalizacaoId; } }
        public byte Canal { get { return _canal; } }
        public string Nome { get { return _nome; } }
        public DateTime InclusaoDataHora { get { return _inclusaoDataHora.Date; } }

        /// <summary>
        /// Imagem da foto.
        /// </summary>
        public byte[] ObterFoto()
        {
            // Returns the stored array itself, not a copy, so changes the caller makes show in
            // this object; null when the column was NULL.
            return _imagem;
        }

        protected override object GetIdValue()
        {
            return _id;
        }

        internal static FotoViewChildInfo GetFotoViewChildInfo(SafeDataReader dr)
        {
            return new FotoViewChildInfo(dr);
        }

        private FotoViewChildInfo(SafeDataReader dr)
        {
            // Any missing column or type mismatch is rethrown as DataReaderException, so no
            // half-filled object is returned.
            try
            {
                _id = dr.GetInt32("Id");
                _processoId = dr.GetInt32("ProcessoId");
                _fotoLocalizacaoId = (FotosLocalizacao)dr.GetByte("FotoLocalizacaoId");
                _canal = dr.GetByte("Canal");
                _nome = dr.GetString("Nome");
                _inclusaoDataHora = dr.GetSmartDate("InclusaoDataHora", _inclusaoDataHora.EmptyIsMin, DateTimeKind.Local);
                _imagem = dr.IsDBNull(dr.GetOrdinal("Imagem")) ? null : (byte[])dr.GetValue(dr.GetOrdinal("Imagem"));
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }
    }
}
