/*
 * Read-only view of one user row carrying every column, plus display helpers. DataNascimentoString
 * formats the birth date, and Situacao turns Ativo into text. Instances are created through the
 * internal GetUsuarioViewChildInfo from a reader already positioned on the row, and any column
 * read failure is wrapped in DataReaderException.
 */
namespace SIV.Library.Usuarios
{
    using System;
    using System.Data;
    using System.Data.SqlClient;

    using Csla;
    using Csla.Data;

    public class UsuarioViewChildInfo : ReadOnlyBase<UsuarioViewChildInfo>
    {
        private Guid _id = Guid.NewGuid();
        private String _nome = String.Empty;
        private String _login = String.Empty;
        private String _senha = String.Empty;
        private String _email = String.Empty;
        private SmartDate _dataNascimento = new SmartDate(false);
        private Boolean _ativo = false;

        protected override object GetIdValue()
        {
            return _id;
        }

        public Guid Id
        {
            get { return _id; }
        }

        public String Nome
        {
            get { return _nome; }
        }

        public String Login
        {
            get { return _login; }
        }

        public String Senha
        {
            get { return _senha; }
        }

        public String Email
        {
            get { return _email; }
        }

        public DateTime DataNascimento
        {
            get { return _dataNascimento.Date; }
        }

        public String DataNascimentoString
        {
            // SmartDate holds an empty date as DateTime.MinValue or MaxValue, so both show as an
            // empty string; other dates use dd/MM/yyyy, e.g. 7 March 1985 gives '07/03/1985'.
            get { if (_dataNascimento == DateTime.MinValue || _dataNascimento == DateTime.MaxValue)
                    return string.Empty;
                return _dataNascimento.Date.ToString("dd/MM/yyyy");
            }
        }

        public Boolean Ativo
        {
            get { return _ativo; }
        }

        public String Situacao
        {
            // Gives 'Ativo' for true and 'Inativo' for false.
            get { return _ativo == true ? "Ativo" : "Inativo"; }
        }

        internal static UsuarioViewChildInfo GetUsuarioViewChildInfo(SafeDataReader dr)
        {
            return new UsuarioViewChildInfo(dr);
        }

        private UsuarioViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _nome = dr.GetString("Nome");
                _login = dr.GetString("Login");
                _senha = dr.GetString("Senha");
                _email = dr.GetString("Email");
                // Uses the reader's default SmartDate conversion, whereas Usuario passes its own
                // EmptyIsMin flag.
                _dataNascimento = dr.GetSmartDate("DataNascimento");
                _ativo = dr.GetBoolean("Ativo");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }
    }
}
