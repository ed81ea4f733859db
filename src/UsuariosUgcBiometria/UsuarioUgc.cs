using Otimiza;
using SIV.Library.UsuariosBiometriaUgc;


namespace SIV.Library.UsuariosUgcBiometria
{
    /// <summary>
    /// Representa um usuario
    /// </summary>
    public class UsuarioUgc
    {
        private string _cpf = string.Empty;
        private string _nomeCompleto = string.Empty;
        private string _perfilCodigo = string.Empty;
        private string _crea = string.Empty;
        private int _codigoUsuario;
        private int _usuarioId;

        public UsuarioUgc()
        {
        }

        /// <summary>
        /// CPF do usuario
        /// </summary>
        public string Cpf
        {
            get { return MaskedString.RenderMask(MaskedString.RemoveMask(_cpf), "###.###.###-##"); }
            set { _cpf = value; }
        }

        /// <summary>
        /// Nome do usuario
        /// </summary>
        public string NomeCompleto
        {
            get { return _nomeCompleto; }
            set { _nomeCompleto = value; }
        }

        /// <summary>
        /// Codigo do usuario
        /// </summary>
        public int CodigoUsuario
        {
            get { return _codigoUsuario; }
            set { _codigoUsuario = value; }
        }

        /// <summary>
        /// Codigo do usuario na Ugc
        /// </summary>
        public int UsuarioId
        {
            get { return _usuarioId; }
            set { _usuarioId = value; }
        }

        /// <summary>
        /// Perfil associado ao usuario dentro do SIV
        /// </summary>
        public string PerfilCodigo
        {
            get { return _perfilCodigo; }
            set { _perfilCodigo = value; }
        }

        public string PerfilNome
        {
            get { return PerfisUsuariosDescricao.GetDescricao(PerfilUsuarioListValue.GetEnum(_perfilCodigo)); }
        }

        /// <summary>
        /// Crea do usuario
        /// </summary>
        public string Crea
        {
            get { return _crea; }
            set { _crea = value; }
        }
    }
}
