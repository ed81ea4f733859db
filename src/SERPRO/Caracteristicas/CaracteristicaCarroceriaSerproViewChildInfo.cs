/*
 * Read-only CSLA object holding one row of a SERPRO body characteristic view. The internal Get
 * factory passes an open SafeDataReader to the private constructor, which calls Fetch; Fetch
 * copies the current row's columns into fields through FetchObject and then calls FetchChildren.
 * Properties only expose those fields, so values never change after loading.
 */
using System;
using Csla;
using Csla.Data;
using Database = SIV.Library.Database;
using Core = OtimizaCoreSF;

using CoreLibrary;
namespace SIV.Library.SERPRO.Caracteristicas
{
	[Serializable]
	public class CaracteristicaCarroceriaSerproViewChildInfo : ReadOnlyBase<CaracteristicaCarroceriaSerproViewChildInfo>
	{
		#region " Attributes "

		private Guid _id = Guid.Empty;
		private Guid _caracteristicaSerproId = Guid.Empty;
		private int _notaFiscalNumero;
		/// <summary>
		/// Created with EmptyIsMin true; FetchObject passes this same flag when reading, so an
		/// empty date column keeps that rule.
		/// </summary>
		private SmartDate _notaFiscalData = new SmartDate(true);
		private double _rtb;
		private int _numero;
		private decimal _comprimento;

		#endregion

		#region " Properties and Methods "


		[System.ComponentModel.DataObjectField(true, false)]
		public Guid Id
		{
			get { return _id; }
		}

		public Guid CaracteristicaSerproId
		{
			get { return _caracteristicaSerproId; }
		}

		public int NotaFiscalNumero
		{
			get { return _notaFiscalNumero; }
		}

		public DateTime NotaFiscalData
		{
			get { return _notaFiscalData.Date; }
		}

		public string NotaFiscalDataString
		{
			// Text form of the same SmartDate, useful for display when the date is empty.
			get { return _notaFiscalData.Text; }
		}

		public double Rtb
		{
			get { return _rtb; }
		}

		public int Numero
		{
			get { return _numero; }
		}

		public decimal Comprimento
		{
			get { return _comprimento; }
		}

		/// <summary>
		/// CSLA uses this value to identify the object, so two instances with the same Id compare
		/// as equal.
		/// </summary>
		protected override object GetIdValue()
		{
			return _id;
		}

		#endregion

		#region " Data Access "

		// called to return the child from the factory method
		internal static CaracteristicaCarroceriaSerproViewChildInfo Get(SafeDataReader dr)
		{
			return new CaracteristicaCarroceriaSerproViewChildInfo(dr);
		}

		// called when loading the child from the factory
		private CaracteristicaCarroceriaSerproViewChildInfo(SafeDataReader dr)
		{
			Fetch(dr);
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
				_id = dr.GetGuid("Id");
				_caracteristicaSerproId = dr.GetGuid("CaracteristicaSerproId");
				_notaFiscalNumero = dr.GetInt32("NotaFiscalNumero");
				_notaFiscalData = dr.GetSmartDate("NotaFiscalData", _notaFiscalData.EmptyIsMin, DateTimeKind.Local);
				_rtb = dr.GetDouble("Rtb");
				_numero = dr.GetInt32("Numero");
				_comprimento = dr.GetDecimal("Comprimento");
			}
			catch (Exception ex)
			{
				// Any failed column read aborts construction, so no partly filled object reaches
				// the caller.
				throw new DataReaderException(ex);
			}
		}

		/// <summary>
		/// Empty: this object loads no child collections.
		/// </summary>
		private void FetchChildren(SafeDataReader dr)
		{
		}

		#endregion
	}
}
