/*
 * Runs the e-mail path end to end. A stored template is fetched, or created if none exists, then
 * given a tagged subject and body, saved and re-read. The tags are expanded against a new service
 * order and the result is sent to a local SMTP listener. The listener's captured message is then
 * inspected. Last, a send to a port with no listener must return an unsuccessful result instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.Text;
using SIV.Library.Core;
using SIV.Library.Listas.ObjetosEmail;
using SIV.Library.ModelosEmail;
using SIV.Library.Servicos;
using SIV.Library.UnidadeOrganizacionalDados;
using Smtp;
using Xunit;

namespace SIV.Library.Tests
{
    /// <summary>Administration: e-mail from the template through the SMTP stand-in.</summary>
    [Collection("Start")]
    public class EmailTests
    {
        public EmailTests(StartFixture start) { }

        [Fact]
        public void EmailDoModeloComTagsEFormulas()
        {
            // No template stored yet: the caller starts a new one.
            if (!ModeloEmail.TryGet(out var modelo).Sucesso)
                Assert.True(ModeloEmail.TryNew(out modelo).Sucesso);
            modelo.Assunto = "Servico da placa {Servico.Placa}";
            modelo.CorpoEmail = "Placa {Servico.Placa}: [SE(\"{Servico.ServicoNumero}=0\";\"ordem nova\";\"ordem antiga\")] {Servico.Inexistente}";
            var salvo = ModeloEmail.TrySave(ref modelo);
            Assert.True(salvo.Sucesso, salvo.Descricao);
            Assert.True(ModeloEmail.TryGet(out modelo).Sucesso);

            // The template editor offers the tag prefixes by the object they stand for.
            Assert.Equal(typeof(Servico), ObjetosEmailListValue.Get().GetFromValue("Servico"));
            Servico servico = Servico.NewServico(TipoServicoEnum.LaudoDravolin, 1, UnidadeOrganizacionalInfo.Instance.Id);
            // The plate is given in lower case, but the expanded text carries it upper-cased.
            servico.Placa = "abc1d23";
            var assunto = new StringBuilder(modelo.Assunto);
            var corpo = new StringBuilder(modelo.CorpoEmail);
            // Only the service slot among the many optional sources is filled. The builder is
            // passed by ref so the expanded text comes back in the same variable.
            EnviaEmail.ConverterTags(ref assunto, null, null, null, null, servico, null, null, null, null, null, null, null, null, null);
            EnviaEmail.ConverterTags(ref corpo, null, null, null, null, servico, null, null, null, null, null, null, null, null, null);
            Assert.Equal("Placa ABC1D23: ordem nova {Servico.Inexistente}", corpo.ToString());

            using (var smtp = new SmtpLocal())
            {
                var enviado = EnviaEmail.EnviarEmail("localhost", "siv@localhost.localdomain", "SIV", new List<string> { " cliente@exemplo.com.br " }, assunto.ToString(), corpo.ToString(),
                    "siv", "senha", smtp.Porta, new List<string>(), new List<string>(), false, MailPriority.Normal, false);
                Assert.True(enviado.Sucesso, enviado.Descricao);
                MensagemSmtp recebida = Assert.Single(smtp.Mensagens);
                Assert.Equal("cliente@exemplo.com.br", Assert.Single(recebida.Destinatarios));
                // The captured raw text must carry the expanded subject as its Subject header.
                Assert.Contains("Subject: Servico da placa ABC1D23", recebida.Texto);
                Assert.Contains("Placa ABC1D23: ordem nova", recebida.Texto);
            }

            // An unreachable server comes back as a message, not an exception.
            Assert.False(EnviaEmail.EnviarEmail("localhost", "siv@localhost.localdomain", "SIV", new List<string> { "cliente@exemplo.com.br" }, "x", "y",
                "siv", "senha", 1, new List<string>(), new List<string>(), false, MailPriority.Normal, false).Sucesso);
        }
    }
}
