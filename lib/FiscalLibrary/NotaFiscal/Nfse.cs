/*
 * Reads one NFS-e row from the Nfse table as a read-only object whose properties fetch columns by
 * name. Get runs the query through a private list type and throws RowNotFoundException when
 * nothing matches. TryGet wraps Get, catches the not-found case and any other exception, and
 * reports them through a Mensagem.
 */
using System;
using Csla;
using FinanceiroLibrary;
using OtimizaCoreSF;

namespace FiscalLibrary.NotaFiscal
{
    /// <summary>Situação do registro de uma NFS-e (coluna Nfse.StatusRegistro).</summary>
    public enum NfseStatusRegistro
    {
        /// <summary>
        /// These integers are what the StatusRegistro column holds, so changing a value here
        /// changes how stored rows are read.
        /// </summary>
        Pendente = 0,
        Ativa = 1,
        Cancelada = 2,
        Excluida = 3
    }

    /// <summary>Nota fiscal de serviço eletrônica (NFS-e) e o RPS que a originou, somente leitura.</summary>
    [Serializable()]
    public class Nfse : RegistroInfo<Nfse>
    {
        public Guid Id { get { return ValorGuid("Id"); } }
        public string NfseNumero { get { return ValorTexto("NfseNumero"); } }
        public DateTime NfseDataEmissao { get { return ValorData("NfseDataEmissao"); } }
        public string NfseDataEmissaoString { get { return ValorDataString("NfseDataEmissao"); } }
        public int RpsNumero { get { return ValorInteiro("RpsNumero"); } }
        public string RpsSerie { get { return ValorTexto("RpsSerie"); } }
        public DateTime RpsDataEmissao { get { return ValorData("RpsDataEmissao"); } }
        public string RpsDataEmissaoString { get { return ValorDataString("RpsDataEmissao"); } }
        public DateTime DataVencimento { get { return ValorData("DataVencimento"); } }
        public string DataVencimentoString { get { return ValorDataString("DataVencimento"); } }
        /// <summary>
        /// This is a plain enum cast: an integer with no member here still converts, without error,
        /// to an unnamed NfseStatusRegistro value.
        /// </summary>
        public NfseStatusRegistro StatusRegistro { get { return (NfseStatusRegistro)ValorInteiro("StatusRegistro"); } }
        public string TomadorRazaoSocial { get { return ValorTexto("TomadorRazaoSocial"); } }
        public string TomadorCpfCnpjFormatado
        {
            // Strips any mask from the stored document, then hands both the CPF and the CNPJ
            // pattern to RenderMask, which picks the output shape.
            get { return Otimiza.MaskedString.RenderMask(Otimiza.MaskedString.RemoveMask(ValorTexto("TomadorCpfCnpj")), "###.###.###-##", "##.###.###/####-##"); }
        }
        public bool IssRetido { get { return ValorLogico("IssRetido"); } }
        public decimal ValorServicos { get { return ValorDecimal("ValorServicos"); } }
        public decimal ValorLiquidoNfse { get { return ValorDecimal("ValorLiquidoNfse"); } }
        public decimal ValorIss { get { return ValorDecimal("ValorIss"); } }
        public decimal ValorPis { get { return ValorDecimal("ValorPis"); } }
        public decimal ValorCofins { get { return ValorDecimal("ValorCofins"); } }
        public decimal ValorCsll { get { return ValorDecimal("ValorCsll"); } }
        public decimal ValorIr { get { return ValorDecimal("ValorIr"); } }

        /// <summary>
        /// Takes the first row when the query returns several.
        /// </summary>
        public static Nfse Get(Guid id)
        {
            NfseList lista = NfseList.Consultar("SELECT * FROM Nfse WHERE Id = @p0", id);
            if (lista.Count == 0)
                throw new RowNotFoundException();
            return lista[0];
        }

        public static Mensagem TryGet(Guid id, out Nfse businessObject)
        {
            Mensagem mensagem = new Mensagem();
            // Set to null up front, so the out parameter is null whenever Get fails.
            businessObject = null;
            try
            {
                businessObject = Get(id);
            }
            catch (RowNotFoundException)
            {
                // A missing row becomes an error message naming the type, Nfse, instead of an
                // exception.
                mensagem = new Mensagem(string.Format(MensagemErroSF.RegistroNaoEncontrado, typeof(Nfse).Name));
            }
            catch (Exception ex)
            {
                // Any other failure goes to CatchGetBlock, which receives the message by ref so it
                // can fill it.
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        [Serializable()]
        private class NfseList : RegistroListInfo<NfseList, Nfse> { }
    }
}
