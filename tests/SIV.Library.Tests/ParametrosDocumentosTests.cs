/*
 * Stores a four-byte template under the receipt's GUID and saves the list, keeping the returned
 * copy. It checks that a last-change time was recorded and that the name reads back as "Recibo".
 * It then creates the temporary reports folder, exports the stored templates into it, and expects
 * the receipt's file to hold the same four bytes.
 */
using System;
using System.IO;
using SIV.Library.Parametros.DocumentosRPT;
using SIV.Library.Relatorios.Recibo;
using Xunit;

namespace SIV.Library.Tests
{
    /// <summary>Settings: report templates.</summary>
    [Collection("Start")]
    public class ParametrosDocumentosTests
    {
        public ParametrosDocumentosTests(StartFixture start) { }

        [Fact]
        public void ModeloDeDocumentoExportadoParaTemp()
        {
            var rpt = new byte[] { 1, 2, 3, 4 };
            var guid = new Guid(DadosRecibo.GuidRecibo);
            var documentos = ParametroDocumentoList.Get();
            documentos.AtualizarDocumentoPorGuid(guid, "Recibo", rpt);
            documentos = documentos.Save();
            Assert.NotEqual(DateTime.MinValue, ParametroDocumentoUltimaAlteracao.Get(guid));
            Assert.Equal("Recibo", ParametroDocumentoList.Get().ObterDocumentoPorGuid(guid).Nome);

            ParametroDocumentoList.CriarPastaRelatoriosTemp();
            ParametroDocumentoList.ExportarDocumentosTemp();
            // The exported file takes the GUID string as its whole name, with no extension, joined
            // to the folder with a backslash.
            Assert.Equal(rpt, File.ReadAllBytes(ParametroDocumentoList.PASTATEMPRELATORIOS + "\\" + DadosRecibo.GuidRecibo));
        }
    }
}
