/*
 * Stores free-text observations keyed by an id that the database generates, with full create,
 * fetch, update and delete support through the CSLA data portal. NewObservacao returns an empty,
 * still-invalid object. Save then runs DataPortal_Insert for new objects, DataPortal_Update for
 * existing ones and DataPortal_DeleteSelf for objects marked deleted. GetObservacao and
 * DeleteObservacao pass a Criteria with the id to the fetch and delete methods. Every SQL error in
 * insert, update or delete goes through CheckDataBaseRules.
 */
using System;
using System.Linq;
using System.Text;
using Csla.Validation;
using System.Data.SqlClient;
using Csla.Data;
using SIVWinMensagens;
using Csla;

namespace SIV.Library.Tabelas.TabelaObservacoes
{
    /// <summary>
    /// Representa uma observação no SIV
    /// </summary>
    [Serializable]
    public class Observacao : Csla.BusinessBase<Observacao>
    {
        private int _id = 0;
        private string _descricao = string.Empty;

        /// <summary>
        /// Retorna o código da observação
        /// </summary>
        [System.ComponentModel.DataObjectField(true, true)]
        public int Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Obtém ou define a descrição
        /// </summary>
        public string Descricao
        {
            get { return _descricao; }
            // Null becomes empty, but the value is otherwise stored exactly as given. Only a
            // changed value marks the object dirty and reruns rules.
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                if (!_descricao.Equals(value))
                {
                    _descricao = value;
                    this.PropertyHasChanged("Descricao");
                }
            }
        }

        protected override object GetIdValue()
        {
            return _id;
        }

        private void AddCustomRules()
        {
        }

        private void AddCommonRules()
        {
            // The only rule is that Descricao is required; there is no length limit here.
            ValidationRules.AddRule(CommonRules.StringRequired, "Descricao");
        }

        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

#region Construtor e Criação de Objetos

        private Observacao()
        { /* require use of factory methods */ }

        /// <summary>
        /// Cria uma nova instância da classe
        /// </summary>
        public static Observacao NewObservacao()
        {
            // No criteria is passed, so the data portal calls the parameterless DataPortal_Create
            // below.
            return Csla.DataPortal.Create<Observacao>();
        }

        /// <summary>
        /// Retorna informações baseado no id feito
        /// </summary>
        public static Observacao GetObservacao(int id)
        {
            return Csla.DataPortal.Fetch<Observacao>(new Criteria(id));
        }


        /// <summary>
        /// Deleta um registro na base de dados
        /// </summary>
        public static void DeleteObservacao(int id)
        {
            // Deletes by id without loading the record first. The non-generic call works because
            // the data portal finds the business type from the class that Criteria is nested in.
            Csla.DataPortal.Delete(new Criteria(id));
        }

        /// <summary>
        /// Runs in the caller's process. Checking rules on the empty Descricao leaves the new
        /// object invalid until a description is set.
        /// </summary>
        [RunLocal()]
        protected override void DataPortal_Create()
        {
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Serializable for the data portal. It is shared by the fetch and delete methods.
        /// </summary>
        [Serializable()]
        private class Criteria
        {
            public int Id;

            public Criteria(int id)
            {
                this.Id = id;
            }
        }


        private void DataPortal_Fetch(Criteria criteria)
        {
            // A failed Open becomes DatabaseConnectionException, and the connection is disposed on
            // every path.
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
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
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "GetTabelaObservacao";

                cm.Parameters.AddWithValue("@Id", criteria.Id);

                // The row is loaded before rules are checked, so the broken-rule state matches the
                // stored data.
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    FetchObject(dr);
                    ValidationRules.CheckRules();
                    FetchChildren(dr);
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            // Only the first row is read. No row raises RowNotFoundException.
            if (!dr.Read())
            {
                throw new RowNotFoundException();
            }
            // Reader failures are rethrown wrapped in DataReaderException.
            try
            {
                // Value properties
                _id = dr.GetInt32("Id");
                _descricao = dr.GetString("Descricao");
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
#region Insert/Update/Save

        protected override void DataPortal_Insert()
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }

                // The row is inserted first so _id holds the generated id before UpdateChildren
                // runs.
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "AddTabelaObservacao";

                AddInsertParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }

                // Reached only when ExecuteNonQuery succeeded, because CheckDataBaseRules always
                // throws. The output value is cast straight to int.
                _id = (int)cm.Parameters["@NewId"].Value;
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Descricao", _descricao);

            // The procedure returns the new identity through this output parameter; no @Id is sent
            // on insert.
            cm.Parameters.Add("@NewId", System.Data.SqlDbType.Int);
            cm.Parameters["@NewId"].Direction = System.Data.ParameterDirection.Output;
        }

		/// <summary>
		/// Save calls this for an object that is not new, such as one returned by GetObservacao or
		/// by an earlier Save.
		/// </summary>
		protected override void DataPortal_Update()
		{
			using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
			{
				try
				{
					cn.Open();
				}
				catch (Exception ex)
				{
					throw new DatabaseConnectionException(cn, ex);
				}

				// A clean object skips the update statement entirely. UpdateChildren still runs.
				if (IsDirty)
				{
					ExecuteUpdate(cn);
				}

                UpdateChildren(cn);
			}
		}

		private void ExecuteUpdate(SqlConnection cn)
		{
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "UpdateTabelaObservacao";
                AddUpdateParameters(cm);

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

		private void AddUpdateParameters(SqlCommand cm)
		{
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Descricao", _descricao);
        }

        private void UpdateChildren(SqlConnection cn)
        {
        }

        #endregion


        #region Delete

        /// <summary>
        /// Save on an object marked for deletion arrives here and reuses the criteria-based delete
        /// with the current _id.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new Criteria(_id));
        }

        /// <summary>
        /// Reached directly from DeleteObservacao, or through DataPortal_DeleteSelf.
        /// </summary>
        private void DataPortal_Delete(Criteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }

                ExecuteDelete(cn, criteria);
            }
        }

        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "DeleteTabelaObservacao";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // Delete failures go through the same mapping as insert and update failures.
                    CheckDataBaseRules(ex);
                }
            }
        }

        private void CheckDataBaseRules(SqlException ex)
        {
            // For insert, update and delete alike, SqlException number 50000 becomes
            // MensagemErro.RegistroEditadoPorOutroUsuario.
            if (ex.Number == 50000)
                throw new DatabaseValidationException(MensagemErro.RegistroEditadoPorOutroUsuario);
            // A message naming PK_TabelaObservacoes produces MensagemRestricao.PK_MensagemGenerica
            // with _id as the format argument.
            if (ex.Message.Contains("PK_TabelaObservacoes")) 
                throw new DatabaseValidationException(string.Format(MensagemRestricao.PK_MensagemGenerica, this._id.ToString()));

            // All other SqlExceptions are rethrown.
            throw ex;
        }

#endregion
    }
}
