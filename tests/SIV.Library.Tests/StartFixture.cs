using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using SIV.Library.Parametros;
using SIV.Library.Security;
using SIV.Library.UnidadeOrganizacionalDados;
using Xunit;

namespace SIV.Library.Tests
{
    /// <summary>
    /// The host's start, once for every test: the databases are created from db/, then the
    /// settings, the organisational unit and the seeded administrator's login.
    /// SIV_TEST_DB, when set, is appended to both database names, so runs can stand side by side.
    /// </summary>
    public class StartFixture
    {
        public const string Login = "administrador", Senha = "admin";

        public StartFixture()
        {
            string suffix = Environment.GetEnvironmentVariable("SIV_TEST_DB") ?? "";
            var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            var names = new[] { "MELMELIN", "Historico" };
            foreach (string name in names)
            {
                var setting = config.AppSettings.Settings[name + "ConnectionString"];
                setting.Value = setting.Value.Replace("Database=" + name + ";", "Database=" + name + suffix + ";");
            }
            config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");

            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "db", "create.sh")))
                dir = Path.GetDirectoryName(dir);
            var create = Process.Start(new ProcessStartInfo("bash", string.Format("\"{0}\" MELMELIN{1} Historico{1}", Path.Combine(dir, "db", "create.sh"), suffix))
            { UseShellExecute = false, RedirectStandardError = true });
            string erro = create.StandardError.ReadToEnd();
            create.WaitForExit();
            if (create.ExitCode != 0)
                throw new InvalidOperationException("db/create.sh: " + erro);

            // The program's folder under the temp folder, where reports and declarations are exported.
            Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "SIVWin"));

            Iniciar(ParametrosOperacionais.TryGet(out _));
            Iniciar(UnidadeOrganizacionalInfo.TryGet(ParametrosOperacionais.Instance.IdUnidadeOrganizacional, out _));
            if (!SivPrincipal.Login(Login, Senha))
                throw new InvalidOperationException("Login refused");
        }

        private static void Iniciar(OtimizaCoreSF.Mensagem mensagem)
        {
            if (!mensagem.Sucesso)
                throw new InvalidOperationException(mensagem.Descricao, mensagem.Exception);
        }
    }

    [CollectionDefinition("Start")]
    public class StartCollection : ICollectionFixture<StartFixture> { }
}
