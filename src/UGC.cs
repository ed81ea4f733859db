/*
 * Asks the web service portal for the current date and time or for the daylight saving flag,
 * building credentials from the organizational unit's additional data, and can set the local
 * system clock from the returned time. The class is marked obsolete with the error flag, so any
 * code that references it fails to compile.
 */
using System;
using System.Data.SqlClient;
using UgcWebReference.Library.UgcWebService;
using Otimiza;

namespace SIV.Library
{
    [Obsolete("Obsoleto. Utilizar WebService SIV", true)]
    public class UGC
    {
        public static DateTime ObterDataHora()
        {
            var credentials = new CslaCredentials();
            var uoDadosAdicionais = SIV.Library.UnidadeOrganizacionalDados.UnidadeOrganizacionalDadosAdicionais.Get(SIV.Library.Parametros.ParametrosOperacionais.Instance.IdUnidadeOrganizacional);
            credentials.OrgaoCodigo = uoDadosAdicionais.DravolinCodigo;

            var acessoLinkId = SIV.Library.Parametros.ParametrosOperacionais.Instance.AcessoLinkId;
            // The access link id is passed by reference, and the value the service hands back is
            // stored in the operational parameters so later calls use it.
            var result = UgcWebReference.Library.Portal.WsConsultarUgcDataHora2(credentials, ref acessoLinkId);
            SIV.Library.Parametros.ParametrosOperacionais.Instance.AcessoLinkId = acessoLinkId;
            return result;
        }

        public static void AjustarDataHora()
        {
            // The system clock is set only when EmitirCsvSerpro is false; otherwise nothing
            // happens.
            if (!SIV.Library.Parametros.ParametrosOperacionais.Instance.EmitirCsvSerpro)
                SystemTime.SetSystemTime(ObterDataHora());
        }

        public static bool MelmelinPossuiHorarioVerao(Guid acessoLinkId)
        {
            var credentials = new CslaCredentials();

            var uoDadosAdicionais = SIV.Library.UnidadeOrganizacionalDados.UnidadeOrganizacionalDadosAdicionais.Get(SIV.Library.Parametros.ParametrosOperacionais.Instance.IdUnidadeOrganizacional);
            credentials.OrgaoCodigo = uoDadosAdicionais.DravolinCodigo;

            // Here the access link id comes from the caller and is passed by value.
            return UgcWebReference.Library.Portal.WsPossuiHorarioVerao(credentials, acessoLinkId);
        }
    }
}
