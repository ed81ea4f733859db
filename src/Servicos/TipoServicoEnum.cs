using System;

namespace SIV.Library.Servicos
{
    /// <summary>
    /// 0-Nao Identificado
    /// 1-Laudo Dravolin
    /// 2-Laudo Geral
    /// 3-Laudo SisLit
    /// </summary>
    [Serializable()]
    public enum TipoServicoEnum
    {
        /// <summary>
        /// 0-NI
        /// </summary>
        NI = 0, 

        /// <summary>
        /// 1-Laudo Dravolin
        /// </summary>
        LaudoDravolin = 1,

        /// <summary>
        /// 2-Laudo Geral
        /// </summary>
        LaudoGeral = 2,

        /// <summary>
        /// 3-Laudo SisLit
        /// </summary>
        LaudoSisLit = 3,

        /// <summary>
        /// 4-Laudo RQA
        /// </summary>
        LaudoRQA = 4,

        /// <summary>
        /// 5-LaudoAuditoria
        /// </summary>
        LaudoAuditoria = 5,

        /// <summary>
        /// 6-LaudoSerpro
        /// </summary>
        LaudoSerpro = 6,

        /// <summary>
        /// 7-Certificado
        /// </summary>
        Certificado= 7,

        /// <summary>
        /// 8-LaudoAuditoriaSerpro
        /// </summary>
        LaudoAuditoriaSerpro = 8
    }
}
