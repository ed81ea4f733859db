/*
 * Plain mutable holder for Cpf, Login, Senha, NomeCompleto, Perfil and Crea, with no validation or
 * persistence. Each property simply reads and writes its own field. Because no field has an
 * initializer, all six start as null.
 */
namespace SIV.Library.Usuarios
{
    using System;

    public class UsuarioAutenticado
    {
        private string _cpf;
        private string _login;
        private string _senha;
        private string _nomeCompleto;
        private string _perfil;
        private string _crea;

        public String Cpf
        {
            get { return _cpf; }
            set { _cpf = value; }
        }

        public String Login
        {
            get { return _login; }
            set { _login = value; }
        }

        public String Senha
        {
            get { return _senha; }
            set { _senha = value; }
        }

        public String NomeCompleto
        {
            get { return _nomeCompleto; }
            set { _nomeCompleto = value; }
        }

        public String Perfil
        {
            get { return _perfil; }
            set { _perfil = value; }
        }

        public String Crea
        {
            get { return _crea; }
            set { _crea = value; }
        }
    }
}
