/*
 * Builds a read-only CSLA name/value list of every OperacaoEventoEnum member, using each member's
 * name as both key and value, optionally preceded by one entry with an empty key and a
 * caller-given label. Both factory overloads go through DataPortal.Fetch with a FilterCriteria
 * that carries that label.
 */
using System;
using Csla;

namespace SIV.Library.Eventos
{
    public class EventoOperacaoList : NameValueListBase<string, string>
    {
        #region Construtores

        private EventoOperacaoList()
        { /* Evita o uso da operação new */}

        #endregion

        #region Factory methods

        /// <summary>
        /// Método estático que retorna a lista das operações de evento.
        /// </summary>
        public static EventoOperacaoList GetIndicacaoListValue()
        {
            return DataPortal.Fetch<EventoOperacaoList>(new FilterCriteria());
        }
        public static EventoOperacaoList GetIndicacaoListValue(string inicial)
        {
            return DataPortal.Fetch<EventoOperacaoList>(new FilterCriteria(inicial));
        }
        #endregion

        #region DataPortal
        /// <summary>
        /// The list is unlocked and change events are muted only while it is filled, then both are
        /// restored.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            RaiseListChangedEvents = false;
            IsReadOnly = false;

            // An empty Inicial adds no lead item; " Select " adds the pair ("", "Select") ahead of
            // the enum entries.
            if (criteria.Inicial != String.Empty)
                Add(new NameValuePair(String.Empty, criteria.Inicial.Trim()));

            // Members appear in the order Enum.GetValues returns them, sorted by underlying value.
            foreach (object item in System.Enum.GetValues(typeof(OperacaoEventoEnum)))
                Add (new NameValuePair(item.ToString(), item.ToString()));

            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }
        #endregion

        #region FilterCriteria

        [Serializable()]
        private class FilterCriteria
        {
            public String Inicial = String.Empty;

            public FilterCriteria(String inicial)
            {
                this.Inicial = inicial;
            }

            public FilterCriteria()
            { /* Construtor Vazio */ }

        }
        #endregion
    }
}
