/*
 * Holds the search fields of a certificate-control screen and turns the filled ones into one text
 * filter expression. Each setter turns null strings into empty ones and reports a change only when
 * the value really differs. GetFilter reads the backing fields and adds one clause per filled
 * field, joined by AND. It can also add a date range and an OR group over four columns, then trims
 * the trailing connector. The result is cached in _filter, so Filter stays empty or stale until
 * GetFilter is called again after edits.
 */
using System;
using System.Text;
using System.Globalization;
using Csla;
using Csla.Security;
using Csla.Data;

namespace SIV.Library.SisLit.Controles
{
    /// <summary>
    /// Classe ControlesPesquisa. Objeto de pesquisa.
    /// </summary>
    [Serializable]
    public class ControlesPesquisa : Csla.Core.BusinessBase , OtimizaCsla.ISearchBase
    {

        #region Attributes

        /// <summary>
        /// Last result of GetFilter; no other code in this class writes it.
        /// </summary>
        private string _filter = string.Empty;

        private System.Guid _id = System.Guid.Empty;
        private Guid _empresaId = Guid.Empty;

        private string _numero = string.Empty;
        private string _status = string.Empty;
        private string _motivo = string.Empty;
        private string _usuarioNome = string.Empty;

        /// <summary>
        /// Both range ends start at the current time, so the MinValue test in GetFilter passes by
        /// default and only FiltrarPorData decides whether dates are filtered.
        /// </summary>
        private DateTime _incluidoDataHoraDe = Otimiza.InternalDateTime.Now;
        private DateTime _incluidoDataHoraAte = Otimiza.InternalDateTime.Now;

        /// <summary>
        /// Free text matched against four columns at once in GetFilter.
        /// </summary>
        private string _genericFilter = string.Empty;
        private bool _filtrarPorData = false;
        #endregion

        #region Properties

        /// <summary>
        /// Propriedade para pegar o filtro.
        /// </summary>
        public string Filter
        {
            get { return _filter; }
        }

        /// <summary>
        /// Marks Id as the key field for data binding, and says it is not an identity column.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public System.Guid Id
        {
            get { return _id; }
            set
            {
                // PropertyHasChanged is reached only on a real change, so assigning the same value
                // again does not mark the object dirty.
                if (!(_id.Equals(value)))
                {
                    _id = value;
                    PropertyHasChanged("Id");
                }
            }
        }

        /// <summary>
        /// Propriedade que indica o ID da Empresa do certificado.
        /// </summary>		
        public Guid EmpresaId
        {
            get { return _empresaId; }
            set
            {
                if (!_empresaId.Equals(value))
                {
                    _empresaId = value;
                    PropertyHasChanged("EmpresaId");
                }
            }
        }

        /// <summary>
        /// Propriedade que indica o número do certificado (documento).
        /// </summary>
        public string Numero
        {
            get { return _numero; }
            set
            {                
                // Null becomes empty, so the Equals call below cannot throw and GetFilter treats
                // the field as not set.
                if (value == null) value = string.Empty;
                if (!_numero.Equals(value))
                {
                    _numero = value;
                    PropertyHasChanged("Numero");
                }
            }
        }

        /// <summary>
        /// Propriedade que indica o status do certificado.
        /// </summary>
        public string Status
        {
            get { return _status; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_status.Equals(value))
                {
                    _status = value;
                    PropertyHasChanged("Status");
                }
            }
        }

        /// <summary>
        /// Propriedade que indica o motivo.
        /// </summary>
        public string Motivo
        {
            get { return _motivo; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_motivo.Equals(value))
                {
                    _motivo = value;
                    PropertyHasChanged("Motivo");
                }
            }
        }

        /// <summary>
        /// Propriedade que indica o nome do usuário 
        /// </summary>
        public string UsuarioNome
        {
            get { return _usuarioNome; }
            set
            {
                if (value == null) value = string.Empty;
                if (!_usuarioNome.Equals(value))
                {
                    _usuarioNome = value;
                    PropertyHasChanged("UsuarioNome");
                }
            }
        }

        /// <summary>
        /// Propriedade que indica o campo incluido data e hora
        /// </summary>
        public System.DateTime IncluidoDataHoraDe
        {
            get { return _incluidoDataHoraDe; }
            set
            {
                if (!(_incluidoDataHoraDe.Equals(value)))
                {
                    _incluidoDataHoraDe = value;
                    PropertyHasChanged("IncluidoDataHoraDe");
                }
            }
        }

        /// <summary>
        /// Propriedade que indica o campo incluido data e hora
        /// </summary>
        public System.DateTime IncluidoDataHoraAte
        {
            get { return _incluidoDataHoraAte; }
            set
            {
                if (!(_incluidoDataHoraAte.Equals(value)))
                {
                    _incluidoDataHoraAte = value;
                    PropertyHasChanged("IncluidoDataHoraAte");
                }
            }
        }

        /// <summary>
        /// Propriedade responsável por filtrar todas as colunas da tabela.
        /// </summary>
        public string GenericFilter
        {
            get { return this._genericFilter; }
            set
            {
                if (value == null) value = string.Empty;
                if (!this._genericFilter.Equals(value))
                {
                    this._genericFilter = value;
                    this.PropertyHasChanged("GenericFilter");
                }
            }
        }

        /// <summary>
        /// Propriedade com a qual informamos se deve usar filtro pela data.
        /// </summary>
        public bool FiltrarPorData
        {
            get { return _filtrarPorData; }
            set
            {
                if (!this._filtrarPorData.Equals(value))
                {
                    this._filtrarPorData = value;
                    this.PropertyHasChanged("FiltrarPorData");
                }
            }
        }
        #endregion

        #region Construtores

        /// <summary>
        /// Construtor da classe.
        /// </summary>
        private ControlesPesquisa()
        {
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Método para pegar uma nova instância do tipo ControlesPesquisa.
        /// </summary>
        /// <returns>Uma nova instância do tipo ControlesPesquisa.</returns>
        public static ControlesPesquisa New()
        {
            return new ControlesPesquisa();
        }

        /// <summary>
        /// Método responsável por montar o filtro a partir dos campos preenchidos.
        /// </summary>
        /// <returns>Filtro para ser enviado para a pesquisa.</returns>
        public string GetFilter()
        {
            CultureInfo pt = new CultureInfo("en-US");

            StringBuilder filter = new StringBuilder();
            if (_id != System.Guid.Empty)
            {
                // Each clause ends with ' AND ' so the next one can follow; the final trailing
                // connector is cut off after all appends.
                filter.Append(string.Format("Id = '{0}' AND ", _id));
            }
            if (_empresaId != Guid.Empty)
            {
                filter.Append(string.Format("EmpresaId = '{0}' AND ", _empresaId));
            }
            if (!string.IsNullOrEmpty(_numero))
            {
                // Numero and Status get no added wildcards and match the parsed text as given,
                // while Motivo and UsuarioNome below are wrapped in % and match anywhere in the
                // column.
                filter.Append(string.Format("Numero LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_numero)));
            }
            if (!string.IsNullOrEmpty(_status))
            {
                filter.Append(string.Format("Status LIKE '{0}' AND ", OtimizaCsla.FilterParser.Parse(_status)));
            }
            if (!string.IsNullOrEmpty(_motivo))
            {
                filter.Append(string.Format("Motivo LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_motivo)));
            }
            if (!string.IsNullOrEmpty(_usuarioNome))
            {
                filter.Append(string.Format("UsuarioNome LIKE '%{0}%' AND ", OtimizaCsla.FilterParser.Parse(_usuarioNome)));
            }
            // Both ends must differ from MinValue and FiltrarPorData must be true; with the
            // default field values the MinValue test already holds.
            if (_incluidoDataHoraDe != DateTime.MinValue
              && _incluidoDataHoraAte != DateTime.MinValue)
            {
                if (_filtrarPorData == true)
                {
                    // The time part is replaced, so a From value at 15:30 still starts at 00:00:00
                    // of its day and the Ate value ends at 23:59:59 of its day, making both days
                    // inclusive.
                    filter.Append(string.Format("IncluidoDataHora >= '{0}' AND ", _incluidoDataHoraDe.ToString("yyyy-MM-ddT00:00:00")));
                    filter.Append(string.Format("IncluidoDataHora <= '{0}' AND ", _incluidoDataHoraAte.ToString("yyyy-MM-ddT23:59:59")));
                }
            }
            if (_genericFilter != string.Empty)
            {
                // Parsed once and reused in all four alternatives of the group.
                string g = OtimizaCsla.FilterParser.Parse(_genericFilter);
                // The group is appended after any AND clauses, whose trailing ' AND ' then joins
                // it to them; its own last ' OR ' is left for the trim below.
                filter.Append("(");
                filter.Append(string.Format("Numero LIKE '{0}' OR ", g));
                filter.Append(string.Format("Status LIKE '{0}' OR ", g));
                filter.Append(string.Format("Motivo LIKE '%{0}%' OR ", g));
                filter.Append(string.Format("UsuarioNome LIKE '%{0}%' OR ", g));
                filter.Append(")");
            }

            string filtro = filter.ToString();
            // Every appended clause is longer than five characters, so Substring has room whenever
            // the string is not empty. Without a generic group, this drops the final ' AND '.
            if (filtro != string.Empty && filtro.Substring(filtro.Length - 5, 5) == " AND ")
            {
                filtro = filtro.Remove(filtro.Length - 5, 5);
            }
            // Removes only the four characters of ' OR ' and keeps the closing ')'. Example: with
            // Numero set to n and a generic text p, the result is "Numero LIKE 'n' AND (Numero
            // LIKE 'p' OR ... OR UsuarioNome LIKE '%p%')".
            if (filtro != string.Empty && filtro.Substring(filtro.Length - 5, 5) == " OR )")
            {
                filtro = filtro.Remove(filtro.Length - 5, 4);
            }
            // Cached so the Filter property returns this text until the next call.
            this._filter = filtro;

            return _filter;
        }
        #endregion
    }
}
