// Stands in for the UGC portal web service's data types: starting, issuing, checking and cancelling
// a CSV with the national authority (Dravolin), and registering an inspection's photographic
// process. Plain data carriers, as the service's generated types are.
using System;

namespace UgcWebReference.Library.UgcWebService
{
    public partial class ConsultarUsuarioDravolinResposta
    {
        public RetornoPadrao Retorno { get; set; }
        public ConsultarUsuarioDravolinRespostaDados Dados { get; set; }
    }

    public partial class IniciarCsvSolicitacao
    {
        public string OrgaoNome { get; set; }
        public string OrgaoCnpj { get; set; }
    }

    public partial class IniciarCsvResposta
    {
        public RetornoPadrao Retorno { get; set; }
        public IniciarCsvRespostaDados Dados { get; set; }
    }

    public partial class IniciarCsvRespostaDados
    {
        public Guid UgcCsvId { get; set; }
        public int DravolinCsvNumero { get; set; }
        public int DravolinCsvDigitoVerificador { get; set; }
    }

    public partial class EmitirCsvSolicitacao3
    {
        public bool VeiculoReprovado { get; set; }
        public Guid UgcCsvId { get; set; }
        public DateTime SolicitadoDataHora { get; set; }
        public bool Correcao { get; set; }
        public int AutorizacaoNumero { get; set; }
        public int TipoCsvId { get; set; }
        public string TipoCsvNome { get; set; }
        public string ProprietarioNome { get; set; }
        public string ProprietarioCpfCnpj { get; set; }
        public string ProprietarioEndereco { get; set; }
        public string ProprietarioMunicipio { get; set; }
        public string ProprietarioUf { get; set; }
        public string ProprietarioCep { get; set; }
        public string ProprietarioTelefone { get; set; }
        public string ProprietarioFax { get; set; }
        public string ProprietarioEmail { get; set; }
        public int CaracteristicaAnteriorEspecieCodigo { get; set; }
        public string CaracteristicaAnteriorEspecie { get; set; }
        public int CaracteristicaAnteriorTipoCodigo { get; set; }
        public string CaracteristicaAnteriorTipo { get; set; }
        public int CaracteristicaAnteriorMarcaModeloCodigo { get; set; }
        public string CaracteristicaAnteriorMarcaModelo { get; set; }
        public string CaracteristicaAnteriorPlaca { get; set; }
        public string CaracteristicaAnteriorUf { get; set; }
        public int CaracteristicaAnteriorPotencia { get; set; }
        public int CaracteristicaAnteriorCilindradas { get; set; }
        public int CaracteristicaAnteriorCorCodigo { get; set; }
        public string CaracteristicaAnteriorCor { get; set; }
        public int CaracteristicaAnteriorCombustivelCodigo { get; set; }
        public string CaracteristicaAnteriorCombustivel { get; set; }
        public int CaracteristicaAnteriorCapacidadePassageiros { get; set; }
        public double CaracteristicaAnteriorCapacidadeCarga { get; set; }
        public double CaracteristicaAnteriorTara { get; set; }
        public double CaracteristicaAnteriorPbt { get; set; }
        public double CaracteristicaAnteriorCmt { get; set; }
        public int CaracteristicaAnteriorAnoFabricacao { get; set; }
        public int CaracteristicaAnteriorAnoModelo { get; set; }
        public int CaracteristicaAnteriorCarrocariaCodigo { get; set; }
        public string CaracteristicaAnteriorCarrocaria { get; set; }
        public string CaracteristicaAnteriorChassi { get; set; }
        public int CaracteristicaAnteriorChassiTipoRemarcacao { get; set; }
        public int CaracteristicaAtualEspecieCodigo { get; set; }
        public string CaracteristicaAtualEspecie { get; set; }
        public int CaracteristicaAtualTipoCodigo { get; set; }
        public string CaracteristicaAtualTipo { get; set; }
        public int CaracteristicaAtualMarcaModeloCodigo { get; set; }
        public string CaracteristicaAtualMarcaModelo { get; set; }
        public string CaracteristicaAtualPlaca { get; set; }
        public string CaracteristicaAtualUf { get; set; }
        public int CaracteristicaAtualPotencia { get; set; }
        public int CaracteristicaAtualCilindradas { get; set; }
        public int CaracteristicaAtualCorCodigo { get; set; }
        public string CaracteristicaAtualCor { get; set; }
        public int CaracteristicaAtualCombustivelCodigo { get; set; }
        public string CaracteristicaAtualCombustivel { get; set; }
        public int CaracteristicaAtualCapacidadePassageiros { get; set; }
        public double CaracteristicaAtualCapacidadeCarga { get; set; }
        public double CaracteristicaAtualTara { get; set; }
        public double CaracteristicaAtualPbt { get; set; }
        public double CaracteristicaAtualCmt { get; set; }
        public int CaracteristicaAtualAnoFabricacao { get; set; }
        public int CaracteristicaAtualAnoModelo { get; set; }
        public int CaracteristicaAtualCarrocariaCodigo { get; set; }
        public string CaracteristicaAtualCarrocaria { get; set; }
        public string CaracteristicaAtualChassi { get; set; }
        public int CaracteristicaAtualChassiTipoRemarcacao { get; set; }
        public DateTime InspecaoData { get; set; }
        public DateTime EmissaoData { get; set; }
        public DateTime ValidadeData { get; set; }
        public int NotaFiscalNumero { get; set; }
        public string Observacoes { get; set; }
        public string ConfirmadoCpf { get; set; }
        public int ConfirmadoDravolinId { get; set; }
        public string ConfirmadoNome { get; set; }
        public string ConfirmadoCrea { get; set; }
        public EmitirCsvSolicitacaoEscopo[] Escopos { get; set; }
        public EmitirCsvSolicitacaoNaoConformidade[] NaoConformidades { get; set; }
        public EmitirCsvSolicitacaoDadoEspecifico[] DadosEspecificos { get; set; }
        public string EmitidoVersaoPonta { get; set; }
        public string EmitidoVersaoBanco { get; set; }
    }

    public partial class EmitirCsvSolicitacaoEscopo
    {
        public int Id { get; set; }
        public string Nome { get; set; }
    }

    public partial class EmitirCsvSolicitacaoNaoConformidade
    {
        public string Codigo { get; set; }
        public int Ordem { get; set; }
        public bool Grupo { get; set; }
        public bool SubGrupo { get; set; }
        public string Descricao { get; set; }
        public string Evidencia { get; set; }
        public float Valor { get; set; }
    }

    public partial class EmitirCsvSolicitacaoDadoEspecifico
    {
        public string GrupoNome { get; set; }
        public string CampoNome { get; set; }
        /// <summary>S-texto, B-booleano, I-inteiro, N-real, D-data, DH-data e hora, H-hora.</summary>
        public string TipoDado { get; set; }
        public DateTime ValorData { get; set; }
        public float ValorFloat { get; set; }
        public string ValorString { get; set; }
    }

    public partial class EmitirCsvResposta
    {
        public RetornoPadrao Retorno { get; set; }
    }

    public partial class ValidarStatusCsvResposta
    {
        public RetornoPadrao Retorno { get; set; }
        public ValidarStatusCsvRespostaDados Dados { get; set; }
    }

    public partial class ValidarStatusCsvRespostaDados
    {
        /// <summary>A-aceito, D-cancelado/desativado, N-aguardando prazo, I-não conforme, V-vencido, NE-não encontrado.</summary>
        public string Status { get; set; }
    }

    public partial class CancelarCsvSolicitacao2
    {
        public string Motivo { get; set; }
        public Guid UgcCsvId { get; set; }
        public string ConfirmadoCpf { get; set; }
    }

    public partial class CancelarCsvResposta
    {
        public RetornoPadrao Retorno { get; set; }
    }

    public partial class RegistrarProcessoSolicitacao2
    {
        public Guid UgcCsvId { get; set; }
        public string PlacaOCR { get; set; }
        public string PlacaCorrigida { get; set; }
        public bool PlacaIlegivel { get; set; }
        public bool PlacaAusente { get; set; }
        public string ClassificacaoVeicular { get; set; }
        public int ConfirmadoDravolinId { get; set; }
        public string ConfirmadoCpf { get; set; }
        public string ConfirmadoNome { get; set; }
        public string ConfirmadoCrea { get; set; }
        public string VersaoPonta { get; set; }
        public FotoProcesso FotoDianteira { get; set; }
        public FotoProcesso FotoPanoramica { get; set; }
        public FotoProcesso FotoTraseira { get; set; }
        public FotoProcesso FotoPlaca { get; set; }
    }

    public partial class FotoProcesso
    {
        public string ImagemTipo { get; set; }
        public int Altura { get; set; }
        public int Largura { get; set; }
        public byte LinhaNumero { get; set; }
        public string Hash { get; set; }
        public DateTime InclusaoDataHora { get; set; }
        public byte[] Imagem { get; set; }
    }

    public partial class RegistrarProcessoResposta
    {
        public RetornoPadrao Retorno { get; set; }
    }

    public partial class RemoverProcessoResposta
    {
        public RetornoPadrao Retorno { get; set; }
    }
}
