/*
 * Read-only snapshot of one certificate row, filled from whatever row a SafeDataReader is already
 * on; CertificadoViewListInfo creates one per row of ViewTabelaCertificado. All columns are read
 * once during construction and exposed through getters only.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using System.ComponentModel;

namespace SIV.Library.Tabelas.TabelaCertificado
{
	[Serializable()]
	public class CertificadoViewChildInfo : ReadOnlyBase<CertificadoViewChildInfo>
	{
		#region Properties

        [DataObjectField(true, false)]
        public int ServicoId
		{
			get { return _servicoId; }
		}

        public int Numero
        {
            get { return _numero; }
        }

        private Guid _emitidoUsuarioId = Guid.Empty;
        public Guid EmitidoUsuarioId
        {
            get { return _emitidoUsuarioId; }
        }

        /// <summary>
        /// SmartDate(false) makes a null emission date read as DateTime.MaxValue.
        /// </summary>
        private SmartDate _emitidoDataHora = new SmartDate(false);
        public DateTime EmitidoDataHora
        {
            get { return _emitidoDataHora.Date; }
        }

        public string EmitidoDataHoraString
        {
            get { return _emitidoDataHora.Text; }
        }

        private string _emitidoUsuarioNome = String.Empty;
        public string EmitidoUsuarioNome
        {
            get { return _emitidoUsuarioNome; }
        }

        private string _canceladoMotivo = String.Empty;
        public string CanceladoMotivo
        {
            get { return _canceladoMotivo; }
        }

        private bool _cancelado;
        public bool Cancelado
        {
            get { return _cancelado; }
        }
		#endregion

		#region ObjectState

		/// <summary>
		/// Identity is ServicoId, so two items for the same service share an id in CSLA even when
		/// their Numero differs.
		/// </summary>
		protected override object GetIdValue()
		{
			return _servicoId; 
		}

		#endregion
        
		#region Factory Methods

        private int _servicoId;
        private int _numero;
        /// <summary>
        /// _registroVersao is read from the row but no property exposes it.
        /// </summary>
        private byte[] _registroVersao;

        private CertificadoViewChildInfo(SafeDataReader dr)
		{
			Fetch(dr);
		}

        /// <summary>
        /// Does not call Read; the caller advances the reader before each call.
        /// </summary>
        public static CertificadoViewChildInfo Get(SafeDataReader dr)
		{
			return new CertificadoViewChildInfo(dr);
		}

        private void Fetch(SafeDataReader dr)
		{
			FetchObject(dr);
			FetchChildren(dr);
		}

        private void FetchObject(SafeDataReader dr)
		{                    
			try
			{
				_servicoId = dr.GetInt32("ServicoId");
                _numero = dr.GetInt32("Numero");
                _emitidoUsuarioId = dr.GetGuid("EmitidoUsuarioId");
                // Reusing the field's EmptyIsMin (false) keeps a null column as an empty date.
                _emitidoDataHora = dr.GetSmartDate("EmitidoDataHora", _emitidoDataHora.EmptyIsMin);
                _emitidoUsuarioNome = dr.GetString("EmitidoUsuarioNome");
                _canceladoMotivo = dr.GetString("CanceladoMotivo");
                _cancelado = dr.GetBoolean("Cancelado");
                _registroVersao = (byte[])dr["RegistroVersao"];
			}
			catch (Exception ex)
			{
                // Any missing column or bad cast surfaces as DataReaderException.
                throw new DataReaderException(ex);
			}
		}

        private void FetchChildren(SafeDataReader dr)
		{ }

		#endregion
	}
}
