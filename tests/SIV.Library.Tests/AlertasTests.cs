/*
 * Exercises the alert object through Try-style calls, each returning a result whose Sucesso flag
 * is asserted. One test takes an alert through create, read, acknowledge and delete. It uses Ativo
 * to check the active list before and after acknowledgement. The other test shows that an alert
 * with no description fails validation and is never stored.
 */
using System;
using System.Linq;
using Csla;
using SIV.Library.Alertas;
using Xunit;

namespace SIV.Library.Tests
{
    [Collection("Start")]
    public class AlertasTests
    {
        public AlertasTests(StartFixture start) { }

        /// <summary>
        /// Reloads the active list on every call and asserts the load worked, so a failed query
        /// fails the test instead of reading as "not active".
        /// </summary>
        private static bool Ativo(Guid id)
        {
            AlertaViewListInfo ativos;
            Assert.True(AlertaViewListInfo.TryGetAlertasAtivos(out ativos).Sucesso);
            return ativos.Any(a => a.Id == id);
        }

        [Fact]
        public void AlertaIsCreatedAcknowledgedAndDeleted()
        {
            Alerta alerta;
            Assert.True(Alerta.TryNew(out alerta).Sucesso);
            alerta.Descricao = "Certificado do equipamento vence em 5 dias";
            alerta.CriadoNomeMaquina = "LINHA1";
            alerta.ValidadeDataHora = DateTime.Now.AddDays(5);
            Assert.True(Alerta.TrySave(ref alerta).Sucesso);
            Guid id = alerta.Id;
            // A saved, unacknowledged alert that is valid for five more days must be listed as
            // active.
            Assert.True(Ativo(id));

            Alerta lido;
            Assert.True(Alerta.TryGet(id, out lido).Sucesso);
            Assert.Equal("LINHA1", lido.CriadoNomeMaquina);
            lido.Reconhecido = true;
            lido.ReconhecidoDataHora = DateTime.Now;
            lido.ReconhecidoUsuarioNome = ApplicationContext.User.Identity.Name;
            Assert.True(Alerta.TrySave(ref lido).Sucesso);

            Assert.True(Alerta.TryGet(id, out lido).Sucesso);
            Assert.True(lido.Reconhecido);
            Assert.Equal(StartFixture.Login, lido.ReconhecidoUsuarioNome);
            // Acknowledging takes the alert off the active list even though its validity has not
            // run out.
            Assert.False(Ativo(id));

            Assert.True(Alerta.TryDelete(id).Sucesso);
            Assert.False(Alerta.TryGet(id, out lido).Sucesso);
        }

        [Fact]
        public void AlertaWithoutDescricaoIsRefusedAndNotSaved()
        {
            Alerta alerta;
            Assert.True(Alerta.TryNew(out alerta).Sucesso);
            alerta.CriadoNomeMaquina = "LINHA1";
            alerta.ValidadeDataHora = DateTime.Now.AddDays(1);
            // The alert is already invalid before any save is tried.
            Assert.False(alerta.IsValid);
            var mensagem = Alerta.TrySave(ref alerta);
            Assert.False(mensagem.Sucesso);
            // The refusal names the missing property.
            Assert.Contains("Descricao", mensagem.Descricao);
            Alerta lido;
            // The unsaved alert's Id is looked up to confirm that nothing was written.
            Assert.False(Alerta.TryGet(alerta.Id, out lido).Sucesso);
        }
    }
}
