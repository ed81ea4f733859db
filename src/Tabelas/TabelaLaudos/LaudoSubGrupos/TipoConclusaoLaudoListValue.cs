/*
 * Builds a fixed two-entry list of report conclusion types in memory, with no database access.
 * Static helpers convert between TipoConclusaoLaudoEnum and the entries' codes or texts by
 * treating the enum's integer value as the list index. Each helper calls Get() with no leading
 * entry, so index 0 is "IM" and index 1 is "RE". The Try methods wrap Get and report any exception
 * through a Mensagem instead of throwing it.
 */
using System;
using Csla;
using System.Data.SqlClient;
using OtimizaCoreSF;

namespace SIV.Library.Tabelas.TabelaLaudos.LaudoSubGrupos
{
    public class TipoConclusaoLaudoListValue : NameValueListBase<string, string>
    {

        #region Constructors

        /// <summary>
        /// The constructor fills the list itself instead of going through DataPortal.Fetch.
        /// </summary>
        private TipoConclusaoLaudoListValue(string inicial)
        {
            AddItems(inicial);
        }

        #endregion

        #region Factory Methods
        public static TipoConclusaoLaudoListValue Get()
        {
            return new TipoConclusaoLaudoListValue(string.Empty);
        }

        public static TipoConclusaoLaudoListValue Get(string inicial)
        {
            return new TipoConclusaoLaudoListValue(inicial);
        }
        #endregion

        #region DataAcess
        private void AddItems(string inicial)
        {
            RaiseListChangedEvents = false;
            IsReadOnly = false;

            // A leading entry shifts the fixed codes down by one, so "IM" would sit at index 1.
            // The enum helpers avoid this by calling Get() with no leading text.
            if (inicial != string.Empty)
            {
                // The inicial text is used as given, without trimming.
                Add(new NameValuePair(string.Empty, inicial));
            }

            Add(new NameValuePair("IM", "IMPRIMIR O LAUDO"));
            Add(new NameValuePair("RE", "DEFINIR O RESULTADO"));

            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        #endregion

        #region Statics
        public static string GetCodigo(TipoConclusaoLaudoEnum codigo)
        {
            // Indexes the list by the enum's integer value, so a value of 1 returns "RE". A value
            // outside 0..1 makes the indexer throw.
            return Get()[(int)codigo].Key;
        }
        public static string GetValor(TipoConclusaoLaudoEnum codigo)
        {
            return Get()[(int)codigo].Value;
        }
        public static TipoConclusaoLaudoEnum GetEnum(string codigo)
        {
            TipoConclusaoLaudoListValue tipoConsulta = Get();
            // Linear search over the codes; a match at index i is returned as enum value i.
            for (int i = 0; i < tipoConsulta.Count; i++)
            {
                if (tipoConsulta[i].Key == codigo)
                    return (TipoConclusaoLaudoEnum)i;
            }
            // Any code that matches nothing, including null or a lowercase "im", falls back to
            // ImpressaoLaudo.
            return TipoConclusaoLaudoEnum.ImpressaoLaudo;
        }
        public static TipoConclusaoLaudoEnum GetEnumFromValue(string value)
        {
            TipoConclusaoLaudoListValue tipoConsulta = Get();
            for (int i = 0; i < tipoConsulta.Count; i++)
            {
                // The comparison is exact and case-sensitive against the display text, so
                // "imprimir o laudo" finds no match and falls back.
                if (tipoConsulta[i].Value == value)
                    return (TipoConclusaoLaudoEnum)i;
            }
            return TipoConclusaoLaudoEnum.ImpressaoLaudo;
        }

        public static Mensagem TryGetTipoConclusaoListValue(out TipoConclusaoLaudoListValue businessObject)
        {
            // On failure the out parameter stays null, and the caller should check the returned
            // Mensagem.
            businessObject = null;
            Mensagem mensagem = new Mensagem();
            try
            {
                businessObject = TipoConclusaoLaudoListValue.Get();
            }
            catch (Exception erroException)
            {
                // The exception is recorded into mensagem rather than thrown again.
                ExceptionHandlerBlock.CatchGetBlock(erroException, ref mensagem);
            }
            return mensagem;
        }

        public static Mensagem TryGetTipoConclusaoListValue(string initialValue, out TipoConclusaoLaudoListValue businessObject)
        {
            businessObject = null;
            Mensagem mensagem = new Mensagem();
            try
            {
                businessObject = TipoConclusaoLaudoListValue.Get(initialValue);
            }
            catch (Exception erroException)
            {
                ExceptionHandlerBlock.CatchGetBlock(erroException, ref mensagem);
            }
            return mensagem;
        }
        #endregion
    }
}
