/*
 * Tests of the library's administration features: users and permissions, unit data, versions,
 * master election, logs, bulk merge, technicians, and the portal's clock, alerts and CEP look-up,
 * all run against the database prepared for the "Start" collection. Results are checked through
 * the library's own look-ups and, where it offers none, through direct SQL with Banco.Valor.
 * Several tests change state the whole process shares. The principal is logged back in after a
 * test logs in as another user, and the portal test registers its inspection body in the in-memory
 * Portal store and removes it at the end. The update-dialog test needs a display, so it starts
 * Xvfb when DISPLAY is unset and reads and closes the dialog from a timer while the update call
 * runs.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ClientDeployment.Library;
using Csla;
using MySqlConnector;
using ReplicacaoLibrary;
using SIV.Library.Contatos;
using SIV.Library.ControleExecucoes;
using SIV.Library.Core;
using SIV.Library.Eventos;
using SIV.Library.LogErros;
using SIV.Library.Logs;
using SIV.Library.Modulos;
using SIV.Library.Security;
using SIV.Library.UnidadeOrganizacionalDados;
using SIV.Library.Usuarios;
using SIV.Library.Usuarios.Permissoes;
using SIV.Library.Usuarios.UsuariosPermissao;
using SIV.Library.UsuariosBiometriaUgc;
using SIV.Library.UsuariosUgcBiometria;
using SIV.Library.Versoes;
using SIV.Library.WebServiceLog;
using UgcWebReference.Library;
using Xunit;

namespace SIV.Library.Tests
{
    /// <summary>Administration: users and permissions, unit data, versions, master election, logs, bulk merge, technicians, the portal's clock, alerts and CEP.</summary>
    [Collection("Start")]
    public class AdministracaoTests
    {
        /// <summary>
        /// The StartFixture argument comes from the "Start" collection and is not kept; the tests
        /// reach its state through static members such as StartFixture.Login and
        /// StartFixture.Senha.
        /// </summary>
        public AdministracaoTests(StartFixture start) { }

        /// <summary>
        /// Builds an unsaved user with name, password, e-mail and birth date set; only the login
        /// varies, so callers can test how logins are stored and how duplicates are refused.
        /// </summary>
        private static Usuario NovoUsuario(string login)
        {
            Usuario usuario = Usuario.NewUsuario();
            usuario.Nome = "Maria Teste";
            usuario.Login = login;
            usuario.Senha = "segredo1";
            usuario.Email = "maria@exemplo.com.br";
            usuario.DataNascimentoString = "10/05/1990";
            return usuario;
        }

        [Fact]
        public void UsuarioComPermissaoHistoricoELogin()
        {
            // An empty birth-date string leaves the user invalid, and setting the DateTime
            // property then makes it valid, so either property can supply the date.
            Usuario semData = NovoUsuario("joao.teste");
            semData.DataNascimentoString = "";
            Assert.False(semData.IsValid);
            semData.DataNascimento = new DateTime(1990, 5, 10);
            Assert.True(semData.IsValid);

            // The login is given with spaces and capitals; the look-ups below show it stored
            // trimmed and in lower case ("maria.teste"), while the list value shows it in upper
            // case.
            Usuario usuario = NovoUsuario(" Maria.Teste ").Save();
            Assert.Equal("maria.teste", UsuarioInfo.GetUsuarioInfo("maria.teste").Login);
            Assert.Contains(UsuarioListValue.GetUsuarioListValue(), p => p.Key == usuario.Id && p.Value == "MARIA.TESTE");
            Assert.Equal("Maria Teste", UsuarioViewListInfo.GetPorId(usuario.Id).Single().Nome);

            UsuarioPermissaoList permissoes = UsuarioPermissaoList.GetUsuarioPermissaoList(usuario.Id);
            // Grants only "ServicoGet", with the fixture's login as author; saving writes a
            // history row, checked by SQL on the Historico database with the user's RegistroId as
            // identifier.
            permissoes.AtualizarItem("ServicoGet", true, StartFixture.Login);
            permissoes = permissoes.Save();
            Assert.Equal("Permissão Inserida", Banco.Valor("Historico", "SELECT ValorAtual FROM Historicos WHERE Identificador = @p0 AND CampoNome = 'ServicoGet'", usuario.RegistroId.ToString()));
            // Grouped by module, the same permissions show the view right on and the add right
            // off.
            ModuloPermissao ordemServico = new ModuloPermissaoList(UsuarioPermissaoList.GetUsuarioPermissaoList(usuario.Id)).First(m => m.VisualizarPermissaoNome == "ServicoGet");
            Assert.True(ordemServico.Visualizar);
            Assert.False(ordemServico.Incluir);

            // Logging in as the new user replaces Csla.ApplicationContext.User for the whole
            // process, so finally logs the fixture's user back in even when an assertion fails,
            // and later tests keep running as that user.
            try
            {
                Assert.True(SivPrincipal.Login("maria.teste", "segredo1"));
                // Roles follow permission names: the granted "ServicoGet" is a role, and
                // "ServicoAdd", never granted, is not.
                Assert.True(Csla.ApplicationContext.User.IsInRole("ServicoGet"));
                Assert.False(Csla.ApplicationContext.User.IsInRole("ServicoAdd"));
            }
            finally
            {
                SivPrincipal.Login(StartFixture.Login, StartFixture.Senha);
            }
        }

        [Fact]
        public void LoginRepetidoEVersaoAntigaSaoRecusados()
        {
            Usuario usuario = NovoUsuario("joao.teste").Save();
            // The login differs only in case and is still refused; the data portal wraps the
            // DatabaseValidationException.
            var repetido = Assert.Throws<DataPortalException>(() => NovoUsuario("JOAO.TESTE").Save());
            Assert.IsType<DatabaseValidationException>(repetido.InnerException);

            // Two copies of one record: after the first copy is saved, the second still holds the
            // old state and its save is refused, so the stored name stays "Joao Primeiro".
            Usuario outraCopia = Usuario.GetUsuario(usuario.Id);
            usuario.Nome = "Joao Primeiro";
            usuario = usuario.Save();
            outraCopia.Nome = "Joao Segundo";
            var antiga = Assert.Throws<DataPortalException>(() => outraCopia.Save());
            Assert.IsType<DatabaseValidationException>(antiga.InnerException);
            Assert.Equal("Joao Primeiro", Usuario.GetUsuario(usuario.Id).Nome);
        }

        [Fact]
        public void DadosAdicionaisDaUnidade()
        {
            Guid unidade = UnidadeOrganizacionalInfo.Instance.Id;
            // The first read passes false and is expected to succeed and hand back an object to
            // fill; the read after saving uses the default argument.
            Assert.True(UnidadeOrganizacionalDadosAdicionais.TryGet(unidade, out var dados, false).Sucesso);
            dados.IdUnidadeOrganizacional = unidade;
            dados.DravolinCodigo = 4321;
            dados.Carimbo = " Carimbo do OIA ";
            Assert.True(UnidadeOrganizacionalDadosAdicionais.TrySave(ref dados).Sucesso);
            Assert.True(UnidadeOrganizacionalDadosAdicionais.TryGet(unidade, out dados).Sucesso);
            Assert.Equal(4321, dados.DravolinCodigo);
            // The stamp was saved with surrounding spaces and comes back trimmed; an unknown unit
            // id then gives a failed result rather than an exception.
            Assert.Equal("Carimbo do OIA", dados.Carimbo);
            Assert.False(UnidadeOrganizacionalDadosAdicionais.TryGet(Guid.NewGuid(), out _).Sucesso);
        }

        [Fact]
        public void VersoesModulosEDialogoDeAtualizacao()
        {
            Versao versao = Versao.New();
            versao.VersaoAplicacao = "9.9.9";
            // Dating the version a year ahead makes it the latest whatever the database already
            // holds, so TryGetUltimaVersao returns exactly this one.
            versao.AtualizadoDataHora = DateTime.Now.AddYears(1);
            versao.AtualizadoNomeMaquina = Environment.MachineName;
            Assert.True(Versao.TrySave(ref versao).Sucesso);
            Assert.True(VersaoViewListInfo.TryGetUltimaVersao(out var ultima).Sucesso);
            Assert.Equal("9.9.9", ultima.Single().VersaoAplicacao);

            Assert.Equal("1.0.0", DatabaseVersion.GetDatabaseVersion(ModulosTalberia.Historico, Database.HistoricoConnection).Version);
            // A connection string to port 1 on localhost gives a result with ModuloExistente false
            // instead of throwing.
            Assert.False(DatabaseVersion.GetDatabaseVersion(ModulosTalberia.SivWin, "Server=localhost;Port=1;Database=x").ModuloExistente);
            string banco = new MySqlConnectionStringBuilder(Database.MELMELINConnection).Database;
            // The MELMELIN database is looked up by the name taken from its connection string; its
            // modules come back in the order Financeiro, SivWin.
            Assert.Equal(new[] { "Financeiro=1.0.0", "SivWin=1.0.0" }, ModuloBancoList.Get(banco).Select(m => m.NomeModulo + "=" + m.Versao));

            // WinForms needs an X display here; when DISPLAY is unset, a virtual Xvfb server is
            // started on :97 and given 1.5 seconds to come up before DISPLAY points at it.
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
            {
                Process.Start(new ProcessStartInfo("Xvfb", ":97 -nolisten tcp") { UseShellExecute = false });
                System.Threading.Thread.Sleep(1500);
                Environment.SetEnvironmentVariable("DISPLAY", ":97");
            }
            string[] linhas = null;
            // AtualizarBancos.Atualizar is expected to show the DeploymentForm and wait on it. The
            // timer ticks every 200 ms on the message loop the dialog runs. Once the dialog is
            // open, it stops, reads each list row as module=version from subitems 1 and 2, and
            // closes the dialog so the call can return.
            var timer = new Timer { Interval = 200 };
            timer.Tick += delegate
            {
                DeploymentForm dialogo = Application.OpenForms.OfType<DeploymentForm>().FirstOrDefault();
                if (dialogo == null) return;
                timer.Stop();
                linhas = dialogo.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>()
                    .Select(i => i.SubItems[1].Text + "=" + i.SubItems[2].Text).ToArray();
                dialogo.Close();
            };
            timer.Start();
            AtualizarBancos.Atualizar(null, "SIV", false);
            // If the dialog never opened, linhas is still null and this fails; the Historico
            // module is listed ahead of the MELMELIN modules.
            Assert.Equal(new[] { "Historico=1.0.0", "Financeiro=1.0.0", "SivWin=1.0.0" }, linhas);
        }

        [Fact]
        public void EleicaoDoMaster()
        {
            // The first call claims master and the second keeps it; the instance is identified by
            // the machine name.
            Assert.True(ControleExecucao.VerificarMaster().Sucesso);
            Assert.True(ControleExecucao.IsMaster);
            Assert.True(ControleExecucao.VerificarMaster().Sucesso);
            Assert.True(ControleExecucao.IsMaster);
            Assert.Equal(Environment.MachineName, ControleExecucao.IdentificadorInstanciaMaster);

            // Released, this instance has a new execution id, so the fresh record is no longer its own.
            ControleExecucao.LiberarMaster();
            Assert.False(ControleExecucao.IsMaster);
            Assert.True(ControleExecucao.VerificarMaster().Sucesso);
            Assert.False(ControleExecucao.IsMaster);
            Assert.True(ControleExecucao.TryGet(out var controle).Sucesso);
            // The record was refreshed by the call just made, so its last run is at most a minute
            // old.
            Assert.InRange(controle.MinutosUltimaExecucao, 0, 1);
        }

        [Fact]
        public void ErrosEventosEArquivosDeLog()
        {
            LogErro.RegistrarErro("falha de teste", "em AdministracaoTests", "admin", Environment.MachineName);
            // The new row is taken as the highest Id in LogErro, which assumes nothing else writes
            // there in between.
            int id = Convert.ToInt32(Banco.Valor("MELMELIN", "SELECT MAX(Id) FROM LogErro"));
            // The stack text and the message are stored as one string: "STACKTRACE: <trace> -
            // ERRO: <message>".
            Assert.Equal("STACKTRACE: em AdministracaoTests - ERRO: falha de teste", LogErro.Get(id).Excecao);
            LogErro antigo = LogErro.New();
            antigo.Excecao = "antigo";
            antigo.RegistroDataHora = DateTime.Now.AddYears(-1);
            antigo = antigo.Save();
            // The record dated a year back is removed, so reading it afterwards throws through the
            // data portal.
            LogErro.LimparRegistrosAntigos();
            Assert.Throws<DataPortalException>(() => LogErro.Get(antigo.Id));

            Evento.RegistrarEvento(new OtimizaCoreSF.Mensagem("copia interrompida", new IOException("disco cheio")), OperacaoEventoEnum.CopiarVideos,
                "Copiar", "SIVWIN", "Videos", "admin", "1.0", "1.0.0", "1.0.0");
            Assert.True(EventoViewListInfo.TryGetPorOperacao(OperacaoEventoEnum.CopiarVideos, out var eventos).Sucesso);
            // The event keeps the message text as Descricao and the inner exception's full type
            // name as Exception.
            Assert.Equal("System.IO.IOException", eventos.Single(e => e.Descricao == "copia interrompida").Exception);
            Assert.True(Evento.ObterDataParaExclusao() <= DateTime.Now);
            // A cutoff one minute ahead removes the event just written, so the CopiarVideos list
            // comes back empty.
            Evento.EventoLogExclusao(DateTime.Now.AddMinutes(1));
            Assert.True(EventoViewListInfo.TryGetPorOperacao(OperacaoEventoEnum.CopiarVideos, out eventos).Sucesso);
            Assert.Empty(eventos);

            // The log row is inserted by SQL with 1.5 for the web service and 0.5 for internal
            // work; the view reports TempoTotal as their sum, 2.0. The filter is passed as a raw
            // SQL condition.
            Banco.Valor("MELMELIN", "INSERT INTO SivWin_WebServiceLog (Id, AcessoLinkNome, MetodoWeb, TempoProcWebService, TempoProcInterno, XmlSolicitacao) VALUES (@p0, 'UGC', 'WsConsultarCep', 1.5, 0.5, '<cep/>')", Guid.NewGuid());
            Assert.True(WebServiceLogViewListInfo.TryGet("MetodoWeb = 'WsConsultarCep'", out var chamadas, out var mensagem));
            Assert.Equal(2.0, chamadas.Single().TempoTotal);

            string arquivo = Path.Combine(Path.GetTempPath(), "log-" + Guid.NewGuid().ToString("N") + ".log");
            new Log(arquivo).WriteLog("Metodo", "linha de log");
            // A fresh temp file is used; only the end of the line, the tab-separated method and
            // text, is checked.
            Assert.EndsWith("\t Metodo\t linha de log", File.ReadAllText(arquivo).TrimEnd());
            // Writes to the system event log under the SIVWin application name; the test only
            // requires that it does not throw.
            LogEventViewer.Information(LogEventViewer.SIVWinApplicationName, "evento de teste");
        }

        [Fact]
        public void MesclagemEmLote()
        {
            var tabela = new DataTable();
            tabela.Columns.Add("ServicoId", typeof(int));
            tabela.Columns.Add("Cpf", typeof(string));
            tabela.Columns.Add("NomeCompleto", typeof(string));
            tabela.Columns.Add("Perfil", typeof(string));
            tabela.Columns.Add("Crea", typeof(string));
            // The rows are keyed by ServicoId and Perfil, which the merge SQL joins on.
            tabela.Rows.Add(9101, "11122233344", "Ana Lote", "E", "CREA1");
            tabela.Rows.Add(9102, "55566677788", "Bia Lote", "T", "CREA2");
            // The caller's merge: the counts are read first, then the rows are changed.
            string merge = "SELECT 'UPDATE' AS Action, COUNT(*) AS Qty FROM [TEMPTABLE] t JOIN ResponsaveisTecnicos r ON r.ServicoId = t.ServicoId AND r.Perfil = t.Perfil WHERE r.NomeCompleto <> t.NomeCompleto " +
                           "UNION ALL SELECT 'INSERT', COUNT(*) FROM [TEMPTABLE] t WHERE NOT EXISTS (SELECT 1 FROM ResponsaveisTecnicos r WHERE r.ServicoId = t.ServicoId AND r.Perfil = t.Perfil); " +
                           "UPDATE ResponsaveisTecnicos r JOIN [TEMPTABLE] t ON r.ServicoId = t.ServicoId AND r.Perfil = t.Perfil SET r.NomeCompleto = t.NomeCompleto; " +
                           "INSERT INTO ResponsaveisTecnicos (ServicoId, Cpf, NomeCompleto, Perfil, Crea) SELECT t.ServicoId, t.Cpf, t.NomeCompleto, t.Perfil, t.Crea FROM [TEMPTABLE] t " +
                           "WHERE NOT EXISTS (SELECT 1 FROM ResponsaveisTecnicos r WHERE r.ServicoId = t.ServicoId AND r.Perfil = t.Perfil)";
            var config = new MergeTableConfig { TableName = "ResponsaveisTecnicos", Table = tabela, MergeSql = merge };
            // The counts come from the Action/Qty rows the first statements return. On the first
            // run neither key exists, so INSERT counts 2 and UPDATE 0, giving (2, 0, 0); no DELETE
            // row is returned, so excluidos stays 0.
            var resultado = ProcessamentoLotes.TryApplyTargetInsertUpdateDelete(config, out int novos, out int alterados, out int excluidos);
            Assert.True(resultado.Sucesso, resultado.Descricao);
            Assert.Equal(new[] { 2, 0, 0 }, new[] { novos, alterados, excluidos });
            tabela.Rows[0]["NomeCompleto"] = "Ana Mesclada";
            Assert.True(ProcessamentoLotes.TryApplyTargetInsertUpdateDelete(config, out novos, out alterados, out excluidos).Sucesso);
            // Only row 0's name changed, so UPDATE counts 1 and INSERT 0.
            Assert.Equal(new[] { 0, 1 }, new[] { novos, alterados });
            Assert.Equal("Ana Mesclada", ResponsavelTecnico.Get(9101, PerfisUsuarios.Engenheiro).NomeCompleto);

            // A failure anywhere rolls the whole call back: a later table that is missing, or a later statement (INSERT with a NULL key).
            tabela.Rows[0]["NomeCompleto"] = "Ana Desfeita";
            var ausente = new MergeTableConfig { TableName = "TabelaQueNaoExiste", Table = tabela, MergeSql = merge };
            // The two configs run as one call; the first would rename Ana, but the missing table
            // in the second makes the call fail and the stored name stays "Ana Mesclada".
            Assert.False(ProcessamentoLotes.TryApplyTargetInsertUpdateDelete(new System.Collections.Generic.List<MergeTableConfig> { config, ausente }, out novos, out alterados, out excluidos).Sucesso);
            Assert.Equal("Ana Mesclada", ResponsavelTecnico.Get(9101, PerfisUsuarios.Engenheiro).NomeCompleto);
            // A NULL ServicoId never matches in NOT EXISTS, so the INSERT takes this row and fails
            // on the key; the rename made earlier in the same call is undone.
            tabela.Rows.Add(DBNull.Value, "99988877766", "Sem Servico", "E", "CREA3");
            Assert.False(ProcessamentoLotes.TryApplyTargetInsertUpdateDelete(config, out novos, out alterados, out excluidos).Sucesso);
            Assert.Equal("Ana Mesclada", ResponsavelTecnico.Get(9101, PerfisUsuarios.Engenheiro).NomeCompleto);

            config.TableName = "TabelaQueNaoExiste";
            // A single config naming a missing table also gives a failed result rather than an
            // exception.
            Assert.False(ProcessamentoLotes.TryApplyTargetInsertUpdateDelete(config, out novos, out alterados, out excluidos).Sucesso);
        }

        [Fact]
        public void ResponsaveisTecnicosECriptografia()
        {
            ResponsavelTecnico tecnico = ResponsavelTecnico.New();
            tecnico.ServicoId = 9201;
            tecnico.Cpf = "12345678901";
            tecnico.NomeCompleto = "Carlos Tecnico";
            // The profile is stored as its code from PerfilUsuarioListValue, while the look-ups
            // and Delete take the enum.
            tecnico.Perfil = PerfilUsuarioListValue.GetCodigo(PerfisUsuarios.Tecnico);
            tecnico.Crea = "SP123";
            tecnico = tecnico.Save();
            Assert.Equal("Carlos Tecnico", ResponsavelTecnicoViewListInfo.ObterPorServicoIdPerfil(9201, PerfisUsuarios.Tecnico).Single().NomeCompleto);
            Assert.Equal(9201, ResponsavelTecnicoViewListInfo.ObterPorId(tecnico.Id).Single().ServicoId);
            ResponsavelTecnico.Delete(9201, PerfisUsuarios.Tecnico);
            Assert.Empty(ResponsavelTecnicoViewListInfo.ObterPorServicoIdPerfil(9201, PerfisUsuarios.Tecnico));

            var usuarioUgc = new UsuarioUgc { Cpf = "12345678901", PerfilCodigo = "ES" };
            // The 11 digits come back as 000.000.000-00, and the code "ES" gives the profile's
            // name.
            Assert.Equal("123.456.789-01", usuarioUgc.Cpf);
            Assert.Equal("Engenheiro Substituto", usuarioUgc.PerfilNome);
            // The MD5 of "abc" is the standard test vector, returned as lower-case hex with no
            // separators.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Cryptography.MD5Hash("abc"));
            Assert.Equal("segredo", Criptografador.Decriptografar(Criptografador.Criptografar("segredo")));
        }

        [Fact]
        public void RelogioAlertasECepPeloPortal()
        {
            Guid unidade = UnidadeOrganizacionalInfo.Instance.Id;
            UnidadeOrganizacionalDadosAdicionais.TryGet(unidade, out var dados, false);
            // The library's portal calls are expected to send the unit's Dravolin code, so the
            // unit is given one (4321) when it has none, and that code is registered in
            // Portal.Orgaos.
            if (dados.DravolinCodigo == 0)
            {
                dados.IdUnidadeOrganizacional = unidade;
                dados.DravolinCodigo = 4321;
                Assert.True(UnidadeOrganizacionalDadosAdicionais.TrySave(ref dados).Sucesso);
            }
            Portal.Orgaos[dados.DravolinCodigo] = new OrgaoPortal { Nome = "OIA Teste", Alerta = "Manutenção programada" };
            // The CEP key is digits only; the query below passes "01310-100", which the portal
            // strips to the same eight digits.
            Portal.Ceps["01310100"] = new UgcWebReference.Library.UgcWebService.ConsultarCepRespostaDados { Cep = "01310100", Logradouro = "Avenida Paulista", Municipio = "São Paulo", Uf = "SP" };

            Assert.Equal("Manutenção programada", UgcAlerta.ObterAlerta());
            var cep = ConsultaCep.Consultar("01310-100", Guid.Empty);
            Assert.Equal(0, cep.Retorno.CodigoRetorno);
            Assert.Equal("Avenida Paulista", cep.Dados.Logradouro);
            // An eight-digit CEP the portal does not hold gives code 2, not found, unlike code 1
            // for a wrong length.
            Assert.Equal(2, ConsultaCep.Consultar("99999-999", Guid.Empty).Retorno.CodigoRetorno);

            // UGC is [Obsolete(error)]: callers reach it only by reflection.
            Type ugc = typeof(UgcAlerta).Assembly.GetType("SIV.Library.UGC");
            DateTime hora = (DateTime)ugc.GetMethod("ObterDataHora").Invoke(null, null);
            // The portal's clock is local time, so it is expected within a minute of now.
            Assert.InRange(hora, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            // HorarioVerao was left unset when the body was registered, so the answer is false.
            Assert.False((bool)ugc.GetMethod("MelmelinPossuiHorarioVerao").Invoke(null, new object[] { Guid.Empty }));
            // AjustarDataHora is only required not to throw.
            ugc.GetMethod("AjustarDataHora").Invoke(null, null);

            Portal.Orgaos.Remove(dados.DravolinCodigo);
            // With the body removed, the portal refuses the call by throwing, and ObterAlerta is
            // expected to give an empty string instead of passing the exception on; the removal
            // also keeps the body out of later tests.
            Assert.Equal(string.Empty, UgcAlerta.ObterAlerta());
        }
    }
}
