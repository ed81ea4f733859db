/*
 * xUnit tests that run vehicle-related business objects against the database shared by the "Start"
 * collection. Most tests insert a bare service order with NovaOrdem, attach a record to its id,
 * save it, and read it back through the getter and the view-list readers. Along the way they check
 * validation rules, refused concurrent edits, and unique-index and foreign-key violations, whose
 * messages are matched in the exception text. The partial class spans two namespace blocks; the
 * second adds the characteristics, contacts and services namespaces for its two tests.
 */
using System;
using System.IO;
using System.Linq;
using OWSSivwin.Data;
using SIV.Library.Acessibilidade;
using SIV.Library.AnaliseGases;
using SIV.Library.Declaracoes;
using SIV.Library.Equipamentos;
using SIV.Library.Gnv;
using SIV.Library.NaoConformidades;
using SIV.Library.Observacoes;
using SIV.Library.Sinistrados;
using Xunit;

namespace SIV.Library.Tests
{
    /// <summary>Vehicle data: GNV kit, gas analysis, declarations, equipment, non-conformities, observations and accessibility, salvaged vehicles, characteristics, the owner.</summary>
    [Collection("Start")]
    public partial class VeiculoTests
    {
        /// <summary>
        /// Taking the fixture as a parameter binds each test to the shared collection setup; the
        /// instance itself is not stored.
        /// </summary>
        public VeiculoTests(StartFixture start) { }

        /// <summary>A service order row (the Servicos table) for the data hung on it.</summary>
        private static int NovaOrdem()
        {
            // UUID() gives each row its own RegistroId. The value returned by Banco.Executar is
            // used as the order id by every caller.
            return Banco.Executar("INSERT INTO Servicos (TipoServico, Status, RegistroId, RegistroVersao) VALUES ('LA', 1, UUID(), 0x01)");
        }

        private static CilindroItem Cilindro(string serie)
        {
            // Capacity and dates are fixed, so two cylinders differ only in serial and certificate
            // number; Cilindro("A100") gets CertificadoNumero "CERTA100".
            return new CilindroItem { CertificadoNumero = "CERT" + serie, Fabricante = "WHITE MARTINS", NumeroSerie = serie, Capacidade = 60.5M,
                FabricacaoData = new DateTime(2019, 3, 1), UltimaRequalificacaoData = new DateTime(2024, 3, 1), ProximaRequalificacaoData = new DateTime(2029, 3, 1) };
        }

        [Fact]
        public void KitGnvComDoisCilindrosDaConsultaIpem()
        {
            int servicoId = NovaOrdem();
            var gnv = GNV.NewGNV(servicoId);
            gnv.RedutorMarca = "LANDI"; gnv.RedutorNumeroSerie = "R123"; gnv.NumeroCertificacaoOutros = "OUT1";
            gnv.CagnNomeEmpresa = "GAS CONVERSOES"; gnv.CagnNomeKit = "KIT 5G"; gnv.CagnNumero = "12345"; gnv.SeloNumero = "S0001";
            var consulta = new[] { Cilindro("A100"), Cilindro("B200") };
            // The copied cylinders keep the query's order, and ProximaRequalificacaoData comes
            // back as ProximaRequalificacao, as the asserts below show.
            gnv.CopiarDadosConsulta(consulta);
            // Save returns the object to keep using, and the local reference is replaced with it;
            // the same pattern recurs throughout.
            gnv = gnv.Save();

            var lido = GNV.GetGNV(servicoId);
            Assert.Equal("LANDI", lido.RedutorMarca);
            Assert.Equal(new[] { "A100", "B200" }, lido.Cilindros.Select(c => c.NumeroSerie));
            Assert.Equal(new DateTime(2029, 3, 1), lido.Cilindros[1].ProximaRequalificacao);
            Assert.Equal("S0001", GNVViewListInfo.GetPorServicoId(servicoId)[0].SeloNumero);
            // White means the query cylinder and the saved one agree on the serial number.
            Assert.Equal(System.Drawing.Color.White, DadosGNVComparadorSinalizador.GetComparador(consulta[0], lido.Cilindros[0]).NumeroSerie);

            lido.SeloNumero = "S0002";
            // Removing a child and saving deletes that cylinder from storage, leaving only B200.
            lido.Cilindros.Remove(lido.Cilindros[0]);
            lido = lido.Save();
            Assert.Equal("B200", GNV.GetGNV(servicoId).Cilindros.Single().NumeroSerie);
        }

        [Fact]
        public void GnvEditadoPorOutroUsuarioEhRecusado()
        {
            int servicoId = NovaOrdem();
            var gnv = GNV.NewGNV(servicoId);
            gnv.RedutorMarca = "LANDI"; gnv.RedutorNumeroSerie = "R1"; gnv.NumeroCertificacaoOutros = "O"; gnv.CagnNomeEmpresa = "E";
            gnv.CagnNomeKit = "K"; gnv.CagnNumero = "1"; gnv.SeloNumero = "S";
            // Every header field is set, yet the kit reports invalid until a cylinder is copied in
            // below.
            Assert.False(gnv.IsValid);
            gnv.CopiarDadosConsulta(new[] { Cilindro("C300") });
            gnv.Save();
            // Two independent loads of one record: a saves first, so b still holds the older state
            // and its save must fail with the edited-by-another-user message.
            var a = GNV.GetGNV(servicoId); var b = GNV.GetGNV(servicoId);
            a.SeloNumero = "S1"; a.Save();
            b.SeloNumero = "S2";
            var ex = Assert.ThrowsAny<Exception>(() => b.Save());
            Assert.Contains(SIVWinMensagens.MensagemErro.RegistroEditadoPorOutroUsuario, ex.ToString());
        }

        [Fact]
        public void AnaliseDeGases()
        {
            int servicoId = NovaOrdem();
            var analise = AnaliseGas.NewAnaliseGases(servicoId);
            analise.CombustivelMarchaLentaCO = 0.35M; analise.CombustivelMarchaLentaRPM = 850;
            analise.GnvMarchaAceleradaHC = 120.5M;
            analise = analise.Save();

            var lida = AnaliseGas.GetAnaliseGases(servicoId);
            Assert.Equal(0.35M, lida.CombustivelMarchaLentaCO);
            Assert.Equal(120.5M, AnaliseGasesViewListInfo.GetPorServicoId(servicoId)[0].GnvMarchaAceleradaHC);
            // 100 fails validation while 99.99 saves, so this CO reading must stay below 100.
            lida.CombustivelMarchaLentaCO = 100M;
            Assert.False(lida.IsValid);
            lida.CombustivelMarchaLentaCO = 99.99M;
            lida = lida.Save();
            Assert.Equal(99.99M, AnaliseGas.GetAnaliseGases(servicoId).CombustivelMarchaLentaCO);
        }

        [Fact]
        public void DeclaracaoGuardadaEExportada()
        {
            var declaracao = Declaracao.New();
            declaracao.Nome = "Declaracao de posse";
            // A name alone does not make a valid declaration; the document bytes are also
            // required.
            Assert.False(declaracao.IsValid);
            declaracao.Documento = new byte[] { 37, 80, 68, 70, 1, 2, 3 };
            declaracao = declaracao.Save();
            Assert.Equal(7, Declaracao.Get(declaracao.Id).Documento.Length);

            // Stored documents are written out as files, and the view's Diretorio gives the path,
            // whose bytes must equal the saved document.
            Declaracao.ExportarDocumentosTemp();
            var info = DeclaracaoViewListInfo.Get().Single(d => d.Id == declaracao.Id);
            Assert.Equal(declaracao.Documento, File.ReadAllBytes(info.Diretorio));
            // GetId takes a raw filter expression rather than a typed parameter.
            Assert.Equal(declaracao.Id, DeclaracaoViewListInfo.GetId("Nome = 'Declaracao de posse'"));

            var repetida = Declaracao.New();
            repetida.Nome = "Declaracao de posse";
            repetida.Documento = new byte[] { 1 };
            // A second declaration with the same name breaks the IX_Declaracoes_Nome index; the
            // expected message is formatted with that name.
            var ex = Assert.ThrowsAny<Exception>(() => repetida.Save());
            Assert.Contains(string.Format(MensagemRestricao.IX_Declaracoes_Nome, "Declaracao de posse"), ex.ToString());
        }

        [Fact]
        public void EquipamentoDaOrdemEPesquisa()
        {
            int servicoId = NovaOrdem();
            SivWinEquipamento equipamento;
            // TryNew reports through a message object with Sucesso and hands the instance back
            // through the out parameter.
            Assert.True(SivWinEquipamento.TryNew(out equipamento).Sucesso);
            equipamento.ServicoId = servicoId;
            equipamento.FabricanteId = Guid.NewGuid();
            equipamento.EquipamentoTipoId = Guid.NewGuid();
            equipamento.DataFabricacao = new DateTime(2015, 6, 1);
            equipamento.QuantidadeInspecao = 3;
            // equipamento is passed by ref and its Id is read afterwards; Descricao supplies the
            // failure text if Sucesso is false.
            var msg = SivWinEquipamento.TrySave(ref equipamento);
            Assert.True(msg.Sucesso, msg.Descricao);

            Assert.Equal(3, SivWinEquipamento.Get(equipamento.Id).QuantidadeInspecao);
            var pesquisa = SivWinEquipamentoPesquisa.New();
            pesquisa.ServicoId = servicoId;
            // The date filter is given as text, not as a DateTime.
            pesquisa.DataFabricacaoDe = "01/01/2015";
            Assert.Equal(equipamento.Id, SivWinEquipamentoViewListInfo.Get(pesquisa.GetFilter()).Single().Id);
            // Adding the generic filter "3", the inspection count saved above, and the
            // pending-replication flag still matches this one equipment.
            pesquisa.GenericFilter = "3"; pesquisa.ReplicacaoPendente = "1";
            Assert.Equal(equipamento.Id, SivWinEquipamentoViewListInfo.Get(pesquisa.GetFilter()).Single().Id);

            var outro = SivWinEquipamento.New();
            outro.ServicoId = servicoId; outro.FabricanteId = Guid.NewGuid(); outro.EquipamentoTipoId = Guid.NewGuid();
            outro.DataFabricacao = new DateTime(2016, 1, 1); outro.QuantidadeInspecao = 1;
            // This equipment differs from the first in every field set except ServicoId, and
            // TrySave reports failure for it.
            Assert.False(SivWinEquipamento.TrySave(ref outro).Sucesso);
        }

        [Fact]
        public void NaoConformidadeIncluidaDuasVezesEhRecusada()
        {
            // A fixed inspection id is used here instead of a newly inserted order.
            const int inspecaoId = 3701;
            var lista = NaoConformidadeList.New();
            // Code "1.1.1" yields group "1" and element "1.1" when read back; including it a
            // second time throws the already-included alert.
            lista.IncluirNaoConformidade("1.1.1", inspecaoId, "INMETRO");
            Assert.True(lista.GrupoPossuiNaoConformidade("1"));
            var ex = Assert.ThrowsAny<Exception>(() => lista.IncluirNaoConformidade("1.1.1", inspecaoId, "INMETRO"));
            Assert.Equal(SIVWinMensagens.MensagemAlerta.ItemNaoConformidadeJaIncluido, ex.Message);
            lista.Save();

            var lida = NaoConformidadeList.Get(inspecaoId).Single();
            Assert.Equal("1", lida.GrupoCodigo);
            Assert.Equal("1.1", lida.ElementoCodigo);
            // The description is not set by the test, so it comes from stored non-conformity data
            // looked up by code.
            Assert.Equal("Chassi remarcado sem autorizacao", lida.NaoConformidadeDescricao);
            // The count covers every row for that provider in the view, not only the item saved
            // here.
            Assert.Equal(3, NaoConformidadesViewListInfo.GetCount("Provedor='INMETRO'"));
        }

        [Fact]
        public void ObservacoesEAcessibilidadeDaOrdem()
        {
            int servicoId = NovaOrdem();
            var observacoes = ObservacaoList.New(servicoId);
            observacoes.AddNew().Descricao = "Veiculo com pneus gastos";
            observacoes.AddNew().Descricao = "Farol direito queimado";
            observacoes.Save();
            // Observations come back in the order they were added.
            Assert.Equal(new[] { "Veiculo com pneus gastos", "Farol direito queimado" }, ObservacaoList.Get(servicoId).Select(o => o.Descricao));

            var acessibilidade = InformacoesAdicionais.New(servicoId);
            acessibilidade.NumeroSelo = "AC-1";
            // A seal number alone is invalid until an adaptation type is set.
            Assert.False(acessibilidade.IsValid);
            acessibilidade.TipoAdaptacaoId = 2;
            acessibilidade.Save();
            Assert.Equal(2, InformacoesAdicionais.Get(servicoId).TipoAdaptacaoId);
        }

        [Fact]
        public void VeiculoSinistrado()
        {
            int servicoId = NovaOrdem();
            var sinistrado = Sinistrado.NewSinistrado(servicoId);
            sinistrado.TipoMonta = "MEDIA"; sinistrado.UfOrigem = "SP"; sinistrado.NumeroBO = 4455;
            sinistrado = sinistrado.Save();
            var lido = Sinistrado.GetSinistrado(servicoId);
            Assert.Equal(4455, lido.NumeroBO);
            Assert.Equal("MEDIA", SinistradoViewListInfo.GetByServicoId(servicoId)[0].TipoMonta);

            // No order exists with id 999999, so saving breaks the FK_Servico_Sinistrado
            // constraint.
            var semOrdem = Sinistrado.NewSinistrado(999999);
            semOrdem.TipoMonta = "LEVE"; semOrdem.UfOrigem = "RJ";
            var ex = Assert.ThrowsAny<Exception>(() => semOrdem.Save());
            Assert.Contains(MensagemRestricao.FK_Servico_Sinistrado, ex.ToString());
        }
    }
}

namespace SIV.Library.Tests
{
    using SIV.Library.Caracteristicas;
    using SIV.Library.Contatos;
    using SIV.Library.Servicos;

    public partial class VeiculoTests
    {
        [Fact]
        public void CaracteristicasDaOrdemCopiaComparacaoECorrecao()
        {
            var servico = Servico.NewServico(TipoServicoEnum.LaudoAuditoria, 6, Guid.Empty);
            servico.Placa = "ABC1D23"; servico.Chassi = "9BWZZZ377VT004251"; servico.Prisma = 3; servico.ValorServico = 100M;
            Assert.True(Servico.TrySave(ref servico).Sucesso);

            var c = Caracteristica.NewCaracteristica(TipoServicoEnum.LaudoAuditoria);
            c.ServicoId = servico.Id; c.Placa = "ABC1D23"; c.Chassi = "9BWZZZ377VT004251"; c.MarcaModelo = "VW/GOL";
            c.EspecieVeiculoCodigo = 1; c.TipoVeiculoCodigo = 6; c.CorCodigo = 4; c.CombustivelCodigo = 2; c.CarrocariaCodigo = 999;
            c.Pbt = 1.5; c.Tara = 1.0; c.CapacidadePassageiros = 5;
            // With Pbt 1.5, Tara 1.0 and five passengers, the load capacity read back is 0.15 to
            // two decimals.
            c.CalcularCapacidadeCarga();
            c = c.Save();
            servico = Servico.GetServico(servico.Id);
            servico.CaracteristicaAtualId = c.Id;
            Assert.True(Servico.TrySave(ref servico).Sucesso);

            var lida = Caracteristica.GetCaracteristica(c.Id);
            Assert.Equal(TipoServicoEnum.LaudoAuditoria, lida.TipoServico);
            // Only CorCodigo 4 was set; the colour name is resolved from that code when the record
            // is read.
            Assert.Equal("BRANCA", lida.Cor);
            Assert.Equal(0.15, lida.CapacidadeCarga, 2);
            Assert.Equal(c.Id, CaracteristicaViewListInfo.GetPorPlacaOuChassi("ABC1D23", "")[0].Id);

            var citv = CaracteristicaCITV.New(c.Id, Guid.Empty);
            // The new CITV record splits MarcaModelo "VW/GOL" at the slash into brand "VW" and
            // model "GOL".
            Assert.Equal("VW", citv.Marca); Assert.Equal("GOL", citv.Modelo);
            citv.Altura = 1.45M;
            citv = citv.Save();
            Assert.Equal(1.45M, CaracteristicaCITV.Get(citv.Id).Altura);
            var carroceria = CaracteristicaCarroceria.New();
            carroceria.CaracteristicaId = c.Id; carroceria.Numero = 77;
            carroceria.Save();
            Assert.Equal(77, CaracteristicaCarroceria.Get(c.Id).Numero);

            var copia = Caracteristica.CriarCaracteristicaAPartirDe(lida);
            Assert.Equal("9BWZZZ377VT004251", copia.Chassi);
            copia.CorCodigo = 11;
            var comparador = CaracteristicasComparadorSinalizador.GetComparador(lida, copia);
            Assert.Equal(System.Drawing.Color.White, comparador.Placa);
            Assert.NotEqual(System.Drawing.Color.White, comparador.Cor);
            // Cor and NumeroAlteracoes are read again below to show that repeated reads leave the
            // count unchanged.
            int diferencas = comparador.NumeroAlteracoes;
            Assert.NotEqual(System.Drawing.Color.White, comparador.Cor);
            Assert.Equal(diferencas, comparador.NumeroAlteracoes);

            // Correction creates a second characteristic copied from the current one; the order
            // then holds the old id as substituted and the new id as current.
            var nova = Caracteristica.GerarCaracteristicaParaCorrecao(servico.Id);
            Assert.NotEqual(c.Id, nova.Id);
            Assert.Equal("VW/GOL", nova.MarcaModelo);
            Assert.Equal(nova.Id, CaracteristicaViewListInfo.GetPorPlacaOuChassiConsultouBIN("ABC1D23", "")[0].Id);
            servico = Servico.GetServico(servico.Id);
            Assert.Equal(c.Id, servico.CaracteristicaSubstituidaId);
            Assert.Equal(nova.Id, servico.CaracteristicaAtualId);
            // Cancelling removes the correction record, so a lookup by its id comes back empty.
            Caracteristica.CancelarCaracteristicaCorrecao(servico, nova.Id);
            Assert.Empty(CaracteristicaViewListInfo.GetPorId(nova.Id));

            CaracteristicaCITV.Delete(citv.Id);
            // With the CITV row gone, the carroceria row still points at c, so deleting c fails on
            // the FK_CaracteristicasCarrocaria_Caracteristicas constraint.
            var ex = Assert.ThrowsAny<Exception>(() => Caracteristica.DeleteCaracteristica(c.Id));
            Assert.Contains(MensagemRestricao.FK_CaracteristicasCarrocaria_Caracteristicas, ex.ToString());

            var vazia = Caracteristica.NewCaracteristica(TipoServicoEnum.LaudoAuditoria);
            vazia.EspecieVeiculo = ""; vazia.Combustivel = "";
            // Both blanked fields and never-set ones come out as "N/I".
            vazia.VerificarCamposVazios();
            Assert.Equal(new[] { "N/I", "N/I", "N/I", "N/I" }, new[] { vazia.Carrocaria, vazia.EspecieVeiculo, vazia.Cor, vazia.Combustivel });

            // A certificate's characteristics may be saved without a chassis.
            var certificado = Caracteristica.NewCaracteristica(TipoServicoEnum.Certificado);
            certificado.ServicoId = servico.Id; certificado.MarcaModelo = "VW/GOL";
            Assert.True(certificado.Save().Id > 0);
        }

        [Fact]
        public void ProprietarioDoVeiculo()
        {
            // A fixed group id, so the search below is scoped to the same group.
            var grupo = new Guid("22222222-2222-2222-2222-222222222222");
            var proprietario = Proprietario.NewProprietario(grupo, TipoServicoEnum.LaudoAuditoria);
            proprietario.NomeRazaoSocial = "Maria da Silva"; proprietario.CpfCnpj = "123.456.789-09";
            proprietario.Municipio = "SALVADOR"; proprietario.UF = "BA"; proprietario.Logradouro = "Rua A";
            // Name, document, city, state and street are set, but the owner stays invalid until
            // Numero is filled in.
            Assert.False(proprietario.IsValid);
            proprietario.Numero = "10";
            proprietario.Save();

            // The search passes the CPF as digits only and still finds the record saved with
            // punctuation.
            var achado = Proprietario.BuscarPorCpfCnpj("12345678909", grupo);
            Assert.Equal("Maria da Silva", achado.NomeRazaoSocial);
            // BuscarPorCpfCnpj's result is cast to Proprietario to read Municipio.
            Assert.Equal("SALVADOR", ((Proprietario)achado).Municipio);
        }
    }
}
