using System;


namespace SIV.Library.UsuariosUgcBiometria
{
    /// <summary>
    /// Representa um usuario do dravolin
    /// </summary>
    public class UsuarioDravolin : UsuarioUgc
    {
        private DateTime _cadastroData = DateTime.MinValue;
        private DateTime _nascimentoData = DateTime.MinValue;
        private int _orgaoCodigo;
        private string _orgaoNome;
        private string _email = String.Empty;
        private string _status = String.Empty;

        /// <summary>
        /// Data de criaçãoda conta
        /// </summary>
        public DateTime CadastroData
        {
            get { return _cadastroData; }
            set { _cadastroData = value; }
        }

        /// <summary>
        /// Data de nascimento do usuario
        /// </summary>
        public DateTime NascimentoData
        {
            get { return _nascimentoData; }
            set { _nascimentoData = value; }
        }

        /// <summary>
        /// Codigo do orgão ao qual o usuario esta vinculado
        /// </summary>
        public int OrgaoCodigo
        {
            get { return _orgaoCodigo; }
            set { _orgaoCodigo = value; }
        }

        /// <summary>
        /// Nome do orgão ao qual o usuario esta vinculado
        /// </summary>
        public string OrgaoNome
        {
            get { return _orgaoNome; }
            set { _orgaoNome = value; }
        }

        /// <summary>
        /// Email do usuario
        /// </summary>
        public string Email
        {
            get { return _email; }
            set { _email = value; }
        }

        /// <summary>
        /// Codigo do status do usuario
        /// </summary>
        public string Status
        {
            get { return _status; }
            set { _status = value; }
        }
    }
}
