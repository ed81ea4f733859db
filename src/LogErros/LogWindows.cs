/*
 * Logs through two separate paths: the Windows event log, reached through LogEntry by the
 * Information, Warning and Error wrappers, and text files in a Log folder under the current
 * directory, appended by EscreverArquivo.
 */
using System;
using System.Net.Mail;
using System.Diagnostics;
using System.IO;
using System.Collections;

namespace SIV.Library.LogErros
{
	public static class LogWindows
	{
		#region escrever no event log do windows
		private static void LogEntry (string nomeAplicativo, string message, EventLogEntryType logType)
		{
			// The source is registered under the Application log the first time a given
			// nomeAplicativo is used, which requires administrative rights.
			if (!EventLog.SourceExists (nomeAplicativo))
			{
				EventLog.CreateEventSource (nomeAplicativo, "Application");
			}

			EventLogPermission logPermission = new EventLogPermission (EventLogPermissionAccess.Administer, ".");
			logPermission.PermitOnly ();

			EventLog log = new EventLog ();
			log.Source = nomeAplicativo;
			log.WriteEntry (message, logType);
		}

		public static void Information (string nomeAplicativo, string message)
		{
			LogEntry (nomeAplicativo, message, EventLogEntryType.Information);
		}

		public static void Warning (string nomeAplicativo, string message)
		{
			LogEntry (nomeAplicativo, message, EventLogEntryType.Warning);
		}

		public static void Error (string nomeAplicativo, string message)
		{
			LogEntry (nomeAplicativo, message, EventLogEntryType.Error);
		}
		#endregion

		#region gravar erros em arquivos
		public static void EscreverArquivo(string tipo, string classe, string metodo, ArrayList conteudo)
		{
				string caminho = string.Format("{0}\\{1}", Environment.CurrentDirectory, "Log");
				DirectoryInfo di = new DirectoryInfo(caminho);

				if (!di.Exists)
				{
					di.Create();
				}

				// One file per day and tipo, named "<short date>-<tipo>.log"; slashes in the short
				// date become hyphens because they cannot appear in a file name.
				FileStream arquivo = new FileStream(caminho + "\\" + Otimiza.InternalDateTime.Now.ToShortDateString().Replace('/', '-') + "-" + tipo + ".log", FileMode.OpenOrCreate);
				StreamWriter escrever = new StreamWriter(arquivo);

				// OpenOrCreate starts at the beginning of an existing file, so seeking to the end
				// makes each call append.
				arquivo.Seek(0, SeekOrigin.End);

				escrever.WriteLine(Otimiza.InternalDateTime.Now.ToLongTimeString() + " - Classe: " + classe + " - Método: " + metodo);

				// Each item goes on its own tab-indented line under the header, and a blank line
				// follows each entry.
				foreach(Object o in conteudo)
				{
					escrever.WriteLine("\t" + o.ToString());
				}

				escrever.WriteLine();

				escrever.Close();
				arquivo.Close();
		}


		#endregion
	}
}
