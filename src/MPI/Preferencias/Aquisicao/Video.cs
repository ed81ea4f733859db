/*
 * Holds the settings for one video source: enabled flag, capture delay, location, control mode,
 * display mode and image format. The id is fixed at construction. Only CapturaAtraso is validated;
 * the other setters store values as given.
 */
using System;
using Otimiza.Serialization;
using Csla.Data;
using Csla;

namespace SIV.Library.MPI.Preferencias.Aquisicao
{
    [Serializable]
    public class Video : BusinessBase<Video>
    {
        #region Propriedades

        private string _id = string.Empty;
	
        private	bool   _ligado;
	    private	int	   _capturaAtraso = 3000;
        private	VideosLocalizacao    _localizacao = VideosLocalizacao.Dianteira;
        private	ModosControleVideo   _modoControle = ModosControleVideo.NaSaida;
        private VideosModoVisualizacao _modoVisualizacao = VideosModoVisualizacao.Video;
        private ImagemTipos  _formatoImagem = ImagemTipos.Jpg;

        public string        Id { get { return _id; } }
	    public	bool   Ligado           {get { return _ligado;} set {_ligado = value;}}
	    /// <summary>
	    /// Zero or negative throws and leaves the old value; the field starts at 3000.
	    /// </summary>
	    public	int	   CapturaAtraso    { get { return _capturaAtraso; } set { if (value <= 0) { throw new Exception(SIVWinMensagens.MensagemAlerta.TempoAtrasoCapturaMinimo); } else { _capturaAtraso = value; } } }
        public	VideosLocalizacao    Localizacao     {get { return _localizacao; } set { _localizacao = value; }}
        public	ModosControleVideo   ModoControle    {get { return _modoControle; } set { _modoControle = value; }}
        public VideosModoVisualizacao ModoVisualizacao { get { return _modoVisualizacao; } set { _modoVisualizacao = value; } }
        public ImagemTipos   FormatoImagem  { get { return _formatoImagem; } set { _formatoImagem = value; } }

        #endregion

        #region Construtores

        /// <summary>
        /// Internal, so only this assembly creates videos; the id is then exposed read-only through
        /// Id and GetIdValue.
        /// </summary>
        internal Video(string id)
        {
            _id = id;
        }

        #endregion

        #region Métodos Implementados

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion
    }
}
