/*
 * Especie is an editable record with an Id the caller chooses and a description of up to 72
 * characters; it is read through GetTabelaEspecie and added through AddTabelaEspecie. NewEspecie
 * creates it on the client and checks rules at once, GetEspecie loads it and re-checks rules, and
 * Save on a new object reaches DataPortal_Insert. InsertIfNotExists combines fetch, create and
 * save, so the caller gets either the stored row or a freshly inserted one. CheckDataBaseRules
 * converts two known insert errors into DatabaseValidationException and rethrows the rest.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using Csla;
using Csla.Data;
using Csla.Validation;

namespace SIV.Library.Tabelas.TabelaEscopos
{
	[Serializable()]
    public class Especie : BusinessBase<Especie>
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
            get
            {
                return this._descricao;
            }
            set
            {
                // Normalising before the equality test means whitespace-only edits leave IsDirty
                // untouched; changing "ABC" to "ABC ", for example, changes nothing.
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

		private void AddCustomRules() { }

		private void AddCommonRules()
		{
            // StringRequired fails on the empty string that the setter produces from null or blank
            // input.
            ValidationRules.AddRule(CommonRules.StringRequired, "Descricao");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Descricao", 72));
		}

		protected override void AddBusinessRules()
		{
			AddCommonRules();
			AddCustomRules();
		}
		#endregion

		#region Factory Methods

        private Especie() { }

        public static Especie NewEspecie(int id)
		{
            return DataPortal.Create<Especie>(new Criteria(id));
		}

        public static Especie GetEspecie(int id)
		{
            return DataPortal.Fetch<Especie>(new Criteria(id));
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

		[RunLocal]
		private void DataPortal_Create(Criteria criteria)
		{
			//Preecher propriedades default
			this._id = criteria.Id;

			// Rules are checked at once, so a fresh object starts with its broken rules listed and
			// IsValid false until Descricao is set.
			ValidationRules.CheckRules();
		}

		private void DataPortal_Fetch(Criteria criteria)
		{	// select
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
				ExecuteFetch(cn, criteria);
			}
		}

		private void ExecuteFetch(SqlConnection cn, Criteria criteria)
		{
			using (var cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "GetTabelaEspecie";
				cm.Parameters.AddWithValue("@Id", criteria.Id);

				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					FetchObject(dr);
					// Loaded values skip the setter, so the rules are re-run to flag stored data
					// that breaks them, such as a description longer than 72 characters.
					ValidationRules.CheckRules();
					FetchChildren(dr);
                }
			}
		}

		private void FetchObject(SafeDataReader dr)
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
				// Reader errors become DataReaderException, with the cause kept.
				throw new DataReaderException(ex);
			}
		}
		private void FetchChildren(SafeDataReader dr) { }

		protected override void DataPortal_Insert()
        {	// insert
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
				ExecuteInsert(cn);
			}
		}

		private void ExecuteInsert(SqlConnection cn)
		{
			using (var cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "AddTabelaEspecie";

				AddInsertParameters(cm);

				try
				{
					cm.ExecuteNonQuery();
				}
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            }
		}

		private void AddInsertParameters(SqlCommand cm)
		{
            // Only the fields are sent, so the stored description is the trimmed value the setter
            // kept.
            cm.Parameters.AddWithValue("@Id", this._id);
            cm.Parameters.AddWithValue("@Descricao", this._descricao);
		}

        /// <summary>
        /// Any fetch failure other than a missing row is rethrown unchanged. A missing row leads to
        /// NewEspecie, then the description is set through the trimming setter, then Save runs and
        /// its returned instance replaces the local one. An empty descricao makes Save fail
        /// validation.
        /// </summary>
        public static Especie InsertIfNotExists(int id, string descricao)
        {
            Especie especie = null;

            try
            {
                especie = Especie.GetEspecie(id);
            }
            catch (DataPortalException csla_ex)
            {
                if (csla_ex.BusinessException is RowNotFoundException)
                {
                    especie = Especie.NewEspecie(id);
                    especie.Descricao = descricao;
                    especie = especie.Save();
                }
                else
                    throw;
            }

            return especie;
        }

        private void CheckDataBaseRules(SqlException ex)
        {
            // Error number 50000 yields the RegistroEditadoPorOutroUsuario message. A message
            // mentioning PK_TabelaEspecies yields the generic key message filled with this Id.
            // Anything else is rethrown, so the method never returns normally.
            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(SIVWinMensagens.MensagemErro.RegistroEditadoPorOutroUsuario);
            }
            else if (ex.Message.Contains("PK_TabelaEspecies"))
            {
                throw new DatabaseValidationException(String.Format(MensagemRestricao.PK_MensagemGenerica, this._id.ToString()));
            }
            else
            {
                throw ex;
            }
        }
		#endregion
	}
}
