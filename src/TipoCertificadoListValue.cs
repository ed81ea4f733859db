/*
 * Builds a read-only list of certificate codes and maps between those codes, their display values
 * and the TipoCertificado enum by list position. Every lookup builds a fresh list through Get()
 * with no blank entry. Position 0 is therefore CVC and position 1 is CPSV, and the enum values
 * must keep that order.
 */
using Csla.Core;
using Csla;

namespace SIV.Library
{
    public class TipoCertificadoListValue : NameValueListBase<string, string>
    {
        #region Construtores
        private TipoCertificadoListValue(string inicial)
        {
            AddItems(inicial);
        }

        public static TipoCertificadoListValue Get()
        {
            return new TipoCertificadoListValue(string.Empty);
        }

        public static TipoCertificadoListValue Get(string inicial)
        {
            return new TipoCertificadoListValue(inicial);
        }

        private void AddItems(string inicial)
        {
            // The base list rejects adds while it is read-only, so it is opened for the adds and
            // closed again, with change events held back meanwhile.
            RaiseListChangedEvents = false;
            IsReadOnly = false;

            // A non-empty inicial adds a leading entry with an empty key, which shifts the codes
            // down one place. For example, Get("x") gives the entries (empty, x), CVC, CPSV.
            if (inicial != string.Empty)
            {
                this.Add(new NameValuePair(string.Empty, inicial));
            }
            this.Add(new NameValuePair("CVC", "CVC"));
            this.Add(new NameValuePair("CPSV","CPSV"));
            
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }
        #endregion

        public static string GetCodigo(TipoCertificado tipoEnum)
        {
            // The enum's number is used as the index, so a value past the last entry throws
            // instead of returning a code.
            return Get()[(int)tipoEnum].Key;
        }

        public static string GetValor(TipoCertificado tipoEnum)
        {
            return Get()[(int)tipoEnum].Value;
        }

        public static string GetValor(string codigo)
        {
            TipoCertificadoListValue lista = Get();

            for (int i = 0; i < lista.Count; i++)
            {
                if (lista[i].Key == codigo)
                {
                    return lista[i].Value;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Matching is exact and case-sensitive. GetEnum("CPSV") returns (TipoCertificado)1, while
        /// an unknown code such as "cvc" falls back to CVC.
        /// </summary>
        public static TipoCertificado GetEnum(string codigo)
        {
            TipoCertificadoListValue lista = Get();

            for (int i = 0; i < lista.Count; i++)
            {
                if (lista[i].Key == codigo)
                {
                    return (TipoCertificado)i;
                }
            }
            return TipoCertificado.CVC;
        }
    }
}
