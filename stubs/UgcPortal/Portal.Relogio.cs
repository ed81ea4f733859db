// Stands in for the UGC portal web service: its clock and daylight-saving answers.
using System;
using UgcWebReference.Library.UgcWebService;

namespace UgcWebReference.Library
{
    public static partial class Portal
    {
        /// <summary>Data e hora do portal, para acertar o relógio da estação.</summary>
        public static DateTime WsConsultarUgcDataHora2(CslaCredentials credentials, ref Guid acessoLinkId)
        {
            Orgao(credentials);
            return DateTime.Now;
        }

        public static bool WsPossuiHorarioVerao(CslaCredentials credentials, Guid acessoLinkId)
        {
            return Orgao(credentials).HorarioVerao;
        }
    }
}
