/*
 * Holds search inputs for payment methods and turns them into a SQL WHERE fragment on the Nome
 * column. GetFilter alone builds and stores the text that Filter returns, so Filter stays empty
 * until GetFilter runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Csla;
using System.Globalization;
using OtimizaCsla;

namespace SIV.Library.Recebimentos.FormasPagamento
{
    public class FormasPagamentoPesquisa : Csla.Core.BusinessBase
    {
        public string Filter
        {
            get { return _filter; }
        }
        public string Nome
        {
            get { return _nome; }
            set
            {
                if (!_nome.Equals(value))
                {
                    _nome = value;
                }
            }
        }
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

        #region Ctor
        private FormasPagamentoPesquisa() { }
        #endregion
        #region Factory Methods

        public static FormasPagamentoPesquisa NewFormasPagamentoPesquisa()
        {
            return new FormasPagamentoPesquisa();
        }

        #endregion

        #region Helper Methods

        string _filter = string.Empty;
        string _nome = string.Empty;

        string _genericFilter = string.Empty;

        public string GetFilter()
        {
            CultureInfo culturaConvertida = new CultureInfo("en-US");


            System.Text.StringBuilder strFilter = new System.Text.StringBuilder();

            // Each clause ends in " AND\r\n" or " OR\r\n" so that the trailing connector can be
            // cut below, and the typed text passes through FilterParser.Parse first.
            if (_nome != string.Empty)
            {
                strFilter.Append(String.Format("Nome LIKE '%{0}%' AND\r\n", FilterParser.Parse(_nome)));
            }
            if (_genericFilter != string.Empty)
            {
                strFilter.Append("(");
                strFilter.Append(String.Format("Nome LIKE '%{0}%' OR\r\n", FilterParser.Parse(_genericFilter)));
                strFilter.Append(")");

            }

            // With Nome "a" and GenericFilter "b", s ends in " OR\r\n)", so the AND check fails
            // and the OR removal gives "Nome LIKE '%a%' AND\r\n(Nome LIKE '%b%' )". With only Nome
            // set, the trailing "AND\r\n" is cut and a space is left.
            string s = strFilter.ToString();
            //Retira última instrução AND
            if ((s != string.Empty) && (s.Substring(s.Length - 6, 6) == " AND\r\n"))
            {
                s = s.Remove(s.Length - 5, 5);
            }
            //Retira última instrução OR
            if ((s != string.Empty) && (s.Substring(s.Length - 6, 6) == " OR\r\n)"))
            {
                s = s.Remove(s.Length - 5, 4);
            }

            // The built text is kept in _filter so that Filter returns the last result.
            _filter = s;
            return _filter;
        }

        #endregion
    }
}
