using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using MySqlConnector;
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

        /// <summary>The inspection body's code with the authority, as the unit's additional data hold it now.</summary>
        public static int Orgao
        {
            get { return SIV.Library.UnidadeOrganizacionalDados.UnidadeOrganizacionalDadosAdicionais.Get(ParametrosOperacionais.Instance.IdUnidadeOrganizacional).DravolinCodigo; }
        }

        private static void Iniciar(OtimizaCoreSF.Mensagem mensagem)
        {
            if (!mensagem.Sucesso)
                throw new InvalidOperationException(mensagem.Descricao, mensagem.Exception);
        }
    }

    /// <summary>
    /// Rows that other calls would have written, put straight into a database; the values
    /// go as parameters @p0, @p1, ...
    /// </summary>
    public static class Banco
    {
        /// <summary>Runs the statement on MELMELIN; returns the id it inserted, if any.</summary>
        public static int Executar(string sql, params object[] valores)
        {
            using (var cm = Comando("MELMELIN", sql, valores))
            {
                cm.ExecuteNonQuery();
                return (int)cm.LastInsertedId;
            }
        }

        /// <summary>The first column of the first row the query reads on the database named.</summary>
        public static object Valor(string banco, string sql, params object[] valores)
        {
            using (var cm = Comando(banco, sql, valores))
                return cm.ExecuteScalar();
        }

        private static MySqlCommand Comando(string banco, string sql, object[] valores)
        {
            var cn = new MySqlConnection(ConfigurationManager.AppSettings[banco + "ConnectionString"]);
            cn.Open();
            var cm = new MySqlCommand(sql, cn);
            cm.Disposed += delegate { cn.Dispose(); };
            for (int i = 0; i < valores.Length; i++)
                cm.Parameters.AddWithValue("@p" + i, valores[i]);
            return cm;
        }
    }

    [CollectionDefinition("Start")]
    public class StartCollection : ICollectionFixture<StartFixture> { }
}
