// Stands in for the UGC portal web service: the CSVs it opens for an inspection body and sends to
// the national authority (Dravolin), the authority's users it answers for, and the photographic
// process registered with each CSV. What it is sent is kept here: a CSV it opened can be issued,
// checked and cancelled, and a process it registered can be removed.
using System;
using System.Collections.Generic;
using System.Linq;
using UgcWebReference.Library.UgcWebService;

namespace UgcWebReference.Library
{
    public static partial class Portal
    {
        /// <summary>Usuários do Dravolin (engenheiros, inspetores) que o portal conhece, pelo CPF.</summary>
        public static readonly Dictionary<string, ConsultarUsuarioDravolinRespostaDados> UsuariosDravolin = new Dictionary<string, ConsultarUsuarioDravolinRespostaDados>();

        /// <summary>CSVs abertos no portal, pelo identificador UGC.</summary>
        public static readonly Dictionary<Guid, CsvPortal> Csvs = new Dictionary<Guid, CsvPortal>();

        public static ConsultarUsuarioDravolinResposta WsConsultarUsuarioDravolin(CslaCredentials credentials, string cpf, ref Guid acessoLinkId)
        {
            Orgao(credentials);
            ConsultarUsuarioDravolinRespostaDados dados;
            if (cpf == null || !UsuariosDravolin.TryGetValue(cpf, out dados))
                return new ConsultarUsuarioDravolinResposta { Retorno = Retorno(1, string.Format("Usuário de CPF {0} não encontrado no Dravolin.", cpf)) };
            return new ConsultarUsuarioDravolinResposta { Retorno = Retorno(0, string.Empty), Dados = dados };
        }

        public static IniciarCsvResposta WsIniciarCsv(CslaCredentials credentials, IniciarCsvSolicitacao request, ref Guid acessoLinkId)
        {
            Orgao(credentials);
            lock (Csvs)
            {
                int numero = Csvs.Count == 0 ? 1 : Csvs.Values.Max(c => c.DravolinCsvNumero) + 1;
                var csv = new CsvPortal { UgcCsvId = Guid.NewGuid(), OrgaoCodigo = credentials.OrgaoCodigo, OrgaoCnpj = request.OrgaoCnpj, DravolinCsvNumero = numero, DravolinCsvDigitoVerificador = DigitoVerificador(numero) };
                Csvs.Add(csv.UgcCsvId, csv);
                return new IniciarCsvResposta
                {
                    Retorno = Retorno(0, string.Empty),
                    Dados = new IniciarCsvRespostaDados { UgcCsvId = csv.UgcCsvId, DravolinCsvNumero = csv.DravolinCsvNumero, DravolinCsvDigitoVerificador = csv.DravolinCsvDigitoVerificador }
                };
            }
        }

        public static EmitirCsvResposta WsEmitirCsv3(CslaCredentials credentials, EmitirCsvSolicitacao3 request, ref Guid acessoLinkId)
        {
            CsvPortal csv;
            string erro = CsvDoOrgao(credentials, request.UgcCsvId, out csv);
            if (erro == null && csv.Emissao != null)
                erro = string.Format("CSV {0} já emitido.", csv.DravolinCsvNumero);
            if (erro == null && !UsuariosDravolin.ContainsKey(request.ConfirmadoCpf ?? string.Empty))
                erro = string.Format("Usuário de CPF {0} não encontrado no Dravolin.", request.ConfirmadoCpf);
            if (erro != null)
                return new EmitirCsvResposta { Retorno = Retorno(1, erro) };
            csv.Emissao = request;
            csv.Status = request.VeiculoReprovado ? "I" : "N";
            return new EmitirCsvResposta { Retorno = Retorno(0, string.Empty) };
        }

        /// <summary>
        /// Situação do CSV no Dravolin: "NE" enquanto não emitido; um CSV aguardando prazo cuja
        /// validade já passou é dado como vencido.
        /// </summary>
        public static ValidarStatusCsvResposta WsValidarStatusCsv(CslaCredentials credentials, int dravolinCsvNumero, ref Guid acessoLinkId)
        {
            Orgao(credentials);
            CsvPortal csv = Csvs.Values.FirstOrDefault(c => c.OrgaoCodigo == credentials.OrgaoCodigo && c.DravolinCsvNumero == dravolinCsvNumero);
            string status = (csv == null || csv.Emissao == null) ? "NE" : csv.Status;
            if (status == "N" && csv.Emissao.ValidadeData.Date < DateTime.Today)
                status = "V";
            return new ValidarStatusCsvResposta { Retorno = Retorno(0, string.Empty), Dados = new ValidarStatusCsvRespostaDados { Status = status } };
        }

        public static CancelarCsvResposta WsCancelarCsv(CslaCredentials credentials, CancelarCsvSolicitacao2 request, ref Guid acessoLinkId)
        {
            CsvPortal csv;
            string erro = CsvDoOrgao(credentials, request.UgcCsvId, out csv);
            if (erro == null && csv.Status == "A")
                erro = string.Format("CSV {0} já aceito pelo Dravolin.", csv.DravolinCsvNumero);
            if (erro == null && csv.Status == "D")
                erro = string.Format("CSV {0} já cancelado.", csv.DravolinCsvNumero);
            if (erro != null)
                return new CancelarCsvResposta { Retorno = Retorno(1, erro) };
            csv.Status = "D";
            csv.Cancelamento = request;
            return new CancelarCsvResposta { Retorno = Retorno(0, string.Empty) };
        }

        /// <summary>Registra o processo fotográfico do CSV e devolve o acesso que o liga a ele.</summary>
        public static RegistrarProcessoResposta WsRegistrarProcesso2(CslaCredentials credentials, RegistrarProcessoSolicitacao2 request, ref Guid acessoLinkId)
        {
            CsvPortal csv;
            string erro = CsvDoOrgao(credentials, request.UgcCsvId, out csv);
            if (erro != null)
                return new RegistrarProcessoResposta { Retorno = Retorno(1, erro) };
            csv.Processo = request;
            csv.AcessoLinkId = acessoLinkId = Guid.NewGuid();
            return new RegistrarProcessoResposta { Retorno = Retorno(0, string.Empty) };
        }

        public static RemoverProcessoResposta WsRemoverProcesso(CslaCredentials credentials, Guid ugcCsvId, ref Guid acessoLinkId)
        {
            CsvPortal csv;
            string erro = CsvDoOrgao(credentials, ugcCsvId, out csv);
            if (erro == null && csv.Processo == null)
                erro = "Nenhum processo registrado para o CSV.";
            if (erro != null)
                return new RemoverProcessoResposta { Retorno = Retorno(1, erro) };
            csv.Processo = null;
            acessoLinkId = csv.AcessoLinkId;
            return new RemoverProcessoResposta { Retorno = Retorno(0, string.Empty) };
        }

        private static string CsvDoOrgao(CslaCredentials credentials, Guid ugcCsvId, out CsvPortal csv)
        {
            Orgao(credentials);
            if (Csvs.TryGetValue(ugcCsvId, out csv) && csv.OrgaoCodigo == credentials.OrgaoCodigo)
                return null;
            return string.Format("CSV {0} não encontrado.", ugcCsvId);
        }

        /// <summary>Dígito verificador módulo 11 (pesos 2 a 9 da direita para a esquerda).</summary>
        private static int DigitoVerificador(int numero)
        {
            int soma = 0, peso = 2;
            for (int n = numero; n > 0; n /= 10, peso = peso == 9 ? 2 : peso + 1)
                soma += (n % 10) * peso;
            int resto = 11 - (soma % 11);
            return resto >= 10 ? 0 : resto;
        }
    }

    /// <summary>Um CSV aberto no portal e o que ele recebeu.</summary>
    public partial class CsvPortal
    {
        public Guid UgcCsvId { get; set; }
        public int OrgaoCodigo { get; set; }
        public string OrgaoCnpj { get; set; }
        public int DravolinCsvNumero { get; set; }
        public int DravolinCsvDigitoVerificador { get; set; }
        /// <summary>Situação no Dravolin após a emissão (ver WsValidarStatusCsv).</summary>
        public string Status { get; set; }
        public EmitirCsvSolicitacao3 Emissao { get; set; }
        public CancelarCsvSolicitacao2 Cancelamento { get; set; }
        public RegistrarProcessoSolicitacao2 Processo { get; set; }
        public Guid AcessoLinkId { get; set; }
    }
}
