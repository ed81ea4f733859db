// Stands in for the UGC portal web service: the alert it holds for an inspection body.
using System;
using UgcWebReference.Library.UgcWebService;

namespace UgcWebReference.Library
{
    public static partial class Portal
    {
        public static string WsConsultarAlerta(CslaCredentials credentials, ref Guid acessoLinkId)
        {
            return Orgao(credentials).Alerta;
        }
    }
}
