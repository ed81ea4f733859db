// Stands in for the UGC portal web service's data types: a user of the national authority's
// system (Dravolin) as the portal returns it.
namespace UgcWebReference.Library.UgcWebService
{
    public partial class ConsultarUsuarioDravolinRespostaDados
    {
        public int UsuarioId { get; set; }

        public string Cpf { get; set; }

        public string Nome { get; set; }

        public string Crea { get; set; }

        public int PerfilId { get; set; }

        public string PerfilNome { get; set; }

        public string Status { get; set; }

        public int OrgaoCodigo { get; set; }
    }
}
