/*
 * Writes entries to the Windows event log under a caller-chosen source name, first registering
 * that source in the Application log if it is not known. Information, Warning and Error are thin
 * wrappers that pick the entry type. Every failure, including lacking the rights to create a
 * source, is swallowed.
 */
using System.Diagnostics;

namespace SIV.Library.Logs
{
    public class LogEventViewer
    {
        #region Constants

        public static string MPIApplicationName = "MPI";
        public static string SIVWinApplicationName = "SIVWin";

        #endregion

        public LogEventViewer()
        {
        }

        private static void LogEntry(string nomeAplicativo, string message, EventLogEntryType logType)
        {

            EventLog eventoLog = new EventLog();

            try
            {
                if (!EventLog.SourceExists(nomeAplicativo))
                {
                    EventLog.CreateEventSource(nomeAplicativo, "Application");
                }

                eventoLog.Source = nomeAplicativo;
                eventoLog.WriteEntry(message, logType);
            }
            catch
            {
                //Sem permissão para criar o log... Ignora.
            }

        }

        public static void Information(string nomeAplicativo, string message)
        {
            LogEntry(nomeAplicativo, message, EventLogEntryType.Information);
        }

        public static void Warning(string nomeAplicativo, string message)
        {
            LogEntry(nomeAplicativo, message, EventLogEntryType.Warning);
        }

        public static void Error(string nomeAplicativo, string message, string metodo, string tela)
        {
            // Example: tela "Clientes", metodo "Salvar" and message "x" give "Ocorreu um erro na
            // tela Clientes - metodo: Salvar Erro:x", with no space after the colon.
            LogEntry(nomeAplicativo, "Ocorreu um erro na tela " + tela + " - metodo: " + metodo + " Erro:" + message,
                     EventLogEntryType.Error);
        }

    }
}
