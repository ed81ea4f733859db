using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;



namespace SIV.Library.Tabelas.TabelaPortarias
{
    /// <summary>
    /// Fee and maximum discount for one vehicle type within a fee table; the pair PortariaId and
    /// TipoVeiculoId identifies the row.
    /// </summary>
    [Serializable()]
	public class TabelaPortariaTipoVeiculoChild : BusinessBase<TabelaPortariaTipoVeiculoChild>
	{       
		
	    #region Atributos

		private int _portariaId = default(int);
		private int _tipoVeiculoId = default(int);
		private string _tipoVeiculoNome = string.Empty;
		private decimal _valor = default(decimal);
		private decimal _descontoMaximo = default(decimal);

	    #endregion

	    #region Propriedades
		#region Id/ChildKeys

        /// <summary>
        /// Retorna o valor do "PortariaId"
        /// </summary>     	
		[System.ComponentModel.DataObjectField(true, false)]
        public int PortariaId
       	{
            get { return _portariaId; }       
        }
        /// <summary>
        /// Retorna o valor do "TipoVeiculoId"
        /// </summary>     
		[System.ComponentModel.DataObjectField(true, false)]		
		public int TipoVeiculoId
       	{
            get { return _tipoVeiculoId; }       
        }
		/// <summary>
		/// Retorna o valor do TipoVeiculoNome"
		/// </summary>
		public string TipoVeiculoNome
		{
			get { return _tipoVeiculoNome; }
		}
		#endregion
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
        #endregion

        #region Metodos

        /// <summary>
        /// Retorna o valor de identificação de um objeto
        /// </summary>
        protected override object GetIdValue()
        {
            // Composite key, e.g. fee table 3 and vehicle type 7 give "3:7".
            return string.Format("{0}:{1}", _portariaId, _tipoVeiculoId);
        }

        #endregion

        #region Regras de Validação e Formatação

        #region Métodos que mantém as regras

        /// <summary>
        /// Adiciona regras específicas da instancia do objeto
        /// </summary>
        protected override void AddInstanceBusinessRules()
        {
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
            ValidationRules.AddRule(new RuleHandler(CommonRules.DecimalMaxValue), new CommonRules.DecimalMaxValueRuleArgs("Valor", 9999.99M));
            ValidationRules.AddRule(new RuleHandler(CommonRules.DecimalMinValue), new CommonRules.DecimalMinValueRuleArgs("Valor", 0.00M));
            ValidationRules.AddRule(new RuleHandler(CommonRules.DecimalMaxValue), new CommonRules.DecimalMaxValueRuleArgs("DescontoMaximo", 9999.99M));
            ValidationRules.AddRule(new RuleHandler(CommonRules.DecimalMinValue), new CommonRules.DecimalMinValueRuleArgs("DescontoMaximo", 0.00M));
            // As in the parent, changing Valor rechecks DescontoMaximo, so a discount above the
            // type's fee is invalid.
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
            // Compared with this row's own Valor, not the parent's default fee.
            if (_descontoMaximo > _valor)
            {
                e.Description = "O valor do desconto maximo não pode ser maior que o valor padrão da portaria";
                return false;
            }
            return true;
        }
             
        #endregion
        #endregion        

		#region Construtores

		/// <summary>
		/// Construtor padrão
		/// </summary>
		private TabelaPortariaTipoVeiculoChild(int portariaId, int tipoVeiculoId, string tipoVeiculoNome)
	    {            
		    _portariaId = portariaId;
			_tipoVeiculoId = tipoVeiculoId;
			_tipoVeiculoNome = tipoVeiculoNome;
			MarkAsChild();
			// New rows start at 0.00 for both amounts and so pass every rule.
			ValidationRules.CheckRules();           
        }		

		#endregion
		
        #region Factory Methods

        public static TabelaPortariaTipoVeiculoChild New(int portariaId, int tipoVeiculoId, string tipoVeiculoNome)
        {
            return new TabelaPortariaTipoVeiculoChild(portariaId, tipoVeiculoId, tipoVeiculoNome);            
        }
        
        internal static TabelaPortariaTipoVeiculoChild Get(SafeDataReader dr)
        {
            return new TabelaPortariaTipoVeiculoChild(dr);            
        }

        #endregion

        #region Data Access

        private TabelaPortariaTipoVeiculoChild(SafeDataReader dr)
        {
            MarkAsChild();
            Fetch(dr);
        }

        private void Fetch(SafeDataReader dr)
        {
            // atribui o registro
            FetchObject(dr);

            // Marked old before the check, so a loaded row counts as existing and clean.
            MarkOld();
            ValidationRules.CheckRules();

            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            _portariaId = dr.GetInt32("PortariaId");
            _tipoVeiculoId = dr.GetInt32("TipoVeiculoId");
			_tipoVeiculoNome = dr.GetString("TipoVeiculoNome");
            _valor = dr.GetDecimal("Valor");
            _descontoMaximo = dr.GetDecimal("DescontoMaximo");
        }		
        
        private void FetchChildren(SafeDataReader dr)
        {
            
        }


        
         /// <summary>
        /// Salva as modificações feitas no objeto na coleção pai
        /// </summary>
        internal void Insert(SqlConnection cn, TabelaPortaria parent)
        {
            // Inserts only dirty rows; a clean new row is skipped and never written.
            if (!IsDirty) return;

            ExecuteInsert(cn, parent);
            // After insert the row is old, so a later save updates it instead of inserting again.
            MarkOld();
            UpdateChildren(cn);
        }

        /// <summary>
        /// Insere o objeto na coleção pai
        /// </summary>
        ///<param name="cn">Conexão ativa com o banco de dados</param>
        ///<param name="parent">Instancia do pai da coleção</param>
        private void ExecuteInsert(SqlConnection cn, TabelaPortaria parent)
        {
            // usado para acessar o banco de dados
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "AddTabelaPortariaTipoVeiculo";
                AddInsertParameters(cm, parent);
                cm.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Adiciona os parâmetros para inserir um novo objeto
        /// </summary>
        /// <param name="cm">Objeto de comando usado para inserir o objeto</param>
        ///<param name="parent">Instancia do pai da coleção</param>
        private void AddInsertParameters(SqlCommand cm, TabelaPortaria parent)
        {
            // Especificando parametros de acesso a colecao pai
            cm.Parameters.AddWithValue("@PortariaId", _portariaId);
            cm.Parameters.AddWithValue("@TipoVeiculoId", _tipoVeiculoId);
            cm.Parameters.AddWithValue("@Valor", _valor);
            cm.Parameters.AddWithValue("@DescontoMaximo", _descontoMaximo);
        }
        
        /// <summary>
        /// Salva as modificações feitas no objeto na coleção pai
        /// </summary>
        internal void Update(SqlConnection cn, TabelaPortaria parent)
        {
            if (!IsDirty) return;

            // base.IsDirty separates own field changes; this row has no children of its own.
            if (base.IsDirty)
            {
                ExecuteUpdate(cn, parent);
                MarkOld();
            }

            UpdateChildren(cn);
        }
        /// <summary>
        /// Edita o objeto na coleção pai
        /// </summary>
        ///<param name="cn">Conexão ativa com o banco de dados</param>
        ///<param name="parent">Instancia do pai da coleção</param>
        private void ExecuteUpdate(SqlConnection cn, TabelaPortaria parent)
        {
            // usado para acessar o banco de dados
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "UpdateTabelaPortariaTipoVeiculo";
                AddUpdateParameters(cm, parent);

                cm.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Adiciona os parâmetros para editar o objeto
        /// </summary>
        /// <param name="cm">Objeto de comando usado para editar o objeto</param>
        ///<param name="parent">Instancia do pai da coleção</param>
        private void AddUpdateParameters(SqlCommand cm, TabelaPortaria parent)
        {
            // Especificando parametros de acesso a colecao pai
            cm.Parameters.AddWithValue("@PortariaId", _portariaId);
            cm.Parameters.AddWithValue("@TipoVeiculoId", _tipoVeiculoId);
            cm.Parameters.AddWithValue("@Valor", _valor);
            cm.Parameters.AddWithValue("@DescontoMaximo", _descontoMaximo);
        }

        #region Update Childrens
        /// <summary>
        ///  Salva as modificações feitas no objeto que foram guardadas
        /// </summary>
        /// <param name="cn">Conexão ativa com o banco de dados</param>
        private void UpdateChildren(SqlConnection cn)
        {
            
        }
        #endregion

       /// <summary>
        /// Remove um objeto do banco de dados
        /// </summary>
        ///<param name="cn">Conexão ativa com o banco de dados</param>
        internal void DeleteSelf(SqlConnection cn)
        {
            // A clean row returns here even when marked deleted, so it is not removed from the
            // database.
            if (!IsDirty) return;

            // se estou novo então não faço nada
            if (IsNew) return;

            ExecuteDelete(cn);
            // After delete the row counts as new, so saving it again would insert it.
            MarkNew();                                   
        }       

        /// <summary>
        /// Remove um objeto do banco de dados
        /// </summary>
        ///<param name="cn">Conexão ativa com o banco de dados</param>
        private void ExecuteDelete(SqlConnection cn)
        {
            // usado para acessar o banco de dados
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "DeleteTabelaPortariaTipoVeiculo";
                cm.Parameters.AddWithValue("@PortariaId", _portariaId);
 				cm.Parameters.AddWithValue("@TipoVeiculoId", _tipoVeiculoId);
                cm.ExecuteNonQuery();
            }
        }


        #endregion        
     }
}
