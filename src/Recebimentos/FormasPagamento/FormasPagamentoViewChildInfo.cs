using System;
using System.ComponentModel;
using System.Text;

using Csla;
using Csla.Data;

namespace SIV.Library.Recebimentos.FormasPagamento
{
	/// <summary>
	/// Class FormasPagamentoViewChildInfo (read only object).<br/>
	/// This is a generated base class of <see cref="FormasPagamentoViewChildInfo"/> business object.
	/// </summary>
	[Serializable()]
	public class FormasPagamentoViewChildInfo : ReadOnlyBase<FormasPagamentoViewChildInfo>
	{

		#region Fields

		private int _id;
		private string _nome = string.Empty;
		private bool _situacao;

		#endregion
		#region Properties

		/// <summary>
		/// Maintains metadata about <see cref="Id"/> property.
		/// </summary>
		[DataObjectField(true, false)]
		public int Id
		{
			get
			{
				return _id;
			}

		}

		/// <summary>
		/// Maintains metadata about <see cref="Nome"/> property.
		/// </summary>
		public string Nome
		{
			get
			{
				return _nome;
			}
			set
			{
                if (value == null)
                {
                    value = string.Empty;
                }

			    if (!this._nome.Equals(value))
				{
                    this._nome = value;
					
				}
			}

		}

		/// <summary>
		/// Maintains metadata about <see cref="Situacao"/> property.
		/// </summary>
		public bool Situacao
		{
			get
			{
				return _situacao;
			}
			set
			{
                if (!this._situacao.Equals(value))
				{
                    this._situacao = value;
					
				}
			}

		}

		#endregion

		#region Business Methods

        /// <summary>
        /// Returns the identity value of the object.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

		#endregion

		#region Factory Methods

		internal static FormasPagamentoViewChildInfo GetFormasPagamentoViewChildInfo(SafeDataReader dr)
		{
			return new FormasPagamentoViewChildInfo(dr);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FormasPagamentoViewChildInfo"/> class.
		/// </summary>
		/// <param name="dr">The <see cref="SafeDataReader"/> object for this instance.</param>
		private FormasPagamentoViewChildInfo(SafeDataReader dr)
		{
			/* Require use of factory method */
			Fetch(dr);
			FetchChildren();
		}

		#endregion
		#region Data Access

		/// <summary>
		/// Loads the properties of the <see cref="FormasPagamentoViewChildInfo"/> object properties.
		/// </summary>
		/// <param name="dr">The <see cref="SafeDataReader"/> object for this instance.</param>
		private void Fetch(SafeDataReader dr)
		{
			try
			{
				_id = dr.GetInt32("Id");
				_nome = dr.GetString("Nome");
				_situacao = dr.GetBoolean("Situacao");
			}
			catch (Exception ex)
			{
				throw new DataReaderException(ex);
			}
		}	

		#endregion
        #region Child Data Access
		/// <summary>
		/// Loads child <see cref="FormasPagamentoViewChildInfo"/> objects.
		/// </summary>
		private void FetchChildren()
		{
		}
        #endregion
	}
}
