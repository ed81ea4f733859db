/*
 * Collects optional search criteria for copy-video schedules as string properties and turns them
 * into the text of a SQL condition with no WHERE keyword. Each setter stores an empty string in
 * place of null and reports a change only when the value differs, so every field is non-null when
 * GetFilter reads it. GetFilter appends one condition for each criterion that is set, ends each
 * one with " AND ", and then trims the last joiner. It stores the result in _filter, so the Filter
 * property is current only after GetFilter has run. Instances come from New, because the
 * constructor is private.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Csla;
using Csla.Data;
using OtimizaCsla;
using System.Data.SqlClient;
using OtimizaCoreSF;
using System.ComponentModel;
using CoreLibrary;
using System.Globalization;

namespace SIV.Library.AgendamentosCopiaVideos
{
    /// <summary>
    /// Serializable, as CSLA business objects must be to travel through its data portal.
    /// </summary>
    [Serializable()]
    public class AgendamentoCopiaVideoPesquisa : BusinessBase<AgendamentoCopiaVideoPesquisa>, ISearchBase
    {
        /// <summary>
        /// Holds the last clause built by GetFilter. It stays empty until GetFilter is called and
        /// does not update when the criteria properties change afterwards.
        /// </summary>
        string _filter = string.Empty;
        public string Filter
        {
            get
            {
                return _filter;
            }
        }

        #region Business Properties and Methods
        /// <summary>
        /// Guid.Empty means there is no Id criterion, and GetFilter skips it.
        /// </summary>
        Guid _id = Guid.Empty;
        /// <summary>
        /// Marks Id as the primary key for designers and data binding, and not as an identity
        /// column.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
            set
            {
                // Compares before assigning so that PropertyHasChanged, which marks the CSLA
                // object dirty, runs only on a real change.
                if ((!_id.Equals(value)))
                {
                    _id = value;
                    PropertyHasChanged("Id");
                }
            }
        }

        string _segunda = string.Empty;
        public string Segunda
        {
            get
            {
                return _segunda;
            }
            set
            {
                // Turns null into an empty string so the field is never null. Both the Equals call
                // below and the empty checks in GetFilter depend on this. Every string setter in
                // this class follows the same pattern.
                if (value == null) value = string.Empty;
                if (!_segunda.Equals(value))
                {
                    _segunda = value;
                    PropertyHasChanged("Segunda");
                }
            }
        }

        string _terca = string.Empty;
        public string Terca
        {
            get
            {
                return _terca;
            }
            set
            {
                if (value == null) value = string.Empty;
                if (!_terca.Equals(value))
                {
                    _terca = value;
                    PropertyHasChanged("Terca");
                }
            }
        }

        string _quarta = string.Empty;
        public string Quarta
        {
            get
            {
                return _quarta;
            }
            set
            {
                if (value == null) value = string.Empty;
                if (!_quarta.Equals(value))
                {
                    _quarta = value;
                    PropertyHasChanged("Quarta");
                }
            }
        }

        string _quinta = string.Empty;
        public string Quinta
        {
            get
            {
                return _quinta;
            }
            set
            {
                if (value == null) value = string.Empty;
                if (!_quinta.Equals(value))
                {
                    _quinta = value;
                    PropertyHasChanged("Quinta");
                }
            }
        }

        string _sexta = string.Empty;
        public string Sexta
        {
            get
            {
                return _sexta;
            }
            set
            {
                if (value == null) value = string.Empty;
                if (!_sexta.Equals(value))
                {
                    _sexta = value;
                    PropertyHasChanged("Sexta");
                }
            }
        }

        string _sabado = string.Empty;
        public string Sabado
        {
            get
            {
                return _sabado;
            }
            set
            {
                if (value == null) value = string.Empty;
                if (!_sabado.Equals(value))
                {
                    _sabado = value;
                    PropertyHasChanged("Sabado");
                }
            }
        }

        string _domingo = string.Empty;
        public string Domingo
        {
            get
            {
                return _domingo;
            }
            set
            {
                if (value == null) value = string.Empty;
                if (!_domingo.Equals(value))
                {
                    _domingo = value;
                    PropertyHasChanged("Domingo");
                }
            }
        }

        /// <summary>
        /// Kept as text, so GetFilter matches it with LIKE instead of a numeric comparison.
        /// </summary>
        string _uploadMaximo = string.Empty;
        public string UploadMaximo
        {
            get
            {
                return _uploadMaximo;
            }
            set
            {
                if (value == null) value = string.Empty;
                if (!_uploadMaximo.Equals(value))
                {
                    _uploadMaximo = value;
                    PropertyHasChanged("UploadMaximo");
                }
            }
        }

        /// <summary>
        /// Lower bound for the HoraInicio column, held as text. GetFilter parses it as a date and
        /// drops it if parsing fails.
        /// </summary>
        string _horaInicioDe = string.Empty;
        public string HoraInicioDe
        {
            get
            {
                return _horaInicioDe;
            }
            set
            {
                if (value == null) value = string.Empty;
                if (!_horaInicioDe.Equals(value))
                {
                    _horaInicioDe = value;
                    PropertyHasChanged("HoraInicioDe");
                }
            }
        }

        string _horaInicioAte = string.Empty;
        public string HoraInicioAte
        {
            get
            {
                return _horaInicioAte;
            }
            set
            {
                if (value == null) value = string.Empty;
                if (!_horaInicioAte.Equals(value))
                {
                    _horaInicioAte = value;
                    PropertyHasChanged("HoraInicioAte");
                }
            }
        }

        string _horaFimDe = string.Empty;
        public string HoraFimDe
        {
            get
            {
                return _horaFimDe;
            }
            set
            {
                if (value == null) value = string.Empty;
                if (!_horaFimDe.Equals(value))
                {
                    _horaFimDe = value;
                    PropertyHasChanged("HoraFimDe");
                }
            }
        }

        string _horaFimAte = string.Empty;
        public string HoraFimAte
        {
            get
            {
                return _horaFimAte;
            }
            set
            {
                if (value == null) value = string.Empty;
                if (!_horaFimAte.Equals(value))
                {
                    _horaFimAte = value;
                    PropertyHasChanged("HoraFimAte");
                }
            }
        }

        /// <summary>
        /// Held as text and matched with LIKE, so the caller chooses the literal that the Ativo
        /// column is compared with.
        /// </summary>
        string _ativo = string.Empty;
        public string Ativo
        {
            get
            {
                return _ativo;
            }
            set
            {
                if (value == null) value = string.Empty;
                if (!_ativo.Equals(value))
                {
                    _ativo = value;
                    PropertyHasChanged("Ativo");
                }
            }
        }

        string _nome = string.Empty;
        public string Nome
        {
            get
            {
                return _nome;
            }
            set
            {
                if (value == null) value = string.Empty;
                if (!_nome.Equals(value))
                {
                    _nome = value;
                    PropertyHasChanged("Nome");
                }
            }
        }
        /// <summary>
        /// Free-text term that GetFilter places in its own parenthesised group, which holds only a
        /// Nome condition.
        /// </summary>
        public string GenericFilter
        {
            get { return _genericFilter; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_genericFilter.Equals(value))
                {
                    _genericFilter = value;
                    PropertyHasChanged("GenericFilter");
                }
            }
        }

        /// <summary>
        /// Starts as an empty string so the Equals check in the GenericFilter setter works before
        /// any value is set.
        /// </summary>
        string _genericFilter = string.Empty;
        #endregion

        #region Constructors
        private AgendamentoCopiaVideoPesquisa()
        { /* require use of factory method */ }
        #endregion

        /// <summary>
        /// Returns an object with every criterion empty; GetFilter on it yields an empty string.
        /// </summary>
        public static AgendamentoCopiaVideoPesquisa New()
        {
            return new AgendamentoCopiaVideoPesquisa();
        }

        /// <summary>
        /// Builds the clause by concatenating literal text, with each value placed between quotes
        /// after FilterParser.Parse. The list class's fetch adds " WHERE " itself, so the result
        /// must stay a bare condition.
        /// </summary>
        public string GetFilter()
        {
            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-US");

            StringBuilder _whereBuilder = new StringBuilder();

            // Guid formatting writes the Id in its standard hyphenated form between quotes.
            if (_id != Guid.Empty)
                _whereBuilder.Append(string.Format("Id = '{0}' AND ", _id));
            // The day-of-week criteria use LIKE without adding wildcards, unlike Nome below, so
            // they match the parsed text as a whole pattern.
            if (!string.IsNullOrEmpty(_segunda))
                _whereBuilder.Append(string.Format("Segunda LIKE '{0}' AND ", FilterParser.Parse(_segunda)));
            if (!string.IsNullOrEmpty(_terca))
                _whereBuilder.Append(string.Format("Terca LIKE '{0}' AND ", FilterParser.Parse(_terca)));
            if (!string.IsNullOrEmpty(_quarta))
                _whereBuilder.Append(string.Format("Quarta LIKE '{0}' AND ", FilterParser.Parse(_quarta)));
            if (!string.IsNullOrEmpty(_quinta))
                _whereBuilder.Append(string.Format("Quinta LIKE '{0}' AND ", FilterParser.Parse(_quinta)));
            if (!string.IsNullOrEmpty(_sexta))
                _whereBuilder.Append(string.Format("Sexta LIKE '{0}' AND ", FilterParser.Parse(_sexta)));
            if (!string.IsNullOrEmpty(_sabado))
                _whereBuilder.Append(string.Format("Sabado LIKE '{0}' AND ", FilterParser.Parse(_sabado)));
            if (!string.IsNullOrEmpty(_domingo))
                _whereBuilder.Append(string.Format("Domingo LIKE '{0}' AND ", FilterParser.Parse(_domingo)));
            if (!string.IsNullOrEmpty(_uploadMaximo))
                _whereBuilder.Append(string.Format("UploadMaximo LIKE '{0}' AND ", FilterParser.Parse(_uploadMaximo)));
            // Parsing uses the current culture. On failure, TryParse leaves DateTime.MinValue,
            // which the check then treats as no criterion. A parsed bound is written in the
            // sortable "s" format (yyyy-MM-ddTHH:mm:ss), which does not depend on culture.
            if (!string.IsNullOrEmpty(_horaInicioDe))
            { DateTime _horaInicioDeDate = DateTime.MinValue; DateTime.TryParse(_horaInicioDe, out _horaInicioDeDate); if (_horaInicioDeDate != DateTime.MinValue) _whereBuilder.Append(string.Format("HoraInicio >= '{0}' AND ", _horaInicioDeDate.ToString("s"))); }
            // A parsed upper bound moves to the last millisecond of its day. Midnight of day D
            // becomes D 23:59:59.999, which "s" writes as D 23:59:59, so all of day D is included.
            // A time part is shifted the same way: 08:00 becomes 07:59:59.999 of the next day.
            if (!string.IsNullOrEmpty(_horaInicioAte))
            { DateTime _horaInicioAteDate = DateTime.MinValue; if (DateTime.TryParse(_horaInicioAte, out _horaInicioAteDate)) _horaInicioAteDate = _horaInicioAteDate.AddDays(1).AddMilliseconds(-1); if (_horaInicioAteDate != DateTime.MinValue) _whereBuilder.Append(string.Format("HoraInicio <= '{0}' AND ", _horaInicioAteDate.ToString("s"))); }
            // Same handling as the HoraInicio bounds, applied to the HoraFim column.
            if (!string.IsNullOrEmpty(_horaFimDe))
            { DateTime _horaFimDeDate = DateTime.MinValue; DateTime.TryParse(_horaFimDe, out _horaFimDeDate); if (_horaFimDeDate != DateTime.MinValue) _whereBuilder.Append(string.Format("HoraFim >= '{0}' AND ", _horaFimDeDate.ToString("s"))); }
            if (!string.IsNullOrEmpty(_horaFimAte))
            { DateTime _horaFimAteDate = DateTime.MinValue; if (DateTime.TryParse(_horaFimAte, out _horaFimAteDate)) _horaFimAteDate = _horaFimAteDate.AddDays(1).AddMilliseconds(-1); if (_horaFimAteDate != DateTime.MinValue) _whereBuilder.Append(string.Format("HoraFim <= '{0}' AND ", _horaFimAteDate.ToString("s"))); }
            if (!string.IsNullOrEmpty(_ativo))
                _whereBuilder.Append(string.Format("Ativo LIKE '{0}' AND ", FilterParser.Parse(_ativo)));
            // Nome is the only field with % on both sides, so it matches as a substring.
            if (!string.IsNullOrEmpty(_nome))
                _whereBuilder.Append(string.Format("Nome LIKE '%{0}%' AND ", FilterParser.Parse(_nome)));
            // Comparing with string.Empty is enough here, because the setter never stores null.
            if (_genericFilter != string.Empty)
            {
                string filter = FilterParser.Parse(_genericFilter);
                _whereBuilder.Append("(");
                // The term ends in " OR " inside the group, so adding the closing ")" leaves " OR
                // )" at the end, which is trimmed below. No " AND " follows the group.
                _whereBuilder.Append(string.Format("Nome LIKE '%{0}%' OR ", filter));
                _whereBuilder.Append(")");
            }
            string resultado = _whereBuilder.ToString();
            // Every appended piece is longer than five characters, so Substring is in range
            // whenever the text is non-empty. If the generic group came last, the text ends in ")"
            // and this step changes nothing, while earlier conditions stay joined to the group by
            // their own AND. With Nome "a", GenericFilter "b" and Parse leaving them unchanged,
            // the text is Nome LIKE '%a%' AND (Nome LIKE '%b%' OR ).
            if (resultado != string.Empty && resultado.Substring(resultado.Length - 5, 5) == " AND ")
                resultado = resultado.Remove(resultado.Length - 5, 5);
            // Removes four of the last five characters, the " OR " before ")", and keeps the
            // closing parenthesis. The example above becomes Nome LIKE '%a%' AND (Nome LIKE
            // '%b%').
            if (resultado != string.Empty && resultado.Substring(resultado.Length - 5, 5) == " OR )")
                resultado = resultado.Remove(resultado.Length - 5, 4);
            // Stored so the Filter property returns the same text.
            _filter = resultado;
            return _filter;
        }
    }
}
