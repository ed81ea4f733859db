// Stands in for the UGC portal web service's data types: the CEP look-up answer.
namespace UgcWebReference.Library.UgcWebService
{
    public partial class ConsultarCepResposta
    {
        public RetornoPadrao Retorno { get; set; }

        public ConsultarCepRespostaDados Dados { get; set; }
    }

    public partial class ConsultarCepRespostaDados
    {
        public string Cep { get; set; }

        public string Logradouro { get; set; }

        public string Bairro { get; set; }

        public string Municipio { get; set; }

        public string Uf { get; set; }
    }
}
