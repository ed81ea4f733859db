/*
 * Holds one schedule for copying videos as a CSLA editable object: a name, an active flag, seven
 * weekday flags, a maximum upload rate, daily start and end times, and the date of the first video
 * to copy. The static New, Get and Delete go through DataPortal, which calls the matching
 * DataPortal_ methods. Each of those opens its own OtmSqlConnection and runs one
 * SivWin_AgendamentoCopiaVideo stored procedure. Property setters raise PropertyHasChanged only on
 * a real change, while FetchObject writes the fields directly. Rules are registered in
 * AddBusinessRules and AddInstanceBusinessRules and checked after create and fetch. The TryGet,
 * TryNew, TryDelete and TrySave wrappers call New, Get, Delete and Save and turn exceptions into a
 * Mensagem.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Linq;

using Csla;
using Csla.Data;
using OtimizaCsla;
using Csla.Validation;

using Otimiza;
using CoreLibrary;
using OtimizaCoreSF;
using PrincipalLibrary.Historicos;

namespace SIV.Library.AgendamentosCopiaVideos
{
	[Serializable()]
	public partial class AgendamentoCopiaVideo : HistoricoBusinessBase<AgendamentoCopiaVideo>
	{
		#region Constructors / Factory methods

		/// <summary>
		/// Protected so that callers get instances only through New, Get or GetChild, which set up
		/// the object through the data portal or the reader.
		/// </summary>
		protected AgendamentoCopiaVideo()
		{
		}

        public static AgendamentoCopiaVideo New()
        {
            // DataPortal.Create ends in DataPortal_Create, which is marked RunLocal and only
            // checks rules, so no database call is made and nothing is stored until Save.
            return DataPortal.Create<AgendamentoCopiaVideo>();
        }

		public static AgendamentoCopiaVideo Get(Guid id)
        {
            // The Guid is wrapped in Criteria because DataPortal picks the DataPortal_Fetch
            // overload whose parameter matches the criteria type.
            return DataPortal.Fetch<AgendamentoCopiaVideo>(new Criteria(id));
        }

		public static void Delete(Guid id)
		{
            // Routed to the private DataPortal_Delete(Criteria), which deletes by id without
            // loading the object first.
            DataPortal.Delete(new Criteria(id));
		}
		#endregion
		
		#region Atributos

		/// <summary>
		/// Each permission check asks the current CSLA principal for a fixed role name, one per
		/// operation; this class does not call these checks itself.
		/// </summary>
		public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("AgendamentoCopiaVideosGet");
        }

        public static bool CanAddObject()
        {
            return Csla.ApplicationContext.User.IsInRole("AgendamentoCopiaVideosAdd");
        }

        public static bool CanUpdateObject()
        {
            return Csla.ApplicationContext.User.IsInRole("AgendamentoCopiaVideosUpdate");
        }

        public static bool CanDeleteObject()
        {
            return Csla.ApplicationContext.User.IsInRole("AgendamentoCopiaVideosDelete");
        }

		#region Id

        private Guid _id = Guid.NewGuid();

		[DataObjectField(true, false)]
		[NotNotifyPropertyChange]
        public Guid Id
        {
            // Read-only: apart from construction, the id changes only through FetchObject.
            get { return _id; }
        }

		#endregion // Id

		#region Nome

        private string _nome = string.Empty;

		public string Nome
        {
            get { return _nome; }
            // Null becomes empty and the value is trimmed before comparing, so setting "  Ana " on
            // an object whose name is "Ana" raises no change and keeps the object clean.
            set
            {
                if (value == null)
                    value = string.Empty;

				value = value.Trim();

                if (!_nome.Equals(value))
                {
                    _nome = value;
                    PropertyHasChanged("Nome");
                }
            }
        }

		#endregion // Nome

		#region Ativo

		private bool _ativo = true;

		public bool Ativo
		{
			get { return _ativo; }
			set	
			{
				// Each flag setter compares before assigning, so setting the current value leaves
				// IsDirty untouched.
				if (!_ativo.Equals(value))
				{
					_ativo = value;
					PropertyHasChanged("Ativo");
				}
			}
		}

		#endregion // Ativo

		#region Segunda

        private bool _segunda = false;

        public bool Segunda
        {
            get { return _segunda; }
            set
            {
                // The weekday flags are independent booleans; nothing in this class requires at
                // least one of them to be true.
                if (!_segunda.Equals(value))
                {
                    _segunda = value;
                    PropertyHasChanged("Segunda");
                }
            }
        }

        #endregion // Segunda

        #region Terca

        private bool _terca = false;

        [DisplayName("Terça")]
        public bool Terca
        {
            get { return _terca; }
            set
            {
                if (!_terca.Equals(value))
                {
                    _terca = value;
                    PropertyHasChanged("Terca");
                }
            }
        }

        #endregion // Terca

        #region Quarta

        private bool _quarta = false;

        public bool Quarta
        {
            get { return _quarta; }
            set
            {
                if (!_quarta.Equals(value))
                {
                    _quarta = value;
                    PropertyHasChanged("Quarta");
                }
            }
        }

        #endregion // Quarta

        #region Quinta

        private bool _quinta = false;

        public bool Quinta
        {
            get { return _quinta; }
            set
            {
                if (!_quinta.Equals(value))
                {
                    _quinta = value;
                    PropertyHasChanged("Quinta");
                }
            }
        }

        #endregion // Quinta

        #region Sexta

        private bool _sexta = false;

        public bool Sexta
        {
            get { return _sexta; }
            set
            {
                if (!_sexta.Equals(value))
                {
                    _sexta = value;
                    PropertyHasChanged("Sexta");
                }
            }
        }

        #endregion // Sexta

        #region Sabado

        private bool _sabado = false;

        [DisplayName("Sábado")]
        public bool Sabado
        {
            get { return _sabado; }
            set
            {
                if (!_sabado.Equals(value))
                {
                    _sabado = value;
                    PropertyHasChanged("Sabado");
                }
            }
        }

        #endregion // Sabado

        #region Domingo

        private bool _domingo = false;

        public bool Domingo
        {
            get { return _domingo; }
            set
            {
                if (!_domingo.Equals(value))
                {
                    _domingo = value;
                    PropertyHasChanged("Domingo");
                }
            }
        }

        #endregion // Domingo

        #region UploadMaximo

        /// <summary>
        /// The field holds the rate multiplied by 1024, and that raw value is what gets stored and
        /// sent to the procedures; the default 307200 reads back as 300 through the property.
        /// </summary>
        private int _uploadMaximo = 307200; //300Mbps em Kbps

        // A propriedade apresenta o valor formatado a partir de Kbs em Mbps

        [DisplayName("Upload Máximo")]
        public int UploadMaximo
        {
            // Integer division, so any remainder is dropped: a stored 1500 reads as 1.
            get { return (_uploadMaximo / 1024); }
            set
            {
                // The comparison is made in the divided unit: with 1500 stored, setting 1 counts
                // as no change and the field keeps 1500; setting 2 stores 2048.
                if (!(_uploadMaximo / 1024).Equals(value))
                {
                    _uploadMaximo = value * 1024;
                    PropertyHasChanged("UploadMaximo");
                }
            }
        }

        #endregion // Upload

		#region HoraInicio

        /// <summary>
        /// Default start is today's date at 08:00, built by formatting InternalDateTime.Now as a
        /// short date string and parsing it back together with the time.
        /// </summary>
        private SmartDate _horaInicio = SmartDate.Parse(String.Format("{0} {1}", InternalDateTime.Now.ToShortDateString(), "08:00:00"));

		[OtimizaCsla.NotNotifyPropertyChange]
        public DateTime HoraInicio
        {
            get { return _horaInicio.Date; }
            set
            {
				// Setting a new time also rewrites HoraInicioString as two-digit hour and minute,
				// so 8:05 becomes "08:05"; HoraInicioString is updated and its change raised
				// before HoraInicio's own change.
				if (!_horaInicio.Date.Equals(value))
				{
					_horaInicio = new SmartDate(value);
					this.HoraInicioString = String.Format(
                        "{0:d2}:{1:d2}",
                        _horaInicio.Date.Hour,
                        _horaInicio.Date.Minute);
					PropertyHasChanged("HoraInicio");
				}                
            }
        }

        #endregion // HoraInicio

        #region HoraInicioString

        /// <summary>
        /// Starts empty even though _horaInicio has a default. It is only filled once HoraInicio is
        /// set or the object is fetched.
        /// </summary>
        private String _horaInicioString = String.Empty;

        [DisplayName("Hora Início")]
        public String HoraInicioString
        {
            // Only the HoraInicio setter and FetchObject derive this text from the time; assigning
            // the string directly does not change HoraInicio.
            get { return _horaInicioString; }
            set
            {
                // Null is stored as an empty string so that the Equals call below never runs on
                // null.
                if (value == null)
                    value = String.Empty;

                if (!_horaInicioString.Equals(value))
                {
                    _horaInicioString = value;
                    PropertyHasChanged("HoraInicioString");
                }
            }
        }

        #endregion // HoraInicioString

		#region HoraFim

        /// <summary>
        /// Default end is today's date at 19:00, built the same way as the start time.
        /// </summary>
        private SmartDate _horaFim = SmartDate.Parse(String.Format("{0} {1}", InternalDateTime.Now.ToShortDateString(), "19:00:00"));

		[OtimizaCsla.NotNotifyPropertyChange]
        public DateTime HoraFim
        {
            get { return _horaFim.Date; }
            set
            {
				// Mirrors HoraInicio: a real change rewrites HoraFimString as "HH:mm" before
				// raising HoraFim.
				if (!_horaFim.Date.Equals(value))
				{
					_horaFim = new SmartDate(value);
					this.HoraFimString = String.Format(
                        "{0:d2}:{1:d2}",
                        _horaFim.Date.Hour,
                        _horaFim.Date.Minute);
					PropertyHasChanged("HoraFim");
				}                
            }
        }

        #endregion // HoraFim

        #region HoraFimString

        /// <summary>
        /// Like _horaInicioString, this starts empty despite the default end time and is filled
        /// only by the HoraFim setter or FetchObject.
        /// </summary>
        private String _horaFimString = String.Empty;

        [DisplayName("Hora Fim")]
        public String HoraFimString
        {
            // This string is independent of HoraFim; writing it does not move the stored end time.
            get { return _horaFimString; }
            set
            {
                if (value == null)
                    value = String.Empty;

                if (!_horaFimString.Equals(value))
                {
                    _horaFimString = value;
                    PropertyHasChanged("HoraFimString");
                }
            }
        }
        #endregion // HoraFimString
        
		#region CopiarVideoAPartirDataHora

        /// <summary>
        /// SmartDate(true) treats an empty date as DateTime.MinValue, which is the value the _Edit
        /// and String properties below treat as "no date".
        /// </summary>
        private SmartDate _copiarVideoAPartirDataHora = new SmartDate(true);

        public DateTime CopiarVideoAPartirDataHora
        {
            get { return _copiarVideoAPartirDataHora.Date; }

            set
            {
                // Stores any DateTime as given, including MinValue, which the other accessors then
                // treat as empty.
                if (!_copiarVideoAPartirDataHora.Date.Equals(value))
                {
                    _copiarVideoAPartirDataHora = new SmartDate(value);
                    PropertyHasChanged("CopiarVideoAPartirDataHora");
                }
            }
        }

        /// <summary>
        /// A data do primeiro vídeo a ser copiado
        /// </summary>
        public DateTime? CopiarVideoAPartirDataHora_Edit
        {
            // Gives editors a nullable view: MinValue, the empty state, comes back as null.
            get
            {
                if (_copiarVideoAPartirDataHora.Date == DateTime.MinValue)
                    return null; // Se a data for min, retorna nulo

                return _copiarVideoAPartirDataHora.Date;
            }

            // Clearing the value goes through CopiarVideoAPartirDataHora with MinValue, so the
            // change notification and the dependant-property rule check both run for either path.
            set
            {
                if (!value.HasValue)
                    CopiarVideoAPartirDataHora = DateTime.MinValue; // Se a data estiver vazia, seta o mínimo.
                else
                    CopiarVideoAPartirDataHora = value.Value;
            }
        }

        /// <summary>
        /// Read-only display text; it has no setter and is not sent to the database.
        /// </summary>
        public string CopiarVideoAPartirDataHoraString
        {
            get 
            {
                // Both MinValue and MaxValue display as empty; any other date shows only its day
                // part, so 2/3/2024 14:30 becomes "02/03/2024".
                if (_copiarVideoAPartirDataHora.Date == DateTime.MinValue || _copiarVideoAPartirDataHora.Date == DateTime.MaxValue)
                    return string.Empty;

                return _copiarVideoAPartirDataHora.Date.Date.ToString("dd/MM/yyyy");
            }
        }
        #endregion // CopiarVideoAPartirDataHora
        
		#endregion // Atributos

		#region Propriedades

        /// <summary>
        /// The base class gets the object's identity from here, so it is the Guid, not the field
        /// values, that tells two instances apart.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }
        
        #endregion // Propriedades

        #region Validação

        /// <summary>
        /// No custom rules are registered here; AddBusinessRules still calls it after the common
        /// rules.
        /// </summary>
        private void AddCustomRules()
        { 
            // adicionar regras customizadas
        }

        private void AddCommonRules()
        {
            // Nome is required and limited to 50 characters; a new object starts with an empty
            // name, so it is invalid until one is set.
            ValidationRules.AddRule(new RuleHandler(CommonRules.StringRequired), "Nome");
            ValidationRules.AddRule(new RuleHandler(CommonRules.StringMaxLength), new CommonRules.MaxLengthRuleArgs("Nome", 50));
            // These rules read the UploadMaximo property, so they check the divided value the
            // getter returns, not the field: a stored 307200 is checked as 300.
            ValidationRules.AddRule(new RuleHandler(CommonRules.IntegerMinValue), new CommonRules.IntegerMinValueRuleArgs("UploadMaximo", 0, "A taxa de upload não pode ser menor que 0 Kbps."));
            ValidationRules.AddRule(new RuleHandler(CommonRules.IntegerMaxValue), new CommonRules.IntegerMaxValueRuleArgs("UploadMaximo", 9999, "A taxa de upload não pode ser maior que 9999 Kbps"));

            // With the last argument true the dependency runs both ways, so changing either date
            // property also reruns the rules attached to the other, including the instance rule
            // below.
            ValidationRules.AddDependantProperty("CopiarVideoAPartirDataHora_Edit", "CopiarVideoAPartirDataHora", true);
		}

		protected override void AddInstanceBusinessRules()
		{
            // Attached to the _Edit property, so editors bound to the nullable property see the
            // error.
            ValidationRules.AddInstanceRule(CopiarVideoAPartirDataHoraRule, "CopiarVideoAPartirDataHora_Edit");
		}

        private bool CopiarVideoAPartirDataHoraRule(object target, RuleArgs e)
        {
            // An empty SmartDate has empty Text, so an unset date passes; only dates after today's
            // InternalDateTime date fail, and the time of day is ignored in the comparison.
            if (_copiarVideoAPartirDataHora.Text != String.Empty && _copiarVideoAPartirDataHora.Date.Date > InternalDateTime.Today)
            {
                e.Description = "A data não pode ser superior a data do dia atual.";
                return false;
            }

            return true;
        }
		
		/// <summary>
		/// Runs the common rules before the custom ones; both add rules shared by every instance,
		/// while AddInstanceBusinessRules adds the date rule per object.
		/// </summary>
		protected override void AddBusinessRules()
		{
			AddCommonRules();
			AddCustomRules();
		}

       
		#endregion // Validação

		#region Data Access

		#region Private methods

        /// <summary>
        /// Serializable so that it can travel with the data portal call; it carries only the Guid
        /// used by fetch and delete.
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

		[RunLocal]
		protected override void DataPortal_Create()
        {   
  			// Checking rules at creation flags broken rules, such as the empty Nome, right away
  			// instead of only after the first edit.
  			ValidationRules.CheckRules();
		}
		
        private void DataPortal_Fetch(Criteria criteria)
        {
			// The connection is disposed when the using block ends, even if the fetch throws.
			using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection))
			{
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // A failed Open is wrapped in DatabaseConnectionException together with the
                    // underlying SqlConnection, separating connection failures from errors in the
                    // procedure.
                    throw new Csla.DatabaseConnectionException(cn.SqlConnection, ex);
                }
				
				ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(OtmSqlConnection cn, Criteria criteria)
        {
			// Calls SivWin_AgendamentoCopiaVideo_Get with @Id only; the reader is read through
			// SafeDataReader.
			using (OtmSqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SivWin_AgendamentoCopiaVideo_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);

				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
	                // When base.ReadData reports false, the object keeps its default field values
	                // and only has its rules checked, so Get returns an object rather than
	                // failing; TryGet then uses HasData to report the record as not found.
	                if (!base.ReadData(dr)) 
	                {
	                    this.ValidationRules.CheckRules();
	                    return;
	                }
				
					// Carregando o objeto BusinessBase
					FetchObject(dr);
					
					// caso existam objetos filhos efetuar a carga a partir deste ponto.
					FetchChildren(dr);
				}
			}
        }
	
        /// <summary>
        /// Writes fields directly, so it raises no PropertyHasChanged; the hour strings are filled
        /// from the loaded times.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
    		// Any read or cast failure is rethrown as DataReaderException, so a missing or
    		// mistyped column shows up as a reader error instead of a raw exception.
    		try
    		{
    			// Carga dos atributos do objeto
    			this._id = dr.GetGuid("Id");
				this._nome = dr.GetString("Nome");
				this._ativo = dr.GetBoolean("Ativo");
                this._segunda = dr.GetBoolean("Segunda");
                this._terca = dr.GetBoolean("Terca");
                this._quarta = dr.GetBoolean("Quarta");
                this._quinta = dr.GetBoolean("Quinta");
                this._sexta = dr.GetBoolean("Sexta");
                this._sabado = dr.GetBoolean("Sabado");
                this._domingo = dr.GetBoolean("Domingo");
                this._uploadMaximo = dr.GetInt32("UploadMaximo");
                // The existing EmptyIsMin setting of each field is passed on, so a null column
                // keeps the same empty convention the defaults use.
                this._horaInicio  = dr.GetSmartDate("HoraInicio", this._horaInicio.EmptyIsMin, DateTimeKind.Local);
                this._horaFim = dr.GetSmartDate("HoraFim", this._horaFim.EmptyIsMin, DateTimeKind.Local);
                // The hour strings are rebuilt from the loaded times, for example 19:00 gives
                // "19:00", so they match even though no setter ran.
                this._horaInicioString = String.Format("{0:d2}:{1:d2}", this._horaInicio.Date.Hour, this._horaInicio.Date.Minute);
                this._horaFimString = String.Format("{0:d2}:{1:d2}", this._horaFim.Date.Hour, this._horaFim.Date.Minute);
                this._copiarVideoAPartirDataHora = dr.GetSmartDate("CopiarVideoAPartirDataHora", this._copiarVideoAPartirDataHora.EmptyIsMin, DateTimeKind.Local);
				
    		}
    		catch (Exception ex)
    		{
    			throw new Csla.DataReaderException(ex);
    		}
			
			// Rules are rechecked after loading because the fields were written directly and no
			// PropertyHasChanged ran a rule.
			this.ValidationRules.CheckRules();    		
        }

        // Caso exista relacionamento, fazer a carga do objeto filho aqui
        private void FetchChildren(SafeDataReader dr)
        {
        }

        /// <summary>
        /// The insert runs first and UpdateChildren second on the same open connection.
        /// </summary>
        protected override void DataPortal_Insert()
        {
            using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection))
            { 
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new Csla.DatabaseConnectionException(cn.SqlConnection, ex);
                }

                ExecuteInsert(cn);

                // Atualizar qulquer objeto que possua filhos relacionados com este
                UpdateChildren(cn);
            }
        }

        /// <summary>
        /// Calls SivWin_AgendamentoCopiaVideo_Add with every field, the id included.
        /// </summary>
        private void ExecuteInsert(OtmSqlConnection cn)
        {
			using (OtmSqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SivWin_AgendamentoCopiaVideo_Add";

	            AddInsertParameters(cm);
			
		        try
		        {
                    cm.ExecuteNonQuery();
		        }
                catch (System.Data.SqlClient.SqlException ex)
		        {
                    // Only SqlException goes to CheckDataBaseRules; other exceptions from
                    // ExecuteNonQuery propagate unchanged.
                    CheckDataBaseRules(ex);
		        }
	        }
        }

        /// <summary>
        /// The same parameters, in the same order, as AddUpdateParameters; a new column has to be
        /// added to both, and read in FetchObject.
        /// </summary>
        private void AddInsertParameters(OtmSqlCommand cm)
        {
			// Passagem dos parametros de entrada
            cm.Parameters.AddWithValue("@Id", this._id);
			cm.Parameters.AddWithValue("@Nome", this._nome);
			cm.Parameters.AddWithValue("@Ativo", this._ativo);
            cm.Parameters.AddWithValue("@Segunda", this._segunda);
            cm.Parameters.AddWithValue("@Terca", this._terca);
            cm.Parameters.AddWithValue("@Quarta", this._quarta);
            cm.Parameters.AddWithValue("@Quinta", this._quinta);
            cm.Parameters.AddWithValue("@Sexta", this._sexta);
            cm.Parameters.AddWithValue("@Sabado", this._sabado);
            cm.Parameters.AddWithValue("@Domingo", this._domingo);
            // Sends the raw field, the rate times 1024, not the value the property shows.
            cm.Parameters.AddWithValue("@UploadMaximo", this._uploadMaximo);
            // DBValue is used so that an empty SmartDate is sent as the database null value
            // instead of MinValue.
            cm.Parameters.AddWithValue("@HoraInicio", this._horaInicio.DBValue);
            cm.Parameters.AddWithValue("@HoraFim", this._horaFim.DBValue);
            cm.Parameters.AddWithValue("@CopiarVideoAPartirDataHora", this._copiarVideoAPartirDataHora.DBValue);
        }

        protected override void DataPortal_Update()
        {
            using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new Csla.DatabaseConnectionException(cn.SqlConnection, ex);
                }

                // A save of an unchanged existing object skips the update procedure, but
                // UpdateChildren is still called.
                if (base.IsDirty)
                    ExecuteUpdate(cn);

                // Atualizar qulquer objeto que possua filhos relacionados com este
                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(OtmSqlConnection cn)
        {
			using (OtmSqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = System.Data.CommandType.StoredProcedure;
                // Calls SivWin_AgendamentoCopiaVideo_Update, keyed by the same @Id the insert
                // used.
                cm.CommandText = "SivWin_AgendamentoCopiaVideo_Update";

                AddUpdateParameters(cm);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (System.Data.SqlClient.SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
	        }
        }

        /// <summary>
        /// Must stay in step with AddInsertParameters, since the Add and Update procedures take the
        /// same parameter list.
        /// </summary>
        private void AddUpdateParameters(OtmSqlCommand cm)
        {
			// Passagem dos parametros de entrada
            cm.Parameters.AddWithValue("@Id", this._id);
			cm.Parameters.AddWithValue("@Nome", this._nome);
			cm.Parameters.AddWithValue("@Ativo", this._ativo);
            cm.Parameters.AddWithValue("@Segunda", this._segunda);
            cm.Parameters.AddWithValue("@Terca", this._terca);
            cm.Parameters.AddWithValue("@Quarta", this._quarta);
            cm.Parameters.AddWithValue("@Quinta", this._quinta);
            cm.Parameters.AddWithValue("@Sexta", this._sexta);
            cm.Parameters.AddWithValue("@Sabado", this._sabado);
            cm.Parameters.AddWithValue("@Domingo", this._domingo);
            cm.Parameters.AddWithValue("@UploadMaximo", this._uploadMaximo);
            cm.Parameters.AddWithValue("@HoraInicio", this._horaInicio.DBValue);
            cm.Parameters.AddWithValue("@HoraFim", this._horaFim.DBValue);
            cm.Parameters.AddWithValue("@CopiarVideoAPartirDataHora", this._copiarVideoAPartirDataHora.DBValue);
        }

        // caso exista relacionamento para atualizar então criar rotina aqui
        private void UpdateChildren(OtmSqlConnection cn)
        {
        }

        /// <summary>
        /// A deleted object being saved reaches here, and the delete is keyed by its own current
        /// _id.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new Criteria(_id));
        }

        /// <summary>
        /// Private, yet reached from DataPortal.Delete, which picks this method by the Criteria
        /// parameter type.
        /// </summary>
        private void DataPortal_Delete(Criteria criteria)
        {
            using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new Csla.DatabaseConnectionException(cn.SqlConnection, ex);
                }

                ExecuteDelete(cn, criteria);
            }
        }

        /// <summary>
        /// Shared by the static delete, DeleteSelf and DeleteChild; SQL errors go through
        /// CheckDataBaseRules like insert and update.
        /// </summary>
        private void ExecuteDelete(OtmSqlConnection cn, Criteria criteria)
        {
			using (OtmSqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SivWin_AgendamentoCopiaVideo_Delete";

                cm.Parameters.AddWithValue("@Id", criteria.Id);

                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (System.Data.SqlClient.SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
	        }
        }

        /// <summary>
        /// Builds an instance from the reader's current row for a parent collection; MarkOld then
        /// marks it existing and clean, so a later save updates instead of inserting.
        /// </summary>
        static internal AgendamentoCopiaVideo GetChild(SafeDataReader dr)
        {
            AgendamentoCopiaVideo item = new AgendamentoCopiaVideo();
            item.FetchObject(dr);
            item.MarkOld();
            return item;
        }

        /// <summary>
        /// Returns without any database call when the object is clean or new; only a dirty, already
        /// stored item is deleted.
        /// </summary>
        internal void DeleteChild(OtmSqlConnection cn)
        {
            if (!this.IsDirty)
                return;

            if (this.IsNew)
                return;

            ExecuteDelete(cn, new Criteria(_id));
            // After the row is deleted the object is marked new, so a later save would insert it
            // again instead of updating a missing row.
            this.MarkNew();
        }

        #endregion // Private methods

		#endregion // Data Access
		
        #region Métodos

        /// <summary>
        /// Método usado para salvar o objeto.
        /// </summary>
        public override AgendamentoCopiaVideo Save()
        {
            // Delegates to the base save, which sends the object through the data portal to
            // insert, update or delete; TrySave assigns the returned instance back to the caller's
            // reference.
            return base.Save();
		}

        private void CheckDataBaseRules(System.Data.SqlClient.SqlException ex)
        {
            // A message naming the primary-key constraint means a duplicate id, and it becomes a
            // DatabaseValidationException with a message built from the id.
            if (ex.Message.Contains("PK_SivWin_AgendamentoCopiaVideo"))
                throw new Csla.DatabaseValidationException(String.Format(MensagemRestricao.PK_MensagemGenerica, _id.ToString()));

            // Errors numbered 50000 have their own message passed on unchanged as a validation
            // error.
            if (ex.Number == 50000)
                throw new Csla.DatabaseValidationException(ex.Message);

            // Any other SQL error is rethrown to the caller.
            throw ex;
        }
        #endregion // Métodos
    }
}
