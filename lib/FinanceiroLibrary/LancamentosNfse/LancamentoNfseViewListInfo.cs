/*
 * Read-only links between financial entries and NFS-e invoices, read from view
 * LancamentosNfse_View. The two public lookups pass Buscar a filter on either the entry or the
 * invoice. Buscar builds the SQL, runs it through Consultar and turns any exception into the
 * returned Mensagem.
 */
using System;
using FinanceiroLibrary;
using OtimizaCoreSF;

namespace FinanceiroLibrary.LancamentosNfse
{
    /// <summary>Vínculo de um lançamento com a NFS-e que o cobra.</summary>
    [Serializable()]
    public class LancamentoNfseViewChildInfo : RegistroInfo<LancamentoNfseViewChildInfo>
    {
        /// <summary>
        /// NULL reads as 0.
        /// </summary>
        public int LancamentoId { get { return ValorInteiro("LancamentoId"); } }
        public Guid NfseId { get { return ValorGuid("NfseId"); } }
        public decimal Valor { get { return ValorDecimal("Valor"); } }
    }

    /// <summary>Lista de vínculos lançamento/NFS-e.</summary>
    [Serializable()]
    public class LancamentoNfseViewListInfo : RegistroListInfo<LancamentoNfseViewListInfo, LancamentoNfseViewChildInfo>
    {
        /// <summary>Vínculos do lançamento; com somenteNfAtiva, só os de NFS-e ativa.</summary>
        public static Mensagem GetByLancamentoIdComNfAtiva(int lancamentoId, bool somenteNfAtiva, out LancamentoNfseViewListInfo lista)
        {
            return Buscar("LancamentoId = @p0", lancamentoId, somenteNfAtiva, out lista);
        }

        /// <summary>Lançamentos cobrados pela NFS-e; com somenteNfAtiva, só se ela estiver ativa.</summary>
        public static Mensagem GetByNfseId(Guid nfseId, bool somenteNfAtiva, out LancamentoNfseViewListInfo lista)
        {
            return Buscar("NfseId = @p0", nfseId, somenteNfAtiva, out lista);
        }

        private static Mensagem Buscar(string filtro, object valor, bool somenteNfAtiva, out LancamentoNfseViewListInfo lista)
        {
            Mensagem mensagem = new Mensagem();
            // lista stays null when the query fails.
            lista = null;
            try
            {
                // Example: GetByNfseId(x, true) runs SELECT * FROM LancamentosNfse_View WHERE
                // NfseId = @p0 AND StatusRegistro = @p1 ORDER BY Id, with @p1 set to the numeric
                // Ativa status.
                lista = Consultar("SELECT * FROM LancamentosNfse_View WHERE " + filtro +
                    (somenteNfAtiva ? " AND StatusRegistro = @p1" : string.Empty) + " ORDER BY Id",
                    valor, (int)FiscalLibrary.NotaFiscal.NfseStatusRegistro.Ativa);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }
    }
}
