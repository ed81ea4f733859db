using System;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;

using PrincipalLibrary.Historicos;

using COMMON = OtimizaCoreSF;


namespace SIV.Library.Recebimentos
{
    /// <summary>
    /// Tabela: <see cref="RecebimentoItemChild"/>.
    /// Classe respectiva ao objeto de negócio <b>RecebimentoItem</b>.<br></br>
    /// </summary>
    [Serializable()]
    public class RecebimentoItemChild : HistoricoBusinessBase<RecebimentoItemChild>
    {
        #region - Eventos -
        
        #endregion

        #region - Atributos Virtuais -
        /// <summary>
        /// Name under which this object's changes are recorded in the change history; it differs
        /// from the class name, so history entries read as RecebimentoItem.
        /// </summary>
        public override string HistoryLogObjectName
        {
            get { return "RecebimentoItem"; }
        }
        
        
        #endregion

        #region - Variáveis Locais -

        #region Campos

        private int _id = 0;
        [System.ComponentModel.DataObjectField(true, true)]
        /// <summary>
        /// Campo: Id.<br></br>
        /// </summary>
        public int Id { get { return _id; } }
        
        
        private int _servicoId = 0;
        /// <summary>
        /// Campo: ServicoId.<br></br>
        /// </summary>
        public int ServicoId
        {
            get { return _servicoId; }
            set
            {
                // Each setter only marks the object dirty when the value really changes, so
                // assigning the same value again never triggers a save.
                if (!this._servicoId.Equals(value))
                {
                    this._servicoId = value;
                    PropertyHasChanged("ServicoId");
                }
            }
        }
        
        
        private decimal _valor = 0;
        /// <summary>
        /// Campo: Valor.<br></br>
        /// </summary>
        public decimal Valor
        {
            get { return _valor; }
            set
            {
                if (!this._valor.Equals(value))
                {
                    this._valor = value;
                    PropertyHasChanged("Valor");
                }
            }
        }
        
        
        private SmartDate _dataLancamento = new SmartDate(Otimiza.InternalDateTime.Now);
        /// <summary>
        /// Campo: DataLancamento.<br></br>
        /// </summary>
        public System.DateTime DataLancamento
        {
            get { return _dataLancamento.Date; }
            set
            {
                // The comparison uses the Date of the SmartDate, so setting the same date and time
                // leaves the object clean.
                if (!this._dataLancamento.Date.Equals(value))
                {
                    this._dataLancamento = new SmartDate(value);
                    PropertyHasChanged("DataLancamento");
                }
            }
        }
        /// <summary>
        /// Campo: DataLancamento.<br></br>
        /// Utilizado para classes de interface.
        /// </summary>
        public string DataLancamentoString
        {
            get { return _dataLancamento.Text; }
            set
            {
                // Null is turned into an empty string so the SmartDate text parser and the
                // Required rule both see an empty value rather than null.
                if (value == null) value = string.Empty;
                // The SmartDate is compared with the raw text, so typing an equivalent but
                // differently written date still counts as a change.
                if (!this._dataLancamento.Equals(value))
                {
                    this._dataLancamento.Text = value;
                    this.PropertyHasChanged("DataLancamentoString");
                }
            }
        }
        
        
        /// <summary>
        /// A new entry defaults both dates to the current internal time, so the Required rules pass
        /// until a user clears them.
        /// </summary>
        private SmartDate _dataRecebimento = new SmartDate(Otimiza.InternalDateTime.Now);
        /// <summary>
        /// Campo: DataRecebimento.<br></br>
        /// </summary>
        public System.DateTime DataRecebimento
        {
            get { return _dataRecebimento.Date; }
            set
            {
                if (!this._dataRecebimento.Date.Equals(value))
                {
                    this._dataRecebimento = new SmartDate(value);
                    PropertyHasChanged("DataRecebimento");
                }
            }
        }
        /// <summary>
        /// Campo: DataRecebimento.<br></br>
        /// Utilizado para classes de interface.
        /// </summary>
        public string DataRecebimentoString
        {
            get { return _dataRecebimento.Text; }
            set
            {
                if (value == null) value = string.Empty;
                if (!this._dataRecebimento.Equals(value))
                {
                    this._dataRecebimento.Text = value;
                    this.PropertyHasChanged("DataRecebimentoString");
                }
            }
        }
        
        
        private string _formaPagamento = string.Empty;
        /// <summary>
        /// Campo: FormaPagamento.<br></br>
        /// </summary>
        public string FormaPagamento
        {
            get { return _formaPagamento; }
            set
            {
                // Text fields are trimmed before comparing, so "  abc " and "abc" are the same
                // value and the MaxLength rules count characters without the outer spaces.
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!this._formaPagamento.Equals(value))
                {
                    this._formaPagamento = value;
                    PropertyHasChanged("FormaPagamento");
                }
            }
        }
        
        
        private string _documentoNumero = string.Empty;
        /// <summary>
        /// Campo: DocumentoNumero.<br></br>
        /// </summary>
        public string DocumentoNumero
        {
            get { return _documentoNumero; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!this._documentoNumero.Equals(value))
                {
                    this._documentoNumero = value;
                    PropertyHasChanged("DocumentoNumero");
                }
            }
        }
        
        
        private string _banco = string.Empty;
        /// <summary>
        /// Campo: Banco.<br></br>
        /// </summary>
        public string Banco
        {
            get { return _banco; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!this._banco.Equals(value))
                {
                    this._banco = value;
                    PropertyHasChanged("Banco");
                }
            }
        }
        
        
        private string _agencia = string.Empty;
        /// <summary>
        /// Campo: Agencia.<br></br>
        /// </summary>
        public string Agencia
        {
            get { return _agencia; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!this._agencia.Equals(value))
                {
                    this._agencia = value;
                    PropertyHasChanged("Agencia");
                }
            }
        }
        
        
        private string _conta = string.Empty;
        /// <summary>
        /// Campo: Conta.<br></br>
        /// </summary>
        public string Conta
        {
            get { return _conta; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!this._conta.Equals(value))
                {
                    this._conta = value;
                    PropertyHasChanged("Conta");
                }
            }
        }
        
        
        private string _contaTipo = string.Empty;
        /// <summary>
        /// Campo: ContaTipo.<br></br>
        /// </summary>
        public string ContaTipo
        {
            get { return _contaTipo; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!this._contaTipo.Equals(value))
                {
                    this._contaTipo = value;
                    PropertyHasChanged("ContaTipo");
                }
            }
        }
        
        
        private string _observacoes = string.Empty;
        /// <summary>
        /// Campo: Observacoes.<br></br>
        /// </summary>
        public string Observacoes
        {
            get { return _observacoes; }
            set
            {
                if (value == null) value = string.Empty;
                value = value.Trim();
                if (!this._observacoes.Equals(value))
                {
                    this._observacoes = value;
                    PropertyHasChanged("Observacoes");
                }
            }
        }
        
        
        /// <summary>
        /// Every new instance gets a fresh GUID; it identifies the object to CSLA before a database
        /// Id exists and is overwritten on fetch.
        /// </summary>
        private Guid _registroId = Guid.NewGuid();
        /// <summary>
        /// Campo: RegistroId.<br></br>
        /// </summary>
        public Guid RegistroId
        {
            get { return this._registroId; }
            set
            {
                if (!this._registroId.Equals(value))
                {
                    this._registroId = value;
                    PropertyHasChanged("RegistroId");
                }
            }
        }

        #endregion

        #endregion

        #region - Comportamentos de Negócio -

        #region Identificador

        /// <summary>
        /// Retorna ao Csla Framework a propriedade que identifica esse Business Object.<br></br>
        /// </summary>
        protected override object GetIdValue()
        {
            // The GUID is used instead of Id because every unsaved entry has Id 0 and would
            // otherwise compare as equal in a list.
            return this._registroId;
        }

        #endregion

        #region Eventos de Validação

        /// <summary>
        /// Eventos de validação de atributos pertinentes ao negócio.<br></br>
        /// Aplicação de validações relacionadas a estrutura do banco de dados e regras para segurança
        /// dos dados.<br></br>
        /// Essas validações devem ser realizadas somente nos campos editáveis pelo usuário, atributos que
        /// sofrem a ação de métodos 'set' e métodos construtores do Business Object, pois essas que
        /// interferem no estado IsValid do objeto.
        /// </summary>
        private void AddCustomRules()
        {
        }
        
        /// <summary>
        /// Eventos de validação padrão.
        /// </summary>
        private void AddCommonRules()
        {
            //*******************************************************************
            //Valor - MinValue(0)
            ValidationRules.AddRule(CommonRules.DecimalMinValue,
                new CommonRules.DecimalMinValueRuleArgs("Valor", Decimal.Zero));
            
            //DataLancamentoString - Required
            ValidationRules.AddRule(CommonRules.StringRequired, "DataLancamentoString");
            
            //DataRecebimentoString - Required
            ValidationRules.AddRule(CommonRules.StringRequired, "DataRecebimentoString");
            
            //FormaPagamento - Required
            ValidationRules.AddRule(CommonRules.StringRequired, "FormaPagamento");
            //FormaPagamento - MaxLength(50)
            ValidationRules.AddRule(CommonRules.StringMaxLength,
                new CommonRules.MaxLengthRuleArgs("FormaPagamento", 50));
            
            //DocumentoNumero - MaxLength(50)
            ValidationRules.AddRule(CommonRules.StringMaxLength,
                new CommonRules.MaxLengthRuleArgs("DocumentoNumero", 50));
            
            //Banco - MaxLength(3)
            ValidationRules.AddRule(CommonRules.StringMaxLength,
                new CommonRules.MaxLengthRuleArgs("Banco", 3));
            
            //Agencia - MaxLength(50)
            ValidationRules.AddRule(CommonRules.StringMaxLength,
                new CommonRules.MaxLengthRuleArgs("Agencia", 50));
            
            //Conta - MaxLength(15)
            ValidationRules.AddRule(CommonRules.StringMaxLength,
                new CommonRules.MaxLengthRuleArgs("Conta", 15));
            
            //ContaTipo - MaxLength(20)
            ValidationRules.AddRule(CommonRules.StringMaxLength,
                new CommonRules.MaxLengthRuleArgs("ContaTipo", 20));
            
            //Observacoes - MaxLength(4000)
            ValidationRules.AddRule(CommonRules.StringMaxLength,
                new CommonRules.MaxLengthRuleArgs("Observacoes", 4000));
            //*******************************************************************

        }

        /// <summary>
        /// Chama a adição dos eventos de validação implementados.
        /// </summary>
        protected override void AddBusinessRules()
        {
            // Common rules are added first so custom rules see the structural checks in place;
            // both lists only run for fields that go through setters or CheckRules.
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region Autorização

        /// <summary>
        /// Regra de autorização de obtenção de dados desse Business Object.<br></br>
        /// Implementar essa Regra caso possua autorização em níveis diferentes entre Grupos.<br></br>
        /// Métodos de acesso do Business Object: New, Get, Save, SaveAndGet, Delete.
        /// </summary>
        public static bool CanGetObject()
        {
            // Each right is a separate role, so a user may read entries without being able to add,
            // change or delete them.
            return Csla.ApplicationContext.User.IsInRole("RecebimentoItemChildGet");
        }

        /// <summary>
        /// Regra de autorização de criação de objetos desse Business Object.<br></br>
        /// Implementar essa Regra caso possua autorização em níveis diferentes entre Grupos.<br></br>
        /// Métodos de acesso do Business Object: New, Save, SaveAndGet.
        /// </summary>
        public static bool CanAddObject()
        {
            return Csla.ApplicationContext.User.IsInRole("RecebimentoItemChildAdd");
        }

        /// <summary>
        /// Regra de autorização de alteração de dados desse Business Object.<br></br>
        /// Implementar essa Regra caso possua autorização em níveis diferentes entre Grupos.<br></br>
        /// Métodos de acesso do Business Object: Save, SaveAndGet.
        /// </summary>
        public static bool CanUpdateObject()
        {
            return Csla.ApplicationContext.User.IsInRole("RecebimentoItemChildUpdate");
        }

        /// <summary>
        /// Regra de autorização de exclusão de dados desse Business Object.<br></br>
        /// Implementar essa Regra caso possua autorização em níveis diferentes entre Grupos.<br></br>
        /// Métodos de acesso do Business Object: Delete.
        /// </summary>
        public static bool CanDeleteObject()
        {
            return Csla.ApplicationContext.User.IsInRole("RecebimentoItemChildDelete");
        }

        #endregion

        #endregion

        #region - Construtores -

        /// <summary>
        /// Construtor protegido (interno) que apenas inicializa variáveis, qualquer inicialização da classe
        /// deve ser realizada ou por essa classe ou pelas Classes Filhas.
        /// </summary>
        protected RecebimentoItemChild()
        {
        }

        #endregion

        #region - Classes Internas -

        #region Critérios

        /// <summary>
        /// Invólucro para critérios de seleção do objeto.<br></br>
        /// Esse item quando alterado invalida os dados contidos no objeto.
        /// </summary>
        [Serializable()]
        protected class Criteria
        {
            /// <summary>
            /// Passagem de parãmetro: Id.
            /// </summary>
            public int Id;
            
            /// <summary>
            /// Inicialização de objeto do tipo Criteria.
            /// </summary>
            public Criteria(int id)
            {
                // Only the Id is needed to fetch or delete one entry.
                this.Id = id;
            }
        }
        /// <summary>
        /// Invólucro para critérios de criação do objeto.<br></br>
        /// </summary>
        [Serializable()]
        protected class CreateCriteria
        {
            
            public int ServicoId;
            
            /// <summary>
            /// Inicialização de objeto do tipo Criteria.
            /// </summary>
            public CreateCriteria(int servicoId)
            {
                // A new entry only needs the service it belongs to; every other field keeps its
                // default.
                this.ServicoId = servicoId;
                
            }
        }

        #endregion

        #endregion

        #region - Acesso Pai - Filho -

        /// <summary>
        /// Método que retorn um objeto filho utilizando como acesso seu objeto Pai.
        /// </summary>
        internal static RecebimentoItemChild GetChild(SafeDataReader dr)
        {
            // Builds an existing entry from the current row of a reader the caller has already
            // advanced; this method never calls Read.
            RecebimentoItemChild businessObjectChild;
            businessObjectChild = new RecebimentoItemChild();
            businessObjectChild.FetchObject(dr);
            // MarkOld makes the next Save run an update rather than an insert.
            businessObjectChild.MarkOld();
            // StoreFields is called last so the stored baseline holds the values just read.
            businessObjectChild.StoreFields();
            return businessObjectChild;
        }

        /// <summary>
        /// Método que delete um objeto filho utilizando como acesso seu objeto Pai.
        /// Verifica caso o objeto esteja Dirty.
        /// Após a exclusão chama a notificação de remoção no objeto 'Pai' para adição
        /// do objeto em sua coleção respectiva e invocação das regras de negócio.
        /// </summary>
        internal void DeleteChild(SqlConnection cn)
        {
            // A clean or never-saved entry has no row to delete, so nothing is sent to the
            // database.
            if (!IsDirty) return;

            if (IsNew) return;

            RecebimentoItemChild.Criteria criteria = new RecebimentoItemChild.Criteria(
                this._id);
            this.ExecuteDelete(cn, criteria);
            // After deletion the entry is treated as new, so a later save would insert it again
            // instead of updating a missing row.
            this.MarkNew();//força a operação de inclusão no próximo Update
            NotifyDeleted();
            StoreFields();
        }
        
        #endregion

        #region - Métodos de Acesso -

        #region New

        /// <summary>
        /// Método de criação New.
        /// </summary>
        /// <param name="servicoId">Serviço ao qual o item pertence.</param>
        public static RecebimentoItemChild New(int servicoId)
        {
            // DataPortal calls DataPortal_Create with this criteria, which sets ServicoId and runs
            // the rules.
            return DataPortal.Create<RecebimentoItemChild>(new CreateCriteria(servicoId));
        }

        #endregion

        #region Get

        /// <summary>
        /// Método de Busca Get.
        /// </summary>
        /// <param name="id">Parâmetro de <b>ID</b> do item.</param>
        public static RecebimentoItemChild Get(int id)
        {
            return DataPortal.Fetch<RecebimentoItemChild>(new Criteria(id));
        }

        #endregion

        #region Delete

        /// <summary>
        /// Método de exclusão Delete.
        /// </summary>
        /// <param name="id">Parâmetro de <b>ID</b> do item.</param>
        public static void Delete(int id)
        {
            DataPortal.Delete(new Criteria(id));
        }

        #endregion

        #region Save

        /// <summary>
        /// Método de acesso direto à função Save do Csla Framework.<br></br>
        /// Para realizar o Save desse objeto por outra classe de negócio.
        /// </summary>
        public override RecebimentoItemChild Save()
        {
            return base.Save();
        }
        #endregion

        #endregion

        #region - Acesso ao Banco de Dados -

        #region Generic Methods

        /// <summary>
        /// Verifica excessões de 
        /// </summary>
        /// <param name="ex"></param>
        private void CheckDataBaseRules(SqlException ex)
        {
            // Error number 50000 is what SQL Server gives to a RAISERROR with a text message, so
            // it is turned into a validation error; any other SqlException is rethrown.
            if (ex.Number == 50000)
                throw new Csla.DatabaseValidationException(ex.Message);
            else
                throw ex;
        }

        #endregion

        #region DataPortal

        /// <summary>
        /// DataPortal_Create
        /// </summary>
        /// <param name="criteria">CreateCriteria.</param>
        [RunLocal()]
        private void DataPortal_Create(CreateCriteria criteria)
        {
            // Assigned through the field, not the property, so a new entry does not start dirty
            // because of its own service.
            this._servicoId = criteria.ServicoId;
            // The rules run at once so a new entry reports its broken rules (for example an empty
            // FormaPagamento) before the user edits it.
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// DataPortal_Fetch
        /// </summary>
        /// <param name="criteria">Criteria.</param>
        private void DataPortal_Fetch(Criteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // A failure to open is wrapped so callers can tell a connection problem from a
                    // query error.
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }
                this.ExecuteFetch(cn, criteria);
            }
        }

        /// <summary>
        /// ExecuteFetch
        /// </summary>
        /// <param name="cn">SqlConnection.</param>
        /// <param name="criteria">Criteria.</param>
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "GetRecebimentoItem";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // When the procedure returns no row the object keeps its defaults with Id 0,
                    // and only the rules are checked; no error is thrown.
                    if (!ReadData(dr))
                    {
                        ValidationRules.CheckRules();
                        return;
                    }
                    FetchObject(dr);
                    FetchChildren(dr);
                }
            }
        }

        /// <summary>
        /// Leitura dos campos do objeto.
        /// </summary>
        /// <param name="dr">SafeDataReader.</param>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                this._id = dr.GetInt32("Id");
                this._servicoId = dr.GetInt32("ServicoId");
                this._valor = dr.GetDecimal("Valor");
                // EmptyIsMin is taken from the current default so a null database date maps to the
                // same empty meaning the field already had.
                this._dataLancamento = dr.GetSmartDate("DataLancamento", this._dataLancamento.EmptyIsMin, DateTimeKind.Local);
                this._dataRecebimento = dr.GetSmartDate("DataRecebimento", this._dataRecebimento.EmptyIsMin, DateTimeKind.Local);
                this._formaPagamento = dr.GetString("FormaPagamento");
                this._documentoNumero = dr.GetString("DocumentoNumero");
                this._banco = dr.GetString("Banco");
                this._agencia = dr.GetString("Agencia");
                this._conta = dr.GetString("Conta");
                this._contaTipo = dr.GetString("ContaTipo");
                this._observacoes = dr.GetString("Observacoes");
                // The stored RegistroId replaces the one generated at construction, so the
                // identity stays stable across loads.
                this._registroId = dr.GetGuid("RegistroId");
            }
            catch (Exception ex)
            {
                // Any read error, such as a missing column or a type mismatch, is wrapped so the
                // caller sees one kind of failure.
                throw new DataReaderException(ex);
            }
            // Rules are checked after loading, so a row that breaks a rule, such as a Banco longer
            // than 3 characters, loads as invalid.
            ValidationRules.CheckRules();
        }

        private void FetchChildren(SafeDataReader dr) { }

        /// <summary>
        /// DataPortal_Insert
        /// </summary>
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
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }
                // Children are saved after the insert so they can use the new Id.
                this.ExecuteInsert(cn);
                this.UpdateChildren(cn);
            }
        }

        /// <summary>
        /// ExecuteInsert
        /// </summary>
        /// <param name="cn">SqlConnection.</param>
        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "AddRecebimentoItem";
                AddInsertParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules always throws, so the @NewId read below only runs when
                    // the insert succeeded.
                    CheckDataBaseRules(ex);
                }
                // The procedure must set @NewId; a null output would make this cast throw.
                this._id = (int)cm.Parameters["@NewId"].Value;
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@ServicoId", this._servicoId);
            cm.Parameters.AddWithValue("@Valor", this._valor);
            // DBValue sends DBNull for an empty SmartDate, so a cleared date is stored as null
            // rather than as a minimum date.
            cm.Parameters.AddWithValue("@DataLancamento", this._dataLancamento.DBValue);
            cm.Parameters.AddWithValue("@DataRecebimento", this._dataRecebimento.DBValue);
            cm.Parameters.AddWithValue("@FormaPagamento", this._formaPagamento);
            cm.Parameters.AddWithValue("@DocumentoNumero", this._documentoNumero);
            cm.Parameters.AddWithValue("@Banco", this._banco);
            cm.Parameters.AddWithValue("@Agencia", this._agencia);
            cm.Parameters.AddWithValue("@Conta", this._conta);
            cm.Parameters.AddWithValue("@ContaTipo", this._contaTipo);
            cm.Parameters.AddWithValue("@Observacoes", this._observacoes);
            cm.Parameters.AddWithValue("@RegistroId", this._registroId);
            // An output parameter is declared by type only, since its value comes back from the
            // procedure.
            cm.Parameters.Add("@NewId", SqlDbType.Int);
            cm.Parameters["@NewId"].Direction = ParameterDirection.Output;
        }

        /// <summary>
        /// DataPortal_Update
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
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }
                // A clean entry skips the update call, but children are still saved.
                if (IsDirty)
                    this.ExecuteUpdate(cn);
                this.UpdateChildren(cn);
            }
        }

        /// <summary>
        /// ExecuteUpdate
        /// </summary>
        /// <param name="cn">SqlConnection.</param>
        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "UpdateRecebimentoItem";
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
            cm.Parameters.AddWithValue("@Id", this._id);
            cm.Parameters.AddWithValue("@ServicoId", this._servicoId);
            cm.Parameters.AddWithValue("@Valor", this._valor);
            cm.Parameters.AddWithValue("@DataLancamento", this._dataLancamento.DBValue);
            cm.Parameters.AddWithValue("@DataRecebimento", this._dataRecebimento.DBValue);
            cm.Parameters.AddWithValue("@FormaPagamento", this._formaPagamento);
            cm.Parameters.AddWithValue("@DocumentoNumero", this._documentoNumero);
            cm.Parameters.AddWithValue("@Banco", this._banco);
            cm.Parameters.AddWithValue("@Agencia", this._agencia);
            cm.Parameters.AddWithValue("@Conta", this._conta);
            cm.Parameters.AddWithValue("@ContaTipo", this._contaTipo);
            cm.Parameters.AddWithValue("@Observacoes", this._observacoes);
            cm.Parameters.AddWithValue("@RegistroId", this._registroId);
        }

        private void UpdateChildren(SqlConnection cn) { }

        /// <summary>
        /// DataPortal_DeleteSelf
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            // Deletion uses the loaded Id; on an entry never saved this is 0.
            DataPortal_Delete(new Criteria(this._id));
        }

        /// <summary>
        /// DataPortal_Delete
        /// </summary>
        /// <param name="criteria">Criteria.</param>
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
                    throw new Csla.DatabaseConnectionException(cn, ex);
                }
                this.ExecuteDelete(cn, criteria);
            }
        }

        /// <summary>
        /// ExecuteDelete
        /// </summary>
        /// <param name="cn">SqlConnection.</param>
        /// <param name="criteria">Criteria.</param>
        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "DeleteRecebimentoItem";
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

        #region Verbose

        /// <summary>
        /// Método verbose do Método de Busca Get.
        /// </summary>
        /// <param name="id">Parâmetro de <b>ID</b> do item.</param>
        /// <param name="businessObject">Objeto a ser retornado pelo método.</param>
        /// <returns>Retorna mensagem com algum erro pré-definido.</returns>
        public static COMMON.Mensagem TryGet(int id, out RecebimentoItemChild businessObject)
        {
            #region Declara mensagem

            COMMON.Mensagem mensagem = new COMMON.Mensagem();

            #endregion

            #region Inicializa parâmetros

            businessObject = null;

            #endregion

            #region Get

            try
            {
                // Get Object                
                businessObject = RecebimentoItemChild.Get(id);
            }
            catch (Exception ex)
            {
                // Exception
                COMMON.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }

            #endregion

            #region Retorna Mensgem

            return mensagem;

            #endregion
        }


        /// <summary>
        /// Método verbose do Método de Busca New.
        /// </summary>
        /// <param name="businessObject">Objeto a ser retornado pelo método.</param>
        /// <returns>Retorna mensagem com algum erro pré-definido.</returns>
        public static COMMON.Mensagem TryNew(int servicoId, out RecebimentoItemChild businessObject)
        {
            #region Declara mensagem

            COMMON.Mensagem mensagem = new COMMON.Mensagem();

            #endregion

            #region Inicializa parâmetros

            businessObject = null;

            #endregion

            #region New

            try
            {
                // New Object                
                businessObject = RecebimentoItemChild.New(servicoId);
            }
            catch (Exception ex)
            {
                // Exception
                COMMON.ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagem);
            }

            #endregion

            #region Retorna Mensgem

            return mensagem;

            #endregion
        }

        /// <summary>
        /// Método verbose do Método de que Deleta.
        /// </summary>
        /// <param name="id">Parâmetro de <b>ID</b> do item.</param>
        /// <returns>Retorna mensagem com algum erro pré-definido.</returns>
        public static COMMON.Mensagem TryDelete(int id)
        {
            #region Declara mensagem

            COMMON.Mensagem mensagem = new COMMON.Mensagem();

            #endregion

            #region Delete

            try
            {
                // Delete                
                RecebimentoItemChild.Delete(id);
            }
            catch (Exception ex)
            {
                // Exception
                COMMON.ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagem);
            }

            #endregion

            #region Retorna Mensgem

            return mensagem;

            #endregion
        }




        /// <summary>
        /// Método verbose do Método de Save.
        /// </summary>
        /// <param name="businessObject">Objeto a ser salvo.</param>
        /// <returns>Retorna mensagem com algum erro pré-definido.</returns>
        public static COMMON.Mensagem TrySave(ref RecebimentoItemChild businessObject)
        {
            #region Verifica parâmetros

            // A null argument is returned as a message instead of thrown, matching the other Try
            // methods.
            try
            {
                // Verifica se objeto possui algum erro
                if (businessObject == null) throw new ArgumentNullException("businessObject");
            }
            catch (Exception ex)
            {
                // Valor Argumento Nulo: "O parâmetro repassado não é válido. Detalhe: {0}."
                return new COMMON.Mensagem(string.Format(COMMON.MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
            }

            #endregion

            #region Declara mensagem

            COMMON.Mensagem mensagem = new COMMON.Mensagem();

            #endregion

            #region Save

            // An invalid object is returned with its broken rules as text, without calling the
            // database.
            try
            {
                // Verifica se objeto é válido
                if (!businessObject.IsValid)
                    return new COMMON.Mensagem(string.Format(COMMON.MensagemErroSF.ObjetoNaoValido,
                        businessObject.BrokenRulesCollection.ToString()));

                // Aplica edições
                businessObject.ApplyEdit();

                // Save Object
                businessObject = businessObject.Save();
            }
            catch (Exception ex)
            {
                // Exception
                COMMON.ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagem);
            }

            #endregion

            #region Retorna Mensgem

            return mensagem;

            #endregion
        }


        #endregion

        #endregion

    }
}
