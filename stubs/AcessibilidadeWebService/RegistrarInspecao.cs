// Stands in for the accessibility web service's data library (AcessibilidadeWebServiceDataLibrary):
// the request that registers an accessibility inspection process (vehicle, inspector and photos)
// with the UGC portal. Plain data carriers, as the service's generated types are.
using System;

namespace AcessibilidadeWebServiceDataLibrary.RegistrarInspecao
{
    public partial class RegistrarProcessoMelmelinSolicitacao
    {
        public ProcessoMelmelin DadosProcessoMelmelin { get; set; }
    }

    public partial class ProcessoMelmelin
    {
        public string Placa { get; set; }
        public string Chassi { get; set; }
        public DateTime InclusaoDataHora { get; set; }
        public int CodigoMelmelin { get; set; }
        public string CaracteristicaTipo { get; set; }
        public string InspetorCpf { get; set; }
        public string InspetorNome { get; set; }
        public string UgcCsvId { get; set; }
        public FotoMelmelin[] ListaFoto { get; set; }
    }

    public partial class FotoMelmelin
    {
        public int Altura { get; set; }
        public int Largura { get; set; }
        public string ImagemDescricao { get; set; }
        public int ImagemNumero { get; set; }
        public string ImagemTipo { get; set; }
        public DateTime InclusaoDataHora { get; set; }
        public string Nome { get; set; }
        public byte[] Imagem { get; set; }
    }
}
