// Stands in for the UGC portal web service: postal-code (CEP) look-up in the directory it holds.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UgcWebReference.Library.UgcWebService;

namespace UgcWebReference.Library
{
    public static partial class Portal
    {
        /// <summary>Endereços conhecidos do portal, pelo CEP só com dígitos.</summary>
        public static readonly Dictionary<string, ConsultarCepRespostaDados> Ceps = new Dictionary<string, ConsultarCepRespostaDados>();

        public static ConsultarCepResposta WsConsultarCep(CslaCredentials credentials, string cep, ref Guid acessoLinkId)
        {
            Orgao(credentials);
            string digitos = Regex.Replace(cep ?? string.Empty, "[^0-9]", string.Empty);
            ConsultarCepRespostaDados dados;
            if (digitos.Length != 8)
                return new ConsultarCepResposta { Retorno = Retorno(1, string.Format("CEP {0} inválido.", cep)) };
            if (!Ceps.TryGetValue(digitos, out dados))
                return new ConsultarCepResposta { Retorno = Retorno(2, string.Format("CEP {0} não encontrado.", cep)) };
            return new ConsultarCepResposta { Retorno = Retorno(0, string.Empty), Dados = dados };
        }
    }
}
