using System;
using Csla;

namespace FinanceiroLibrary.Lancamentos
{
    /// <summary>
    /// Sistema de origem de um lançamento. SIV e Siv são o próprio sistema vistoriador, com os
    /// nomes que os chamadores usam.
    /// </summary>
    public enum LancamentoSistemasEnum
    {
        SistemaVistoriador = 0,
        SisLit = 1,
        SIV = SistemaVistoriador,
        Siv = SistemaVistoriador
    }

    /// <summary>Códigos gravados e nomes dos sistemas de origem, na ordem do enum.</summary>
    [Serializable]
    public class LancamentoSistemasListValue : NameValueListBase<string, string>
    {
        private LancamentoSistemasListValue()
        {
            RaiseListChangedEvents = false;
            IsReadOnly = false;
            Add(new NameValuePair("S", "SIV"));
            Add(new NameValuePair("L", "SisLit"));
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        public static LancamentoSistemasListValue Get()
        {
            return new LancamentoSistemasListValue();
        }

        public static string GetCodigo(LancamentoSistemasEnum sistema)
        {
            return Get()[(int)sistema].Key;
        }

        public static string GetValor(LancamentoSistemasEnum sistema)
        {
            return Get()[(int)sistema].Value;
        }

        /// <summary>Um código desconhecido dá o sistema vistoriador.</summary>
        public static LancamentoSistemasEnum GetEnum(string codigo)
        {
            LancamentoSistemasListValue lista = Get();
            for (int i = 0; i < lista.Count; i++)
                if (lista[i].Key == codigo)
                    return (LancamentoSistemasEnum)i;
            return LancamentoSistemasEnum.SistemaVistoriador;
        }
    }
}
