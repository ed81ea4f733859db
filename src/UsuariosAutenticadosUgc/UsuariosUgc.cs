using SIV.Library.Usuarios;
using UgcWebReference.Library.UgcWebService;


namespace SIV.Library.UsuariosAutenticadosUgc
{
    /// <summary>
    /// Usuários do SIV autenticados no UGC
    /// </summary>
    public class UsuariosUgc
    {
        private UsuarioAutenticado _usuarioUGC;
        private ConsultarUsuarioDravolinRespostaDados _usuarioDravolin;

        /// <summary>
        /// Usuario do ugc
        /// </summary>
        public UsuarioAutenticado UsuarioUgc
        {
            get { return _usuarioUGC; }
        }

        /// <summary>
        /// Usuario do dravolin
        /// </summary>
        public ConsultarUsuarioDravolinRespostaDados UsuarioDravolin
        {
            get { return _usuarioDravolin; }
        }

        /// <summary>
        /// Construtor do Usuario autenticado no SIV
        /// </summary>
        /// <param name="usuarioUGC"></param>
        /// <param name="usuarioDravolin"></param>
        public UsuariosUgc(UsuarioAutenticado usuarioUGC, ConsultarUsuarioDravolinRespostaDados usuarioDravolin)
        {
            _usuarioUGC = usuarioUGC;
            _usuarioDravolin = usuarioDravolin;
        }
    }
}
