/*
 * Runs SERPRO service orders end to end against the test database shared through the Start
 * collection fixture. Each test builds its order with NovaOrdemSerpro. That helper inserts an
 * owner contact and a portaria row by SQL, saves the order, saves one characteristic, and points
 * the order's previous and current characteristic ids at it. The tests then drive the correction
 * flow, build the CSV and non-conformity report data sets from an inspection, and read the
 * pending-inspection list, checking values that came from that setup. Each test uses its own
 * plate, so its rows can be told apart from those of other tests.
 */
using System;
using System.Linq;
using SIV.Library.Inspecoes;
using SIV.Library.SERPRO.Caracteristicas;
using SIV.Library.SERPRO.Defeitos;
using SIV.Library.SERPRO.Relatorios.Csv;
using SIV.Library.SERPRO.Relatorios.Defeitos;
using SIV.Library.SERPRO.Relatorios.TempoCSV;
using SIV.Library.SERPRO.Tabelas.DefeitosSerpro;
using SIV.Library.Servicos;
using Xunit;

namespace SIV.Library.Tests
{
    /// <summary>SERPRO calls that go through a service order (correction flow, CSV and non-conformity reports, pending inspections).</summary>
    [Collection("Start")]
    public class SerproServicoTests
    {
        /// <summary>
        /// The fixture parameter is unused in the body; taking it makes xUnit build the Start
        /// collection fixture before these tests run.
        /// </summary>
        public SerproServicoTests(StartFixture start) { }

        /// <summary>A SERPRO service order with its characteristics and an owner (a row of the contacts table).</summary>
        private static Servico NovaOrdemSerpro(string placa)
        {
            // Each call inserts a contact with a fresh id, so no two orders share an owner. The
            // portaria row has the fixed id 50, so it uses MySQL's INSERT IGNORE to let a later
            // call pass over the existing row.
            Guid proprietario = Guid.NewGuid();
            Banco.Executar("INSERT INTO Principal_Contatos (Id, GrupoGerencialId, NomeRazaoSocial, CPF_CNPJ, UF) VALUES (@p0, '22222222-2222-2222-2222-222222222222', 'Dono Serpro', '12345678909', 'SP')", proprietario);
            Banco.Executar("INSERT IGNORE INTO TabelaPortarias (Id, Portaria, Regulamento, Descricao, RegistroId, RegistroVersao) VALUES (50, '50/2000', 'RTQ', 'Portaria 50', UUID(), 0)");
            var servico = Servico.NewServico(TipoServicoEnum.LaudoSerpro, 6, Guid.Empty);
            servico.Placa = placa;
            // The chassis is a fixed prefix followed by the plate from index 3 on, e.g. "SRP5501"
            // ends in "5501", so each plate gives a distinct chassis.
            servico.Chassi = "9BWZZZ377VT00" + placa.Substring(3);
            servico.PortariaId = 50;
            servico.ProprietarioId = proprietario;
            servico.TipoCsvSerproId = "NORMAL";
            servico.Prisma = 3;
            // The saved order returned by Save is kept because its Id is needed by the
            // characteristic below.
            servico = servico.Save();

            var caracteristica = CaracteristicaSerpro.NewCaracteristica(TipoServicoEnum.LaudoSerpro);
            caracteristica.ServicoId = servico.Id;
            caracteristica.Placa = placa;
            caracteristica.MarcaModelo = "VW/GOL";
            caracteristica.Cor = "PRATA";
            caracteristica.AnoFabricacao = 2015;
            // TrySave takes the characteristic by ref, so caracteristica.Id read below belongs to
            // the saved record.
            Assert.True(CaracteristicaSerpro.TrySave(ref caracteristica).Sucesso);
            // The order is reloaded before the ids are set and saved again, leaving previous and
            // current both pointing at the one record.
            servico = Servico.GetServico(servico.Id);
            servico.CaracteristicaAnteriorSerproId = caracteristica.Id;
            servico.CaracteristicaAtualSerproId = caracteristica.Id;
            return servico.Save();
        }

        [Fact]
        public void Caracteristicas_FluxoDeCorrecao()
        {
            var servico = NovaOrdemSerpro("SRP5501");
            // As the asserts check, the generated record copies the plate, becomes the order's
            // current characteristic, and is not put in the substituted slot.
            var nova = CaracteristicaSerpro.GerarCaracteristicaParaAlteracao(servico.Id);
            Assert.Equal("SRP5501", nova.Placa);
            servico = Servico.GetServico(servico.Id);
            Assert.Equal(nova.Id, servico.CaracteristicaAtualSerproId);
            Assert.NotEqual(nova.Id, servico.CaracteristicaSubstituidaSerproId);

            // Cancelling the correction removes the new record, so TryGet fails, and leaves the
            // order in status Concluída.
            CaracteristicaSerpro.CancelarCaracteristicaCorrecao(servico, nova.Id);
            Assert.False(CaracteristicaSerpro.TryGet(nova.Id, out _).Sucesso);
            Assert.Equal(StatusServico.Concluída, Servico.GetServico(servico.Id).Status);
        }

        [Fact]
        public void RelatorioCsvSerpro_DataSetDeInspecaoConcluida()
        {
            var servico = NovaOrdemSerpro("SRP5901");
            // The input here is an approved inspection carrying a CSV number; the report's
            // document number must equal the inspection's formatted number.
            var inspecao = Inspecao.NewInspecao(servico.Id, "1.0");
            inspecao.NumeroCsvSerpro = "123456789";
            inspecao.Status = StatusInspecao.Aprovada;
            Assert.True(Inspecao.TrySave(ref inspecao).Sucesso);

            var csv = CsvSerproInfo.GetCsvSerproInfo(false, servico, inspecao);
            Assert.Equal(inspecao.NumeroCsvSeproFormatado, csv.DocumentoNumero);
            // The data set must hold at least one table, and at least one of its tables must have
            // rows.
            var dados = csv.GetDataSetRepresentation();
            Assert.NotEmpty(dados.Tables);
            Assert.Contains(dados.Tables.Cast<System.Data.DataTable>(), t => t.Rows.Count > 0);
        }

        [Fact]
        public void RelatorioNaoConformidade_DataSetComOsDefeitosDaInspecao()
        {
            var servico = NovaOrdemSerpro("SRP5902");
            var inspecao = Inspecao.NewInspecao(servico.Id, "1.0");
            inspecao.Status = StatusInspecao.Reprovada;
            Assert.True(Inspecao.TrySave(ref inspecao).Sucesso);
            // The rows form a defect hierarchy: a one-character code is flagged as group, a
            // three-character code as element, and "8.1.1" is neither. The last assert expects "NC
            // 8.1" for item "8.1.1", so the item's element description comes from its element row.
            foreach (var codigo in new[] { "8", "8.1", "8.1.1" })
            {
                var tabela = DefeitoSerpro.New();
                tabela.Codigo = codigo;
                tabela.Descricao = "NC " + codigo;
                tabela.Grupo = codigo.Length == 1;
                tabela.Elemento = codigo.Length == 3;
                Assert.True(DefeitoSerpro.TrySave(ref tabela).Sucesso);
            }
            // Only the leaf code is recorded for the inspection, so the item table must have
            // exactly one row.
            var defeitos = DefeitoList.New();
            defeitos.IncluirDefeito("8.1.1", inspecao.Id);
            defeitos.Save();

            // The header row's plate, owner name and make/model come from the order, its contact
            // row and its characteristic, all built in NovaOrdemSerpro.
            var dados = DadosDefeito.GetNaoConformidade(servico, inspecao).GetDataSetRepresentation();
            var relatorio = dados.Tables["NaoConformidadeDataSet"].Rows[0];
            Assert.Equal("SRP5902", relatorio["Placa"]);
            Assert.Equal("Dono Serpro", relatorio["ProprietarioNome"]);
            Assert.Equal("VW/GOL", relatorio["MarcaModelo"]);
            var item = dados.Tables["NaoConformidadeItem"].Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal("8.1.1", item["NaoConformidadeCodigo"]);
            Assert.Equal("NC 8.1", item["ElementoDescricao"]);
        }

        [Fact]
        public void InspecoesPendentesSerpro_ListaAsAbertasSemCsv()
        {
            var servico = NovaOrdemSerpro("SRP5903");
            var inspecao = Inspecao.NewInspecao(servico.Id, "1.0");
            Assert.True(Inspecao.TrySave(ref inspecao).Sucesso);

            // The inspection was saved with no status or CSV number, and it must appear among the
            // pending ones. Single picks it out by InspecaoId, since other tests may leave pending
            // rows too. The colour comes from the order's characteristic.
            var pendente = InspecoesPendentesSerproList.GetTempoSISCSV().Single(p => p.InspecaoId == inspecao.Id);
            Assert.Equal("SRP5903", pendente.Placa);
            Assert.Equal(servico.ServicoNumero, pendente.ServicoNumero);
            Assert.Equal("PRATA", pendente.Cor);
        }
    }
}
