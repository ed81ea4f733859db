/*
 * Holds the criteria of a procedure-scope search and turns them into a text filter expression.
 * Callers set the string properties, each of which turns null into empty and raises a property
 * change only when the value differs. They then call GetFilter, which passes each non-empty value
 * through FilterParser.Parse and joins one LIKE condition per field with AND. GenericFilter adds a
 * parenthesised OR group that tests one value against every column. The result is cached in
 * Filter, which changes only when GetFilter runs again.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using Csla;
using Csla.Data;
using System.Data.SqlClient;
using OtimizaCsla;

namespace SIV.Library.ProcedimentosEscopos
{
    [Serializable()]
    public class ProcedimentoEscopoPesquisa : Csla.Core.BusinessBase, ISearchBase
    {

        private int _id = 0;
        private string _filter = String.Empty;
        private string _tipoCsvNome = string.Empty;
        private string _portariaNome = string.Empty;
        private string _tipoVeiculoNome = string.Empty;
        private string _escopoDravolinNome = string.Empty;
        private string _escopoMELMELINNome = string.Empty;
        private string _procedimentos = string.Empty;
        private string _valor = string.Empty;
        private string _valorMinimo = string.Empty;
        private string _ativo = string.Empty;
        private string _portariaDescricao = string.Empty;
        /// <summary>
        /// Single value searched in every column at once; unlike the other fields it is combined
        /// with OR, not AND.
        /// </summary>
        private string _genericFilter = string.Empty;

        #region Propriedades

        /// <summary>
        /// Read-only; returns what the last GetFilter call produced, which is empty until then and
        /// is not refreshed when properties are set later.
        /// </summary>
        public string Filter
        {
            get { return _filter; }
        }

        /// <summary>
        /// Marks Id as the primary key, not an identity column, for data-bound controls; GetFilter
        /// does not use Id.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public int Id
        {
            get { return _id; }
            set
            {
                if (!_id.Equals(value))
                {
                    _id = value;
                    PropertyHasChanged("Id");
                }
            }
        }

        public string TipoCsvNome
        {
            get { return _tipoCsvNome; }
            set
            {
                // Null becomes empty so the Equals call below cannot throw and GetFilter sees the
                // field as unset; the other string setters follow the same pattern.
                if (value == null)
                { value = string.Empty; }
                // PropertyHasChanged is raised only on an actual change, so assigning the same
                // value leaves the object unmarked.
                if (!_tipoCsvNome.Equals(value))
                {
                    _tipoCsvNome = value;
                    PropertyHasChanged("TipoCsvNome");
                }
            }
        }

        public string PortariaNome
        {
            get { return _portariaNome; }
            set
            {
                if (value == null)
                { value = string.Empty; }
                if (!_portariaNome.Equals(value))
                {
                    _portariaNome = value;
                    PropertyHasChanged("PortariaNome");
                }
            }
        }

        public string TipoVeiculoNome
        {
            get { return _tipoVeiculoNome; }
            set
            {
                if (value == null)
                { value = string.Empty; }
                if (!_tipoVeiculoNome.Equals(value))
                {
                    _tipoVeiculoNome = value;
                    PropertyHasChanged("TipoVeiculoNome");
                }
            }
        }

        public string EscopoDravolinNome
        {
            get { return _escopoDravolinNome; }
            set
            {
                if (value == null)
                { value = string.Empty; }
                if (!_escopoDravolinNome.Equals(value))
                {
                    _escopoDravolinNome = value;
                    PropertyHasChanged("EscopoDravolinNome");
                }
            }
        }

        public string EscopoMELMELINNome
        {
            get { return _escopoMELMELINNome; }
            set
            {
                if (value == null)
                { value = string.Empty; }
                if (!_escopoMELMELINNome.Equals(value))
                {
                    _escopoMELMELINNome = value;
                    PropertyHasChanged("EscopoMELMELINNome");
                }
            }
        }

        public string Procedimentos
        {
            get { return _procedimentos; }
            set
            {
                if (value == null)
                { value = string.Empty; }
                if (!_procedimentos.Equals(value))
                {
                    _procedimentos = value;
                    PropertyHasChanged("Procedimentos");
                }
            }
        }

        /// <summary>
        /// Kept as text; GetFilter compares it with LIKE and adds no % around it, so a value
        /// without wildcards has to match the whole column text.
        /// </summary>
        public string Valor
        {
            get { return _valor; }
            set
            {
                if (value == null)
                { value = string.Empty; }
                if (!_valor.Equals(value))
                {
                    _valor = value;
                    PropertyHasChanged("Valor");
                }
            }
        }

        public string ValorMinimo
        {
            get { return _valorMinimo; }
            set
            {
                if (value == null)
                { value = string.Empty; }
                if (!_valorMinimo.Equals(value))
                {
                    _valorMinimo = value;
                    PropertyHasChanged("ValorMinimo");
                }
            }
        }

        public string PortariaDescricao
        {
            get { return _portariaDescricao; }
            set
            {
                if (value == null)
                { value = string.Empty; }
                if (!_portariaDescricao.Equals(value))
                {
                    _portariaDescricao = value;
                    PropertyHasChanged("PortariaDescricao");
                }
            }
        }

        public string GenericFilter
        {
            get { return _genericFilter; }
            set
            {
                if (value == null)
                { value = String.Empty; }
                if (!_genericFilter.Equals(value))
                {
                    _genericFilter = value;
                    PropertyHasChanged("GenericFilter");
                }
            }
        }

        #endregion

        #region Construtores

        private ProcedimentoEscopoPesquisa()
        { } // use factory methods

        /// <summary>
        /// Factory for a blank search object with every field empty.
        /// </summary>
        public static ProcedimentoEscopoPesquisa New()
        {
            return new ProcedimentoEscopoPesquisa();
        }

        #endregion
       
        #region Métodos Principais

        /// <summary>
        /// Builds the expression in field order. For parsed values a and b in TipoCsvNome and
        /// Valor, the builder holds "TipoCsvNome LIKE '%a%' AND Valor LIKE 'b' AND ", and the
        /// trailing " AND " is cut below. With no field set it returns and stores an empty string.
        /// </summary>
        public string GetFilter()
        {
            CultureInfo cCult = new CultureInfo("en-US");
            StringBuilder builder = new StringBuilder();

            if (!string.IsNullOrEmpty(_tipoCsvNome))
            { builder.Append(string.Format("TipoCsvNome LIKE '%{0}%' AND ", FilterParser.Parse(_tipoCsvNome))); }
            if (!string.IsNullOrEmpty(_portariaNome))
            { builder.Append(string.Format("PortariaNome LIKE '%{0}%' AND ", FilterParser.Parse(_portariaNome))); }
            if (!string.IsNullOrEmpty(_tipoVeiculoNome))
            { builder.Append(string.Format("TipoVeiculoNome LIKE '%{0}%' AND ", FilterParser.Parse(_tipoVeiculoNome))); }
            if (!string.IsNullOrEmpty(_escopoDravolinNome))
            { builder.Append(string.Format("EscopoDravolinNome LIKE '%{0}%' AND ", FilterParser.Parse(_escopoDravolinNome))); }
            // The EscopoMELMELINNome field is matched against the EscopoMELMELINDescricao column,
            // not a column of the same name.
            if (!string.IsNullOrEmpty(_escopoMELMELINNome))
            { builder.Append(string.Format("EscopoMELMELINDescricao LIKE '%{0}%' AND ", FilterParser.Parse(_escopoMELMELINNome))); }
            if (!string.IsNullOrEmpty(_procedimentos))
            { builder.Append(string.Format("Procedimentos LIKE '%{0}%' AND ", FilterParser.Parse(_procedimentos))); }
            // Valor, ValorMinimo and PortariaDescricao get no % wrapping, unlike the name fields
            // above.
            if (!string.IsNullOrEmpty(_valor))
            { builder.Append(string.Format("Valor LIKE '{0}' AND ", FilterParser.Parse(_valor))); }
            if (!string.IsNullOrEmpty(_valorMinimo))
            { builder.Append(string.Format("ValorMinimo LIKE '{0}' AND ", FilterParser.Parse(_valorMinimo))); }
            if (!string.IsNullOrEmpty(_portariaDescricao))
            { builder.Append(string.Format("PortariaDescricao LIKE '{0}' AND ", FilterParser.Parse(_portariaDescricao))); }
            // Compared with string.Empty rather than IsNullOrEmpty; the setter never stores null,
            // so both checks agree.
            if (_genericFilter != string.Empty)
            {
                // Parsed once and reused in every term of the group.
                string genericFilter = FilterParser.Parse(_genericFilter);
                // Each term ends with " OR ", so the raw group ends with " OR )" and is cleaned up
                // after building. Only this group tests the Ativo column, using the same text
                // value as the other terms.
                builder.Append("(");
                builder.Append(string.Format("TipoCsvNome LIKE '%{0}%' OR ", genericFilter));
                builder.Append(string.Format("PortariaNome LIKE '%{0}%' OR ", genericFilter));
                builder.Append(string.Format("TipoVeiculoNome LIKE '%{0}%' OR ", genericFilter));
                builder.Append(string.Format("EscopoDravolinNome LIKE '%{0}%' OR ", genericFilter));
                builder.Append(string.Format("EscopoMELMELINDescricao LIKE '%{0}%' OR ", genericFilter));
                builder.Append(string.Format("Procedimentos LIKE '%{0}%' OR ", genericFilter));
                builder.Append(string.Format("Valor LIKE '{0}' OR ", genericFilter));
                builder.Append(string.Format("ValorMinimo LIKE '{0}' OR ", genericFilter));
                builder.Append(string.Format("Ativo LIKE '{0}' OR ", genericFilter));
                builder.Append(string.Format("PortariaDescricao LIKE '{0}' OR ", genericFilter));
                builder.Append(")");
            }

            // Trims the leftover joiner. A string ending in " AND " loses its last five
            // characters. One ending in " OR )" loses the four characters " OR " before the
            // parenthesis, so "x AND (p OR q OR )" becomes "x AND (p OR q)". When specific fields
            // and the generic group are both set, the last AND stays as the link before the group.
            string x = builder.ToString();
            if (x != string.Empty)
            {
                if (x.Substring(x.Length - 5, 5) == " AND ")
                { x = x.Remove(x.Length - 5, 5); }
                if (x.Substring(x.Length - 5, 5) == " OR )")
                { x = x.Remove(x.Length - 5, 4); }
            }

            // Caches the result so the Filter property returns it.
            _filter = x;
            return _filter;
        }

        #endregion

    }
}
