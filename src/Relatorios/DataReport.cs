/*
 * Deletes any file named by the document guid in the report temp folder, then looks the document
 * up by that guid and, when the first result carries Rpt bytes, writes those bytes to the same
 * path. The older export is therefore removed first, and with no result or no bytes the folder is
 * left without that file.
 */
using System.IO;

namespace SIV.Library.Relatorios {

public abstract class DataReport {

    public void ExportarDocumento(System.Guid guidDocumento) {
        System.String strPath = SIV.Library.Parametros.DocumentosRPT.ParametroDocumentoList.PASTATEMPRELATORIOS;
        File.Delete(strPath + @"\" + guidDocumento);
        SIV.Library.Parametros.DocumentosRPT.ParametroDocumentoViewListInfo Documento = null;
        Documento = SIV.Library.Parametros.DocumentosRPT.ParametroDocumentoViewListInfo.ObterDocumentoPorGuid(guidDocumento);

        if (Documento.Count > 0) {
            if (Documento[0].Rpt != null) {
                FileStream objfilestream = new FileStream(SIV.Library.Parametros.DocumentosRPT.ParametroDocumentoList.PASTATEMPRELATORIOS + @"\" + guidDocumento, FileMode.Create);
                MemoryStream objMemStream = new MemoryStream(Documento[0].Rpt);
                objfilestream.Write(Documento[0].Rpt, 0, (int)objMemStream.Length);
                objfilestream.Close();
                objMemStream.Close();
            }
        }
    }
}

}
