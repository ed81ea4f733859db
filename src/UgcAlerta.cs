/*
 * Fetches an alert text from the web service portal for the current organizational unit. It
 * returns an empty string when any step throws.
 */
using System;

namespace SIV.Library
{
    public class UgcAlerta
    {
        public static string ObterAlerta()
        {
            try
            {
                UgcWebReference.Library.UgcWebService.CslaCredentials credentials = new UgcWebReference.Library.UgcWebService.CslaCredentials();
                // The unit id comes from UnidadeOrganizacionalInfo.Instance, not from the
                // operational parameters that UGC reads.
                UnidadeOrganizacionalDados.UnidadeOrganizacionalDadosAdicionais uoDadosAdicionais = UnidadeOrganizacionalDados.UnidadeOrganizacionalDadosAdicionais.Get(UnidadeOrganizacionalDados.UnidadeOrganizacionalInfo.Instance.Id);
                credentials.OrgaoCodigo = uoDadosAdicionais.DravolinCodigo;

                Guid acessoLinkId = Parametros.ParametrosOperacionais.Instance.AcessoLinkId;
                return UgcWebReference.Library.Portal.WsConsultarAlerta(credentials, ref acessoLinkId);
            }
            catch { }
            return String.Empty;
        }
    }
}
