/*
 * Describes one photo in an inspection report: a caption, a type label, the raw image bytes and a
 * hash string. DadosLaudoSisLit holds these in its Fotos array, which becomes the Fotos table.
 * ImagemTitulo starts empty, while the other three start null.
 */
namespace SIV.Library.SisLit.Report
{
    [System.Serializable]
    public class FotoSisLit
    {
        private string _imagemTitulo = string.Empty;
        public string ImagemTitulo
        {
            get
            {
                return _imagemTitulo;
            }
            set
            {
                _imagemTitulo = value;
            }
        }

        private string _tipo;
        public string Tipo
        {
            get
            {
                return this._tipo;
            }
            set
            {
                this._tipo = value;
            }
        }
        /// <summary>
        /// Imagem and Hash are stored independently; nothing here computes the hash or checks it
        /// against the bytes.
        /// </summary>
        private byte[] _imagem;
        public byte[] Imagem
        {
            get
            {
                return this._imagem;
            }
            set
            {
                this._imagem = value;
            }
        }
        private string _hash;
        public string Hash
        {
            get
            {
                return this._hash;
            }
            set
            {
                this._hash = value;
            }
        }
    }
}
