/*
 * Holds search fields for cameras and turns the non-empty ones into a filter expression string
 * with GetFilter. Every criterion, including the numeric and boolean ones, is kept as text, so an
 * empty string means no filter on that column. GetFilter joins the field conditions with AND,
 * appends a parenthesised OR group when GenericFilter is set, trims the trailing connector and
 * caches the result in Filter.
 */
using System;
using System.Data.SqlClient;
using System.Windows;
using System.Globalization;
using System.ComponentModel;
using Csla;
using Csla.Validation;
using OtimizaCsla;
using OtimizaCoreSF;

namespace SIV.Library.MPI.Configuracoes.CamerasIP
{
    [Serializable]
    public class MPICameraIPPesquisa:Csla.Core.BusinessBase, ISearchBase
    {
        #region Atributos

        private string _filter = string.Empty;
        private System.Guid _id = Guid.Empty;
        private string _nome = string.Empty;
        private string _urlCamera = string.Empty;
        /// <summary>
        /// Kept as strings so the timeouts and Ativo can be left empty, which means no condition on
        /// them.
        /// </summary>
        private string _connectionTimeout = string.Empty;
        private string _receiveTimeout = string.Empty;
        private string _userName = string.Empty;
        private string _password = string.Empty;
        private string _ativo = string.Empty;
        private string _genericFilter = string.Empty;

        #endregion
        #region Public Properties


        /// <summary>
        /// Read-only: it returns the last result of GetFilter and stays empty until GetFilter is
        /// called.
        /// </summary>
        public String Filter
        {
            get { return _filter; }
        }

        /// <summary>
        /// Unlike in MPICameraIP, Id can be set here; Guid.Empty means no Id condition.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public System.Guid Id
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
        public string Nome
        {
            get { return _nome; }
            set
            {
                // Null becomes empty, so GetFilter's IsNullOrEmpty checks treat both the same way.
                // The text is not trimmed, so spaces become part of the pattern.
                if (value == null) { value = string.Empty; }
                if (!_nome.Equals(value))
                {
                    _nome = value;
                    PropertyHasChanged("Nome");
                }
            }
        }
        public string UrlCamera
        {
            get { return _urlCamera; }
            set
            {
                if (value == null) { value = string.Empty; }
                if (!_urlCamera.Equals(value))
                {
                    _urlCamera = value;
                    PropertyHasChanged("UrlCamera");
                }
            }
        }
        public string ConnectionTimeout
        {
            get { return _connectionTimeout; }
            set
            {
                if (value == null) { value = string.Empty; }
                if (!_connectionTimeout.Equals(value))
                {
                    _connectionTimeout = value;
                    PropertyHasChanged("ConnectionTimeout");
                }
            }
        }
        public string ReceiveTimeout
        {
            get { return _receiveTimeout; }
            set
            {
                if (value == null) { value = string.Empty; }
                if (!_receiveTimeout.Equals(value))
                {
                    _receiveTimeout = value;
                    PropertyHasChanged("ReceiveTimeout");
                }
            }
        }
        public string UserName
        {
            get { return _userName; }
            set
            {
                if (value == null) { value = string.Empty; }
                if (!_userName.Equals(value))
                {
                    _userName = value;
                    PropertyHasChanged("UserName");
                }
            }
        }
        public string Password
        {
            get { return _password; }
            set
            {
                if (value == null) { value = string.Empty; }
                if (!_password.Equals(value))
                {
                    _password = value;
                    PropertyHasChanged("Password");
                }
            }
        }
        public string Ativo
        {
            get { return _ativo; }
            set
            {
                if (value == null) { value = string.Empty; }
                if (!_ativo.Equals(value))
                {
                    _ativo = value;
                    PropertyHasChanged("Ativo");
                }
            }
        }
        public string GenericFilter
        {
            get { return _genericFilter; }
            set
            {
                if (value == null) { value = string.Empty; }
                if (!_genericFilter.Equals(value))
                {
                    _genericFilter = value;
                    PropertyHasChanged("GenericFilter");
                }
            }
        }

        #endregion
        #region Code Generation

        private MPICameraIPPesquisa() { /* require use of factory methods */ }

        /// <summary>
        /// Built with a plain constructor rather than DataPortal, because nothing is loaded.
        /// </summary>
        public static MPICameraIPPesquisa New()
        {
            return new MPICameraIPPesquisa();
        }

        #endregion
        #region GetFilter
        public string GetFilter()
        {
            CultureInfo couldNotParseAsDateParseMessageCultureInfo = new CultureInfo("en-US");
            System.Text.StringBuilder sbFilter = new System.Text.StringBuilder();

            if (this._id != Guid.Empty)
            {
                sbFilter.Append(string.Format("Id = '{0}' AND ", this._id));
            }
            if (!string.IsNullOrEmpty(this._nome))
            {
                // Text fields match anywhere in the column through %…% patterns around the output
                // of FilterParser.Parse.
                sbFilter.Append(string.Format("Nome LIKE '%{0}%' AND ", FilterParser.Parse(this._nome)));
            }
            if (!string.IsNullOrEmpty(this._urlCamera))
            {
                sbFilter.Append(string.Format("UrlCamera LIKE '%{0}%' AND ", FilterParser.Parse(this._urlCamera)));
            }
            if (!string.IsNullOrEmpty(this._connectionTimeout))
            {
                // Timeouts and Ativo use LIKE without %, so they are matched against the whole
                // column value rather than a part of it.
                sbFilter.Append(string.Format("ConnectionTimeout LIKE '{0}' AND ", FilterParser.Parse(this._connectionTimeout)));
            }
            if (!string.IsNullOrEmpty(this._receiveTimeout))
            {
                sbFilter.Append(string.Format("ReceiveTimeout LIKE '{0}' AND ", FilterParser.Parse(this._receiveTimeout)));
            }
            if (!string.IsNullOrEmpty(this._userName))
            {
                sbFilter.Append(string.Format("UserName LIKE '%{0}%' AND ", FilterParser.Parse(this._userName)));
            }
            if (!string.IsNullOrEmpty(this._password))
            {
                sbFilter.Append(string.Format("Password LIKE '%{0}%' AND ", FilterParser.Parse(this._password)));
            }
            if (!string.IsNullOrEmpty(this._ativo))
            {
                sbFilter.Append(string.Format("Ativo LIKE '{0}' AND ", FilterParser.Parse(this._ativo)));
            }
            // The generic text is searched in Nome, UrlCamera, UserName and Password at once. It
            // is ANDed with the field conditions because each of those ends in " AND ".
            if (_genericFilter != string.Empty)
            {
                string szGenericFilter = FilterParser.Parse(_genericFilter);
                sbFilter.Append("(");
                sbFilter.Append(string.Format("Nome LIKE '%{0}%' OR ", szGenericFilter));
                sbFilter.Append(string.Format("UrlCamera LIKE '%{0}%' OR ", szGenericFilter));
                sbFilter.Append(string.Format("UserName LIKE '%{0}%' OR ", szGenericFilter));
                sbFilter.Append(string.Format("Password LIKE '%{0}%' OR ", szGenericFilter));
                sbFilter.Append(")");
            }
            String stringFilter = sbFilter.ToString();
            // Every appended clause is longer than five characters, so Substring stays in range.
            // With only Nome set and x as the parsed text, "Nome LIKE '%x%' AND " loses its last
            // five characters and becomes "Nome LIKE '%x%'".
            if (stringFilter != string.Empty && stringFilter.Substring(stringFilter.Length - 5, 5) == " AND ")
                stringFilter = stringFilter.Remove(stringFilter.Length - 5, 5);

            // When the generic group is present, the text ends in " OR )". Removing four
            // characters starting five from the end drops " OR " and keeps the closing
            // parenthesis, so "(… Password LIKE '%x%' OR )" becomes "(… Password LIKE '%x%')".
            if (stringFilter != string.Empty && stringFilter.Substring(stringFilter.Length - 5, 5) == " OR )")
                stringFilter = stringFilter.Remove(stringFilter.Length - 5, 4);

            // Cached so that Filter returns this value until GetFilter runs again.
            this._filter = stringFilter;
            return _filter;
        }
        #endregion
    }
}
