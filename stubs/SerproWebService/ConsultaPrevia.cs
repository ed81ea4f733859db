// Stands in for the SERPRO SisCsv web service client (SerproWebService.Cliente.SerproWebServiceSisCsv):
// the answer of its prior consultation (consulta prévia), whose diagnosis carries the service's notes.
// Partial: other files add the calls and types they use.
namespace SerproWebService.Cliente.SerproWebServiceSisCsv
{
    public partial class consultaPreviaResponse
    {
        public diagnostico diagnostico { get; set; }
    }

    public partial class diagnostico
    {
        public string[] observacoes { get; set; }
    }
}
