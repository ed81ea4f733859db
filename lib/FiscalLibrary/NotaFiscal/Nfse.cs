using System;
using Csla;
using FinanceiroLibrary;
using OtimizaCoreSF;

namespace FiscalLibrary.NotaFiscal
{
    /// <summary>Situação do registro de uma NFS-e (coluna Nfse.StatusRegistro).</summary>
    public enum NfseStatusRegistro
    {
        Pendente = 0,
        Ativa = 1,
        Cancelada = 2,
        Excluida = 3
    }

    /// <summary>Nota fiscal de serviço eletrônica (NFS-e) e o RPS que a originou, somente leitura.</summary>
    [Serializable()]
    public class Nfse : RegistroInfo<Nfse>
    {
        public Guid Id { get { return G("Id"); } }
        public string NfseNumero { get { return S("NfseNumero"); } }
        public DateTime NfseDataEmissao { get { return Dt("NfseDataEmissao"); } }
        public string NfseDataEmissaoString { get { return DtS("NfseDataEmissao"); } }
        public int RpsNumero { get { return I("RpsNumero"); } }
        public string RpsSerie { get { return S("RpsSerie"); } }
        public DateTime RpsDataEmissao { get { return Dt("RpsDataEmissao"); } }
        public string RpsDataEmissaoString { get { return DtS("RpsDataEmissao"); } }
        public DateTime DataVencimento { get { return Dt("DataVencimento"); } }
        public string DataVencimentoString { get { return DtS("DataVencimento"); } }
        public NfseStatusRegistro StatusRegistro { get { return (NfseStatusRegistro)I("StatusRegistro"); } }
        public string TomadorRazaoSocial { get { return S("TomadorRazaoSocial"); } }
        public string TomadorCpfCnpjFormatado
        {
            get { return Otimiza.MaskedString.RenderMask(Otimiza.MaskedString.RemoveMask(S("TomadorCpfCnpj")), "###.###.###-##", "##.###.###/####-##"); }
        }
        public bool IssRetido { get { return B("IssRetido"); } }
        public decimal ValorServicos { get { return D("ValorServicos"); } }
        public decimal ValorLiquidoNfse { get { return D("ValorLiquidoNfse"); } }
        public decimal ValorIss { get { return D("ValorIss"); } }
        public decimal ValorPis { get { return D("ValorPis"); } }
        public decimal ValorCofins { get { return D("ValorCofins"); } }
        public decimal ValorCsll { get { return D("ValorCsll"); } }
        public decimal ValorIr { get { return D("ValorIr"); } }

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
            businessObject = null;
            try
            {
                businessObject = Get(id);
            }
            catch (RowNotFoundException)
            {
                mensagem = new Mensagem(string.Format(MensagemErroSF.RegistroNaoEncontrado, typeof(Nfse).Name));
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        [Serializable()]
        private class NfseList : RegistroListInfo<NfseList, Nfse> { }
    }
}
