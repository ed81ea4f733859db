using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;

namespace SIV.Library.NaoConformidades
{
	/// <summary>
	/// One non-conformity item of an inspection, kept as a CSLA child and saved through stored
	/// procedures on the parent's connection.
	/// </summary>
	[Serializable()]
	public class NaoConformidadeChild : BusinessBase<NaoConformidadeChild>
	{
		#region Atributos e associados

        private int _id;
        private int _inspecaoId;
        private int _ordem;
        private string _grupoCodigo = String.Empty;
        private string _grupoDescricao = String.Empty;
        private string _elementoCodigo = String.Empty;
        private string _elementoDescricao = String.Empty;
        private string _naoConformidadeCodigo = String.Empty;
        private string _naoConformidadeDescricao = String.Empty;
        private string _descricaoAdicional = String.Empty;
        private double _valor = 0;
        private Guid _tempId = Guid.NewGuid();
		#endregion

		#region Propriedades

        /// <summary>
        /// Obtém Id (Key)
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public int Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Obtém e define InspecaoId (CHAVE ESTRANGEIRA)
        /// </summary>
        public int InspecaoId
        {
            get { return _inspecaoId; }
            set
            {
                if (_inspecaoId != value)
                {
                    _inspecaoId = value;
                    PropertyHasChanged("InspecaoId");
                }
            }
        }

        /// <summary>
        /// Define a ordem na lista(grid)
        /// </summary>
        public int Ordem
        {
            get { return _ordem; }
            set
            {
                if (_ordem != value)
                {
                    _ordem = value;
                    PropertyHasChanged("Ordem");
                }
            }
        }

        /// <summary>
        /// Obtém GrupoCodigo
        /// </summary>
        public string GrupoCodigo
        {
            get { return _grupoCodigo; }
            set
            {
                // A null is turned into an empty string before the comparison with the current
                // value.
                if (value == null) 
                    value = String.Empty;

                if (!_grupoCodigo.Equals(value))
                {
                    PropertyHasChanged("GrupoCodigo");
                }
            }
        }

        /// <summary>
        /// Obtém e define GrupoCodigo
        /// </summary>
        public string DefinirGrupoCodigo
        {
            get { return _grupoCodigo; }
            set
            {
                // A null becomes an empty string, so Equals never runs on null and the stored
                // strings stay non-null for the database parameters.
                if (value == null)
                    value = String.Empty;

                if (!_grupoCodigo.Equals(value))
                {
                    _grupoCodigo = value;
                    PropertyHasChanged("GrupoCodigo");
                }
            }
        }

        /// <summary>
        /// Obtém GrupoDescricao
        /// </summary>
        public string GrupoDescricao
        {
            get { return _grupoDescricao; }
            set
            {
                if (value == null)
                    value = String.Empty;

                if (!_grupoDescricao.Equals(value))
                {
                    PropertyHasChanged("GrupoDescricao");
                }
            }
        }

        /// <summary>
        /// Obtém e define GrupoDescricao
        /// </summary>
        public string DefinirGrupoDescricao
        {
            get { return _grupoDescricao; }
            set
            {
                if (value == null)
                    value = String.Empty;

                if (!_grupoDescricao.Equals(value))
                {
                    _grupoDescricao = value;
                    PropertyHasChanged("GrupoDescricao");
                }
            }
        }

        /// <summary>
        /// Obtém ElementoCodigo
        /// </summary>
        public string ElementoCodigo
        {
            get { return _elementoCodigo; }
            set
            {
                if (value == null)
                    value = String.Empty;

                if (!_elementoCodigo.Equals(value))
                {
                    PropertyHasChanged("ElementoCodigo");
                }
            }
        }

        /// <summary>
        /// Obtém e define ElementoCodigo
        /// </summary>
        public string DefinirElementoCodigo
        {
            get { return _elementoCodigo; }
            set
            {
                if (value == null)
                    value = String.Empty;

                if (!_elementoCodigo.Equals(value))
                {
                    _elementoCodigo = value;
                    PropertyHasChanged("ElementoCodigo");
                }
            }
        }

        /// <summary>
        /// Obtém ElementoDescricao
        /// </summary>
        public string ElementoDescricao
        {
            get { return _elementoDescricao; }
            set
            {
                if (value == null)
                    value = String.Empty;

                if (!_elementoDescricao.Equals(value))
                {
                    PropertyHasChanged("ElementoDescricao");
                }
            }
        }

        /// <summary>
        /// Obtém e define ElementoDescricao
        /// </summary>
        public string DefinirElementoDescricao
        {
            get { return _elementoDescricao; }
            set
            {
                if (value == null)
                    value = String.Empty;

                if (!_elementoDescricao.Equals(value))
                {
                    _elementoDescricao = value;
                    PropertyHasChanged("ElementoDescricao");
                }
            }
        }

        /// <summary>
        /// Obtém NaoConformidadeCodigo
        /// </summary>
        public string NaoConformidadeCodigo
        {
            get { return _naoConformidadeCodigo; }
            set
            {
                if (value == null)
                    value = String.Empty;

                if (!_naoConformidadeCodigo.Equals(value))
                {
                    PropertyHasChanged("NaoConformidadeCodigo");
                }
            }
        }

        /// <summary>
        /// Obtém e define NaoConformidadeCodigo
        /// </summary>
        public string DefinirNaoConformidadeCodigo
        {
            get { return _naoConformidadeCodigo; }
            set
            {
                if (value == null)
                    value = String.Empty;

                if (!_naoConformidadeCodigo.Equals(value))
                {
                    _naoConformidadeCodigo = value;
                    PropertyHasChanged("NaoConformidadeCodigo");
                }
            }
        }

        /// <summary>
        /// Obtém NaoConformidadeDescricao
        /// </summary>
        public string NaoConformidadeDescricao
        {
            get { return _naoConformidadeDescricao; }
            set
            {
                if (value == null)
                    value = String.Empty;

                if (!_naoConformidadeDescricao.Equals(value))
                {
                    PropertyHasChanged("NaoConformidadeDescricao");
                }
            }
        }

        /// <summary>
        /// Obtém e define NaoConformidadeDescricao
        /// </summary>
        public string DefinirNaoConformidadeDescricao
        {
            get { return _naoConformidadeDescricao; }
            set
            {
                if (value == null)
                    value = String.Empty;

                if (!_naoConformidadeDescricao.Equals(value))
                {
                    _naoConformidadeDescricao = value;
                    PropertyHasChanged("NaoConformidadeDescricao");
                }
            }
        }

        /// <summary>
        /// Obtém DescricaoAdicional
        /// </summary>
        public string DescricaoAdicional
        {
            get { return _descricaoAdicional; }
            set
            {
                if (value == null)
                    value = String.Empty;

                if (!_descricaoAdicional.Equals(value))
                {
                    _descricaoAdicional = value;
                    PropertyHasChanged("DescricaoAdicional");
                }
            }
        }

        /// <summary>
        /// Definir o valor desta não conformidade
        /// </summary>
        public double Valor
        {
            get { return _valor; }
            set
            {
                if (_valor != value)
                {
                    _valor = value;
                    PropertyHasChanged("Valor");
                }
            }
        }
		#endregion

		#region Business Methods

        ///<summary>
        /// Retorna o valor que identifica o objeto.
        ///</summary>
        protected override object GetIdValue()
        {
            // While new, the Id is still 0, so a per-instance Guid keeps unsaved items distinct in
            // the list. After saving, the database Id is used.
            if (base.IsNew)
                return _tempId;
            return _id;
        }

        /// <summary>
        /// Obtém um Id que corresponde ao tempId (antes de salvar) ou 
        /// Id após foi salvo(evitar id zero)
        /// </summary>
        public object GetId
        {
            // Exposes the same identity as GetIdValue, so callers never see a shared zero Id for
            // unsaved items.
            get
            {
                if (base.IsNew)
                    return _tempId;
                return _id;
            }
        }

		/// <summary>
		/// Validações personalizadas
		/// </summary>
        private void AddCustomRules()
        {
        }

        /// <summary>
        /// Validações comuns para o objeto
        /// </summary>
        private void AddCommonRules()
        {
            ValidationRules.AddRule(CommonRules.StringRequired, "GrupoCodigo");
            // The length limits follow the table column sizes. Longer values make the object
            // invalid before saving.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("GrupoCodigo", 10));    //Máximo de caracteres para o campo Text ou Varchar na tabela = 10

            ValidationRules.AddRule(CommonRules.StringRequired, "GrupoDescricao");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("GrupoDescricao", 50)); //Máximo de caracteres para o campo Text ou Varchar na tabela = 50

            ValidationRules.AddRule(CommonRules.StringRequired, "ElementoCodigo");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("ElementoCodigo", 10));    //Máximo de caracteres para o campo Text ou Varchar na tabela = 10

            ValidationRules.AddRule(CommonRules.StringRequired, "ElementoDescricao");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("ElementoDescricao", 255)); //Máximo de caracteres para o campo Text ou Varchar na tabela = 255

            ValidationRules.AddRule(CommonRules.StringRequired, "NaoConformidadeCodigo");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NaoConformidadeCodigo", 10));    //Máximo de caracteres para o campo Text ou Varchar na tabela = 10

            // NaoConformidadeDescricao has no length rule, only a required check.
            ValidationRules.AddRule(CommonRules.StringRequired, "NaoConformidadeDescricao");
        }

        /// <summary>
        /// Método para aplicar regras de validação para este objeto
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }
		#endregion

		#region Factory Methods & Constructor

        /// <summary>
        /// Construtor
        /// </summary>
        internal static NaoConformidadeChild New()
        {
            return new NaoConformidadeChild();
        }

        /// <summary>
        /// Busca o objeto do datareader SafeDataReader
        /// </summary>
        internal static NaoConformidadeChild Get(SafeDataReader dr)
        {
            return new NaoConformidadeChild(dr);
        }

        /// <summary>
        /// Construtor
        /// </summary>
        private NaoConformidadeChild()
        {
            MarkAsChild();
            // Rules are checked at once, so a new item starts invalid until its required codes and
            // descriptions are filled.
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Busca o objeto do datareader SafeDataReader
        /// </summary>
        private NaoConformidadeChild(SafeDataReader dr)
        {
            MarkAsChild();
            Fetch(dr);
        }

        /// <summary>
        /// Busca o objeto do datareader SafeDataReader
        /// </summary>
        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            // The object is marked old before the rules are checked, so a loaded item is neither
            // new nor dirty, and its rules see the loaded values.
            this.MarkOld();
            ValidationRules.CheckRules();
            FetchChildren(dr);
        }

        /// <summary>
        /// Busca as informações básicas do SafeDataReader
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            // The column names must match the result set. SafeDataReader turns null columns into 0
            // or an empty string.
            _id = dr.GetInt32("Id");
            _inspecaoId = dr.GetInt32("InspecaoId");
            _ordem = dr.GetInt32("Ordem");
            _grupoCodigo = dr.GetString("GrupoCodigo");
            _grupoDescricao = dr.GetString("GrupoDescricao");
            _elementoCodigo = dr.GetString("ElementoCodigo");
            _elementoDescricao = dr.GetString("ElementoDescricao");
            _naoConformidadeCodigo = dr.GetString("NaoConformidadeCodigo");
            _naoConformidadeDescricao = dr.GetString("NaoConformidadeDescricao");
            _descricaoAdicional = dr.GetString("DescricaoAdicional");
        }

        /// <summary>
        /// Método para buscar objetos filhos
        /// </summary>
        private void FetchChildren(SafeDataReader dr)
        {
        }
		#endregion

		#region Data Access - Insert, Update, Delete

        /// <summary>
        /// Inclui o objeto na base de dados e os atributos da instância.
        /// </summary>
        internal void Insert(SqlConnection cn, NaoConformidadeList parent)
        {
            // A clean item is skipped, so an unchanged new item is never inserted.
            if (!this.IsDirty)
                return;

            ExecuteInsert(cn, parent);
            // Marking the item old after the insert switches GetIdValue from the temporary Guid to
            // the database Id.
            this.MarkOld();
            
            //somente use se desejar atualizar os objetos filhos com os Ids gerados na base de dados, por exemplo, se o objeto master recebeu um Identity gerado na base de dados 
            UpdateChildren(cn);
        }

        /// <summary>
        /// Método que é invocado para incluir um registro no banco de dados
        /// </summary>
        private void ExecuteInsert(SqlConnection cn, NaoConformidadeList parent)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "AddNaoConformidade";
                AddInsertParameters(cm, parent);
                cm.ExecuteNonQuery();

                // The id is read only after ExecuteNonQuery, when the stored procedure has filled
                // the output parameter.
                _id = (int)cm.Parameters["@NewId"].Value;
            }
        }

        /// <summary>
        /// Método que é invocado para passar os parâmetros do método insert
        /// </summary>
        private void AddInsertParameters(SqlCommand cm, NaoConformidadeList parent)
        {
            cm.Parameters.AddWithValue("@InspecaoId", _inspecaoId);
            cm.Parameters.AddWithValue("@Ordem", _ordem);
            cm.Parameters.AddWithValue("@GrupoCodigo", _grupoCodigo);
            cm.Parameters.AddWithValue("@GrupoDescricao", _grupoDescricao);
            cm.Parameters.AddWithValue("@ElementoCodigo", _elementoCodigo);
            cm.Parameters.AddWithValue("@ElementoDescricao", _elementoDescricao);
            cm.Parameters.AddWithValue("@NaoConformidadeCodigo", _naoConformidadeCodigo);
            cm.Parameters.AddWithValue("@NaoConformidadeDescricao", _naoConformidadeDescricao);
            cm.Parameters.AddWithValue("@DescricaoAdicional", _descricaoAdicional);
            // Reprovado is always sent as true for every stored item.
            cm.Parameters.AddWithValue("@Reprovado", true);

            // Output parameter through which AddNaoConformidade returns the generated identity.
            SqlParameter newId = new SqlParameter();
            newId.ParameterName = "@NewId";
            newId.DbType = System.Data.DbType.Int32;
            newId.Direction = System.Data.ParameterDirection.Output;
            cm.Parameters.Add(newId);
        }

        /// <summary>
        /// Atualizar os atributos da instância da classe na base de dados.
        /// </summary>
        internal void Update(SqlConnection cn, NaoConformidadeList parent)
        {
            if (!this.IsDirty)
                return;

            if (base.IsDirty)
            {
                ExecuteUpdate(cn, parent);
                this.MarkOld();
            }

            //somente use se desejar atualizar os objetos filhos
            UpdateChildren(cn);
        }

        /// <summary>
        /// Método que é invocado para realizar o Update na base de dados.
        /// </summary>
        private void ExecuteUpdate(SqlConnection cn, NaoConformidadeList parent)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "UpdateNaoConformidade";
                AddUpdateParameters(cm, parent);
                cm.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Método que é invocado para passar os parâmetros do método update
        /// </summary>
        private void AddUpdateParameters(SqlCommand cm, NaoConformidadeList parent)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@InspecaoId", _inspecaoId);
            cm.Parameters.AddWithValue("@Ordem", _ordem);
            cm.Parameters.AddWithValue("@GrupoCodigo", _grupoCodigo);
            cm.Parameters.AddWithValue("@GrupoDescricao", _grupoDescricao);
            cm.Parameters.AddWithValue("@ElementoCodigo", _elementoCodigo);
            cm.Parameters.AddWithValue("@ElementoDescricao", _elementoDescricao);
            cm.Parameters.AddWithValue("@NaoConformidadeCodigo", _naoConformidadeCodigo);
            cm.Parameters.AddWithValue("@NaoConformidadeDescricao", _naoConformidadeDescricao);
            cm.Parameters.AddWithValue("@DescricaoAdicional", _descricaoAdicional);
            cm.Parameters.AddWithValue("@Reprovado", true);
        }

        /// <summary>
        /// Método para atualizar os objetos filhos
        /// </summary>
        private void UpdateChildren(SqlConnection cn)
        {
        }

        /// <summary>
        /// Método que deleta este objeto no banco de dados.
        /// </summary>
        internal void DeleteSelf(SqlConnection cn)
        {
            if (!this.IsDirty)
                return;

            // A new item was never stored, so there is nothing to delete.
            if (base.IsNew)
                return;

            ExecuteDelete(cn);
            // Marking the item new after the delete makes a later save insert it again rather than
            // update a missing row.
            this.MarkNew();
        }

        /// <summary>
        /// Método que é invocado para deletar na base de dados.
        /// </summary>
        private void ExecuteDelete(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "DeleteNaoConformidade";
                cm.Parameters.AddWithValue("@Id", _id);
                cm.ExecuteNonQuery();
            }
        }
		#endregion
	}
}
