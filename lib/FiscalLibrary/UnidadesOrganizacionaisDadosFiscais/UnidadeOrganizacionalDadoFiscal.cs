/*
 * Looks up the fiscal data of an organizational unit by its id and exposes the unit id and the
 * IBGE municipality code as read-only properties. TryGet reports a missing row, or a caught
 * exception, through the returned Mensagem.
 */
using System;
using Csla;
using FinanceiroLibrary;
using OtimizaCoreSF;

namespace FiscalLibrary.UnidadesOrganizacionaisDadosFiscais
{
    /// <summary>Dados fiscais de uma unidade organizacional (código IBGE do município).</summary>
    [Serializable()]
    public class UnidadeOrganizacionalDadoFiscal : RegistroInfo<UnidadeOrganizacionalDadoFiscal>
    {
        public Guid UnidadeOrganizacionalId { get { return ValorGuid("UnidadeOrganizacionalId"); } }
        public int MunicipioCodigoIBGE { get { return ValorInteiro("MunicipioCodigoIBGE"); } }

        /// <summary>
        /// The ref argument is assigned only on success, so on a missing row or an error the caller
        /// keeps whatever it passed in.
        /// </summary>
        public static Mensagem TryGet(Guid unidadeOrganizacionalId, ref UnidadeOrganizacionalDadoFiscal businessObject)
        {
            Mensagem mensagem = new Mensagem();
            try
            {
                Lista lista = Lista.Consultar("SELECT * FROM UnidadesOrganizacionaisDadosFiscais WHERE UnidadeOrganizacionalId = @p0", unidadeOrganizacionalId);
                if (lista.Count == 0)
                    return new Mensagem(string.Format(MensagemErroSF.RegistroNaoEncontrado, typeof(UnidadeOrganizacionalDadoFiscal).Name));
                businessObject = lista[0];
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }

        [Serializable()]
        private class Lista : RegistroListInfo<Lista, UnidadeOrganizacionalDadoFiscal> { }
    }
}
