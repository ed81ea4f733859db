/*
 * Covers the life of a general service order against the shared test database. NovaOrdem builds an
 * unsaved LaudoAuditoria order with a plate, a chassis made from the plate, a prisma and a value.
 * Each test then saves the order and checks numbering, lookups, cancellation, the return deadline,
 * invoice linking, the pending value, authorisation from the portal and the scope price tables.
 * Authorisation replies come from the Portal dictionaries, which the test fills itself, keyed by
 * authorisation number.
 */
using System;
using System.Linq;
using SIV.Library.ProcedimentosEscopos;
using SIV.Library.ProcedimentosEscoposIndicacoes;
using SIV.Library.ProcedimentosEscoposServicos;
using SIV.Library.Servicos;
using UgcWebReference.Library;
using UgcWebReference.Library.UgcWebService;
using Xunit;

namespace SIV.Library.Tests
{
    /// <summary>Service orders: open, save, find, cancel, life cycle, pending value, portal authorisation, scope prices.</summary>
    [Collection("Start")]
    public class ServicosTests
    {
        public ServicosTests(StartFixture start) { }

        /// <summary>
        /// The chassis is a fixed prefix plus the plate from index 3 on, e.g. "JJA2101" ends in
        /// "2101". The order is returned unsaved, so callers can still change it before the save.
        /// </summary>
        private static Servico NovaOrdem(string placa, decimal valor)
        {
            var servico = Servico.NewServico(TipoServicoEnum.LaudoAuditoria, 6, Guid.Empty);
            servico.Placa = placa;
            servico.Chassi = "9BWZZZ377VT0" + placa.Substring(3);
            servico.Prisma = 7;
            servico.ValorServico = valor;
            return servico;
        }

        [Fact]
        public void AbrirSalvarBuscarPorNumeroECancelar()
        {
            var servico = NovaOrdem("JJA2101", 150M);
            servico.TipoCsvId = 2;
            // Scope names are given in mixed case but read back upper-cased, in the order they
            // were added.
            servico.Escopos.AddEscopo(1, "Instalacao de sistema GNV");
            servico.Escopos.AddEscopo(2, "Retirada de sistema GNV");
            Assert.True(Servico.TrySave(ref servico).Sucesso);
            // The save assigns a positive ServicoNumero, which is the key for the lookups below.
            Assert.True(servico.ServicoNumero > 0);

            var lida = Servico.GetServicoByNumero(servico.ServicoNumero);
            Assert.Equal(servico.Id, lida.Id);
            Assert.Equal(new[] { "INSTALACAO DE SISTEMA GNV", "RETIRADA DE SISTEMA GNV" }, lida.Escopos.Select(e => e.EscopoNome));
            Assert.Equal(StatusServico.Ativa, lida.Status);
            Assert.Contains("JJA2101", ServicosAbertosPlacaListValue.Get().Select(p => p.Value));

            // Saved again, the order keeps the user who approved its divergences.
            Guid aprovador = Guid.NewGuid();
            lida.AprovouDivergenciasBin = true;
            lida.AprovouDivergenciasUsuarioId = aprovador;
            lida.AprovouDivergenciasUsuarioNome = "Aprovador";
            Assert.True(Servico.TrySave(ref lida).Sucesso);
            Assert.Equal(aprovador, Servico.GetServicoByNumero(servico.ServicoNumero).AprovouDivergenciasUsuarioId);

            // The reason is stored and shown on the view row. A reason made only of a space makes
            // CancelarServico throw a ValidationException.
            lida.CancelarServico("Cliente desistiu");
            var cancelada = ServicoViewListInfo.GetServicosPorServicoNumero(servico.ServicoNumero).Single();
            Assert.Equal(StatusServico.Cancelada, cancelada.Status);
            Assert.Equal("Cliente desistiu", cancelada.CanceladoMotivo);
            Assert.Throws<Csla.Validation.ValidationException>(() => lida.CancelarServico(" "));
        }

        [Fact]
        public void CicloDeVida()
        {
            var servico = NovaOrdem("JJA2201", 80M);
            servico.Prisma = 41;
            servico = servico.Save();
            // Once an order with prisma 41 is saved, the next prisma must be 42.
            Assert.Equal(42, Servico.ObterProximoPrisma());

            // The return limit: 30 days after opening, moved past a weekend, at the day's last second.
            servico.AberturaDataHora = new DateTime(2020, 1, 3);
            // The opening day plus 30 days falls on a Sunday. The limit therefore moves forward
            // one day to the Monday that the assert expects, at 23:59:59.
            Assert.Equal(new DateTime(2020, 2, 3, 23, 59, 59), servico.DataLimiteRetorno);
            servico = servico.Save();
            // The limit is long past, so the overdue sweep must cancel this saved order.
            Servico.AtualizarStatusServicosVencidos();
            Assert.Equal(StatusServico.Cancelada, ServicoViewListInfo.GetServicosPorId(servico.Id).Single().Status);

            // The invoice row is inserted by SQL with the fixed id 22001. Linking and unlinking
            // are each done on a freshly loaded order.
            Banco.Executar("INSERT INTO NotasFiscais (Id, Numero, ValorServicos, ValorTotal) VALUES (22001, 501, 80, 80)");
            servico = Servico.GetServico(servico.Id);
            servico.VincularNotaFiscal(22001);
            Assert.Equal(servico.Id, ServicoViewListInfo.GetServicosPorNotaFiscalId(22001).Single().Id);
            servico = Servico.GetServico(servico.Id);
            servico.DesvincularNotaFiscal();
            Assert.Empty(ServicoViewListInfo.GetServicosPorNotaFiscalId(22001));
        }

        [Fact]
        public void ValorPendenteSemLancamentos()
        {
            var servico = NovaOrdem("JJA2301", 120M).Save();
            decimal pendente, liquido;
            // With no entries against the order, both the net value and the pending value equal
            // the full order value of 120.
            Assert.True(Servico.CalcularValorPendenteOS(servico, out pendente, out liquido).Sucesso);
            Assert.Equal(120M, liquido);
            Assert.Equal(120M, pendente);
        }

        [Fact]
        public void DefinirAutorizacaoDoPortal()
        {
            // The dictionaries stand for the portal's answers for number 240001: an authorisation
            // valid for ten more days and two scopes with CSV types 1 and 2.
            Portal.Autorizacoes[240001] = new ConsultarAutorizacaoRespostaDados2
            { AutorizacaoNumero = 240001, Descricao = "ALTERACAO DE CARROCARIA", Status = "A", ValidadeData = DateTime.Today.AddDays(10) };
            Portal.EscoposAutorizacao[240001] = new[] {
                new ListarEscoposAutorizacaoRespostaDados { IdEscopo = 3, DescricaoEscopo = "Modificacao de carrocaria", IdTipoCsv = 1 },
                new ListarEscoposAutorizacaoRespostaDados { IdEscopo = 1, DescricaoEscopo = "Instalacao GNV", IdTipoCsv = 2 } }.ToList();

            var servico = NovaOrdem("JJA2401", 100M);
            // A number typed in: the expiry is not known yet.
            servico.DefinirAutorizacao(new ConsultarAutorizacaoRespostaDados2 { AutorizacaoNumero = 240001, Descricao = "ALTERACAO" }, Guid.Empty);
            Assert.Equal(240001, servico.AutorizacaoNumero);
            Assert.Equal(2, servico.TipoCsvId);
            Assert.Equal(new[] { 3, 1 }, servico.Escopos.Select(e => e.EscopoId));

            // The expiry is learnt from the portal only while it is unknown.
            Assert.True(servico.ValidarVinculoAutorizacao(Guid.Empty));
            Assert.Equal(DateTime.Today.AddDays(10), servico.AutorizacaoDataVencimento);
            Assert.False(servico.ValidarVinculoAutorizacao(Guid.Empty));

            servico.RemoverAutorizacao();
            Assert.Equal(0, servico.AutorizacaoNumero);
            // An authorisation the portal does not hold leaves the order without one.
            Assert.ThrowsAny<Exception>(() => servico.DefinirAutorizacao(new ConsultarAutorizacaoRespostaDados2 { AutorizacaoNumero = 249999 }, Guid.Empty));
            Assert.Equal(0, servico.AutorizacaoNumero);
        }

        [Fact]
        public void TabelaDePrecosDosEscopos()
        {
            // Portaria 25 and scope 2501 are inserted by SQL. Vehicle type 14 must already exist,
            // with the name CAMINHAO asserted below.
            Banco.Executar("INSERT INTO TabelaPortarias (Id, Portaria, Regulamento, Descricao, RegistroId, RegistroVersao) VALUES (25, '25/2020', 'RTQ', 'Portaria 25', UUID(), 0)");
            Banco.Executar("INSERT INTO TabelaEscoposDravolin (Id, TipoCsvId, Descricao) VALUES (2501, 1, 'MODIFICACAO')");
            var escopo = ProcedimentoEscopo.New();
            escopo.TipoCsvId = 1; escopo.PortariaId = 25; escopo.TipoVeiculoId = 14;
            escopo.EscopoDravolinId = 2501; escopo.EscopoInmetroId = 2;
            escopo.EscopoMELMELINDescricao = "Modificacao de carrocaria"; escopo.Procedimentos = "Inspecao visual";
            escopo.Valor = 90M; escopo.ValorMinimo = 70M;
            escopo = escopo.Save();
            Assert.Equal(90M, ProcedimentoEscopo.Get(escopo.Id).Valor);
            var linha = ProcedimentoEscopoViewListInfo.ObterPorProcedimentoEscopoId(escopo.Id).Single();
            Assert.Equal("CAMINHAO", linha.TipoVeiculoNome);
            Assert.Contains(ProcedimentoEscopoListValue.Get("CAMINHAO"), p => p.Key == escopo.Id);

            var indicacaoId = Guid.NewGuid();
            Banco.Executar("INSERT INTO Indicacoes (Id, Nome_RazaoSocial) VALUES (@p0, 'DESPACHANTE 25')", indicacaoId.ToString());
            var preco = ProcedimentoEscopoIndicacao.New();
            preco.IndicacaoId = indicacaoId; preco.ProcedimentoEscopoId = escopo.Id; preco.Valor = 80M; preco.ValorMinimo = 75M;
            Assert.True(ProcedimentoEscopoIndicacao.TrySave(ref preco).Sucesso);
            ProcedimentoEscopoIndicacaoViewListInfo precos;
            // The Try result is not asserted; precos is read directly, and it must hold one row
            // carrying the referral's name.
            ProcedimentoEscopoIndicacaoViewListInfo.TryGetByIndicacaoProcedimento(indicacaoId, escopo.Id, out precos);
            Assert.Equal("DESPACHANTE 25", precos.Single().Nome_RazaoSocial);
            // A second price for the same referral and procedure is refused, and the message
            // checked below is returned in Descricao.
            var repetido = ProcedimentoEscopoIndicacao.New();
            repetido.IndicacaoId = indicacaoId; repetido.ProcedimentoEscopoId = escopo.Id; repetido.Valor = 85M;
            Assert.Contains("Já existe um registro dessa indicação", ProcedimentoEscopoIndicacao.TrySave(ref repetido).Descricao);

            // An order carries the scope procedure; its view gives the procedure's price.
            var servico = NovaOrdem("JJA2501", 90M);
            // The child is built from 0 and the procedure id; the order's view row must then give
            // the procedure's own price of 90.
            servico.ProcedimentoEscopoServico.Add(ProcedimentoEscopoServicoChild.New(0, escopo.Id));
            servico = servico.Save();
            Assert.Equal(90M, ProcedimentoEscopoServicoViewListInfo.ObterPorServicoId(servico.Id).Single().Valor);
            // Taking the scope off the saved order deletes its row.
            servico.ProcedimentoEscopoServico.RemoveAt(0);
            // The order returned by the previous save is the one edited, so the removal acts on
            // the stored child, and saving removes its row.
            servico = servico.Save();
            Assert.Empty(ProcedimentoEscopoServicoViewListInfo.ObterPorServicoId(servico.Id));
        }
    }
}
