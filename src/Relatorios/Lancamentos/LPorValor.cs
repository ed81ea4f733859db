/*
 * Builds a read-only report of financial entries for a date range, optionally narrowed by status,
 * entry type and contact, and totals them per type. PorValor.Get runs the whole fetch inside its
 * constructor. ObterItens picks one of two filter builders on PorValorViewListInfo, which turn the
 * criteria into SQL WHERE text and load rows from dbo.ViewLancamentosValor through the CSLA data
 * portal, one PorValorViewChildInfo per row. ObterItens then walks those rows once, accumulating
 * per-type PorValorTotalizadorChild entries and a running balance. GetDataSetRepresentation
 * exposes the header, the rows and the totals as three DataSet tables for reporting.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

using System.Data.SqlClient;

using Csla;
using Csla.Data;
using Otimiza;

namespace SIV.Library.Relatorios.Lancamentos
{
    /// <summary>
    /// Report header object. It holds the filter values, the loaded entry list, the per-type totals
    /// and the balance, and is filled completely at construction, so its public members are
    /// read-only and reflect the state right after ObterItens.
    /// </summary>
    [Serializable()]
    public class PorValor : BusinessBase<PorValor>
    {
        #region Variaveis

        private string _filtroStatus = string.Empty;
        /// <summary>
        /// Both dates start at the current time, but the only constructor overwrites them with the
        /// caller's range.
        /// </summary>
        private DateTime _dataFim = InternalDateTime.Now;
        private DateTime _dataInicio = InternalDateTime.Now;
        /// <summary>
        /// Rows matching the filters, assigned once by ObterItens.
        /// </summary>
        private PorValorViewListInfo _confirmadosList;
        /// <summary>
        /// One entry per entry type, built up by ObterItens as it walks the rows.
        /// </summary>
        private List<PorValorTotalizadorChild> _totalizadorItens = new List<PorValorTotalizadorChild>();
        /// <summary>
        /// Running balance: RECEBER entries add their Valor and every other type subtracts it.
        /// </summary>
        private decimal _saldo;

        private string _dataFimstring = string.Empty;
        private string _dataIniciostring = string.Empty;

        private string _lancamentoTipo = string.Empty;
        private string _contratante = string.Empty;
        private string _indicacao = string.Empty;
        private string _contato = string.Empty;
        private int _contatoId = 0;
        private int _indicacaoId = 0;
        #endregion

        #region Propriedades

        public string FiltroStatus
        {
            get { return _filtroStatus; }
        }

        [System.Xml.Serialization.XmlIgnore()]
        public PorValorViewListInfo ConfirmadosList
        {
            get { return _confirmadosList; }
        }

        public decimal Saldo
        {
            get { return _saldo; }
        }

        /// <summary>
        /// Uses the custom pattern dd/MM/yyyy, where the slash is replaced by the current culture's
        /// date separator.
        /// </summary>
        public string DataFim
        {
            get { return _dataFim.ToString("dd/MM/yyyy"); }
        }

        public string DataInicio
        {
            get { return _dataInicio.ToString("dd/MM/yyyy"); }
        }

        /// <summary>
        /// Excluded from XML serialization along with ConfirmadosList; GetDataSetRepresentation
        /// exposes both as tables of their own.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public List<PorValorTotalizadorChild> TotalizadorItens
        {
            get { return _totalizadorItens; }
        }

        /// <summary>
        /// Marked as the key field for data binding, matching what GetIdValue returns.
        /// </summary>
        [DataObjectField(true, false)]
        public string LancamentoTipo
        {
            get { return _lancamentoTipo; }
        }

        public string Contato
        {
            // Returns the indication name when _indicacaoId is positive, otherwise the contact
            // filter given to the constructor.
            get
            {
                if (_indicacaoId > 0)
                    return _indicacao;
                else
                    return _contato;
            }
        }
        #endregion
        #region Construtores

        //Construtor: Obrigatorio passar os parametros: string status, string tipoLancamento, string contato
        private PorValor(DateTime dataInicio, DateTime dataFim, string status, string lancamentoTipo, string contato)
        {
            // The criteria must be stored before ObterItens runs, because the fetch reads these
            // fields rather than parameters.
            _dataFim = dataFim;
            _dataInicio = dataInicio;
            _filtroStatus = status;

            // Calling ToString on a null type or contact throws NullReferenceException before any
            // query is sent.
            _lancamentoTipo = lancamentoTipo.ToString();
            _contato = contato.ToString();

            // Loads the rows and computes the totals and balance synchronously, so Get either
            // returns a fully populated report or propagates the fetch exception.
            this.ObterItens();
        }

        #endregion
        #region Acoes

        public static PorValor Get(DateTime dataInicio, DateTime dataFim, string status, string tipoLancamento, string contato)
        {
            return new PorValor(dataInicio, dataFim, status, tipoLancamento, contato);
        }

        #endregion

        #region Metodos

        protected override object GetIdValue()
        {
            return _lancamentoTipo;
        }

        /// <summary>
        /// Builds a DataSet named ConfirmadosDataSet with three tables: Confirmados from this
        /// header object, ConfirmadosItens from the row list and ConfirmadosTotalizador from the
        /// per-type totals.
        /// </summary>
        public System.Data.DataSet GetDataSetRepresentation()
        {
            OtimizaCsla.Data.ObjectAdapter adapter = new OtimizaCsla.Data.ObjectAdapter();
            System.Data.DataSet dataSet = new System.Data.DataSet("ConfirmadosDataSet");

            adapter.Fill(dataSet, "Confirmados", this);
            adapter.Fill(dataSet, "ConfirmadosItens", _confirmadosList);
            adapter.Fill(dataSet, "ConfirmadosTotalizador", _totalizadorItens);

            return dataSet;
        }

        /// <summary>
        /// Writes only the schema of that DataSet to the given file and returns the same DataSet
        /// with its data still loaded.
        /// </summary>
        public System.Data.DataSet SaveXmlSchema(string fileName)
        {
            System.Data.DataSet dataSet = GetDataSetRepresentation();
            dataSet.WriteXmlSchema(fileName);
            return dataSet;
        }

        private void ObterItens()
        {
            if (_lancamentoTipo.Equals("TODOS"))
                _lancamentoTipo = string.Empty;

            try
            {
                if (!_filtroStatus.Equals("TODOS"))
                    _confirmadosList = PorValorViewListInfo.GetPorDataStatusTipoIndicacao(_dataInicio, _dataFim, _filtroStatus, _lancamentoTipo, _contato);
                else
                    _confirmadosList = PorValorViewListInfo.GetPorDataTodosTipoIndicacao(_dataInicio, _dataFim, _lancamentoTipo, _contato);

                PorValorTotalizadorList pp = PorValorTotalizadorList.New();
                int i = 0;
                // Single pass over the rows. Each row either opens a totals entry or is added into
                // an existing one, and it always moves the balance.
                foreach (PorValorViewChildInfo item in _confirmadosList)
                {
                    // Quantidade starts at 1 in the field initializer and i stays 0, so a new
                    // entry begins with Quantidade 1 and Valor equal to this row's value.
                    PorValorTotalizadorChild p = PorValorTotalizadorChild.New(item.LancamentoTipo, i, item.Valor);
                    // The list's equality check on the candidate object decides whether a match
                    // exists. When it finds one, the loop below adds the row into every entry with
                    // the same LancamentoTipo.
                    if (!_totalizadorItens.Contains(p))
                    {
                        pp.Itens.Add(p);
                        _totalizadorItens.Add(p);
                    }
                    else
                    {
                        // Example: a RECEBER entry at Quantidade 1 and Valor 100, followed by a
                        // RECEBER row of 50, ends at Quantidade 2 and Valor 150.
                        for (int w = 0; w < _totalizadorItens.Count; w++)
                        {
                            if (p.LancamentoTipo == _totalizadorItens[w].LancamentoTipo)
                            {
                                _totalizadorItens[w].Quantidade += 1;
                                _totalizadorItens[w].Valor += item.Valor;
                            }
                        }
                    }

                    // Example: rows RECEBER 100, RECEBER 50 and PAGAR 30 give a Saldo of 120. The
                    // comparison is exact and case-sensitive, so any other spelling counts as an
                    // outflow.
                    if (item.LancamentoTipo.Equals("RECEBER"))
                        _saldo += item.Valor;
                    else
                        _saldo -= item.Valor;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        #region Autorizacao

        /// <summary>
        /// Checks the current CSLA principal for the RelatorioLancamentosGet role. Get does not
        /// call it, so callers check it before requesting the report.
        /// </summary>
        public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("RelatorioLancamentosGet");
        }

        #endregion
    }

    #region PorValorTotalizadorChild

    /// <summary>
    /// Totalizador de lançamentos por tipo.
    /// </summary>
    [Serializable()]
    public class PorValorTotalizadorChild : ReadOnlyBase<PorValorTotalizadorChild>
    {
        #region Business Properties

        /// <summary>
        /// Grouping key for the totals and also the value GetIdValue returns.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public string LancamentoTipo
        {
            get { return _lancamentoTipo; }
            set { _lancamentoTipo = value; }
        }

        /// <summary>
        /// Sum of Valor over all rows of this type, updated in place by PorValor.ObterItens.
        /// </summary>
        private decimal _valor;
        public decimal Valor
        {
            get { return _valor; }
            set { _valor = value; }
        }

        /// <summary>
        /// Starts at 1 so the row that creates the entry is already counted; the constructor adds
        /// its quantidade argument on top.
        /// </summary>
        private int _quantidade = 1;
        public int Quantidade
        {
            get { return _quantidade; }
            set { _quantidade = value; }
        }

        private string _lancamentoTipo = string.Empty;

        #endregion

        #region Business Methods
        
        /// <summary>
        /// Returns a key value to identify the <see cref="SIV.Library.Relatorios.Lancamentos.PorValorTotalizadorChild"/> instance.
        /// </summary>
        /// <returns>Key value.</returns>
        protected override object GetIdValue()
        {
            // Identity is the entry type, so two entries of the same type share an id value.
            return _lancamentoTipo;
        }

        #endregion
        #region Factory Methods

        /// <summary>
        /// Example: New("PAGAR", 0, 30) yields Quantidade 1 and Valor 30. Passing 2 as quantidade
        /// would yield 3, because the argument is added to the initial 1.
        /// </summary>
        public PorValorTotalizadorChild(string lancamentoTipo, int quantidade, decimal valor)
        {
            _lancamentoTipo = lancamentoTipo;
            _quantidade += quantidade;
            _valor += valor;
        }

        public static PorValorTotalizadorChild New(string lancamentoTipo, int quantidade, decimal valor)
        {
            return new PorValorTotalizadorChild(lancamentoTipo, quantidade, valor);
        }

        #endregion
    }

    #endregion
    #region PorValorTotalizadorList

    /// <summary>
    /// Entries go into the plain Itens list and not into the CSLA list itself, so the collection
    /// inherited from ReadOnlyListBase is never filled here.
    /// </summary>
    [Serializable()]
    public class PorValorTotalizadorList : ReadOnlyListBase<PorValorTotalizadorList, PorValorTotalizadorChild>
    {
        #region Variaveis

        private List<PorValorTotalizadorChild> _itens = new List<PorValorTotalizadorChild>();

        #endregion

        #region Propriedades

        public List<PorValorTotalizadorChild> Itens
        {
            get { return _itens; }
        }

        #endregion
        #region Construtores

        public static PorValorTotalizadorList New()
        {
            return new PorValorTotalizadorList();
        }

        private PorValorTotalizadorList()
        { /* Require use of factory method */ }

        #endregion
    }

    #endregion

    #region PorValorViewChildInfo (read only object version)

    /// <summary>
    /// Lançamento do relatório por valor (read only object).
    /// </summary>
    [Serializable()]
    public class PorValorViewChildInfo : ReadOnlyBase<PorValorViewChildInfo>
    {
        #region Variaveis

        /// <summary>
        /// These fields mirror columns of dbo.ViewLancamentosValor and are set only by FetchObject.
        /// </summary>
        private int _id;
        /// <summary>
        /// Created with emptyIsMin false. FetchObject passes the same flag back when it reads the
        /// date, so empty dates are handled the same way.
        /// </summary>
        private SmartDate _data = new SmartDate(false);
        private string _status = string.Empty;
        private string _documentoNumero = string.Empty;
        private string _lancamentoTipo = string.Empty;
        private decimal _valor;
        private string _contratante = string.Empty;
        private string _indicacao = string.Empty;
        /// <summary>
        /// Guid.Empty means the row has no indication; Contato uses this to choose between the
        /// indication name and the contractor name.
        /// </summary>
        private Guid _indicacaoId = Guid.Empty;
        private Guid _contatoId = Guid.Empty;
        private string _contato = string.Empty;
        private string _placa = string.Empty;

        #endregion

        #region Propriedades

        public int Id
        {
            get { return _id; }
        }

        /// <summary>
        /// The date is DataConfirmado for confirmed entries and VencimentoData for all others,
        /// chosen in FetchObject.
        /// </summary>
        public DateTime Data
        {
            get { return _data.Date; }
        }

        public string DataString
        {
            // Uses the same dd/MM/yyyy pattern as the report header dates.
            get { return _data.ToString("dd/MM/yyyy"); }
        }

        public string Status
        {
            get { return _status; }
        }

        public string Contratante
        {
            get { return _contratante; }
        }

        public string Indicacao
        {
            get { return _indicacao; }
        }

        public string DocumentoNumero
        {
            get { return _documentoNumero; }
        }

        [System.ComponentModel.DataObjectField(true, false)]
        public string LancamentoTipo
        {
            get { return _lancamentoTipo; }
        }

        public decimal Valor
        {
            get { return _valor; }
        }

        /// <summary>
        /// Prefers the indication name when the row has an indication id and otherwise falls back
        /// to the contractor, matching the filters that test Contratante or Indicacao.
        /// </summary>
        public string Contato
        {
            get
            {
                if (_indicacaoId != Guid.Empty)
                    return _indicacao;
                else
                    return _contratante;
            }
        }

        public string Placa
        {
            get { return _placa; }
        }

        #endregion

        #region Metodos

        protected override object GetIdValue() 
        { 
            // Returns the entry type rather than the row Id, so rows of the same type share an id
            // value.
            return _lancamentoTipo;  
        }
        
        #endregion
        #region Construtores Internal

        /// <summary>
        /// Called once per reader row by ExecuteFetch; the reader must already be positioned on
        /// that row.
        /// </summary>
        internal static PorValorViewChildInfo Get(SafeDataReader dr)
        {
            return new PorValorViewChildInfo(dr);
        }
        
        private PorValorViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion
        #region Internal DataPortal Methods

        /// <summary>
        /// Splits loading into value fields and children. This type has no children, so
        /// FetchChildren does nothing.
        /// </summary>
        private void Fetch(SafeDataReader dr)
        {
            // Value properties
            this.FetchObject(dr);

            // load child objects
            this.FetchChildren(dr);
        }

        /// <summary>
        /// Reads columns by name through SafeDataReader, which turns database nulls into default
        /// values such as empty strings and Guid.Empty.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            // Value properties
            _id = dr.GetInt32("Id");
            _contratante = dr.GetString("Contratante");
            _indicacao = dr.GetString("Indicacao");
            _indicacaoId = dr.GetGuid("IndicacaoId");
            _contatoId = dr.GetGuid("ContatoId");
            _documentoNumero = dr.GetString("DocumentoNumero");
            _status = dr.GetString("Status");
            _lancamentoTipo = dr.GetString("LancamentoTipo");
            // Status has to be read before the date because it decides which column feeds _data:
            // an exact CONFIRMADO reads DataConfirmado and anything else reads VencimentoData.
            if (_status.Equals("CONFIRMADO"))
                _data = dr.GetSmartDate("DataConfirmado", _data.EmptyIsMin);
            else
                _data = dr.GetSmartDate("VencimentoData", _data.EmptyIsMin);
            _valor = dr.GetDecimal("Valor");
            _placa = dr.GetString("Placa");
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion
    }

    #endregion
    #region PorValorViewListInfo (read only list object)

    /// <summary>
    /// Lista de lançamentos do relatório por valor (read only list object).
    /// </summary>
    [Serializable()]
    public class PorValorViewListInfo : ReadOnlyListBase<PorValorViewListInfo, PorValorViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region Construtores

        /// <summary>
        /// Total number of matching rows. For paged fetches it is a separate count over the same
        /// filter; for unpaged fetches it is the number of rows loaded.
        /// </summary>
        private int _totalRowCount;

        #endregion

        #region Metodos

        /// <summary>
        /// Carries the WHERE text, the ORDER BY text and an optional 1-based inclusive row window
        /// to DataPortal_Fetch. A RowEnd of 0 means no paging.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = string.Empty;
            public string SortOrder = string.Empty;
            public int RowStart = 0;
            public int RowEnd = 0;
            public bool RetrieveTotalRowCount = false;

            public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
            {
                Filter = filter;
                SortOrder = sortOrder;
                RowStart = rowStart;
                RowEnd = rowEnd;
                RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }

        #endregion
        #region Construtores Internal

        private PorValorViewListInfo()
        { /* Require use of factory methods */ }

        /// <summary>
        /// Fetches the whole view with no filter and no sorting.
        /// </summary>
        public static PorValorViewListInfo Get()
        {
            return PorValorViewListInfo.Get(string.Empty, string.Empty);
        }

        public static PorValorViewListInfo Get(string filter)
        {
            return PorValorViewListInfo.Get(filter, string.Empty);
        }

        /// <summary>
        /// Unpaged fetch. The 0..0 row window makes ExecuteFetch run a plain SELECT and set
        /// TotalRowCount to the number of rows loaded.
        /// </summary>
        public static PorValorViewListInfo Get(string filter, string sortOrder)
        {
            return DataPortal.Fetch<PorValorViewListInfo>(new PorValorViewListInfo.FilterCriteria(filter, sortOrder, 0, 0, false));
        }

        /// <summary>
        /// Paged fetch over a 1-based inclusive window. Row numbering needs an ORDER BY, hence the
        /// sort order check, and this overload always requests the total count.
        /// </summary>
        public static PorValorViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            //Resolver este erro bloqueando as operações antes que elas ocorram
            if (rowStart == 0)
                throw new Exception(SIVWinMensagens.MensagemAlerta.RowStartIgualZero);
            // Example: rowStart 5 with rowEnd 4 is rejected, while rowStart 5 with rowEnd 5
            // returns at most one row.
            if (rowEnd < rowStart)
                throw new Exception(SIVWinMensagens.MensagemAlerta.RowEndMenorQueRowStart);
            if (sortOrder == string.Empty)
                throw new Exception(SIVWinMensagens.MensagemAlerta.SortOrderNaoInformadonformado);

            return DataPortal.Fetch<PorValorViewListInfo>(new PorValorViewListInfo.FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));
        }

        /// <summary>
        /// Retorna uma lista ordenável de PorValorViewChildInfo.
        /// </summary>
        /// <returns>Instância de Csla.SortedBindingList(Of PorValorViewChildInfo)</returns>
        /// <remarks>
        /// Utilizado para simplificar a ordenação desta lista.
        /// </remarks>
        public Csla.SortedBindingList<PorValorViewChildInfo> GetSortedList()
        {
            // Wraps this list in a CSLA SortedBindingList so UI code can sort the rows in memory.
            return new Csla.SortedBindingList<PorValorViewChildInfo>(this);
        }

        public static int GetCount()
        {
            return PorValorViewListInfo.GetCount(string.Empty);
        }

        public static int GetCount(string filter)
        {
            // Runs the count command through the data portal with the same WHERE text a fetch
            // would use.
            return Csla.DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // A read-only list has to be unlocked, with change notifications paused, while Add
            // runs; both settings are restored after the connection closes.
            this.RaiseListChangedEvents = false;
            IsReadOnly = false;
            // Each fetch opens its own connection from Database.MELMELINConnection and disposes it
            // when ExecuteFetch returns.
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                cn.Open();
                this.ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string filter = string.Empty;

            // The filter text is raw SQL and is appended as it is; an empty filter leaves the
            // query unrestricted.
            if (criteria.Filter != string.Empty)
                filter = " WHERE " + criteria.Filter;

            string sortOrder = string.Empty;

            if (criteria.SortOrder != string.Empty)
                sortOrder = " ORDER BY " + criteria.SortOrder;


            string sql = string.Empty;
            // Paged form: ROW_NUMBER numbers the rows in sort order inside a subquery, and the
            // outer WHERE keeps the window. Example: RowStart 11 and RowEnd 20 give SELECT TOP 20
            // ... WHERE Row >= 11 AND Row <= 20, which returns rows 11 through 20. The OVER clause
            // needs an ORDER BY, so this form needs a non-empty sort order.
            if (criteria.RowEnd > 0)
            {
                sql = string.Format(
                       "SELECT TOP {3} * FROM (" +
                      "SELECT ROW_NUMBER() OVER ({0}) AS Row, * " +
                      "FROM dbo.ViewLancamentosValor{1}) as Result " +
                      "WHERE Row >= {2} AND Row <= {3}",
                      sortOrder,
                      filter,
                      criteria.RowStart,
                      criteria.RowEnd);
            }
            else
            {
                // Unpaged form, used by both filter builders: the filter and then the sort order
                // are appended after the view name.
                sql = string.Format(
                  "SELECT * " +
                  "FROM dbo.ViewLancamentosValor{0}{1}",
                  filter,
                  sortOrder);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = sql;

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // Each reader row becomes one child object; an empty result leaves the list
                    // empty.
                    while (dr.Read())
                    {
                        this.Add(PorValorViewChildInfo.Get(dr));
                    }
                }
            }

            // Paged fetches count separately over the same filter because the loaded page holds
            // only part of the rows. Unpaged fetches already hold every matching row.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                {
                    _totalRowCount = GetCount(criteria.Filter);
                }
            }
            else
                _totalRowCount = this.Count;
        }

        /// <summary>
        /// Exposed through IReportTotalRowCount so that paging controls can read the total.
        /// </summary>
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal: a'b becomes
        /// a''b. Null is returned as null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            if (value == null)
                return null;
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Builds the WHERE text for one specific status. Status CONFIRMADO filters on
        /// DataConfirmado and any other status filters on VencimentoData. The branches add the type
        /// and contact conditions only for non-empty arguments, and the contact is matched against
        /// either Contratante or Indicacao.
        /// </summary>
        public static PorValorViewListInfo GetPorDataStatusTipoIndicacao(DateTime dataInicio, DateTime dataFim, string status, string tipoLancamento, string contato)
        {
            string filter = string.Empty;
            // Only the escaped copies go into the SQL; the raw arguments are used just for the
            // branch tests.
            string statusSql = EscapeSql(status);
            string tipoLancamentoSql = EscapeSql(tipoLancamento);
            string contatoSql = EscapeSql(contato);

            if (status.Equals("CONFIRMADO"))
            {
                // Dates are compared as text. Style 120 turns the column into yyyy-mm-dd, which
                // sorts the same way as the date, and Between includes both days. Example: a range
                // whose start and end fall on the same day matches every entry of that day,
                // whatever its time.
                if (tipoLancamento != string.Empty && contato != string.Empty)
                    filter = String.Format("StatusLancamento='A' AND Status <> 'CANCELADO' AND Status = '{0}' AND Convert(varchar(10),DataConfirmado,120) Between '{1}' And '{2}'  And (Contratante = '{3}' or Indicacao = '{3}') And LancamentoTipo='{4}'", statusSql, dataInicio.ToString("yyyy-MM-dd"), dataFim.ToString("yyyy-MM-dd"), contatoSql, tipoLancamentoSql);
                else if (tipoLancamento != string.Empty && contato == string.Empty)
                    filter = String.Format("StatusLancamento='A' AND StatusLancamento <> 'C' AND Status = '{0}' AND Convert(varchar(10),DataConfirmado,120) Between '{1}' And '{2}'And LancamentoTipo='{3}'", statusSql, dataInicio.ToString("yyyy-MM-dd"), dataFim.ToString("yyyy-MM-dd"), tipoLancamentoSql);
                else if (tipoLancamento == string.Empty && contato != string.Empty)
                    filter = String.Format("StatusLancamento='A' AND StatusLancamento <> 'C' AND Status = '{0}' AND Convert(varchar(10),DataConfirmado,120) Between '{1}' And '{2}' And (Contratante = '{3}' or Indicacao = '{3}')", statusSql, dataInicio.ToString("yyyy-MM-dd"), dataFim.ToString("yyyy-MM-dd"), contatoSql);
                else if (tipoLancamento == string.Empty && contato == string.Empty)
                    filter = String.Format("StatusLancamento='A' AND StatusLancamento <> 'C' AND Status = '{0}' AND Convert(varchar(10),DataConfirmado,120) Between '{1}' And '{2}'", statusSql, dataInicio.ToString("yyyy-MM-dd"), dataFim.ToString("yyyy-MM-dd"));
                else
                    filter = String.Format("StatusLancamento='A' AND StatusLancamento <> 'C'");
            }
            else
            {
                if (tipoLancamento != string.Empty && contato != string.Empty)
                    filter = String.Format("StatusLancamento='A' AND StatusLancamento <> 'C' AND Status = '{0}' AND Convert(varchar(10),VencimentoData,120) Between '{1}' And '{2}'  And (Contratante = '{3}' or Indicacao = '{3}') And LancamentoTipo='{4}'", statusSql, dataInicio.ToString("yyyy-MM-dd"), dataFim.ToString("yyyy-MM-dd"), contatoSql, tipoLancamentoSql);
                else if (tipoLancamento != string.Empty && contato == string.Empty)
                    filter = String.Format("StatusLancamento='A' AND StatusLancamento <> 'C'AND Status = '{0}' AND Convert(varchar(10),VencimentoData,120) Between '{1}' And '{2}'And LancamentoTipo='{3}'", statusSql, dataInicio.ToString("yyyy-MM-dd"), dataFim.ToString("yyyy-MM-dd"), tipoLancamentoSql);
                else if (tipoLancamento == string.Empty && contato != string.Empty)
                    filter = String.Format("StatusLancamento='A' AND StatusLancamento <> 'C' AND Status = '{0}' AND Convert(varchar(10),VencimentoData,120) Between '{1}' And '{2}' And (Contratante = '{3}' or Indicacao = '{3}')", statusSql, dataInicio.ToString("yyyy-MM-dd"), dataFim.ToString("yyyy-MM-dd"), contatoSql);
                else if (tipoLancamento == string.Empty && contato == string.Empty)
                    filter = String.Format("StatusLancamento='A' AND StatusLancamento <> 'C' AND Status = '{0}' AND Convert(varchar(10),VencimentoData,120) Between '{1}' And '{2}'", statusSql, dataInicio.ToString("yyyy-MM-dd"), dataFim.ToString("yyyy-MM-dd"));
                else
                    filter = String.Format("StatusLancamento='A' AND StatusLancamento <> 'C'");
            }
            // Sorted by confirmation date and then due date. It goes through the unpaged Get, so
            // TotalRowCount equals the number of rows.
            return PorValorViewListInfo.Get(filter, "DataConfirmado, VencimentoData");
        }

        public static PorValorViewListInfo GetPorDataTodosTipoIndicacao(DateTime dataInicio, DateTime dataFim, string tipoLancamento, string contato)
        {
            string filter = string.Empty;
            string tipoLancamentoSql = EscapeSql(tipoLancamento);
            string contatoSql = EscapeSql(contato);

            if (tipoLancamento != string.Empty && contato != string.Empty)
                filter = String.Format("(StatusLancamento='A' AND Status = 'CONFIRMADO' AND StatusLancamento <> 'C' AND Convert(varchar(10),DataConfirmado,120) Between '{0}' And '{1}' And (Contratante = '{2}' or Indicacao = '{2}') And LancamentoTipo='{3}') OR (Status = 'PENDENTE' AND StatusLancamento <> 'C' AND Convert(varchar(10),VencimentoData,120) Between '{0}' AND '{1}'And (Contratante = '{2}' or Indicacao = '{2}') And LancamentoTipo='{3}')", dataInicio.ToString("yyyy-MM-dd"), dataFim.ToString("yyyy-MM-dd"), contatoSql, tipoLancamentoSql);
            else if (tipoLancamento != string.Empty && contato == string.Empty)
                filter = String.Format("(StatusLancamento='A' AND Status = 'CONFIRMADO' AND StatusLancamento <> 'C' AND Convert(varchar(10),DataConfirmado,120) Between '{0}' And '{1}' And LancamentoTipo='{2}') OR (Status = 'PENDENTE' AND StatusLancamento <> 'C' AND Convert(varchar(10),VencimentoData,120) Between '{0}' AND '{1}' And LancamentoTipo='{2}')", dataInicio.ToString("yyyy-MM-dd"), dataFim.ToString("yyyy-MM-dd"), tipoLancamentoSql);
            else if (tipoLancamento == string.Empty && contato != string.Empty)
                filter = String.Format("(StatusLancamento='A' AND Status = 'CONFIRMADO' AND StatusLancamento <> 'C' AND Convert(varchar(10),DataConfirmado,120) Between '{0}' And '{1}' And (Contratante = '{2}' or Indicacao = '{2}') ) OR (Status = 'PENDENTE' AND StatusLancamento <> 'C' AND Convert(varchar(10),VencimentoData,120) Between '{0}' AND '{1}' And (Contratante = '{2}' or Indicacao = '{2}'))", dataInicio.ToString("yyyy-MM-dd"), dataFim.ToString("yyyy-MM-dd"), contatoSql);
            else if (tipoLancamento == string.Empty && contato == string.Empty)
                filter = String.Format("(StatusLancamento='A' AND Status = 'CONFIRMADO' AND StatusLancamento <> 'C' AND Convert(varchar(10),DataConfirmado,120) Between '{0}' And '{1}') OR (Status = 'PENDENTE' AND StatusLancamento <> 'C' AND Convert(varchar(10),VencimentoData,120) Between '{0}' AND '{1}')", dataInicio.ToString("yyyy-MM-dd"), dataFim.ToString("yyyy-MM-dd"));
            else
                filter = String.Format("StatusLancamento='A' AND Status = 'CONFIRMADO' AND StatusLancamento <> 'C'");

            return PorValorViewListInfo.Get(filter, "DataConfirmado, VencimentoData");
        }
        #endregion

        #region Classe DataPortal

        // Called when retrieving the total number of rows in a table
        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            private int _count;
            private string _filter;

            /// <summary>
            /// Gets the total count field returned 
            /// from the select count(*) SQL query.
            /// </summary>
            public int Count
            {
                get { return _count; }
            }

            /// <summary>
            /// Stores the raw WHERE text, which is appended unchanged. The count matches a fetch
            /// only when both get the same filter text.
            /// </summary>
            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            /// <summary>
            /// Runs on the data portal side with its own connection. count(*) returns an int, which
            /// the cast at the end depends on.
            /// </summary>
            protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
                {
                    cn.Open();
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string sql = "SELECT count(*) FROM dbo.ViewLancamentosValor";
                        if (_filter != string.Empty)
                            sql = sql + " WHERE " + _filter;

                        cm.CommandType = CommandType.Text;
                        cm.CommandText = sql;

                        _count = (int)cm.ExecuteScalar();
                    }
                }
            } 
        }

        #endregion
    }

    #endregion
}
