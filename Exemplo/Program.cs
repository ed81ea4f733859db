/*
 * Console program that checks its arguments, loads the operational parameters and then the
 * organisational unit they point to, logs the user in, and prints the user, the unit name and
 * whether the user holds a role. Each failed step prints its message and returns 1. Too few
 * arguments return 2, and a full run returns 0.
 */
using System;
using Csla;
using SIV.Library.Parametros;
using SIV.Library.Security;
using SIV.Library.UnidadeOrganizacionalDados;

namespace SIV.Exemplo
{
    /// <summary>
    /// The host's part of the start: settings (App.config), the operational parameters, the
    /// organisational unit and the login; then one call: whether the user holds a role.
    /// Usage: Exemplo.exe login senha [permissao]
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            // The login and password are required; the permission name is optional.
            if (args.Length < 2)
            {
                Console.WriteLine("Uso: Exemplo.exe login senha [permissao]");
                return 2;
            }

            ParametrosOperacionais parametros;
            var mensagem = ParametrosOperacionais.TryGet(out parametros);
            if (!mensagem.Sucesso)
            {
                Console.WriteLine(mensagem.Descricao);
                return 1;
            }

            UnidadeOrganizacionalInfo unidade;
            // The unit is looked up by the Id held in the parameters, so the parameters must load
            // first.
            mensagem = UnidadeOrganizacionalInfo.TryGet(parametros.IdUnidadeOrganizacional, out unidade);
            if (!mensagem.Sucesso)
            {
                Console.WriteLine(mensagem.Descricao);
                return 1;
            }

            if (!SivPrincipal.Login(args[0], args[1]))
            {
                Console.WriteLine("Login recusado: usuário ou senha inválidos.");
                return 1;
            }

            // Without a third argument, the check uses this default role name.
            string permissao = args.Length > 2 ? args[2] : "SivWin_AlertasGet";
            // The current CSLA user is read only after a successful login.
            Console.WriteLine("Usuário: " + ApplicationContext.User.Identity.Name);
            Console.WriteLine("Unidade: " + unidade.NomeRazaoSocial);
            Console.WriteLine("Permissão " + permissao + ": " + (ApplicationContext.User.IsInRole(permissao) ? "sim" : "não"));
            return 0;
        }
    }
}
