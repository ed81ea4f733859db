/*
 * Builds a fixed list of rule codes and their descriptions in memory, without a database, and maps
 * the RegraCalculoProcedimentoEscopo enum to it by position. GetCodigo and GetValor index the list
 * by the enum's integer value, and GetEnum returns the position of a matching code. The enum
 * values must therefore line up with the Add order, NU at 0 through MP at 3.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIV.Library.ProcedimentosEscopos
{
    [Serializable()]
    public class RegraCalculoProcedimentoEscopoListValue : NameValueListBase<string, string>
    {

        private RegraCalculoProcedimentoEscopoListValue(string valorInicial)
        { AddItems(valorInicial); }

        public static RegraCalculoProcedimentoEscopoListValue Get()
        { return new RegraCalculoProcedimentoEscopoListValue(string.Empty); }

        private void AddItems(string valorInicial)
        {
            RaiseListChangedEvents = false;
            IsReadOnly = false;

            // A non-empty initial value would add a blank-key entry first and shift every position
            // by one; Get always passes empty, so it never does.
            if (valorInicial != string.Empty)
            { Add(new NameValuePair(string.Empty, valorInicial)); }
            Add(new NameValuePair("NU", "Não Utilizar"));
            Add(new NameValuePair("SE", "Somar Escopos Selecionados"));
            Add(new NameValuePair("ME", "Utilizar Maior Escopo Selecionado"));
            Add(new NameValuePair("MP", "Utilizar Maior Escopo Selecionado Acrescentando Percentual"));

            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        public static string GetCodigo(RegraCalculoProcedimentoEscopo tipo)
        { return Get()[(int)tipo].Key; }

        public static string GetValor(RegraCalculoProcedimentoEscopo tipo)
        { return Get()[(int)tipo].Value; }

        public static RegraCalculoProcedimentoEscopo GetEnum(string codigo)
        {
            RegraCalculoProcedimentoEscopoListValue vals = Get();

            for (int i = 0; i < vals.Count; i++)
            {
                if (vals[i].Key == codigo)
                    return (RegraCalculoProcedimentoEscopo)i;
            }
            // Any code not in the list, including null, falls back to NaoUtilizado.
            return RegraCalculoProcedimentoEscopo.NaoUtilizado;
        }

    }
}
