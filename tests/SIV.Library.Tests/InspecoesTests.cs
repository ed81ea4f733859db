/*
 * Exercises inspections end to end against the shared database of the Start collection. It covers
 * the mechanised brake inspection, opening an inspection on a service order, issuing, refusing and
 * cancelling its CSV, correction and expiry, the detailed query, and sending the photographic
 * process. Most tests start from AbrirInspecao. That helper seeds rows with raw SQL through Banco,
 * saves a service order, a Processo and an inspection with a CSV, and registers the inspection
 * body and the engineer in the Portal dictionaries. The tests then drive the business objects and
 * check both what is read back from the database and what the Portal dictionaries hold. Each test
 * uses its own plate, so rows from different tests are told apart.
 */
using System;
using System.Linq;
using SIV.Library.InspecoesMecanizadas;
using Xunit;
using SIV.Library.Consultas;
using SIV.Library.Inspecoes;
using SIV.Library.Listas.ModoReconhecimentoPlaca;
using SIV.Library.Processos;
using SIV.Library.Servicos;
using SIV.Library.Usuarios;
using UgcWebReference.Library;
using UgcWebReference.Library.UgcWebService;

namespace SIV.Library.Tests
{
    /// <summary>Inspections: mechanised inspection, opening in the order, CSV issuing and cancelling, correction and expiry, detailed query, photographic process.</summary>
    [Collection("Start")]
    public class InspecoesTests
    {
        /// <summary>
        /// Taking StartFixture ties this class to the shared fixture of the collection; the
        /// instance itself is not kept.
        /// </summary>
        public InspecoesTests(StartFixture start) { }

        [Fact]
        public void InspecaoMecanizadaSalvarValidarEExcluir()
        {
            // The value returned by Banco.Executar is used as the new service order's id, the key
            // the mechanised inspection is created and fetched by.
            int servicoId = Banco.Executar("INSERT INTO Servicos (ServicoNumero, Placa, RegistroVersao) VALUES (3101, 'JJE3101', 0)");
            var mecanizada = InspecaoMecanizada.New(servicoId);
            mecanizada.NumeroEixos = 2;
            mecanizada.EficienciaFrenagemEixo1 = 80.5M;
            mecanizada.Eficiencia = 75M;
            mecanizada = mecanizada.Save();

            // Read back fresh so the next edits start from the stored values.
            mecanizada = InspecaoMecanizada.Get(servicoId);
            Assert.Equal(80.5M, mecanizada.EficienciaFrenagemEixo1);
            // A braking efficiency above 100 breaks a rule and makes the object invalid; setting
            // 60 clears it before saving.
            mecanizada.EficienciaFrenagemEixo2 = 101M;
            Assert.False(mecanizada.IsValid);
            mecanizada.EficienciaFrenagemEixo2 = 60M;
            mecanizada.Save();
            // Checked through the view list, so the value must be in the stored row and not only
            // in the object.
            Assert.Equal(60M, InspecaoMecanizadaViewListInfo.ObterPorServicoId(servicoId).Single().EficienciaFrenagemEixo2);

            // Deleting by service id leaves the view empty for that order.
            InspecaoMecanizada.Delete(servicoId);
            Assert.Empty(InspecaoMecanizadaViewListInfo.ObterPorServicoId(servicoId));
        }
        /// <summary>
        /// CPF of the engineer used by every issuing, cancelling and sending test.
        /// </summary>
        private const string CpfEngenheiro = "11122233396";

        private static readonly UsuarioAutenticado Engenheiro = new UsuarioAutenticado { Cpf = CpfEngenheiro, NomeCompleto = "Engenheiro", Crea = "123" };

        /// <summary>What the portal knows of this inspection body and of its engineer.</summary>
        private static ConsultarUsuarioDravolinRespostaDados PortalConhece()
        {
            // Registers the inspection body and, under the engineer's CPF, an active user of
            // profile 4 tied to the same body. The returned data is what CancelarCsv and
            // EnviarParaUgc take as the portal user.
            Portal.Orgaos[StartFixture.Orgao] = new OrgaoPortal { Nome = "Unidade" };
            return Portal.UsuariosDravolin[CpfEngenheiro] = new ConsultarUsuarioDravolinRespostaDados
            { UsuarioId = 77, Cpf = CpfEngenheiro, Nome = "Engenheiro", Crea = "123", PerfilId = 4, Status = "A", OrgaoCodigo = StartFixture.Orgao };
        }

        /// <summary>An authority (Dravolin) service order with its owner and vehicle, and the inspection opened on it with its CSV.</summary>
        private static Inspecao AbrirInspecao(string placa, out Servico servico)
        {
            PortalConhece();
            // INSERT IGNORE keeps the fixed ordinance row 50 from failing when an earlier call
            // already inserted it; the order points to it through PortariaId.
            Banco.Executar("INSERT IGNORE INTO TabelaPortarias (Id, Portaria, Regulamento, Descricao, RegistroId, RegistroVersao) VALUES (50, '50/2000', 'RTQ', 'Portaria 50', UUID(), 0)");
            Guid proprietario = Guid.NewGuid();
            // A fresh owner contact, so ConsultaDetalhadaPorPlaca can find it by the name Dono.
            Banco.Executar("INSERT INTO Principal_Contatos (Id, GrupoGerencialId, NomeRazaoSocial, CPF_CNPJ, UF) VALUES (@p0, '22222222-2222-2222-2222-222222222222', 'Dono', '12345678909', 'BA')", proprietario);
            // One characteristics row serves as the previous, current and CRLV characteristics of
            // the order, and its id comes back from Executar.
            int caracteristica = Banco.Executar("INSERT INTO Caracteristicas (Placa, Chassi, EspecieVeiculo, TipoVeiculo, MarcaModelo, Cor, Combustivel, AnoFabricacao, Uf, RegistroId, RegistroVersao) " +
                "VALUES (@p0, '9BWZZZ377VT004251', 'PASSAGEIRO', 'AUTOMOVEL', 'VW/GOL', 'PRATA', 'GASOLINA', 2015, 'BA', UUID(), 0)", placa);
            servico = Servico.NewServico(TipoServicoEnum.LaudoDravolin, 6, Guid.Empty);
            servico.Placa = placa;
            // The chassis ends with the plate from its fourth character on, e.g. JJE2701 gives
            // 9BWZZZ377VT02701.
            servico.Chassi = "9BWZZZ377VT0" + placa.Substring(3);
            servico.ProprietarioId = proprietario;
            servico.CaracteristicaAnteriorId = caracteristica;
            servico.CaracteristicaAtualId = caracteristica;
            servico.CaracteristicaCrlvId = caracteristica;
            servico.TipoCsvId = 1;
            servico.PortariaId = 50;
            servico.Prisma = 1;
            servico = servico.Save();

            // The process carries the OCR plate and the Votacao mode that
            // ProcessoFotograficoNoPortal later checks.
            var processo = Processo.NewProcesso("12345678000195");
            processo.PlacaOCR = placa;
            processo.PlacaModoReconhecimento = ModoReconhecimentoPlacaEnum.Votacao;
            processo = processo.Save();

            // CriarCsvUgc is called before the first save, so the saved inspection already has the
            // portal CSV whose id keys Portal.Csvs in later checks.
            var inspecao = Inspecao.NewInspecao(servico.Id, "1.0");
            inspecao.CriarCsvUgc();
            inspecao.ProcessoId = processo.Id;
            inspecao.SituacaoVeiculo = SituacaoVeiculoInspecao.Aprovado;
            // TrySave takes the inspection by ref, so the returned variable is the saved instance.
            Assert.True(Inspecao.TrySave(ref inspecao).Sucesso);
            return inspecao;
        }

        [Fact]
        public void AbrirInspecaoNaOrdem()
        {
            Servico servico;
            var inspecao = AbrirInspecao("JJE2601", out servico);
            // Read with the second argument true; InspecoesAbertasVencemEmLote shows that such a
            // read can report an old authority inspection as Vencida.
            Assert.Equal(StatusInspecao.Aberta, Inspecao.GetInspecao(inspecao.Id, true).Status);
            Assert.Equal(inspecao.Id, InspecaoListInfo.GetInspecaoListInfo(servico.Id).Single().Id);
            var vista = InspecaoViewListInfo.GetPorServicoId(servico.Id).Single();
            Assert.Equal("JJE2601", vista.Placa);
            Assert.Equal(inspecao.DravolinCsvNumero, vista.DravolinCsvNumero);
            // The same row through the filtered and ordered form of the view query.
            Assert.Equal(inspecao.Id, InspecaoViewListInfo.Get("ServicoId = " + servico.Id, "Id DESC", 1, 10).Single().Id);
            Assert.Equal(inspecao.Id, InspecaoViewListInfo.GetAbertaPorServicoId(servico.Id).Single().Id);

            // A second inspection of the order is its newest one.
            var nova = Inspecao.NewInspecao(servico.Id, "1.0");
            // A second inspection on the same order, saved without a CSV or process.
            Assert.True(Inspecao.TrySave(ref nova).Sucesso);
            var inspecoes = InspecaoListInfo.GetInspecaoListInfo(servico.Id);
            // UltimaInspecaoRealizada is true only for the newest inspection of the order.
            Assert.True(inspecoes.UltimaInspecaoRealizada(nova.Id));
            Assert.False(inspecoes.UltimaInspecaoRealizada(inspecao.Id));

            // Both inspections are deleted, so the order ends with none in the view.
            Inspecao.DeleteInspecao(nova.Id);
            Inspecao.DeleteInspecao(inspecao.Id);
            Assert.Empty(InspecaoViewListInfo.GetPorServicoId(servico.Id));
        }

        [Fact]
        public void EmitirECancelarCsv()
        {
            Servico servico;
            var inspecao = AbrirInspecao("JJE2701", out servico);
            // The document status moves from NaoEncontrado before issuing, to AguardandoPrazo
            // after issuing, to CanceladaDesativada after cancelling.
            Assert.Equal(StatusDocumentoDravolin.NaoEncontrado, inspecao.VerificarStatusDocumentoDravolin());

            // Issuing approves the inspection, concludes the service order and stores the
            // emission, with the current plate, on the portal CSV.
            inspecao.ProcessarEmissaoCsv(StartFixture.Orgao, Engenheiro, servico, Guid.Empty);
            Assert.Equal(StatusInspecao.Aprovada, inspecao.Status);
            Assert.Equal(StatusServico.Concluída, Servico.GetServico(servico.Id).Status);
            Assert.Equal("JJE2701", Portal.Csvs[inspecao.UgcCsvId].Emissao.CaracteristicaAtualPlaca);
            Assert.Equal(StatusDocumentoDravolin.AguardandoPrazo, inspecao.VerificarStatusDocumentoDravolin());

            // Reloaded so the cancel works on the stored, approved inspection.
            inspecao = Inspecao.GetInspecao(inspecao.Id, true);
            inspecao.CancelarCsv(StartFixture.Orgao, Engenheiro, PortalConhece(), "Erro de digitação", Servico.GetServico(servico.Id));
            Assert.Equal(StatusInspecao.Cancelada, Inspecao.GetInspecao(inspecao.Id, true).Status);
            Assert.Equal(StatusDocumentoDravolin.CanceladaDesativada, inspecao.VerificarStatusDocumentoDravolin());
            // Cancelling the CSV puts the order back to Ativa.
            Assert.Equal(StatusServico.Ativa, Servico.GetServico(servico.Id).Status);
        }

        [Fact]
        public void EngenheiroDeOutroOrgaoNaoEmite()
        {
            Servico servico;
            var inspecao = AbrirInspecao("JJE2702", out servico);
            // A second active user of profile 4 whose body code is one more than the inspection
            // body passed in.
            Portal.UsuariosDravolin["99988877766"] = new ConsultarUsuarioDravolinRespostaDados { Cpf = "99988877766", PerfilId = 4, Status = "A", OrgaoCodigo = StartFixture.Orgao + 1, Nome = "Outro" };
            // The error message names that user, and nothing is written to the portal CSV's
            // emission.
            var erro = Assert.Throws<Exception>(() => inspecao.ProcessarEmissaoCsv(StartFixture.Orgao, new UsuarioAutenticado { Cpf = "99988877766" }, servico, Guid.Empty));
            Assert.Contains("Outro", erro.Message);
            Assert.Null(Portal.Csvs[inspecao.UgcCsvId].Emissao);
        }

        [Fact]
        public void CsvAceitoNaoSeCancela()
        {
            Servico servico;
            var inspecao = AbrirInspecao("JJE2703", out servico);
            inspecao.ProcessarEmissaoCsv(StartFixture.Orgao, Engenheiro, servico, Guid.Empty);
            // Status A on the portal CSV marks it accepted; cancelling then throws the CSVAceito
            // alert and the inspection stays Aprovada.
            Portal.Csvs[inspecao.UgcCsvId].Status = "A";
            var erro = Assert.Throws<Exception>(() => inspecao.CancelarCsv(StartFixture.Orgao, Engenheiro, PortalConhece(), "Desistência", Servico.GetServico(servico.Id)));
            Assert.Equal(SIVWinMensagens.MensagemAlerta.CSVAceito, erro.Message);
            Assert.Equal(StatusInspecao.Aprovada, Inspecao.GetInspecao(inspecao.Id, true).Status);
        }

        [Fact]
        public void CorrecaoEValidade()
        {
            Servico servico;
            var inspecao = AbrirInspecao("JJE2801", out servico);
            inspecao.ProcessarEmissaoCsv(StartFixture.Orgao, Engenheiro, servico, Guid.Empty);
            // An authority CSV is valid 30 days from the process opening.
            Assert.Equal(DateTime.Today.AddDays(30), inspecao.InspecaoVencimentoData.Date);
            // An issued authority CSV allows a correction.
            Assert.True(inspecao.PermiteCorrecao);

            // Reloaded because issuing changed the order's status.
            servico = Servico.GetServico(servico.Id);
            var correcao = Inspecao.NewInspecao(servico.Id, "1.0");
            // Starting a correction puts the original in EmCorrecao and saves the new inspection
            // flagged as a CSV correction with the original's process.
            Inspecao.IniciarCorrecao(inspecao, correcao, servico.Id, TipoServicoEnum.LaudoDravolin);
            Assert.Equal(StatusInspecao.EmCorrecao, Inspecao.GetInspecao(inspecao.Id, true).Status);
            correcao = Inspecao.GetInspecao(correcao.Id, true);
            Assert.True(correcao.CsvCorrecao);
            Assert.Equal(inspecao.ProcessoId, correcao.ProcessoId);

            // Cancelling the correction returns the original to Aprovada.
            correcao.CancelarCorrecao(Servico.GetServico(servico.Id));
            Assert.Equal(StatusInspecao.Aprovada, Inspecao.GetInspecao(inspecao.Id, true).Status);
        }

        [Fact]
        public void InspecoesAbertasVencemEmLote()
        {
            Servico servico;
            var inspecao = AbrirInspecao("JJE2802", out servico);
            // Moves the opening two days back, far enough for an open authority inspection to
            // count as expired.
            Banco.Executar("UPDATE Inspecoes SET AberturaDataHora = @p0 WHERE Id = @p1", DateTime.Today.AddDays(-2), inspecao.Id);
            // Read as an authority inspection it expires at once; stored, it expires in the bulk update.
            Assert.Equal(StatusInspecao.Vencida, Inspecao.GetInspecao(inspecao.Id, true).Status);
            Assert.Equal(StatusInspecao.Aberta, Inspecao.GetInspecao(inspecao.Id, false).Status);
            // The bulk update writes Vencida to the stored row, which the view then shows.
            Inspecao.AtualizarStatusInspecoesVencidasDravolin();
            Assert.Equal(StatusInspecao.Vencida, InspecaoViewListInfo.GetPorServicoId(servico.Id).Single().Status);
        }

        [Fact]
        public void ConsultaDetalhadaPorPlaca()
        {
            Servico servico;
            var inspecao = AbrirInspecao("JJE2901", out servico);
            var consulta = ConsultaDetalhada.NewConsultaDetalhada();
            // Only JE2901, part of the plate, is given and still finds the order.
            consulta.OsPlacaVeiculo = "JE2901";
            var linha = consulta.Consultar(10).Single();
            Assert.Equal(servico.ServicoNumero, linha.OsNumero);
            Assert.Equal("Dono", linha.ProprietarioNomeRazaoSocial);
            Assert.Equal("VW/GOL", linha.CaracteristicaMarcaModelo);
            // A typed date that does not exist is refused; the text and the bound in the filter stay as they were.
            consulta.OsDataAberturaDe = "01/01/2000";
            consulta.OsDataAberturaAte = "12/12/2099";
            Assert.ThrowsAny<FormatException>(() => consulta.OsDataAberturaDe = "30/02/2020");
            Assert.ThrowsAny<FormatException>(() => consulta.OsDataAberturaAte = "30/02/2020");
            Assert.Equal("01/01/2000 12/12/2099", consulta.OsDataAberturaDe + " " + consulta.OsDataAberturaAte);
            // The kept bounds, 2000 to 2099, still filter and return the same order.
            Assert.Equal(servico.ServicoNumero, consulta.Consultar(10).Single().OsNumero);

            // GetByNumeroCsvSerpro then finds the row from 8 of the 12 stored digits.
            Banco.Executar("UPDATE Inspecoes SET NumeroCsvSerpro = '290129012901' WHERE Id = @p0", inspecao.Id);
            Assert.Equal(servico.ServicoNumero, ConsultaDetalhadaViewListInfo.GetByNumeroCsvSerpro("29012901", 10).Single().OsNumero);
            // A SERPRO procedure scope on the order, for the authority scope searched by.
            Guid escopo = Guid.NewGuid();
            // Three rows: the scope, a procedure pointing to it with ordinance 50, and the link of
            // that procedure to the order.
            Banco.Executar("INSERT INTO SivWin_TabelaEscopoSerpro (Id, Codigo, Nome) VALUES (@p0, 2901, 'Escopo 2901'); " +
                "INSERT INTO SivWin_ProcedimentosEscoposSerpro (Id, TipoCsvId, PortariaId, TipoVeiculoId, EscopoDravolinId) VALUES (@p1, 'INICIAL', 50, UUID(), @p0); " +
                "INSERT INTO SivWin_ProcedimentosEscopoServicoSerpro (Id, ServicoId, ProcedimentoEscopoId) VALUES (UUID(), @p2, @p1)", escopo, Guid.NewGuid(), servico.Id);
            // Read from the view first: a failing Consultar opens a modal message box.
            Assert.Equal(escopo.ToString(), Banco.Valor("MELMELIN", "SELECT EscopoDravolinId FROM ViewConsultaDetalhada WHERE ServicoId = @p0", servico.Id).ToString());
            // A fresh query filtered by the scope alone.
            consulta = ConsultaDetalhada.NewConsultaDetalhada();
            consulta.EscopoDravolinId = escopo;
            Assert.Equal(servico.ServicoNumero, consulta.Consultar(10).Single().OsNumero);
        }

        [Fact]
        public void ProcessoFotograficoNoPortal()
        {
            Servico servico;
            var inspecao = AbrirInspecao("JJE3001", out servico);
            // The process read back still has the Votacao mode saved by AbrirInspecao.
            var processo = Processo.GetProcesso(inspecao.ProcessoId);
            Assert.Equal(ModoReconhecimentoPlacaEnum.Votacao, processo.PlacaModoReconhecimento);
            // BeginEdit opens an edit level before the mode changes, and EnviarParaUgc is called
            // on the edited object.
            processo.BeginEdit();
            processo.PlacaModoReconhecimento = ModoReconhecimentoPlacaEnum.Confianca;
            // Sending stores the process on the portal CSV, copies the CSV's access link id to the
            // inspection, marks the process confirmed and saves the new mode.
            processo.EnviarParaUgc(StartFixture.Orgao, Engenheiro, PortalConhece(), ref inspecao);
            Assert.Equal("JJE3001", Portal.Csvs[inspecao.UgcCsvId].Processo.PlacaOCR);
            Assert.Equal(Portal.Csvs[inspecao.UgcCsvId].AcessoLinkId, inspecao.AcessoLinkId);
            Assert.True(Processo.GetProcesso(processo.Id).Confirmado);
            Assert.Equal(ModoReconhecimentoPlacaEnum.Confianca, Processo.GetProcesso(processo.Id).PlacaModoReconhecimento);

            processo = Processo.GetProcesso(processo.Id);
            // Removing takes the process off the portal CSV, clears its confirmation and sets the
            // inspection's ProcessoId to 0.
            processo.RemoverDaUgc(StartFixture.Orgao, Engenheiro, inspecao);
            Assert.Null(Portal.Csvs[inspecao.UgcCsvId].Processo);
            Assert.False(Processo.GetProcesso(processo.Id).Confirmado);
            Assert.Equal(0, Inspecao.GetInspecao(inspecao.Id, true).ProcessoId);

            // The process is no longer linked: the clean-up removes it once it is old enough.
            Banco.Executar("UPDATE Processos SET AberturaDataHora = @p0 WHERE Id = @p1", DateTime.Now.AddDays(-1), processo.Id);
            // The cutoff is three hours ago and the process was opened a day ago, so it qualifies;
            // other unlinked processes in the shared database may go too, hence at least 1.
            Assert.True(Processo.ExcluirProcessosNaoVinculados(DateTime.Now.AddHours(-3)) >= 1);
            Assert.Empty(ProcessoViewListInfo.GetPorId(processo.Id));
        }
    }
}
