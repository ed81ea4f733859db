/*
 * Editable make/model/version record stored through the CSLA DataPortal with stored procedures on
 * the MELMELIN connection. NewMarcaModeloVersao creates it locally with an id the caller gives,
 * GetMarcaModeloVersao fetches it, and Save on a new object ends in DataPortal_Insert.
 * InsertIfNotExists chains these: it fetches first and, only on a missing row, creates the record,
 * sets Descricao and saves. Validation requires a non-empty Descricao of at most 72 characters,
 * and SQL errors on insert become DatabaseValidationException messages.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using Csla;
using Csla.Data;
using Csla.Validation;

namespace SIV.Library.Tabelas.TabelaMarcasModelosVersoes
{
	/// <summary>
	/// Editable make/model/version record. Its id is given by the caller, not generated here.
	/// </summary>
	[Serializable()]
	public class MarcaModeloVersao : BusinessBase<MarcaModeloVersao>
	{
		#region Business Methods

		private int _id;
		private string _descricao = string.Empty;

		[System.ComponentModel.DataObjectField(true, false)]
		public int Id
		{
			get { return this._id; }
		}

		public string Descricao
		{
			get { return this._descricao; }
			// Null becomes empty and the text is trimmed before comparing, so "  Fiat " over a
			// stored "Fiat" counts as no change and marks nothing dirty.
			set
			{
				if (value == null)
					value = string.Empty;

				value = value.Trim();

				if (!this._descricao.Equals(value))
				{
					this._descricao = value;
					PropertyHasChanged("Descricao");
				}
			}
		}

		protected override object GetIdValue()
		{
			return this._id;
		}

		protected override void AddBusinessRules()
		{
			ValidationRules.AddRule(CommonRules.StringRequired, "Descricao");
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Descricao", 72));
		}
		#endregion

		#region Factory Methods

		private MarcaModeloVersao() { }

		public static MarcaModeloVersao NewMarcaModeloVersao(int id)
		{
			return DataPortal.Create<MarcaModeloVersao>(new Criteria(id));
		}

		public static MarcaModeloVersao GetMarcaModeloVersao(int id)
		{
			return DataPortal.Fetch<MarcaModeloVersao>(new Criteria(id));
		}

		/// <summary>
		/// When the id exists, the stored record is returned and descricao is ignored.
		/// </summary>
		public static MarcaModeloVersao InsertIfNotExists(int id, string descricao)
		{
			MarcaModeloVersao marcaModeloVersao = null;

			try
			{
				marcaModeloVersao = MarcaModeloVersao.GetMarcaModeloVersao(id);
			}
			catch (DataPortalException csla_ex)
			{
				// Only a missing row leads to creation; connection or read errors are rethrown
				// unchanged.
				if (csla_ex.BusinessException is RowNotFoundException)
				{
					marcaModeloVersao = MarcaModeloVersao.NewMarcaModeloVersao(id);
					marcaModeloVersao.Descricao = descricao;
					// Save returns the saved object, so the result is reassigned; if Descricao
					// breaks a rule, Save throws instead of inserting.
					marcaModeloVersao = marcaModeloVersao.Save();
				}
				else
					throw;
			}

			return marcaModeloVersao;
		}
		#endregion

		#region Data Access
		[Serializable()]
		private class Criteria
		{
			public int Id;

			public Criteria(int id)
			{
				this.Id = id;
			}
		}

		/// <summary>
		/// RunLocal keeps creation on the client. It only stores the id and runs the rules, so a
		/// new object starts invalid because Descricao is empty.
		/// </summary>
		[RunLocal]
		private void DataPortal_Create(Criteria criteria)
		{
			this._id = criteria.Id;
			ValidationRules.CheckRules();
		}

		private void DataPortal_Fetch(Criteria criteria)
		{
			using (var cn = new SqlConnection(Database.MELMELINConnection))
			{
				try
				{
					cn.Open();
				}
				catch (Exception ex)
				{
					throw new DatabaseConnectionException(cn, ex);
				}

				using (var cm = cn.CreateCommand())
				{
					cm.CommandType = CommandType.StoredProcedure;
					cm.CommandText = "GetTabelaMarcaModeloVersao";
					cm.Parameters.AddWithValue("@Id", criteria.Id);

					using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
					{
						if (!dr.Read())
							throw new RowNotFoundException();

						try
						{
							this._id = dr.GetInt32("Id");
							this._descricao = dr.GetString("Descricao");
						}
						catch (Exception ex)
						{
							throw new DataReaderException(ex);
						}
						// Rules are checked again, so a stored row with an empty or over-long
						// Descricao loads as invalid.
						ValidationRules.CheckRules();
					}
				}
			}
		}

		protected override void DataPortal_Insert()
		{
			using (var cn = new SqlConnection(Database.MELMELINConnection))
			{
				try
				{
					cn.Open();
				}
				catch (Exception ex)
				{
					throw new DatabaseConnectionException(cn, ex);
				}

				using (var cm = cn.CreateCommand())
				{
					cm.CommandType = CommandType.StoredProcedure;
					cm.CommandText = "AddTabelaMarcaModeloVersao";
					cm.Parameters.AddWithValue("@Id", this._id);
					cm.Parameters.AddWithValue("@Descricao", this._descricao);

					try
					{
						cm.ExecuteNonQuery();
					}
					catch (SqlException ex)
					{
						// CheckDataBaseRules always throws, so a failed insert never returns
						// normally.
						CheckDataBaseRules(ex);
					}
				}
			}
		}

		private void CheckDataBaseRules(SqlException ex)
		{
			// Error number 50000 maps to the edited-by-another-user message, and a primary key
			// clash on PK_TabelaMarcasModelosVersoes maps to the generic key message with the id;
			// any other SqlException is rethrown.
			if (ex.Number == 50000)
				throw new DatabaseValidationException(SIVWinMensagens.MensagemErro.RegistroEditadoPorOutroUsuario);
			else if (ex.Message.Contains("PK_TabelaMarcasModelosVersoes"))
				throw new DatabaseValidationException(String.Format(MensagemRestricao.PK_MensagemGenerica, this._id.ToString()));
			else
				throw ex;
		}
		#endregion
	}
}
