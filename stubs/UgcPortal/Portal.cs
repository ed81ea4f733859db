// Stands in for the UGC portal web service (UgcWebReference.Library.Portal): what the portal holds
// (its registered inspection bodies and their data) is kept here in memory, and each Ws* call
// answers from the credentials and arguments it is sent and from that store. One partial file
// per concern (clock, alerts, CEP, ...).
using System;
using System.Collections.Generic;
using UgcWebReference.Library.UgcWebService;

namespace UgcWebReference.Library
{
    public static partial class Portal
    {
        /// <summary>Órgãos (organismos de inspeção) cadastrados no portal, pelo código Dravolin.</summary>
        public static readonly Dictionary<int, OrgaoPortal> Orgaos = new Dictionary<int, OrgaoPortal>();

        /// <summary>O órgão das credenciais; um órgão não cadastrado é recusado como o portal recusa.</summary>
        internal static OrgaoPortal Orgao(CslaCredentials credentials)
        {
            OrgaoPortal orgao;
            if (credentials == null || !Orgaos.TryGetValue(credentials.OrgaoCodigo, out orgao))
                throw new InvalidOperationException(string.Format("Órgão {0} não cadastrado no portal UGC.", credentials == null ? 0 : credentials.OrgaoCodigo));
            return orgao;
        }

        internal static RetornoPadrao Retorno(int codigo, string descricao)
        {
            return new RetornoPadrao { CodigoRetorno = codigo, DescricaoRetorno = descricao };
        }
    }

    /// <summary>Um órgão cadastrado no portal e o que o portal guarda dele.</summary>
    public partial class OrgaoPortal
    {
        public string Nome { get; set; }

        /// <summary>Se o órgão segue o horário de verão.</summary>
        public bool HorarioVerao { get; set; }

        /// <summary>Alerta que o portal tem para o órgão (vazio: nenhum).</summary>
        public string Alerta { get; set; } = string.Empty;
    }
}
