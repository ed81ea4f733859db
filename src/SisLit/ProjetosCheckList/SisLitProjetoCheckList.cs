using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using Csla.Core;

namespace SIV.Library.SisLit.ProjetosCheckList
{
	/// <summary>
	/// SisLitProjetoCheckList business object.
	/// </summary>
	[Serializable()]
	public class SisLitProjetoCheckList : BusinessBase<SisLitProjetoCheckList>
	{
		#region Attributes

		private Guid _id = Guid.NewGuid();
			
		private string _codigo = string.Empty;
			
		private string _sislit_ProjetoIdentificacaoRapida = string.Empty;
			
		private int _ordem;
			
		private string _descricao = string.Empty;
			
		private bool _ativo;
			
		#endregion

		#region Business Properties and Methods

		[System.ComponentModel.DataObjectField(true, false)]
		public Guid Id
		{
			get { return _id; }
		}

		public string Codigo
		{
			get { return _codigo; }
			set
			{
				if (value == null) 
					value = string.Empty;
				
				// Trimming strings.
				value = value.Trim();
				
				// Se os valores sao diferentes.
				if (!_codigo.Equals(value))
				{
					_codigo = value;
					PropertyHasChanged("Codigo");
				}
			}
		}

		public string SISLIT_ProjetoIdentificacaoRapida
		{
			get { return _sislit_ProjetoIdentificacaoRapida; }
			set
			{
				if (value == null) 
					value = string.Empty;
				
				// Trimming strings.
				value = value.Trim();
				
				// Se os valores sao diferentes.
				if (!_sislit_ProjetoIdentificacaoRapida.Equals(value))
				{
					_sislit_ProjetoIdentificacaoRapida = value;
					PropertyHasChanged("SISLIT_ProjetoIdentificacaoRapida");
				}
			}
		}

		public int Ordem
		{
			get { return _ordem; }
			set
			{
				// Se os valores sao diferentes.
				if (!_ordem.Equals(value))
				{
					_ordem = value;
					PropertyHasChanged("Ordem");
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
				
				// Trimming strings.
				value = value.Trim();
				
				// Se os valores sao diferentes.
				if (!_descricao.Equals(value))
				{
					_descricao = value;
					PropertyHasChanged("Descricao");
				}
			}
		}

		public bool Ativo
		{
			get { return _ativo; }
			set
			{
				// Se os valores sao diferentes.
				if (!_ativo.Equals(value))
				{
					_ativo = value;
					PropertyHasChanged("Ativo");
				}
			}
		}

		protected override object GetIdValue()
		{
			return _id;
		}

		#endregion

		#region Validation Rules

		private void AddCustomRules()
		{
		}

		/// <summary>
		/// Add common rules for data properties using ready-made rules from the 
		/// CommonRules class in the Csla.Validation namespace.
		/// </summary>
		private void AddCommonRules()
		{
			ValidationRules.AddRule(CommonRules.StringRequired, "Codigo");
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Codigo", 20));
			ValidationRules.AddRule(CommonRules.StringRequired, "SISLIT_ProjetoIdentificacaoRapida");
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("SISLIT_ProjetoIdentificacaoRapida", 20));
			ValidationRules.AddRule(CommonRules.StringRequired, "Descricao");
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Descricao", 255));
		}

		protected override void AddBusinessRules()
		{
			AddCommonRules();		
			AddCustomRules();	
		}

		#endregion

		#region Authorization Rules

		public static bool CanGetObject()
		{
			return Csla.ApplicationContext.User.IsInRole("SisLitProjetoCheckListGet");
		}

		public static bool CanAddObject()
		{
			return Csla.ApplicationContext.User.IsInRole("SisLitProjetoCheckListAdd");
		}

		public static bool CanUpdateObject()
		{
			return Csla.ApplicationContext.User.IsInRole("SisLitProjetoCheckListUpdate");
		}

		public static bool CanDeleteObject()
		{
			return Csla.ApplicationContext.User.IsInRole("SisLitProjetoCheckListDelete");
		}

		#endregion

		#region Factory Methods

		/// <summary>
		/// Constructor is protected to force use of factory methods to avoid direct creation of instances.
		/// </summary>
		protected SisLitProjetoCheckList() 
		{ 
			/* Force use of factory methods */
		}

		/// <summary>
		/// Factory method. Creates a new <see cref="SisLitProjetoCheckList"/> object.
		/// </summary>
		/// <returns>A reference to the created <see cref="SisLitProjetoCheckList"/> object.</returns>
		public static SisLitProjetoCheckList New()
		{
			return DataPortal.Create<SisLitProjetoCheckList>();
		}

		/// <summary>
		/// Factory method. Loads a <see cref="SisLitProjetoCheckList"/> object, based on given parameters.
		/// </summary>
		/// <param name="id">The Id parameter of the SisLitProjetoCheckList to fetch.</param>
		/// <returns>A reference to the fetched <see cref="SisLitProjetoCheckList"/> object.</returns>
		public static SisLitProjetoCheckList Get(Guid id)
		{
			return DataPortal.Fetch<SisLitProjetoCheckList>(new Criteria(id));
		}

		/// <summary>
		/// Factory method. Deletes a <see cref="SisLitProjetoCheckList"/> object, based on given parameters.
		/// </summary>
		/// <param name="id">The Id of the SisLitProjetoCheckList to delete.</param>
		public static void Delete(Guid id)
		{
			DataPortal.Delete(new Criteria(id));
		}

		#endregion

		#region DataPortal Methods

		/// <summary>
		/// DataPortal calls this method once a new object is created, here we set the default property values.
		/// </summary>
		[RunLocal()]
		protected override void DataPortal_Create()
		{
			ValidationRules.CheckRules();
		}

		/// <summary>
		/// Loads a <see cref="SisLitProjetoCheckList"/> object.
		/// </summary>
		private void DataPortal_Fetch(Criteria criteria)
		{
			using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
			{
				// open connection
				try { cn.Open();}
				catch (Exception ex) { throw new DatabaseConnectionException(cn, ex);}

				// execute fetch
				ExecuteFetch(cn, criteria);
			}
		}

		/// <summary>
		/// Executes a fetch operation against the given connection.
		/// </summary>
		private void ExecuteFetch(SqlConnection cn, Criteria criteria)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "SisLit_ProjetosCheckList_Get";

				cm.Parameters.AddWithValue("@Id", criteria.Id);

				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					if(!ReadData(dr)) 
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
		/// Load property values from datareader.
		/// </summary>
		private void FetchObject(SafeDataReader dr)
		{
			try
			{
				_id = dr.GetGuid("Id");
				_codigo = dr.GetString("Codigo");
				_sislit_ProjetoIdentificacaoRapida = dr.GetString("SISLIT_ProjetoIdentificacaoRapida");
				_ordem = dr.GetInt32("Ordem");
				_descricao = dr.GetString("Descricao");
				_ativo = dr.GetBoolean("Ativo");
			}
			catch (Exception ex) { throw new DataReaderException(ex); }
			ValidationRules.CheckRules();
		}

		/// <summary>
		/// Loads child objects.
		/// </summary>		
		private void FetchChildren(SafeDataReader dr)
		{
		}

		/// <summary>
		/// Inserts a new <see cref="SisLitProjetoCheckList"/> object in the database.
		/// </summary>
		protected override void DataPortal_Insert()
		{
			using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
			{
				// open connection
				try { cn.Open(); }
				catch (Exception ex) { throw new DatabaseConnectionException(cn, ex); }

				// insert object
				ExecuteInsert(cn);

				// insert children objects
				UpdateChildren(cn);
			}
		}

		/// <summary>
		/// Executes an insert operation against a given connection.
		/// </summary>
		private void ExecuteInsert(SqlConnection cn)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "SisLit_ProjetosCheckList_Add";
				
				AddInsertParameters(cm);

				// execute and check rules
				try { cm.ExecuteNonQuery(); }
				catch (SqlException ex) { CheckDataBaseRules(ex); }
			}
		}

		private void AddInsertParameters(SqlCommand cm)
		{
			cm.Parameters.AddWithValue("@Id", _id);
			cm.Parameters.AddWithValue("@Codigo", _codigo);
			cm.Parameters.AddWithValue("@SISLIT_ProjetoIdentificacaoRapida", _sislit_ProjetoIdentificacaoRapida);
			cm.Parameters.AddWithValue("@Ordem", _ordem);
			cm.Parameters.AddWithValue("@Descricao", _descricao);
			cm.Parameters.AddWithValue("@Ativo", _ativo);
		}

		/// <summary>
		/// Updates in the database all changes made to the <see cref="SisLitProjetoCheckList"/> object.
		/// </summary>
		protected override void DataPortal_Update()
		{
			using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
			{
				// open connection
				try { cn.Open(); }
				catch (Exception ex) { throw new DatabaseConnectionException(cn, ex); }

				// update object
				if (IsDirty) ExecuteUpdate(cn); 

				// update child objects
				UpdateChildren(cn);
			}
		}

		/// <summary>
		/// Executes an update operation against a given connection.
		/// </summary>
		private void ExecuteUpdate(SqlConnection cn)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "SisLit_ProjetosCheckList_Update";

				AddUpdateParameters(cm);

				// execute and check rules
				try { cm.ExecuteNonQuery(); }
				catch (SqlException ex) { CheckDataBaseRules(ex); }
			}
		}

		private void AddUpdateParameters(SqlCommand cm)
		{
			cm.Parameters.AddWithValue("@Id", _id);
			cm.Parameters.AddWithValue("@Codigo", _codigo);
			cm.Parameters.AddWithValue("@SISLIT_ProjetoIdentificacaoRapida", _sislit_ProjetoIdentificacaoRapida);
			cm.Parameters.AddWithValue("@Ordem", _ordem);
			cm.Parameters.AddWithValue("@Descricao", _descricao);
			cm.Parameters.AddWithValue("@Ativo", _ativo);
		}

		/// <summary>
		/// Update child objects.
		/// </summary>
		private void UpdateChildren(SqlConnection cn)
		{
		}

		/// <summary>
		/// DataPortal call this method when <see cref="SisLitProjetoCheckList">SisLitProjetoCheckList</see> object is about to be self deleted,
		/// we usually delete child objects from here.
		/// </summary>
		protected override void  DataPortal_DeleteSelf()
		{
			DataPortal_Delete(new Criteria(_id));
		}

		/// <summary>
		/// Called by CSLA.NET when the object is to be deleted.
		/// </summary>
		private void DataPortal_Delete(Criteria criteria)
		{
			// Open connection.
			using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
			{
				try
				{
					cn.Open();
				}
				catch (Exception e)
				{
					throw new DatabaseConnectionException(cn, e);
				}

				// Execute delete.
				ExecuteDelete(cn, criteria);
			}
		}

		private void ExecuteDelete(SqlConnection cn, Criteria criteria)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "SisLit_ProjetosCheckList_Delete";

				cm.Parameters.AddWithValue("@Id", criteria.Id);
				try { cm.ExecuteNonQuery(); }
				catch (SqlException ex) { CheckDataBaseRules(ex); }
			}
		}

		[Serializable]
		protected class Criteria
		{
			public Guid Id;
			public Criteria(Guid id)
			{
				Id = id;
			}
		}

		internal static SisLitProjetoCheckList GetChild(SafeDataReader dr)
		{
			SisLitProjetoCheckList child = new SisLitProjetoCheckList();
			child.FetchObject(dr);
			child.MarkOld();
			return child;
		}

		internal void DeleteChild(SqlConnection cn)
		{
			if (!IsDirty) return;

			if (IsNew) return;

			ExecuteDelete(cn, new Criteria(_id));
			MarkNew();
		}

		#endregion

		#region Save Override
		
		/// <summary>
		/// Sobrescreve o método Save da classe BusinessBase.
		/// </summary>
		public override SisLitProjetoCheckList Save()
		{
			return base.Save();
		}
		
		#endregion

		#region CheckDataBaseRules
		/// <summary>
		/// CheckDataBaseRules
		/// </summary>
		/// <param name="ex">SqlException</param>
		private void CheckDataBaseRules(SqlException ex)
		{
			if (ex.Number == 50000) throw new DatabaseValidationException(ex.Message);
			else throw ex;
		}
		#endregion

		#region Funções auxiliares
		public static OtimizaCoreSF.Mensagem TryGet(System.Guid id, out SisLitProjetoCheckList businessObject, Boolean verificarHasData)
		{
			OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
			businessObject = null;

			try
			{
				businessObject = SisLitProjetoCheckList.Get(id);
			}
			catch (Exception erro)
			{
				OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(erro, ref mensagem);
				return mensagem;
			}

			if (verificarHasData && !businessObject.HasData)
			{
				mensagem = new OtimizaCoreSF.Mensagem(string.Format(OtimizaCoreSF.MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
				return mensagem;
			}

			return mensagem;
		}

		public static OtimizaCoreSF.Mensagem TryGet(System.Guid id, out SisLitProjetoCheckList businessObject)
		{
			return TryGet(id, out businessObject, true);
		}

		public static OtimizaCoreSF.Mensagem TryNew(out SisLitProjetoCheckList businessObject)
		{
			OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
			businessObject = null;

			try
			{
				businessObject = SisLitProjetoCheckList.New();
			}
			catch (Exception erro)
			{
				OtimizaCoreSF.ExceptionHandlerBlock.CatchNewBlock(erro, ref mensagem);
			}

			return mensagem;
		}

		public static OtimizaCoreSF.Mensagem TryDelete(System.Guid id)
		{
			OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();

			try
			{
				SisLitProjetoCheckList.Delete(id);
			}
			catch (Exception erro)
			{
				OtimizaCoreSF.ExceptionHandlerBlock.CatchDeleteBlock(erro, ref mensagem);
			}

			return mensagem;
		}

		public static OtimizaCoreSF.Mensagem TrySave(ref SisLitProjetoCheckList businessObject)
		{
			OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();

			try
			{
				if (businessObject == null)
					throw new System.ArgumentNullException("businessObject");
			}
			catch (Exception erro)
			{
				mensagem = new OtimizaCoreSF.Mensagem(string.Format(OtimizaCoreSF.MensagemDefeitoSF.ArgumentoNulo, erro.StackTrace));
				return mensagem;
			}

			try
			{
				if (!businessObject.IsValid)
				{
					mensagem = new OtimizaCoreSF.Mensagem(string.Format(OtimizaCoreSF.MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
					return mensagem;
				}

				businessObject.ApplyEdit();
				businessObject = businessObject.Save();
			}
			catch (Exception erro)
			{
				OtimizaCoreSF.ExceptionHandlerBlock.CatchSaveBlock(erro, ref mensagem);
			}

			return mensagem;
		}
		#endregion
	}
}
