using System;
using System.IO;

namespace Otimiza.Windows.UI.DatabaseControl.Core
{
    /// <summary>Dados comuns às telas de controle de bancos de dados.</summary>
    public static class DatabaseConnection
    {
        /// <summary>Pasta comum da máquina onde as atualizações deixam os executáveis.</summary>
        public static string CaminhoComum
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Atualizacoes"); }
        }
    }
}
