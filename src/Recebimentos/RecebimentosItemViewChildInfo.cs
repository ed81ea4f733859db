/*
 * Builds read-only snapshots of receipt items, either from the current row of a SafeDataReader or
 * as a blank item that carries only a service id. Both paths go through private constructors
 * reached by the two internal factories, so the fields are written only while the object is being
 * built and no property has a setter. Fetch runs FetchObject to copy the columns and then
 * FetchChildren, which reads nothing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIV.Library.Recebimentos {
    public class RecebimentosItemViewChildInfo : ReadOnlyBase<RecebimentosItemViewChildInfo> {

        #region - Variáveis Locais -

        #region Campos

        private int _id = 0;
        public int Id { get { return _id; } }
        
        
        private int _servicoId = 0;
        public int ServicoId { get { return _servicoId; } }
        
        
        private decimal _valor = 0;
        public decimal Valor { get { return _valor; } }
        
        
        /// <summary>
        /// Defaults to today with no time part; a blank item keeps this value, and FetchObject
        /// reuses its EmptyIsMin setting when reading the column.
        /// </summary>
        private SmartDate _dataLancamento = new SmartDate(System.DateTime.Today);
        public System.DateTime DataLancamento { get { return _dataLancamento.Date; } }
        public string DataLancamentoString { get { return _dataLancamento.Text; } }
        
        
        private SmartDate _dataRecebimento = new SmartDate(System.DateTime.Today);
        public System.DateTime DataRecebimento { get { return _dataRecebimento.Date; } }
        public string DataRecebimentoString { get { return _dataRecebimento.Text; } }
        
        
        private string _formaPagamento = string.Empty;
        public string FormaPagamento { get { return _formaPagamento; } }
        
        
        private string _documentoNumero = string.Empty;
        public string DocumentoNumero { get { return _documentoNumero; } }
        
        
        private string _banco = string.Empty;
        public string Banco { get { return _banco; } }
        
        
        private string _agencia = string.Empty;
        public string Agencia { get { return _agencia; } }
        
        
        private string _conta = string.Empty;
        public string Conta { get { return _conta; } }
        
        
        private string _contaTipo = string.Empty;
        public string ContaTipo { get { return _contaTipo; } }
        
        
        private string _observacoes = string.Empty;
        public string Observacoes { get { return _observacoes; } }

        #endregion

        #endregion

        #region - Comportamentos de Negócio -

        #region Identificador

        /// <summary>
        /// Retorna ao Csla Framework a propriedade que identifica esse Business Object.<br></br>
        /// </summary>
        protected override object GetIdValue() {
            // Csla uses this as the object's identity, so every blank item built for a service
            // reports 0 until a row is read.
            return _id;
        }

        #endregion

        #endregion

        #region - Construtores -

        /// <summary>
        /// Construtor protegido (interno) que apenas inicializa variáveis, qualquer inicialização da classe
        /// deve ser realizada ou por essa classe ou pelas Classes Filhas.
        /// </summary>
        private RecebimentosItemViewChildInfo(int servicoId)
        {
            // Only the service id is set; every other field keeps its initializer, for example
            // Valor 0 and both dates today.
            this._servicoId = servicoId;
        }

        private RecebimentosItemViewChildInfo(SafeDataReader dr)
        {
            // The reader must already be positioned on a row; nothing here calls Read.
            Fetch(dr);
        }
        #endregion

        #region - Acesso Pai - Filho -

        /// <summary>
        /// Método que retorn um objeto filho utilizando como acesso seu objeto Pai.
        /// </summary>
        internal static RecebimentosItemViewChildInfo GetRecebimentoItemChild(SafeDataReader dr)
        {
            // Wraps the reader's current row, so the caller must advance the reader between calls
            // to get different items.
            return new RecebimentosItemViewChildInfo(dr);
        }
        
        #endregion

        #region - Métodos de Acesso -

        /// <summary>
        /// Creates an item for the given service without touching the database.
        /// </summary>
        internal static RecebimentosItemViewChildInfo NewRecebimentosItemViewChildInfo(int servicoId)
        {
            return new RecebimentosItemViewChildInfo(servicoId);
        }

        #region Get

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr); //Leitura da raiz/Pai
            FetchChildren(dr); //Leitura dos objetos/listas filhos
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                this._id = dr.GetInt32("Id");
                this._servicoId = dr.GetInt32("ServicoId");
                this._valor = dr.GetDecimal("Valor");
                // DateTimeKind.Local marks the stored date as local time, and the EmptyIsMin
                // argument decides how an empty column is represented.
                this._dataLancamento = dr.GetSmartDate("DataLancamento", this._dataLancamento.EmptyIsMin, DateTimeKind.Local);
                this._dataRecebimento = dr.GetSmartDate("DataRecebimento", this._dataRecebimento.EmptyIsMin, DateTimeKind.Local);
                this._formaPagamento = dr.GetString("FormaPagamento");
                this._documentoNumero = dr.GetString("DocumentoNumero");
                this._banco = dr.GetString("Banco");
                this._agencia = dr.GetString("Agencia");
                this._conta = dr.GetString("Conta");
                this._contaTipo = dr.GetString("ContaTipo");
                this._observacoes = dr.GetString("Observacoes");
            }
            catch (Exception ex)
            {
                // Any column failure, such as a missing column or a wrong type, surfaces as
                // DataReaderException; fields assigned before the failing column keep their new
                // values.
                throw new DataReaderException(ex);
            }
        }

        /// <summary>
        /// Left empty; Fetch still calls it after FetchObject, and this type reads no child
        /// collections.
        /// </summary>
        private void FetchChildren(SafeDataReader dr) { }
        #endregion

        #endregion

    }
}
