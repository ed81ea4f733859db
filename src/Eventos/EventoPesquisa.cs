/*
 * Holds the fields of an event search form and turns them into the text of a SQL WHERE predicate.
 * Each setter turns null into an empty string and calls PropertyHasChanged only when the value
 * really differs, so the CSLA base sees only real edits. GetFilter reads the backing fields and
 * adds one AND-joined condition per filled field. It then appends an optional OR group for the
 * free-text GenericFilter, trims the trailing joiner and stores the result in _filter. Call
 * GetFilter after the fields are set, because Filter only returns the last computed text.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace SIV.Library.Eventos
{
    /// <summary>
    /// Serializable, as CSLA business objects must be for cloning and for transfer through the data
    /// portal.
    /// </summary>
    [Serializable()]
    public class EventoPesquisa : Csla.Core.BusinessBase, OtimizaCsla.ISearchBase
    {
        /// <summary>
        /// Written only by GetFilter, so Filter returns an empty string until GetFilter has run
        /// once.
        /// </summary>
        private string _filter = string.Empty;

        public string Filter
        {
            get { return _filter; }
        }

        private Guid _id = Guid.Empty;

        /// <summary>
        /// DataObjectField(true, false) marks Id for data-bound controls as the primary key and not
        /// an identity column.
        /// </summary>
        [DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
            set
            {
                // Guid.Empty is the "no condition" value, and GetFilter skips Id while it stays
                // empty.
                if (!_id.Equals(value))
                {
                    _id = value;
                    // PropertyHasChanged marks the CSLA object dirty and raises the change
                    // notification for bound controls.
                    PropertyHasChanged("Id");
                }
            }
        }

        private Guid _acessoLinkId = Guid.Empty;

        public Guid AcessoLinkId
        {
            get { return _acessoLinkId; }
            set
            {
                if (!_acessoLinkId.Equals(value))
                {
                    _acessoLinkId = value;
                    PropertyHasChanged("AcessoLinkId");
                }
            }
        }

        private String _computadorOrigem = string.Empty;

        public String ComputadorOrigem
        {
            get { return _computadorOrigem; }
            set
            {
                // Turning null into empty keeps the field non-null, which the Equals call on the
                // field relies on at every later set.
                if (value == null) value = string.Empty;
                if (!_computadorOrigem.Equals(value))
                {
                    _computadorOrigem = value;
                    PropertyHasChanged("ComputadorOrigem");
                }
            }
        }

        /// <summary>
        /// Starts as today's date in the current culture's short format, so a fresh search covers
        /// only today's events unless the caller changes or clears it. GetFilter parses this text
        /// back with the current culture.
        /// </summary>
        private String _dataHoraOcorrenciaDe = Otimiza.InternalDateTime.Now.ToShortDateString();

        public String DataHoraOcorrenciaDe
        {
            get { return _dataHoraOcorrenciaDe; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_dataHoraOcorrenciaDe.Equals(value))
                {
                    _dataHoraOcorrenciaDe = value;
                    PropertyHasChanged("DataHoraOcorrenciaDe");
                }
            }
        }

        /// <summary>
        /// Also defaults to today, so together with the lower default a new search spans the whole
        /// current day once GetFilter widens this bound.
        /// </summary>
        private String _dataHoraOcorrenciaAte = Otimiza.InternalDateTime.Now.ToShortDateString();

        public String DataHoraOcorrenciaAte
        {
            get { return _dataHoraOcorrenciaAte; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_dataHoraOcorrenciaAte.Equals(value))
                {
                    _dataHoraOcorrenciaAte = value;
                    PropertyHasChanged("DataHoraOcorrenciaAte");
                }
            }
        }

        private String _descricao = string.Empty;

        public String Descricao
        {
            get { return _descricao; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_descricao.Equals(value))
                {
                    _descricao = value;
                    PropertyHasChanged("Descricao");
                }
            }
        }

        private String _exception = string.Empty;

        public String Exception
        {
            get { return _exception; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_exception.Equals(value))
                {
                    _exception = value;
                    PropertyHasChanged("Exception");
                }
            }
        }

        private String _metodo = string.Empty;

        public String Metodo
        {
            get { return _metodo; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_metodo.Equals(value))
                {
                    _metodo = value;
                    PropertyHasChanged("Metodo");
                }
            }
        }

        private String _operacao = string.Empty;

        public String Operacao
        {
            get { return _operacao; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_operacao.Equals(value))
                {
                    _operacao = value;
                    PropertyHasChanged("Operacao");
                }
            }
        }

        private String _stackTrace = string.Empty;

        public String StackTrace
        {
            get { return _stackTrace; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_stackTrace.Equals(value))
                {
                    _stackTrace = value;
                    PropertyHasChanged("StackTrace");
                }
            }
        }

        private String _tela = string.Empty;

        public String Tela
        {
            get { return _tela; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_tela.Equals(value))
                {
                    _tela = value;
                    PropertyHasChanged("Tela");
                }
            }
        }

        private String _tipo = string.Empty;

        public String Tipo
        {
            get { return _tipo; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_tipo.Equals(value))
                {
                    _tipo = value;
                    PropertyHasChanged("Tipo");
                }
            }
        }

        private String _usuarioLogado = string.Empty;

        public String UsuarioLogado
        {
            get { return _usuarioLogado; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_usuarioLogado.Equals(value))
                {
                    _usuarioLogado = value;
                    PropertyHasChanged("UsuarioLogado");
                }
            }
        }

        private String _versaoAplicacao = string.Empty;

        public String VersaoAplicacao
        {
            get { return _versaoAplicacao; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_versaoAplicacao.Equals(value))
                {
                    _versaoAplicacao = value;
                    PropertyHasChanged("VersaoAplicacao");
                }
            }
        }

        private String _nomeAplicacao = string.Empty;

        public String NomeAplicacao
        {
            get { return _nomeAplicacao; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_nomeAplicacao.Equals(value))
                {
                    _nomeAplicacao = value;
                    PropertyHasChanged("NomeAplicacao");
                }
            }
        }

        private String _versaoMELMELIN = string.Empty;

        public String VersaoMELMELIN
        {
            get { return _versaoMELMELIN; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_versaoMELMELIN.Equals(value))
                {
                    _versaoMELMELIN = value;
                    PropertyHasChanged("VersaoMELMELIN");
                }
            }
        }

        private String _versaoMELMELINHistoricos = string.Empty;

        public String VersaoMELMELINHistoricos
        {
            get { return _versaoMELMELINHistoricos; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_versaoMELMELINHistoricos.Equals(value))
                {
                    _versaoMELMELINHistoricos = value;
                    PropertyHasChanged("VersaoMELMELINHistoricos");
                }
            }
        }

        /// <summary>
        /// Free text matched against thirteen text columns at once, OR-ed together and AND-ed with
        /// the other conditions.
        /// </summary>
        private string _genericFilter = string.Empty;

        public String GenericFilter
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

        private EventoPesquisa() { /* Require use of factory methods */ }

        /// <summary>
        /// Returns a search whose filters are all empty except the two date bounds, which start at
        /// today.
        /// </summary>
        public static EventoPesquisa New()
        {
            return new EventoPesquisa();
        }

        /// <summary>
        /// Appends "Column op value AND " for each filled field, so every clause carries a trailing
        /// joiner that the end of the method trims once. Text values go through FilterParser.Parse
        /// and are placed inside '%...%', which makes those LIKE tests substring matches.
        /// </summary>
        public string GetFilter()
        {
            CultureInfo activeCulture = new CultureInfo("en-US");
            System.Text.StringBuilder filter = new System.Text.StringBuilder();

            // Exact match on the Guid text; an empty Guid adds nothing.
            if (_id != Guid.Empty)
                filter.Append(string.Format("Id = '{0}' AND ", _id));

            // With no % wildcards, this LIKE matches only the whole Guid text and behaves like an
            // equality test.
            if (_acessoLinkId != Guid.Empty)
                filter.Append(string.Format("AcessoLinkId LIKE '{0}' AND ", _acessoLinkId));

            if (!string.IsNullOrEmpty(_computadorOrigem))
                filter.Append(string.Format(
                    "ComputadorOrigem LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_computadorOrigem)));

            if (!string.IsNullOrEmpty(_dataHoraOcorrenciaDe))
            {
                DateTime dataOcorrenciaDe = DateTime.MinValue;
                // A failed parse leaves the out value at DateTime.MinValue, which the next test
                // uses to drop the bound, so text such as "abc" adds no condition instead of
                // throwing.
                DateTime.TryParse(_dataHoraOcorrenciaDe, out dataOcorrenciaDe);
                // The sortable "s" format (yyyy-MM-ddTHH:mm:ss) keeps the SQL literal independent
                // of the current culture.
                if (dataOcorrenciaDe != DateTime.MinValue)
                    filter.Append(string.Format(
                        "DataHoraOcorrencia >= '{0}' AND ", dataOcorrenciaDe.ToString("s")));
            }

            if (!string.IsNullOrEmpty(_dataHoraOcorrenciaAte))
            {
                DateTime dataOcorrenciaAte = DateTime.MinValue;
                if (DateTime.TryParse(_dataHoraOcorrenciaAte, out dataOcorrenciaAte))
                {
                    // Moves the upper bound to the last millisecond of the given day, so a date
                    // typed without a time includes that whole day. D 00:00:00 becomes D
                    // 23:59:59.999, which the "s" format writes as D 23:59:59.
                    dataOcorrenciaAte = dataOcorrenciaAte.AddDays(1).AddMilliseconds(-1);
                }
                // If parsing failed, dataOcorrenciaAte is still MinValue and no upper bound is
                // added.
                if (dataOcorrenciaAte != DateTime.MinValue)
                    filter.Append(string.Format(
                        "DataHoraOcorrencia <= '{0}' AND ", dataOcorrenciaAte.ToString("s")));
            }

            if (!string.IsNullOrEmpty(_descricao))
                filter.Append(string.Format(
                    "Descricao LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_descricao)));

            if (!string.IsNullOrEmpty(_exception))
                filter.Append(string.Format(
                    "Exception LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_exception)));

            if (!string.IsNullOrEmpty(_metodo))
                filter.Append(string.Format(
                    "Metodo LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_metodo)));

            if (!string.IsNullOrEmpty(_operacao))
                filter.Append(string.Format(
                    "Operacao LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_operacao)));

            if (!string.IsNullOrEmpty(_stackTrace))
                filter.Append(string.Format(
                    "StackTrace LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_stackTrace)));

            if (!string.IsNullOrEmpty(_tela))
                filter.Append(string.Format(
                    "Tela LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_tela)));

            if (!string.IsNullOrEmpty(_tipo))
                filter.Append(string.Format(
                    "Tipo LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_tipo)));

            if (!string.IsNullOrEmpty(_usuarioLogado))
                filter.Append(string.Format(
                    "UsuarioLogado LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_usuarioLogado)));

            if (!string.IsNullOrEmpty(_versaoAplicacao))
                filter.Append(string.Format(
                    "VersaoAplicacao LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_versaoAplicacao)));

            if (!string.IsNullOrEmpty(_versaoMELMELIN))
                filter.Append(string.Format(
                    "VersaoMELMELIN LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_versaoMELMELIN)));

            if (!string.IsNullOrEmpty(_nomeAplicacao))
                filter.Append(string.Format(
                    "NomeAplicacao LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_nomeAplicacao)));

            if (!string.IsNullOrEmpty(_versaoMELMELINHistoricos))
                filter.Append(string.Format(
                    "VersaoMELMELINHistoricos LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_versaoMELMELINHistoricos)));


            // The setter never stores null, so comparing with string.Empty is enough. The value is
            // parsed once and reused in every OR term. The group comes after any AND-terminated
            // clauses, so a preceding " AND " stays in place and joins it to them.
            if (_genericFilter != string.Empty)
            {
                string genericFilter = OtimizaCsla.FilterParser.Parse(_genericFilter);
                filter.Append("(");
                filter.Append(string.Format("ComputadorOrigem LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("Descricao LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("Exception LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("Metodo LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("Operacao LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("StackTrace LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("Tela LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("Tipo LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("UsuarioLogado LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("VersaoAplicacao LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("NomeAplicacao LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("VersaoMELMELIN LIKE '%{0}%' OR ", genericFilter));
                filter.Append(string.Format("VersaoMELMELINHistoricos LIKE '%{0}%' OR ", genericFilter));
                filter.Append(")");
            }

            // Trimming example: with only Tela = "x" set, the text is "Tela LIKE '%x%' AND " and
            // its last five characters " AND " are removed. When the OR group ends the text, it
            // ends with " OR )" instead, so this test does not match.
            string str = filter.ToString();
            if (str != string.Empty && str.Substring(str.Length - 5, 5) == " AND ")
                str = str.Remove(str.Length - 5, 5);

            // Remove(Length - 5, 4) cuts the four characters " OR " and keeps the closing
            // parenthesis, so "(... LIKE '%g%' OR )" becomes "(... LIKE '%g%')". With no field set
            // the text stays empty and both trims are skipped.
            if (str != string.Empty && str.Substring(str.Length - 5, 5) == " OR )")
                str = str.Remove(str.Length - 5, 4);

            // Stored so that Filter returns the same text without rebuilding it.
            _filter = str;

            return _filter;
        }
    }
}
