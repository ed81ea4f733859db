/*
 * Holds the search fields for a procedimento de escopo SERPRO query and turns the filled ones into
 * one filter string. Each string setter turns null into an empty string. Every setter calls
 * PropertyHasChanged only when the new value differs from the stored one, so assigning the same
 * value twice raises no change. GetFilter reads the private fields and appends one condition for
 * each field that is not at its empty value. It then adds an OR group for GenericFilter, trims the
 * trailing joiner and stores the result in _filter. Filter returns only what the last GetFilter
 * call produced, so GetFilter must run first.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Security.Principal;
using System.Globalization;
using Csla;
using Csla.Data;
using OtimizaCsla;

namespace SIV.Library.SERPRO.ProcedimentosEscopos
{
    /// <summary>
    /// Parâmetros de pesquisa de Procedimento de Escopo SERPRO
    /// </summary>
    [Serializable]
    public class ProcedimentoEscopoSerproPesquisa :
        Csla.Core.BusinessBase, ISearchBase
    {
        #region Variáveis Privadas
        /// <summary>
        /// Last string built by GetFilter. It stays empty until GetFilter runs and is not rebuilt
        /// when the other fields change.
        /// </summary>
        private string _filter = string.Empty;
        /// <summary>
        /// For every Guid field, Guid.Empty means not set, and GetFilter adds no condition for it.
        /// </summary>
        private Guid _id = Guid.Empty;
        private string _tipoCsvId = string.Empty;
        private string _tipoCsvNome = string.Empty;
        /// <summary>
        /// Defaults to 0, which GetFilter treats as not set; only values above zero produce a
        /// condition.
        /// </summary>
        private int _portariaId;
        private string _portariaNome = string.Empty;
        private Guid _tipoVeiculoId = Guid.Empty;
        private string _tipoVeiculoNome = string.Empty;
        private Guid _escopoDravolinId = Guid.Empty;
        private string _escopoDravolinNome = string.Empty;
        private string _procedimentos = string.Empty;
        /// <summary>
        /// Valor, ValorMinimo and Ativo are kept as strings, so their filter text is used as
        /// entered, not parsed into a number or flag.
        /// </summary>
        private string _valor = string.Empty;
        private string _valorMinimo = string.Empty;
        private string _ativo = string.Empty;
        private string _escopoMELMELINDescricao = string.Empty;
        private string _escopoInmetroNome = string.Empty;
        private Guid _escopoInmetroId = Guid.Empty;
        private string _portariaDescricao = string.Empty;
        /// <summary>
        /// Free text matched against several text columns at once, inside a single OR group.
        /// </summary>
        private string _genericFilter = string.Empty;
        #endregion

        #region Propriedades

        /// <summary>
        /// Filtro - Acesso RO
        /// </summary>
        public string Filter
        {
            // Read-only: the value changes only through GetFilter.
            get { return _filter; }
        }

        /// <summary>
        /// Id
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
            set
            {
                // Equals on the Guid skips the change notification when the same value is assigned
                // again.
                if (!_id.Equals(value))
                {
                    _id = value;

                    // In CSLA this marks the object as changed and raises the change notification
                    // for the named property. The name must match the property for bindings to
                    // refresh.
                    PropertyHasChanged("Id");
                }
            }
        }

        /// <summary>
        /// Tipo Csv Id
        /// </summary>
        public string TipoCsvId
        {
            get { return _tipoCsvId; }
            set
            {
                // Null becomes an empty string before the comparison, so the field is never null
                // and the Equals call on it cannot throw. The other string setters repeat this
                // pattern.
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_tipoCsvId.Equals(value))
                {
                    _tipoCsvId = value;

                    PropertyHasChanged("TipoCsvId");
                }
            }
        }

        /// <summary>
        /// Tipo Csv Nome
        /// </summary>
        public string TipoCsvNome
        {
            get { return _tipoCsvNome; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_tipoCsvNome.Equals(value))
                {
                    _tipoCsvNome = value;

                    PropertyHasChanged("TipoCsvNome");
                }
            }
        }

        /// <summary>
        /// Portaria Id
        /// </summary>
        public int PortariaId
        {
            get { return _portariaId; }
            set
            {
                // Assigning 0 or a negative value removes the portaria condition from the next
                // GetFilter result.
                if (!_portariaId.Equals(value))
                {
                    _portariaId = value;

                    PropertyHasChanged("PortariaId");
                }
            }
        }

        /// <summary>
        /// Portaria Nome
        /// </summary>
        public string PortariaNome
        {
            get { return _portariaNome; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_portariaNome.Equals(value))
                {
                    _portariaNome = value;

                    PropertyHasChanged("PortariaNome");
                }
            }
        }

        /// <summary>
        /// Tipo Veiculo Id
        /// </summary>
        public Guid TipoVeiculoId
        {
            get { return _tipoVeiculoId; }
            set
            {
                if (!_tipoVeiculoId.Equals(value))
                {
                    _tipoVeiculoId = value;

                    PropertyHasChanged("TipoVeiculoId");
                }
            }
        }

        /// <summary>
        /// Tipo Veiculo Nome
        /// </summary>
        public string TipoVeiculoNome
        {
            get { return _tipoVeiculoNome; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_tipoVeiculoNome.Equals(value))
                {
                    _tipoVeiculoNome = value;

                    PropertyHasChanged("TipoVeiculoNome");
                }
            }
        }

        /// <summary>
        /// Escopo DRAVOLIN Id
        /// </summary>
        public Guid EscopoDravolinId
        {
            get { return _escopoDravolinId; }
            set
            {
                if (!_escopoDravolinId.Equals(value))
                {
                    _escopoDravolinId = value;

                    PropertyHasChanged("EscopoDravolinId");
                }
            }
        }

        /// <summary>
        /// Escopo DRAVOLIN Nome
        /// </summary>
        public string EscopoDravolinNome
        {
            get { return _escopoDravolinNome; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_escopoDravolinNome.Equals(value))
                {
                    _escopoDravolinNome = value;

                    PropertyHasChanged("EscopoDravolinNome");
                }
            }
        }

        /// <summary>
        /// Procedimentos
        /// </summary>
        public string Procedimentos
        {
            get { return _procedimentos; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_procedimentos.Equals(value))
                {
                    _procedimentos = value;

                    PropertyHasChanged("Procedimentos");
                }
            }
        }

        /// <summary>
        /// Valor
        /// </summary>
        public string Valor
        {
            get { return _valor; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_valor.Equals(value))
                {
                    _valor = value;

                    PropertyHasChanged("Valor");
                }
            }
        }

        /// <summary>
        /// Valor Mínimo
        /// </summary>
        public string ValorMinimo
        {
            get { return _valorMinimo; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_valorMinimo.Equals(value))
                {
                    _valorMinimo = value;

                    PropertyHasChanged("ValorMinimo");
                }
            }
        }

        /// <summary>
        /// Ativo
        /// </summary>
        public string Ativo
        {
            get { return _ativo; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_ativo.Equals(value))
                {
                    _ativo = value;

                    PropertyHasChanged("Ativo");
                }
            }
        }

        /// <summary>
        /// Escopo MELMELIN Descrição
        /// </summary>
        public string EscopoMELMELINDescricao
        {
            get { return _escopoMELMELINDescricao; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_escopoMELMELINDescricao.Equals(value))
                {
                    _escopoMELMELINDescricao = value;

                    PropertyHasChanged("EscopoMELMELINDescricao");
                }
            }
        }

        /// <summary>
        /// Escopo Inmetro Nome
        /// </summary>
        public string EscopoInmetroNome
        {
            get { return _escopoInmetroNome; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_escopoInmetroNome.Equals(value))
                {
                    _escopoInmetroNome = value;

                    PropertyHasChanged("EscopoInmetroNome");
                }
            }
        }

        /// <summary>
        /// Escopo Inmetro Id
        /// </summary>
        public Guid EscopoInmetroId
        {
            get { return _escopoInmetroId; }
            set
            {
                if (!_escopoInmetroId.Equals(value))
                {
                    _escopoInmetroId = value;

                    PropertyHasChanged("EscopoInmetroId");
                }
            }
        }

        /// <summary>
        /// Portaria Descrição
        /// </summary>
        public string PortariaDescricao
        {
            get { return _portariaDescricao; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_portariaDescricao.Equals(value))
                {
                    _portariaDescricao = value;

                    PropertyHasChanged("PortariaDescricao");
                }
            }
        }

        /// <summary>
        /// Filtro Genérico
        /// </summary>
        public string GenericFilter
        {
            get { return _genericFilter; }
            set
            {
                // As in the other setters, null clears the field. GetFilter then compares it with
                // string.Empty directly, relying on this setter never storing null.
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_genericFilter.Equals(value))
                {
                    _genericFilter = value;

                    PropertyHasChanged("GenericFilter");
                }
            }
        }
        #endregion

        #region Construtor
        /// <summary>
        /// Construtor
        /// </summary>
        private ProcedimentoEscopoSerproPesquisa() { /* Require use of factory methods */ }
        #endregion

        #region Métodos Públicos
        /// <summary>
        /// Método para Instancia de Objeto.
        /// </summary>
        public static ProcedimentoEscopoSerproPesquisa New()
        {
            // The only way to get an instance, because the constructor is private. A fresh object
            // has every field at its empty value, so calling GetFilter on it returns an empty
            // string.
            return new ProcedimentoEscopoSerproPesquisa();
        }

        /// <summary>
        /// Monta o filtro de pesquisa a partir dos campos preenchidos.
        /// </summary>
        /// <returns>Devolve a string ajustada para consulta</returns>
        public string GetFilter()
        {
            // The en-US culture is used only to format PortariaId, so the digits written do not
            // depend on the thread's current culture.
            CultureInfo culture = new CultureInfo("en-US");
            StringBuilder filter = new StringBuilder();

            // Id is matched with equality against the Guid's default string form, in quotes.
            if (_id != Guid.Empty)
            {
                filter.Append(string.Format("Id = '{0}' AND ", _id));
            }
            if (!String.IsNullOrEmpty(_tipoCsvId))
            {
                // Text fields are passed through FilterParser.Parse and wrapped in % on both
                // sides, so they match anywhere in the column. For example, TipoCsvNome "car"
                // appends "TipoCsvNome LIKE '%car%' AND ".
                filter.Append(string.Format("TipoCsvId LIKE '%{0}%' AND ", FilterParser.Parse(_tipoCsvId)));
            }
            if (!String.IsNullOrEmpty(_tipoCsvNome))
            {
                filter.Append(string.Format("TipoCsvNome LIKE '%{0}%' AND ", FilterParser.Parse(_tipoCsvNome)));
            }
            if (_portariaId > 0)
            {
                // PortariaId uses LIKE with no % around it, so the pattern has to match the whole
                // column value.
                filter.Append(string.Format("PortariaId LIKE '{0}' AND ", _portariaId.ToString(culture)));
            }
            if (!String.IsNullOrEmpty(_portariaNome))
            {
                filter.Append(string.Format("PortariaNome LIKE '%{0}%' AND ", FilterParser.Parse(_portariaNome)));
            }
            if (_tipoVeiculoId != Guid.Empty)
            {
                // TipoVeiculoId and EscopoDravolinId use equality, in the same form as Id.
                filter.Append(string.Format("TipoVeiculoId = '{0}' AND ", _tipoVeiculoId));
            }
            if (!String.IsNullOrEmpty(_tipoVeiculoNome))
            {
                filter.Append(string.Format("TipoVeiculoNome LIKE '%{0}%' AND ", FilterParser.Parse(_tipoVeiculoNome)));
            }
            if (_escopoDravolinId != Guid.Empty)
            {
                filter.Append(string.Format("EscopoDravolinId = '{0}' AND ", _escopoDravolinId));
            }
            if (!String.IsNullOrEmpty(_escopoDravolinNome))
            {
                filter.Append(string.Format("EscopoDravolinNome LIKE '%{0}%' AND ", FilterParser.Parse(_escopoDravolinNome)));
            }
            if (!String.IsNullOrEmpty(_procedimentos))
            {
                filter.Append(string.Format("Procedimentos LIKE '%{0}%' AND ", FilterParser.Parse(_procedimentos)));
            }
            if (!String.IsNullOrEmpty(_valor))
            {
                // Valor, ValorMinimo and Ativo also use LIKE without %, so the parsed text must
                // match the full column value rather than a part of it.
                filter.Append(string.Format("Valor LIKE '{0}' AND ", FilterParser.Parse(_valor)));
            }
            if (!String.IsNullOrEmpty(_valorMinimo))
            {
                filter.Append(string.Format("ValorMinimo LIKE '{0}' AND ", FilterParser.Parse(_valorMinimo)));
            }
            if (!String.IsNullOrEmpty(_ativo))
            {
                filter.Append(string.Format("Ativo LIKE '{0}' AND ", FilterParser.Parse(_ativo)));
            }
            if (!String.IsNullOrEmpty(_escopoMELMELINDescricao))
            {
                filter.Append(string.Format("EscopoMELMELINDescricao LIKE '%{0}%' AND ", FilterParser.Parse(_escopoMELMELINDescricao)));
            }
            if (!String.IsNullOrEmpty(_escopoInmetroNome))
            {
                filter.Append(string.Format("EscopoInmetroNome LIKE '%{0}%' AND ", FilterParser.Parse(_escopoInmetroNome)));
            }
            if (_escopoInmetroId != Guid.Empty)
            {
                // EscopoInmetroId is compared with LIKE and no wildcards, while the other Guid
                // fields use =.
                filter.Append(string.Format("EscopoInmetroId LIKE '{0}' AND ", _escopoInmetroId));
            }
            if (!String.IsNullOrEmpty(_portariaDescricao))
            {
                filter.Append(string.Format("PortariaDescricao LIKE '%{0}%' AND ", FilterParser.Parse(_portariaDescricao)));
            }
            // The generic group covers the name, description, procedure and value columns, but no
            // Id column and not TipoCsvId. Its members are joined by OR. Each field condition
            // before it ends in " AND ", so the whole group is ANDed with them.
            if (_genericFilter != string.Empty)
            {
                string value = FilterParser.Parse(_genericFilter);
                // The parenthesis keeps the OR terms together, so they are not mixed with the AND
                // conditions written before them.
                filter.Append("(");
                filter.Append(string.Format("TipoCsvNome LIKE '%{0}%' OR ", value));
                filter.Append(string.Format("PortariaNome LIKE '%{0}%' OR ", value));
                filter.Append(string.Format("TipoVeiculoNome LIKE '%{0}%' OR ", value));
                filter.Append(string.Format("EscopoDravolinNome LIKE '%{0}%' OR ", value));
                filter.Append(string.Format("Procedimentos LIKE '%{0}%' OR ", value));
                // Inside the group, Valor, ValorMinimo and Ativo again use whole-value patterns,
                // while the text columns use %value%.
                filter.Append(string.Format("Valor LIKE '{0}' OR ", value));
                filter.Append(string.Format("ValorMinimo LIKE '{0}' OR ", value));
                filter.Append(string.Format("Ativo LIKE '{0}' OR ", value));
                filter.Append(string.Format("EscopoMELMELINDescricao LIKE '%{0}%' OR ", value));
                filter.Append(string.Format("EscopoInmetroNome LIKE '%{0}%' OR ", value));
                filter.Append(string.Format("PortariaDescricao LIKE '%{0}%' OR ", value));
                filter.Append(")");
            }

            // At this point the text ends with " AND " when no generic filter was set, or with "
            // OR )" when one was set; it is empty when nothing was filled.
            string criteria = filter.ToString();
            if (criteria != string.Empty)
            {
                // Drops the dangling joiner, for example "Id = 'x' AND TipoCsvNome LIKE '%a%' AND
                // " becomes "Id = 'x' AND TipoCsvNome LIKE '%a%'". The emptiness check keeps
                // Substring from running on an empty string.
                if (criteria.Substring(criteria.Length - 5, 5) == " AND ")
                    criteria = criteria.Remove(criteria.Length - 5, 5);
            }

            if (criteria != string.Empty)
            {
                // Removes only the first four of the last five characters, the " OR " before the
                // closing parenthesis. So "(TipoCsvNome LIKE '%a%' OR ... OR )" ends as "... LIKE
                // '%a%')", keeping the bracket.
                if (criteria.Substring(criteria.Length - 5, 5) == " OR )")
                    criteria = criteria.Remove(criteria.Length - 5, 4);
            }

            // The result is stored so Filter returns it later. An object with every field empty
            // yields an empty string here.
            _filter = criteria;
            return _filter;
        }
        #endregion
    }
}
