using System;

namespace SIV.Library.MPI.Preferencias.Aquisicao
{
    /// <summary>
    /// Dominio ImageTipe
    /// Tipos de imagens
    /// Definido no App.config
    /// </summary>
    [Serializable()] 
    public enum ImagemTipos { Bmp, Gif, Jpg, Png, Tif }
}
