/*
 * Holds search criteria for inspection video records and turns them into one text filter
 * expression. Callers create an instance with New, set any criterion properties, then call
 * GetFilter. GetFilter walks the fields, appends one condition for each field holding a
 * non-default value, joins the conditions with AND, and stores the result for the Filter property.
 * Text criteria become LIKE conditions, date bounds are parsed from strings into sortable
 * timestamps, and Guid criteria become equality tests. GenericFilter adds one parenthesized OR
 * group that searches a single text across many columns at once.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using Csla;
using System.Globalization;
using System.Text;
using OtimizaCsla;

namespace SIV.Library.VideosInspecao
{
    /// <summary>
    /// Criterion fields start at 0, Guid.Empty, false or the empty string, and GetFilter treats
    /// each of these defaults as "no condition" for that column, so a fresh instance yields an
    /// empty filter.
    /// </summary>
    [Serializable()]
    public class VideoInspecaoPesquisa : Csla.Core.BusinessBase, ISearchBase
    {
        #region Variáveis de Controle

        /// <summary>
        /// Holds the last expression built by GetFilter. It stays empty until GetFilter runs and is
        /// not rebuilt when a criterion changes afterwards.
        /// </summary>
        private string _filter = string.Empty;
        private int _id;
        private int _inspecaoId;
        private string _arquivoCaminhoOrigem = string.Empty;
        private string _arquivoSubPastaDestino = string.Empty;
        private string _arquivoNome = string.Empty;
        /// <summary>
        /// Date bounds are kept as raw text and parsed only inside GetFilter. Text that fails to
        /// parse is still stored but produces no condition.
        /// </summary>
        private string _arquivoCopiadoDataHoraDe = string.Empty;
        private string _arquivoCopiadoDataHoraAte = string.Empty;
        /// <summary>
        /// Guid.Empty means "not filtered". Any other value becomes an exact equality condition.
        /// </summary>
        private Guid _registroId = Guid.Empty;
        private Guid _cameraGravacaoId = Guid.Empty;
        private string _arquivoCriadoDataHoraDe = string.Empty;
        private string _arquivoCriadoDataHoraAte = string.Empty;
        /// <summary>
        /// Duration, seconds, validation flag and size are kept as text and only ever compared with
        /// LIKE, never parsed as numbers.
        /// </summary>
        private string _arquivoDuracao = string.Empty;
        private string _nomeCameraGravacao = string.Empty;
        private string _segundosGastosCopia = string.Empty;
        private string _dataHoraInspecaoDe = string.Empty;
        private string _dataHoraInspecaoAte = string.Empty;
        private string _videosValidados = string.Empty;
        private string _tamanhoArquivo = string.Empty;
        private string _usuarioNomeCopiouVideo = string.Empty;
        private Guid _agendamentoId = Guid.Empty;
        /// <summary>
        /// Only true adds a condition. When false, GetFilter leaves the copy-failure state
        /// unfiltered instead of requiring success.
        /// </summary>
        private bool _ocorreuFalhaCopia = false;
        private string _falhaCopiaDescricao = string.Empty;
        private string _falhaCopiaDataHoraDe = string.Empty;
        private string _falhaCopiaDataHoraAte = string.Empty;
        /// <summary>
        /// Free text that GetFilter searches across many text columns at once, inside one OR group.
        /// </summary>
        private string _genericFilter = String.Empty;

        #endregion Variáveis de Controle

        #region Construtores
        /// <summary>
        /// Private so that instances come only through New.
        /// </summary>
        private VideoInspecaoPesquisa()
        { }

        #endregion Construtores

        #region Métodos Shared

        /// <summary>
        /// Returns a fresh object with every criterion at its default, which builds an empty filter
        /// until properties are set.
        /// </summary>
        public static VideoInspecaoPesquisa New()
        {
            return new VideoInspecaoPesquisa();
        }

        #endregion Métodos Shared

        #region Propriedades

        /// <summary>
        /// Read-only cache of the last GetFilter result. Call GetFilter after setting criteria, or
        /// this returns a stale or empty string.
        /// </summary>
        public string Filter { get { return _filter; } }

        /// <summary>
        /// Marks Id as the key column and not an identity column for data-bound designers.
        /// </summary>
        [DataObjectField(true, false)]
        public int Id
        {
            get { return _id; }
            set
            {
                // PropertyHasChanged runs only on a real change, so assigning the same value again
                // does not mark the object changed or raise a change notification.
                if (!(_id.Equals(value)))
                {
                    _id = value;
                    PropertyHasChanged("Id");
                }
            }
        }
        public int InspecaoId
        {
            get { return _inspecaoId; }
            set
            {
                if (!(_inspecaoId.Equals(value)))
                {
                    _inspecaoId = value;
                    PropertyHasChanged("InspecaoId");
                }
            }
        }
        /// <summary>
        /// Every string criterion follows the same setter pattern: normalize null, compare, then
        /// assign and notify.
        /// </summary>
        public string ArquivoCaminhoOrigem
        {
            get { return _arquivoCaminhoOrigem; }
            set
            {
                // Null becomes the empty string so the field is never null. This keeps the Equals
                // call below from throwing on a null field, and lets GetFilter compare
                // GenericFilter against string.Empty alone.
                if (value == null)
                    value = string.Empty;

                if (!(_arquivoCaminhoOrigem.Equals(value)))
                {
                    _arquivoCaminhoOrigem = value;
                    PropertyHasChanged("ArquivoCaminhoOrigem");
                }
            }
        }
        public string ArquivoSubPastaDestino
        {
            get { return _arquivoSubPastaDestino; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!(_arquivoSubPastaDestino.Equals(value)))
                {
                    _arquivoSubPastaDestino = value;
                    PropertyHasChanged("ArquivoSubPastaDestino");
                }
            }
        }
        public string ArquivoNome
        {
            get { return _arquivoNome; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!(_arquivoNome.Equals(value)))
                {
                    _arquivoNome = value;
                    PropertyHasChanged("ArquivoNome");
                }
            }
        }
        public string ArquivoCopiadoDataHoraDe
        {
            get { return _arquivoCopiadoDataHoraDe; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!(_arquivoCopiadoDataHoraDe.Equals(value)))
                {
                    _arquivoCopiadoDataHoraDe = value;
                    PropertyHasChanged("ArquivoCopiadoDataHoraDe");
                }
            }
        }
        public string ArquivoCopiadoDataHoraAte
        {
            get { return _arquivoCopiadoDataHoraAte; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!(_arquivoCopiadoDataHoraAte.Equals(value)))
                {
                    _arquivoCopiadoDataHoraAte = value;
                    PropertyHasChanged("ArquivoCopiadoDataHoraAte");
                }
            }
        }
        /// <summary>
        /// Guid setters need no null handling because Guid is a value type.
        /// </summary>
        public Guid RegistroId
        {
            get { return _registroId; }
            set
            {
                if (!(_registroId.Equals(value)))
                {
                    _registroId = value;
                    PropertyHasChanged("RegistroId");
                }
            }
        }
        public Guid CameraGravacaoId
        {
            get { return _cameraGravacaoId; }
            set
            {
                if (!(_cameraGravacaoId.Equals(value)))
                {
                    _cameraGravacaoId = value;
                    PropertyHasChanged("CameraGravacaoId");
                }
            }
        }
        public string ArquivoCriadoDataHoraDe
        {
            get { return _arquivoCriadoDataHoraDe; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!(_arquivoCriadoDataHoraDe.Equals(value)))
                {
                    _arquivoCriadoDataHoraDe = value;
                    PropertyHasChanged("ArquivoCriadoDataHoraDe");
                }
            }
        }
        public string ArquivoCriadoDataHoraAte
        {
            get { return _arquivoCriadoDataHoraAte; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!(_arquivoCriadoDataHoraAte.Equals(value)))
                {
                    _arquivoCriadoDataHoraAte = value;
                    PropertyHasChanged("ArquivoCriadoDataHoraAte");
                }
            }
        }
        public string ArquivoDuracao
        {
            get { return _arquivoDuracao; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!(_arquivoDuracao.Equals(value)))
                {
                    _arquivoDuracao = value;
                    PropertyHasChanged("ArquivoDuracao");
                }
            }
        }
        public string NomeCameraGravacao
        {
            get { return _nomeCameraGravacao; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!(_nomeCameraGravacao.Equals(value)))
                {
                    _nomeCameraGravacao = value;
                    PropertyHasChanged("NomeCameraGravacao");
                }
            }
        }
        public string SegundosGastosCopia
        {
            get { return _segundosGastosCopia; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!(_segundosGastosCopia.Equals(value)))
                {
                    _segundosGastosCopia = value;
                    PropertyHasChanged("SegundosGastosCopia");
                }
            }
        }
        public string DataHoraInspecaoDe
        {
            get { return _dataHoraInspecaoDe; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!(_dataHoraInspecaoDe.Equals(value)))
                {
                    _dataHoraInspecaoDe = value;
                    PropertyHasChanged("DataHoraInspecaoDe");
                }
            }
        }
        public string DataHoraInspecaoAte
        {
            get { return _dataHoraInspecaoAte; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!(_dataHoraInspecaoAte.Equals(value)))
                {
                    _dataHoraInspecaoAte = value;
                    PropertyHasChanged("DataHoraInspecaoAte");
                }
            }
        }
        public string VideosValidados
        {
            get { return _videosValidados; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!(_videosValidados.Equals(value)))
                {
                    _videosValidados = value;
                    PropertyHasChanged("VideosValidados");
                }
            }
        }
        public string TamanhoArquivo
        {
            get { return _tamanhoArquivo; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!(_tamanhoArquivo.Equals(value)))
                {
                    _tamanhoArquivo = value;
                    PropertyHasChanged("TamanhoArquivo");
                }
            }
        }
        public string UsuarioNomeCopiouVideo
        {
            get { return _usuarioNomeCopiouVideo; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!(_usuarioNomeCopiouVideo.Equals(value)))
                {
                    _usuarioNomeCopiouVideo = value;
                    PropertyHasChanged("UsuarioNomeCopiouVideo");
                }
            }
        }
        public Guid AgendamentoId
        {
            get { return _agendamentoId; }
            set
            {
                if (!(_agendamentoId.Equals(value)))
                {
                    _agendamentoId = value;
                    PropertyHasChanged("AgendamentoId");
                }
            }
        }
        /// <summary>
        /// When true, GetFilter asks for rows whose destination subfolder is null or empty. It does
        /// not test the OcorreuFalhaCopia column itself, which appears only inside the generic
        /// group.
        /// </summary>
        public bool OcorreuFalhaCopia
        {
            get { return _ocorreuFalhaCopia; }
            set
            {
                if (!(_ocorreuFalhaCopia.Equals(value)))
                {
                    _ocorreuFalhaCopia = value;
                    PropertyHasChanged("OcorreuFalhaCopia");
                }
            }
        }
        public string FalhaCopiaDescricao
        {
            get { return _falhaCopiaDescricao; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!(_falhaCopiaDescricao.Equals(value)))
                {
                    _falhaCopiaDescricao = value;
                    PropertyHasChanged("FalhaCopiaDescricao");
                }
            }
        }
        public string FalhaCopiaDataHoraDe
        {
            get { return _falhaCopiaDataHoraDe; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!(_falhaCopiaDataHoraDe.Equals(value)))
                {
                    _falhaCopiaDataHoraDe = value;
                    PropertyHasChanged("FalhaCopiaDataHoraDe");
                }
            }
        }
        public string FalhaCopiaDataHoraAte
        {
            get { return _falhaCopiaDataHoraAte; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!(_falhaCopiaDataHoraAte.Equals(value)))
                {
                    _falhaCopiaDataHoraAte = value;
                    PropertyHasChanged("FalhaCopiaDataHoraAte");
                }
            }
        }
        /// <summary>
        /// Unlike the other text criteria, this value is tested with != string.Empty in GetFilter.
        /// That test is sufficient only because the setter never stores null.
        /// </summary>
        public string GenericFilter
        {
            get { return _genericFilter; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!(_genericFilter.Equals(value)))
                {
                    _genericFilter = value;
                    PropertyHasChanged("GenericFilter");
                }
            }
        }

        #endregion Propriedades

        #region Métodos

        /// <summary>
        /// Rebuilds the expression from the current field values on every call. Each active
        /// criterion appends its condition followed by " AND ", then the trailing separator is
        /// trimmed at the end. The result is stored in _filter and returned.
        /// </summary>
        public string GetFilter()
        {
            // Fixes number formatting for the Id values rather than relying on the thread's
            // current culture.
            var culture = new CultureInfo("en-US");
            StringBuilder sb = new StringBuilder();

            // Integer keys use LIKE without wildcards, so Id 5 gives "Id LIKE '5'". Zero or
            // negative values add nothing.
            if (_id > 0) { sb.Append(String.Format("Id LIKE '{0}' AND ", _id.ToString(culture))); }
            if (_inspecaoId > 0) { sb.Append(String.Format("InspecaoId LIKE '{0}' AND ", _inspecaoId.ToString(culture))); }
            // Name and path columns wrap the parsed text in %, so "cam" matches any value
            // containing it.
            if (!String.IsNullOrEmpty(_arquivoCaminhoOrigem)) { sb.Append(String.Format("ArquivoCaminhoOrigem LIKE '%{0}%' AND ", FilterParser.Parse(_arquivoCaminhoOrigem))); }
            if (!String.IsNullOrEmpty(_arquivoSubPastaDestino)) { sb.Append(String.Format("ArquivoSubPastaDestino LIKE '%{0}%' AND ", FilterParser.Parse(_arquivoSubPastaDestino))); }
			// Stands apart from the copy-failure columns: it matches rows with no destination
			// subfolder whenever the flag is true.
			if (_ocorreuFalhaCopia == true) { sb.Append(String.Format("(ArquivoSubPastaDestino IS NULL OR ArquivoSubPastaDestino = '') AND ", FilterParser.Parse(_arquivoSubPastaDestino))); }
			if (!String.IsNullOrEmpty(_arquivoNome)) { sb.Append(String.Format("ArquivoNome LIKE '%{0}%' AND ", FilterParser.Parse(_arquivoNome))); }
            if (!String.IsNullOrEmpty(_arquivoCopiadoDataHoraDe))
            {
                DateTime d = DateTime.MinValue;
                // A failed parse leaves d at DateTime.MinValue, so the check below skips the
                // condition. The "s" format writes yyyy-MM-ddTHH:mm:ss without milliseconds, and
                // independent of culture.
                DateTime.TryParse(_arquivoCopiadoDataHoraDe, out d);
                if (d != DateTime.MinValue) { sb.Append(String.Format("ArquivoCopiadoDataHora >= '{0}' AND ", d.ToString("s"))); }
            }
            if (!String.IsNullOrEmpty(_arquivoCopiadoDataHoraAte))
            {
                DateTime d = DateTime.MinValue;
                // On success the upper bound moves to one millisecond before the next day. A date
                // with no time parses as midnight and becomes 23:59:59.999 of that day, which "s"
                // writes as 23:59:59. Input carrying a time of 10:00 becomes 09:59:59.999 of the
                // following day.
                if ((DateTime.TryParse(_arquivoCopiadoDataHoraAte, out d)))
                { 
                    //Adiciona 23:59:59 no fim do dia
                    d = d.AddDays(1).AddMilliseconds(-1); 
                }

                // If parsing failed, d is still MinValue and no upper bound is added.
                if (d != DateTime.MinValue) { sb.Append(String.Format("ArquivoCopiadoDataHora <= '{0}' AND ", d.ToString("s"))); }
            }
            // The Guid is written in its default hyphenated form and compared with =, not LIKE.
            if (_registroId != Guid.Empty) { sb.Append(String.Format("RegistroId = '{0}' AND ", _registroId)); }
            if (_cameraGravacaoId != Guid.Empty) { sb.Append(String.Format("CameraGravacaoId = '{0}' AND ", _cameraGravacaoId)); }
            if (!String.IsNullOrEmpty(_arquivoCriadoDataHoraDe))
            {
                DateTime d = DateTime.MinValue;
                DateTime.TryParse(_arquivoCriadoDataHoraDe, out d);
                if (d != DateTime.MinValue) { sb.Append(String.Format("ArquivoCriadoDataHora >= '{0}' AND ", d.ToString("s"))); }
            }
            if (!String.IsNullOrEmpty(_arquivoCriadoDataHoraAte))
            {
                DateTime d = DateTime.MinValue;
                if ((DateTime.TryParse(_arquivoCriadoDataHoraAte, out d)))
                {
                    //Adiciona 23:59:59 no fim do dia
                    d = d.AddDays(1).AddMilliseconds(-1);
                }

                if (d != DateTime.MinValue) { sb.Append(String.Format("ArquivoCriadoDataHora <= '{0}' AND ", d.ToString("s"))); }
            }
            if (!String.IsNullOrEmpty(_arquivoDuracao)) { sb.Append(String.Format("ArquivoDuracao LIKE '%{0}%' AND ", FilterParser.Parse(_arquivoDuracao))); }
            if (!String.IsNullOrEmpty(_nomeCameraGravacao)) { sb.Append(String.Format("NomeCameraGravacao LIKE '%{0}%' AND ", FilterParser.Parse(_nomeCameraGravacao))); }
			// No % is added here, so unlike the name columns this LIKE compares against the whole
			// column value as the parsed text reads.
			if (!String.IsNullOrEmpty(_segundosGastosCopia)) { sb.Append(String.Format("SegundosGastosCopia LIKE '{0}' AND ", FilterParser.Parse(_segundosGastosCopia))); }
			if (!String.IsNullOrEmpty(_dataHoraInspecaoDe))
            {
                DateTime d = DateTime.MinValue;
                DateTime.TryParse(_dataHoraInspecaoDe, out d);
                if (d != DateTime.MinValue) { sb.Append(String.Format("DataHoraInspecao >= '{0}' AND ", d.ToString("s"))); }
            }
            if (!String.IsNullOrEmpty(_dataHoraInspecaoAte))
            {
                DateTime d = DateTime.MinValue;
                if ((DateTime.TryParse(_dataHoraInspecaoAte, out d)))
                {
                    // Adiciona 23:59:59 no fim do dia
                    d = d.AddDays(1).AddMilliseconds(-1);
                }

                if (d != DateTime.MinValue) { sb.Append(String.Format("DataHoraInspecao <= '{0}' AND ", d.ToString("s"))); }
            }
            // VideosValidados and TamanhoArquivo also get LIKE without added wildcards, matching
            // the whole stored value.
            if (!String.IsNullOrEmpty(_videosValidados)) { sb.Append(String.Format("VideosValidados LIKE '{0}' AND ", FilterParser.Parse(_videosValidados))); }
			if (!String.IsNullOrEmpty(_tamanhoArquivo)) { sb.Append(String.Format("TamanhoArquivo LIKE '{0}' AND ", FilterParser.Parse(_tamanhoArquivo))); }
			if (!String.IsNullOrEmpty(_usuarioNomeCopiouVideo)) { sb.Append(String.Format("UsuarioNomeCopiouVideo LIKE '%{0}%' AND ", FilterParser.Parse(_usuarioNomeCopiouVideo))); }
            // Same equality form as RegistroId and CameraGravacaoId.
            if (_agendamentoId != Guid.Empty) { sb.Append(String.Format("AgendamentoId = '{0}' AND ", _agendamentoId)); }
            if (!String.IsNullOrEmpty(_falhaCopiaDescricao)) { sb.Append(String.Format("FalhaCopiaDescricao LIKE '%{0}%' AND ", FilterParser.Parse(_falhaCopiaDescricao))); }
            if (!String.IsNullOrEmpty(_falhaCopiaDataHoraDe))
            {
                DateTime d = DateTime.MinValue;
                DateTime.TryParse(_falhaCopiaDataHoraDe, out d);
                if (d != DateTime.MinValue) { sb.Append(String.Format("FalhaCopiaDataHora >= '{0}' AND ", d.ToString("s"))); }
            }
            if (!String.IsNullOrEmpty(_falhaCopiaDataHoraAte))
            {
                // Same end-of-day adjustment as the other upper bounds. A failed parse adds
                // nothing.
                DateTime d = DateTime.MinValue;
                if ((DateTime.TryParse(_falhaCopiaDataHoraAte, out d)))
                { d = d.AddDays(1).AddMilliseconds(-1); }

                if (d != DateTime.MinValue) { sb.Append(String.Format("FalhaCopiaDataHora <= '{0}' AND ", d.ToString("s"))); }
            }

			// The generic group is appended last, after all AND conditions. With ArquivoNome "x"
			// and GenericFilter "y" the final text is "ArquivoNome LIKE '%x%' AND
			// (ArquivoCaminhoOrigem LIKE '%y%' OR ... FalhaCopiaDescricao LIKE '%y%')".
			if (_genericFilter != string.Empty)
            {
                // Parsed once and reused for every column in the group.
                var genericFilterParsed = FilterParser.Parse(_genericFilter);
                // The parentheses keep the OR alternatives together, so a preceding AND applies to
                // the whole group rather than to its first term.
                sb.Append("(");
                sb.Append(String.Format("ArquivoCaminhoOrigem LIKE '%{0}%' OR ", genericFilterParsed));
                sb.Append(String.Format("ArquivoSubPastaDestino LIKE '%{0}%' OR ", genericFilterParsed));
                sb.Append(String.Format("ArquivoNome LIKE '%{0}%' OR ", genericFilterParsed));
                sb.Append(String.Format("ArquivoDuracao LIKE '%{0}%' OR ", genericFilterParsed));
                sb.Append(String.Format("NomeCameraGravacao LIKE '%{0}%' OR ", genericFilterParsed));
                // Columns kept exact here (no %) match their exact-match counterparts in the AND
                // section above.
                sb.Append(String.Format("SegundosGastosCopia LIKE '{0}' OR ", genericFilterParsed));
                
                sb.Append(String.Format("VideosValidados LIKE '{0}' OR ", genericFilterParsed));
                sb.Append(String.Format("TamanhoArquivo LIKE '{0}' OR ", genericFilterParsed));
                sb.Append(String.Format("UsuarioNomeCopiouVideo LIKE '%{0}%' OR ", genericFilterParsed));

                // The boolean column is compared as text with the generic value. Id, InspecaoId,
                // the Guid columns and the date columns are never part of the group.
                sb.Append(String.Format("OcorreuFalhaCopia LIKE '{0}' OR ", genericFilterParsed));
                sb.Append(String.Format("FalhaCopiaDescricao LIKE '%{0}%' OR ", genericFilterParsed));
                
                // After this the string ends in " OR )", not " AND ", so the AND trim below does
                // not fire when a generic group is present.
                sb.Append(")");
            }

            // An empty result here means no criterion was active. Both trims below are then
            // skipped, and an empty string is returned.
            string filter = sb.ToString();
            // The emptiness check runs first because Substring of the last five characters would
            // throw on an empty string.
            if (filter != string.Empty && filter.Substring(filter.Length - 5, 5) == " AND ")
            {
                filter = filter.Remove(filter.Length - 5, 5);
            }

            // With a generic group the string ends "... LIKE '%y%' OR )".
            if (filter != string.Empty && filter.Substring(filter.Length - 5, 5) == " OR )")
            {
                // Removes four of the five characters, dropping " OR " but keeping the closing
                // ")", which turns "... LIKE '%y%' OR )" into "... LIKE '%y%')".
                filter = filter.Remove(filter.Length - 5, 4);
            }

            // Caches the result for the Filter property. It is replaced entirely on every call.
            _filter = filter;
            return _filter;
        }

        #endregion
    }
}
