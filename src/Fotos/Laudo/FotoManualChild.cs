/*
 * Represents one manual photo of an inspection read from a reader row; it keeps the file name and
 * subfolder rather than the image bytes. Imagem reads the file from disk on every access, under
 * the photo folder taken from the operational parameters. FotoTipoInfo loads the photo type from
 * the accessibility photo type table the first time it is read. The constructor maps the row's
 * columns to the fields, putting FotoCI into the rear flag and Posicao into OrdemAtual.
 */
using System;
using Csla;
using Csla.Data;
using SIV.Library.Tabelas.TabelaAcessibilidadeFotosTipos;

namespace SIV.Library.Fotos.Laudo
{
    /// <summary>
    /// Nome da Classe          : FotoManualChild
    /// Descrição da Classe     : Foto manual de uma inspeção (item de FotosManualList)
    /// </summary> 
    [Serializable]
    public class FotoManualChild : ReadOnlyBase<FotoManualChild>
    {
        private int _id;
        private int _inspecaoId;
        private int _fotoTipoId;
        private string _descricao = string.Empty;
        private string _nome = string.Empty;
        private string _imagemTipo = string.Empty;
        /// <summary>
        /// Joined directly in front of Nome when the file path is built, so when it is not empty it
        /// must end with its own separator.
        /// </summary>
        private string _subPasta = string.Empty;
        private int _largura;
        private int _altura;
        private bool _imagemTarjada;
        private SmartDate _inclusaoDataHora = new SmartDate(false);
        private bool _fotoCITraseira;
        private bool _fotoCIDianteira;
        private bool _fotoChassi;
        private int _posicao;
        private int _fotoCorrigidaId;
        private bool _fotoCorrigida;
        private string _hash = string.Empty;
        /// <summary>
        /// Cached type; stays null until FotoTipoInfo is first read.
        /// </summary>
        private TabelaFotosTipoInfo _fotoTipoInfo;

        [System.ComponentModel.DataObjectField(true, true)]
        public int Id { get { return _id; } }
        public int InspecaoId { get { return _inspecaoId; } }
        public int FotoTipoId { get { return _fotoTipoId; } }
        public string Descricao { get { return _descricao; } }
        public string Nome { get { return _nome; } }
        public string ImagemTipo { get { return _imagemTipo; } }
        public string SubPasta { get { return _subPasta; } }
        public int Largura { get { return _largura; } }
        public int Altura { get { return _altura; } }
        public bool ImagemTarjada { get { return _imagemTarjada; } }
        public DateTime InclusaoDataHora { get { return _inclusaoDataHora.Date; } }
        public bool FotoCITraseira { get { return _fotoCITraseira; } }
        public bool FotoCIDianteira { get { return _fotoCIDianteira; } }
        public bool FotoChassi { get { return _fotoChassi; } }
        public int FotoCorrigidaId { get { return _fotoCorrigidaId; } }
        public bool FotoCorrigida { get { return _fotoCorrigida; } }
        public string Hash { get { return _hash; } }

        /// <summary>
        /// Posição da foto no laudo.
        /// </summary>
        public int OrdemAtual { get { return _posicao; } }

        /// <summary>
        /// Tipo da foto (tabela de fotos de acessibilidade), lido na primeira vez que é pedido.
        /// </summary>
        public TabelaFotosTipoInfo FotoTipoInfo
        {
            get
            {
                // Null also marks "not loaded", so if Get returns null the lookup is repeated on
                // every read.
                if (_fotoTipoInfo == null)
                    _fotoTipoInfo = TabelaFotosTipoInfo.Get(_fotoTipoId);
                return _fotoTipoInfo;
            }
        }

        /// <summary>
        /// Imagem lida do arquivo da foto; null quando não puder ser lida.
        /// </summary>
        public byte[] Imagem
        {
            get
            {
                try
                {
                    // For example, folder C:\Fotos, SubPasta A\ and Nome f.jpg give
                    // C:\Fotos\A\f.jpg. The file is read and converted again on each access;
                    // nothing is cached.
                    var p = Parametros.ParametrosOperacionais.Instance.PastaFotosLaudo + @"\" + _subPasta + _nome;
                    return Otimiza.Utils.ImageUtil.GetArrayFrom(Otimiza.Utils.ImageUtil.FromFile(p));
                }
                catch
                {
                    // Any failure, such as a missing file, an unreadable image or a missing
                    // parameter, returns null instead of throwing, so callers must check for null.
                    return null;
                }
            }
        }

        protected override object GetIdValue()
        {
            return _id;
        }

        /// <summary>
        /// FotosManualList calls this for each row of GetListFotoManual; the reader must already be
        /// on a row.
        /// </summary>
        internal static FotoManualChild Get(SafeDataReader dr)
        {
            return new FotoManualChild(dr);
        }

        private FotoManualChild(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetInt32("Id");
                _inspecaoId = dr.GetInt32("InspecaoId");
                _fotoTipoId = dr.GetInt32("FotoTipoId");
                _descricao = dr.GetString("Descricao");
                _nome = dr.GetString("Nome");
                _imagemTipo = dr.GetString("ImagemTipo");
                _subPasta = dr.GetString("SubPasta");
                _largura = dr.GetInt32("Largura");
                _altura = dr.GetInt32("Altura");
                _imagemTarjada = dr.GetBoolean("ImagemTarjada");
                _inclusaoDataHora = dr.GetSmartDate("InclusaoDataHora", _inclusaoDataHora.EmptyIsMin, DateTimeKind.Local);
                // The FotoCI column feeds the rear-photo flag, while the front flag comes from its
                // own FotoCIDianteira column.
                _fotoCITraseira = dr.GetBoolean("FotoCI");
                _fotoCIDianteira = dr.GetBoolean("FotoCIDianteira");
                _fotoChassi = dr.GetBoolean("FotoChassi");
                _posicao = dr.GetInt32("Posicao");
                _fotoCorrigidaId = dr.GetInt32("FotoCorrigidaId");
                _fotoCorrigida = dr.GetBoolean("FotoCorrigida");
                _hash = dr.GetString("Hash");
            }
            catch (Exception ex)
            {
                // Wrapping means any bad or missing column fails the whole row with a
                // DataReaderException.
                throw new DataReaderException(ex);
            }
        }
    }
}
