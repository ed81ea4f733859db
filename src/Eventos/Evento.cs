/*
 * Holds one logged event (source machine, time, description, exception type, method, operation,
 * stack trace, screen, type, user, application name and versions) as a CSLA editable root object
 * and persists it through stored procedures on Database.MELMELINConnection. String setters turn
 * null into empty and trim before comparing, and call PropertyHasChanged only on a real change,
 * which marks the object dirty and rechecks the rules registered in AddCommonRules. The static
 * factories go through DataPortal to the DataPortal_Create/Fetch/Insert/Update/Delete methods, and
 * the Try* wrappers turn exceptions into Mensagem results. RegistrarEvento uses TryNew and TrySave
 * to build and save an event from a Mensagem in one call, and two static tools read the oldest
 * event time and pass a cut-off date to a log-deletion procedure.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using OtimizaCoreSF;

namespace SIV.Library.Eventos
{
	/// <summary>
	/// Evento (editable root object).
	/// </summary>
	[Serializable()]
	public class Evento : BusinessBase<Evento>
	{

		#region Attributes

		/// <summary>
		/// A new object already has its key before insert; FetchObject overwrites it with the
		/// stored Id.
		/// </summary>
		private Guid _id = Guid.NewGuid();
        private string _computadorOrigem = string.Empty;
        /// <summary>
        /// Starts at the current time from Otimiza.InternalDateTime.Now; kept as a SmartDate so
        /// both the DateTime and the text properties can read and write the same value.
        /// </summary>
        private SmartDate _dataHoraOcorrencia = new SmartDate(Otimiza.InternalDateTime.Now);
        private string _descricao = string.Empty;
        private string _exception = string.Empty;
        private string _metodo = string.Empty;
        private string _operacao = string.Empty;
        private string _stackTrace = string.Empty;
        private string _tela = string.Empty;
        private string _tipo = string.Empty;
        private string _usuarioLogado = string.Empty;
        private string _nomeAplicacao = string.Empty;
        private string _versaoAplicacao = string.Empty;
        private string _versaoMELMELIN = string.Empty;
        private string _versaoMELMELINHistoricos = string.Empty;
		#endregion

		#region Business Methods

		/// <summary>
		/// Marks Id as the primary key and not database-generated for data-bound controls; there is
		/// no setter, so only construction and FetchObject assign it.
		/// </summary>
		[System.ComponentModel.DataObjectField(true, false)]
		public Guid Id
		{
			get { return _id; }
		}
        public string ComputadorOrigem
        {
            get { return _computadorOrigem; }
            // Null becomes empty and the value is trimmed before the comparison, so assigning "
            // PC1 " when "PC1" is stored is no change and does not mark the object dirty; the
            // other string setters follow the same pattern.
            set
            {
                if (value == null)
                    value = string.Empty;
                value = value.Trim();

                if (!_computadorOrigem.Equals(value))
                {
                    _computadorOrigem = value;
                    PropertyHasChanged("ComputadorOrigem");
                }
            }
        }
        public DateTime DataHoraOcorrencia
        {
            get { return this._dataHoraOcorrencia.Date; }
            // Compares only the DateTime and replaces the whole SmartDate, so setting the same
            // instant twice raises no change.
            set
            {
                if (!this._dataHoraOcorrencia.Date.Equals(value))
                {
                    this._dataHoraOcorrencia = new SmartDate(value);
                    PropertyHasChanged("DataHoraOcorrencia");
                }
            }
        }
        public string DataHoraOcorrenciaString
        {
            get { return this._dataHoraOcorrencia.Text; }
            // Assigning Text makes SmartDate parse the string; the change is reported under the
            // string property's name, and the dependency added in AddCommonRules makes rules on
            // DataHoraOcorrencia run as well.
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!this._dataHoraOcorrencia.Equals(value))
                {
                    this._dataHoraOcorrencia.Text = value;
                    this.PropertyHasChanged("DataHoraOcorrenciaString");
                }
            }
        }
        public string Descricao
        {
            get { return _descricao; }
            set
            {
                if (value == null)
                    value = string.Empty;
                value = value.Trim();

                if (!_descricao.Equals(value))
                {
                    _descricao = value;
                    PropertyHasChanged("Descricao");
                }
            }
        }
        public string Exception
        {
            get { return _exception; }
            set
            {
                if (value == null)
                    value = string.Empty;
                value = value.Trim();

                if (!_exception.Equals(value))
                {
                    _exception = value;
                    PropertyHasChanged("Exception");
                }
            }
        }
        public string Metodo
        {
            get { return _metodo; }
            set
            {
                if (value == null)
                    value = string.Empty;
                value = value.Trim();

                if (!_metodo.Equals(value))
                {
                    _metodo = value;
                    PropertyHasChanged("Metodo");
                }
            }
        }
        public string Operacao
        {
            get { return _operacao; }
            set
            {
                if (value == null)
                    value = string.Empty;
                value = value.Trim();

                if (!_operacao.Equals(value))
                {
                    _operacao = value;
                    PropertyHasChanged("Operacao");
                }
            }
        }
        public string StackTrace
        {
            get { return _stackTrace; }
            set
            {
                if (value == null)
                    value = string.Empty;
                value = value.Trim();

                if (!_stackTrace.Equals(value))
                {
                    _stackTrace = value;
                    PropertyHasChanged("StackTrace");
                }
            }
        }
        public string Tela
        {
            get { return _tela; }
            set
            {
                if (value == null)
                    value = string.Empty;
                value = value.Trim();

                if (!_tela.Equals(value))
                {
                    _tela = value;
                    PropertyHasChanged("Tela");
                }
            }
        }
        public string Tipo
        {
            get { return _tipo; }
            set
            {
                if (value == null)
                    value = string.Empty;
                value = value.Trim();

                if (!_tipo.Equals(value))
                {
                    _tipo = value;
                    PropertyHasChanged("Tipo");
                }
            }
        }
        public string UsuarioLogado
        {
            get { return _usuarioLogado; }
            set
            {
                if (value == null)
                    value = string.Empty;
                value = value.Trim();

                if (!_usuarioLogado.Equals(value))
                {
                    _usuarioLogado = value;
                    PropertyHasChanged("UsuarioLogado");
                }
            }
        }
        public string NomeAplicacao
        {
            get { return _nomeAplicacao; }
            set
            {
                if (value == null)
                    value = string.Empty;
                value = value.Trim();

                if (!_nomeAplicacao.Equals(value))
                {
                    _nomeAplicacao = value;
                    PropertyHasChanged("NomeAplicacao");
                }
            }
        }
        public string VersaoAplicacao
        {
            get { return _versaoAplicacao; }
            set
            {
                if (value == null)
                    value = string.Empty;
                value = value.Trim();

                if (!_versaoAplicacao.Equals(value))
                {
                    _versaoAplicacao = value;
                    PropertyHasChanged("VersaoAplicacao");
                }
            }
        }
        public string VersaoMELMELIN
        {
            get { return _versaoMELMELIN; }
            set
            {
                if (value == null)
                    value = string.Empty;
                value = value.Trim();

                if (!_versaoMELMELIN.Equals(value))
                {
                    _versaoMELMELIN = value;
                    PropertyHasChanged("VersaoMELMELIN");
                }
            }
        }
        public string VersaoMELMELINHistoricos
        {
            get { return _versaoMELMELINHistoricos; }
            set
            {
                if (value == null)
                    value = string.Empty;
                value = value.Trim();

                if (!_versaoMELMELINHistoricos.Equals(value))
                {
                    _versaoMELMELINHistoricos = value;
                    PropertyHasChanged("VersaoMELMELINHistoricos");
                }
            }
        }
		/// <summary>
		/// Returns the Id value
		/// </summary>
		protected override object GetIdValue()
		{
			return _id;
		}

		/// <summary>
		/// Empty; AddBusinessRules calls it after the common rules.
		/// </summary>
		private void AddCustomRules()
		{
		}

		/// <summary>
		/// Makes ComputadorOrigem, DataHoraOcorrenciaString, Descricao and NomeAplicacao required,
		/// and caps most strings at 50 characters; Descricao and StackTrace have no length rule.
		/// </summary>
		private void AddCommonRules()
		{
			this.ValidationRules.AddRule(CommonRules.StringRequired, "ComputadorOrigem");
			this.ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("ComputadorOrigem", 50));

			this.ValidationRules.AddRule(CommonRules.StringRequired, "DataHoraOcorrenciaString");
			// Links the two date properties so that checking rules for either one also checks the
			// other; the required rule therefore reruns when DataHoraOcorrencia is set directly.
			this.ValidationRules.AddDependantProperty("DataHoraOcorrencia", "DataHoraOcorrenciaString", true);

			this.ValidationRules.AddRule(CommonRules.StringRequired, "Descricao");
			// This 50-character cap is why RegistrarEvento cuts the exception type name to 50
			// characters before assigning it.
			this.ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Exception", 50));
			this.ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Metodo", 50));
			this.ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Operacao", 50));
			this.ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Tela", 50));
			this.ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Tipo", 50));
			this.ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("UsuarioLogado", 50));

			this.ValidationRules.AddRule(CommonRules.StringRequired, "NomeAplicacao");
			this.ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NomeAplicacao", 50));
			
            this.ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("VersaoAplicacao", 50));
			this.ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("VersaoMELMELIN", 50));
			this.ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("VersaoMELMELINHistoricos", 50));
		}

		protected override void AddBusinessRules()
		{
			AddCommonRules();

			AddCustomRules();
		}
		#endregion

		#region Authorization Rules

		/// <summary>
		/// These four checks test role names on the current CSLA principal; New, Get and Delete do
		/// not call them, so callers must do so themselves.
		/// </summary>
		public static bool CanGetObject()
		{
			return Csla.ApplicationContext.User.IsInRole("EventoGet");
		}
		public static bool CanAddObject()
		{
			return Csla.ApplicationContext.User.IsInRole("EventoAdd");
		}
		public static bool CanUpdateObject()
		{
			return Csla.ApplicationContext.User.IsInRole("EventoUpdate");
		}
		public static bool CanDeleteObject()
		{
			return Csla.ApplicationContext.User.IsInRole("EventoDelete");
		}
		#endregion

		#region Factory Methods

		/// <summary>
		/// Kept protected so outside code goes through New, Get or GetChild; GetChild is the only
		/// direct caller here.
		/// </summary>
		protected Evento() { }// require use of factory methods

		public static Evento New()
		{
			// DataPortal_Create is marked RunLocal, so creation stays in the client process and
			// only runs the rules, leaving a fresh object invalid until its required fields are
			// filled.
			return DataPortal.Create<Evento>();
		}

		public static Evento Get(Guid id)
		{
			return DataPortal.Fetch<Evento>(new Criteria(id));
		}

		public static void Delete(Guid id)
		{
			DataPortal.Delete(new Criteria(id));
		}
		#endregion

		#region Data Access Portal

		[RunLocal()]
		protected override void DataPortal_Create()
		{
			ValidationRules.CheckRules();
		}
		#region dp

		/// <summary>
		/// Opens the connection first and wraps any open failure in DatabaseConnectionException, so
		/// SQL errors from the procedure itself are kept apart from connection errors.
		/// </summary>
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
					throw new DatabaseConnectionException(cn, ex);
				}
				ExecuteFetch(cn, criteria);
			}
		}
		private void ExecuteFetch(SqlConnection cn, Criteria criteria)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "SivWin_Eventos_Get";
				cm.Parameters.AddWithValue("@Id", criteria.Id);
				
				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					// When ReadData returns false the object keeps its default values, still gets
					// its rules checked, and no fields are read.
					if (!ReadData(dr))
					{
						this.ValidationRules.CheckRules();
						return;
					}
					FetchObject(dr);
					FetchChildren(dr);
				}
			}
		}
		/// <summary>
		/// Also used by GetChild on a reader the caller has already positioned, so it reads the
		/// current row without advancing it.
		/// </summary>
		private void FetchObject(SafeDataReader dr)
		{
			// Any failure while reading a column, such as a missing name or wrong type, is
			// rethrown as DataReaderException.
			try
			{
				_id = dr.GetGuid("Id");
				_computadorOrigem = dr.GetString("ComputadorOrigem");
				// Reuses the current EmptyIsMin setting and tags the loaded time as local.
				_dataHoraOcorrencia = dr.GetSmartDate("DataHoraOcorrencia", _dataHoraOcorrencia.EmptyIsMin, DateTimeKind.Local);
				_descricao = dr.GetString("Descricao");
				_exception = dr.GetString("Exception");
				_metodo = dr.GetString("Metodo");
				_operacao = dr.GetString("Operacao");
				_stackTrace = dr.GetString("StackTrace");
				_tela = dr.GetString("Tela");
				_tipo = dr.GetString("Tipo");
				_usuarioLogado = dr.GetString("UsuarioLogado");
				_nomeAplicacao = dr.GetString("NomeAplicacao");
				_versaoAplicacao = dr.GetString("VersaoAplicacao");
				_versaoMELMELIN = dr.GetString("VersaoMELMELIN");
				_versaoMELMELINHistoricos = dr.GetString("VersaoMELMELINHistoricos");
			}
			catch (Exception ex)
			{
				throw new DataReaderException(ex);
			}
			// Runs after loading so the broken-rule list reflects the stored data rather than the
			// defaults.
			this.ValidationRules.CheckRules();
		}
		private void FetchChildren(SafeDataReader dr)
		{
		}

		
		/// <summary>
		/// Insert and the empty UpdateChildren share one open connection; a failed insert throws
		/// before UpdateChildren runs.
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
					throw new DatabaseConnectionException(cn, ex);
				}
				ExecuteInsert(cn);
				UpdateChildren(cn);
			}
		}
		private void ExecuteInsert(SqlConnection cn)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "SivWin_Eventos_Add";
				AddInsertParameters(cm);
				try
				{
					cm.ExecuteNonQuery();
				}
				catch (SqlException ex)
				{
					// SqlExceptions go through CheckDataBaseRules so procedure validation errors
					// surface as DatabaseValidationException.
					CheckDataBaseRules(ex);
				}
			}
		}
		private void AddInsertParameters(SqlCommand cm)
		{
			cm.Parameters.AddWithValue("@Id", _id);
			cm.Parameters.AddWithValue("@ComputadorOrigem", _computadorOrigem);
			// DBValue hands the database DBNull for an empty SmartDate instead of a min or max
			// date.
			cm.Parameters.AddWithValue("@DataHoraOcorrencia", _dataHoraOcorrencia.DBValue);
			cm.Parameters.AddWithValue("@Descricao", _descricao);
			cm.Parameters.AddWithValue("@Exception", _exception);
			cm.Parameters.AddWithValue("@Metodo", _metodo);
			cm.Parameters.AddWithValue("@Operacao", _operacao);
			cm.Parameters.AddWithValue("@StackTrace", _stackTrace);
			cm.Parameters.AddWithValue("@Tela", _tela);
			cm.Parameters.AddWithValue("@Tipo", _tipo);
			cm.Parameters.AddWithValue("@UsuarioLogado", _usuarioLogado);
			cm.Parameters.AddWithValue("@NomeAplicacao", _nomeAplicacao);
			cm.Parameters.AddWithValue("@VersaoAplicacao", _versaoAplicacao);
			cm.Parameters.AddWithValue("@VersaoMELMELIN", _versaoMELMELIN);
			cm.Parameters.AddWithValue("@VersaoMELMELINHistoricos", _versaoMELMELINHistoricos);
		}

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
				// Skips the update procedure when nothing changed, but UpdateChildren is still
				// called.
				if (base.IsDirty)
					ExecuteUpdate(cn);
				UpdateChildren(cn);
			}
		}
		private void ExecuteUpdate(SqlConnection cn)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "SivWin_Eventos_Update";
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
			cm.Parameters.AddWithValue("@ComputadorOrigem", _computadorOrigem);
			cm.Parameters.AddWithValue("@DataHoraOcorrencia", _dataHoraOcorrencia.DBValue);
			cm.Parameters.AddWithValue("@Descricao", _descricao);
			cm.Parameters.AddWithValue("@Exception", _exception);
			cm.Parameters.AddWithValue("@Metodo", _metodo);
			cm.Parameters.AddWithValue("@Operacao", _operacao);
			cm.Parameters.AddWithValue("@StackTrace", _stackTrace);
			cm.Parameters.AddWithValue("@Tela", _tela);
			cm.Parameters.AddWithValue("@Tipo", _tipo);
			cm.Parameters.AddWithValue("@UsuarioLogado", _usuarioLogado);
			cm.Parameters.AddWithValue("@NomeAplicacao", _nomeAplicacao);
			cm.Parameters.AddWithValue("@VersaoAplicacao", _versaoAplicacao);
			cm.Parameters.AddWithValue("@VersaoMELMELIN", _versaoMELMELIN);
			cm.Parameters.AddWithValue("@VersaoMELMELINHistoricos", _versaoMELMELINHistoricos);
		}
		private void UpdateChildren(SqlConnection cn)
		{
		}

		/// <summary>
		/// Deferred deletion of an object marked for delete takes the same path as the static
		/// Delete, using the object's own Id.
		/// </summary>
		protected override void DataPortal_DeleteSelf()
		{
			DataPortal_Delete(new Criteria(_id));
		}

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
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "SivWin_Eventos_Delete";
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
		/// <summary>
		/// Builds an object from the caller's reader row; MarkOld flags it as existing and not
		/// dirty, so a later save updates rather than inserts.
		/// </summary>
		internal static Evento GetChild(SafeDataReader dr)
		{
			Evento child = new Evento();
			child.FetchObject(dr);
			child.MarkOld();
			return child;
		}

		/// <summary>
		/// Deletes only an object that is both dirty and already stored; afterwards MarkNew flags
		/// it as unsaved, so saving it again would insert.
		/// </summary>
		internal void DeleteChild(SqlConnection cn)
		{
			if (!this.IsDirty)
				return;
			if (this.IsNew)
				return;
			ExecuteDelete(cn, new Criteria(_id));
			this.MarkNew();
		}

		#endregion
		#endregion

		#region Save

		/// <summary>
		/// Only delegates to the base save, which chooses insert, update or delete from the
		/// object's state and returns the resulting object.
		/// </summary>
		public override Evento Save()
		{
			return base.Save();
		}
	
		#endregion

		#region DataBase messages

		/// <summary>
		/// SQL Server uses error number 50000 for RAISERROR with a message text, so such messages
		/// become DatabaseValidationException; every other SqlException is rethrown.
		/// </summary>
		private void CheckDataBaseRules(SqlException ex)
		{
			if (ex.Number == 50000)
				throw new DatabaseValidationException(ex.Message);
			throw ex;
		}

		#endregion

		#region Try Methods

		/// <summary>
		/// An empty Mensagem means success; exceptions are mapped by CatchGetBlock and leave
		/// businessObject null.
		/// </summary>
		public static Mensagem TryGet(Guid id, out Evento businessObject, Boolean verificarHasData)
		{
			Mensagem mensagem = new Mensagem();
			businessObject = null;
			try
			{
				businessObject = Evento.Get(id);
			}
			catch (System.Exception excecao)
			{
				ExceptionHandlerBlock.CatchGetBlock(excecao, ref mensagem);
				return mensagem;
			}
			// With the check on, a fetch that found no row returns a "not found" message naming
			// the type Evento, yet businessObject is still set to the empty object.
			if (verificarHasData && (!businessObject.HasData))
			{
				mensagem = new Mensagem(String.Format(MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
				return mensagem;
			}
			return mensagem;
		}
		/// <summary>
		/// Defaults to checking that data was found.
		/// </summary>
		public static Mensagem TryGet(Guid id, out Evento businessObject)
		{
			return TryGet(id, out businessObject, true);
		}

		/// <summary>
		/// On failure businessObject stays null and the message comes from CatchNewBlock.
		/// </summary>
		public static Mensagem TryNew(out Evento businessObject)
		{
			Mensagem mensagem = new Mensagem();
			businessObject = null;
			try
			{
				businessObject = Evento.New();
			}
			catch (System.Exception excecao)
			{
				ExceptionHandlerBlock.CatchNewBlock(excecao, ref mensagem);
			}
			return mensagem;
		}

		public static Mensagem TryDelete(Guid id)
		{
			Mensagem mensagem = new Mensagem();
			try
			{
				Evento.Delete(id);
			}
			catch (System.Exception excecao)
			{
				ExceptionHandlerBlock.CatchDeleteBlock(excecao, ref mensagem);
			}
			return mensagem;
		}
		
		/// <summary>
		/// Returns an empty Mensagem on success; a null argument yields a message built from the
		/// stack trace, and an invalid object yields a message listing its broken rules without
		/// touching the database.
		/// </summary>
		public static Mensagem TrySave(ref Evento businessObject)
		{
			Mensagem mensagem = new Mensagem();
			try
			{
				if ((Object)businessObject == null)
				{
					throw new ArgumentNullException("businessObject");
				}
			}
			catch (System.Exception excecao)
			{
				mensagem = new Mensagem(String.Format(MensagemDefeitoSF.ArgumentoNulo, excecao.StackTrace));
				return mensagem;
			}
			try
			{
				if (!businessObject.IsValid)
				{
					mensagem = new Mensagem(String.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
					return mensagem;
				}
				// ApplyEdit closes any open edit level first; Save returns the saved object, which
				// may be another instance, so the caller's reference is replaced.
				businessObject.ApplyEdit();
				businessObject = businessObject.Save();
			}
			catch (System.Exception excecao)
			{
				ExceptionHandlerBlock.CatchSaveBlock(excecao, ref mensagem);
			}
			return mensagem;
		}

		/// <summary>
		/// If creation fails it returns at once, and TrySave's result is discarded, so an event
		/// that breaks a rule, such as an empty Descricao or a Metodo over 50 characters, is
		/// silently not stored.
		/// </summary>
		public static void RegistrarEvento(Mensagem mensagem, OperacaoEventoEnum operacao, String metodo, String nomeAplicacao, String tela, String usuario, String versaoAplicacao, string versaoMELMELIN, string versaoHistoricos)
		{
			Evento evento;
			if (!(TryNew(out evento))
				.Sucesso)
				return;
			// The machine name, not a caller argument, fills ComputadorOrigem.
			evento.ComputadorOrigem = Environment.MachineName;
            evento.DataHoraOcorrencia = Otimiza.InternalDateTime.Now;
			evento.Descricao = mensagem.Descricao;
			// The exception type's full name is stored, not its message;
			// "System.Data.SqlClient.SqlException" (34 characters) is kept whole, while a
			// 60-character name keeps its first 50.
			if (mensagem.Exception != null) evento.Exception = mensagem.Exception.GetType().FullName.Length > 50 ? mensagem.Exception.GetType().FullName.Substring(0, 50) : mensagem.Exception.GetType().FullName;

            evento.Metodo = metodo;
			evento.NomeAplicacao = nomeAplicacao;
            
            // Stores the enum member's name, the same text EventoOperacaoList offers.
            evento.Operacao = operacao.ToString();
            evento.StackTrace = mensagem.StackTrace;
            
            evento.Tela = tela;
            evento.Tipo = mensagem.MensagemTipo.ToString();
            
            evento.UsuarioLogado = usuario;

			evento.VersaoAplicacao = versaoAplicacao;
			evento.VersaoMELMELIN = versaoMELMELIN;
			evento.VersaoMELMELINHistoricos = versaoHistoricos;
			TrySave(ref evento);
		}

		#endregion

		#region Tools
		/// <summary>
		/// Passes the cut-off date in the sortable "s" pattern (yyyy-MM-ddTHH:mm:ss), so fractional
		/// seconds are dropped; SQL errors here skip CheckDataBaseRules and surface as plain
		/// SqlException.
		/// </summary>
		public static void EventoLogExclusao(DateTime dataHora)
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
                using (SqlCommand cm = cn.CreateCommand())
                {
                    cm.CommandType = CommandType.StoredProcedure;
                    cm.CommandText = "SivWin_Eventos_Log_Delete";
                    cm.Parameters.AddWithValue("@DataHora", dataHora.ToString("s"));
                    cm.ExecuteNonQuery();
                }
            }
		}

        /// <summary>
        /// Reads the earliest DataHoraOcorrencia in the events table; if the table is empty, it
        /// returns the date of an empty SmartDate.
        /// </summary>
        public static DateTime ObterDataParaExclusao()
        {
            SmartDate retorno = new SmartDate();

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
                using (SqlCommand cm = cn.CreateCommand())
                {
                    cm.CommandType = CommandType.Text;
                    cm.CommandText = "SELECT TOP(1) DATAHORAOCORRENCIA FROM SIVWIN_EVENTOS ORDER BY DATAHORAOCORRENCIA ASC";
                    cm.ExecuteNonQuery();

                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        // TOP(1) limits the loop to at most one row; each read keeps the current
                        // EmptyIsMin setting and marks the date as local.
                        while (dr.Read())
                            retorno = dr.GetSmartDate("DataHoraOcorrencia", retorno.EmptyIsMin, DateTimeKind.Local);
                    }
                }
            }

            return retorno.Date;
        }
		#endregion

		#region nested Classes

		/// <summary>
		/// Serializable so it can cross the data portal; it carries only the Id used by fetch and
		/// delete.
		/// </summary>
		[Serializable()]
		protected class Criteria
		{
			public Guid Id;

			public Criteria(Guid id)
			{
				this.Id = id;
			}
		}
		#endregion
	}
}
