using System;
using System.Configuration;
using System.Linq;
using MySqlConnector;
using SIV.Library.Inspecoes;
using SIV.Library.SERPRO.Caracteristicas;
using SIV.Library.SERPRO.Relatorios.Csv;
using SIV.Library.Servicos;
using Xunit;

namespace SIV.Library.Tests
{
    /// <summary>P9 SERPRO jobs that go through a service order (J55 correction flow, J59 CSV report).</summary>
    [Collection("Start")]
    public class P9ServicoTests
    {
        public P9ServicoTests(StartFixture start) { }

        /// <summary>A SERPRO service order with its characteristics and an owner (a row of the contacts table).</summary>
        private static Servico NovaOrdemSerpro(string placa)
        {
            Guid proprietario = Guid.NewGuid();
            using (var cn = new MySqlConnection(ConfigurationManager.AppSettings["MELMELINConnectionString"]))
            {
                cn.Open();
                var cm = new MySqlCommand("INSERT INTO Principal_Contatos (Id, GrupoGerencialId, NomeRazaoSocial, CPF_CNPJ, UF) VALUES (@p0, '22222222-2222-2222-2222-222222222222', 'Dono Serpro', '12345678909', 'SP')", cn);
                cm.Parameters.AddWithValue("@p0", proprietario);
                cm.ExecuteNonQuery();
                new MySqlCommand("INSERT IGNORE INTO TabelaPortarias (Id, Portaria, Regulamento, Descricao, RegistroId, RegistroVersao) VALUES (50, '50/2000', 'RTQ', 'Portaria 50', UUID(), 0)", cn).ExecuteNonQuery();
            }
            var servico = Servico.NewServico(TipoServicoEnum.LaudoSerpro, 6, Guid.Empty);
            servico.Placa = placa;
            servico.Chassi = "9BWZZZ377VT00" + placa.Substring(3);
            servico.PortariaId = 50;
            servico.ProprietarioId = proprietario;
            servico.TipoCsvSerproId = "NORMAL";
            servico.Prisma = 3;
            servico = servico.Save();

            var caracteristica = CaracteristicaSerpro.NewCaracteristica(TipoServicoEnum.LaudoSerpro);
            caracteristica.ServicoId = servico.Id;
            caracteristica.Placa = placa;
            caracteristica.MarcaModelo = "VW/GOL";
            caracteristica.Cor = "PRATA";
            caracteristica.AnoFabricacao = 2015;
            Assert.True(CaracteristicaSerpro.TrySave(ref caracteristica).Sucesso);
            servico = Servico.GetServico(servico.Id);
            servico.CaracteristicaAnteriorSerproId = caracteristica.Id;
            servico.CaracteristicaAtualSerproId = caracteristica.Id;
            return servico.Save();
        }

        [Fact]
        public void J55_Caracteristicas_FluxoDeCorrecao()
        {
            var servico = NovaOrdemSerpro("SRP5501");
            var nova = CaracteristicaSerpro.GerarCaracteristicaParaAlteracao(servico.Id);
            Assert.Equal("SRP5501", nova.Placa);
            servico = Servico.GetServico(servico.Id);
            Assert.Equal(nova.Id, servico.CaracteristicaAtualSerproId);
            Assert.NotEqual(nova.Id, servico.CaracteristicaSubstituidaSerproId);

            CaracteristicaSerpro.CancelarCaracteristicaCorrecao(servico, nova.Id);
            Assert.False(CaracteristicaSerpro.TryGet(nova.Id, out _).Sucesso);
            Assert.Equal(StatusServico.Concluída, Servico.GetServico(servico.Id).Status);
        }

        [Fact]
        public void J59_RelatorioCsvSerpro_DataSetDeInspecaoConcluida()
        {
            var servico = NovaOrdemSerpro("SRP5901");
            var inspecao = Inspecao.NewInspecao(servico.Id, "1.0");
            inspecao.NumeroCsvSerpro = "123456789";
            inspecao.Status = StatusInspecao.Aprovada;
            Assert.True(Inspecao.TrySave(ref inspecao).Sucesso);

            var csv = CsvSerproInfo.GetCsvSerproInfo(false, servico, inspecao);
            Assert.Equal(inspecao.NumeroCsvSeproFormatado, csv.DocumentoNumero);
            var dados = csv.GetDataSetRepresentation();
            Assert.NotEmpty(dados.Tables);
            Assert.Contains(dados.Tables.Cast<System.Data.DataTable>(), t => t.Rows.Count > 0);
        }
    }
}
