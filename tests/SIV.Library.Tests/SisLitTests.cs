/*
 * These tests cover the SisLit part of the library against the databases the shared "Start"
 * fixture creates. They check bodies with access links, and projects with checklist items,
 * document types and photo types. They also check inspection checklists with their answers and
 * documents, the CIV stock's next-available query, and the data set behind the SisLit laudo
 * report. Most tests build their rows through NovoProjeto under a sigla of their own, so they
 * don't read each other's project data in the shared database. Every Try* call is passed to Ok,
 * which turns a failed Mensagem into a test failure.
 */
using System;
using System.Linq;
using Acesso.Library.AcessosLinksServicos;
using SIV.Library.Fotos;
using SIV.Library.Fotos.Laudo;
using SIV.Library.Parametros;
using SIV.Library.SisLit;
using SIV.Library.SisLit.CheckListInspecoes;
using SIV.Library.SisLit.Controles;
using SIV.Library.SisLit.Controles.ControlesCIV;
using SIV.Library.SisLit.DocumentosInspecoes;
using SIV.Library.SisLit.Orgaos;
using SIV.Library.SisLit.Orgaos.OrgaosAcessos;
using SIV.Library.SisLit.ProjetosCheckList;
using SIV.Library.SisLit.ProjetosDocumentosAnexo;
using SIV.Library.SisLit.ProjetosImagens;
using SIV.Library.SisLit.Report;
using Xunit;
using Projeto = SIV.Library.SisLit.Projetos.Projetos;
using ProjetosViewListInfo = SIV.Library.SisLit.Projetos.ProjetosViewListInfo;

namespace SIV.Library.Tests
{
    /// <summary>
    /// Joining the "Start" collection makes xUnit build StartFixture once, before these tests run,
    /// and keeps them from running in parallel with the other classes in that collection.
    /// </summary>
    [Collection("Start")]
    public class SisLitTests
    {
        // Seeded in db/sislit.sql: an active and an inactive access link.
        static readonly Guid LinkAtivo = new Guid("5f1c3d2a-0b6e-4c1a-9e7d-3a2b1c0d9e01");

        /// <summary>
        /// The fixture is only taken so that it exists; the databases, settings and administrator
        /// login it sets up are what the tests depend on.
        /// </summary>
        public SisLitTests(StartFixture fixture) { }

        /// <summary>
        /// Descricao becomes the assertion message, so a refused save reports the library's own
        /// reason instead of a bare false.
        /// </summary>
        static void Ok(OtimizaCoreSF.Mensagem m) { Assert.True(m.Sucesso, m.Descricao); }

        /// <summary>
        /// The body comes back unsaved, so a caller can add access links before the first Save, as
        /// OrgaoComLinkDeAcesso does.
        /// </summary>
        static OrgaoSisLit NovoOrgao(string sigla)
        {
            OrgaoSisLit orgao = OrgaoSisLit.New();
            orgao.NomeIdentificacaoRapida = sigla;
            orgao.Nome = "Orgao " + sigla;
            orgao.LoginWebService = "login";
            orgao.SenhaWebService = "senha";
            orgao.DiretorioPadraoLaudos = @"C:\Laudos";
            orgao.DiretorioPadraoDocAnexo = @"C:\Anexos";
            return orgao;
        }

        // Set-up: a project with three checklist levels, one document type and one photo type.
        static string NovoProjeto(string sigla)
        {
            // The body's sigla is "O" plus the project's, e.g. "OSL1" for "SL1", and must match
            // OrgaoNomeIdentificacaoRapida below, so the body is saved first.
            NovoOrgao("O" + sigla).Save();
            Projeto projeto = Projeto.New();
            projeto.NomeIdentificacaoRapida = sigla;
            projeto.NomeProjeto = "Projeto " + sigla;
            projeto.OrgaoNomeIdentificacaoRapida = "O" + sigla;
            projeto.AtivoSisLit = SituacaoProjetoEnum.Ativo;
            projeto.AtivoMELMELIN = true;
            projeto.Save();
            int ordem = 0;
            // Four items over three levels, "1", "1.1" and two children of "1.1"; the
            // pre-increment gives them Ordem 1 to 4, and the tests later expect four checklist
            // lines.
            foreach (string codigo in new[] { "1", "1.1", "1.1.1", "1.1.2" })
            {
                SisLitProjetoCheckList item = SisLitProjetoCheckList.New();
                item.Codigo = codigo;
                item.SISLIT_ProjetoIdentificacaoRapida = sigla;
                item.Ordem = ++ordem;
                item.Descricao = "Item " + codigo;
                item.Ativo = true;
                Ok(SisLitProjetoCheckList.TrySave(ref item));
            }
            SisLitProjetoDocumentoAnexo documento = SisLitProjetoDocumentoAnexo.New();
            documento.SISLIT_ProjetoIdentificacaoRapida = sigla;
            documento.Titulo = "Nota fiscal";
            documento.Tipo = "NF";
            documento.Ativo = true;
            Ok(SisLitProjetoDocumentoAnexo.TrySave(ref documento));
            // The photo type code "FD" later becomes a column of the laudo report's Imagens table.
            ProjetoImagem imagem = ProjetoImagem.New();
            imagem.SISLIT_ProjetoIdentificacao = sigla;
            imagem.Titulo = "Dianteira";
            imagem.Tipo = "FD";
            imagem.AtivoSisLit = true;
            imagem.Save();
            return sigla;
        }

        [Fact]
        public void OrgaoComLinkDeAcesso()
        {
            OrgaoSisLit orgao = NovoOrgao("IPEM60");
            // The child is built from the body's sigla, a link id and a system name;
            // LinkInexistenteRecusado shows New throws when no link has that id.
            orgao.OrgaoAcessoList.Adicionar(OrgaoAcessoSisLitChild.New("IPEM60", LinkAtivo, "SISLIT"));
            // Save returns the stored object, which replaces the unsaved one.
            orgao = orgao.Save();

            OrgaoSisLit lido;
            Ok(OrgaoSisLit.TryGetByNomeIdentificacaoRapida("IPEM60", out lido));
            Assert.Equal("Orgao IPEM60", lido.Nome);
            Assert.True(lido.OrgaoAcessoList.Single().Situacao);
            // The view takes its filter as a condition text over its own columns.
            Assert.Single(OrgaoAcessoSisLitViewListInfo.Get("OrgaoNomeIdentificacaoRapida='IPEM60'"));
            // the same link twice is refused by the list
            Assert.ThrowsAny<Exception>(() => lido.OrgaoAcessoList.Adicionar(OrgaoAcessoSisLitChild.New("IPEM60", LinkAtivo, "SISLIT")));
        }

        [Fact]
        public void LinkInexistenteRecusado()
        {
            AcessoLinkServicoViewListInfo links;
            // An unknown id is not an error for the lookup: the call succeeds and returns an empty
            // list.
            Ok(AcessoLinkServicoViewListInfo.TryGetById(Guid.NewGuid(), out links));
            Assert.Empty(links);
            Assert.ThrowsAny<Exception>(() => OrgaoAcessoSisLitChild.New("IPEM60", Guid.NewGuid(), "X"));
        }

        [Fact]
        public void ProjetoComItensDocumentosEFotos()
        {
            string sigla = NovoProjeto("SL1");
            Assert.Equal("Projeto SL1", Projeto.Get(sigla).NomeProjeto);
            Assert.Single(ProjetosViewListInfo.ObterPorNomeIdentificacaoRapida(sigla));
            SisLitProjetoCheckListViewListInfo itens;
            Ok(SisLitProjetoCheckListViewListInfo.TryGetByProjeto(sigla, out itens));
            Assert.Equal(4, itens.Count);
            // The filter text is built with string.Format, so the sigla is quoted inside it.
            Assert.Equal(1, SisLitProjetoDocumentoAnexoViewListInfo.Get(string.Format("SISLIT_ProjetoIdentificacaoRapida = '{0}'", sigla)).Count);
            ProjetoImagemViewListInfo imagens;
            Ok(ProjetoImagemViewListInfo.TryGetByProjeto(sigla, out imagens));
            Assert.Equal("FD", imagens.Single().Tipo);
        }

        [Fact]
        public void CheckListComItemReprovadoEDocumentos()
        {
            string sigla = NovoProjeto("SL2");
            const int inspecaoId = 62;
            // Before any answer is stored, the list holds one line per project checklist item, so
            // four lines and none rejected.
            CheckListInspecaoList lista = CheckListInspecaoList.Get(inspecaoId, sigla);
            Assert.Equal(4, lista.Count);
            Assert.False(lista.ContemReprovado());
            // A line added through IBindingList.AddNew carries the list's inspection id; the list
            // is reloaded next, so the added line is dropped.
            Assert.Equal(inspecaoId, ((CheckListInspecaoChild)((System.ComponentModel.IBindingList)lista).AddNew()).InspecaoId);
            lista = CheckListInspecaoList.Get(inspecaoId, sigla);

            // the inspector refuses item 1.1.2: the answer is stored as the inspection's non-conformity
            CheckListInspecaoChild recusado = lista.Single(i => i.NaoConformidadeCodigo == "1.1.2");
            recusado.Reprovado = true;
            // Changing one line marks the whole list as edited.
            Assert.True(lista.ListaEditada() && lista.ContemReprovado());
            CheckListInspecao resposta;
            // Only this separately saved answer reaches the database; the edited line in the list
            // is not saved by this test.
            Ok(CheckListInspecao.TryNew(inspecaoId, out resposta));
            resposta.NaoConformidadeCodigo = recusado.NaoConformidadeCodigo;
            resposta.NaoConformidadeDescricao = recusado.NaoConformidadeDescricao;
            resposta.Ordem = recusado.Ordem;
            resposta.Reprovado = true;
            Ok(CheckListInspecao.TrySave(ref resposta));

            // After reloading, the stored answer takes the place of item 1.1.2 with its own Id,
            // while the other items still read as approved.
            lista = CheckListInspecaoList.Get(inspecaoId, sigla);
            Assert.True(lista.ContemReprovado() && lista.ContemAprovado());
            Assert.Equal(resposta.Id, lista.Single(i => i.Reprovado).Id);
            Assert.Single(CheckListInspecaoViewListInfo.GetByInspecaoId(inspecaoId));

            // Index 0 is the project's only document type, "Nota fiscal".
            SisLitProjetoDocumentoAnexoViewChildInfo tipo = SisLitProjetoDocumentoAnexoViewListInfo.Get(string.Format("SISLIT_ProjetoIdentificacaoRapida = '{0}'", sigla))[0];
            DocumentoInspecao documento;
            // The document is created from the type id, the inspection and a base folder, and
            // SubPasta and NomeArquivo are set beneath it.
            Ok(DocumentoInspecao.TryNew(tipo.Id, inspecaoId, @"C:\Anexos", out documento));
            documento.TipoArquivo = "pdf";
            documento.SubPasta = "000062";
            documento.NomeArquivo = "nf.pdf";
            Ok(DocumentoInspecao.TrySave(ref documento));
            DocumentoInspecao lido = DocumentoInspecaoList.Get(inspecaoId, sigla).Single();
            Assert.Equal("Nota fiscal", lido.Titulo);
            // With true as the third argument the list comes back empty for this inspection.
            Assert.Empty(DocumentoInspecaoList.Get(inspecaoId, sigla, true));
        }

        [Fact]
        public void EstoqueCivProximoDisponivel()
        {
            // The CIV numbers belong to the unit named in the operational parameters.
            Guid empresa = ParametrosOperacionais.Instance.IdUnidadeOrganizacional;
            // Numbers are saved out of order so the checks below show the next available one is
            // picked by number, not by insert order.
            foreach (long numero in new long[] { 6302, 6301, 6303 })
            {
                ControleCIV civ;
                Ok(ControleCIV.TryNew(out civ));
                civ.EmpresaId = empresa;
                civ.Numero = numero;
                civ.Status = StatusCertificado.Disponivel;
                civ.UsuarioNome = "administrador";
                Ok(ControleCIV.TrySave(ref civ));
            }
            // Each round marks the number it got as Utilizado, so the next call moves from 6301 to
            // 6302, and 6303 is left available.
            foreach (long esperado in new long[] { 6301, 6302 })
            {
                ControleCIVViewListInfo proximo;
                Ok(ControleCIVViewListInfo.TryGetProximoCivDisponivel(out proximo));
                Assert.Equal(esperado, proximo[0].Numero);
                ControleCIV usado = ControleCIV.Get(proximo[0].Id);
                usado.Status = StatusCertificado.Utilizado;
                Ok(ControleCIV.TrySave(ref usado));
            }
            // the same number twice is refused by its unique key
            ControleCIV repetido;
            Ok(ControleCIV.TryNew(out repetido));
            repetido.EmpresaId = empresa;
            repetido.Numero = 6303;
            repetido.Status = StatusCertificado.Disponivel;
            repetido.UsuarioNome = "administrador";
            // TrySave reports the duplicate through Sucesso false rather than throwing.
            Assert.False(ControleCIV.TrySave(ref repetido).Sucesso);
            // Converting the enum to its code and back must give the same value.
            Assert.Equal(CertificadoTipo.PlacaInspecao, CertificadoTipoListValue.GetEnum(CertificadoTipoListValue.GetCodigo(CertificadoTipo.PlacaInspecao)));
        }

        [Fact]
        public void DataSetDoLaudo()
        {
            string sigla = NovoProjeto("SL3");
            ProjetoImagemViewListInfo imagens;
            Ok(ProjetoImagemViewListInfo.TryGetByProjeto(sigla, out imagens));
            // manual photos (none taken) and process photos (none) feed the Imagens table with the project's image types
            SisLitLaudoReport report = new SisLitLaudoReport(imagens, FotoManualViewListInfo.Get("InspecaoId = 64"), FotoViewListInfo.GetPorProcessoId(0), @"C:\Fotos");
            report.LaudoSisLit.DadosLaudo = new DadosLaudoSisLit();
            // The checklist for inspection 64 is built from the project's four items, one report
            // row each.
            foreach (CheckListInspecaoChild item in CheckListInspecaoList.Get(64, sigla))
                report.ItensCheckList.Add(new ItemCheckListLaudoReport { ItemCodigo = item.NaoConformidadeCodigo, ItemDescricao = item.NaoConformidadeDescricao });

            System.Data.DataSet ds = report.GetDataSetRepresentation();
            Assert.Equal(4, ds.Tables["ItensCheckList"].Rows.Count);
            // Each project photo type becomes a column of Imagens, so the "FD" type gives an "FD"
            // column.
            Assert.True(ds.Tables["Imagens"].Columns.Contains("FD"));
            // The data set carries this table even though the test gave it no such data.
            Assert.True(ds.Tables.Contains("DadosEquipamentoBocaVisita"));
        }
    }
}
