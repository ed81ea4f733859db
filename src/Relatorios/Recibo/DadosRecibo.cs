using System;

namespace SIV.Library.Relatorios.Recibo
{
    /// <summary>
    /// Relatório de recibo: o Guid identifica o modelo RPT do recibo entre os documentos (ParametroDocumento).
    /// </summary>
    [Serializable]
    public class DadosRecibo
    {
        public static string GuidRecibo = "1E8DAEDE-5CCC-492B-9C39-D6704F9EA614";
    }
}
