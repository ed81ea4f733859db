/*
 * Lists the service orders linked to one paper invoice. Each row gives the invoice id, the service
 * id and that order's service value.
 */
using System;
using FinanceiroLibrary;

namespace NF.Library.VinculoServicosNotaFiscal
{
    /// <summary>Ordem de serviço coberta por uma nota fiscal, com o valor dos seus serviços.</summary>
    [Serializable()]
    public class ServicosNotaFiscalChild : RegistroInfo<ServicosNotaFiscalChild>
    {
        public int NotaFiscalId { get { return ValorInteiro("NotaFiscalId"); } }
        public int ServicoId { get { return ValorInteiro("ServicoId"); } }
        public decimal ValorServicos { get { return ValorDecimal("ValorServicos"); } }
    }

    [Serializable()]
    public class ServicosNotaFiscalList : RegistroListInfo<ServicosNotaFiscalList, ServicosNotaFiscalChild>
    {
        public static ServicosNotaFiscalList GetServicosNotaFiscalList(int notaFiscalId)
        {
            // ORDER BY Id keeps the rows in a fixed order between calls.
            return Consultar("SELECT * FROM ServicosNotaFiscal WHERE NotaFiscalId = @p0 ORDER BY Id", notaFiscalId);
        }
    }
}
