/*
 * Holds one read-only row of the checklist view. The private constructor runs Fetch, which copies
 * the reader's current row into the fields, and the list class creates each item through Get while
 * it walks its own reader.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIV.Library.SisLit.ProjetosCheckList
{
	[Serializable()]
	public class SisLitProjetoCheckListViewChildInfo : ReadOnlyBase<SisLitProjetoCheckListViewChildInfo>
	{
		#region Attributes

		/// <summary>
		/// Starts as Guid.Empty rather than a new Guid, because the only constructor always
		/// overwrites it from the reader.
		/// </summary>
		private Guid _id = Guid.Empty;
			
		private string _codigo = string.Empty;
			
		private string _sislit_ProjetoIdentificacaoRapida = string.Empty;
			
		private int _ordem;
			
		private string _descricao = string.Empty;
			
		private bool _ativo;
			
		#endregion

		#region Business Methods

		[System.ComponentModel.DataObjectField(true, false)]
		public Guid Id
		{
			get { return _id; }
		}

		public string Codigo
		{
			get { return _codigo; }
		}

		public string SISLIT_ProjetoIdentificacaoRapida
		{
			get { return _sislit_ProjetoIdentificacaoRapida; }
		}

		public int Ordem
		{
			get { return _ordem; }
		}

		public string Descricao
		{
			get { return _descricao; }
		}

		public bool Ativo
		{
			get { return _ativo; }
		}

		protected override object GetIdValue()
		{
			return _id;
		}

		#endregion

		#region Factory Methods

		internal static SisLitProjetoCheckListViewChildInfo Get(SafeDataReader dr)
		{
			return new SisLitProjetoCheckListViewChildInfo(dr);
		}

		/// <summary>
		/// Reachable only through Get, so the caller must already have advanced the reader onto a
		/// row before passing it in.
		/// </summary>
		private SisLitProjetoCheckListViewChildInfo(SafeDataReader dr)
		{
			Fetch(dr);
		}

		private void Fetch(SafeDataReader dr)
		{
			FetchObject(dr);
			FetchChildren(dr);
		}

		/// <summary>
		/// Loads properties from the current <see cref="SafeDataReader"/> object.
		/// </summary>
		/// <param name="dr">The SafeDataReader object to fetch data from.</param>
		private void FetchObject(SafeDataReader dr)
		{
			// A reader failure, such as a missing column or a type that doesn't match, is rethrown
			// wrapped in DataReaderException. The reader is never advanced here.
			try
			{
				_id = dr.GetGuid("Id");
				_codigo = dr.GetString("Codigo");
				_sislit_ProjetoIdentificacaoRapida = dr.GetString("SISLIT_ProjetoIdentificacaoRapida");
				_ordem = dr.GetInt32("Ordem");
				_descricao = dr.GetString("Descricao");
				_ativo = dr.GetBoolean("Ativo");
			}
			catch (Exception ex) { throw new DataReaderException(ex);}
		}

		/// <summary>
		/// Loads child objects.
		/// </summary>
		private void FetchChildren(SafeDataReader dr)
		{
		}
		#endregion
	}
}
