/*
 * Read-only list of two-letter service codes with their labels, plus static helpers that translate
 * between code, label and TipoServicoEnum. Each helper builds a fresh list without inicial, so
 * position i in that list matches enum value i. GetCodigo, GetValor(enum) and GetEnum rely on the
 * enum values running from 0 to 8 in the same order as the entries added here.
 */
using Csla;
using SIV.Library.Servicos;

namespace SIV.Library.Listas.TipoServico
{
    public class TipoServicoListValue : NameValueListBase<string, string>
    {
        #region Construtores
        private TipoServicoListValue(string inicial)
        {
            AddItems(inicial);
        }

        public static TipoServicoListValue GetTipoServicoListValue()
        {
            return new TipoServicoListValue(string.Empty);
        }

        public static TipoServicoListValue GetTipoServicoListValue(string inicial)
        {
            return new TipoServicoListValue(inicial);
        }
        #endregion

        #region AddItems
        private void AddItems(string inicial)
        {
            RaiseListChangedEvents = false;
            IsReadOnly = false;

            // A leading inicial entry would shift every position by one, which is why the helpers
            // never pass one.
            if (inicial != string.Empty)
                Add(new NameValuePair(string.Empty, inicial));

            Add(new NameValuePair("NI", "Nao Informado"));
            Add(new NameValuePair("LD", "Laudo Dravolin"));
            Add(new NameValuePair("LG", "Laudo Geral"));
            Add(new NameValuePair("LS", "Laudo SisLIT"));
            Add(new NameValuePair("LR", "Laudo RQA"));
            Add(new NameValuePair("LA", "Laudo Auditoria"));
            Add(new NameValuePair("SR", "Laudo Serpro"));
            Add(new NameValuePair("CD", "Certificado DETRAN"));
            Add(new NameValuePair("SA", "Laudo Auditoria Serpro"));

            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }
        #endregion

        /// <summary>
        /// Indexes by the enum's integer value, e.g. value 0 gives "NI".
        /// </summary>
        public static string GetCodigo(TipoServicoEnum tipoEnum)
        {
            return GetTipoServicoListValue()[(int)tipoEnum].Key;
        }

        public static string GetValor(TipoServicoEnum tipoEnum)
        {
            return GetTipoServicoListValue()[(int)tipoEnum].Value;
        }

        /// <summary>
        /// Returns the label for an exact, case-sensitive code match, or string.Empty when none
        /// matches.
        /// </summary>
        public static string GetValor(string codigo)
        {
            var tipoServicoListValue = GetTipoServicoListValue();
            for (int i = 0; i < tipoServicoListValue.Count; i++)
            {
                if (tipoServicoListValue[i].Key == codigo)
                {
                    return tipoServicoListValue[i].Value;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// The matching position is cast to the enum; an unknown code falls back to
        /// TipoServicoEnum.NI instead of failing.
        /// </summary>
        public static TipoServicoEnum GetEnum(string codigo)
        {
            var tipoServicoListValue = GetTipoServicoListValue();
            for (int i = 0; i < tipoServicoListValue.Count; i++)
            {
                if (tipoServicoListValue[i].Key == codigo)
                {
                    return (TipoServicoEnum)i;
                }
            }
            return TipoServicoEnum.NI;
        }
    }
}
