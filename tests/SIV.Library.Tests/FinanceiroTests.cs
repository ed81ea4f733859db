/*
 * Covers the money side against a shared database: payment forms and receipt items, a receipt
 * split between cash and instalments, receivables for a service order, the ERP integration queue
 * and invoice helpers. Several tests seed rows directly through Banco.Executar under their own
 * fixed numbers, so their rows do not collide. NovaOrdem saves a real service order instead, and
 * callers use the number it is given. After saving, each test reads back through list or report
 * objects, so the asserts check what was stored rather than the object in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Csla;
using SIV.Library.IntegradorErp;
using SIV.Library.Lancamentos;
using SIV.Library.NotasFiscais;
using SIV.Library.Recebimentos;
using SIV.Library.Recebimentos.FormasPagamento;
using SIV.Library.Relatorios.Lancamentos;
using SIV.Library.Servicos;
using Xunit;

namespace SIV.Library.Tests
{
    /// <summary>Money: receipts, financial entries, the ERP queue and invoices.</summary>
    [Collection("Start")]
    public class FinanceiroTests
    {
        public FinanceiroTests(StartFixture start) { }

        [Fact]
        public void RecebimentoItensEFormasPagamento()
        {
            // The current user must be allowed to fetch payment forms before one is created.
            Assert.True(FormasPagamento.CanGetObject());

            var forma = FormasPagamento.NewFormaPagamento();
            forma.Nome = "BOLETO";
            forma = forma.Save();
            Assert.True(forma.Id > 0);
            var pesquisa = FormasPagamentoPesquisa.NewFormasPagamentoPesquisa();
            pesquisa.Nome = "BOLE";
            // A partial name finds the saved form, and Single also requires that it is the only
            // match.
            Assert.Equal("BOLETO", FormasPagamentoViewListInfo.Get(pesquisa.GetFilter()).Single().Nome);

            // Two items for service 39001, 70 by CHEQUE and 50 by BOLETO, so the list below sums
            // to 120.
            foreach (var valor in new[] { 70M, 50M })
            {
                var item = RecebimentoItemChild.New(39001);
                item.Valor = valor;
                item.FormaPagamento = valor == 70M ? "CHEQUE" : "BOLETO";
                Assert.True(RecebimentoItemChild.TrySave(ref item).Sucesso);
            }
            var itens = RecebimentosItemViewListInfo.ObterPorServicoId(39001);
            Assert.Equal(120M, itens.Sum(i => i.Valor));
            // The assertion expects the second listed item to be the BOLETO one, which ties the
            // list's order to the order of saving.
            Assert.Equal("BOLETO", RecebimentoItemChild.Get(itens[1].Id).FormaPagamento);

            // A payment form longer than the column is refused before the database.
            var longo = RecebimentoItemChild.New(39001);
            longo.FormaPagamento = new string('X', 51);
            Assert.False(RecebimentoItemChild.TrySave(ref longo).Sucesso);
        }

        private static Servico NovaOrdem(string placa, decimal valor)
        {
            var servico = Servico.NewServico(TipoServicoEnum.LaudoAuditoria, 6, Guid.Empty);
            servico.Placa = placa;
            // The chassis is a fixed prefix plus the plate from its fourth character on; for
            // "JJA4002" that gives "9BWZZZ377VT04002".
            servico.Chassi = "9BWZZZ377VT0" + placa.Substring(3);
            servico.Prisma = 7;
            servico.ValorServico = valor;
            // Returns the saved copy, whose Id and ServicoNumero the callers read.
            return servico.Save();
        }

        [Fact]
        public void RecebeOrdemEmDuasParcelasELeTotais()
        {
            // Two service rows share number 39101 (100 and 50). The receipt is opened on the lower
            // id, yet ValorServicos totals both rows to 150.
            Banco.Executar("INSERT INTO Servicos (ServicoNumero, AberturaDataHora, ValorServico, RegistroVersao) VALUES (39101, NOW(), 100, 0x01), (39101, NOW(), 50, 0x01)");
            int servicoId = ServicoViewListInfo.GetServicosPorServicoNumero(39101).Min(s => s.Id);
            Assert.True(Recebimento.CanAddObject());
            var recebimento = Recebimento.NewRecebimento(servicoId, 39101, DateTime.Today);
            Assert.Equal(150M, recebimento.ValorServicos);
            // Cash 30 plus instalments 70 and 50 gives 150 received against 150 of services,
            // leaving 0 to receive; TotalPrazo counts only the instalments, 120.
            recebimento.ValorDinheiro = 30M;
            foreach (var valor in new[] { 70M, 50M })
            {
                var parcela = RecebimentoItemChild.New(servicoId);
                parcela.Valor = valor;
                parcela.FormaPagamento = valor == 70M ? "CHEQUE" : "CARTAO";
                recebimento.ServicoRecebimentosItens.Add(parcela);
            }
            recebimento.Save();

            var lido = Recebimento.GetRecebimento(servicoId);
            Assert.Equal(120M, lido.TotalPrazo);
            Assert.Equal(150M, lido.TotalRecebido);
            Assert.Equal(0M, lido.TotalAReceber);
            // Cash plus two different instalment forms make the receipt report its form as
            // "DIVERSOS".
            Assert.Equal("DIVERSOS", lido.ObterFormaRecebimento());
            Assert.Equal(2, RecebimentosItemViewListInfo.ObterPorServicoId(servicoId).Count);
        }

        [Fact]
        public void ContasAReceberDoLaudoPorOs()
        {
            int os = NovaOrdem("JJA4002", 100M).ServicoNumero;
            // Two receivables for one order: 60 due in 30 days and 40 due in 10.
            Lancamento.GerarContasAReceberLaudo(os, 60M, 100M, Guid.Empty, CobrarDe.Contato, DateTime.Today.AddDays(30));
            Lancamento.GerarContasAReceberLaudo(os, 40M, 100M, Guid.Empty, CobrarDe.Contato, DateTime.Today.AddDays(10));

            var parcelas = LancamentoViewListInfo.GetReceberOs(os);
            // The list comes back 40 then 60. Even the first entry, due in 10 days, reports the
            // 30-day date, so DataUltimoRecebivel holds the latest due date across the order.
            Assert.Equal(new[] { 40M, 60M }, parcelas.Select(p => p.Valor));
            Assert.Equal(DateTime.Today.AddDays(30), parcelas[0].DataUltimoRecebivel);

            // Cancelling by order number empties the order's receivable list.
            Lancamento.CancelarLancamentosFinanceiros(os);
            Assert.Empty(LancamentoViewListInfo.GetReceberOs(os));
        }

        [Fact]
        public void GeraContasAReceberDoLaudoEListaPorValor()
        {
            Banco.Executar("INSERT INTO Servicos (ServicoNumero, AberturaDataHora, ValorServico, Placa, RegistroVersao) VALUES (40001, NOW(), 100, 'ABC1234', 0x01)");
            Lancamento.GerarContasAReceberLaudo(40001, 80M, 100M, Guid.Empty, CobrarDe.Contato, DateTime.Today.AddDays(10));

            // Given the order number as a long, this overload returns the entry raised for order
            // 40001.
            var lancamento = Lancamento.Get(40001L);
            Assert.Equal(80M, lancamento.Valor);
            Assert.Equal(100M, lancamento.ValorBruto);
            Assert.True(lancamento.Confirmado);
            Assert.Equal("Ativo", lancamento.StatusLancamentoNome);

            // The same entry can be seen from FinanceiroLibrary, queried with the order number as
            // text.
            Assert.True(FinanceiroLibrary.Lancamentos.Lancamento.GetByNumeroOS("40001", out List<FinanceiroLibrary.Lancamentos.Lancamento> lista,
                FinanceiroLibrary.Lancamentos.LancamentoSistemasEnum.SistemaVistoriador, true).Sucesso);
            Assert.Equal(80M, lista.Single().Valor);

            // Confirmed entries are listed by their confirmation date, receivables add to the balance.
            var porValor = PorValor.Get(DateTime.Today.AddDays(-1), DateTime.Today.AddDays(1), "CONFIRMADO", "RECEBER", string.Empty);
            var item = porValor.ConfirmadosList.Single(i => i.Id == lancamento.Id);
            Assert.Equal("ABC1234", item.Placa);
            Assert.Equal(DateTime.Today, item.Data.Date);
            // Saldo equals the sum of the listed confirmed values.
            Assert.Equal(porValor.ConfirmadosList.Sum(i => i.Valor), porValor.Saldo);
            Assert.NotNull(porValor.GetDataSetRepresentation().Tables["ConfirmadosItens"]);
            Assert.NotEmpty(LancamentosPorContatoViewListInfo.Get());

            // Editing a confirmed entry keeps the date it was confirmed on.
            Banco.Executar("UPDATE Lancamentos SET DataConfirmado = '2020-01-02' WHERE Id = @p0", lancamento.Id);
            // The confirmation date was moved back straight in the table; an ordinary edit and
            // save must keep it rather than reset it.
            var editado = Lancamento.Get(lancamento.Id);
            editado.Historico = "LAUDO REVISTO";
            editado.Save();
            Assert.Equal(new DateTime(2020, 1, 2), Lancamento.Get(lancamento.Id).DataConfirmado);

            // Cancelling the service order's entries takes them out of the report and of the active list.
            Lancamento.CancelarLancamentosFinanceiros(40001);
            Assert.DoesNotContain(PorValor.Get(DateTime.Today.AddDays(-1), DateTime.Today.AddDays(1), "TODOS", "TODOS", string.Empty).ConfirmadosList,
                i => i.Id == lancamento.Id);
            // The result's Sucesso is not checked here; only an empty list is required.
            FinanceiroLibrary.Lancamentos.Lancamento.GetByNumeroOS("40001", out lista, FinanceiroLibrary.Lancamentos.LancamentoSistemasEnum.Siv, true);
            Assert.Empty(lista);
        }

        [Fact]
        public void LancamentoCobraContatoOuIndicacao()
        {
            var lancamento = Lancamento.New();
            lancamento.ContatoId = Guid.NewGuid();
            lancamento.IndicacaoId = Guid.NewGuid();
            // The contact is set again after the referral, and the entry must still be invalid.
            lancamento.ContatoId = Guid.NewGuid();
            Assert.False(lancamento.IsValid);

            // A referral set after the contact breaks the rule too.
            var indicado = Lancamento.New();
            indicado.ContatoId = Guid.NewGuid();
            indicado.IndicacaoId = Guid.NewGuid();
            // The broken rule is reported against ContatoId.
            Assert.Contains(indicado.BrokenRulesCollection, r => r.Property == "ContatoId");
        }

        [Fact]
        public void FilaIntegracaoErp()
        {
            var erp = ErpServico.New();
            erp.ServicoNumero = "41001";
            erp.SistemaRemoto = FinanceiroLibrary.Lancamentos.LancamentoSistemasEnum.SisLit;
            erp.UnidadeOrganizacionalId = Parametros.ParametrosOperacionais.Instance.IdUnidadeOrganizacional;
            Assert.True(ErpServico.TrySave(ref erp).Sucesso);

            Assert.True(ErpServicoViewListInfo.TryGetByServicoPendenteIntegracao(FinanceiroLibrary.Lancamentos.LancamentoSistemasEnum.SisLit, "41001", out var pendentes).Sucesso);
            // The remote system comes back as its enum name in text.
            Assert.Equal("SisLit", pendentes.Single().SistemaRemotoValor);

            // Marked as integrated, twice on the same instance (the row version comes back each save).
            erp.ServicoIntegrado = true;
            Assert.True(ErpServico.TrySave(ref erp).Sucesso);
            // This second save on the same instance works only because the first TrySave replaced
            // erp through ref with a copy that holds the new row version.
            erp.TentativaEnvioNumero = 2;
            Assert.True(ErpServico.TrySave(ref erp).Sucesso);
            Assert.True(ErpServico.TryGet(erp.Id, out var lido).Sucesso);
            Assert.Equal(2, lido.TentativaEnvioNumero);
            ErpServicoViewListInfo.TryGetByServicoPendenteIntegracao(FinanceiroLibrary.Lancamentos.LancamentoSistemasEnum.SisLit, "41001", out pendentes);
            // Rows marked as integrated no longer count as pending.
            Assert.Empty(pendentes);

            // A stale copy is refused; so is a second row for the same service and system.
            var antigo = ErpServico.Get(erp.Id);
            erp.Usuario = "um";
            Assert.True(ErpServico.TrySave(ref erp).Sucesso);
            antigo.Usuario = "dois";
            Assert.False(ErpServico.TrySave(ref antigo).Sucesso);
            var duplicado = ErpServico.New();
            duplicado.ServicoNumero = "41001";
            duplicado.SistemaRemotoCodigo = "L";
            Assert.False(ErpServico.TrySave(ref duplicado).Sucesso);
        }

        [Fact]
        public void NotaFiscalAjudantes()
        {
            Assert.Equal(TipoEmissaoNotaEnum.NP, TipoEmissaoNotaListValue.GetEnum("NP"));
            // Assert.Throws needs the exact type, so an unknown code throws a plain Exception and
            // not a subclass.
            Assert.Throws<Exception>(() => TipoEmissaoNotaListValue.GetEnum("XX"));

            // Invoice 42001 is seeded with one service link and one description line.
            Banco.Executar("INSERT INTO NotasFiscais (Id, Numero, DataEmissao, ValorServicos, ValorTotal) VALUES (42001, 42, NOW(), 100, 90)");
            Banco.Executar("INSERT INTO ServicosNotaFiscal (NotaFiscalId, ServicoId, ValorServicos) VALUES (42001, 42001, 100)");
            Banco.Executar("INSERT INTO NotasFiscaisDescricoes (NotaFiscalId, Linha, DescricaoServico) VALUES (42001, 1, 'LINHA')");
            var notas = NFLibrary.NotasFiscais.NotaFiscalViewListInfo.GetNotaFiscalPorServicoId(42001);
            Assert.Equal(42, notas.Single().Numero);

            var nota = NF.Library.NotaFiscal.GetNotaFiscal(42001);
            Assert.Equal(42001, nota.ServicosNotaFiscal.Single().ServicoId);
            // Number 42 comes back padded to six digits.
            Assert.Equal("000042", nota.NumeroString);
            Assert.Equal(0, nota.LinhasDiponiveis);
        }

        [Fact]
        public void UltimoNumeroEDescricoesDaNotaPeloModelo()
        {
            var servico = NovaOrdem("JJA4202", 150M);
            // With no invoice linked yet, the last number is an empty string.
            Assert.Equal(string.Empty, NotaFiscalInfo.ObterUltimoNumero(servico.Id));
            Banco.Executar("INSERT INTO NotasFiscaisModelos (Id, Nome) VALUES (42002, 'PADRAO')");
            // Four template lines are inserted out of order. Only order 1 has CondicionarFrase
            // set, and its line depends on the authorisation number.
            Banco.Executar("INSERT INTO NotasFiscaisModelosDescricoes (NotaFiscalModeloId, Ordem, Descricao, CondicionarFrase) VALUES " +
                "(42002, 2, 'PLACA {Placa} NF {NotaFiscalServico}', 0), (42002, 1, 'AUTORIZACAO {AutorizacaoNumero}', 1), (42002, 3, 'OS {ServicoNumero}', 0), (42002, 4, 'SOBRA', 0)");
            Banco.Executar("INSERT INTO NotasFiscais (Id, Numero, NotaFiscalModeloId, Documento, DataEmissao) VALUES (42002, 43, 42002, 'NF', NOW())");
            // The invoice has only two description lines, so at most two template lines can be
            // placed.
            Banco.Executar("INSERT INTO NotasFiscaisDescricoes (NotaFiscalId, Linha) VALUES (42002, 1), (42002, 2)");
            Banco.Executar("INSERT INTO ServicosNotaFiscal (NotaFiscalId, ServicoId) VALUES (42002, @p0)", servico.Id);
            Assert.Equal("000043", NotaFiscalInfo.ObterUltimoNumero(servico.Id));

            // The conditional line without an authorisation is skipped; lines run out before the last template.
            var nota = NF.Library.NotaFiscal.GetNotaFiscal(42002);
            NotaFiscalInfo.MontarDescricoes(nota);
            // Order 1 is skipped for lack of an authorisation number, orders 2 and 3 fill both
            // lines, and SOBRA at order 4 finds no line left.
            Assert.Equal(new[] { "PLACA JJA4202 NF 000043", "OS " + servico.ServicoNumero }, nota.Descricoes.Select(d => d.DescricaoServico));
            // The first line's unit price is the service's value, 150.
            Assert.Equal(150M, nota.Descricoes[0].PrecoUnitario);
            Assert.Equal("SRV", nota.Descricoes[0].Unidade);
        }
    }
}
