/*
 * Read-only row of the portaria view: id, portaria text, regulation, description, status flag,
 * maximum discount and value. Each item is created by TabelaPortariaViewListInfo for every row its
 * query returns, by copying the reader's current row. The getters return their fields without
 * authorization checks.
 */
using System;
using Csla;
using Csla.Data;
using Otimiza;
using System.ComponentModel;

namespace SIV.Library.Tabelas.TabelaPortarias
{
    [Serializable]
    public class TabelaPortariaViewChildInfo : ReadOnlyBase<TabelaPortariaViewChildInfo>
    {
        private int _id;
        private string _portaria = string.Empty;
        private string _regulamento = string.Empty;
        private string _descricao = string.Empty;
        private bool _situacao;
        private decimal _descontoMaximo;
        private decimal _valor;

		[DataObjectField(true, false)]
        public int Id
        {
            get { return _id; }
        }

		public string Portaria
        {
            get { return _portaria; }
        }

		public string Regulamento
        {
            get { return _regulamento; }
        }

		public string Descricao
        {
            get { return _descricao; }
        }

		public bool Situacao
        {
            get { return _situacao; }
        }

		public decimal DescontoMaximo
        {
            get { return _descontoMaximo; }
        }

		public decimal Valor
        {
            get { return _valor; }
        }

        /// <summary>
        /// Identity is the integer Id, which FindBy in the list also matches on.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        /// <summary>
        /// Internal factory. The caller must already have positioned the reader on a row.
        /// </summary>
        internal static TabelaPortariaViewChildInfo Get(SafeDataReader dr)
        {
            return new TabelaPortariaViewChildInfo(dr);
        }

        private TabelaPortariaViewChildInfo(SafeDataReader dr)
        {
			Fetch(dr);
        }

        /// <summary>
        /// Copies the columns first, then loads children; FetchChildren is empty.
        /// </summary>
        private void Fetch(SafeDataReader dr)
        {
			FetchObject(dr);
			FetchChildren(dr);
        }
        
        /// <summary>
        /// SafeDataReader turns database nulls into empty strings, false or 0. Any read failure is
        /// rethrown as DataReaderException.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetInt32("Id");
                _portaria = dr.GetString("Portaria");
                _regulamento = dr.GetString("Regulamento");
                _descricao = dr.GetString("Descricao");                    
                _situacao = dr.GetBoolean("Situacao");                    
                _descontoMaximo = dr.GetDecimal("DescontoMaximo");                    
                _valor = dr.GetDecimal("Valor");                                
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }
        
        private void FetchChildren(SafeDataReader dr)
        {
        }
    }
}
