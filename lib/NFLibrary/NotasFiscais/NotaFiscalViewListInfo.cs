/*
 * Queries NotasFiscaisServicos_View for the paper invoices tied to one service and exposes each
 * row read-only.
 */
using System;
using FinanceiroLibrary;

namespace NFLibrary.NotasFiscais
{
    /// <summary>Nota fiscal em papel vinculada a um serviço, somente leitura.</summary>
    [Serializable()]
    public class NotaFiscalViewChildInfo : RegistroInfo<NotaFiscalViewChildInfo>
    {
        public int NotaFiscalId { get { return ValorInteiro("NotaFiscalId"); } }
        public int Numero { get { return ValorInteiro("Numero"); } }
        public string Serie { get { return ValorTexto("Serie"); } }
        public DateTime DataEmissao { get { return ValorData("DataEmissao"); } }
        public decimal ValorServicos { get { return ValorDecimal("ValorServicos"); } }
        public decimal ValorTotal { get { return ValorDecimal("ValorTotal"); } }
        public int ServicoId { get { return ValorInteiro("ServicoId"); } }

        /// <summary>
        /// The identity reported to the base class is the invoice id, not ServicoId, so rows for
        /// different services of one invoice report the same id.
        /// </summary>
        protected override object GetIdValue()
        {
            return NotaFiscalId;
        }
    }

    [Serializable()]
    public class NotaFiscalViewListInfo : RegistroListInfo<NotaFiscalViewListInfo, NotaFiscalViewChildInfo>
    {
        /// <summary>Notas não canceladas do serviço, a mais recente primeiro.</summary>
        public static NotaFiscalViewListInfo GetNotaFiscalPorServicoId(int servicoId)
        {
            // Cancelled invoices are filtered out. On the same date, the higher number comes
            // first, e.g. number 12 before 11.
            return Consultar("SELECT * FROM NotasFiscaisServicos_View WHERE ServicoId = @p0 AND NotaFiscalCancelada = 0 " +
                "ORDER BY DataEmissao DESC, Numero DESC", servicoId);
        }
    }
}
