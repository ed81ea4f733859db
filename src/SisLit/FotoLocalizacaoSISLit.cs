using System;

namespace SIV.Library.SisLit
{
    /// <summary>
    /// Enum com Lista de Localiza√ß√µes de Fotos do SisLit 
    /// ND - N√£o Definida (Servicos e Inspecoes Acessibilidade)
    /// Traseira
    /// Dianteira
    /// Panoramica
    /// Placa
    /// </summary>
    [Serializable()]
    public enum FotoLocalizacaoSISLit
    {
        /// <summary>
        /// ND
        /// </summary>
        ND = 0,
        /// <summary>
        /// These codes 1 to 4 match FotosLocalizacao and VideosLocalizacao; 0 is ND.
        /// </summary>
        Traseira = 1, 
        Dianteira = 2, 
        Panoramica = 3,
        Placa = 4
    }
}
