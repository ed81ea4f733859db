// Stands in for the UGC portal web service's data types: an authorisation (autorização) the portal
// holds, as its consultation answers it, and the scopes the authorisation allows.
using System;

namespace UgcWebReference.Library.UgcWebService
{
    public partial class ConsultarAutorizacaoResposta2
    {
        public RetornoPadrao Retorno { get; set; }

        public ConsultarAutorizacaoRespostaDados2 Dados { get; set; }
    }

    public partial class ConsultarAutorizacaoRespostaDados2
    {
        public int AutorizacaoNumero { get; set; }
        public string Descricao { get; set; }
        /// <summary>A-ativa, B-bloqueada, C-cancelada/utilizada.</summary>
        public string Status { get; set; }
        /// <summary>Código Dravolin do órgão que bloqueou a autorização.</summary>
        public int MelmelinIdBloqueado { get; set; }
        public DateTime CadastroData { get; set; }
        public string CadastroUsuarioNome { get; set; }
        public DateTime ValidadeData { get; set; }
        public DateTime AlteradoDataHora { get; set; }
        public string ObservacaoDesativacao { get; set; }
        public string Placa { get; set; }
        public string Chassi { get; set; }
        public string Renavam { get; set; }
        public string Uf { get; set; }
        public string AnoFabricacao { get; set; }
        public string AnoModelo { get; set; }
        public int CarrocariaCodigo { get; set; }
        public string Carrocaria { get; set; }
        public int CombustivelCodigo { get; set; }
        public string Combustivel { get; set; }
        public int CorCodigo { get; set; }
        public string Cor { get; set; }
        public int EspecieCodigo { get; set; }
        public string Especie { get; set; }
        public int MarcaModeloCodigo { get; set; }
        public string MarcaModelo { get; set; }
        public int TipoCodigo { get; set; }
        public string Tipo { get; set; }
    }

    public partial class ListarEscoposAutorizacaoResposta
    {
        public RetornoPadrao Retorno { get; set; }

        public ListarEscoposAutorizacaoRespostaDados[] Dados { get; set; }
    }

    public partial class ListarEscoposAutorizacaoRespostaDados
    {
        public int IdEscopo { get; set; }
        public string DescricaoEscopo { get; set; }
        public int IdTipoCsv { get; set; }
    }
}
