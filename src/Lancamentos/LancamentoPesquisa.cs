/*
 * Collects search criteria for lancamentos as properties and turns them, on demand, into the text
 * of an SQL WHERE condition. Callers get an instance through New, set the properties they need,
 * then call GetFilter. GetFilter reads the backing fields, appends one "column op value AND"
 * fragment for each criterion that is set, trims the trailing connector and stores the result so
 * that Filter returns it afterwards. Text values go between single quotes after their own quotes
 * are doubled, dates are rewritten in year-month-day form, and decimals are printed with the en-US
 * culture so the decimal separator is a period.
 */
using System;
using System.Data.SqlClient;
using System.Web.UI;
using Csla;
using System.Globalization;
using SIVWinMensagens;

namespace SIV.Library.Lancamentos {

    #region Pesquisa

    /// <summary>
    /// LancamentoPesquisa
    /// </summary>
    /// <remarks></remarks>
    [Serializable()]
    public class LancamentoPesquisa : Csla.Core.BusinessBase
    {
        #region Propriedades Privadas

        /// <summary>
        /// Holds the text built by the last GetFilter call. It stays empty until GetFilter runs, so
        /// read Filter only after calling GetFilter.
        /// </summary>
        private string _filter = string.Empty;

        private string _agencia = string.Empty;
        private string _banco = string.Empty;
        private bool _confirmado;
        private string _conta = string.Empty;
        private int _contatoId;
        private string _dataDe = string.Empty;
        private string _dataAte = string.Empty;
        private string _documentoTipo = string.Empty;
        private string _documentoNumero = string.Empty;
        private string _historico = string.Empty;
        private string _lancamentoTipo = string.Empty;
        private string _vencimentoDataDe = string.Empty;
        private string _vencimentoDataAte = string.Empty;
        private int _planoContaId;
        private decimal _valor;
        private decimal _valorBruto;
        /// <summary>
        /// When true, GetFilter adds a condition for unconfirmed, unverified rows whose
        /// VencimentoData is before the current moment.
        /// </summary>
        private bool _listarVencidas;
        private bool _verificado;
        private bool _todas = true;
        private bool _pagar;
        private bool _receber;
        /// <summary>
        /// Free text that GetFilter searches for as a substring across several columns at once.
        /// </summary>
        private string _genericFilter = string.Empty;

        #endregion
        

        #region Propriedades

        public string Filter
        {
            get { return _filter; }
        }

        public string Agencia
        {
            get
            {
                return _agencia;
            }
            set
            {
                // Most setters in this class raise PropertyHasChanged only when the value actually
                // differs, so assigning the same value leaves the change state untouched.
                if (!_agencia.Equals(value))
                {
                    _agencia = value;
                    PropertyHasChanged("Agencia");
                }
            }
        }
        
        public string Banco
        {
            get
            {
                return _banco;
            }
            set
            {
                if (!_banco.Equals(value))
                {
                    _banco = value;
                    PropertyHasChanged("Banco");
                }
            }
        }

        public bool Confirmado
        {
            get
            {
                return _confirmado;
            }
            set
            {
                if (!_confirmado.Equals(value))
                {
                    _confirmado = value;
                    PropertyHasChanged("Confirmado");
                }
            }
        }

        public string Conta
        {
            get
            {
                return _conta;
            }
            set
            {
                if (!_conta.Equals(value))
                {
                    _conta = value;
                    PropertyHasChanged("Conta");
                }
            }
        }

        public int ContatoId
        {
            get
            {
                return _contatoId;
            }
            set
            {
                if (!_contatoId.Equals(value))
                {
                    _contatoId = value;
                    PropertyHasChanged("ContatoId");
                }
            }
        }

        public string DataDe
        {
            get
            {
                return _dataDe;
            }

            set
            {
                // Unlike most setters here, this one raises PropertyHasChanged on every
                // assignment, even when the value is the same. Non-empty text must be something
                // Convert.ToDateTime can parse, because GetFilter converts it.
                _dataDe = value;
                PropertyHasChanged("DataDe");
            }
        }

        public string DataAte
        {
            get
            {
                return _dataAte;
            }

            set
            {
                // Same rule as DataDe: there is no equality check, and non-empty text must parse
                // as a date when GetFilter runs.
                _dataAte = value;
                PropertyHasChanged("DataAte");
            }
        }

        public string DocumentoTipo
        {
            get
            {
                return _documentoTipo;
            }
            set
            {
                if (!_documentoTipo.Equals(value))
                {
                    _documentoTipo = value;
                    PropertyHasChanged("DocumentoTipo");
                }
            }
        }
       
        public string DocumentoNumero
        {
            get
            {
                return _documentoNumero;
            }
            set
            {
                if (!_documentoNumero.Equals(value))
                {
                    _documentoNumero = value;
                    PropertyHasChanged("DocumentoNumero");
                }
            }
        }

        public string Historico
        {
            get
            {
                return _historico;
            }
            set
            {
                if (!_historico.Equals(value))
                {
                    _historico = value;
                    PropertyHasChanged("Historico");
                }
            }
        }

        public string LancamentoTipo
        {
            get
            {
                return _lancamentoTipo;
            }
            set
            {
                if (!_lancamentoTipo.Equals(value))
                {
                    _lancamentoTipo = value;
                    PropertyHasChanged("LancamentoTipo");
                }
            }
        }

        public int PlanoContaId
        {
            get
            {
                return _planoContaId;
            }
            set
            {
                if (!_planoContaId.Equals(value))
                {
                    _planoContaId = value;
                    PropertyHasChanged("PlanoContaId");
                }
            }
        }

        public decimal Valor
        {
            get
            {
                return _valor;
            }
            set
            {
                if (!_valor.Equals(value))
                {
                    _valor = value;
                    PropertyHasChanged("Valor");
                }
            }
        }

        public decimal ValorBruto
        {
            get
            {
                return _valorBruto;
            }
            set
            {
                if (!_valorBruto.Equals(value))
                {
                    _valorBruto = value;
                    PropertyHasChanged("ValorBruto");
                }
            }
        }

        public bool ListarVencidas
        {
            get
            {
                return _listarVencidas;
            }

            set
            {
                if (!_listarVencidas.Equals(value))
                {
                    _listarVencidas = value;
                    PropertyHasChanged("ListarVencidas");
                }
            }
        }

        public bool Verificado
        {
            get
            {
                return _verificado;
            }

            set
            {
                if (!_verificado.Equals(value))
                {
                    _verificado = value;
                    PropertyHasChanged("Verificado");
                }
            }
        }

        public bool Pagar
        {
            get
            {
                return _pagar;
            }

            set
            {
                // Assigned and reported on every call, without the equality check that most other
                // setters use.
                _pagar = value;
                PropertyHasChanged("Pagar");
            }
        }

        public bool Receber
        {
            get
            {
                return _receber;
            }

            set
            {
                _receber = value;
                PropertyHasChanged("Receber");
            }
        }

        public bool Todas
        {
            get
            {
                return _todas;
            }

            set
            {
                _todas = value;
                PropertyHasChanged("Todas");
            }
        }

        public string GenericFilter
        {
            get
            {
                return _genericFilter;
            }

            set
            {
                if (!_genericFilter.Equals(value))
                {
                    _genericFilter = value;
                    PropertyHasChanged("GenericFilter");
                }
            }
        }

        #endregion
       

        /// <summary>
        /// Cria uma instância do objeto.
        /// </summary>
        /// <remarks></remarks>
        private LancamentoPesquisa()
        {
        }

        /// <summary>
        /// Cria uma nova instancia de instancia de itens vinculados a pesquisa
        /// </summary>
        /// <returns>Nova instancia da lista de LancamentoListInfo de pesquisa</returns>
        /// <remarks></remarks>
        public static LancamentoPesquisa New()
        {
            // The constructor is private, so this factory is the only way to get an instance, and
            // all fields start at their declared defaults.
            return new LancamentoPesquisa();
        }

        /// <summary>
        /// Duplica as aspas simples de um valor a ser usado entre aspas no filtro.
        /// </summary>
        private static string EscaparAspas(string valor)
        {
            // Doubling each single quote keeps the value inside its SQL string literal; for
            // example, a'b becomes a''b. A null value passes through as null.
            return valor == null ? null : valor.Replace("'", "''");
        }

        /// <summary>
        /// Cria o filtro a ser usado na busca do banco de dados.
        /// </summary>
        /// <remarks></remarks>
        public string GetFilter()
        {
            // A fixed en-US culture makes decimal values print with a period, so 1234.5 stays
            // 1234.5 whatever the current culture's separator is.
            System.Globalization.CultureInfo cultura = new CultureInfo("en-US");
            // Every fragment ends with " AND" and CRLF so the next fragment can follow. The final
            // connector is stripped after all fragments are appended.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            
            // Empty text means the criterion is not used. The LIKE comparisons add no wildcards,
            // so the value matches as a whole unless it carries its own % or _.
            if (_agencia != string.Empty)
            {
                sb.Append(string.Format("Agencia LIKE '{0}' AND\r\n", EscaparAspas(_agencia)));
            }

            if (_banco != string.Empty)
            {
                sb.Append(string.Format("Banco LIKE '{0}' AND\r\n", EscaparAspas(_banco)));
            }

            if (_conta != string.Empty)
            {
                sb.Append(string.Format("Conta LIKE '{0}' AND\r\n", EscaparAspas(_conta)));
            }

            if (_dataDe != string.Empty)
            {
                // Convert.ToDateTime parses the text with the current culture, then the value is
                // rewritten as year-month-day with a fixed T00:00:00, so the range starts at the
                // first second of that day. Text that cannot be parsed throws FormatException.
                sb.Append(string.Format("Data >= '{0}' AND\r\n", Convert.ToDateTime(_dataDe).ToString("yyyy-MM-ddT00:00:00")));
            }

            if (_dataAte != string.Empty)
            {
                // The upper bound uses T23:59:59 so the whole end day is included.
                sb.Append(string.Format("Data <= '{0}' AND\r\n", Convert.ToDateTime(_dataAte).ToString("yyyy-MM-ddT23:59:59")));
            }

            if (_documentoTipo != string.Empty)
            {
                sb.Append(string.Format("DocumentoTipo LIKE '{0}' AND\r\n", EscaparAspas(_documentoTipo)));
            }

            if (_documentoNumero != string.Empty)
            {
                // The document number is compared with = rather than LIKE, so only an exact value
                // matches.
                sb.Append(string.Format("DocumentoNumero = '{0}' AND\r\n", EscaparAspas(_documentoNumero)));
            }
            
            if (_historico != string.Empty)
            {
                sb.Append(string.Format("Historico LIKE '{0}' AND\r\n", EscaparAspas(_historico)));
            }

            // Only positive amounts filter; zero or a negative value leaves Valor out. With the
            // en-US culture, a value of 1500.75 is written as "Valor = 1500.75 AND".
            if (_valor > 0)
            {
                sb.Append(string.Format(cultura, "Valor = {0} AND\r\n", _valor));
            }

            if (_valorBruto > 0)
            {
                sb.Append(string.Format(cultura, "ValorBruto = {0} AND\r\n", _valorBruto));
            }

            // A type clause is appended in both branches, even when _lancamentoTipo is empty. This
            // also guarantees the built text is never empty and has at least six characters for
            // the trimming below.
            if (_confirmado) //somente confirmadas
            {
                sb.Append(string.Format("LancamentoTipo = '{0}' AND CONFIRMADO = 1 AND\r\n", EscaparAspas(_lancamentoTipo)));
            }
            else //Todas ou pendentes
            {
                sb.Append(string.Format("LancamentoTipo = '{0}' AND\r\n", EscaparAspas(_lancamentoTipo)));
            }
            
            if (_listarVencidas)
            {
                // The current moment comes from InternalDateTime.Now and is written in the
                // sortable "s" format, so only rows due before that instant pass.
                sb.Append(string.Format("Confirmado = '0' AND Verificado='0' AND VencimentoData < '{0}' AND\r\n", Otimiza.InternalDateTime.Now.ToString("s")));
            }

            if (_genericFilter != string.Empty)
            {
                // The parenthesis groups the alternatives so their ORs bind together. The group
                // then joins the earlier fragments through their trailing AND.
                sb.Append("(");
                // Each column is matched as a substring by wrapping the parsed value in %.
                // DocumentoNumero and Valor are cast to VARCHAR so that LIKE can be applied to
                // them.
                sb.Append(string.Format("Contratante LIKE '%{0}%' OR\r\n", OtimizaCsla.FilterParser.Parse(_genericFilter)));             
                sb.Append(string.Format("Indicacao LIKE '%{0}%' OR\r\n", OtimizaCsla.FilterParser.Parse(_genericFilter)));
                sb.Append(string.Format("CAST(DocumentoNumero AS VARCHAR) LIKE '%{0}%' OR\r\n", OtimizaCsla.FilterParser.Parse(_genericFilter)));
                sb.Append(string.Format("DocumentoTipoString LIKE '%{0}%' OR\r\n", OtimizaCsla.FilterParser.Parse(_genericFilter)));
                sb.Append(string.Format("CAST(Valor AS VARCHAR) LIKE '%{0}%' OR\r\n", OtimizaCsla.FilterParser.Parse(_genericFilter)));
                sb.Append(")");
            }


            string result = sb.ToString();

            //retira o AND do final do texto
            if (result != string.Empty && result.Substring(result.Length - 6, 6) == " AND\r\n")
            {
                // When the text ends in " AND" plus CRLF, removing the last five characters drops
                // AND and the line break but keeps the space. For example, "X = 1 AND" followed by
                // CRLF becomes "X = 1 " with a trailing space.
                result = result.Remove(result.Length - 5, 5);
            }
            // With a generic filter, the text ends with the last OR, CRLF and the closing
            // parenthesis, so the AND check above fails and this check applies. Removing four
            // characters starting at the O deletes OR and the CRLF and leaves " )".
            if (result != string.Empty && result.Substring(result.Length - 6, 6) == " OR\r\n)")
            {
                result = result.Remove(result.Length - 5, 4);
            }

            // Stored so that Filter can return the same text later without rebuilding it.
            _filter = result;
            return _filter;
        }
    }

    #endregion
}
