/*
 * Tests the settings objects by changing a value, saving it, dropping or reloading the cached
 * copy, and reading the value back. Most objects are driven through Try methods that return a
 * message instead of throwing, and the Ok helper turns a failed message into a failed assertion.
 * The Start collection gives every class in it one shared StartFixture, and xUnit runs the tests
 * of a collection one after another. Saved rows persist for the later tests in that collection.
 * The printer test also checks that a stale copy of a row cannot overwrite a newer save.
 */
using System;
using Csla;
using SIV.Library.Impressoras;
using SIV.Library.Parametros;
using Xunit;

namespace SIV.Library.Tests
{
    /// <summary>Settings: operational parameters, finance, web-service and support settings, e-mail, printers.</summary>
    [Collection("Start")]
    public class ParametrosTests
    {
        public ParametrosTests(StartFixture start) { }

        /// <summary>
        /// Passing Descricao as the assertion message puts the settings object's own failure text
        /// in the test output when Sucesso is false.
        /// </summary>
        private static void Ok(OtimizaCoreSF.Mensagem mensagem) { Assert.True(mensagem.Sucesso, mensagem.Descricao); }

        [Fact]
        public void ParametrosOperacionais_AlteraSalvaInvalidaELe()
        {
            // The test writes to the cached Instance directly, and TrySave then receives the
            // variable by ref so it can be replaced with the saved object.
            var parametros = ParametrosOperacionais.Instance;
            parametros.RevisaoDocumentoOS = "REV-01";
            parametros.MaximoDiasEstenderVencimentoOS = 7;
            Ok(ParametrosOperacionais.TrySave(ref parametros));

            // Once the cache is invalidated, Instance is expected to throw an exception of the
            // exact type Exception, not a subclass, because xUnit's Throws matches the type
            // exactly. It works again only after TryGet has loaded the row.
            ParametrosOperacionais.InvalidateInstance();
            Assert.Throws<Exception>(() => ParametrosOperacionais.Instance);
            Ok(ParametrosOperacionais.TryGet(out var lido));
            Assert.Equal("REV-01", lido.RevisaoDocumentoOS);
            // By this point TryGet has refilled the cache, so Instance returns the value that was
            // saved before the invalidation.
            Assert.Equal(7, ParametrosOperacionais.Instance.MaximoDiasEstenderVencimentoOS);
        }

        [Fact]
        public void ParametrosOperacionais_PastaObrigatoriaImpedeSalvar()
        {
            Ok(ParametrosOperacionais.TryGet(out var parametros));
            // An empty photo folder must make TrySave report failure instead of throwing. The
            // stored row is never changed in this step.
            parametros.PastaFotos = "";
            Assert.False(ParametrosOperacionais.TrySave(ref parametros).Sucesso);
            ParametrosOperacionais.TryGet(out _);

            // With CSV emission off, the SISCSV PDF folder may stay empty.
            Ok(ParametrosOperacionais.TryGet(out parametros));
            parametros.EmitirCsvSerpro = false;
            parametros.PastaPdfCsvSepro = "";
            Ok(ParametrosOperacionais.TrySave(ref parametros));
            // Turning emission back on and giving the PDF folder a non-empty name must also save,
            // so the folder setting and the emission flag are checked together.
            parametros.EmitirCsvSerpro = true;
            parametros.PastaPdfCsvSepro = "PdfCsvSerpro";
            Ok(ParametrosOperacionais.TrySave(ref parametros));
        }

        [Fact]
        public void FinanceiroAcessoWebServiceESuporte()
        {
            var financeiro = ParametrosFinanceiro.Instance;
            financeiro.UtilizaSistemaFinanceiro = true;
            // PadRight only adds characters, so a default text of 40 characters gains 1460 dots
            // and reaches exactly 1500. The length assertion below shows that the whole 1500
            // characters are stored and read back.
            financeiro.DescricaoPadraoNfse = financeiro.DescricaoPadraoNfse.PadRight(1500, '.');
            Ok(ParametrosFinanceiro.TrySave(ref financeiro));
            // Assigning null clears the cached copy, so the next read of Instance is expected to
            // load the saved row and not return the object that was just edited.
            ParametrosFinanceiro.Instance = null;
            Assert.True(ParametrosFinanceiro.Instance.UtilizaSistemaFinanceiro);
            Assert.StartsWith("01 Inspecao {OS.TipoServico}", ParametrosFinanceiro.Instance.DescricaoPadraoNfse);
            Assert.Equal(1500, ParametrosFinanceiro.Instance.DescricaoPadraoNfse.Length);

            // The access and support addresses are only read here. The test expects them to be
            // already present in the test database.
            Ok(ParametrosAcesso.TryGet(out var acesso));
            Assert.Equal("http://localhost/ugcws", acesso.UGCWSAtual);
            Ok(ParametrosSuporteOnline.TryGet(out var suporte));
            Assert.Equal("http://localhost/chamado", suporte.UrlChamado);

            var webService = ParametrosWebService.Instance;
            webService.LoginWebService = "siv";
            // The password is set through its string property. SenhaWebService holds it as bytes.
            webService.SenhaWebServiceString = "segredo";
            webService.CaminhoRelativoWS = "ws/siv.asmx";
            webService.Save();
            ParametrosWebService.InvalidateInstance();
            Assert.Equal("segredo", ParametrosWebService.Instance.SenhaWebServiceString);
            // The string property must give back the original text, but the stored bytes must
            // differ from its plain ASCII bytes, so the bytes are an encoded form of the text and
            // not the raw text.
            Assert.NotEqual(System.Text.Encoding.ASCII.GetBytes("segredo"), ParametrosWebService.Instance.SenhaWebService);
        }

        [Fact]
        public void EmailDataHoraEConfiguracao()
        {
            // A new e-mail settings object starts valid. Setting EnviarProprietario makes it
            // invalid until the server and account fields are filled in.
            Ok(ParametrosEmail.TryNew(out var email));
            Assert.True(email.IsValid);
            email.EnviarProprietario = true;
            Assert.False(email.IsValid);
            email.ServidorSMTP = "localhost";
            email.PortaDeSaida = 25;
            email.Email = "siv@localhost.local";
            email.Login = "siv";
            email.Senha = "smtp-senha";
            email.EnviarCopia = true;
            email.ListaEmailsCopia = "copia@localhost.local";
            email.EnviarCopiaOculta = true;
            email.ListaEmailsCopiaOculta = "oculta";
            // The hidden-copy list holds a bare word with no @, and that alone keeps the object
            // invalid. Replacing it with a full address on the next line lets the save go through.
            Assert.False(email.IsValid);
            email.ListaEmailsCopiaOculta = "oculta@localhost.local";
            Ok(ParametrosEmail.TrySave(ref email));
            Ok(ParametrosEmail.TryGet(out var lido));
            Assert.Equal("smtp-senha", lido.Senha);
            Assert.Equal("copia@localhost.local", lido.ListaEmailsCopia);
            // These non-ASCII characters check that the stored password is not reduced to ASCII
            // when it is saved and read back.
            lido.Senha = "senha-\u00e7\u00e3o";
            Ok(ParametrosEmail.TrySave(ref lido));
            Ok(ParametrosEmail.TryGet(out lido));
            Assert.Equal("senha-\u00e7\u00e3o", lido.Senha);

            // Get is expected to return the row saved last. The second save modifies the object
            // that was fetched, not a new one.
            var historico = HistoricoDataHora.New();
            historico.UsuarioNome = StartFixture.Login;
            historico.Save();
            Assert.Equal(StartFixture.Login, HistoricoDataHora.Get().UsuarioNome);
            historico = HistoricoDataHora.Get();
            // A time value with seconds has to survive the round trip unchanged, so the store must
            // keep precision down to the second.
            historico.DataHoraAjustada = new DateTime(2020, 1, 2, 3, 4, 5);
            historico.Save();
            Assert.Equal(new DateTime(2020, 1, 2, 3, 4, 5), HistoricoDataHora.Get().DataHoraAjustada);

            // The folder is created before it is assigned. The final Directory.Exists check then
            // confirms that the saved path still points at the same real folder.
            var pasta = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "P1Videos")).FullName;
            // The single row of video settings: the stored one, or a new one when none is stored.
            if (!ParametrosVideos.TryGet(out var videos).Sucesso)
                Ok(ParametrosVideos.TryNew(out videos));
            videos.PastaDestinoVideos = pasta;
            videos.ExcluirVideosAntigos = true;
            videos.DiasExclusaoVideos = 2;
            // With old-video deletion on, a retention of 2 days is rejected and 5 days is
            // accepted. Validation is checked before TrySave is tried.
            Assert.False(videos.IsValid);
            videos.DiasExclusaoVideos = 5;
            Ok(ParametrosVideos.TrySave(ref videos));
            Ok(ParametrosVideos.TryGet(out var videosLidos));
            Assert.Equal(5, videosLidos.DiasExclusaoVideos);
            Assert.True(System.IO.Directory.Exists(videosLidos.PastaDestinoVideos));

            // Flags absent from App.config read as off.
            Assert.False(ParametrosConfig.TarjarFotoManual || ParametrosConfig.PastaFotosRequerAutenticacao || AppConfig.LogOCR);
            // An inspection-line number that is missing from the configuration reads as 0.
            Assert.Equal(0, AppConfig.LinhaInspecaoNumero);
        }

        [Fact]
        public void ImpressorasEMargens()
        {
            // Receipt margins are set as strings. The laudo printer is reached through a list
            // indexed by report name.
            var impressoras = Parametros.Impressoras.GetImpressoras();
            impressoras.Recibo.ImpressoraNome = "PDF";
            impressoras.Recibo.MargemSuperiorString = "10";
            var laudo = impressoras.ImpressorasLaudoList["Laudo de teste"];
            laudo.RelatorioId = Guid.NewGuid();
            laudo.Impressora = "Laudos";
            impressoras.Save();
            Assert.Equal("Laudos", ImpressoraInfo.Get(laudo.RelatorioId).NomeImpressora);
            // The list value call is given an extra first entry and a flag, and the laudo
            // printer's name is expected at index 1 of the result.
            Assert.Equal("Laudo de teste", ImpressoraListValue.Get("(todos)", true)[1].Value);

            var lidas = Parametros.Impressoras.GetImpressoras();
            Assert.Equal("PDF", lidas.Recibo.ImpressoraNome);
            // The margin typed as the string "10" is expected to come back as 567 in the Crystal
            // margin property.
            Assert.Equal(567, lidas.Recibo.MargemSuperiorCrystal);
            // Called with no arguments, the list is expected to hold 12 entries.
            Assert.Equal(12, ImpressoraListValue.Get().Count);

            // Another copy still holds the old row version: its save is refused.
            var outra = Impressora.Get(ImpressoraViewListInfo.Get("DocumentoNome = 'Recibo'")[0].Id);
            lidas.Recibo.MargemDireita = 5;
            lidas.Save();
            outra.MargemDireita = 6;
            // The data portal wraps the failure in a DataPortalException. Its BusinessException
            // must be the DatabaseValidationException raised for the outdated row version.
            Assert.IsType<DatabaseValidationException>(Assert.Throws<DataPortalException>(() => outra.Save()).BusinessException);
        }
    }
}
