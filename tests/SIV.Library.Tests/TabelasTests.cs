/*
 * These tests cover the reference tables and their lists: insert-if-missing lookups, numbering and
 * cancelling of certificates, portarias with per-vehicle-type values, laudo templates and
 * subgroups, and observations. Fixed ids such as 5001, 900 and 3001 keep each test's rows apart in
 * the shared database. Several tests check database-side refusals: a duplicate key or a stale row
 * version makes Save throw DataPortalException, with a DatabaseValidationException as its
 * BusinessException.
 */
using System;
using System.IO;
using System.Linq;
using Csla;
using SIV.Library.Tabelas.Bancos;
using SIV.Library.Tabelas.TabelaCarrocarias;
using SIV.Library.Tabelas.TabelaCertificado;
using SIV.Library.Tabelas.TabelaCombustiveis;
using SIV.Library.Tabelas.TabelaEscoposInmetro;
using SIV.Library.Tabelas.TabelaFormaPagamento;
using SIV.Library.Tabelas.TabelaLaudoGrupos.LaudoSubGrupos;
using SIV.Library.Tabelas.TabelaLaudos.LaudoSubGrupos;
using SIV.Library.Tabelas.TabelaMarcasModelosVersoes;
using SIV.Library.Tabelas.TabelaObservacoes;
using SIV.Library.Tabelas.TabelaPortarias;
using SIV.Library.Tabelas.TabelaRelatorios;
using SIV.Library.Tabelas.TabelaTiposCsv;
using Xunit;

namespace SIV.Library.Tests
{
    /// <summary>Tables and lists: reference tables, certificate numbers, portarias, laudo subgroups.</summary>
    [Collection("Start")]
    public class TabelasTests
    {
        /// <summary>
        /// The constructor only takes the collection fixture, whose set-up runs before any test
        /// here.
        /// </summary>
        public TabelasTests(StartFixture start) { }

        [Fact]
        public void TabelasDeReferencia_InsereSeFaltarEListaValores()
        {
            // A missing id is inserted; an existing one keeps its stored description.
            Assert.Equal("CACAMBA", Carrocaria.InsertIfNotExists(5001, "CACAMBA").Descricao);
            // The second call finds id 5001 and returns it as stored, ignoring "OUTRA".
            Assert.Equal("CACAMBA", Carrocaria.InsertIfNotExists(5001, "OUTRA").Descricao);
            Assert.Equal("CACAMBA", CarrocariaListValue.GetCarrocariaListValue("Selecione").Value(5001));

            MarcaModeloVersao.InsertIfNotExists(7001, "VW/GOL 1.0");
            Assert.Equal("VW/GOL 1.0", MarcaModeloVersao.GetMarcaModeloVersao(7001).Descricao);
            Assert.True(MarcaModeloVersaoViewListInfo.TryGetPorDescricao("VW/GOL 1.0", out var marcas).Sucesso);
            Assert.Equal(7001, marcas.Single().Id);

            // Outside the laudo geral the "N/A" fuel is left out; for a trailer it stays.
            Assert.DoesNotContain(CombustivelListValue.GetCombustivelListValue(false, ""), p => p.Value == "N/A");
            Assert.Contains(CombustivelListValue.GetCombustivelListValue(true, "REBOQUE"), p => p.Value == "N/A");

            Assert.True(FormaPagamentoNameValueList.GetFormaPagamentoNameValueList().Any(p => p.Key == "DINHEIRO"));
            Assert.Equal("ITAU UNIBANCO S.A.", BancoViewListInfo.ObterPorNome("ITAU").Single().Nome);
            Assert.Equal(CaracteristicaTipos.Gnv, TipoCsvInfo.GetTipoCsvInfo(2).CaracteristicasTipo);
            Assert.Equal(2, EscopoInmetroListValue.Get(string.Empty, 2, 1).Count);
            Assert.Equal("CPSV", TipoCertificadoListValue.GetCodigo(TipoCertificado.CPSV));
        }

        [Fact]
        public void NumeroCertificado_ProximoDuasVezesECancelaUm()
        {
            int[] numeros = new int[2];
            // Each round asks for the next number before saving. The second round therefore sees
            // the first one stored and gets exactly one more; if the first got 100, the second
            // gets 101.
            for (int i = 0; i < 2; i++)
            {
                var certificado = CertificadoNumero.New(900 + i);
                numeros[i] = certificado.ObterProximoNumeroCertificado();
                certificado.EmitidoDataHora = DateTime.Now;
                certificado.Save();
            }
            Assert.Equal(numeros[0] + 1, numeros[1]);

            // Cancelling is done by certificate number, and the reason is stored with it.
            CertificadoNumero.CancelarCertificado(numeros[0], "Erro de digitação");

            var cancelado = CertificadoNumero.Get(numeros[0]);
            Assert.True(cancelado.Cancelado);
            Assert.Equal("Erro de digitação", cancelado.CanceladoMotivo);
            // Service 900's only certificate is cancelled, so it has no approved one, while
            // service 901's stands.
            Assert.False(CertificadoViewListInfo.GetPorServicoId(900).ExisteCertificadoAprovado());
            Assert.True(CertificadoViewListInfo.GetPorServicoId(901).ExisteCertificadoAprovado());
            // Over both services, ordered by Numero and with 1 and 1 as the last arguments, the
            // query returns one row, the lower number.
            Assert.Equal(numeros[0], CertificadoViewListInfo.Get("ServicoId IN (900, 901)", "Numero", 1, 1).Single().Numero);
        }

        [Fact]
        public void NumeroRepetido_EhRecusadoPeloIndice()
        {
            var primeiro = CertificadoNumero.New(910);
            int numero = primeiro.ObterProximoNumeroCertificado();
            primeiro.Save();

            var repetido = CertificadoNumero.New(911);
            // The number already saved for service 910 is forced onto a second record, so the
            // database index refuses it.
            repetido.Numero = numero;
            var ex = Assert.ThrowsAny<DataPortalException>(() => repetido.Save());
            Assert.IsType<DatabaseValidationException>(ex.BusinessException);
        }

        [Fact]
        public void Portaria_ComDoisTiposDeVeiculo_ValorPorTipo()
        {
            var portaria = TabelaPortaria.New(3001);
            portaria.Portaria = "49/2010";
            portaria.Regulamento = "RTQ 37";
            portaria.Descricao = "Portaria GNV";
            portaria.Situacao = true;
            // Valor 150 and DescontoMaximo 10 are what a vehicle type without its own child row
            // falls back to.
            portaria.Valor = 150m;
            portaria.DescontoMaximo = 10m;
            // Two vehicle types get their own values: 120 for type 6 and 300 for type 14.
            foreach (var (tipo, nome, valor) in new[] { (6, "AUTOMOVEL", 120m), (14, "CAMINHAO", 300m) })
            {
                var filho = TabelaPortariaTipoVeiculoChild.New(3001, tipo, nome);
                filho.Valor = valor;
                portaria.TipoVeiculoList.Adicionar(filho);
            }
            portaria.Save();

            var lida = TabelaPortaria.Get(3001);
            Assert.Equal(2, lida.TipoVeiculoList.Count);
            Assert.Equal(120m, lida.ObterValorPorTipoVeiculo(6));
            // The lookup by description ignores case, so "caminhao" finds the "CAMINHAO" child.
            Assert.Equal(300m, lida.ObterValorPorTipoVeiculoDescricao("caminhao"));
            // Type 17 has no child, so both lookups fall back to the portaria's own 150 and 10.
            Assert.Equal(150m, lida.ObterValorPorTipoVeiculo(17));
            Assert.Equal(10m, lida.ObterDescontoMaximoPorTipoVeiculo(17));
            Assert.Equal("Portaria GNV", PortariasAtivasListValue.GetPortariasListValue().Value(3001));
            Assert.Equal(150m, PortariaInfo.GetPortariaListInfo(3001).Valor);
            Assert.Equal("49/2010", TabelaPortariaViewListInfo.ObterPorPortariaId(3001).Single().Portaria);

            // A second copy saved after the first is stale: its row version no longer matches.
            var copia = TabelaPortaria.Get(3001);
            // Saving lida first changes the stored row version, which copia still holds the old
            // value of.
            lida.Valor = 160m;
            lida.Save();
            copia.Valor = 170m;
            var ex = Assert.ThrowsAny<DataPortalException>(() => copia.Save());
            Assert.IsType<DatabaseValidationException>(ex.BusinessException);
        }

        [Fact]
        public void DescontoMaiorQueValor_Invalido()
        {
            var portaria = TabelaPortaria.New(3002);
            portaria.Portaria = "1";
            portaria.Regulamento = "R";
            portaria.Descricao = "D";
            portaria.Valor = 10m;
            portaria.DescontoMaximo = 12m;
            // A discount above the value, 12 against 10, breaks a rule, so the object is invalid
            // before any save.
            Assert.False(portaria.IsValid);
        }

        [Fact]
        public void SubGrupoLaudo_RelatorioExportadoEObservacoes()
        {
            var laudo = LaudosRelatorio.New();
            laudo.Nome = "LaudoTeste";
            laudo.Descricao = "Modelo de laudo";
            laudo.Binario = new byte[] { 1, 2, 3 };
            laudo = laudo.Save();
            // Exporting writes each template's Binario to its Diretorio path, read back here byte
            // for byte.
            LaudosRelatorio.ExportarRelatoriosTemp();
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(laudo.Diretorio));

            var subGrupo = SubGrupoLaudo.NewSubGrupoLaudo();
            subGrupo.TipoLaudoId = 1;
            subGrupo.Descricao = "Inspeção anual";
            subGrupo.Validade = 12;
            subGrupo.Valor = 80m;
            subGrupo.LaudoId = laudo.Id;
            // LaudoNome is resolved from LaudoId before the subgroup is saved.
            Assert.Equal("LaudoTeste", subGrupo.LaudoNome);
            subGrupo.TipoConclusaoLaudoCodigo = TipoConclusaoLaudoListValue.GetCodigo(TipoConclusaoLaudoEnum.ResultadoLaudo);
            subGrupo = subGrupo.Save();

            var lido = SubGrupoLaudoViewListInfo.GetSubGrupoLaudoPorId(subGrupo.Id).Single();
            // TipoLaudoId 1 reads back with the description "LAUDO GERAL".
            Assert.Equal("LAUDO GERAL", lido.TipoLaudoDescricao);
            Assert.Equal(1, SubGrupoLaudoViewListInfo.GetCount(string.Format("Id = {0}", subGrupo.Id)));
            Assert.Equal(laudo.Id, SubGrupoLaudo.GetSubGrupoLaudo(subGrupo.Id).LaudoId);

            // The same description in the same group breaks IX_TabelaLaudoSubGrupo_Descricao_TipoLaudoId.
            var repetido = SubGrupoLaudo.NewSubGrupoLaudo();
            repetido.TipoLaudoId = 1;
            repetido.Descricao = "Inspeção anual";
            repetido.Validade = 6;
            repetido.LaudoId = laudo.Id;
            repetido.TipoConclusaoLaudoCodigo = TipoConclusaoLaudoListValue.GetCodigo(TipoConclusaoLaudoEnum.ResultadoLaudo);
            var ex = Assert.ThrowsAny<DataPortalException>(() => repetido.Save());
            Assert.IsType<DatabaseValidationException>(ex.BusinessException);

            // The conclusion type chosen through the enum property also satisfies its rule.
            var porEnum = SubGrupoLaudo.NewSubGrupoLaudo();
            porEnum.TipoLaudoId = 1;
            porEnum.Descricao = "Inspeção semestral";
            porEnum.Validade = 6;
            porEnum.LaudoId = laudo.Id;
            // Here the conclusion type is set through the enum property instead of its code.
            porEnum.TipoConclusaoLaudo = TipoConclusaoLaudoEnum.ResultadoLaudo;
            Assert.True(porEnum.Save().Id > 0);

            var observacao = Observacao.NewObservacao();
            observacao.Descricao = "Veículo apresentado sujo";
            observacao = observacao.Save();
            Assert.Contains(ObservacaoListInfo.GetObservacaoListInfo(), o => o.Id == observacao.Id && o.Descricao == "Veículo apresentado sujo");
            // Once deleted, the observation no longer appears in the list.
            Observacao.DeleteObservacao(observacao.Id);
            Assert.DoesNotContain(ObservacaoListInfo.GetObservacaoListInfo(), o => o.Id == observacao.Id);
        }
    }
}
