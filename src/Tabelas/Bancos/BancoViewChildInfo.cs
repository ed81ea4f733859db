/*
 * Builds one read-only bank row from the current row of a SafeDataReader. Get copies Numero and
 * Nome and wraps any read failure in DataReaderException.
 */
using System;
using Csla;
using Csla.Data;

namespace SIV.Library.Tabelas.Bancos
{
	/// <summary>
	/// One bank row of dbo.ViewBancos.
	/// </summary>
	[Serializable()]
	public class BancoViewChildInfo : ReadOnlyBase<BancoViewChildInfo>
	{
		private string _numero = string.Empty;
		[System.ComponentModel.DataObjectField(true, false)]
		public string Numero
		{
			get { return _numero; }
		}

		private string _nome = string.Empty;
		public string Nome
		{
			get { return _nome; }
		}

		/// <summary>
		/// Numero is the identity value, so two rows with the same Numero count as the same object.
		/// </summary>
		protected override object GetIdValue()
		{
			return _numero;
		}

		private BancoViewChildInfo() { /* require use of factory methods */ }

		/// <summary>
		/// Get never calls Read, so the caller must have moved the reader onto a row first.
		/// </summary>
		internal static BancoViewChildInfo Get(SafeDataReader dr)
		{
			var child = new BancoViewChildInfo();
			try
			{
				child._numero = dr.GetString("Numero");
				child._nome = dr.GetString("Nome");
			}
			catch (Exception ex)
			{
				throw new DataReaderException(ex);
			}
			return child;
		}
	}
}
