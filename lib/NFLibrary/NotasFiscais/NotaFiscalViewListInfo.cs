using System;
using FinanceiroLibrary;

namespace NFLibrary.NotasFiscais
{
    /// <summary>Nota fiscal em papel vinculada a um serviço, somente leitura.</summary>
    [Serializable()]
    public class NotaFiscalViewChildInfo : RegistroInfo<NotaFiscalViewChildInfo>
    {
        public int NotaFiscalId { get { return I("NotaFiscalId"); } }
        public int Numero { get { return I("Numero"); } }
        public string Serie { get { return S("Serie"); } }
        public DateTime DataEmissao { get { return Dt("DataEmissao"); } }
        public decimal ValorServicos { get { return D("ValorServicos"); } }
        public decimal ValorTotal { get { return D("ValorTotal"); } }
        public int ServicoId { get { return I("ServicoId"); } }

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
            return Consultar("SELECT * FROM NotasFiscaisServicos_View WHERE ServicoId = @p0 AND NotaFiscalCancelada = 0 " +
                "ORDER BY DataEmissao DESC, Numero DESC", servicoId);
        }
    }
}
