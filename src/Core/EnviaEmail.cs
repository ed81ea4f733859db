using System;
using System.Net.Mail;
using System.Text;
using System.Net;
using System.Collections.Generic;
using System.Configuration;
using System.Net.Mime;
using System.Text.RegularExpressions;
using Otimiza;
using Otimiza.Ciphering;
using Otimiza.TagManagement;
using PrincipalLibrary.Contatos;
using PrincipalLibrary.UnidadesOrganizacionais;
using SIV.Library.Caracteristicas;
using SIV.Library.Inspecoes;
using SIV.Library.Servicos;
using SIV.Library.Tabelas;
using System.Web;
using NF.Library;
using FiscalLibrary.NotaFiscal;
using OtimizaCoreSF;
using SIVWinMensagens;
using SIV.Library.Gnv;
using SIV.Library.SERPRO.Caracteristicas;
using PrincipalLibrary;
using CoreLibrary;

namespace SIV.Library.Core
{
    /// <summary>
    /// Static helpers that send notification e-mail through the configured SMTP server and fill
    /// message templates with tags and conditional formulas.
    /// </summary>
    public class EnviaEmail
    {
        /// <summary>
        /// Carrega as configurações de email do App.config
        /// </summary>
        /// <param name="destinatarios">Destinatarios a serem notificados</param>
        /// <param name="assunto">Assunto do email</param>
        /// <param name="mensagem">Conteúdo do email</param>
        /// <param name="versaoAplicacao">Versão da aplicação que está disparando o email</param>
        /// <param name="nomeAplicacao">Nome da aplicação que está disparando o email</param>
        public static Mensagem EnviarEmail(List<string> destinatarios, string assunto, string mensagem, string versaoAplicacao, string nomeAplicacao)
        {
            // Every failure path returns a new Mensagem, so a returned instance built here without
            // arguments means the message was accepted by the SMTP server.
            Mensagem retEmail = new Mensagem();
            // The "Id" setting is the key used to decrypt the SMTP password, so without it nothing
            // else can be configured and sending stops early.
            string id = ConfigurationManager.AppSettings["Id"];

            if (string.IsNullOrEmpty(id))
            {
                return new Mensagem("Não foi possível obter as informações dos parâmetros de email do arquivo de configuração do sistema.");
            }

            //Define as variáveis de envio de email
            string server = ConfigurationManager.AppSettings["ServidorSmtp"];

            // Builds the sender display name, adding " - Versão: x" only when a version is given,
            // e.g. "SIV - Versão: 2.1" or just "SIV".
            string displayName = string.Format(
                "{0}{1}",
                nomeAplicacao,
                string.IsNullOrEmpty(versaoAplicacao) ? string.Empty : string.Format(" - Versão: {0}", versaoAplicacao));

            string emailFrom = ConfigurationManager.AppSettings["EmailRemetente"];
            List<string> emailTo = new List<string>();

            //user name smtp
            string loginEmail = ConfigurationManager.AppSettings["NomeUsuario"];
            //senha do usuario
            string senhaEmail = AES.Decrypt(ConfigurationManager.AppSettings["Senha"], id, AES.AESCryptographyLevel.Bit128);
            string portaEmailstr = ConfigurationManager.AppSettings["Porta"];
            string sslEmail = ConfigurationManager.AppSettings["EnableSsl"];

            // An empty port setting falls back to 587.
            if (string.IsNullOrEmpty(portaEmailstr))
            {
                portaEmailstr = "587";
            }
            // A non-numeric "Porta" setting throws here, before any send is attempted and outside
            // the try block of the overload that sends.
            int portaEmail = Convert.ToInt32(portaEmailstr);
            // A missing "EnableSsl" setting converts to false, while any value other than "true"
            // or "false" throws.
            bool emailSSL = Convert.ToBoolean(sslEmail);

            // With no recipients the message goes to the configured default address.
            if (destinatarios == null || destinatarios.Count == 0)
            {
                emailTo.Add(ConfigurationManager.AppSettings["EmailDestinatarioPadrao"]);
            }
            else
            {
                foreach (var destinatario in destinatarios)
                {
                    emailTo.Add(destinatario);
                }
            }

            // Sends as plain text at normal priority, with no CC, BCC or attachment.
            retEmail = EnviarEmail(server, emailFrom, displayName, emailTo, assunto, mensagem, loginEmail, senhaEmail, portaEmail, new List<string>(), new List<string>(), false, MailPriority.Normal, emailSSL);

            return retEmail;
        }

        /// <summary>
        /// Carrega as configurações de email do App.config
        /// </summary>
        /// <param name="destinatario">Destinatario a ser notificado</param>
        /// <param name="assunto">Assunto do email</param>
        /// <param name="mensagem">Conteúdo do email</param>
        /// <param name="versaoAplicacao">Versão da aplicação que está disparando o email</param>
        /// <param name="nomeAplicacao">Nome da aplicação que está disparando o email</param>
        public static Mensagem EnviarEmail(string destinatario, string assunto, string mensagem, string versaoAplicacao, string nomeAplicacao)
        {
            // An empty or null address gives an empty list, which routes the message to the
            // configured default recipient.
            List<string> destinatarios = new List<string>();

            if (!string.IsNullOrEmpty(destinatario))
            {
                destinatarios.Add(destinatario);
            }

            return EnviarEmail(destinatarios, assunto, mensagem, versaoAplicacao, nomeAplicacao);
        }

        /// <summary>
        /// Sends one message and never throws for send failures; every error becomes a Mensagem
        /// built from the MensagemErro.ErroGenericoEmail format.
        /// </summary>
        public static Mensagem EnviarEmail(
            string servidorSMTP,
            string emailFrom,
            string displayName,
            List<string> emailTo,
            string assunto,
            string mensagem,
            string login,
            string senha,
            int portaEmail,
            List<string> emailToCC,
            List<string> emailToBcc,
            bool isHtml,
            MailPriority prioridade,
            bool emailSSL,
            string attachment = null, // Caminho Completo Anexo
            ContentType attachmentType = null) //Tipo Conteúdo Anexo
        {
            Mensagem ret = new Mensagem();
            try
            {
                // Disposing the message also releases the attachment's file handle.
                using (MailMessage msg = new MailMessage())
                {
                    SmtpClient smtp = new SmtpClient(servidorSMTP);
                    msg.From = new MailAddress(emailFrom, displayName);

                    foreach (var destinatario in emailTo)
                    {
                        // Addresses are trimmed because lists built from separated strings often
                        // keep surrounding spaces, which MailAddress rejects.
                        msg.To.Add(destinatario.Trim());
                    }

                    foreach (var destinatarioCC in emailToCC)
                    {
                        msg.CC.Add(destinatarioCC.Trim());
                    }

                    foreach (var destinatarioBcc in emailToBcc)
                    {
                        msg.Bcc.Add(destinatarioBcc.Trim());
                    }

                    msg.Subject = assunto;
                    msg.Body = mensagem;
                    msg.IsBodyHtml = isHtml;
                    msg.Priority = prioridade;

                    // An attachment is added only when both the path and the content type are
                    // given; otherwise it is silently skipped.
                    if (!string.IsNullOrEmpty(attachment) && attachmentType != null)
                    {
                        Attachment att = new Attachment(attachment, attachmentType);
                        msg.Attachments.Add(att);
                    }

                    smtp.Port = portaEmail;
                    smtp.Credentials = new NetworkCredential(login, senha);
                    smtp.EnableSsl = emailSSL;
                    smtp.Send(msg);
                }
            }
            catch (SmtpException smtpException)
            {
                // Known SMTP failures are told apart by matching the English exception text, so
                // they only match when the framework messages are in English.
                if (smtpException.Message.Contains("SMTP server requires a secure connection"))
                {
                    ret = new Mensagem(string.Format(MensagemErro.ErroGenericoEmail, "Configuração de email requer conexão segura (SSL)."));
                }
                else if (smtpException.Message.Contains("Client host rejected"))
                {
                    ret = new Mensagem(string.Format(MensagemErro.ErroGenericoEmail, "Configuração de email com Login ou Senha inválidos."));
                }
                else if (smtpException.Message.Contains("Unable to connect to the remote server"))
                {
                    ret = new Mensagem(string.Format(MensagemErro.ErroGenericoEmail, "Configuração de email com Servidor inacessível, verifique sua conexão com a internet."));
                }
                else if (smtpException.InnerException != null && smtpException.InnerException.Message.Contains("The remote name could not be resolved"))
                {
                    ret = new Mensagem(string.Format(MensagemErro.ErroGenericoEmail, "Configuração de email com Servidor SMTP inválido."));
                }
                else if (smtpException.Message.Contains("Recipient not accepted"))
                {
                    // Keeps the text from "Recipient not accepted" onward and removes the fixed
                    // phrases, leaving the rejected address in the message.
                    int indexStart = smtpException.Message.IndexOf("Recipient not accepted");
                    string email = smtpException.Message.Substring(indexStart);
                    email = email.Replace("Recipient not accepted...", "").Replace("Recipient not accepted", "").Replace("Domain of recipient address", "").Replace("does not exist", "");
                    ret = new Mensagem(string.Format(MensagemErro.ErroGenericoEmail, "Email " + email.Trim() + " não existe."));
                }
                else
                {
                    ret = new Mensagem(string.Format(MensagemErro.ErroGenericoEmail, smtpException.Message));
                }

                return ret;
            }
            catch (System.Security.Authentication.AuthenticationException)
            {
                // An authentication failure during the TLS handshake is reported as the server not
                // expecting SSL.
                ret = new Mensagem(string.Format(MensagemErro.ErroGenericoEmail, "Configuração de email Não requer conexão segura (SSL)."));
                return ret;
            }
            catch (Exception ex)
            {
                ret = new Mensagem(string.Format(MensagemErro.ErroGenericoEmail, ex.Message));
                return ret;
            }

            return ret;
        }

        /// <summary>
        /// Envia email para o suporte da mensagem
        /// </summary>
        /// <param name="assunto">Assunto do email</param>
        /// <param name="mensagem">Conteúdo do email</param>
        /// <param name="versaoAplicacao">Versão da aplicação que está disparando o email</param>
        /// <param name="nomeAplicacao">Nome da aplicação que está disparando o email</param>
        public static Mensagem EnviarEmailSuporte(string assunto, string mensagem, string versaoAplicacao, string nomeAplicacao)
        {
            // Uses the same default recipient as every other caller that passes no address.
            return EnviarEmail(string.Empty, assunto, mensagem, versaoAplicacao, nomeAplicacao);
        }

        /// <summary>
        /// Envia email para o suporte da mensagem
        /// </summary>
        /// <param name="assunto">Assunto do email</param>
        /// <param name="mensagem">Conteúdo do email</param>
        /// <param name="versaoAplicacao">Versão da aplicação que está disparando o email</param>
        /// <param name="nomeAplicacao">Nome da aplicação que está disparando o email</param>
        public static Mensagem EnviarEmailDesenvolvimento(string assunto, string mensagem, string versaoAplicacao, string nomeAplicacao)
        {
            return EnviarEmail(string.Empty, assunto, mensagem, versaoAplicacao, nomeAplicacao);
        }

        /// <summary>
        /// Envia email para o coordenador da equipe de suporte técnico.
        /// </summary>
        /// <param name="assunto">Assunto do email</param>
        /// <param name="mensagem">Conteúdo do email</param>
        /// <param name="versaoAplicacao">Versão da aplicação que está disparando o email</param>
        /// <param name="nomeAplicacao">Nome da aplicação que está disparando o email</param>
        public static Mensagem EnviarEmailCoordenador(string assunto, string mensagem, string versaoAplicacao, string nomeAplicacao)
        {
            return EnviarEmail(string.Empty, assunto, mensagem, versaoAplicacao, nomeAplicacao);
        }

        /// <summary>
        /// Replaces each formula of the form [SE"condition";"if true";"if false"] with the chosen
        /// branch; inner formulas are resolved first by recursion.
        /// </summary>
        private static string ProcessarFormulas(string msgAssuntoBuilder)
        {
            // HTML entities are decoded first so quotes and operators in the template can match
            // the pattern.
            string context = HttpUtility.HtmlDecode(msgAssuntoBuilder);
            bool encontrou = true;
            string pattern = "\\[SE([0-9a-zA-ZÀ-ú \\r\\n\\b{}\"/.,;:\\+\\-\\*/()|<>=!&%@#$]*)\\]";
            // The scan repeats until no formula is left, because a replacement can produce text
            // that forms a new formula.
            do
            {
                var mc = Regex.Matches(context, pattern, RegexOptions.Multiline);
                encontrou = mc.Count > 0;
                foreach (Match match in mc)
                {
                    // Removes the leading "[SE(" and the trailing ")]" so that only the three
                    // quoted arguments remain.
                    string formulaString = match.ToString().Remove(0, 4);
                    formulaString = formulaString.Remove(formulaString.Length - 2, 2);

                    formulaString = ProcessarFormulas(formulaString);

                    // Arguments are separated by the three-character sequence ";" (quote,
                    // semicolon, quote), so exactly two separators are required.
                    string patternInterno = @""""+ "[;]" + @"""";

                    var mcInterno = Regex.Matches(formulaString,  patternInterno, RegexOptions.Singleline);

                    if(mcInterno.Count == 2)
                    {
                        // The condition runs from after the opening quote up to the first
                        // separator, e.g. "1>0";"a";"b" gives 1>0.
                        string pframulaString = formulaString.Substring(1, mcInterno[0].Index - 1);
                         
                        string resultadoVerdadeiro = formulaString.Substring((mcInterno[0].Index + mcInterno[0].Length), (( mcInterno[1].Index) - (mcInterno[0].Index + mcInterno[0].Length)));
                        
                        // The false branch runs up to, but not including, the closing quote.
                        string resultadoFalso = formulaString.Substring((mcInterno[1].Index + mcInterno[1].Length), formulaString.Length -  (mcInterno[1].Index + mcInterno[1].Length + 1));

                        string resultadoSE = (formulaString);
                        // Any result greater than zero counts as true; zero and negative values
                        // choose the false branch.
                        if(Calculator.Evaluate(pframulaString) > 0)
                        {
                            resultadoSE = Calculator.EvaluateTextExpression(resultadoVerdadeiro);
                        }
                        else
                        {
                            resultadoSE = Calculator.EvaluateTextExpression(resultadoFalso);
                        }
                        formulaString = resultadoSE;
                    }
                    else
                    {
                        // A formula with any number of separators other than two stops the whole
                        // conversion with an exception.
                        throw new CalculatorFormatException(string.Format("A formula {0} está formatada de forma incorreta", formulaString));
                    }

                    // Replaces every occurrence of the same formula text at once.
                    context = context.Replace(match.ToString(), formulaString);
                }
            } while (encontrou);
            return context;
        }

        private static void AjustarCondicoes(ref StringBuilder msgAssuntoBuilder)
        {
            var resplace = ProcessarFormulas(msgAssuntoBuilder.ToString());
            // The reference is replaced with a new builder, so callers holding the old instance do
            // not see the result.
            msgAssuntoBuilder = new StringBuilder(resplace);

        }

        /// <summary>
        /// Carrega todos os objetos que podem ser passados para o sistema de tags e os converte na string desejada.
        /// </summary>
        /// <param name="msgAssuntoBuilder">String que contém as tags a serem convertidas.</param>
        /// <param name="proprietario">Proprietário do veículo que realizou o serviço, se existir.</param>
        /// <param name="contratante">Contratante que realizou o serviço, se existir.</param>
        /// <param name="condutor">Condutor que realizou o serviço, se existir.</param>
        /// <param name="inspecao">Inspecao usada no serviço, se existir.</param>
        /// <param name="servico">Serviço que está sendo finalizado.</param>
        /// <param name="nfse">Nota Fiscal de Serviço gerada no serviço, se existir.</param>
        /// <param name="orgao">Organo existente no serviço.</param>
        /// <param name="CaracteristicaAtual">Caracteristica atual para que o aplicativo envie as informações de renavan, remarcação, vinculado e restrições financeiras e administrativas.</param>
        /// <param name="caracteristicaCRLV">Caracteristica do CRLV para que o aplicativo envie as informações de renavan, remarcação, vinculado e restrições financeiras e administrativas, caso não exista esta característica ou exista mais de uma característica com o mesmo valor, será utilizada a informações do atribituo CaracteristicaAtual.</param>
        /// <param name="certificado">Certificado que o SIV irá info.</param>
        public static void ConverterTags(
            ref StringBuilder msgAssuntoBuilder,
            Contato proprietario,
            Contato contratante,
            Contato condutor,
            Inspecao inspecao,
            Servico servico,
            NotaFiscal notaFiscal,
            Nfse nfse,
            UnidadeOrganizacional orgao,
            Caracteristica caracteristicaAtual,
            CaracteristicaSerpro caracteristicaAtualSerpro,
            Caracteristica caracteristicaCRLV,
            CaracteristicaSerpro caracteristicaCRLVSerpro,
            Tabelas.TabelaCertificado.CertificadoNumero certificado,
            GNV gnv
            )
        {
            // Each object is registered under the name that templates use as its tag prefix; null
            // objects are left out, so their tags stay unfilled.
            ClassInfoCollection classInfoCollection = new ClassInfoCollection();
            if (proprietario != null)
            {
                classInfoCollection.Add(new ClassInfo("Proprietario", proprietario));
            }

            if (contratante != null)
            {
                classInfoCollection.Add(new ClassInfo("Contratante", contratante));
            }

            if (condutor != null)
            {
                classInfoCollection.Add(new ClassInfo("Condutor", condutor));
            }

            if (inspecao != null)
            {
                classInfoCollection.Add(new ClassInfo("Inspecao", inspecao));
            }

            if (servico != null)
            {
                classInfoCollection.Add(new ClassInfo("Servico", servico));
            }

            if (notaFiscal != null)
            {
                classInfoCollection.Add(new ClassInfo("Nota Fiscal", notaFiscal));
            }

            if (nfse != null)
            {
                classInfoCollection.Add(new ClassInfo("Nota Fiscal Eletronica", nfse));
            }

            if (orgao != null)
            {
                classInfoCollection.Add(new ClassInfo("Dados do Orgao", orgao));
            }

            // servico is dereferenced here without a null check, so a null service throws even
            // though it was checked above.
            if (servico.TipoServico == TipoServicoEnum.LaudoSerpro)
            {
                if (caracteristicaAtualSerpro != null)
                {
                    classInfoCollection.Add(new ClassInfo("Caracteristicas Atuais", caracteristicaAtualSerpro));
                }

                if (caracteristicaCRLVSerpro != null)
                {
                    classInfoCollection.Add(new ClassInfo("Caracteristicas do CRLV", caracteristicaCRLVSerpro));
                }
            }
            else
            {
                if (caracteristicaAtual != null)
                {
                    classInfoCollection.Add(new ClassInfo("Caracteristicas Atuais", caracteristicaAtual));
                }

                if (caracteristicaCRLV != null)
                {
                    classInfoCollection.Add(new ClassInfo("Caracteristicas do CRLV", caracteristicaCRLV));
                }
            }

            if (certificado != null)
            {
                classInfoCollection.Add(new ClassInfo("Certificado", certificado));
            }

            if (gnv != null)
            {
                classInfoCollection.Add(new ClassInfo("GNV", gnv));
            }

            // Tags are filled before formulas are evaluated, so conditions can compare the
            // filled-in values.
            TagManager.Convert(msgAssuntoBuilder, classInfoCollection);
            AjustarCondicoes(ref msgAssuntoBuilder);
        }
    }
}
