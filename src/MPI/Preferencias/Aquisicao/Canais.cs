/*
 * Video inputs: values 0 to 3 select inputs one to four, and 4 means no input.
 */
using System;

namespace SIV.Library.MPI.Preferencias.Aquisicao
{
    /// <summary>
    /// Dominio para VIDEO_INPUT
    /// </summary>
    [Serializable()]
    public enum Canais
    {
        Video1 = 0,

        Video2 = 1,

        Video3 = 2,

        Video4 = 3,

        Nenhum = 4
    }
}
