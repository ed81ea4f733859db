/*
 * Builds a fixed, read-only list of additional-scope codes and descriptions, optionally preceded
 * by a caller-supplied entry with key -1. Its static lookups translate between EscopoAdicionalEnum
 * and the list by treating the enum's integer value as a position in the list without that entry.
 */
using System;
using Csla;
using Csla.Validation;

namespace SIV.Library.SERPRO.Tabelas
{
    [Serializable()]
    public class EscoposAdicionaisListValue : NameValueListBase<int, string>
    {
        #region Construtores

        private EscoposAdicionaisListValue(string inicial)
        {
            AddItems(inicial);
        }

        public static EscoposAdicionaisListValue Get()
        {
            return new EscoposAdicionaisListValue(string.Empty);
        }

        public static EscoposAdicionaisListValue Get(string inicial)
        {
            return new EscoposAdicionaisListValue(inicial);
        }
        #endregion

        #region Funcoes Internas
        /// <summary>
        /// Metodo utilizado para popular a lista de valores
        /// </summary>
        private void AddItems(string inicial)
        {
            // Notifications are off and the list is unlocked only while it is filled, then it is
            // locked again so callers cannot add or remove items.
            RaiseListChangedEvents = false;
            IsReadOnly = false;

            // A non-empty text becomes the first item with key -1, so Get("x") yields keys -1, 0,
            // 1, 2 while Get() yields 0, 1, 2.
            if (inicial != string.Empty)
                Add(new NameValuePair(-1, inicial));

            Add(new NameValuePair(0, "Não Definido"));// Valor padrão obrigatório
            Add(new NameValuePair(1, "Desitência"));
            Add(new NameValuePair(2, "Reavaliação"));

            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Uses Get() without the -1 entry, so position and key coincide and the enum value indexes
        /// the list directly.
        /// </summary>
        public static int GetCodigo(EscopoAdicionalEnum tipo)
        {
            return Get()[(int)tipo].Key;
        }

        public static string GetValor(EscopoAdicionalEnum tipo)
        {
            return Get()[(int)tipo].Value;
        }

        /// <summary>
        /// Compares keys but casts the matching position, not the key, back to the enum; a code not
        /// in the list returns ND.
        /// </summary>
        public static EscopoAdicionalEnum GetEnum(int codigo)
        {
            EscoposAdicionaisListValue escoposSerpro = Get();

            for (int i = 0; i < escoposSerpro.Count; i++)
            {
                if (escoposSerpro[i].Key == codigo)
                {
                    return (EscopoAdicionalEnum)i;
                }
            }

            return EscopoAdicionalEnum.ND;
        }
        #endregion
    }
}
