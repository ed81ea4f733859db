// Stands in for an SMTP server (the one EnviaEmail sends through): listens on localhost, takes
// each message (HELO/EHLO, MAIL FROM, RCPT TO, DATA, QUIT) and keeps it, as received, in Mensagens.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Smtp
{
    public class SmtpLocal : IDisposable
    {
        private readonly TcpListener _listener;

        public SmtpLocal()
        {
            _listener = new TcpListener(IPAddress.Loopback, 0);
            _listener.Start();
            new Thread(Atender) { IsBackground = true }.Start();
        }

        public int Porta
        {
            get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
        }

        /// <summary>Mensagens recebidas: remetente, destinatários e o texto da mensagem (cabeçalhos e corpo).</summary>
        public List<MensagemSmtp> Mensagens { get; } = new List<MensagemSmtp>();

        private void Atender()
        {
            try
            {
                // Connections are served one after another on this one thread: a second client
                // waits until the first sends QUIT or closes.
                while (true)
                    using (TcpClient cliente = _listener.AcceptTcpClient())
                        Conversar(cliente.GetStream());
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        private void Conversar(Stream fluxo)
        {
            StreamReader leitor = new StreamReader(fluxo, Encoding.ASCII);
            StreamWriter escritor = new StreamWriter(fluxo, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
            escritor.WriteLine("220 localhost SMTP");
            MensagemSmtp mensagem = new MensagemSmtp();
            string linha;
            while ((linha = leitor.ReadLine()) != null)
            {
                string comando = linha.ToUpperInvariant();
                if (comando.StartsWith("EHLO") || comando.StartsWith("HELO"))
                    escritor.WriteLine("250 localhost");
                else if (comando.StartsWith("MAIL FROM:"))
                {
                    mensagem = new MensagemSmtp { Remetente = Endereco(linha) };
                    escritor.WriteLine("250 OK");
                }
                else if (comando.StartsWith("RCPT TO:"))
                {
                    mensagem.Destinatarios.Add(Endereco(linha));
                    escritor.WriteLine("250 OK");
                }
                else if (comando == "DATA")
                {
                    // DATA is taken even before MAIL FROM or RCPT TO, where an SMTP server answers
                    // such out-of-order commands with 503.
                    escritor.WriteLine("354 Fim com <CRLF>.<CRLF>");
                    StringBuilder texto = new StringBuilder();
                    while ((linha = leitor.ReadLine()) != null && linha != ".")
                        texto.AppendLine(linha.StartsWith("..") ? linha.Substring(1) : linha);
                    mensagem.Texto = texto.ToString();
                    lock (Mensagens)
                        Mensagens.Add(mensagem);
                    escritor.WriteLine("250 OK");
                }
                else if (comando == "QUIT")
                {
                    escritor.WriteLine("221 Tchau");
                    return;
                }
                else
                    escritor.WriteLine(comando == "RSET" || comando == "NOOP" ? "250 OK" : "502 Nao implementado");
            }
        }

        private static string Endereco(string linha)
        {
            return linha.Substring(linha.IndexOf(':') + 1).Trim().Trim('<', '>');
        }

        public void Dispose()
        {
            _listener.Stop();
        }
    }

    public class MensagemSmtp
    {
        public string Remetente { get; set; }

        public List<string> Destinatarios { get; } = new List<string>();

        public string Texto { get; set; }
    }
}
