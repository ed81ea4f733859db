/*
 * Opens the deployment dialog that updates the application's databases and, when asked, the
 * application itself. Atualizar gathers three things and hands them to a modal DeploymentForm: the
 * current schema version of three modules, the deployment and timeout settings from AppSettings,
 * and the company data of the configured organizational unit. The module versions are packed into
 * three DatabaseInfo entries. A static flag stops a second call from starting while one is still
 * running. The finally block clears that flag on every exit path, including the early returns
 * after a failed directory creation.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;
using CoreLibrary;
using PrincipalLibrary.UnidadesOrganizacionais;
using ClientDeployment.Library;
using SIVWinMensagens;
using Otimiza.Windows.UI.DatabaseControl.Core;

namespace SIV.Library
{
    public class AtualizarBancos
    {
        /// <summary>
        /// Stays true for the whole run of Atualizar. ShowDialog keeps processing window messages,
        /// so a second call from the UI while the dialog is open finds the flag true and returns at
        /// once.
        /// </summary>
        private static bool _atualizacaoEmAndamento;

        public static void Atualizar(IWin32Window owner, string produto, bool atualizarAplicacao)
        {
            if (_atualizacaoEmAndamento) return;
            // With no owner, a new topmost, screen-centered form that is never shown becomes the
            // parent for the message boxes and the dialog.
            if (owner == null) owner = new Form { TopMost = true, StartPosition = FormStartPosition.CenterScreen };
            _atualizacaoEmAndamento = true;
            try
            {

            string sivWinVersion = String.Empty,
                   histVersion = String.Empty,
                   finVersion = String.Empty,
                   nomeEmpresa = String.Empty,
                   cpfCnpj = String.Empty,
                   pathExecutaveis = DatabaseConnection.CaminhoComum;

            var databasesInfo = new List<DatabaseInfo>();

            string sDatabaseHistoricoDeploymentPortal = ConfigurationManager.AppSettings["DatabaseHistoricoDeploymentPortal"];
            string sDatabaseFinanceiroDeploymentPortal = ConfigurationManager.AppSettings["DatabaseFinanceiroDeploymentPortal"];
            string sDatabaseSivWinDeploymentPortal = ConfigurationManager.AppSettings["DatabaseSivWinDeploymentPortal"];

            int sTimeOutExecucaoScript;
            // TryParse leaves the value at 0 when the setting is missing or not a number, and that
            // 0 is passed to DeploymentForm as is.
            int.TryParse(ConfigurationManager.AppSettings["TimeOutExecucaoScript"], out sTimeOutExecucaoScript);

            int sTimeOutExecucaoBackup;
            int.TryParse(ConfigurationManager.AppSettings["TimeOutExecucaoBackup"], out sTimeOutExecucaoBackup);

            // This runs before CoreDatabase.HistoricoConnections is reassigned further down, so
            // the historical catalog and version come from the connection CoreDatabase held on
            // entry.
            var builderHist = new SqlConnectionStringBuilder(CoreDatabase.HistoricoConnections[0]);
            string sBDHistorico = builderHist.InitialCatalog;
            var builderMaster = new SqlConnectionStringBuilder(Database.MELMELINConnection);
            string sBDMaster = builderMaster.InitialCatalog;

            // SivWin and Financeiro are both versioned in the MELMELIN database, while Historico
            // is read from its own connection.
            sivWinVersion = DatabaseVersion.GetDatabaseVersion(ModulosTalberia.SivWin, Database.MELMELINConnection).Version;
            finVersion = DatabaseVersion.GetDatabaseVersion(ModulosTalberia.Financeiro, Database.MELMELINConnection).Version;
            histVersion = DatabaseVersion.GetDatabaseVersion(ModulosTalberia.Historico, CoreDatabase.HistoricoConnections[0]).Version;

            // Company name and cpfCnpj stay empty unless three things hold: the operational
            // parameters load, they point to a non-empty unit id, and that unit loads too.
            if (Parametros.ParametrosOperacionais.TryGet(out Parametros.ParametrosOperacionais parametrosOperacionais).Sucesso &&
                Parametros.ParametrosOperacionais.Instance.IdUnidadeOrganizacional != Guid.Empty &&
                UnidadeOrganizacional.TryGet(Parametros.ParametrosOperacionais.Instance.IdUnidadeOrganizacional, out UnidadeOrganizacional unidadeOrganizacional, true).Sucesso)
            {
                nomeEmpresa = unidadeOrganizacional.NomeRazaoSocial;
                cpfCnpj = unidadeOrganizacional.CpfCnpj;
            }

            // The order added here is the order DeploymentForm receives: Historico, Financeiro,
            // SivWin. The last two share connection string and catalog and differ only in version,
            // portal setting and module name.
            databasesInfo.Add(new DatabaseInfo(CoreDatabase.HistoricoConnections[0], sBDHistorico, histVersion, sDatabaseHistoricoDeploymentPortal, ModulosTalberia.Historico.ToString()));
            databasesInfo.Add(new DatabaseInfo(Database.MELMELINConnection, sBDMaster, finVersion, sDatabaseFinanceiroDeploymentPortal, ModulosTalberia.Financeiro.ToString()));
            databasesInfo.Add(new DatabaseInfo(Database.MELMELINConnection, sBDMaster, sivWinVersion, sDatabaseSivWinDeploymentPortal, ModulosTalberia.SivWin.ToString()));

            // Replaces CoreDatabase's connection lists with the values from Database, whose
            // getters fall back to AppSettings when nothing was assigned.
            CoreDatabase.PrincipalConnections = new[] { Database.MELMELINConnection };
            CoreDatabase.HistoricoConnections = new[] { Database.HistoricoConnection };

            try
            {
                // The deployment folder must exist before the form runs. A permission failure and
                // any other failure get separate messages, and both end the update without opening
                // the dialog.
                if (!Directory.Exists(pathExecutaveis))
                {
                    Directory.CreateDirectory(pathExecutaveis);
                }
            }
            catch (UnauthorizedAccessException uAC)
            {
                MessageBox.Show(owner, String.Format(MensagemErro.FalhaCriarDiretorioPermissao, pathExecutaveis, uAC.Message), MensagemTitulo.DiretorioFalhaAoCriar, MessageBoxButtons.OK, MessageBoxIcon.Error);
                _atualizacaoEmAndamento = false;
                return;

            }
            catch (Exception ex)
            {
                MessageBox.Show(owner, String.Format(MensagemDefeito.FalhaAoCriarDiretorio, pathExecutaveis, ex.Message), MensagemTitulo.DiretorioFalhaAoCriar, MessageBoxButtons.OK, MessageBoxIcon.Error);
                _atualizacaoEmAndamento = false;
                return;
            }

            var deployment = new DeploymentForm(Logs.LogEventViewer.SIVWinApplicationName, nomeEmpresa, cpfCnpj, pathExecutaveis, databasesInfo.ToArray(), atualizarAplicacao, sTimeOutExecucaoScript, sTimeOutExecucaoBackup);
            deployment.ShowDialog(owner);
            }
            finally
            {
                _atualizacaoEmAndamento = false;
            }
        }
    }
}
