/*
 * Wraps each lookup of EscopoMELMELINSerproViewListInfo so that any exception it throws is caught:
 * the result goes to an out parameter and the outcome to the returned OtimizaCoreSF.Mensagem.
 * Every Try method first resets its out value to null, or to 0 for the count. When the lookup
 * throws, the caller gets that default plus whatever CatchGetBlock wrote into the message.
 * TryGetByCodigoAlteracao turns a one-letter permitted-change type into its full code with
 * RecuperarAlteracaoTipoCodigo before the lookup. RecuperarAlteracaoTipoCodigoString maps the same
 * letters to display text.
 */
using System;
using System.Data.SqlClient;
using Csla;
using System.Security;
using System.Security.Permissions;

using PrincipalLibrary;

namespace SIV.Library 
{
    public partial class EscopoMELMELINSerproViewListInfo
    {
        public static OtimizaCoreSF.Mensagem TryGet(string filter, out EscopoMELMELINSerproViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            // Set before the try so the out parameter is always assigned and stays null when Get
            // throws, because the assignment inside the try never completes.
            businessObject = null;

            try
            {
                businessObject = EscopoMELMELINSerproViewListInfo.Get(filter);
            }
            catch (Exception ex)
            {
                // The message is passed by ref so the handler can fill it in or replace it;
                // callers check the returned message instead of catching exceptions themselves.
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, out EscopoMELMELINSerproViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                businessObject = EscopoMELMELINSerproViewListInfo.Get(filter, sortOrder);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        /// <summary>
        /// rowStart and rowEnd are passed to Get unchanged, together with the filter and sort
        /// order; any paging range is applied there.
        /// </summary>
        public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out EscopoMELMELINSerproViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                businessObject = EscopoMELMELINSerproViewListInfo.Get(filter, sortOrder, rowStart, rowEnd);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        public static OtimizaCoreSF.Mensagem TryGetById(Guid id, out EscopoMELMELINSerproViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                businessObject = EscopoMELMELINSerproViewListInfo.GetById(id);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        public static OtimizaCoreSF.Mensagem TryGetByCodigo(long codigo, out EscopoMELMELINSerproViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                businessObject = EscopoMELMELINSerproViewListInfo.GetByCodigo(codigo);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        public static OtimizaCoreSF.Mensagem TryGetByDescricao(string descricao, out EscopoMELMELINSerproViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                businessObject = EscopoMELMELINSerproViewListInfo.GetByDescricao(descricao);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        public static OtimizaCoreSF.Mensagem TryGetByCodigoAlteracao(string alteracaoCodigo, string alteracaoPermitidaTipo, out EscopoMELMELINSerproViewListInfo businessObject)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            businessObject = null;

            try
            {
                // Only a single-character type is translated. For example, "F" becomes the name of
                // tipoAlteracaoPermitida.FABRICACAO, and an unknown letter such as "X" becomes an
                // empty string. Longer values are passed on as if already full codes. A null type
                // throws on Length and ends in the catch below, like a failed lookup.
                if (alteracaoPermitidaTipo.Length == 1)
                    alteracaoPermitidaTipo = RecuperarAlteracaoTipoCodigo(alteracaoPermitidaTipo);

                businessObject = EscopoMELMELINSerproViewListInfo.GetByCodigoAlteracao(alteracaoCodigo, alteracaoPermitidaTipo);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        public static OtimizaCoreSF.Mensagem TryGetCount(string filter, out int count)
        {
            OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
            // Reset so a failed count reads as 0; the returned message tells it apart from a real
            // zero.
            count = 0;

            try
            {
                count = EscopoMELMELINSerproViewListInfo.GetCount(filter);
            }
            catch (Exception ex)
            {
                OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            return mensagem;
        }

        /// <summary>
        /// Maps the letters F, M, S, T and P, matched case-sensitively, to the member names of the
        /// web service's tipoAlteracaoPermitida enum by calling ToString. Null, empty or any other
        /// value, including lowercase letters, gives an empty string.
        /// </summary>
        public static string RecuperarAlteracaoTipoCodigo(string alteracaoTipoCodigoAutorizacao)
        {
            if (string.IsNullOrEmpty(alteracaoTipoCodigoAutorizacao))
                return string.Empty;

            switch (alteracaoTipoCodigoAutorizacao)
            {
                case "F":
                    return SerproWebService.Cliente.SerproWebServiceSisCsvTabelas.tipoAlteracaoPermitida.FABRICACAO.ToString();
                case "M":
                    return SerproWebService.Cliente.SerproWebServiceSisCsvTabelas.tipoAlteracaoPermitida.MODIFICACAO.ToString();
                case "S":
                    return SerproWebService.Cliente.SerproWebServiceSisCsvTabelas.tipoAlteracaoPermitida.SINISTRO.ToString();
                case "T":
                    return SerproWebService.Cliente.SerproWebServiceSisCsvTabelas.tipoAlteracaoPermitida.TRANSFORMACAO.ToString();
                case "P":
                    return SerproWebService.Cliente.SerproWebServiceSisCsvTabelas.tipoAlteracaoPermitida.PRECARIO.ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Uses the same five letters as RecuperarAlteracaoTipoCodigo but returns fixed accented
        /// display text instead of enum member names. Unknown, null or empty input again gives an
        /// empty string.
        /// </summary>
        public static string RecuperarAlteracaoTipoCodigoString(string alteracaoTipoCodigoAutorizacao)
        {
            if (string.IsNullOrEmpty(alteracaoTipoCodigoAutorizacao))
                return string.Empty;

            switch (alteracaoTipoCodigoAutorizacao)
            {
                case "F":
                    return "FABRICAÇÃO";
                case "M":
                    return "MODIFICAÇÃO";
                case "S":
                    return "SINISTRO";
                case "T":
                    return "TRANSFORMAÇÃO";
                case "P":
                    return "PRECÁRIO";
            }

            return string.Empty;
        }
    }
}
