using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIV.Library.UsuariosUgcBiometria
{
    /// <summary>
    /// ResponsavelTecnico (editable root object).<br/>
    /// This is a generated base class of <see cref="ResponsavelTecnico"/> business object.
    /// </summary>
    /// <remarks>
    /// This class is an item of <see cref="ResponsavelTecnicoList"/> collection.
    /// </remarks>
    [Serializable]
    public class ResponsavelTecnico : BusinessBase<ResponsavelTecnico>
    {
        #region Business Properties

        private int _id;

        /// <summary>
        /// Gets the ID.
        /// </summary>
        /// <value>The ID.</value>
        [System.ComponentModel.DataObjectField(true, true)]
        public int Id
        {
            get
            {
                return _id;
            }
        }

        private int _servicoId;

        /// <summary>
        /// Gets or sets the Servico Id.
        /// </summary>
        /// <value>The Servico Id.</value>
        public int ServicoId
        {
            get
            {
                return _servicoId;
            }
            set
            {
                if (!_servicoId.Equals(value))
                {
                    _servicoId = value;
                    PropertyHasChanged("ServicoId");
                }
            }
        }

        private string _cpf = string.Empty;

        /// <summary>
        /// Gets or sets the Cpf.
        /// </summary>
        /// <value>The Cpf.</value>
        public string Cpf
        {
            get
            {
                return _cpf;
            }
            set
            {
                if (value == null)
                    value = string.Empty;
                value = value.Trim();

                if (!_cpf.Equals(value))
                {
                    _cpf = value;
                    PropertyHasChanged("Cpf");
                }
            }
        }

        private string _nomeCompleto = string.Empty;

        /// <summary>
        /// Gets or sets the Nome Completo.
        /// </summary>
        /// <value>The Nome Completo.</value>
        public string NomeCompleto
        {
            get
            {
                return _nomeCompleto;
            }
            set
            {
                if (value == null)
                    value = string.Empty;
                value = value.Trim();

                if (!_nomeCompleto.Equals(value))
                {
                    _nomeCompleto = value;
                    PropertyHasChanged("NomeCompleto");
                }
            }
        }

        private string _perfil = string.Empty;

        /// <summary>
        /// Gets or sets the Perfil.
        /// </summary>
        /// <value>The Perfil.</value>
        public string Perfil
        {
            get
            {
                return _perfil;
            }
            set
            {
                if (value == null)
                    value = string.Empty;
                value = value.Trim();

                if (!_perfil.Equals(value))
                {
                    _perfil = value;
                    PropertyHasChanged("Perfil");
                }
            }
        }

        private string _crea = string.Empty;

        /// <summary>
        /// Gets or sets the Crea.
        /// </summary>
        /// <value>The Crea.</value>
        public string Crea
        {
            get
            {
                return _crea;
            }
            set
            {
                if (value == null)
                    value = string.Empty;
                value = value.Trim();

                if (!_crea.Equals(value))
                {
                    _crea = value;
                    PropertyHasChanged("Crea");
                }
            }
        }

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Validation Rules

        /// <summary>
        /// Adds the custom business rules.
        /// </summary>
        private void AddCustomRules()
		{
		}
        
        /// <summary>
        /// Adds the common business rules.
        /// </summary>
        private void AddCommonRules()
        {
			ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "Cpf");
			ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("Cpf", 14));
			ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "NomeCompleto");
			ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("NomeCompleto", 50));
			ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "Perfil");
			ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("Perfil", 2));
			ValidationRules.AddRule(Csla.Validation.CommonRules.StringRequired, "Crea");
			ValidationRules.AddRule(Csla.Validation.CommonRules.StringMaxLength, new Csla.Validation.CommonRules.MaxLengthRuleArgs("Crea", 10));
        }
        
        /// <summary>
        /// Allows to add custom business rules.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region Factory Methods
		
        protected ResponsavelTecnico()
        { /* Require use of factory methods */ }

		/// <summary>
		/// Cria um novo objeto <see cref="ResponsavelTecnico"/>.
		/// </summary>
		/// <returns>Uma referência ao objeto criado.</returns>
        public static ResponsavelTecnico New()
        {
            return DataPortal.Create<ResponsavelTecnico>();
        }
		/// <summary>
		/// Efetua a população do objeto <see cref="ResponsavelTecnico"/>.
		/// </summary>
		/// <param name="servicoId">Chave do objeto.</param>
		/// <param name="perfil">Chave do objeto.</param>
		/// <returns>Uma referência ao objeto preenchido, caso a chave informada seja válida.</returns>
		public static ResponsavelTecnico Get(int servicoId, SIV.Library.UsuariosBiometriaUgc.PerfisUsuarios perfil)
        {
            return DataPortal.Fetch<ResponsavelTecnico>(new Criteria(servicoId, SIV.Library.UsuariosBiometriaUgc.PerfilUsuarioListValue.GetCodigo(perfil)));
        }

        /// <summary>
        /// Deleta o objeto do banco de dados.
        /// </summary>
        /// <param name="servicoId">Chave do objeto ServicoId.</param>
        /// <param name="perfil">Chave do objeto Perfil.</param>
        public static void Delete(int servicoId, SIV.Library.UsuariosBiometriaUgc.PerfisUsuarios perfil)
        {
            DataPortal.Delete(new Criteria(servicoId, SIV.Library.UsuariosBiometriaUgc.PerfilUsuarioListValue.GetCodigo(perfil)));
        }

        /// <summary>
        /// Efetua a inserção ou atualização do objeto no banco de dados.
        /// </summary>
        public override ResponsavelTecnico Save()
        {
            return base.Save();
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Criteria for identifying object
        /// </summary>
        /// <remarks>
        /// Normally this will be a database primary key
        /// </remarks>
        [Serializable]
        protected class Criteria
        {
			public int ServicoId;
			public string Perfil;
            /// <summary>
            /// Factory Criteria Constructor
            /// </summary>
            public Criteria(int servicoId, string perfil)
            {
                ServicoId = servicoId;
				Perfil = perfil;
            }
        }
		
		/// <summary>
		/// Load default values for the <see cref="ResponsavelTecnico"/> object properties.
		/// </summary>
		[RunLocal]
		protected override void DataPortal_Create()
		{
			ValidationRules.CheckRules();
		}
        /// <summary>
        /// Loads a <see cref="ResponsavelTecnico"/> object from the database using the DataPortal.
        /// </summary>
        /// <param name="criteria">The Factory Criteria.</param>
        private void DataPortal_Fetch(Criteria criteria)
        {
            using (SqlConnection connection = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    connection.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(connection, ex);
                }
                ExecuteFetch(connection, criteria);
            }
        }
		
        /// <summary>
        /// Populates a <see cref="ResponsavelTecnico"/> object from the database, based on a filter criteria.
        /// </summary>
		/// <param name="cn">
		/// A connection to be used when loading object values from the database.
		/// </param>
        /// <param name="criteria">
        /// Objeto de condição da query (ServicoId, Perfil)
        /// </param>
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand command = cn.CreateCommand())
            {
                command.CommandType = System.Data.CommandType.StoredProcedure;
                command.CommandText = "GetResponsavelTecnico";
	            command.Parameters.AddWithValue("@ServicoId", criteria.ServicoId);
	            command.Parameters.AddWithValue("@Perfil", criteria.Perfil);

                using (SafeDataReader dr = new SafeDataReader(command.ExecuteReader()))
                {
                    FetchObject(dr);
					ValidationRules.CheckRules();
					FetchChildren(dr);
                }
            }
        }
		
        /// <summary>
        /// Loads the object properties from a data reader.
        /// </summary>
        /// <param name="dr">
        /// Data reader
        /// </param>
		private void FetchObject(SafeDataReader dr)
        {
            if (!dr.Read())
                throw new RowNotFoundException();
            
            try
            {
                _id = dr.GetInt32("Id");
                _servicoId = dr.GetInt32("ServicoId");
                _cpf = dr.GetString("Cpf");
                _nomeCompleto = dr.GetString("NomeCompleto");
                _perfil = dr.GetString("Perfil");
                _crea = dr.GetString("Crea");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }
		
        /// <summary>
        /// Loads the values of child objects from a data reader.
        /// </summary>
        /// <param name="dr">The reader instance.</param>
        private void FetchChildren(SafeDataReader dr)
        {
		}
		
		/// <summary>
		/// Insert an object inside the data base.
		/// </summary>
        protected override void DataPortal_Insert()
        {
            using (SqlConnection connection = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    connection.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(connection, ex);
                }
                ExecuteInsert(connection);
                UpdateChildren(connection);
            }
        }
		
        /// <summary>
        /// Inserts object inside database using a context connection as parameter.
        /// </summary>
		/// <param name="cn">
		/// A connection to be used when updating object values in the database.
		/// </param>
        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand command = cn.CreateCommand())
            {
                command.CommandType = System.Data.CommandType.StoredProcedure;
                command.CommandText = "AddResponsavelTecnico";
                
                AddInsertParameters(command);
                
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            	_id = (int) command.Parameters["@NewId"].Value;
            }
        }
        
        /// <summary>
        /// Creates all parameters that will be used on Add command.
        /// </summary>
        /// <param name="cm">SqlCommand that will be manipulated.</param>
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@ServicoId", _servicoId);
            cm.Parameters.AddWithValue("@Cpf", _cpf);
            cm.Parameters.AddWithValue("@NomeCompleto", _nomeCompleto);
            cm.Parameters.AddWithValue("@Perfil", _perfil);
            cm.Parameters.AddWithValue("@Crea", _crea);
        	cm.Parameters.Add("@NewId", System.Data.SqlDbType.Int);
        	cm.Parameters["@NewId"].Direction = System.Data.ParameterDirection.Output;
        }

        /// <summary>
        /// Method which executes a command to update the data in the DBMS.
        /// </summary>
        protected override void DataPortal_Update()
        {
            using (SqlConnection connection = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    connection.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(connection, ex);
                }
                
                if (IsDirty)
                {
                    ExecuteUpdate(connection);
                }
                UpdateChildren(connection);
            }
        }
        
        /// <summary>
        /// Execute the Criteria on the specified Sql Connection.
        /// </summary>
        /// <param name="cn">The Sql Connection Instance.</param>
        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand command = cn.CreateCommand())
            {
                command.CommandType = System.Data.CommandType.StoredProcedure;
                command.CommandText = "UpdateResponsavelTecnico";
                
                AddUpdateParameters(command);
                
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            }
        }
        
        /// <summary>
        /// Creates all parameters that will be used on Update command.
        /// </summary>
        /// <param name="cm">SqlCommand that will be manipulated.</param>
		private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@ServicoId", _servicoId);
            cm.Parameters.AddWithValue("@Cpf", _cpf);
            cm.Parameters.AddWithValue("@NomeCompleto", _nomeCompleto);
            cm.Parameters.AddWithValue("@Perfil", _perfil);
            cm.Parameters.AddWithValue("@Crea", _crea);
        }
		
        /// <summary>
        /// Updates all childs within the object.
        /// </summary>
		/// <param name="cn">The connection to be used on update.</param>
        private void UpdateChildren(SqlConnection cn)
        {
        }

        /// <summary>
        /// Self deletion.
        /// </summary>
        protected void DataPortal_DeleteSelf(int servicoId, SIV.Library.UsuariosBiometriaUgc.PerfisUsuarios perfil)
        {
            DataPortal_Delete(new Criteria(ServicoId, SIV.Library.UsuariosBiometriaUgc.PerfilUsuarioListValue.GetCodigo(perfil)));
        }
		
        /// <summary>
        /// Deletes the object on the database.
        /// </summary>
        /// <param name="criteria">The delete criteria.</param>
        private void DataPortal_Delete(Criteria criteria)
        {
            using (SqlConnection connection = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    connection.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(connection, ex);
                }
                ExecuteDelete(connection, criteria);
            }
        }
        
        /// <summary>
        /// Executes the delete command for the object.
        /// </summary>
        /// <param name="cn">SqlCommand to be used in the delete operation.</param>
        /// <param name="criteria">The delete criteria which idetifies the row to delete.</param>
        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand command = cn.CreateCommand())
            {
                command.CommandType = System.Data.CommandType.StoredProcedure;
                command.CommandText = "DeleteResponsavelTecnico";
                command.Parameters.AddWithValue("@ServicoId", criteria.ServicoId);
                command.Parameters.AddWithValue("@Perfil", criteria.Perfil);
                
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            }
        }
		//converter a exceção em mensagem de tela
        private void CheckDataBaseRules(SqlException ex)
        {
            if(ex.Number == 50000)
            {
                throw new DatabaseValidationException(ex.Message);
            }
            else
            {
                throw ex;
            }
        }

        #endregion
    }
}
