using System;

namespace SIV.Library.Fotos
{
    /// <summary>
    /// Explicit values starting at 1; there is no member for 0, so a default-valued field matches
    /// no location.
    /// </summary>
    [Serializable()]
    public enum FotosLocalizacao
    {
        /// <summary>
        /// Foto da traseira do ve√≠culo
        /// </summary>
        Traseira = 1,

        /// <summary>
        /// Foto da Dianteira do ve√≠culo
        /// </summary>
        Dianteira = 2,

        /// <summary>
        /// Foto panoramica do veiculo
        /// </summary>
        Panoramica = 3,

        /// <summary>
        /// Foto da placa do veiculo
        /// </summary>
        Placa = 4,

        /// <summary>
        /// Foto do certificado de inspe√ß√£o do ve√≠culo
        /// </summary>
        CertificadoInspecao = 5,

        /// <summary>
        /// Foto do chassi do ve√≠culo
        /// </summary>
        Chassi = 6,

        /// <summary>
        /// Foto extra do ve√≠culo
        /// </summary>
        Extra = 7,

        /// <summary>
        /// Value 8 has no counterpart in VideosLocalizacao or FotoLocalizacaoSISLit.
        /// </summary>
        RIDianteira = 8
    };
}
