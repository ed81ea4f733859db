/*
 * Looks up a CEP through Portal.WsConsultarCep, using credentials built from the additional data
 * of the current organizational unit.
 */
using System;
using UgcWebReference.Library;
using UgcWebReference.Library.UgcWebService;
using SIV.Library.UnidadeOrganizacionalDados;

namespace SIV.Library.Contatos
{
    public class ConsultaCep
    {
        public static ConsultarCepResposta Consultar(string cep, Guid acessoLinkId)
        {
            CslaCredentials credenciais = new CslaCredentials();

            // The organ code sent with the request comes from the additional data of
            // UnidadeOrganizacionalInfo.Instance.Id, so that record must exist or the next line
            // fails.
            var unidadeOrganizacionalAdicional = UnidadeOrganizacionalDadosAdicionais.Get(UnidadeOrganizacionalInfo.Instance.Id);            
            credenciais.OrgaoCodigo = unidadeOrganizacionalAdicional.DravolinCodigo;

            return Portal.WsConsultarCep(credenciais, cep, ref acessoLinkId);
        }
    }
}
