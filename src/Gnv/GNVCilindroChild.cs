/*
 * Represents one cylinder record tied to a service id, with trimmed text fields, three dates held
 * as SmartDate values, a row-version byte array and a Guid identity. Setting the manufacture date
 * can fill the last requalification date, and changing that date recalculates the next
 * requalification as five years later. Reads and writes go through stored procedures on a
 * connection opened per call, and SQL errors numbered 50000 become DatabaseValidationException.
 * Static factories go through DataPortal, and the Try* wrappers hand exceptions to
 * ExceptionHandlerBlock and return a Mensagem. GetChild and DeleteChild let a parent list load
 * rows and remove items on its own open connection.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using Csla;
using Csla.Data;
using Csla.Validation;
using PrincipalLibrary.Historicos;
using OtimizaCoreSF;

namespace SIV.Library.Gnv
{
	[Serializable()]
	public class GNVCilindroChild : HistoricoBusinessBase<GNVCilindroChild>
	{
        #region HistoricoBusinessBase private methods

        /// <summary>
        /// Gives the history base class a constant object name instead of deriving one from the
        /// type.
        /// </summary>
        public override string HistoryLogObjectName
        {
            get { return "Cilindro"; }
        }

        #endregion

        #region Business Methods

		private int _id;
        /// <summary>
        /// DataObjectField(true, true) flags this property as primary key and identity for
        /// data-binding designers.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, true)]
        [OtimizaCsla.NotNotifyPropertyChangeAttribute()]
		public int Id
		{
			get { return _id; }
		}

        private int _servicoId;
        [OtimizaCsla.NotNotifyPropertyChangeAttribute()]
		public int ServicoId
		{
			get { return _servicoId; }
			set
			{
				if (!_servicoId.Equals(value))
				{
					_servicoId = value;
					PropertyHasChanged("ServicoId");
				}
			}
		}

        /// <summary>
        /// The setter turns null into an empty string and trims before comparing, so assigning " A1
        /// " when the value is already "A1" raises no change.
        /// </summary>
        private string _certificacaoNumero = string.Empty;
		public string CertificacaoNumero
		{
			get { return _certificacaoNumero; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_certificacaoNumero.Equals(value))
				{
					_certificacaoNumero = value;
					PropertyHasChanged("CertificacaoNumero");
				}
			}
		}

        private string _fabricanteMarca = string.Empty;
		public string FabricanteMarca
		{
			get { return _fabricanteMarca; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_fabricanteMarca.Equals(value))
				{
					_fabricanteMarca = value;
					PropertyHasChanged("FabricanteMarca");
				}
			}
		}

        private string _numeroSerie = string.Empty;
		public string NumeroSerie
		{
			get { return _numeroSerie; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_numeroSerie.Equals(value))
				{
					_numeroSerie = value;
					PropertyHasChanged("NumeroSerie");
				}
			}
		}

        /// <summary>
        /// Notifies only when the new double differs by Equals; there is no trimming or rounding
        /// here.
        /// </summary>
        private double _capacidade;
        public double Capacidade
		{
			get { return _capacidade; }
			set
			{
				if (!_capacidade.Equals(value))
				{
					_capacidade = value;
					PropertyHasChanged("Capacidade");
				}
			}
        }

        /// <summary>
        /// Read-only text form with two decimals, e.g. 7.5 becomes "7.50", using the current
        /// culture's decimal separator.
        /// </summary>
        [OtimizaCsla.NotNotifyPropertyChangeAttribute()]
        public string CapacidadeString
        {
            get { return _capacidade.ToString("0.00"); }
        }

        /// <summary>
        /// SmartDate(true) treats an empty date as DateTime.MinValue, which is also the value the
        /// DateTime property returns while unset.
        /// </summary>
        private SmartDate _dataFabricacao = new SmartDate(true);
        [OtimizaCsla.NotNotifyPropertyChangeAttribute()]
		public DateTime DataFabricacao
		{
			get { return _dataFabricacao.Date; }
			set
			{
				// A changed date replaces the whole SmartDate, then raises change notifications
				// for the DateTime and string forms before recalculating the requalification
				// dates.
				if (!_dataFabricacao.Date.Equals(value))
				{
					_dataFabricacao = new SmartDate(value);
					PropertyHasChanged("DataFabricacao");
					PropertyHasChanged("DataFabricacaoString");
                    // Runs after the field is updated because the calculation reads
                    // _dataFabricacao, and it may set UltimaRequalificacao, whose setter in turn
                    // recalculates ProximaRequalificacao.
                    CalcularUltimaRequalificacao();
				}
			}
		}

		public string DataFabricacaoString
		{
			get { return _dataFabricacao.Text; }
			set
			{
				if (value == null) value = string.Empty;
				// SmartDate.Parse is called only to validate. Any parse failure becomes a plain
				// Exception with a user-facing message, and the field is left unchanged.
				try { SmartDate.Parse(value); }
				catch { throw new Exception("Por favor informe uma data válida!"); }

				// The comparison is against the current text, not the parsed date.
				if (!_dataFabricacao.Text.Equals(value))
				{
					_dataFabricacao.Text = value;
					PropertyHasChanged("DataFabricacaoString");
					PropertyHasChanged("DataFabricacao");
                    CalcularUltimaRequalificacao();
				}
			}
		}

        private SmartDate _ultimaRequalificacao = new SmartDate(true);
        [OtimizaCsla.NotNotifyPropertyChangeAttribute()]
        public DateTime UltimaRequalificacao
        {
            get { return _ultimaRequalificacao.Date; }
            set
            {
                // Changing this date recalculates ProximaRequalificacao, but it never touches the
                // manufacture date.
                if (!_ultimaRequalificacao.Date.Equals(value))
                {
                    _ultimaRequalificacao = new SmartDate(value);
                    PropertyHasChanged("UltimaRequalificacao");
                    PropertyHasChanged("UltimaRequalificacaoString");
                    CalcularProximaRequalificacao();
                }
            }
        }

        public string UltimaRequalificacaoString
        {
            get
            {
                // An empty date is shown as an empty string regardless of what SmartDate.Text
                // would return.
                if (_ultimaRequalificacao.IsEmpty) return string.Empty;
                return _ultimaRequalificacao.Text;
            }
            set
            {
                if (value == null) value = string.Empty;
                // Unlike the manufacture date string, the input is trimmed before parsing and
                // comparing.
                value = value.Trim();
                try { SmartDate.Parse(value); }
                catch { throw new Exception("Por favor informe uma data válida!"); }

                if (!_ultimaRequalificacao.Text.Equals(value))
                {
                    // Any input exactly four characters long that parses clears the date to
                    // DateTime.MinValue instead of being stored as text. The recalculation below
                    // can then fall back to the manufacture date.
                    if (value.Length == 4)
                        _ultimaRequalificacao.Date = DateTime.MinValue;
                    else
                        _ultimaRequalificacao.Text = value;
                    
                    PropertyHasChanged("UltimaRequalificacaoString");
                    PropertyHasChanged("UltimaRequalificacao");
                    CalcularProximaRequalificacao();
                }
            }
        }

        private SmartDate _proximaRequalificacao = new SmartDate(true);
        [OtimizaCsla.NotNotifyPropertyChangeAttribute()]
        public DateTime ProximaRequalificacao
        {
            get { return _proximaRequalificacao.Date; }
            set
            {
                // This is the end of the date chain: setting the next requalification triggers no
                // further calculation.
                if (!_proximaRequalificacao.Date.Equals(value))
                {
                    _proximaRequalificacao = new SmartDate(value);
                    PropertyHasChanged("ProximaRequalificacao");
                    PropertyHasChanged("ProximaRequalificacaoString");
                }
            }
        }

        public string ProximaRequalificacaoString
        {
            // Text is returned even for an empty date, unlike UltimaRequalificacaoString, which
            // returns an empty string in that case.
            get { return _proximaRequalificacao.Text; }
            set
            {
                if (value == null) value = string.Empty;
                try { SmartDate.Parse(value); }
                catch { throw new Exception("Por favor informe uma data válida!"); }

                if (!_proximaRequalificacao.Equals(value))
                {
                    _proximaRequalificacao.Text = value;
                    PropertyHasChanged("ProximaRequalificacaoString");
                    PropertyHasChanged("ProximaRequalificacao");
                }
            }
        }

        private byte[] _registroVersao;
        [OtimizaCsla.NotNotifyPropertyChangeAttribute()]
		public byte[] RegistroVersao
		{
			get { return _registroVersao; }
		}

        /// <summary>
        /// Gets a fresh Guid per instance. FetchObject overwrites it with the stored value.
        /// </summary>
        private Guid _registroId = Guid.NewGuid();
        [OtimizaCsla.NotNotifyPropertyChangeAttribute()]
		public Guid RegistroId
		{
			get { return _registroId; }
			set
			{
				if (!_registroId.Equals(value))
				{
					_registroId = value;
					PropertyHasChanged("RegistroId");
				}
			}
		}

        /// <summary>
        /// Object identity uses RegistroId rather than Id, so unsaved objects that all have Id 0
        /// still compare as distinct.
        /// </summary>
        protected override object GetIdValue()
        {
            return _registroId;
        }

        #endregion

        #region Validation Rules

        private void AddCustomRules()
        {

        }

        /// <summary>
        /// Registered as an instance rule because DataFabricacaoRule is an instance method that
        /// reads this object's _dataFabricacao field.
        /// </summary>
        protected override void AddInstanceBusinessRules()
        {
            // Regra de Instancia para fazer validacao de algum daterange por exemplo	
            ValidationRules.AddInstanceRule(DataFabricacaoRule, "DataFabricacaoString");
        }

        /// <summary>
        /// Required-text rules plus maximum lengths: CertificacaoNumero 20, FabricanteMarca 50,
        /// NumeroSerie 20.
        /// </summary>
        private void AddCommonRules()
        {
            ValidationRules.AddRule(CommonRules.StringRequired, "CertificacaoNumero");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("CertificacaoNumero", 20));
            ValidationRules.AddRule(CommonRules.StringRequired, "FabricanteMarca");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("FabricanteMarca", 50));
            ValidationRules.AddRule(CommonRules.StringRequired, "NumeroSerie");
            ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NumeroSerie", 20));

            // An empty manufacture date yields empty text, so this rule breaks until a date is
            // entered.
            ValidationRules.AddRule(CommonRules.StringRequired, "DataFabricacaoString", "Data Fabricação Requerida.");

            // Adiciona as dependencias das propriedades para revalidar regras de outras prop dependentes.
            ValidationRules.AddDependantProperty("DataFabricacao", "UltimaRequalificacao", true);

            // Requires the next requalification text, which the calculated chain fills once a
            // manufacture date is set.
            ValidationRules.AddRule(CommonRules.StringRequired, "ProximaRequalificacaoString", "Próxima Requalificação Requerido");            
        }

        /// <summary>
        /// Chama o metodo responsável por adicionar as regras de validação.
        /// </summary>
        protected override void AddBusinessRules()
        {
            //Chamada para as regras comuns.
            // As regras comuns devem sempre estar acima das regras customizadas
            AddCommonRules();

            //Chamada para as regras customizadas, estas por sua vez estarão sempre abaixo das regras comuns.
            AddCustomRules();
        }

        /// <summary>
        /// Fails when the manufacture date, compared as a full date-time, is later than
        /// Otimiza.InternalDateTime.Now.
        /// </summary>
        private bool DataFabricacaoRule(object target, RuleArgs e)
        {
            if (_dataFabricacao.Date > Otimiza.InternalDateTime.Now)
            {
                e.Description =
                    "A data de fabricação não pode ser maior que a data atual";

                return false;
            }

            return true;
        }

        #endregion

        #region Authorization Rules

        /// <summary>
        /// Each authorization check asks ApplicationContext.User for a role named GNVCilindroChild
        /// plus Get, Add, Update or Delete. The checks only return a bool and are not enforced by
        /// the factories in this class.
        /// </summary>
        public static bool CanGetObject()
        {
            return ApplicationContext.User.IsInRole("GNVCilindroChildGet");
        }

        public static bool CanAddObject()
        {
            return ApplicationContext.User.IsInRole("GNVCilindroChildAdd");
        }

        public static bool CanUpdateObject()
        {
            return ApplicationContext.User.IsInRole("GNVCilindroChildUpdate");
        }

        public static bool CanDeleteObject()
        {
            return ApplicationContext.User.IsInRole("GNVCilindroChildDelete");
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// A protected constructor leaves DataPortal and GetChild as the ways to build instances.
        /// </summary>
        protected GNVCilindroChild() { /* require use of factory method */ }

        /// <summary>
        /// Routes through DataPortal.Create, which ends in DataPortal_Create with the given service
        /// id.
        /// </summary>
        public static GNVCilindroChild New(int servicoId)
        {
            return DataPortal.Create<GNVCilindroChild>(new CreateCriteria(servicoId));
        }

        public static GNVCilindroChild Get(int id)
        {
            return DataPortal.Fetch<GNVCilindroChild>(new Criteria(id));
        }

        public static void Delete(int id)
        {
            DataPortal.Delete(new Criteria(id));
        }

        #endregion

        #region Factory Methods - DataPortal

        /// <summary>
        /// RunLocal keeps creation on the caller's side with no database access. It only stores the
        /// service id and checks rules, so a new object starts invalid until its required text
        /// fields are filled.
        /// </summary>
        [RunLocal]
        private void DataPortal_Create(CreateCriteria criteria)
        {
            _servicoId = criteria.ServicoId;
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Data Portal Fetch(int Id)
        /// </summary>
        /// <param name="criteria">Metodo acessado primariamente por DataPortal server-side (server)</param>
        private void DataPortal_Fetch(Criteria criteria)
        {
            // Opens a new connection per fetch and wraps open failures in
            // DatabaseConnectionException, which carries the connection.
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try { cn.Open(); }
                catch (Exception ex) { throw new DatabaseConnectionException(cn, ex); }
                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cmd = cn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.CommandText = "GetGnvCilindro";
                cmd.Parameters.AddWithValue("@Id", criteria.Id);


                using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    // When base.ReadData returns true the row is loaded. Otherwise the object
                    // keeps its defaults and only the rules are checked.
                    if (base.ReadData(dr))
                    {
                        FetchObject(dr);
                        FetchChildren(dr);
                        return;
                    }

                    ValidationRules.CheckRules();
                    return;
                }
            }

        }

        /// <summary>
        /// Aplica OS Dados no Objeto de Negócio
        /// </summary>
        /// <param name="dr">Safe DataReader</param>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                // Columns are read by name. Any read or cast failure, including a null
                // RegistroVersao, is wrapped in DataReaderException.
                _id = dr.GetInt32("Id");
                _servicoId = dr.GetInt32("ServicoId");
                _certificacaoNumero = dr.GetString("CertificacaoNumero");
                _fabricanteMarca = dr.GetString("FabricanteMarca");
                _numeroSerie = dr.GetString("NumeroSerie");
                _capacidade = dr.GetDouble("Capacidade");
                // Passes each field's own EmptyIsMin setting so that null database dates become
                // empty dates under the same convention.
                _dataFabricacao = dr.GetSmartDate("DataFabricacao", _dataFabricacao.EmptyIsMin, DateTimeKind.Local);
                _ultimaRequalificacao = dr.GetSmartDate("UltimaRequalificacao", _ultimaRequalificacao.EmptyIsMin, DateTimeKind.Local);
                _proximaRequalificacao = dr.GetSmartDate("ProximaRequalificacao", _proximaRequalificacao.EmptyIsMin, DateTimeKind.Local);
                _registroVersao = (byte[])dr["RegistroVersao"];
                _registroId = dr.GetGuid("RegistroId");
            }
            catch (Exception ex) { throw new DataReaderException(ex); }

            // Rules are checked after loading so that the broken rules reflect the stored values.
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Aplica os Dados nos Filhos do Objeto de Negócio
        /// </summary>
        /// <param name="dr">Safe DataReader</param>
        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// Insere um novo objeto no Banco de Dados
        /// </summary>
        protected override void DataPortal_Insert()
        {
            // Inserts on one connection, then calls UpdateChildren on that same connection.
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try { cn.Open(); }
                catch (Exception ex) { throw new DatabaseConnectionException(cn, ex); }
                ExecuteInsert(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cmd = cn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.CommandText = "AddGnvCilindro";
                AddInsertParameters(cmd);
                try
                {
                    cmd.ExecuteNonQuery();

                }
                catch (SqlException ex)
                {
                    // CheckDataBaseRules always throws, so the output parameters below are read
                    // only after a successful execution.
                    CheckDataBaseRules(ex);
                }

                // Output values set by the procedure give the new object its database Id and first
                // row version.
                _id = (int)cmd.Parameters["@NewId"].Value;
                _registroVersao = (byte[])cmd.Parameters["@NewRegistroVersao"].Value;
            }
        }

        /// <summary>
        /// Adiciona parametros no comando T-SQL sendo montado.
        /// </summary>
        private void AddInsertParameters(SqlCommand cm)
        {

            cm.Parameters.AddWithValue("@ServicoId", _servicoId);
            cm.Parameters.AddWithValue("@CertificacaoNumero", _certificacaoNumero);
            cm.Parameters.AddWithValue("@FabricanteMarca", _fabricanteMarca);
            cm.Parameters.AddWithValue("@NumeroSerie", _numeroSerie);
            cm.Parameters.AddWithValue("@Capacidade", _capacidade);
            cm.Parameters.AddWithValue("@DataFabricacao", _dataFabricacao.DBValue);
            cm.Parameters.AddWithValue("@UltimaRequalificacao", _ultimaRequalificacao.DBValue);
            cm.Parameters.AddWithValue("@ProximaRequalificacao", _proximaRequalificacao.DBValue);

            // Guid.Empty is sent as DBNull rather than as an all-zero Guid.
            if (_registroId != Guid.Empty)
            {
                cm.Parameters.AddWithValue("@RegistroId", _registroId);
            }
            else
            {
                cm.Parameters.Add("@RegistroId", System.Data.SqlDbType.UniqueIdentifier, -1).Value = System.DBNull.Value;
            }

            // Output-only parameters; @NewRegistroVersao is typed Timestamp to receive the row
            // version.
            cm.Parameters.Add("@NewId", System.Data.SqlDbType.Int);
            cm.Parameters["@NewId"].Direction = System.Data.ParameterDirection.Output;
            cm.Parameters.Add("@NewRegistroVersao", System.Data.SqlDbType.Timestamp);
            cm.Parameters["@NewRegistroVersao"].Direction = System.Data.ParameterDirection.Output;
        }

        /// <summary>
        /// Atualiza um objeto no Banco de Dados
        /// </summary>
        protected override void DataPortal_Update()
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try { cn.Open(); }
                catch (Exception ex) { throw new DatabaseConnectionException(cn, ex); }
                // The update command runs only when the object is dirty, but UpdateChildren runs
                // in every case.
                if (base.IsDirty) ExecuteUpdate(cn);
                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cmd = cn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.CommandText = "UpdateGnvCilindro";
                AddUpdateParameters(cmd);
                try
                {
                    cmd.ExecuteNonQuery();

                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }

                // Stores the new row version so that the next update sends the current one.
                _registroVersao = (byte[])cmd.Parameters["@NewRegistroVersao"].Value;
            }
        }

        /// <summary>
        /// Adiciona parametros no comando T-SQL sendo montado.
        /// </summary>
        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@ServicoId", _servicoId);
            cm.Parameters.AddWithValue("@CertificacaoNumero", _certificacaoNumero);
            cm.Parameters.AddWithValue("@FabricanteMarca", _fabricanteMarca);
            cm.Parameters.AddWithValue("@NumeroSerie", _numeroSerie);
            cm.Parameters.AddWithValue("@Capacidade", _capacidade);
            cm.Parameters.AddWithValue("@DataFabricacao", _dataFabricacao.DBValue);
            cm.Parameters.AddWithValue("@UltimaRequalificacao", _ultimaRequalificacao.DBValue);
            cm.Parameters.AddWithValue("@ProximaRequalificacao", _proximaRequalificacao.DBValue);

            if (_registroId != Guid.Empty)
            {
                cm.Parameters.AddWithValue("@RegistroId", _registroId);
            }
            else
            {
                cm.Parameters.Add("@RegistroId", System.Data.SqlDbType.UniqueIdentifier, -1).Value = System.DBNull.Value;
            }

            // The version read earlier goes in as @RegistroVersao and the one the procedure
            // produces comes back in @NewRegistroVersao.
            cm.Parameters.AddWithValue("@RegistroVersao", _registroVersao);
            cm.Parameters.Add("@NewRegistroVersao", System.Data.SqlDbType.Timestamp);
            cm.Parameters["@NewRegistroVersao"].Direction = System.Data.ParameterDirection.Output;
        }

        /// <summary>
        /// Atualiza os filhos do objeto
        /// </summary>
        private void UpdateChildren(SqlConnection cn)
        {

        }

        /// <summary>
        /// Deleta um registro do banco de dados
        /// Assumindo que a entidade é deletavel mas não a parent
        /// Para ser possivel atualizar seus filhos
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            // Deleting a fetched object reuses the Id-based delete path.
            DataPortal_Delete(new Criteria(_id));
        }

        /// <summary>
        /// Deleta o registro do Banco de Dados dado o Id
        /// </summary>
        private void DataPortal_Delete(Criteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try { cn.Open(); }
                catch (Exception ex) { throw new DatabaseConnectionException(cn, ex); }

                ExecuteDelete(cn, criteria);
            }
        }

        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cmd = cn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.CommandText = "DeleteGnvCilindro";
                cmd.Parameters.AddWithValue("@Id", criteria.Id);

                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            }

        }

        #endregion

        #region Factory Methods (Internal)

        /// <summary>
        /// Used by the list for each row it has already advanced to. MarkOld makes a later Save run
        /// an update instead of an insert.
        /// </summary>
        internal static GNVCilindroChild GetChild(SafeDataReader dr)
        {
            GNVCilindroChild child = new GNVCilindroChild();
            child.FetchObject(dr);
            child.MarkOld();
            child.StoreFields();
            return child;
        }

        internal void DeleteChild(SqlConnection cn)
        {
            // Returns without deleting when the object is not dirty or has never been saved.
            if (!this.IsDirty) return;
            if (this.IsNew) return;
            ExecuteDelete(cn, new Criteria(_id));
            this.MarkNew();
            // After the delete it is marked new and deleted-notified, so a later save would insert
            // it again rather than update it.
            this.NotifyDeleted();
            this.StoreFields();
        }

        #endregion

		#region Save Override

        /// <summary>
        /// Returns the object produced by the base Save; callers must use that returned instance.
        /// </summary>
        public override GNVCilindroChild Save()
        {
            return base.Save();
        }

		#endregion

		#region Criteria

        /// <summary>
        /// Serializable so DataPortal can carry the criteria between client and server.
        /// </summary>
        [Serializable()]
        protected class Criteria
        {
            public int Id;
            public Criteria(int id) { Id = id; }
        }

        [Serializable]
        protected class CreateCriteria
        {
            public int ServicoId;

            public CreateCriteria(int servicoId)
            {
                ServicoId = servicoId;
            }
        }

        #endregion

        private void CheckDataBaseRules(SqlException ex)
        {
            // Error number 50000 is what SQL Server assigns to RAISERROR calls given a message
            // text, so those messages surface as validation errors and every other SqlException is
            // rethrown.
            if (ex.Number == 50000)
            {
                // Dispara exceção caso haja alguma regra no banco de dados q inva;da o regitro.
                throw new DatabaseValidationException(ex.Message);
            }
            else throw ex;
        }

        /// <summary>
        /// Never throws from Get: on failure businessObject stays null and the handler fills the
        /// returned message.
        /// </summary>
        public static Mensagem TryGet(int id, out GNVCilindroChild businessObject)
		{
			Mensagem msg = new Mensagem();
			businessObject = null;

			try
			{
				businessObject = GNVCilindroChild.Get(id);
			}
			catch (Exception ex)
			{
				ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
			}

			return msg;
		}

        public static Mensagem TryNew(int servicoId, out GNVCilindroChild businessObject)
		{
			Mensagem msg = new Mensagem();
			businessObject = null;

			try
			{
				businessObject = GNVCilindroChild.New(servicoId);
			}
			catch (Exception ex)
			{
				ExceptionHandlerBlock.CatchNewBlock(ex, ref msg);
			}

			return msg;
		}

        public static Mensagem TryDelete(int id)
		{
			Mensagem msg = new Mensagem();

			try
			{
				GNVCilindroChild.Delete(id);
			}
			catch (Exception ex)
			{
				ExceptionHandlerBlock.CatchDeleteBlock(ex, ref msg);
			}

			return msg;
		}

        /// <summary>
        /// Checks run in order: a null argument, then broken rules, then ApplyEdit and Save. An
        /// invalid object returns a message listing its broken rules and is never saved.
        /// </summary>
        public static Mensagem TrySave(ref GNVCilindroChild businessObject)
		{
			Mensagem msg = new Mensagem();

			#region Check null business object

			try
			{
				if (businessObject == null)
					throw new ArgumentNullException("businessObject");
			}
			catch (Exception ex)
			{
				// The ArgumentNullException is caught immediately so that its stack trace can be
				// formatted into the returned message.
				msg = new Mensagem(string.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
				return msg;
			}

			#endregion

			#region Check BrokenRules

			try
			{
				if (!businessObject.IsValid)
				{
					msg = new Mensagem(string.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
					return msg;
				}
			}
			catch (Exception ex)
			{
				ExceptionHandlerBlock.CatchSaveBlock(ex, ref msg);
			}

			#endregion

			#region Save

			try
			{
				businessObject.ApplyEdit();
				// The reference is replaced because Save returns the saved instance, which carries
				// the new Id and row version.
				businessObject = businessObject.Save();
			}
			catch (Exception ex)
			{
				ExceptionHandlerBlock.CatchSaveBlock(ex, ref msg);
			}

			#endregion

			return msg;
		}

        private void CalcularUltimaRequalificacao()
        {
            // A manufacture date later than five years before today copies into
            // UltimaRequalificacao. For example, a cylinder made two years ago gets that date,
            // while one made six years ago keeps its current value.
            if (_dataFabricacao.Date.Date > DateTime.Today.AddYears(-5))
            {
                // Goes through the property setter so that ProximaRequalificacao is recalculated
                // as well.
                UltimaRequalificacao = _dataFabricacao.Date;
            }
        }

        private void CalcularProximaRequalificacao()
        {
            // With no last requalification, the next one is the manufacture date plus five years.
            // Otherwise it is the last requalification plus five, e.g. made two years ago gives
            // next due in three years.
            if (_ultimaRequalificacao.IsEmpty)
            {
                ProximaRequalificacao = _dataFabricacao.Date.AddYears(5);
                return;
            }

            ProximaRequalificacao = _ultimaRequalificacao.Date.AddYears(5);
        }

	}

}
