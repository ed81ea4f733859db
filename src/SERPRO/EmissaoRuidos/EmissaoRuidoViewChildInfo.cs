/*
 * Read-only snapshot of one noise emission row, with the same five columns EmissaoRuido loads. It
 * is built only through the internal Get from a reader row the caller has already positioned, and
 * it has no rules and no save path.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

using OW = OtimizaCoreSF;

namespace SIV.Library.SERPRO.EmissaoRuidos
{
	[Serializable()]
	public class EmissaoRuidoViewChildInfo : ReadOnlyBase<EmissaoRuidoViewChildInfo>
	{
		#region Business Methods

		/// <summary>
		/// Guid.Empty until FetchObject assigns the row's Id.
		/// </summary>
		private Guid _id = Guid.Empty;
		private int _servicoId;
		private int _numeroEscapamentos;
		private decimal _medicaoEscapamento1;
		private decimal _medicaoEscapamento2;

		[System.ComponentModel.DataObjectField(true, false)]
		public Guid Id
		{
			get { return _id; }
		}

		public int ServicoId
		{
			get { return _servicoId; }
		}
		
		public int NumeroEscapamentos
		{
			get { return _numeroEscapamentos; }
		}
		
		public decimal MedicaoEscapamento1
		{
			get { return _medicaoEscapamento1; }
		}
		
		public decimal MedicaoEscapamento2
		{
			get { return _medicaoEscapamento2; }
		}

		protected override object GetIdValue()
		{
			return _id;
		}
		
		#endregion
		
		#region Factory Methods
		
		internal static EmissaoRuidoViewChildInfo Get(SafeDataReader dr)
		{
			return new EmissaoRuidoViewChildInfo(dr);
		}
		
		private EmissaoRuidoViewChildInfo(SafeDataReader dr)
		{
			Fetch(dr);
		}
		
		#endregion
		
		#region Data Access
		
		private void Fetch(SafeDataReader dr)
		{
			FetchObject(dr);
			FetchChildren(dr);
		}
		
		/// <summary>
		/// Any reader error is wrapped in DataReaderException. SafeDataReader turns a NULL
		/// measurement into 0.
		/// </summary>
		private void FetchObject(SafeDataReader dr)
		{
			try
			{
				_id = dr.GetGuid("Id");
				_servicoId = dr.GetInt32("ServicoId");
				_numeroEscapamentos = dr.GetInt32("NumeroEscapamentos");
				_medicaoEscapamento1 = dr.GetDecimal("MedicaoEscapamento1");
				_medicaoEscapamento2 = dr.GetDecimal("MedicaoEscapamento2");
			}
			catch (Exception ex)
			{
				throw new DataReaderException(ex);
			}
		}
		
		private void FetchChildren(SafeDataReader dr)
		{
		}
		
		#endregion
	}
}
