/*
 * Holds the login and password for one company, checks them, and inserts them through a stored
 * procedure. Callers obtain an instance with New or TryNew, set EmpresaId and Login, pass the
 * password twice through AlterarSenha and AlterarConfirmarSenha, and then call TrySave. TrySave
 * validates the object and commits any open edits before the CSLA data portal runs
 * DataPortal_Insert. The password pair is checked by one rule registered on the name "Senha", so a
 * change to either half re-runs it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Validation;
using OtimizaCoreSF;
using PrincipalLibrary.Historicos;

namespace PrincipalLibrary.Autenticacoes
{
    /// <summary>
    /// Login e senha de acesso de uma empresa (unidade organizacional). A senha é gravada
    /// criptografada com a chave ShortGuid do Id, como UnidadeOrganizacionalInfo a lê.
    /// </summary>
    [Serializable()]
    public partial class Autenticacao : HistoricoBusinessBase<Autenticacao>
    {
        #region Atributos e Propriedades

        /// <summary>
        /// The Id is fixed when the object is built and is never reassigned here. It is the insert
        /// key, the object's identity for GetIdValue, and the source of the password encryption
        /// key.
        /// </summary>
        private Guid _id = Guid.NewGuid();
        private Guid _empresaId = Guid.Empty;
        private string _login = string.Empty;
        /// <summary>
        /// NotUndoable keeps the password and its confirmation out of CSLA's undo snapshots, so
        /// CancelEdit does not restore an older password.
        /// </summary>
        [NotUndoable()]
        private string _senha = string.Empty;
        [NotUndoable()]
        private string _confirmarSenha = string.Empty;

        public Guid Id
        {
            get { return _id; }
        }

        public Guid EmpresaId
        {
            get { return _empresaId; }
            set
            {
                if (_empresaId != value)
                {
                    _empresaId = value;
                    PropertyHasChanged("EmpresaId");
                }
            }
        }

        public string Login
        {
            get { return _login; }
            set
            {
                // Null becomes empty and surrounding spaces are removed before comparing, so "
                // ana " and "ana" count as the same value and raise no change.
                value = (value ?? string.Empty).Trim();
                if (_login != value)
                {
                    _login = value;
                    PropertyHasChanged("Login");
                }
            }
        }

        /// <summary>
        /// The password has no property of its own; this method raises the change under "Senha" so
        /// the SenhaConfirmada rule is checked again.
        /// </summary>
        public void AlterarSenha(string senha)
        {
            _senha = senha ?? string.Empty;
            PropertyHasChanged("Senha");
        }

        /// <summary>
        /// This also signals "Senha", not a confirmation name, because the single SenhaConfirmada
        /// rule is attached to "Senha" and must run when either value changes.
        /// </summary>
        public void AlterarConfirmarSenha(string senha)
        {
            _confirmarSenha = senha ?? string.Empty;
            PropertyHasChanged("Senha");
        }

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Validação

        protected override void AddBusinessRules()
        {
            ValidationRules.AddRule(CommonRules.StringRequired, "Login");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Login", 100));
            // The rule is attached to the name "Senha", which is the name both password methods
            // raise.
            ValidationRules.AddRule(SenhaConfirmada, "Senha");
        }

        /// <summary>
        /// An empty password fails first with "Informe a senha". A non-empty password fails when it
        /// differs from the confirmation by ordinal comparison. For example, "abc" with "" or "abd"
        /// fails with the mismatch message, and "abc" with "abc" passes.
        /// </summary>
        private static bool SenhaConfirmada(object target, RuleArgs e)
        {
            Autenticacao autenticacao = (Autenticacao)target;
            if (autenticacao._senha.Length == 0)
            {
                e.Description = "Informe a senha";
                return false;
            }
            if (autenticacao._senha != autenticacao._confirmarSenha)
            {
                e.Description = "A confirmação não confere com a senha";
                return false;
            }
            return true;
        }

        #endregion

        #region Factory Methods

        public static Autenticacao New()
        {
            return DataPortal.Create<Autenticacao>();
        }

        private Autenticacao()
        { }

        /// <summary>
        /// Errors are never thrown to the caller. If creation fails, businessObject stays null and
        /// the handler writes the error into the returned Mensagem.
        /// </summary>
        public static Mensagem TryNew(out Autenticacao businessObject)
        {
            Mensagem mensagem = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = New();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        public static Mensagem TrySave(ref Autenticacao businessObject)
        {
            Mensagem mensagem = new Mensagem();
            // A null object gives a message instead of an exception, and nothing is saved.
            if (businessObject == null)
                return new Mensagem(string.Format(MensagemDefeitoSF.ArgumentoNulo, "businessObject"));
            try
            {
                // When rules are broken, the message lists them and the object stays unsaved and
                // unchanged.
                if (!businessObject.IsValid)
                    return new Mensagem(string.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
                // ApplyEdit commits an open BeginEdit level first, because CSLA refuses to save an
                // object that is still being edited.
                businessObject.ApplyEdit();
                // Save returns a new instance, so the ref parameter is reassigned. If Save throws,
                // the caller keeps the instance it had before.
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        #endregion

        #region Data Access

        protected override void DataPortal_Insert()
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // A failure to open the connection is wrapped with the connection, so callers
                    // can tell it apart from a SQL error.
                    throw new DatabaseConnectionException(cn, ex);
                }
                using (SqlCommand cm = cn.CreateCommand())
                {
                    cm.CommandType = CommandType.StoredProcedure;
                    cm.CommandText = "Principal_Autenticacoes_Add";
                    cm.Parameters.AddWithValue("@Id", _id);
                    cm.Parameters.AddWithValue("@EmpresaId", _empresaId);
                    cm.Parameters.AddWithValue("@Login", _login);
                    // Only the encrypted password is sent. Its key comes from this object's _id,
                    // so a stored password is bound to the row's Id.
                    cm.Parameters.AddWithValue("@Senha", Otimiza.CryptUtil.Criptografar(Otimiza.ShortGuid.New(_id).ToString(), _senha));
                    try
                    {
                        cm.ExecuteNonQuery();
                    }
                    catch (SqlException ex)
                    {
                        // A SqlException numbered 50000 becomes a DatabaseValidationException that
                        // carries the server's message. Any other SQL error is rethrown unchanged.
                        if (ex.Number == 50000)
                            throw new DatabaseValidationException(ex.Message);
                        throw;
                    }
                }
            }
        }

        #endregion
    }
}
