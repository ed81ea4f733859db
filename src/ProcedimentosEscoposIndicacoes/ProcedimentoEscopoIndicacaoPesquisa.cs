/*
 * Collects optional search values and turns them into a text filter expression over
 * ProcedimentoEscopoIndicacao columns. Each setter stores its value and raises change
 * notification, and the string setters turn null into an empty string; nothing is applied until
 * GetFilter is called. GetFilter adds one condition per field that differs from its default and
 * joins them with AND. When GenericFilter is set it also appends a parenthesised OR group over the
 * amount and text columns, then strips the trailing connector and keeps the result in Filter.
 */
using System;
using System.Text;
using System.Globalization;
using System.Collections.Generic;
using System.ComponentModel;

using Csla;
using Csla.Core;
using Csla.Validation;

using PrincipalLibrary;
using OtimizaCsla;

namespace SIV.Library.ProcedimentosEscoposIndicacoes
{
    /// <summary>
    /// ProcedimentoEscopoIndicacaoPesquisa (<see cref="Csla.Core.BusinessBase"/>).<br/>
    /// Classe de pesquisa de ProcedimentoEscopoIndicacao.
    /// </summary>
    /// <remarks>
    /// OBS: Não possui regras, validação, persistência nem controle de acesso.
    /// </remarks>
    [Serializable]
    public class ProcedimentoEscopoIndicacaoPesquisa : BusinessBase, ISearchBase
    {
        #region Membros de Dados

        /// <summary>
        /// Holds the last result of GetFilter; it stays empty until GetFilter runs and is not
        /// refreshed when the properties change afterwards.
        /// </summary>
        private String _filter = String.Empty;

        private Guid _id = Guid.Empty;
        private Guid _indicacaoId = Guid.Empty;
        private int _procedimentoEscopoId = 0;
        /// <summary>
        /// The amounts are kept as text rather than decimal so that they can hold a pattern for a
        /// LIKE condition.
        /// </summary>
        private String _valor = String.Empty;
        private String _valorMinimo = String.Empty;
        private String _escopoMELMELINDescricao = String.Empty;
        private String _nome_RazaoSocial = String.Empty;
        private String _genericFilter = String.Empty;
        #endregion

        #region Construtor

        /// <summary>
        /// Private so instances come only from New, which needs no data access.
        /// </summary>
        private ProcedimentoEscopoIndicacaoPesquisa()
        {
        }
        #endregion

        #region Factory Methods

        public static ProcedimentoEscopoIndicacaoPesquisa New()
        {
            return new ProcedimentoEscopoIndicacaoPesquisa();
        }
        #endregion

        #region Propriedades

        /// <summary>
        /// Read-only here; only GetFilter assigns it.
        /// </summary>
        public String Filter
        {
            get { return _filter; }
        }

        /// <summary>
        /// Propriedade usada para pesquisa do campo Id. Opcional
        /// </summary>
        [DataObjectField(true, false)]
        public Guid Id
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

        /// <summary>
        /// Propriedade usada para pesquisa do campo IndicacaoId. Opcional
        /// </summary>
        public Guid IndicacaoId
        {
            get { return _indicacaoId; }
            set
            {
                if (!_indicacaoId.Equals(value))
                {
                    _indicacaoId = value;
                    PropertyHasChanged("IndicacaoId");
                }
            }
        }

        /// <summary>
        /// Propriedade usada para pesquisa do campo ProcedimentoEscopoId. Opcional
        /// </summary>
        public int ProcedimentoEscopoId
        {
            get { return _procedimentoEscopoId; }
            set
            {
                if (!_procedimentoEscopoId.Equals(value))
                {
                    _procedimentoEscopoId = value;
                    PropertyHasChanged("ProcedimentoEscopoId");
                }
            }
        }

        /// <summary>
        /// Propriedade usada para pesquisa do campo Valor. Opcional
        /// </summary>
        public String Valor
        {
            get { return _valor; }
            set
            {
                // Null is stored as empty so that GetFilter's emptiness checks and the Equals call
                // below never meet null.
                if (value == null)
                    value = String.Empty;

                if (!_valor.Equals(value))
                {
                    _valor = value;
                    PropertyHasChanged("Valor");
                }
            }
        }

        /// <summary>
        /// Propriedade usada para pesquisa do campo ValorMinimo. Opcional
        /// </summary>
        public String ValorMinimo
        {
            get { return _valorMinimo; }
            set
            {
                if (value == null)
                    value = String.Empty;

                if (!_valorMinimo.Equals(value))
                {
                    _valorMinimo = value;
                    PropertyHasChanged("ValorMinimo");
                }
            }
        }

        public String EscopoMELMELINDescricao
        {
            get { return _escopoMELMELINDescricao; }
            set
            {
                if (value == null)
                    value = String.Empty;

                if (!_escopoMELMELINDescricao.Equals(value))
                {
                    _escopoMELMELINDescricao = value;
                    PropertyHasChanged("EscopoMELMELINDescricao");
                }
            }
        }

        public String Nome_RazaoSocial
        {
            get { return _nome_RazaoSocial; }
            set
            {
                if (value == null)
                    value = String.Empty;

                if (!_nome_RazaoSocial.Equals(value))
                {
                    _nome_RazaoSocial = value;
                    PropertyHasChanged("Nome_RazaoSocial");
                }
            }
        }

        public String GenericFilter
        {
            get { return _genericFilter; }
            set
            {
                if (value == null)
                    value = String.Empty;

                if (!_genericFilter.Equals(value))
                {
                    _genericFilter = value;
                    PropertyHasChanged("GenericFilter");
                }
            }
        }
        #endregion

        #region Métodos de Pesquisa

        public string GetFilter()
        {
            // Fixes the culture used to format the integer id, so the filter text does not depend
            // on the machine's regional settings.
            CultureInfo ci = new CultureInfo("en-US");

            StringBuilder sb = new StringBuilder();

            //Campos não string (int, decimal, guid,...) devem possuir a condição: <> defaultValue
            //Campos string devem possuir a condição: Differece(Is Null OR '')

            if (_id != Guid.Empty)
                sb.Append("Id = '" + _id + "' AND ");

            if (_indicacaoId != Guid.Empty)
                sb.Append("IndicacaoId = '" + _indicacaoId + "' AND ");

            // Only positive ids are used, so 0 and negative values add no condition; the integer
            // is compared as text, e.g. 12 gives ProcedimentoEscopoId LIKE '12'.
            if (_procedimentoEscopoId > 0)
                sb.Append("ProcedimentoEscopoId LIKE '" + _procedimentoEscopoId.ToString(ci) + "' AND ");

            // No wildcards are added around the amounts, so what FilterParser.Parse returns
            // decides whether partial matching happens; the two text fields below are wrapped in %
            // for contains matching.
            if (!String.IsNullOrEmpty(_valor))
                sb.Append("Valor LIKE '" + FilterParser.Parse(_valor) + "' AND ");

            if (!String.IsNullOrEmpty(_valorMinimo))
                sb.Append("ValorMinimo LIKE '" + FilterParser.Parse(_valorMinimo) + "' AND ");

            if (!String.IsNullOrEmpty(_escopoMELMELINDescricao))
                sb.Append("EscopoMELMELINDescricao LIKE '%" + FilterParser.Parse(_escopoMELMELINDescricao) + "%' AND ");

            if (!String.IsNullOrEmpty(_nome_RazaoSocial))
                sb.Append("Nome_RazaoSocial LIKE '%" + FilterParser.Parse(_nome_RazaoSocial) + "%' AND ");

            //FILTRAGEM GENÉRICA [Precisa ser a última a verificada para não estragar o where da execução]

            if (_genericFilter != String.Empty)
            {
                // Parsed once and reused in all four OR branches. With Id set and a parsed text p
                // this yields Id = 'the Guid' AND (Valor LIKE 'p' OR ValorMinimo LIKE 'p' OR
                // EscopoMELMELINDescricao LIKE '%p%' OR Nome_RazaoSocial LIKE '%p%'), the AND left
                // by the last field condition joining the group.
                String gf = FilterParser.Parse(_genericFilter);
                sb.Append("(");
                sb.Append("Valor LIKE '" + gf + "' OR ");
                sb.Append("ValorMinimo LIKE '" + gf + "' OR ");
                sb.Append("EscopoMELMELINDescricao LIKE '%" + gf + "%' OR ");
                sb.Append("Nome_RazaoSocial LIKE '%" + gf + "%' OR ");
                sb.Append(")");
            }

            #region Remove os 'AND's e 'OR's Sobrando

            String filter = sb.ToString();

            // Each field condition ends in ' AND ', so without a generic group the last one is cut
            // off; with a group the text ends in ' OR )' and this test does not match. Every
            // appended piece is longer than five characters, so Substring never starts before the
            // beginning.
            if (filter != String.Empty && filter.Substring(filter.Length - 5, 5) == " AND ")
                filter = filter.Remove(filter.Length - 5, 5);

            // Removes only the four characters ' OR ' and keeps the closing parenthesis, turning
            // '... OR )' into '...)'.
            if (filter != String.Empty && filter.Substring(filter.Length - 5, 5) == " OR )")
                filter = filter.Remove(filter.Length - 5, 4);
            #endregion

            // Kept so that Filter returns this text until the next call.
            _filter = filter;
            return _filter;
        }
        #endregion
    }
}
