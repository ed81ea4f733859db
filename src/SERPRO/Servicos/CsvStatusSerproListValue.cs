/*
 * Provides a fixed, read-only list of eight SERPRO CSV status codes paired with display labels,
 * built anew by each Get call. The static helpers translate between these pairs and
 * CsvStatusSerproEnum by list position, so an enum value doubles as an index into the list. The
 * order of the Add calls must therefore match the enum. The TryGet variants wrap Get and report
 * failures through a Mensagem instead of throwing.
 */
using System;
using Csla;
using Csla.Core;
using OtimizaCoreSF;

namespace SIV.Library.SERPRO.Servicos
{
    public class CsvStatusSerproListValue : NameValueListBase<string, string>
    {
        private CsvStatusSerproListValue(string inicial)
        {
            this.AddItems(inicial);
        }
        public static CsvStatusSerproListValue Get()
        {
            return new CsvStatusSerproListValue(string.Empty);
        }
        public static CsvStatusSerproListValue Get(string inicial)
        {
            return new CsvStatusSerproListValue(inicial);
        }

        private void AddItems(string inicial)
        {
            // Change events are muted and the read-only lock lifted only while the pairs are
            // added, then both are restored so callers receive a locked list.
            RaiseListChangedEvents = false;
            IsReadOnly = false;

            // Insertion order is the contract: position 0 is INEXISTENTE, 1 NAO_EMITIDO, 2 EMITIDO
            // and so on, matching the integer casts in the helpers below.
            Add(new NameValuePair("INEXISTENTE", "Inexistente"));
            Add(new NameValuePair("NAO_EMITIDO", "Não Emitido"));
            Add(new NameValuePair("EMITIDO", "Emitido"));
            Add(new NameValuePair("CANCELADO", "Cancelado"));
            Add(new NameValuePair("CONSUMIDO", "Consumido"));
            Add(new NameValuePair("DESISTIDO", "Desistido"));
            Add(new NameValuePair("REAVALIADO", "Reavaliado"));
            Add(new NameValuePair("NAO_CONFIRMADO", "Não Confirmado"));
            
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Retorna o código correspondente ao enum passado como parâmetro.
        /// </summary>
        /// <param name="statusEnum">Qual item do enum deseja obter o código.</param>
        /// <returns>Código.</returns>
        public static string GetCodigo(CsvStatusSerproEnum statusEnum)
        {
            // Indexes by the enum's integer value, so a value of 2 reads position 2, EMITIDO; a
            // value outside 0..7 makes the indexer throw.
            return Get()[(int)statusEnum].Key;
        }

        /// <summary>
        /// Retornar o valor correspondente ao enum passado como parâmetro.
        /// </summary>
        /// <param name="statusEnum">Qual item do enum deseja obter o valor.</param>
        /// <returns>Valor.</returns>
        public static string GetValor(CsvStatusSerproEnum statusEnum)
        {
            return Get()[(int)statusEnum].Value;
        }

        /// <summary>
        /// Retorna o enum correspondente ao código passado no parâmetro.
        /// </summary>
        /// <param name="codigo">Código do status.</param>
        /// <returns>Enum com o status correspondente.</returns>
        public static CsvStatusSerproEnum GetEnum(string codigo)
        {
            CsvStatusSerproListValue lista = Get();

            for (int i = 0; i < lista.Count; i++)
            {
                // The match on the code is exact and case-sensitive. An unknown or null code falls
                // through to INEXISTENTE, the same result a real INEXISTENTE code gives.
                if (lista[i].Key == codigo)
                    return (CsvStatusSerproEnum)i;
            }

            return CsvStatusSerproEnum.INEXISTENTE;
        }

        public static CsvStatusSerproEnum GetEnumFromValue(string value)
        {
            CsvStatusSerproListValue lista = Get();

            for (int i = 0; i < lista.Count; i++)
            {
                // Matches on the display label, accents included; for example, Não Emitido gives
                // position 1.
                if (lista[i].Value == value)
                    return (CsvStatusSerproEnum)i;
            }

            return CsvStatusSerproEnum.INEXISTENTE;
        }

        public static Mensagem TryGetStatusCsvListValue(out CsvStatusSerproListValue businessObject)
        {
            // If Get throws, the out value stays null and CatchGetBlock records the error in the
            // returned Mensagem.
            businessObject = null;
            Mensagem msg = new Mensagem();

            try
            {
                businessObject = Get();
            }
            catch (Exception erro)
            {
                ExceptionHandlerBlock.CatchGetBlock(erro, ref msg);
            }
            return msg;
        }

        public static Mensagem TryGetStatusCsvListValue(string initialValue, out CsvStatusSerproListValue businessObject)
        {
            businessObject = null;
            Mensagem msg = new Mensagem();

            try
            {
                businessObject = Get(initialValue);
            }
            catch (Exception erro)
            {
                ExceptionHandlerBlock.CatchGetBlock(erro, ref msg);
            }
            return msg;
        }
    }
}
