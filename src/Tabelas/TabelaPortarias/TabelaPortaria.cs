using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using PrincipalLibrary.Historicos;
using Csla;
using Csla.Data;
using Csla.Validation;
using OtimizaCsla;

namespace SIV.Library.Tabelas.TabelaPortarias
{
	/// <summary>
	/// Inspection fee table with a default fee, a maximum discount and optional per-vehicle-type
	/// fees; the whole graph is saved on one connection, parent first, then the child list.
	/// </summary>
	[Serializable]
	public class TabelaPortaria : HistoricoBusinessBase<TabelaPortaria>
	{
	    #region Atributos

        private int _id = default(int);
        private string _portaria = string.Empty;
        private string _regulamento = string.Empty;
        private string _descricao = string.Empty;
        private bool _situacao = default(bool);
        private decimal _descontoMaximo = default(decimal);
        private decimal _valor = default(decimal);
        private TabelaPortariaTipoVeiculoList _tipoVeiculoList;
        /// <summary>
        /// A fresh Guid is the object identity until a fetch replaces it with the stored
        /// RegistroId, so two new unsaved instances never compare equal.
        /// </summary>
        private Guid _registroId = Guid.NewGuid();
        /// <summary>
        /// Stays null until a fetch or save fills it; an update sends it back so the procedure can
        /// reject a row changed since it was read.
        /// </summary>
        private byte[] _registroVersao = null;

	    #endregion

	    #region Propriedades
        /// <summary>
        /// Retorna o valor do "Id"
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]        
        [NotNotifyPropertyChange]
	    public int Id
	    {
            get { return _id; }        
	    }
        /// <summary>
        /// Obtém ou define o valor do "Portaria"
        /// </summary>
        public string Portaria
        {
            get { return _portaria; }
            set
            {                
                // Null becomes empty and the value is trimmed before comparing, so setting " X "
                // over "X" marks nothing dirty.
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_portaria.Equals(value))
                {                    
                    _portaria = value;
                    PropertyHasChanged("Portaria");
                }
            }
        }
        /// <summary>
        /// Obtém ou define o valor do "Regulamento"
        /// </summary>
        public string Regulamento
        {
            get { return _regulamento; }
            set
            {                
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_regulamento.Equals(value))
                {                    
                    _regulamento = value;
                    PropertyHasChanged("Regulamento");
                }
            }
        }
        /// <summary>
        /// Obtém ou define o valor do "Descricao"
        /// </summary>
        public string Descricao
        {
            get { return _descricao; }
            set
            {                
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!_descricao.Equals(value))
                {                    
                    _descricao = value;
                    PropertyHasChanged("Descricao");
                }
            }
        }
        /// <summary>
        /// Obtém ou define o valor do "Situacao"
        /// </summary>
        [NotNotifyPropertyChange]
        public bool Situacao
        {
            get { return _situacao; }
            set
            {                
                if (!_situacao.Equals(value))
                {                    
                    _situacao = value;
                    PropertyHasChanged("Situacao");
                }
            }
        }
        /// <summary>
        /// Obtém o valor do "Situacao" como string
        /// </summary>
        public string SituacaoString
        {
            get
            {                
                if (_situacao) return "Ativo";                
                return "Desativado";
            }
        }
        /// <summary>
        /// Obtém ou define o valor do "DescontoMaximo"
        /// </summary>
        public decimal DescontoMaximo
        {
            get { return _descontoMaximo; }
            set
            {                
                if (!_descontoMaximo.Equals(value))
                {                    
                    _descontoMaximo = value;
                    PropertyHasChanged("DescontoMaximo");
                }
            }
        }
        /// <summary>
        /// Obtém ou define o valor do "Valor"
        /// </summary>
        public decimal Valor
        {
            get { return _valor; }
            set
            {                
                if (!_valor.Equals(value))
                {                    
                    _valor = value;
                    PropertyHasChanged("Valor");
                }
            }
        }
        /// <summary>
        /// Obtém ou define o valor do "TipoVeiculoList"
        /// </summary>
        [NotNotifyPropertyChange]
        public TabelaPortariaTipoVeiculoList TipoVeiculoList
        {
            get { return _tipoVeiculoList; }
            // Plain assignment with no dirty marking; IsDirty, IsValid, UtilizarValorPortaria and
            // UpdateChildren all read this list, so setting it to null breaks them.
            set { _tipoVeiculoList = value; }
        }
        /// <summary>
        /// Retorna o valor do "RegistroId"
        /// </summary>
        [NotNotifyPropertyChange]
        public Guid RegistroId
        {
            get { return _registroId; }
        }           
        /// <summary>
        /// Retorna o valor do "RegistroVersao"
        /// </summary>
        [NotNotifyPropertyChange]
        public byte[] RegistroVersao
        {
            get { return _registroVersao; }            
        }

	    #endregion

        #region Metodos

        /// <summary>
        /// Retorna o valor de identificação de um objeto
        /// </summary>        	    
	    protected override object GetIdValue()
	    {
            // Identity is RegistroId, not Id, because Id can be the same default 0 on several new
            // objects.
            return _registroId;
	    }

        #endregion

        #region Regras de Validação e Formatação

        #region Métodos que mantém as regras

        /// <summary>
        /// Adiciona regras específicas da instancia do objeto
        /// </summary>
        protected override void AddInstanceBusinessRules()
        {
            // Instance rule so it can read this object's _valor and _descontoMaximo directly
            // instead of going through the target.
            ValidationRules.AddInstanceRule(
                DescontoMaximoRule, "DescontoMaximo");
        }

        /// <summary>
        /// Adiciona de regras customizadas
        /// </summary>
        private void AddCustomRules()
		{            
		}
            
        /// <summary>
        /// Adiciona regras padrão (genericas)
        /// </summary>
        private void AddCommonRules()
        {
            // Required and length limits for the three text columns; lengths 20, 200 and 100 must
            // agree with the column sizes.
            ValidationRules.AddRule(new RuleHandler(CommonRules.StringRequired), "Portaria");
            ValidationRules.AddRule(new RuleHandler(CommonRules.StringMaxLength), new CommonRules.MaxLengthRuleArgs("Portaria", 20));
            ValidationRules.AddRule(new RuleHandler(CommonRules.StringRequired), "Regulamento");
            ValidationRules.AddRule(new RuleHandler(CommonRules.StringMaxLength), new CommonRules.MaxLengthRuleArgs("Regulamento", 200));
            ValidationRules.AddRule(new RuleHandler(CommonRules.StringRequired), "Descricao");
            ValidationRules.AddRule(new RuleHandler(CommonRules.StringMaxLength), new CommonRules.MaxLengthRuleArgs("Descricao", 100));
            // Both amounts are limited to 0.00 through 9999.99.
            ValidationRules.AddRule(new RuleHandler(CommonRules.DecimalMaxValue), new CommonRules.DecimalMaxValueRuleArgs("Valor", 9999.99M));
            ValidationRules.AddRule(new RuleHandler(CommonRules.DecimalMinValue), new CommonRules.DecimalMinValueRuleArgs("Valor", 0.00M));
            ValidationRules.AddRule(new RuleHandler(CommonRules.DecimalMaxValue), new CommonRules.DecimalMaxValueRuleArgs("DescontoMaximo", 9999.99M));
            ValidationRules.AddRule(new RuleHandler(CommonRules.DecimalMinValue), new CommonRules.DecimalMinValueRuleArgs("DescontoMaximo", 0.00M));
            // Changing Valor reruns the DescontoMaximo rules, so lowering the fee below an
            // existing discount marks the discount invalid (fee 10.00, discount 12.00 fails).
            ValidationRules.AddDependantProperty("Valor", "DescontoMaximo", true);
        }

        /// <summary>
        /// Adiciona as regras de validação 
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }
        #endregion

        #region Métodos que executam as regras

        private bool DescontoMaximoRule(object target, RuleArgs e)
        {
            // Equal values pass: a fee of 50.00 with a maximum discount of 50.00 is valid.
            if (_descontoMaximo > _valor)
            {
                e.Description = "O valor do desconto maximo não pode ser maior que o valor padrão da portaria";
                return false;
            }
            return true;
        }
             
        #endregion
        #endregion

        #region Autorizações

        /// <summary>
        /// Checa se o usuário pode obter um objeto
        /// </summary>
        /// <returns>Flag indicando se pode (true) ou não (false) obter um objeto</returns>
        public static bool CanGetObject()
        {
            return ApplicationContext.User.IsInRole("PortariaGet");
        }

        /// <summary>
        /// Checa se o usuário pode criar um novo objeto
        /// </summary>
        /// <returns>Flag indicando se pode (true) ou não (false) criar um novo objeto</returns>
        public static bool CanAddObject()
        {
            return ApplicationContext.User.IsInRole("PortariaAdd");
        }

        /// <summary>
        /// Checa se o usuário pode editar o objeto
        /// </summary>
        /// <returns>Flag indicando se pode (true) ou não (false) editar o objeto</returns>
        public static bool CanUpdateObject()
        {
            return ApplicationContext.User.IsInRole("PortariaUpdate");
        }

        /// <summary>
        /// Checa se o usuário pode remover um objeto
        /// </summary>
        /// <returns>Flag indicando se pode (true) ou não (false) remover um objeto</returns>
        public static bool CanDeleteObject()
        {
            return ApplicationContext.User.IsInRole("PortariaDelete");
        }

        #endregion

	    #region Construtores

		/// <summary>
		/// Construtor padrão
		/// </summary>
		protected TabelaPortaria()
		{}		

		#endregion
		
        #region Factory Methods

        #region New (business)

		/// <summary>
		/// Cria um novo objeto desse tipo
		/// </summary>        
		public static TabelaPortaria New(int id)
		{
			// Create runs locally and only stores the given id; no database call happens until
			// Save.
			return DataPortal.Create<TabelaPortaria>(new Criteria(id));
		}
		#endregion

        #region Get (criteria)

		/// <summary>
		/// Obtém um objeto existente nesse tipo através do seu identificador
		/// </summary>
		/// <param name="id">Id usado para identificar no objeto na base de dados</param>
        public static TabelaPortaria Get(int id)
		{
			return DataPortal.Fetch<TabelaPortaria>(new Criteria(id));
		}
		#endregion

        #region Delete (business)
        /// <summary>
        /// Apaga um objeto existente do tipo a partir de sua identificação única
        /// </summary>
        /// <param name="id">Identificado único do objeto no banco de dados</param>
        public static void Delete(int id)
		{
            DataPortal.Delete(new Criteria(id));
		}
		#endregion
        #endregion

        #region Data Access

        #region Create
        /// <summary>
        /// Prepara a criação de um novo objeto
        /// </summary>
        [RunLocal]
		private void DataPortal_Create(Criteria criteria)
		{               
			// The id comes from the caller, not the database, and is sent as-is on insert.
			_id = criteria.Id;
			_tipoVeiculoList = TabelaPortariaTipoVeiculoList.New();
            // Checked at once so required-text rules mark a new, empty object invalid before any
            // edit.
            ValidationRules.CheckRules();			
		}
		#endregion 

        #region Fetch
        /// <summary>
        /// Obtém um objeto do banco de dados
        /// </summary>
        /// <param name="criteria">Critério que determina qual objeto deve ser retornado</param>
        private void DataPortal_Fetch(Criteria criteria)
        {
            // limita o escopo da conexão
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // Wrapped so callers see a connection failure apart from query errors.
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }
        }

        /// <summary>
        /// Obtém um objeto do banco de dados
        /// </summary>
        /// <param name="cn">Objeto de conexão ativa com o banco</param>
        /// <param name="criteria">Critério que determina qual objeto deve ser retornado</param>
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            // usado para acessar o banco de dados
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "GetTabelaPortaria";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                // The procedure returns two result sets: the fee table row first, then its
                // per-vehicle-type rows.
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {                                        
                    // atribui o registro
                    FetchObject(dr);                    
                    // Rules are checked after the main row is loaded and before the list exists,
                    // so the overridden IsValid is not consulted here.
                    ValidationRules.CheckRules();

					// Must come after FetchObject, which consumed the first result set;
					// FetchChildren advances to the second one.
					FetchChildren(dr);
                }
            }
        }

        /// <summary>
        /// Carrega o objeto com os dados do banco de dados
        /// </summary>
        /// <param name="dr">DataReader com os dados</param>
        private void FetchObject(SafeDataReader dr)
        {
            // verifica se exite algum registro
            if (!dr.Read()) 
				throw new RowNotFoundException();

            try
            {
                _id = dr.GetInt32("Id");
                _portaria = dr.GetString("Portaria");
                _regulamento = dr.GetString("Regulamento");
                _descricao = dr.GetString("Descricao");
                _situacao = dr.GetBoolean("Situacao");
                _descontoMaximo = dr.GetDecimal("DescontoMaximo");
                _valor = dr.GetDecimal("Valor");
                _registroId = dr.GetGuid("RegistroId");
                // Read through the indexer and cast, so a DBNull in this column fails the cast and
                // surfaces as DataReaderException.
                _registroVersao = (byte[])dr["RegistroVersao"];
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
            dr.NextResult();
            _tipoVeiculoList = TabelaPortariaTipoVeiculoList.Get(dr);
        }

        #endregion 

        #region Insert

        protected override void DataPortal_Insert()
        {
            // limita o escopo da conexão
            // abre uma conexão com o banco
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
                // insere o novo objeto
                ExecuteInsert(cn);
				// Children are written after the parent row, on the same connection, so their rows
				// can refer to the parent.
				UpdateChildren(cn);
            }
        }

        /// <summary>
        /// Insere um novo objeto no banco de dados
        /// </summary>
        /// <param name="cn">Conexão ativa com o banco de dados</param>
        private void ExecuteInsert(SqlConnection cn)
        {
            // usado para acessar o banco de dados
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "AddTabelaPortaria";
                AddInsertParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();                
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules always throws, so the version read below is reached only
                    // on success.
                    CheckDataBaseRules(ex);                  
                }

                // The new timestamp returned by the procedure becomes the version for the next
                // update.
                _registroVersao =                     
                    (byte[])cm.Parameters["@NewRegistroVersao"].Value;                 
            }
        }

        /// <summary>
        /// Adiciona os parâmetros para inserir um novo objeto
        /// </summary>
        /// <param name="cm">Objeto de comando usado para inserir o objeto</param>
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Portaria", _portaria);
            cm.Parameters.AddWithValue("@Regulamento", _regulamento);
            cm.Parameters.AddWithValue("@Descricao", _descricao);
            cm.Parameters.AddWithValue("@Situacao", _situacao);
            cm.Parameters.AddWithValue("@DescontoMaximo", _descontoMaximo);
            cm.Parameters.AddWithValue("@Valor", _valor);
            cm.Parameters.AddWithValue("@RegistroId", _registroId);
            // Timestamp output parameter receives the row version the database generates.
            cm.Parameters.Add("@NewRegistroVersao", SqlDbType.Timestamp);
            cm.Parameters["@NewRegistroVersao"].Direction = ParameterDirection.Output;
        }

        #endregion

        #region Update
        protected override void DataPortal_Update()
        {
            // limita o escopo da conexão
            // abre uma conexão com o banco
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

                // base.IsDirty covers only this object's own fields; the overridden IsDirty would
                // also count the child list and could send an update with nothing changed.
                if(base.IsDirty)
                {
                    ExecuteUpdate(cn);                    
                }        

                // Runs even when the parent was not updated, so editing only vehicle-type fees
                // still saves them.
                UpdateChildren(cn);
            }            

        }

        /// <summary>
        /// Edita o objeto no banco de dados
        /// </summary>
        /// <param name="cn">Conexão ativa com o banco de dados</param>
        private void ExecuteUpdate(SqlConnection cn)
        {
            // usado para acessar o banco de dados
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "UpdateTabelaPortaria";
                AddUpdateParameters(cm);

                try
                {                
                    cm.ExecuteNonQuery();                    
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex); 
                }

                _registroVersao =                     
                    (byte[])cm.Parameters["@NewRegistroVersao"].Value;                
            }
        }

        /// <summary>
        /// Adiciona os parâmetros para editar o objeto
        /// </summary>
        /// <param name="cm">Objeto de comando usado para editar o objeto</param>
        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Portaria", _portaria);
            cm.Parameters.AddWithValue("@Regulamento", _regulamento);
            cm.Parameters.AddWithValue("@Descricao", _descricao);
            cm.Parameters.AddWithValue("@Situacao", _situacao);
            cm.Parameters.AddWithValue("@DescontoMaximo", _descontoMaximo);
            cm.Parameters.AddWithValue("@Valor", _valor);
            // The version read at fetch or last save; the procedure reports a mismatch as error
            // 50000.
            cm.Parameters.AddWithValue("@RegistroVersao", _registroVersao);
            cm.Parameters.Add("@NewRegistroVersao", SqlDbType.Timestamp);
            cm.Parameters["@NewRegistroVersao"].Direction = ParameterDirection.Output;
        }

        #endregion

        #region Update Childrens
        /// <summary>
        ///  Salva as modificações feitas no objeto que foram guardadas
        /// </summary>        
        private void UpdateChildren(SqlConnection cn)
        {
            // The list is set by FetchChildren, or empty by DataPortal_Create for a new object.
            _tipoVeiculoList.Update(cn, this);
        }

        #endregion        
        
        #region Delete Self


        /// <summary>
        /// Remove um objeto do banco de dados
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            // Reuses the static delete path with this object's Id.
            DataPortal_Delete(new Criteria(_id));

        }

        #endregion
        
        #region Delete (self)
        /// <summary>
        /// Remove uma determinada instancia do objeto do banco de dados
        /// </summary>        
        private void DataPortal_Delete(Criteria criteria)
        {
            // limita o escopo da conexão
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

        /// <summary>
        /// Remove uma determinada instancia do objeto do banco de dados
        /// </summary>
        /// <param name="cn">Conexão ativa com o banco de dados</param>
        /// <param name="criteria">Critério que determina qual objeto deve ser removido</param>
        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {        
            // usado para acessar o banco de dados
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "DeleteTabelaPortaria";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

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

        #endregion

        #region Save
        public override TabelaPortaria Save()
        {
            return base.Save();
        }

        #endregion

        #region Tratamento de erros
        /// <summary>
        /// Esse método irá tratar os erros que ocorrerem na interação com o banco de dados.
        /// Se nenhuma tratativa for apresentada aqui, a exceção será relançada.
        /// </summary>
        private void CheckDataBaseRules(SqlException ex)
        {
            // 50000 is the number SQL Server gives to RAISERROR calls with a message text; here it
            // means another user changed the row.
            if (ex.Number == 50000)
            {
                throw new DatabaseValidationException(SIVWinMensagens.MensagemErro.RegistroEditadoPorOutroUsuario);
            }
            else
            {
                // Rethrowing with "throw ex" resets the stack trace to this method.
                throw ex;//Não trata o erro		
            }
        }
        #endregion

        #endregion

        #region Criteria
        /// <summary>
        /// Representa o critério usado para buscar um objeto desse tipo no banco de dados
        /// </summary>
        [Serializable]
        protected class Criteria
        {            
            public int Id; 
			public Criteria(int id) 
			{ 				                
				Id = id; 
            }            
        }
        #endregion

        #region IsDirty/IsValid

        public override bool IsDirty
        {
            get
            {
                // Combined so a change only in vehicle-type fees still lets Save run.
                return base.IsDirty || _tipoVeiculoList.IsDirty;
            }
        }
       
        public override bool IsValid
        {
            get
            {
                // A single invalid vehicle-type row blocks Save of the whole table.
                return base.IsValid && _tipoVeiculoList.IsValid;
            }
        }

        #endregion        
        
        #region Metodos Auxiliares
        public bool UtilizarValorPortaria
        {
            // True when no per-type fees exist, so the default Valor applies to every vehicle.
            get { return _tipoVeiculoList.Count == 0; }
        }

        /// <summary>
        /// Returns the first matching type's fee, or the default Valor when none matches.
        /// </summary>
        public decimal ObterValorPorTipoVeiculo(int codigoTipoVeiculo)
        {                      
            foreach (var tipoVeiculoChild in TipoVeiculoList)
            {
                if (tipoVeiculoChild.TipoVeiculoId == codigoTipoVeiculo)
                {
                    return tipoVeiculoChild.Valor;
                }
            }
            return _valor;
        }

        public decimal ObterValorPorTipoVeiculoDescricao(string tipoVeiculo)
        {
            foreach (var tipoVeiculoChild in TipoVeiculoList)
            {
                // Name match ignores case through ToUpper; a null tipoVeiculo throws
                // NullReferenceException.
                if (tipoVeiculoChild.TipoVeiculoNome.ToUpper() == tipoVeiculo.ToUpper())
                {
                    return tipoVeiculoChild.Valor;
                }
            }
            return _valor;
        }

        /// <summary>
        /// Same lookup as the fee, falling back to the table's DescontoMaximo.
        /// </summary>
        public decimal ObterDescontoMaximoPorTipoVeiculo(int codigoTipoVeiculo)
        {            
            foreach (TabelaPortariaTipoVeiculoChild tipoVeiculoChild in TipoVeiculoList)
            {
                if (tipoVeiculoChild.TipoVeiculoId == codigoTipoVeiculo)
                {
                    return tipoVeiculoChild.DescontoMaximo;
                }
            }
            return _descontoMaximo;
        }

        public decimal ObterDescontoMaximoPorTipoVeiculoDescricao(string tipoVeiculo)
        {
            foreach (TabelaPortariaTipoVeiculoChild tipoVeiculoChild in TipoVeiculoList)
            {
                if (tipoVeiculoChild.TipoVeiculoNome.ToUpper() == tipoVeiculo.ToUpper())
                {
                    return tipoVeiculoChild.DescontoMaximo;
                }
            }
            return _descontoMaximo;
        }
        #endregion
    }
}
