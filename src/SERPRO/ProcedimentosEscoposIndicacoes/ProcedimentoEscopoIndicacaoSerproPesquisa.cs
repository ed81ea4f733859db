/*
 * Collects optional search fields for the indication and scope links and turns them into a filter
 * string. Each string setter turns null into empty and records the change. GetFilter adds one
 * condition for each field that is set, joined by AND, and can add a bracketed OR group that
 * matches GenericFilter against the price and text columns. It then trims the trailing joiner and
 * stores the result in Filter. String values pass through FilterParser.Parse before they are
 * placed inside quotes.
 */
using System;

using System.Data.SqlClient;
using System.Globalization;
using System.Text;
using Csla;
using Csla.Data;
using OtimizaCsla;

namespace SIV.Library.SERPRO.ProcedimentosEscoposIndicacoes
{
    [Serializable()]
    public class ProcedimentoEscopoIndicacaoSerproPesquisa : Csla.Core.BusinessBase, ISearchBase
    {
        #region · Business Methods ·

        #region · Attributes

        /// <summary>
        /// Holds the last GetFilter result; it stays empty until GetFilter is called and is not
        /// refreshed by the setters.
        /// </summary>
        private string _filter = string.Empty;

        private Guid _id = Guid.Empty;
        private Guid _indicacaoId = Guid.Empty;
        private Guid _procedimentoEscopoSerproId = Guid.Empty;
        /// <summary>
        /// The prices are kept as text so they can be matched with LIKE patterns instead of exact
        /// numbers.
        /// </summary>
        private string _valor = string.Empty;
        private string _valorMinimo = string.Empty;

        private string _escopoMELMELINDescricao = string.Empty;
        private string _nome_RazaoSocial = string.Empty;
        private string _genericFilter = string.Empty;

        #endregion

        #region · Properties

        public string Filter
        {
            get { return _filter; }
        }

        [System.ComponentModel.DataObjectField(true, false)]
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

        public Guid ProcedimentoEscopoSerproId
        {
            get { return _procedimentoEscopoSerproId; }
            set
            {
                if (!_procedimentoEscopoSerproId.Equals(value))
                {
                    _procedimentoEscopoSerproId = value;
                    PropertyHasChanged("ProcedimentoEscopoSerproId");
                }
            }
        }
        
        public string Valor
        {
            get { return _valor; }
            set
            {
                // Turning null into empty means the Equals call below and the IsNullOrEmpty checks
                // in GetFilter never see null.
                if (value == null)
                    value = string.Empty;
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
                    value = string.Empty;
                if (!_valorMinimo.Equals(value))
                {
                    _valorMinimo = value;
                    PropertyHasChanged("ValorMinimo");
                }
            }
        }

        public string EscopoMELMELINDescricao
        {
            get { return _escopoMELMELINDescricao; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_escopoMELMELINDescricao.Equals(value))
                {
                    _escopoMELMELINDescricao = value;
                    PropertyHasChanged("EscopoMELMELINDescricao");
                }
            }
        }

        public string Nome_RazaoSocial
        {
            get { return _nome_RazaoSocial; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_nome_RazaoSocial.Equals(value))
                {
                    _nome_RazaoSocial = value;
                    PropertyHasChanged("Nome_RazaoSocial");
                }
            }
        }


        public string GenericFilter
        {
            get { return _genericFilter; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (!_genericFilter.Equals(value))
                {
                    _genericFilter = value;
                    PropertyHasChanged("GenericFilter");
                }
            }
        }

        #endregion


        #endregion

        #region · Factory Methods


        private ProcedimentoEscopoIndicacaoSerproPesquisa() { }

        public static ProcedimentoEscopoIndicacaoSerproPesquisa New()
        {
            return new ProcedimentoEscopoIndicacaoSerproPesquisa();
        }

        #endregion


        #region · Make Filters

        /// <summary>
        /// Guid fields count only when they are not Guid.Empty, and string fields only when they
        /// are not empty. Price fields are matched with LIKE and no added wildcards, so they match
        /// whole values unless the typed text carries its own wildcards; text fields are wrapped in
        /// %…% for substring matching.
        /// </summary>
        public string GetFilter()
        {
            CultureInfo c = new CultureInfo("en-US");

            StringBuilder filter = new StringBuilder();
            
            if(_id != Guid.Empty)
                filter.Append(string.Format("Id = '{0}' AND ", _id));

            if (_indicacaoId != Guid.Empty)
                filter.Append(string.Format("IndicacaoId = '{0}' AND ", _indicacaoId));

            if (_procedimentoEscopoSerproId != Guid.Empty)
                filter.Append(string.Format("ProcedimentoEscopoSerproId LIKE '{0}' AND ", _procedimentoEscopoSerproId));

         
            if (!string.IsNullOrEmpty(_valor))
                filter.Append(string.Format("Valor LIKE '{0}' AND ",
                   FilterParser.Parse(_valor)));

            if (!string.IsNullOrEmpty(_valorMinimo))
                filter.Append(string.Format("ValorMinimo LIKE '{0}' AND ",
                   FilterParser.Parse(_valorMinimo)));

            if (!string.IsNullOrEmpty(_escopoMELMELINDescricao))
                filter.Append(string.Format("EscopoMELMELINDescricao LIKE '%{0}%' AND ",
                   FilterParser.Parse(_escopoMELMELINDescricao)));

            if (!string.IsNullOrEmpty(_nome_RazaoSocial))
                filter.Append(string.Format("Nome_RazaoSocial LIKE '%{0}%' AND ",
                   FilterParser.Parse(_nome_RazaoSocial)));

            // Every AND condition before this group ends in " AND ", so the group is joined to
            // them; the group alone matches GenericFilter against any of the four columns.
            if (_genericFilter != string.Empty)
            {
                string parsedGenericFilter = FilterParser.Parse(_genericFilter);

                filter.Append("(");

                filter.Append(string.Format("Valor LIKE '{0}' OR ",
                    parsedGenericFilter));
                filter.Append(string.Format("ValorMinimo LIKE '{0}' OR ",
                    parsedGenericFilter));
                filter.Append(string.Format("EscopoMELMELINDescricao LIKE '%{0}%' OR ",
                    parsedGenericFilter));
                filter.Append(string.Format("Nome_RazaoSocial LIKE '%{0}%' OR ",
                    parsedGenericFilter));

                filter.Append(")");
            }


            // With no GenericFilter the string ends in " AND ", and those five characters are cut.
            // For example, "IndicacaoId = 'x' AND " becomes "IndicacaoId = 'x'". Any non-empty
            // result is longer than five characters, so Substring stays in range.
            string response = filter.ToString();
            if(response != string.Empty)
                if(response.Substring(response.Length - 5, 5) == " AND ")
                    response = response.Remove(response.Length - 5, 5);
            // With GenericFilter set, the string ends in " OR )". Remove(length - 5, 4) drops " OR
            // " and keeps ")", so "...LIKE '%a%' OR )" ends as "...LIKE '%a%')".
            if (response != string.Empty)
            if (response.Substring(response.Length - 5, 5) == " OR )")
                response = response.Remove(response.Length - 5, 4);

            _filter = response;

            return _filter;
        }

        #endregion
    }
}
