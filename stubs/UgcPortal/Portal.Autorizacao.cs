// Stands in for the UGC portal web service: the authorisations (autorizações) it holds, by number,
// with the scopes each one allows. An authorisation is the portal's record, found by its number
// for any caller of the session (acessoLinkId); the portal's own registering of it is not here:
// what it holds is put in Autorizacoes/EscoposAutorizacao.
using System;
using System.Collections.Generic;
using UgcWebReference.Library.UgcWebService;

namespace UgcWebReference.Library
{
    public static partial class Portal
    {
        /// <summary>Autorizações que o portal guarda, pelo número.</summary>
        public static readonly Dictionary<int, ConsultarAutorizacaoRespostaDados2> Autorizacoes = new Dictionary<int, ConsultarAutorizacaoRespostaDados2>();

        /// <summary>Escopos de cada autorização, pelo número da autorização.</summary>
        public static readonly Dictionary<int, List<ListarEscoposAutorizacaoRespostaDados>> EscoposAutorizacao = new Dictionary<int, List<ListarEscoposAutorizacaoRespostaDados>>();

        public static ConsultarAutorizacaoResposta2 WsConsultarAutorizacao2(CslaCredentials credentials, int autorizacaoNumero, Guid acessoLinkId)
        {
            ConsultarAutorizacaoRespostaDados2 dados;
            if (!Autorizacoes.TryGetValue(autorizacaoNumero, out dados))
                return new ConsultarAutorizacaoResposta2 { Retorno = Retorno(1, string.Format("Autorização {0} não encontrada.", autorizacaoNumero)) };
            return new ConsultarAutorizacaoResposta2 { Retorno = Retorno(0, string.Empty), Dados = dados };
        }

        public static ListarEscoposAutorizacaoResposta WsListarEscoposAutorizacao(CslaCredentials credentials, int autorizacaoNumero, Guid acessoLinkId)
        {
            if (!Autorizacoes.ContainsKey(autorizacaoNumero))
                return new ListarEscoposAutorizacaoResposta { Retorno = Retorno(1, string.Format("Autorização {0} não encontrada.", autorizacaoNumero)) };
            List<ListarEscoposAutorizacaoRespostaDados> escopos;
            EscoposAutorizacao.TryGetValue(autorizacaoNumero, out escopos);
            return new ListarEscoposAutorizacaoResposta
            {
                Retorno = Retorno(0, string.Empty),
                Dados = escopos == null ? new ListarEscoposAutorizacaoRespostaDados[0] : escopos.ToArray()
            };
        }
    }
}
