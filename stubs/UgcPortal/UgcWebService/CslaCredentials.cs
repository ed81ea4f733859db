// Stands in for the UGC portal web service's data types: the credentials sent with each call and
// the return code every answer carries (0 = success, above 0 = the portal's error).
namespace UgcWebReference.Library.UgcWebService
{
    public partial class CslaCredentials
    {
        public int OrgaoCodigo { get; set; }

        public string UsuarioCpf { get; set; }

        public string UsuarioLogin { get; set; }

        public string UsuarioSenha { get; set; }
    }

    public partial class RetornoPadrao
    {
        public int CodigoRetorno { get; set; }

        public string DescricaoRetorno { get; set; }
    }
}
