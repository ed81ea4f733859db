/*
 * Builds a text filter for searching portaria records: callers fill in the string fields and then
 * call GetFilter, which turns each non-empty field into a LIKE term and stores the result in
 * Filter. Field terms are joined with AND, and GenericFilter adds one parenthesised OR group over
 * all four columns. Instances come only from New, since the constructor is private.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Csla;
using OtimizaCsla;

namespace SIV.Library.Tabelas.TabelaPortarias
{
	public class TabelaPortariaPesquisa : Csla.Core.BusinessBase
	{
	    #region Atributos
            
	    private string _filter = string.Empty;
        private string _portaria = string.Empty;
        private string _descricao = string.Empty;
        private string _valor = string.Empty; 
        private string _descontoMaximo = string.Empty;
	    private string _genericFilter = string.Empty;
	
	    #endregion 
        
        #region Propriedades

        /// <summary>
        /// Empty until GetFilter runs; after that it holds the last filter built.
        /// </summary>
        public string Filter
        {
            get { return _filter; }            
        }

        /// <summary>
        /// The setters store the value exactly as given, without trimming and without change
        /// notification, so GetFilter sees the raw text.
        /// </summary>
        public string Portaria
        {
            get { return _portaria; }
            set
            {
                if (!_portaria.Equals(value))
                {                    
                    _portaria = value;
                }
            }
        }

        public string Descricao
        {
            get { return _descricao; }
            set
            {
                if (!_descricao.Equals(value))
                {                    
                    _descricao = value;
                }
            }
        }

        public string Valor
        {
            get { return _valor; }
            set
            {
                if (!_valor.Equals(value))
                {                    
                    _valor = value;
                }
            }
        }

        public string DescontoMaximo
        {
            get { return _descontoMaximo; }
            set
            {
                if (!_descontoMaximo.Equals(value))
                {                    
                    _descontoMaximo = value;
                }
            }
        }

        /// <summary>
        /// Searches one text across Portaria, Descricao, Valor and DescontoMaximo; the group joins
        /// the field terms through the AND that ends the last field term.
        /// </summary>
        public string GenericFilter
        {
            get { return _genericFilter; }
            set
            {
                if (!_genericFilter.Equals(value))
                {                    
                    _genericFilter = value;
                }
            }
        }

        #endregion

        #region Construtores

        private TabelaPortariaPesquisa()
		{ 
		    /* Require use of factory methods */ 
		}

        #endregion

        #region Métodos
        #region Metodos (Business/Criteria)

        #region Methods (factory)

        public static TabelaPortariaPesquisa New()
        {
            return new TabelaPortariaPesquisa();
        }        

        #endregion
        #endregion

        #region Data Access


        /// <summary>
        /// Pega o filtro da pesquisa de objetos <see cref="TabelaPortaria"/>.
        /// </summary>        
        public string GetFilter()
        {
            System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("en-US");
            StringBuilder filter = new StringBuilder();
                        
            // Each non-empty field adds a term ending in " AND\r\n"; that ending is removed later
            // only when it closes the whole string.
            if (_portaria != string.Empty)
            {
                filter.Append(string.Format("Portaria LIKE '%{0}%' AND\r\n", FilterParser.Parse(_portaria)));
            }
            if (_descricao != string.Empty)
            {
                filter.Append(string.Format("Descricao LIKE '%{0}%' AND\r\n", FilterParser.Parse(_descricao)));
            }
            if (_valor != string.Empty)
            {
                filter.Append(string.Format("Valor LIKE '%{0}%' AND\r\n", FilterParser.Parse(_valor)));
            }
            if (_descontoMaximo != string.Empty)
            {
                filter.Append(string.Format("DescontoMaximo LIKE '%{0}%' AND\r\n", FilterParser.Parse(_descontoMaximo)));
            }
			if (_genericFilter != string.Empty)
			{
				// With GenericFilter "x", the output is "(Portaria LIKE '%x%'
				// OR\r\n…DescontoMaximo LIKE '%x%' OR\r\n)", so the last OR still needs trimming.
				filter.Append("(");
				filter.Append(string.Format("Portaria LIKE '%{0}%' OR\r\n", FilterParser.Parse(_genericFilter)));
				filter.Append(string.Format("Descricao LIKE '%{0}%' OR\r\n", FilterParser.Parse(_genericFilter)));
				filter.Append(string.Format("Valor LIKE '%{0}%' OR\r\n", FilterParser.Parse(_genericFilter)));
				filter.Append(string.Format("DescontoMaximo LIKE '%{0}%' OR\r\n", FilterParser.Parse(_genericFilter)));
				filter.Append(")");
			}

			string filterResult = filter.ToString();
			// Removing the last 5 characters drops "AND\r\n" but keeps the space: "Portaria LIKE
			// '%a%' AND\r\n" becomes "Portaria LIKE '%a%' ".
			if (filterResult != string.Empty && filterResult.Substring(filterResult.Length - 6, 6) == " AND\r\n")
			{
				filterResult = filterResult.Remove(filterResult.Length - 5, 5);
			}
			// Removing 4 characters starting 5 from the end drops "OR\r\n" and keeps " )": "…'%x%'
			// OR\r\n)" becomes "…'%x%' )".
			if (filterResult != string.Empty && filterResult.Substring(filterResult.Length - 6, 6) == " OR\r\n)")
			{
				filterResult = filterResult.Remove(filterResult.Length - 5, 4);
			}

			// With every field empty, the result is an empty string.
			_filter = filterResult;
			return _filter;
        }


        #endregion
        #endregion
    }
}
