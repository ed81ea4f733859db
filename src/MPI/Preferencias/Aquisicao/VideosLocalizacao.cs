using System;

namespace SIV.Library.MPI.Preferencias.Aquisicao
{
    /// <summary>
    /// Uses the same codes 1 to 4 as FotosLocalizacao; 0 is no location.
    /// </summary>
    [Serializable()]
    public enum VideosLocalizacao
    {
        /// <summary>
        /// Sem localização (canal não informado)
        /// </summary>
        Nenhum = 0,

        /// <summary>
        /// V√≠deo traseira do veiculo
        /// </summary>
        Traseira = 1,

        /// <summary>
        /// V√≠deo dianteira do veiculo
        /// </summary>
        Dianteira = 2,

        /// <summary>
        /// video panoramica do veiculo
        /// </summary>
        Panoramica = 3,

        /// <summary>
        /// Id reconhecimento da placa do veiculo
        /// </summary>
        Placa = 4
    };
}
