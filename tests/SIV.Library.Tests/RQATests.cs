/*
 * Tests the RQA records, from set-up to an inspection's laudo. Two helpers create and save an
 * access point and a client with its project, two checklist items, one photo type and one document
 * type. Each test passes them its own names and priorities. The first test reads those records
 * back through the view, list-value and Get calls and checks that linked records block deletion.
 * The second checks the rejection messages for a repeated access name and for a missing client.
 * The third inserts a service and inspection with raw SQL, saves the answers, a photo and a
 * document, and follows them into the laudo bundle and the report's DataSet.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using SIV.Library.RQA.Acessos;
using SIV.Library.RQA.CadastrarLaudo;
using SIV.Library.RQA.CheckListInspecoes;
using SIV.Library.RQA.ClientesSoldarel;
using SIV.Library.RQA.DocumentosInspecao;
using SIV.Library.RQA.FotosInspecoes;
using SIV.Library.RQA.Inspecoes;
using SIV.Library.RQA.Parametros;
using SIV.Library.RQA.Projetos;
using SIV.Library.RQA.ProjetosCheckList;
using SIV.Library.RQA.ProjetosDocumentosAnexos;
using SIV.Library.RQA.ProjetosImagens;
using SIV.Library.RQA.Report;
using Xunit;

namespace SIV.Library.Tests
{
    /// <summary>RQA: set-up (access points, clients, projects, parameters) and the laudo of an inspection.</summary>
    [Collection("Start")]
    public class RQATests
    {
        public RQATests(StartFixture fixture) { }

        /// <summary>
        /// Mensagem's Descricao becomes the assertion message, so a rejected save shows the RQA
        /// object's own reason.
        /// </summary>
        private static void Ok(OtimizaCoreSF.Mensagem mensagem) { Assert.True(mensagem.Sucesso, mensagem.Descricao); }

        /// <summary>
        /// The name also becomes the host part of Endereco, and every access point is put in group
        /// 1. The tests call this with the distinct priorities 65, 66 and 68, and the second test
        /// adds an extra access point with 67.
        /// </summary>
        private static RQAAcesso Acesso(string nome, int prioridade)
        {
            RQAAcesso acesso;
            Ok(RQAAcesso.TryNew(out acesso));
            acesso.Local = "Matriz"; acesso.Endereco = "https://" + nome + ".local/ws"; acesso.Nome = nome;
            acesso.Prioridade = prioridade; acesso.Grupo = 1;
            Ok(RQAAcesso.TrySave(ref acesso));
            return acesso;
        }

        /// <summary>A client and a project with two checklist items, a photo type and a document type.</summary>
        private static string Projeto(string sigla, out RQAProjetoImagem imagem, out RQAProjetoDocumentoAnexo documento)
        {
            RQAClienteSoldarel cliente;
            // The client's identification is "C" followed by the sigla, for example "CRQ1" for
            // "RQ1". The client is saved before the project because the project refers to it, and
            // the second test shows that a reference to a client that does not exist is refused.
            Ok(RQAClienteSoldarel.TryNew("C" + sigla, out cliente));
            cliente.Nome = "Cliente " + sigla; cliente.Ativo = true;
            Ok(RQAClienteSoldarel.TrySave(ref cliente));
            RQAProjeto projeto;
            Ok(RQAProjeto.TryNew(sigla, out projeto));
            projeto.NomeProjeto = "Projeto " + sigla; projeto.TituloLaudoProjeto = "Laudo de qualidade " + sigla;
            projeto.RQA_ClienteSoldarelIdentificacaoRapida = cliente.NomeIdentificacaoRapida;
            // The validity type is looked up from the enum through GetCodigo instead of being
            // written as a literal. With value 12 the project is valid for twelve months.
            projeto.ValidadeTipo = RQAValidadeProjetoListValue.GetCodigo(RQAValidadeProjetoEnum.Meses); projeto.ValidadeValor = 12;
            projeto.AtivoRQA = true; projeto.Relatorio = new byte[] { 1, 2, 3 };
            Ok(RQAProjeto.TrySave(ref projeto));
            // Two passes create codes "1.1" and "1.2" with Ordem 1 and 2. The first test later
            // reads them sorted by Ordem and expects exactly that sequence.
            for (int i = 1; i <= 2; i++)
            {
                RQAProjetoCheckList item;
                Ok(RQAProjetoCheckList.TryNew(sigla, out item));
                item.Codigo = "1." + i; item.Ordem = i; item.Descricao = "Solda do cordão " + i; item.Ativo = true;
                Ok(RQAProjetoCheckList.TrySave(ref item));
            }
            // Both the photo type and the document type are marked required and active. The third
            // test relies on the photo type's Id and Tipo "SOLDA".
            Ok(RQAProjetoImagem.TryNew(sigla, out imagem));
            imagem.Titulo = "Vista da solda"; imagem.Tipo = "SOLDA"; imagem.LocalizacaoMPI = 1; imagem.Ativa = true; imagem.Obrigatoria = true;
            Ok(RQAProjetoImagem.TrySave(ref imagem));
            Ok(RQAProjetoDocumentoAnexo.TryNew(sigla, out documento));
            documento.Titulo = "Certificado do soldador"; documento.Tipo = "CERT"; documento.Obrigatorio = true; documento.Ativo = true;
            Ok(RQAProjetoDocumentoAnexo.TrySave(ref documento));
            // The sigla is returned unchanged because callers use it as the project's
            // identification in filters and Get calls.
            return sigla;
        }

        [Fact]
        public void AcessosClientesProjetoEParametros()
        {
            RQAAcesso acesso = Acesso("rqa-matriz", 65);
            RQAProjetoImagem imagem; RQAProjetoDocumentoAnexo documento;
            string projeto = Projeto("RQ1", out imagem, out documento);

            RQAParametros parametros;
            Ok(RQAParametros.TryNew(out parametros));
            // The parameters link to the access point by its RegistroId, while deletion below uses
            // its Id. Both keys of the same record are used in this test.
            parametros.LoginWebService = "soldarel"; parametros.SenhaWebService = "segredo"; parametros.AcessoLinkServicoId = acesso.RegistroId;
            parametros.DiretorioPadraoLaudos = Path.GetTempPath(); parametros.DiretorioPadraoFotos = Path.GetTempPath();
            parametros.DiretorioPadraoDocumentoAnexo = Path.GetTempPath(); parametros.ServidorScheme = "https"; parametros.ServidorDominio = "rqa.local";
            Ok(RQAParametros.TrySave(ref parametros));

            Ok(RQAParametros.TryGet(out parametros));
            Assert.Equal("segredo", parametros.SenhaWebService);
            Assert.Equal(acesso.RegistroId, RQAParametrosViewListInfo.GetById(parametros.Id)[0].AcessoLinkServicoId);
            Assert.Equal("rqa-matriz", RQAAcessosViewListInfo.GetById(acesso.Id)[0].Nome);
            Assert.Equal("Laudo de qualidade RQ1", RQAProjetosViewListInfo.GetByNomeIdentificacaoRapida(projeto)[0].TituloLaudoProjeto);
            Assert.Contains(RQAAcessosListValue.Get(1), p => p.Key == acesso.Id && p.Value == "rqa-matriz");
            Assert.Contains(RQAProjetosListValue.Get(), p => p.Key == projeto && p.Value == "Projeto RQ1");
            Assert.Equal(12, RQAProjeto.Get(projeto).ValidadeValor);
            // Filters are plain SQL condition strings with the value inside quotes. The second
            // argument sorts the rows by Ordem, so only the codes in that order are compared.
            Assert.Equal(new[] { "1.1", "1.2" }, RQAProjetosCheckListViewListInfo.Get(
                string.Format("RQA_ProjetoIdentificacaoRapida = '{0}'", projeto), "Ordem").Select(i => i.Codigo));
            Assert.Equal("SOLDA", RQAProjetosImagensViewListInfo.GetById(imagem.Id)[0].Tipo);
            // Exactly one document type is expected for the project because the helper creates
            // only one.
            Assert.Equal(1, RQAProjetosDocumentosAnexoViewListInfo.GetCount(string.Format("RQA_ProjetoNomeIdentificacaoRapida = '{0}'", projeto)));
            Assert.Equal("Cliente RQ1", RQAClientesSoldarelViewListInfo.GetByNomeIdentificacaoRapida("CRQ1")[0].Nome);

            // An access point the parameters point at cannot be removed.
            var excluir = RQAAcesso.TryDelete(acesso.Id);
            Assert.False(excluir.Sucesso);
            Assert.Contains("parâmetro vinculado", excluir.Descricao);
            // Deleting the parameters row removes the reference that blocked the access point's
            // deletion, and the row is not left behind for later tests.
            Ok(RQAParametros.TryDelete(parametros.Id));
        }

        [Fact]
        public void AcessoComNomeRepetidoEProjetoSemCliente()
        {
            Acesso("rqa-dup", 66);
            RQAAcesso outro;
            Ok(RQAAcesso.TryNew(out outro));
            outro.Local = "Filial"; outro.Endereco = "https://outro.local/ws"; outro.Nome = "rqa-dup"; outro.Prioridade = 67; outro.Grupo = 1;
            // Only the name repeats. Local, address and priority all differ, so the duplicate-name
            // check alone causes the failure.
            var mensagem = RQAAcesso.TrySave(ref outro);
            Assert.False(mensagem.Sucesso);
            Assert.Equal("O nome 'rqa-dup' já foi informado em outro acesso no sistema.", mensagem.Descricao);

            RQAProjeto projeto;
            Ok(RQAProjeto.TryNew("SEMCLI", out projeto));
            // "NAOEXISTE" names no saved client. The expected message contains "Existe
            // RQA_Projetos", which is the text returned for the broken reference.
            projeto.NomeProjeto = "Sem cliente"; projeto.TituloLaudoProjeto = "Laudo"; projeto.RQA_ClienteSoldarelIdentificacaoRapida = "NAOEXISTE";
            projeto.ValidadeTipo = "DI";
            mensagem = RQAProjeto.TrySave(ref projeto);
            Assert.False(mensagem.Sucesso);
            Assert.Contains("Existe RQA_Projetos", mensagem.Descricao);
        }

        [Fact]
        public void InspecaoRespostasFotoDocumentoELaudo()
        {
            RQAProjetoImagem imagem; RQAProjetoDocumentoAnexo tipoDocumento;
            string projeto = Projeto("RQ2", out imagem, out tipoDocumento);
            // The service order and inspection the RQA record belongs to.
            int servicoId = Banco.Executar("INSERT INTO Servicos (ServicoNumero, TipoServico, Placa, Chassi, ValorServico, ProjetoRQAIdentificacao, RegistroVersao) " +
                "VALUES (6601, 'RQ', 'ABC1234', '9BWZZZ377VT004251', 150, @p0, 0x01)", projeto);
            int inspecaoId = Banco.Executar("INSERT INTO Inspecoes (ServicoId, UsuarioCpf, UsuarioNome, AberturaDataHora, SituacaoVeiculo, Status, RegistroVersao) " +
                "VALUES (@p0, '12345678901', 'Inspetor', NOW(), 1, 0, 0x01)", servicoId);

            RQAInspecoes registro;
            Ok(RQAInspecoes.TryNew(inspecaoId, out registro));
            registro.CodigoNaoConformidade = "NC-1"; registro.NumeroDocumentoSelo = "SELO-66"; registro.LaudoNumero = 66;
            Ok(RQAInspecoes.TrySave(ref registro));
            // The inspection's new RQA record must appear among the open RQA inspections with the
            // service number inserted above.
            Assert.Equal(6601, RQAInspecoesViewListInfo.ObterInspecoesEmAbertoRqa().FindBy(registro.Id).ServicoNumero);

            // Answers: the second item fails.
            RQACheckListInspecaoList itens = RQACheckListInspecaoList.Get(inspecaoId, projeto);
            Assert.Equal(2, itens.Count);
            RQACheckListInspecao resposta;
            Ok(RQACheckListInspecao.TryNew(inspecaoId, out resposta));
            // Condition "R" on a single item is enough to make ContemReprovado true. The first
            // item is left without an answer.
            resposta.RQA_ProjetoCheckListId = itens[1].RQA_ProjetoCheckListId; resposta.Condicao = "R"; resposta.DescricaoAdicional = "Trinca no cordão";
            Ok(RQACheckListInspecao.TrySave(ref resposta));
            Assert.True(RQACheckListInspecaoList.Get(inspecaoId, projeto).ContemReprovado());
            Assert.Equal("Trinca no cordão", RQACheckListInspecaoViewListInfo.Get(string.Format("InspecaoId = {0}", inspecaoId))[0].DescricaoAdicional);

            // A photo file and a document file under the parameters' folders.
            string pasta = Path.Combine(Path.GetTempPath(), "rqa-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(pasta, "docs"));
            using (var bitmap = new Bitmap(40, 30)) bitmap.Save(Path.Combine(pasta, "solda.png"), ImageFormat.Png);
            // WriteAllText writes UTF-8 without a byte-order mark, so these eight ASCII characters
            // become exactly the 8 bytes that ObterDocumento must return below.
            File.WriteAllText(Path.Combine(pasta, "docs", "cert.pdf"), "%PDF-1.4");
            RQAFotoInspecao foto;
            Ok(RQAFotoInspecao.TryNew(inspecaoId, projeto, imagem.Id, out foto));
            // The photo's SubPasta holds the file name itself, which places the file directly in
            // the folder. The hash is 32 characters long.
            foto.TipoArquivo = "png"; foto.SubPasta = "solda.png"; foto.InclusaoDataHora = DateTime.Now; foto.Hash = new string('a', 32);
            Ok(RQAFotoInspecao.TrySave(ref foto));
            // The document list already offers an entry for the project's document type before
            // anything is saved, and index 0 is filled in here. A document keeps its folder and
            // its file name in separate fields.
            RQADocumentoInspecao documento = RQADocumentosInspecaoList.Get(inspecaoId, projeto)[0];
            documento.TipoArquivo = "pdf"; documento.SubPasta = "docs"; documento.NomeArquivo = "cert.pdf";
            Ok(RQADocumentoInspecao.TrySave(ref documento));

            // The parameters are saved only after the document is recorded, and they point every
            // default folder at the new folder. That is how VerificarExistenciaArquivo, on the
            // copy re-read from the store, resolves "docs\cert.pdf" under it.
            RQAAcesso acesso = Acesso("rqa-filial", 68);
            RQAParametros parametros;
            Ok(RQAParametros.TryNew(out parametros));
            parametros.LoginWebService = "soldarel"; parametros.SenhaWebService = "segredo"; parametros.AcessoLinkServicoId = acesso.RegistroId;
            parametros.DiretorioPadraoLaudos = pasta; parametros.DiretorioPadraoFotos = pasta; parametros.DiretorioPadraoDocumentoAnexo = pasta;
            parametros.ServidorScheme = "https"; parametros.ServidorDominio = "rqa.local";
            Ok(RQAParametros.TrySave(ref parametros));
            documento = RQADocumentoInspecao.Get(documento.Id);
            documento.VerificarExistenciaArquivo();
            Assert.True(documento.ArquivoExiste);
            Assert.Equal(8, RQADocumentosInspecaoViewListInfo.Get(string.Format("InspecaoId = {0}", inspecaoId))[0].ObterDocumento(pasta).Length);
            // Once the parameters are deleted, no default folder is stored any longer, so the
            // report below is given the folder path directly.
            Ok(RQAParametros.TryDelete(parametros.Id));

            // The laudo bundle and the report's DataSet.
            RQACadastrarLaudo laudo;
            // The bundle gathers the service's plate and project, the seal number, both checklist
            // items, the single photo and the document, all from the inspection id.
            Ok(RQACadastrarLaudo.TryGet(inspecaoId, out laudo));
            Assert.Equal("ABC1234", laudo.Placa);
            Assert.Equal(projeto, laudo.ProjetoRQAIdentificacao);
            Assert.Equal("SELO-66", laudo.NumeroDocumentoSelo);
            Assert.Equal(2, laudo.CheckList.Count);
            Assert.Single(laudo.ListaFotos);
            Assert.Equal("cert.pdf", laudo.ListaDocumentos[0].NomeArquivo);

            // The report takes the project's photo types, the inspection's photos, a null third
            // argument and the folder where the image files are.
            var report = new RQALaudoReport(RQAProjetosImagensViewListInfo.Get(string.Format("RQA_ProjetoNomeIdentificacaoRapida = '{0}'", projeto)),
                RQAFotosInspecoesViewListInfo.Get(string.Format("InspecaoId = {0}", inspecaoId)), null, pasta);
            report.VeiculoPlaca = laudo.Placa; report.LaudoNumero = "66"; report.LaudoDigitoVerificador = "7";
            foreach (RQACadastrarLaudoCheckListChild item in laudo.CheckList)
                report.ItensCheckList.Add(new RQAItemCheckListLaudoReport { ItemCodigo = item.Codigo, ItemDescricao = item.Descricao, Situacao = item.Condicao, ItemOrdem = item.Ordem });
            var ds = report.GetDataSetRepresentation();
            // The plate "ABC1234" gains a dash after its three letters and becomes "ABC-1234".
            Assert.Equal("ABC-1234", ds.Tables["LaudoRQA"].Rows[0]["VeiculoPlacaFormatada"]);
            // The number "66" is padded to nine digits and the check digit "7" to two, which gives
            // "000000066-07".
            Assert.Equal("000000066-07", ds.Tables["LaudoRQA"].Rows[0]["LaudoNumeroFormatado"]);
            Assert.Equal("R", ds.Tables["ItensCheckList"].Rows[1]["Situacao"]);
            // The photos table has a column named after the photo type's Tipo, "SOLDA", and that
            // column holds the PNG file's bytes.
            Assert.NotEmpty((byte[])ds.Tables["Fotos"].Rows[0]["SOLDA"]);
        }
    }
}
