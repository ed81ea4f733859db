using System;
using System.Data;
using System.Data.SqlClient;
using OtimizaCoreSF;

namespace SIV.Library.RQA.Inspecoes
{
	[Serializable()]
	public class RQAInspecoes : Csla.BusinessBase<RQAInspecoes>
	{
		#region Atribuicoes

		private Guid _id = Guid.NewGuid();
		private int _inspecaoId;
		private int _laudoNumero;
		private int _laudoDigitoVerificador;
		private string _numeroDocumentoSelo = String.Empty;
		private string _codigoNaoConformidade = String.Empty;
		private string _servidorOrigem = String.Empty;
		private string _laudoURLRelativa = String.Empty;
		private string _nomeArquivoLaudo = String.Empty;
		private Boolean _registroEnviadoWS;

		#endregion // Atribuicoes

		#region Propriedades

		[System.ComponentModel.DataObjectField(true, false)]
		public Guid Id
		{
			get { return _id; }
		}

		public int InspecaoId
		{
			get { return _inspecaoId; }
			set 
			{
				if (!_inspecaoId.Equals(value))
				{
					_inspecaoId = value;
					PropertyHasChanged("InspecaoId");
				}
			}
		}

		public int LaudoNumero
		{
			get { return _laudoNumero; }
			set 
			{
				if (!_laudoNumero.Equals(value))
				{
					_laudoNumero = value;
					PropertyHasChanged("LaudoNumero");
				}
			}
		}

		public int LaudoDigitoVerificador
		{
			get { return _laudoDigitoVerificador; }
			set 
			{
				if (!_laudoDigitoVerificador.Equals(value))
				{
					_laudoDigitoVerificador = value;
					PropertyHasChanged("LaudoDigitoVerificador");
				}
			}
		}

		public string NumeroDocumentoSelo
		{
			get { return _numeroDocumentoSelo; }
			set 
			{
				if (value == null) value  = String.Empty;
				value = value.Trim();
				if (!_numeroDocumentoSelo.Equals(value))
				{
					_numeroDocumentoSelo = value;
					PropertyHasChanged("NumeroDocumentoSelo");
				}
			}
		}

		public string CodigoNaoConformidade
		{
			get { return _codigoNaoConformidade; }
			set 
			{
				if (value == null) value  = String.Empty;
				value = value.Trim();
				if (!_codigoNaoConformidade.Equals(value))
				{
					_codigoNaoConformidade = value;
					PropertyHasChanged("CodigoNaoConformidade");
				}
			}
		}

		public string ServidorOrigem
		{
			get { return _servidorOrigem; }
			set 
			{
				if (value == null) value  = String.Empty;
				value = value.Trim();
				if (!_servidorOrigem.Equals(value))
				{
					_servidorOrigem = value;
					PropertyHasChanged("ServidorOrigem");
				}
			}
		}

		public string LaudoURLRelativa
		{
			get { return _laudoURLRelativa; }
			set 
			{
				if (value == null) value  = String.Empty;
				value = value.Trim();
				if (!_laudoURLRelativa.Equals(value))
				{
					_laudoURLRelativa = value;
					PropertyHasChanged("LaudoURLRelativa");
				}
			}
		}

		public string NomeArquivoLaudo
		{
			get { return _nomeArquivoLaudo; }
			set 
			{
				if (value == null) value  = String.Empty;
				value = value.Trim();
				if (!_nomeArquivoLaudo.Equals(value))
				{
					_nomeArquivoLaudo = value;
					PropertyHasChanged("NomeArquivoLaudo");
				}
			}
		}

		public Boolean RegistroEnviadoWS
		{
			get { return _registroEnviadoWS; }
			set
			{
				if (!_registroEnviadoWS.Equals(value))
				{
					_registroEnviadoWS = value;
					PropertyHasChanged("RegistroEnviadoWS");
				}
			}
		}

		#endregion // Propriedades

		#region Business Rules

		protected override object GetIdValue()
		{
			return _id;
		}

		private void AddCustomRules()
		{
		}

		private void AddCommonRules()
		{
			ValidationRules.AddRule(
				Csla.Validation.CommonRules.StringMaxLength,
				new Csla.Validation.CommonRules.MaxLengthRuleArgs("NumeroDocumentoSelo", 30));

			ValidationRules.AddRule(
				Csla.Validation.CommonRules.StringRequired,
				"CodigoNaoConformidade");
			ValidationRules.AddRule(
				Csla.Validation.CommonRules.StringMaxLength,
				new Csla.Validation.CommonRules.MaxLengthRuleArgs("CodigoNaoConformidade", 22));

			ValidationRules.AddRule(
				Csla.Validation.CommonRules.StringMaxLength,
				new Csla.Validation.CommonRules.MaxLengthRuleArgs("ServidorOrigem", 50));

			ValidationRules.AddRule(
				Csla.Validation.CommonRules.StringMaxLength,
				new Csla.Validation.CommonRules.MaxLengthRuleArgs("LaudoURLRelativa", 255));

			ValidationRules.AddRule(
				Csla.Validation.CommonRules.StringMaxLength,
				new Csla.Validation.CommonRules.MaxLengthRuleArgs("NomeArquivoLaudo", 50));
		}

		protected override void AddBusinessRules()
		{
			AddCommonRules();
			AddCustomRules();
		}

		#endregion // Business Rules

		#region Authorization Rules

		public static bool CanGetObject()
		{
			return Csla.ApplicationContext.User.IsInRole("RQAInspecoesGet");
		}

		public static bool CanAddObject()
		{
			return Csla.ApplicationContext.User.IsInRole("RQAInspecoesAdd");
		}

		public static bool CanUpdateObject()
		{
			return Csla.ApplicationContext.User.IsInRole("RQAInspecoesUpdate");
		}

		public static bool CanDeleteObject()
		{
			return Csla.ApplicationContext.User.IsInRole("RQAInspecoesDelete");
		}

		#endregion // Authorization Rules

		#region Factory Methods

		protected RQAInspecoes() {}

		public static RQAInspecoes New(int inspecaoId)
		{
			return Csla.DataPortal.Create<RQAInspecoes>(new CreateCriteria(inspecaoId));
		}

		public static RQAInspecoes Get(Guid id)
		{
			return Csla.DataPortal.Fetch<RQAInspecoes>(new Criteria(id));
		}

		public static void Delete(Guid id)
		{
			Csla.DataPortal.Delete(new Criteria(id));
		}

		#endregion // Factory Methods

		#region Data Access

		#region Create

		[Csla.RunLocal()]
		private void DataPortal_Create(CreateCriteria criteria)
		{
			_inspecaoId = criteria.InspecaoId;

			ValidationRules.CheckRules();
		}

		#endregion //Create

		#region Fetch

		private void DataPortal_Fetch(Criteria criteria)
		{
			using (SqlConnection cn = new SqlConnection(SIV.Library.Database.MELMELINConnection))
			{
				try
				{
					cn.Open();
				}
				catch (Exception ex)
				{
					throw new Csla.DatabaseConnectionException(cn, ex);
				}
				ExecuteFetch(cn, criteria);
			}
		}

		private void ExecuteFetch(SqlConnection cn, Criteria criteria)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "RQA_Inspecoes_Get";
				cm.Parameters.AddWithValue("@Id", criteria.Id);

				using (Csla.Data.SafeDataReader dr =
						new Csla.Data.SafeDataReader(cm.ExecuteReader()))
				{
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

		private void FetchObject(Csla.Data.SafeDataReader dr) 
		{
			try
			{
				_id = dr.GetGuid("Id");
				_inspecaoId = dr.GetInt32("InspecaoId");
				_laudoNumero = dr.GetInt32("LaudoNumero");
				_laudoDigitoVerificador = dr.GetInt32("LaudoDigitoVerificador");
				_numeroDocumentoSelo = dr.GetString("NumeroDocumentoSelo");
				_codigoNaoConformidade = dr.GetString("CodigoNaoConformidade");
				_servidorOrigem = dr.GetString("ServidorOrigem");
				_laudoURLRelativa = dr.GetString("LaudoURLRelativa");
				_nomeArquivoLaudo = dr.GetString("NomeArquivoLaudo");
				_registroEnviadoWS = dr.GetBoolean("RegistroEnviadoWS");
			}
			catch (Exception ex)
			{
				throw new Csla.DataReaderException(ex);
			}
			ValidationRules.CheckRules();
		}

		private void FetchChildren(Csla.Data.SafeDataReader dr) 
		{

		}
		#endregion // Fetch

		#region Insert

		protected override void DataPortal_Insert()
		{
			using (SqlConnection cn = new SqlConnection(SIV.Library.Database.MELMELINConnection))
			{
				try
				{
					cn.Open();
				}
				catch (Exception ex)
				{
					throw new Csla.DatabaseConnectionException(cn, ex);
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
				cm.CommandText = "RQA_Inspecoes_Add";

				AddInsertParameters(cm);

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

		private void AddInsertParameters(SqlCommand cm)
		{
			cm.Parameters.AddWithValue("@Id", _id);
			cm.Parameters.AddWithValue("@InspecaoId", _inspecaoId);
			cm.Parameters.AddWithValue("@LaudoNumero", _laudoNumero);
			cm.Parameters.AddWithValue("@LaudoDigitoVerificador", _laudoDigitoVerificador);
			cm.Parameters.AddWithValue("@NumeroDocumentoSelo", _numeroDocumentoSelo);
			cm.Parameters.AddWithValue("@CodigoNaoConformidade", _codigoNaoConformidade);
			cm.Parameters.AddWithValue("@ServidorOrigem", _servidorOrigem);
			cm.Parameters.AddWithValue("@LaudoURLRelativa", _laudoURLRelativa);
			cm.Parameters.AddWithValue("@NomeArquivoLaudo", _nomeArquivoLaudo);
			cm.Parameters.AddWithValue("@RegistroEnviadoWS", _registroEnviadoWS);
		}

		#endregion // Insert

		#region Update

		protected override void DataPortal_Update()
		{
			using (SqlConnection cn = new SqlConnection(SIV.Library.Database.MELMELINConnection))
			{
				try
				{
					cn.Open();
				}
				catch (Exception ex)
				{
					throw new Csla.DatabaseConnectionException(cn, ex);
				}

				if (IsDirty) ExecuteUpdate(cn);

				UpdateChildren(cn);
			}
		}

		private void ExecuteUpdate(SqlConnection cn)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "RQA_Inspecoes_Update";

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
			cm.Parameters.AddWithValue("@InspecaoId", _inspecaoId);
			cm.Parameters.AddWithValue("@LaudoNumero", _laudoNumero);
			cm.Parameters.AddWithValue("@LaudoDigitoVerificador", _laudoDigitoVerificador);
			cm.Parameters.AddWithValue("@NumeroDocumentoSelo", _numeroDocumentoSelo);
			cm.Parameters.AddWithValue("@CodigoNaoConformidade", _codigoNaoConformidade);
			cm.Parameters.AddWithValue("@ServidorOrigem", _servidorOrigem);
			cm.Parameters.AddWithValue("@LaudoURLRelativa", _laudoURLRelativa);
			cm.Parameters.AddWithValue("@NomeArquivoLaudo", _nomeArquivoLaudo);
			cm.Parameters.AddWithValue("@RegistroEnviadoWS", _registroEnviadoWS);
		}

		private void UpdateChildren(SqlConnection cn)
		{

		}

		#endregion // Update

		#region Delete

		protected override void DataPortal_DeleteSelf()
		{
			DataPortal_Delete(new Criteria(_id));
		}

		private void DataPortal_Delete(Criteria criteria)
		{
			using (SqlConnection cn = new SqlConnection(SIV.Library.Database.MELMELINConnection))
			{
				try
				{
					cn.Open();
				}
				catch (Exception ex)
				{
					throw new Csla.DatabaseConnectionException(cn, ex);
				}
				ExecuteDelete(cn, criteria);
			}
		}

		private void ExecuteDelete(SqlConnection cn, Criteria criteria)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = CommandType.StoredProcedure;
				cm.CommandText = "RQA_Inspecoes_Delete";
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

		#endregion // Delete

		// este codigo eh necessario para inclusao e edicao hierarquica
		// estes metodos sao chamados pela classe pai
		// nao pode ter o runLocalAttribute
		#region Child Create
		internal static RQAInspecoes GetChild(Csla.Data.SafeDataReader dr)
		{
			RQAInspecoes child = new RQAInspecoes();
			child.FetchObject(dr);
			child.MarkOld();
			return child;
		}
		#endregion // Child Create

		#region Child Delete
		internal void DeleteChild(SqlConnection cn)
		{
			if (!IsDirty) return;
			if (IsNew) return;
			ExecuteDelete(cn, new Criteria(_id));
			MarkNew();
		}
		#endregion // Child Delete

		#endregion // Data Access

		#region Save Override

		public override RQAInspecoes Save()
		{
			return base.Save();
		}

		#endregion // Save Override

		#region Database Helpers

		private void CheckDataBaseRules(SqlException ex)
		{
			if (ex.Number == 50000)
				throw new Csla.DatabaseValidationException(ex.Message);

			throw ex;
		}

		#endregion // Database Helpers


		#region metodos##

		#region TryGet
		public static Mensagem TryGet(Guid id, out RQAInspecoes businessObject, Boolean verificarHasData)
		{
			Mensagem result = new Mensagem();
			businessObject = null;

			try
			{
				businessObject = RQAInspecoes.Get(id);
			}
            catch (Exception ex)
			{
				ExceptionHandlerBlock.CatchGetBlock(ex, ref result);
				return result;
			}

			if (verificarHasData == true)
			{
				if (businessObject.HasData == false)
				{
					result = new Mensagem(String.Format(MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
					return result;
				}
			}

			return result;
		}

		public static Mensagem TryGet(Guid id, out RQAInspecoes businessObject)
		{
			return RQAInspecoes.TryGet(
				id,
				out businessObject,
				true);
		}
		#endregion TryGet

		#region TryNew
		public static Mensagem TryNew(int inspecaoId, out RQAInspecoes businessObject)
		{
			Mensagem resultado = new Mensagem();
			businessObject = null;

			try
			{
				businessObject = RQAInspecoes.New(inspecaoId);
			}
			catch (Exception ex)
			{
				ExceptionHandlerBlock.CatchNewBlock(ex, ref resultado);
			}

			return resultado;
		}
		#endregion TryNew
		
		#region TryDelete
		public static Mensagem TryDelete(Guid id)
		{
			Mensagem resultado = new Mensagem();

			try
			{
				RQAInspecoes.Delete(id);
			}
			catch (Exception ex)
			{
				ExceptionHandlerBlock.CatchDeleteBlock(ex, ref resultado);
			}

			return resultado;
		}
		#endregion TryDelete

		#region TrySave
		public static Mensagem TrySave(ref RQAInspecoes businessObject)
		{
			Mensagem resultado = new Mensagem();

			//verifica se o objeto passado como referência não é nulo
			try
			{
				if (businessObject == null)
				{
					throw new ArgumentNullException("businessObject");
				}
			}
			catch (Exception ex)
			{
				resultado = new Mensagem(String.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
				return resultado;
			}
			
			//verifica se o objeto passado como referência é válido
			try
			{
				if (businessObject.IsValid == false)
				{
					resultado = new Mensagem(String.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
					return resultado;
				}

				businessObject.ApplyEdit();
				businessObject = businessObject.Save();
			}
			catch (Exception ex)
			{
				ExceptionHandlerBlock.CatchSaveBlock(ex, ref resultado);
			}

			return resultado;
		}
		#endregion TrySave

		#endregion metodos##


		#region Nested Classes

		#region Criteria

		[Serializable()]
		protected class Criteria
		{
			public Guid Id;

			public Criteria(Guid id)
			{
				Id = id;
			}
		}

		#endregion // Criteria

		#region CreateCriteria

		[Serializable()]
		protected class CreateCriteria
		{
			public int InspecaoId;

			public CreateCriteria(int inspecaoId)
			{
				InspecaoId = inspecaoId;
			}
		}

		#endregion // CreateCriteria

		#endregion // Nested Classes
	} // Classe
} // Namespace
