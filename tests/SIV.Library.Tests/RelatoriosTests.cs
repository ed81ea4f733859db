/*
 * Tests the report data builders by setting up stored records and checking selected cells of the
 * DataSet each builder returns. Portal's dictionaries are filled by the tests and looked up by
 * authorisation number, organ code or CPF when a report or the CSV emission needs portal data.
 * InspecaoAprovada builds one complete approved service order with its GNV kit, photos and emitted
 * CSV. Most tests start from it with a plate of their own, so the rows of several tests can
 * coexist in the shared database. Banco.Executar runs raw SQL with @p0, @p1 and so on bound to the
 * arguments in order, and returns the new row's id. Linha reads the first row of a named table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SIV.Library.Relatorios.Autorizacao;
using SIV.Library.Relatorios.TempoCSV;
using UgcWebReference.Library;
using UgcWebReference.Library.UgcWebService;
using Xunit;
using System.Data;
using System.Linq;
using OWSSivwin.Data;
using SIV.Library.Gnv;
using SIV.Library.Inspecoes;
using SIV.Library.ProcedimentosEscopos;
using SIV.Library.ProcedimentosEscoposServicos;
using SIV.Library.Processos;
using SIV.Library.Relatorios.ANTT;
using SIV.Library.Relatorios.CITV;
using SIV.Library.Relatorios.CSV;
using SIV.Library.Relatorios.Certificado;
using SIV.Library.Relatorios.Declaracoes;
using SIV.Library.Relatorios.LIT;
using SIV.Library.Relatorios.NaoConformidades;
using SIV.Library.Relatorios.OrdemServico;
using SIV.Library.Relatorios.RelatorioRnc;
using SIV.Library.Relatorios.Selo;
using SIV.Library.Relatorios.SeloAcessibilidade;
using SIV.Library.Servicos;
using SIV.Library.Usuarios;
using Laudos = SIV.Library.Relatorios.LaudosPersonalizados.LaudosPersonalizados;
using Realizados = SIV.Library.Relatorios.ServicosRealizados.ServicosRealizados;

namespace SIV.Library.Tests
{
    /// <summary>Reports: UGC authorisation, inspection certificate, CSV, non-conformity and RNC, service order, laudos and seals, services performed and pending, SERPRO authorisation.</summary>
    [Collection("Start")]
    public class RelatoriosTests
    {
        public RelatoriosTests(StartFixture start) { }

        [Fact]
        public void AutorizacaoDoPortalUgc()
        {
            // The authorisation is stored under its number, 72001, which is the same key
            // GetAutorizacao is called with below. A minimum date in AlteradoDataHora stands for
            // no change.
            Portal.Autorizacoes[72001] = new ConsultarAutorizacaoRespostaDados2
            {
                AutorizacaoNumero = 72001, Descricao = "alteração de cor", CadastroData = new DateTime(2020, 5, 4),
                CadastroUsuarioNome = "fulano", ValidadeData = new DateTime(2020, 8, 4), AlteradoDataHora = DateTime.MinValue,
                ObservacaoDesativacao = "", Placa = "ABC1234", Chassi = "9BW000", Renavam = "123", Uf = "SP",
                AnoFabricacao = "2010", AnoModelo = "2011", Carrocaria = "aberta", Combustivel = "gasolina", Cor = "azul",
                Especie = "passageiro", MarcaModelo = "vw/gol", Tipo = "automovel"
            };
            // The scopes are stored under the same number, in this order.
            Portal.EscoposAutorizacao[72001] = new List<ListarEscoposAutorizacaoRespostaDados>
            {
                new ListarEscoposAutorizacaoRespostaDados { IdEscopo = 1, DescricaoEscopo = "COR" },
                new ListarEscoposAutorizacaoRespostaDados { IdEscopo = 2, DescricaoEscopo = "GNV" }
            };
            string arquivo = Path.GetTempFileName();
            // SaveXmlSchema writes the DataSet's schema to the file and returns the DataSet, so
            // the row can be read and the file checked together.
            var linha = DadosAutorizacao.GetAutorizacao(72001, Guid.NewGuid()).SaveXmlSchema(arquivo).Tables["Autorizacao"].Rows[0];
            // The formatted number is expected to end with a slash, a space and the registration
            // year.
            Assert.EndsWith("/ 2020", (string)linha["AutorizacaoNumero"]);
            // The colour "azul" is uppercased to "AZUL".
            Assert.Equal("AZUL", linha["CaracteristicaCor"]);
            // The scope descriptions are joined in list order, each followed by a newline, the
            // last one included. "COR" and "GNV" give "COR\nGNV\n".
            Assert.Equal("COR\nGNV\n", linha["EscoposAutorizacao"]);
            // The minimum date set in AlteradoDataHora prints as an empty string and not as a
            // formatted date.
            Assert.Equal("", linha["DataAlteracaoString"]);
            Assert.Contains("EscoposAutorizacao", File.ReadAllText(arquivo));

            // An authorisation the portal doesn't hold gives its message and no data.
            linha = DadosAutorizacao.GetAutorizacao(72002, Guid.NewGuid()).GetDataSetRepresentation().Tables["Autorizacao"].Rows[0];
            Assert.Contains("72002", (string)linha["AutorizacaoDescricaoRetorno"]);
            Assert.Equal("", linha["CaracteristicaPlaca"]);
        }
        /// <summary>
        /// The CPF is the key of the portal user and the CPF of the user who emits the CSV, so the
        /// emission can find its portal user.
        /// </summary>
        private const string CpfEngenheiro = "11122233396";
        private static readonly UsuarioAutenticado Engenheiro = new UsuarioAutenticado { Cpf = CpfEngenheiro, NomeCompleto = "Engenheiro", Crea = "123" };

        /// <summary>
        /// A finished authority (Dravolin) service order for a GNV installation: owner, vehicle, two scopes,
        /// a GNV kit with two cylinders, and its inspection approved with the CSV emitted through the portal.
        /// </summary>
        private static Inspecao InspecaoAprovada(string placa, out Servico servico)
        {
            // The organ and the portal user are registered first. The user carries the same organ
            // code, and this is the organ code the emission receives further on.
            Portal.Orgaos[StartFixture.Orgao] = new OrgaoPortal { Nome = "Unidade" };
            Portal.UsuariosDravolin[CpfEngenheiro] = new ConsultarUsuarioDravolinRespostaDados
            { UsuarioId = 77, Cpf = CpfEngenheiro, Nome = "Engenheiro", Crea = "123", PerfilId = 4, Status = "A", OrgaoCodigo = StartFixture.Orgao };
            // INSERT IGNORE lets every test call this helper: after the first call, the repeated
            // Id 50 is skipped and no error is raised. Portaria 50 supplies the regulation "RTQ"
            // that the laudo test expects.
            Banco.Executar("INSERT IGNORE INTO TabelaPortarias (Id, Portaria, Regulamento, Descricao, RegistroId, RegistroVersao) VALUES (50, '50/2000', 'RTQ', 'Portaria 50', UUID(), 0)");
            Guid proprietario = Guid.NewGuid();
            Banco.Executar("INSERT INTO Principal_Contatos (Id, GrupoGerencialId, NomeRazaoSocial, CPF_CNPJ, UF) VALUES (@p0, '22222222-2222-2222-2222-222222222222', 'DONO DO CARRO', '12345678909', 'BA')", proprietario);
            // The same characteristics row serves as the previous, current and CRLV
            // characteristics, so every report reads the same plate, chassis, make and colour.
            int caracteristica = Banco.Executar("INSERT INTO Caracteristicas (Placa, Chassi, EspecieVeiculo, TipoVeiculo, MarcaModelo, Cor, Combustivel, AnoFabricacao, Uf, RegistroId, RegistroVersao) " +
                "VALUES (@p0, '9BWZZZ377VT004251', 'PASSAGEIRO', 'AUTOMOVEL', 'VW/GOL', 'PRATA', 'GASOLINA', 2015, 'BA', UUID(), 0)", placa);
            servico = Servico.NewServico(TipoServicoEnum.LaudoDravolin, 6, Guid.Empty);
            servico.Placa = placa;
            servico.Chassi = "9BWZZZ377VT004251";
            servico.ProprietarioId = proprietario;
            servico.ClienteId = proprietario;
            servico.CaracteristicaAnteriorId = caracteristica;
            servico.CaracteristicaAtualId = caracteristica;
            servico.CaracteristicaCrlvId = caracteristica;
            servico.TipoCsvId = 2;
            servico.PortariaId = 50;
            servico.Prisma = 12;
            servico.ValorServico = 150M;
            // The two scopes added here and the two procedure scopes below carry the same
            // descriptions. The service order test expects exactly these two descriptions.
            servico.Escopos.AddEscopo(1, "Instalacao de sistema GNV");
            servico.Escopos.AddEscopo(3, "Modificacao de carrocaria");
            // Also INSERT IGNORE, because ids 6701 and 6702 already exist after the first call.
            Banco.Executar("INSERT IGNORE INTO TabelaEscoposDravolin (Id, TipoCsvId, Descricao) VALUES (6701, 2, 'INSTALACAO GNV'), (6702, 1, 'MODIFICACAO')");
            foreach (var escopoDravolin in new[] { 6701, 6702 })
            {
                var escopo = ProcedimentoEscopo.New();
                escopo.TipoCsvId = 1; escopo.PortariaId = 50; escopo.TipoVeiculoId = 14;
                escopo.EscopoDravolinId = escopoDravolin; escopo.EscopoInmetroId = 2;
                // The description is chosen by id: 6701 gets the GNV installation text and 6702
                // the bodywork text.
                escopo.EscopoMELMELINDescricao = escopoDravolin == 6701 ? "Instalacao de sistema GNV" : "Modificacao de carrocaria";
                escopo.Procedimentos = "Inspecao visual"; escopo.Valor = 75M;
                // Each procedure scope is saved first, because the service's child row needs its
                // id.
                servico.ProcedimentoEscopoServico.Add(ProcedimentoEscopoServicoChild.New(0, escopo.Save().Id));
            }
            // Save returns a new object. Reassigning it keeps the stored service Id for the GNV
            // kit and the inspection.
            servico = servico.Save();

            var gnv = GNV.NewGNV(servico.Id);
            gnv.RedutorMarca = "LANDI"; gnv.RedutorNumeroSerie = "R123"; gnv.NumeroCertificacaoOutros = "OUT1";
            gnv.CagnNomeEmpresa = "GAS CONVERSOES"; gnv.CagnNomeKit = "KIT 5G"; gnv.CagnNumero = "12345"; gnv.SeloNumero = "S0001";
            // The two cylinders get serials "A100" and "B200" and certificates "CERTA100" and
            // "CERTB200". The certificate test expects them in that order, and the seal test
            // expects "B200" in its text.
            gnv.CopiarDadosConsulta(new[] { "A100", "B200" }.Select(serie => new CilindroItem { CertificadoNumero = "CERT" + serie, Fabricante = "WHITE MARTINS",
                NumeroSerie = serie, Capacidade = 60.5M, FabricacaoData = new DateTime(2019, 3, 1), UltimaRequalificacaoData = new DateTime(2024, 3, 1),
                ProximaRequalificacaoData = new DateTime(2029, 3, 1) }).ToArray());
            gnv.Save();

            // The process carries the plate as PlacaOCR. Its id is used for the photo rows and for
            // the inspection.
            var processo = Processo.NewProcesso("12345678000195");
            processo.PlacaOCR = placa;
            processo = processo.Save();
            // The line's photos of the process: the certificate's (CI) and the rear one of the same channel.
            foreach (var foto in new[] { new { Local = 5, Nome = "CAM1_20200101_1200C.jpg" }, new { Local = 1, Nome = "CAM1_20200101_1200T.jpg" } })
                Banco.Executar("INSERT INTO Fotos (ProcessoId, FotoLocalizacaoId, Canal, Nome, Imagem) VALUES (@p0, @p1, 1, @p2, @p3)", processo.Id, foto.Local, foto.Nome, new byte[] { 1, 2, 3 });
            var inspecao = Inspecao.NewInspecao(servico.Id, "1.0");
            // The CSV record is created on the new inspection before its first save.
            inspecao.CriarCsvUgc();
            inspecao.ProcessoId = processo.Id;
            inspecao.SituacaoVeiculo = SituacaoVeiculoInspecao.Aprovado;
            // The inspection must be saved before ProcessarEmissaoCsv runs, and emission gets the
            // organ, the engineer and the saved service.
            Assert.True(Inspecao.TrySave(ref inspecao).Sucesso);
            inspecao.ProcessarEmissaoCsv(StartFixture.Orgao, Engenheiro, servico, Guid.Empty);
            // The service is read again so that the out parameter holds what is stored after
            // emission, not the copy saved earlier.
            servico = Servico.GetServico(servico.Id);
            return Inspecao.GetInspecao(inspecao.Id, true);
        }

        /// <summary>
        /// Indexing Rows[0] throws when the table is empty, so a report that yields no row fails
        /// the calling test right here.
        /// </summary>
        private static DataRow Linha(DataSet ds, string tabela) { return ds.Tables[tabela].Rows[0]; }

        [Fact]
        public void CertificadoDeInspecaoAprovadaComKitGnv()
        {
            Servico servico;
            var inspecao = InspecaoAprovada("JJL6701", out servico);
            string arquivo = Path.GetTempFileName();
            // The certificate's DataSet is written to disk as a schema file as well. Its tables
            // are then read directly.
            var ds = DadosCertificado.GetCertificado(servico, inspecao).SaveXmlSchema(arquivo);
            Assert.Equal("JJL6701", Linha(ds, "CI")["PlacaAtual"]);
            // The organ code prints as a string equal to the fixture organ's ToString.
            Assert.Equal(StartFixture.Orgao.ToString(), Linha(ds, "CI")["OrgaoCodigoString"]);
            // One cylinder row per kit cylinder, in the order the kit received them.
            Assert.Equal(new[] { "A100", "B200" }, ds.Tables["DadosCilindros"].Rows.Cast<DataRow>().Select(r => (string)r["CilindroSerie"]));
            Assert.Contains("DadosCilindros", File.ReadAllText(arquivo));
        }

        [Fact]
        public void CsvDaInspecao()
        {
            Servico servico;
            var inspecao = InspecaoAprovada("JJL6801", out servico);
            // Both builders take the same false flag and return a table named "Csv" with the
            // current plate.
            var csv = Linha(CsvInfo.GetCsvInfo(false, servico, inspecao).GetDataSetRepresentation(), "Csv");
            Assert.Equal("JJL6801", csv["AtuaisPlaca"]);
            var detran = CertificadoDetranInfo.GetCertificadoDetranInfo(false, servico, inspecao).GetDataSetRepresentation();
            Assert.Equal("JJL6801", Linha(detran, "Csv")["AtuaisPlaca"]);
        }

        [Fact]
        public void NaoConformidadeERnc()
        {
            Servico servico;
            var inspecao = InspecaoAprovada("JJL6901", out servico);
            var nc = DadosNaoConformidade.GetNaoConformidade(servico, inspecao).GetDataSetRepresentation();
            Assert.Equal("JJL6901", Linha(nc, "NaoConformidadeDataSet")["Placa"]);
            // The inspection was approved, so no non-conformity rows are listed for it.
            Assert.Empty(DadosNaoConformidadeList.GetDadosNaoConformidadeList(inspecao.Id));
            // The RNC report needs the service to point at a SisLit project, so an organ is saved,
            // then a project that refers to it by "OSL4", and the service is linked to "SL4" and
            // saved again.
            var orgao = SIV.Library.SisLit.Orgaos.OrgaoSisLit.New();
            orgao.NomeIdentificacaoRapida = "OSL4"; orgao.Nome = "ORGAO 69"; orgao.LoginWebService = "login"; orgao.SenhaWebService = "senha";
            orgao.DiretorioPadraoLaudos = @"C:\Laudos"; orgao.DiretorioPadraoDocAnexo = @"C:\Anexos";
            orgao.Save();
            var projeto = SIV.Library.SisLit.Projetos.Projetos.New();
            projeto.NomeIdentificacaoRapida = "SL4"; projeto.NomeProjeto = "PROJETO SL4"; projeto.OrgaoNomeIdentificacaoRapida = "OSL4";
            projeto.AtivoSisLit = SIV.Library.SisLit.SituacaoProjetoEnum.Ativo; projeto.AtivoMELMELIN = true;
            projeto.Save();
            servico.ProjetoSisLitIdentificacao = "SL4";
            servico = servico.Save();
            var rnc = DadosRelatorioRnc.GetNaoConformidades(servico, inspecao).GetDataSetRepresentation();
            // The RNC row carries the owner's name from the contact row inserted in
            // InspecaoAprovada.
            Assert.Equal("DONO DO CARRO", Linha(rnc, "OrdemServicoRel")["OsProprietarioNomeRazaoSocial"]);
        }

        [Fact]
        public void OrdemDeServicoComDoisEscopos()
        {
            Servico servico;
            var inspecao = InspecaoAprovada("JJL7001", out servico);
            var ds = DadosOrdemServico.GetOrdemServico(servico, inspecao).GetDataSetRepresentation();
            Assert.Equal("VW/GOL", Linha(ds, "Servico")["MarcaModeloAtual"]);
            Assert.Equal(new[] { "INSTALACAO DE SISTEMA GNV", "MODIFICACAO DE CARROCARIA" },
                ds.Tables["ProcedimentosEscopo"].Rows.Cast<DataRow>().Select(r => ((string)r["EscopoMELMELINDescricao"]).ToUpper()).OrderBy(e => e));
            // The service order repeats the kit's two cylinders.
            Assert.Equal(2, ds.Tables["DadosCilindros"].Rows.Count);
        }

        [Fact]
        public void LaudosDeclaracaoCitvAnttLitESelos()
        {
            Servico servico;
            var inspecao = InspecaoAprovada("JJL7101", out servico);
            Assert.Equal("JJL7101", Linha(Laudos.GetLaudosPersonalizados(servico, inspecao).GetDataSetRepresentation(), "Laudo")["CaracteristicaPlacaAtual"]);
            Assert.Equal("JJL7101", Linha(DadosDeclaracao.GetLaudosPersonalizados(servico, inspecao).GetDataSetRepresentation(), "Laudo")["CaracteristicaPlacaAtual"]);
            Assert.Equal("JJL7101", Linha(DadosCitv.Get(servico, inspecao).GetDataSetRepresentation(), "CITV")["CaracteristicaPlaca"]);
            // The ANTT report is given "ART1" and is checked only for the plate. The LIT report is
            // given "ART9" and must print that number in NumeroART.
            Assert.Equal("JJL7101", Linha(AnttInfo.GetAnttInfo(servico, inspecao, "ART1").GetDataSetRepresentation(), "LIT")["Placa"]);
            Assert.Equal("ART9", Linha(LITInfo.GetLITInfo(servico, inspecao, "ART9").GetDataSetRepresentation(), "Lit")["NumeroART"]);
            // The seal's cylinder serial field holds text that includes "B200", the kit's second
            // cylinder.
            Assert.Contains("B200", (string)Linha(DadosSelo.GetSelo(servico, inspecao).GetDataSetRepresentation(), "Selo")["NumeroSerieCilindro"]);
            Assert.Equal("JJL7101", Linha(DadosSeloAcessibilidade.GetDadosSelo(servico, inspecao).GetDataSetRepresentation(), "Selo")["PlacaVeiculo"]);

            // An afternoon opening prints on the 24-hour clock, and the portaria's regulation is printed.
            servico.AberturaDataHora = DateTime.Today.AddHours(14).AddMinutes(5);
            foreach (var laudo in new[] { Laudos.GetLaudosPersonalizados(servico, inspecao).GetDataSetRepresentation(), DadosDeclaracao.GetLaudosPersonalizados(servico, inspecao).GetDataSetRepresentation() })
            {
                Assert.EndsWith(" 14:05:00", (string)Linha(laudo, "Laudo")["ServicoAberturaDataHoraString"]);
                Assert.Equal("RTQ", Linha(laudo, "Laudo")["ServicoRegulamento"]);
            }
        }

        [Fact]
        public void ServicosRealizadosEPendentes()
        {
            Servico servico;
            InspecaoAprovada("JJL7201", out servico);
            // A window from yesterday to tomorrow contains today's service, and a window from nine
            // to eight days ago contains none of these rows.
            var ds = Realizados.GetServicosRealizados(DateTime.Today.AddDays(-1), DateTime.Today.AddDays(1)).GetDataSetRepresentation();
            Assert.Contains(ds.Tables["ServicosRealizadosItem"].Rows.Cast<DataRow>(), r => (string)r["Placa"] == "JJL7201");
            Assert.Empty(Realizados.GetServicosRealizados(DateTime.Today.AddDays(-9), DateTime.Today.AddDays(-8)).GetDataSetRepresentation().Tables["ServicosRealizadosItem"].Rows);

            // An order still waiting for its CSV four hours after the inspection opened; one opened an hour ago is not late yet.
            int caracteristica = Banco.Executar("INSERT INTO Caracteristicas (Placa, MarcaModelo, Cor, RegistroId, RegistroVersao) VALUES ('JJL7202', 'FIAT/UNO', 'AZUL', UUID(), 0)");
            // Hours 4 and 1 give services 72024 and 72021 with plates "JJL7205" and "JJL7202".
            // Both share the FIAT/UNO characteristics row.
            foreach (var horas in new[] { 4, 1 })
            {
                int ordem = Banco.Executar("INSERT INTO Servicos (ServicoNumero, Placa, Prisma, Status, CaracteristicaAtualId, RegistroVersao) VALUES (@p0, @p1, 9, 0, @p2, 0)", 72020 + horas, "JJL720" + (horas + 1), caracteristica);
                // The opening times come from Otimiza.InternalDateTime, the same clock the pending
                // list uses to measure waiting time.
                Banco.Executar("INSERT INTO Inspecoes (ServicoId, AberturaDataHora, RegistroVersao) VALUES (@p0, @p1, 0)", ordem, Otimiza.InternalDateTime.Now.AddHours(-horas));
            }
            // Single finds exactly one plate starting with "JJL720". The one-hour order is not
            // listed yet, and the approved orders JJL7201 and JJL7203 from other tests are not
            // pending, so a second match would fail the test.
            var pendente = InspecoesPendentesList.GetTempoCSV().Single(p => p.Placa.StartsWith("JJL720"));
            Assert.Equal("JJL7205", pendente.Placa);
            Assert.Equal("FIAT/UNO", pendente.MarcaModelo);

            // An order waiting since yesterday shows all the hours it has been open.
            int antiga = Banco.Executar("INSERT INTO Servicos (ServicoNumero, Placa, Prisma, Status, CaracteristicaAtualId, RegistroVersao) VALUES (72026, 'JJL7226', 9, 0, @p0, 0)", caracteristica);
            Banco.Executar("INSERT INTO Inspecoes (ServicoId, AberturaDataHora, RegistroVersao) VALUES (@p0, @p1, 0)", antiga, Otimiza.InternalDateTime.Now.AddHours(-26));
            // Opened 26 hours ago, the order shows "26:" at the start, so the hours keep counting
            // past 24 instead of rolling over into days.
            Assert.StartsWith("26:", InspecoesPendentesList.GetTempoCSV().Single(p => p.Placa == "JJL7226").TempoAberturaString);
        }

        [Fact]
        public void AutorizacaoSerproEModeloDoRelatorio()
        {
            Servico servico;
            InspecaoAprovada("JJL7203", out servico);
            Guid anterior = Guid.NewGuid();
            // The previous SERPRO characteristics row is keyed by the GUID's string form. The
            // service is then linked to it by that GUID and saved.
            Banco.Executar("INSERT INTO SivWin_CaracteristicasSerpro (Id, ServicoId, Placa, Cor, RegistroVersao) VALUES (@p0, @p1, 'JJL7203', 'PRATA', 0)", anterior.ToString(), servico.Id);
            servico.CaracteristicaAnteriorSerproId = anterior;
            servico = servico.Save();
            var autorizacao = AutorizacaoPreviaSerpro.New();
            autorizacao.ServicoId = servico.Id; autorizacao.NumeroAutorizacao = "AUT-7203"; autorizacao.UfOrigemTransacao = "SP";
            autorizacao.TipoAlteracaoCodigo = "M"; autorizacao.AlteracaoDescricao = "Cor"; autorizacao.EscopoCodigo = 5401; autorizacao.AutorizacaoSelecionada = true;
            // The changes SERPRO authorised, by its code tables' codes (the colour 7203 is in the table).
            Banco.Executar("INSERT INTO SivWin_TabelaCorSerpro (Id, Codigo, Nome) VALUES (UUID(), '7203', 'Vermelha')");
            // The colour code "7203" is in the colour table just inserted, so it resolves to
            // "Vermelha". The report prints it as "VERMELHA", and the change description "Cor" as
            // "COR".
            autorizacao.ModificacaoAutorizadaCorCodigo = "7203"; autorizacao.ModificacaoAutorizadaCombustivelCodigo = "1"; autorizacao.ModificacaoAutorizadaEspecieCodigo = "1";
            autorizacao.ModificacaoAutorizadaMarcaModeloCodigo = "1"; autorizacao.ModificacaoAutorizadaCarroceriaCodigo = "1"; autorizacao.ModificacaoAutorizadaTipoVeiculoCodigo = "1";
            Assert.True(AutorizacaoPreviaSerpro.TrySave(ref autorizacao).Sucesso);
            var linha = Linha(DadosAutorizacaoSerpro.GetAutorizacaoSerpro("AUT-7203", servico).GetDataSetRepresentation(), "Autorizacao");
            Assert.Equal("AUT-7203", linha["AutorizacaoNumero"]);
            Assert.Equal("COR", linha["AutorizacaoDescricao"]);
            Assert.Equal("VERMELHA", linha["CaracteristicaCor"]);
            // An authorisation that changes only the fuel leaves the colour, body and make/model codes empty.
            var combustivel = AutorizacaoPreviaSerpro.New();
            combustivel.ServicoId = servico.Id; combustivel.NumeroAutorizacao = "AUT-7204"; combustivel.UfOrigemTransacao = "SP";
            combustivel.TipoAlteracaoCodigo = "M"; combustivel.AlteracaoDescricao = "Combustivel"; combustivel.EscopoCodigo = 5401;
            // Only the fuel code is set and AutorizacaoSelecionada is left unchanged. The save
            // must still succeed and the report must still produce a row under the new number.
            combustivel.ModificacaoAutorizadaCombustivelCodigo = "1";
            Assert.True(AutorizacaoPreviaSerpro.TrySave(ref combustivel).Sucesso);
            Assert.Equal("AUT-7204", Linha(DadosAutorizacaoSerpro.GetAutorizacaoSerpro("AUT-7204", servico).GetDataSetRepresentation(), "Autorizacao")["AutorizacaoNumero"]);

            // The report's template (RPT) is written to the reports' temporary folder.
            Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "SIVWIn"));
            // A template row is inserted straight into ParametroDocumento under the service
            // order's template GUID. GetOrdemServico is called without arguments only to reach
            // ExportarDocumento, which must write those three bytes to a file named by the GUID
            // string.
            Guid modelo = new Guid(DadosOrdemServico.GuidOrdemServico);
            Banco.Executar("INSERT INTO ParametroDocumento (Id, Nome, RPT) VALUES (@p0, 'ORDEM DE SERVICO', @p1)", modelo.ToString(), new byte[] { 7, 2, 70 });
            DadosOrdemServico.GetOrdemServico().ExportarDocumento(modelo);
            Assert.Equal(new byte[] { 7, 2, 70 }, File.ReadAllBytes(Path.Combine(Path.GetTempPath(), "SIVWIn", modelo.ToString())));
        }
    }
}
