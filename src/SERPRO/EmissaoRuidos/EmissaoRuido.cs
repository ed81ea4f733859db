/*
 * Editable business object for a noise emission record: a service id, an exhaust count and up to
 * two decimal measurements, saved through stored procedures. The static factories call DataPortal,
 * which runs the matching DataPortal_* method; each of those opens its own SqlConnection and
 * passes it to an Execute* helper that builds the command. CheckingUmEscapamento and
 * TextBoxMedicaoEscapamento2Enabled are both computed from _numeroEscapamentos. The Try* methods
 * wrap the factories and Save, returning an OW.Mensagem instead of letting exceptions escape. SQL
 * errors numbered 50000 are turned into DatabaseValidationException by CheckDataBaseRules.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using OW = OtimizaCoreSF;
using Csla;
using Csla.Data;
using Csla.Validation;
using System.Diagnostics;

namespace SIV.Library.SERPRO.EmissaoRuidos
{
	[Serializable()]
	public class EmissaoRuido : PrincipalLibrary.Historicos.HistoricoBusinessBase<EmissaoRuido>
	{
		#region Business Methods

		private Guid _id = Guid.NewGuid();
		private int _servicoId = 0;
		/// <summary>
		/// Starting at 1 puts a new object in single-exhaust mode, so CheckingUmEscapamento is true
		/// and ValidaMedicao2 does not require a second measurement.
		/// </summary>
		private int _numeroEscapamentos = 1;
		private decimal _medicaoEscapamento1 = 0;
		private decimal _medicaoEscapamento2 = 0;

		[System.ComponentModel.DataObjectField(true, false)]
		[OtimizaCsla.NotNotifyPropertyChange]
		public Guid Id
		{
			get { return _id; }
		}

		[OtimizaCsla.NotNotifyPropertyChange]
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
		
		public int NumeroEscapamentos
		{
			get { return _numeroEscapamentos; }
			set
			{
				if (!_numeroEscapamentos.Equals(value))
				{
					_numeroEscapamentos = value;
					PropertyHasChanged("NumeroEscapamentos");
				}
			}
		}
		
		public decimal MedicaoEscapamento1
		{
			get { return _medicaoEscapamento1; }
			set
			{
				if (!_medicaoEscapamento1.Equals(value))
				{
					_medicaoEscapamento1 = value;
					PropertyHasChanged("MedicaoEscapamento1");
				}
			}
		}
		
		public decimal MedicaoEscapamento2
		{
			get { return _medicaoEscapamento2; }
			set
			{
				if (!_medicaoEscapamento2.Equals(value))
				{
					_medicaoEscapamento2 = value;
					PropertyHasChanged("MedicaoEscapamento2");
				}
			}
		}

		[OtimizaCsla.NotNotifyPropertyChange]
		public bool CheckingUmEscapamento
		{
			get { return _numeroEscapamentos == 1; }
			// True clears the second measurement through its property and sets the count field
			// directly. False sets the count to 2 and keeps any second measurement already
			// entered. Each branch raises its own set of change notifications.
			set
			{
				if (value)
				{
					MedicaoEscapamento2 = 0;
					_numeroEscapamentos = 1;
					PropertyHasChanged("MedicaoEscapamento2");
					PropertyHasChanged("CheckingUmEscapamento");
				}
				else
				{
					_numeroEscapamentos = 2;
					PropertyHasChanged("MedicaoEscapamento2");
					PropertyHasChanged("TextBoxMedicaoEscapamento2Enabled");
				}
			}
		}

		[OtimizaCsla.NotNotifyPropertyChange]
		public bool TextBoxMedicaoEscapamento2Enabled
		{
			// True only for exactly 2. Any count other than 1 or 2 makes both this and
			// CheckingUmEscapamento false.
			get { return (_numeroEscapamentos == 2); }
		}

		protected override object GetIdValue()
		{
			return _id;
		}

		private void AddCustomRules()
		{
		}

		/// <summary>
		/// Rule check with the CSLA rule-method signature. It passes whenever there is one exhaust;
		/// otherwise the second measurement must be nonzero. With count 2 and measurement 0 it
		/// fails, with count 2 and 3.5 it passes, and with count 3 and 0 it fails.
		/// </summary>
		public static bool ValidaMedicao2(object target, RuleArgs e)
		{
			EmissaoRuido emissao  = target as EmissaoRuido;
			if (emissao._numeroEscapamentos == 1) { return true; }
			if (emissao._medicaoEscapamento2 == 0) { return false; }
			return true;
		}

		private void AddCommonRules()
		{
			//rules common to objects that create and edit
		}

		/// <summary>
		/// CSLA calls this to register rules; common rules are added before custom ones.
		/// </summary>
		protected override void AddBusinessRules()
		{
			AddCommonRules();
			AddCustomRules();
		}

        /// <summary>
        /// The four permission checks ask the current CSLA principal for a fixed role name per
        /// operation.
        /// </summary>
        public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("EmissaoRuidoGet");
        }

        public static bool CanAddObject()
        {
            return Csla.ApplicationContext.User.IsInRole("EmissaoRuidoAdd"); 
        }

        public static bool CanUpdateObject()
        { 
            //edit permission check
            return Csla.ApplicationContext.User.IsInRole("EmissaoRuidoUpdate");
        }

        public static bool CanDeleteObject()
        {
            return Csla.ApplicationContext.User.IsInRole("EmissaoRuidoDelete"); 
        }

		
		/// <summary>
		/// Protected so that instances come from New, Get or GetChild, which set up the data portal
		/// state.
		/// </summary>
		protected EmissaoRuido()
		{ 
			//use factory methods and do not use direct creation.
		}
		
		public static EmissaoRuido New()
		{
			return DataPortal.Create<EmissaoRuido>();
		}
		
		public static EmissaoRuido Get(Guid id)
		{
			return DataPortal.Fetch<EmissaoRuido>(new Criteria(id));
		}
		
		public static void Delete(Guid id)
		{
			DataPortal.Delete(new Criteria(id));
		}

		/// <summary>
		/// RunLocal keeps creation on the client. The only work is checking rules, so broken-rule
		/// state matches the default values.
		/// </summary>
		[RunLocal()]
		protected override void DataPortal_Create()
		{
			ValidationRules.CheckRules();
		}
		
		private void DataPortal_Fetch(Criteria criteria)
		{
			// The using block disposes the connection even when the fetch throws; a failure to
			// open is rethrown as DatabaseConnectionException.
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
				cm.CommandText = "SivWin_EmissaoRuidos_Get";
				cm.Parameters.AddWithValue("@Id", criteria.Id);

				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					// When ReadData reports no row, the object keeps its defaults (fresh Guid, one
					// exhaust) and only its rules are rechecked.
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
		/// Shared by ExecuteFetch and GetChild. SafeDataReader returns 0 for a NULL decimal, so a
		/// stored NULL second measurement reads back as 0. Rules are checked after loading so
		/// IsValid reflects the stored values.
		/// </summary>
		private void FetchObject(SafeDataReader dr)
		{
			try
			{
				_id = dr.GetGuid("Id");
				_servicoId = dr.GetInt32("ServicoId");
				_numeroEscapamentos = dr.GetInt32("NumeroEscapamentos");
				_medicaoEscapamento1 = dr.GetDecimal("MedicaoEscapamento1");
				_medicaoEscapamento2 = dr.GetDecimal("MedicaoEscapamento2");
			}
			catch (Exception ex)
			{
				throw new DataReaderException(ex);
			}
			
			ValidationRules.CheckRules();
		}
		
		private void FetchChildren(SafeDataReader dr)
		{
		}
		
		/// <summary>
		/// Runs the Add procedure, then UpdateChildren, on the same open connection.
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
				cm.CommandText = "SivWin_EmissaoRuidos_Add";
				AddInsertParameters(cm);
				try
				{
					cm.ExecuteNonQuery();
				}
				catch (SqlException ex)
				{
					// CheckDataBaseRules always throws, so a failed insert never returns normally.
					CheckDataBaseRules(ex);
				}
			}
		}
		
		private void AddInsertParameters(SqlCommand cm)
		{
			cm.Parameters.AddWithValue("@Id", _id);
			cm.Parameters.AddWithValue("@ServicoId", _servicoId);
			cm.Parameters.AddWithValue("@NumeroEscapamentos", _numeroEscapamentos);
			cm.Parameters.AddWithValue("@MedicaoEscapamento1", _medicaoEscapamento1);
            // A zero second measurement is stored as NULL. For example, a single-exhaust record
            // with 0 sends DBNull, and FetchObject reads it back as 0.
            if (_medicaoEscapamento2 != 0)
            {
			    cm.Parameters.AddWithValue("@MedicaoEscapamento2", _medicaoEscapamento2);
            }
            else
            {
                cm.Parameters.Add("@MedicaoEscapamento2", SqlDbType.Decimal, -1).Value = System.DBNull.Value;
            }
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

				// The Update procedure runs only when something changed; UpdateChildren runs
				// either way.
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
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "SivWin_EmissaoRuidos_Update";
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
		
		/// <summary>
		/// Same parameters as AddInsertParameters, including the NULL-for-zero handling of the
		/// second measurement.
		/// </summary>
		private void AddUpdateParameters(SqlCommand cm)
		{
			cm.Parameters.AddWithValue("@Id", _id);
			cm.Parameters.AddWithValue("@ServicoId", _servicoId);
			cm.Parameters.AddWithValue("@NumeroEscapamentos", _numeroEscapamentos);
			cm.Parameters.AddWithValue("@MedicaoEscapamento1", _medicaoEscapamento1);
            if (_medicaoEscapamento2 != 0)
            {
			    cm.Parameters.AddWithValue("@MedicaoEscapamento2", _medicaoEscapamento2);
            }
            else
            {
                cm.Parameters.Add("@MedicaoEscapamento2", SqlDbType.Decimal, -1).Value = System.DBNull.Value;
            }
		}
		
		private void UpdateChildren(SqlConnection cn)
		{
		}
	
		/// <summary>
		/// Deleting a loaded object reuses the criteria-based delete with the object's own id.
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
				cm.CommandText = "SivWin_EmissaoRuidos_Delete";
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
		/// Builds an object from a reader row the caller has already positioned. MarkOld makes a
		/// later save run the update path rather than the insert path.
		/// </summary>
		internal static EmissaoRuido GetChild(SafeDataReader dr) 
		{
			EmissaoRuido obj = new EmissaoRuido();
			obj.FetchObject(dr);
			obj.MarkOld();
			return obj;
		}
		
		/// <summary>
		/// Runs the delete only for an object that is both dirty and already persisted. MarkNew
		/// afterwards flags it as not stored.
		/// </summary>
		internal void DeleteChild(SqlConnection cn)
		{
			if (!IsDirty) { return; }
			
			if (IsNew) { return; }

			ExecuteDelete(cn, new Criteria(_id));
			MarkNew();
		}
		
		
		
		#endregion
		
		#region Save Override

		/// <summary>
		/// base.Save returns the saved instance, so callers must keep the returned object, as
		/// TrySave does through its ref parameter.
		/// </summary>
		public override EmissaoRuido Save()
		{
			return base.Save();
		}

		#endregion
	
		#region Exception Handling
		
		/// <summary>
		/// SQL Server reports number 50000 for a RAISERROR given a message text, so those procedure
		/// messages surface as DatabaseValidationException. Every other SqlException is rethrown.
		/// </summary>
		private void CheckDataBaseRules(SqlException ex)
		{
			if (ex.Number == 50000)
			{
				throw new DatabaseValidationException(ex.Message);
			}
			else
			{
				throw ex;
			}
		}
		
		#endregion
		
		#region Criteria
		
		/// <summary>
		/// Serializable so it can be passed through the data portal to the DataPortal_Fetch and
		/// DataPortal_Delete overloads.
		/// </summary>
		[Serializable()]
		protected class Criteria
		{
			public Guid Id;
			
			public Criteria(Guid id)
			{
				Id = id;
			}
		}
		
		#endregion
		
		#region TryMethods		

		/// <summary>
		/// Método TryGet (otimiza)
		/// </summary>
		/// <param name="id">Id do result</param>
		/// <param name="businessObject">businessObject</param>
		///  <param name="verificarHasData">Verifica se retorna registro</param>
		/// <returns>Retorna mensagem de erro</returns>
		public static OW.Mensagem TryGet(Guid id, out EmissaoRuido businessObject, bool verificarHasData)
		{
			// An empty message means success. On an exception the handler fills the message and
			// businessObject stays null.
			OW.Mensagem mensagem = new OW.Mensagem();
			businessObject = null;

			try
			{
				businessObject = EmissaoRuido.Get(id);
			}
			catch (System.Exception ex)
			{
				int result = OW.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
				return mensagem;
			}

			// When the fetched object has no data, a not-found message is returned but
			// businessObject still refers to the fetched instance.
			if (verificarHasData && !businessObject.HasData)
			{
				mensagem = new OW.Mensagem(String.Format(OW.MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
				return mensagem;
			}

			return mensagem;
		}

		/// <summary>
		/// Sobrescreve TryGet - verificarHasData = true
		/// </summary>
		/// <param name="id">Id do resultado de consulta</param>
		/// <param name="businessObject">businessObject</param>
		/// <returns>Retorna mensagem de erro</returns>
		public static OW.Mensagem TryGet(Guid id, out EmissaoRuido businessObject)
		{
			return TryGet(id, out businessObject, true);
		}

		/// <summary>
		/// Método TryNew (otimiza)
		/// </summary>
		/// <param name="businessObject">businessObject</param>
		/// <returns>Retorna mensagem de erro</returns>
		public static OW.Mensagem TryNew(out EmissaoRuido businessObject)
		{
			OW.Mensagem mensagem = new OW.Mensagem();
			businessObject = null;

			try
			{
				businessObject = EmissaoRuido.New();
			}
			catch (System.Exception ex)
			{
				int result = OW.ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagem);
			}

			return mensagem;
		}

        /// <summary>
        /// ServicoId is assigned only if New succeeds; on failure businessObject stays null and the
        /// message carries the error.
        /// </summary>
        public static OW.Mensagem TryNew(out EmissaoRuido businessObject, int servicoId)
        {
            OW.Mensagem mensagem = new OW.Mensagem();
            businessObject = null;

            try
            {
                businessObject = EmissaoRuido.New();
                businessObject.ServicoId = servicoId;
            }
            catch (System.Exception ex)
            {
                int result = OW.ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagem);
            }

            return mensagem;
        }

		/// <summary>
		/// Metodo TryDelete (otimiza)
		/// </summary>
		/// <param name="id">Id do resultado da consulta</param>
		/// <returns>Retorna mensagem de erro</returns>
		public static OW.Mensagem TryDelete(Guid id)
		{
			OW.Mensagem mensagem = new OW.Mensagem();

			try
			{
				EmissaoRuido.Delete(id);
			}
			catch (System.Exception ex)
			{
				int result = OW.ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagem);
			}

			return mensagem;
		}

		/// <summary>
		/// Metodo TrySave  (otimiza)
		/// </summary>
		/// <param name="businessObject">businessObject</param>
		/// <returns>Retorna mensagem de erro</returns>
		public static OW.Mensagem TrySave(ref EmissaoRuido businessObject)
		{
			OW.Mensagem mensagem = new OW.Mensagem();

			try
			{
				// Throwing and catching at once turns a null argument into a message that includes
				// the stack trace.
				if (businessObject == null)
				{
					throw new ArgumentNullException("businessObject");
				}
			}
			catch (Exception ex)
			{
				mensagem = new OW.Mensagem(String.Format(OW.MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
				return mensagem;
			}

			try
			{
				// An invalid object is not saved; the message lists its broken rules and the
				// caller's reference is unchanged.
				if (!businessObject.IsValid)
				{
					mensagem = new OW.Mensagem(String.Format(OW.MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
					return mensagem;
				}

				// ApplyEdit commits any pending edit level before saving. On success the caller's
				// reference is replaced with the saved instance; if Save throws, it keeps the old
				// one.
				businessObject.ApplyEdit();
				businessObject = businessObject.Save();
			}
			catch (System.Exception ex)
			{
				int result = OW.ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagem);
			}

			return mensagem;
		}

		#endregion
	}
}
