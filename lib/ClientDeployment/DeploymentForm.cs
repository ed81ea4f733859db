/*
 * Windows Forms dialog that shows an update target. A top label holds the company, CPF/CNPJ and
 * executables folder, a details list holds one row per database, and a bottom button closes the
 * dialog. The constructor builds the whole layout.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ClientDeployment.Library
{
    /// <summary>
    /// Diálogo de atualização: mostra a empresa, a pasta dos executáveis e cada banco com o módulo,
    /// a versão instalada e o portal de implantação de onde vem a atualização.
    /// </summary>
    public class DeploymentForm : Form
    {
        /// <summary>
        /// Details view with full-row selection. It is filled once in the constructor and fills the
        /// space left by the label and the button.
        /// </summary>
        private readonly ListView _bancos = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };

        public DeploymentForm(string applicationName, string companyName, string cpfCnpj, string executablesPath, DatabaseInfo[] databases,
                              bool updateApplication, int scriptTimeout, int backupTimeout)
        {
            Text = string.Format("{0} - Atualização", applicationName);
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(640, 280);

            Label empresa = new Label
            {
                Dock = DockStyle.Top,
                Height = 40,
                Text = string.Format("Empresa: {0} ({1})\nExecutáveis: {2}{3}", companyName, cpfCnpj, executablesPath,
                                     updateApplication ? " (atualiza também a aplicação)" : string.Empty)
            };
            _bancos.Columns.Add("Banco", 140);
            _bancos.Columns.Add("Módulo", 110);
            _bancos.Columns.Add("Versão", 90);
            _bancos.Columns.Add("Portal de implantação", 280);
            // Subitem order must match the column order: name, module, version, portal.
            foreach (DatabaseInfo banco in databases)
                _bancos.Items.Add(new ListViewItem(new[] { banco.DatabaseName, banco.Module, banco.Version, banco.DeploymentPortal }));

            // With DialogResult OK, the button closes the dialog when it is shown modally. As
            // AcceptButton, Enter also triggers it.
            Button fechar = new Button { Text = "Fechar", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            // The Fill list is added first, so docking places the top label and the bottom button
            // before it takes the remaining space.
            Controls.Add(_bancos);
            Controls.Add(empresa);
            Controls.Add(fechar);
            AcceptButton = fechar;
        }
    }
}
