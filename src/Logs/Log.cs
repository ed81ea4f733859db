/*
 * Writes plain-text log lines to files in two ways. A Log instance is bound to one file path: its
 * constructor moves an oversized file aside, and WriteLog then appends timestamped, tab-separated
 * lines. WriteLog reports any write failure to the Windows event log under the source "MPI". The
 * static EscreverArquivo instead builds a per-day file name in a folder it creates on demand, and
 * it discards every error.
 */
using System;
using System.Diagnostics;
using System.IO;
using Otimiza;

namespace SIV.Library.Logs
{
    [Serializable()]
    public class Log
    {
        public string Arquivo
        {
            get
            {
                return _arquivo;
            }
        }

        public DateTime DataHoraCriacao
        {
            get
            {
                return _dataHoraCriacao;
            }
        }

        private string _arquivo = string.Empty;
        /// <summary>
        /// Set from InternalDateTime.Now when the instance is created.
        /// </summary>
        private DateTime _dataHoraCriacao = InternalDateTime.Now;

        public Log(string arquivo)
        {
            _arquivo = arquivo;

            FileInfo arquivoLog = new FileInfo(_arquivo);

            // 5242880 bytes is 5 × 1024 × 1024. The size check happens only here, so a file can
            // grow past the limit for as long as one Log instance keeps writing.
            if (arquivoLog.Exists
                && arquivoLog.Length > 5242880) // Log superior a 5MB
            {
                // Example: C:\logs\app.log is renamed to C:\logs\ followed by a 14-digit
                // yyyyMMddHHmmss stamp and then app.log, which frees the original name for new
                // lines.
                arquivoLog.MoveTo(string.Format("{0}\\{1}{2}{3}",
                                                arquivoLog.DirectoryName,
                                                InternalDateTime.Now.ToString("yyyyMMddHHmmss"),
                                                Path.GetFileNameWithoutExtension(arquivoLog.Name),
                                                arquivoLog.Extension));
            }
        }

        public void WriteLog(string method, string message)
        {
            try
            {
                // The true argument opens the file in append mode and creates it if absent; a
                // missing folder throws DirectoryNotFoundException.
                StreamWriter w = new StreamWriter(_arquivo, true);
                // Format "s" is the sortable yyyy-MM-ddTHH:mm:ss pattern, so the lines sort by
                // time as text.
                w.WriteLine(String.Format("{0}\t {1}\t {2}",
                                          InternalDateTime.Now.ToString("s"),
                                          method,
                                          message));
                w.Flush();
                w.Close();
            }
            catch (DirectoryNotFoundException e)
            {
                // Errors are written to the event log and not rethrown, so the caller never learns
                // the line was lost.
                EventLog.WriteEntry("MPI",
                                    "Falha ao criar arquivo ou pasta de Log. Favor verificar o acesso à pasta abaixo." +
                                    "\n\n" + "Exception:\n" + e.InnerException +
                                    "\n" + "Mensagem:\n" + e.Message +
                                    "\n" + "Stack Trace:\n" + e.StackTrace, EventLogEntryType.Error);
            }
            catch (Exception e)
            {
                EventLog.WriteEntry("MPI",
                                    "Erro inesperado ao registrar log do MPI." +
                                    "\n\n" + "Dados:\n" + e.Data +
                                    "\n" + "Exception\n" + e.InnerException +
                                    "\n" + "Mensagem:\n" + e.Message +
                                    "\n" + "Stack Trace:\n" + e.StackTrace, EventLogEntryType.Error);
            }
        }


        public static void EscreverArquivo(string caminhoArquivo, string nomeArquivo, DateTime dataReferencia, string conteudo)
        {

            try
            {

                if (string.IsNullOrEmpty(caminhoArquivo))
                {
                    // A null or empty path falls back to a Log folder under the process's current
                    // directory, which can differ from the executable's folder.
                    caminhoArquivo = string.Format("{0}\\{1}", Environment.CurrentDirectory, "Log");
                }

                DirectoryInfo diretorioLogs = new DirectoryInfo(caminhoArquivo);

                if (!diretorioLogs.Exists)
                {
                    diretorioLogs.Create();
                }

                // Example: nomeArquivo "erros" gives yyyy-MM-dd-erros.log for dataReferencia's
                // day, so each name gets one file per day. OpenOrCreate does not truncate, and the
                // Seek to the end below makes the write append.
                FileStream arquivoLog = new FileStream(caminhoArquivo + "\\" + dataReferencia.ToString("yyyy-MM-dd")
                                                    + "-"
                                                    + nomeArquivo
                                                    + ".log", FileMode.OpenOrCreate);
                StreamWriter escritor = new StreamWriter(arquivoLog);
                arquivoLog.Seek(0, SeekOrigin.End);
                escritor.WriteLine(conteudo);
                escritor.Close();
                arquivoLog.Close();
            }

            catch (Exception)
            {

                //nem fazer ideia de como tratar esse erro, caso a criação de um arquivo tenha problemas

            }


        }
    }
}
