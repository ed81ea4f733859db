/*
 * Read-only snapshot of one row of the event view, filled from a SafeDataReader that the list
 * loader has already positioned. The internal Get factory calls the private constructor. That
 * constructor runs FetchObject to copy each column into its backing field and then the empty
 * FetchChildren step. No shown member changes the fields afterwards.
 */
using System;
using System.ComponentModel;
using Csla;

namespace SIV.Library.Eventos
{
    [Serializable()]
    public class EventoViewChildInfo : ReadOnlyBase<EventoViewChildInfo>
    {
        #region Business Properties

        private Guid _id = Guid.Empty;

        [DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        private string _computadorOrigem = string.Empty;

        public String ComputadorOrigem
        {
            get { return _computadorOrigem; }
        }

        /// <summary>
        /// SmartDate(true) treats an empty date as MinValue, and FetchObject passes this same
        /// EmptyIsMin setting when reading the column, so a null database value loads as an empty
        /// date under that rule.
        /// </summary>
        private SmartDate _dataHoraOcorrencia = new SmartDate(true);

        public DateTime DataHoraOcorrencia
        {
            get
            {
                return _dataHoraOcorrencia.Date;
            }
        }

        public String DataHoraOcorrenciaString
        {
            get
            {
                // The "G" pattern gives the short date plus long time in the current culture, and
                // an empty SmartDate formats as empty text.
                return _dataHoraOcorrencia.ToString("G");
            }
        }

        private string _descricao = string.Empty;

        public String Descricao
        {
            get { return _descricao; }
        }

        private string _exception = string.Empty;

        public String Exception
        {
            get { return _exception; }
        }

        private string _metodo = string.Empty;

        public String Metodo
        {
            get { return _metodo; }
        }

        private string _operacao = string.Empty;

        public String Operacao
        {
            get { return _operacao; }
        }

        private string _stackTrace = string.Empty;

        public String StackTrace
        {
            get { return _stackTrace; }
        }

        private string _tela = string.Empty;

        public String Tela
        {
            get { return _tela; }
        }

        private string _tipo = string.Empty;

        public String Tipo
        {
            get { return _tipo; }
        }

        private string _usuarioLogado = string.Empty;

        public String UsuarioLogado
        {
            get { return _usuarioLogado; }
        }

        private string _nomeAplicacao = string.Empty;

        public String NomeAplicacao
        {
            get { return _nomeAplicacao; }
        }

        private string _versaoAplicacao = string.Empty;

        public String VersaoAplicacao
        {
            get { return _versaoAplicacao; }
        }

        private string _versaoMELMELIN = string.Empty;

        public String VersaoMELMELIN
        {
            get { return _versaoMELMELIN; }
        }

        private string _versaoMELMELINHistoricos = string.Empty;

        public String VersaoMELMELINHistoricos
        {
            get { return _versaoMELMELINHistoricos; }
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// CSLA uses this value as the object's identity, so two items with the same Id count as
        /// equal.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        /// <summary>
        /// Builds an item from the reader's current row; the caller owns the reader and advances it
        /// between calls.
        /// </summary>
        internal static EventoViewChildInfo Get(Csla.Data.SafeDataReader dr)
        {
            return new EventoViewChildInfo(dr);
        }

        #endregion

        #region Constructor

        private EventoViewChildInfo(Csla.Data.SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region Data Access

        private void Fetch(Csla.Data.SafeDataReader dr)
        {
            // Value properties
            FetchObject(dr);
            // load child objects
            FetchChildren(dr);
        }

        private void FetchObject(Csla.Data.SafeDataReader dr)
        {
            try
            {
                // SafeDataReader turns database nulls into default values, so null text columns
                // load as empty strings and a null Id as Guid.Empty.
                _id = dr.GetGuid("Id");
                _computadorOrigem = dr.GetString("ComputadorOrigem");
                _dataHoraOcorrencia = dr.GetSmartDate(
                    "DataHoraOcorrencia", _dataHoraOcorrencia.EmptyIsMin, DateTimeKind.Local);
                _descricao = dr.GetString("Descricao");
                _exception = dr.GetString("Exception");
                _metodo = dr.GetString("Metodo");
                _operacao = dr.GetString("Operacao");
                _stackTrace = dr.GetString("StackTrace");
                _tela = dr.GetString("Tela");
                _tipo = dr.GetString("Tipo");
                _usuarioLogado = dr.GetString("UsuarioLogado");
                _nomeAplicacao = dr.GetString("NomeAplicacao");
                _versaoAplicacao = dr.GetString("VersaoAplicacao");
                _versaoMELMELIN = dr.GetString("VersaoMELMELIN");
                _versaoMELMELINHistoricos = dr.GetString("VersaoMELMELINHistoricos");
            }
            catch (Exception ex)
            {
                // Any read or conversion failure is rethrown as a DataReaderException built from
                // the original exception, which stops the list load at that row.
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(Csla.Data.SafeDataReader dr)
        {
        }

        #endregion
    }
}
