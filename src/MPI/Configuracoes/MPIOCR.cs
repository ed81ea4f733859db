/*
 * Holds the OCR settings for the inspection line named by the LinhaInspecaoNumero app setting and
 * persists them through CSLA's data portal with SQL Server stored procedures. The settings include
 * the license text, processed channel, image count and spacing, temporary folder, rotation and
 * plate recognition mode. Instance loads the row for the line once and caches it, creating an
 * unsaved object when the fetch finds no row. Setters mark the object dirty and rerun rules.
 * Saving then inserts or updates, carrying the RegistroVersao row version so CheckDataBaseRules
 * can report conflicting edits. InvalidateInstance clears the cache so the next access reloads.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;

namespace SIV.Library.MPI.Configuracoes
{
	[Serializable()]
	public class MPIOCR : BusinessBase<MPIOCR>
	{
		#region Singleton
		public static MPIOCR Instance
		{
			get
			{
				// The app setting is read and parsed only when nothing is cached. Once loaded, the
				// instance is returned without looking at the setting again, until
				// InvalidateInstance clears it.
				if (_instance == null)
				{
					string linhaInspecaoString = ConfigurationManager.AppSettings["LinhaInspecaoNumero"];
					// An empty setting throws here, and a non-numeric one fails in Convert.ToInt32
					// with a FormatException.
					if (linhaInspecaoString.Equals(string.Empty))
					{
						throw new Exception(SIVWinMensagens.MensagemErro.LinhaInspecaoNaoInformada);
					}

					int linhaInspecao = Convert.ToInt32(linhaInspecaoString);

					try
					{
						_instance = MPIOCR.Get(linhaInspecao);
					}
					catch (DataPortalException ex)
					{
						// Any portal failure other than a missing row is passed on to the caller.
						if (ex.BusinessException is RowNotFoundException)
						{
							// A line with no stored row gets a new unsaved object holding the
							// field defaults, so its first Save inserts a row.
							_instance = MPIOCR.New(linhaInspecao);
						}
						else
						{
							throw;
						}
					}
				}

				return _instance;
			}
		}
		/// <summary>
		/// Process-wide cache shared by every caller; null means the next Instance read goes to the
		/// database.
		/// </summary>
		private static MPIOCR _instance;
		public static void InvalidateInstance()
		{
			_instance = null;
		}
		#endregion

		#region Business Methods

		private int _id;

		[System.ComponentModel.DataObjectField(true, true)]
		public int Id
		{
			get
			{
				return _id;
			}
		}

		private int _linhaInspecao;

		public int LinhaInspecao
		{
			get
			{
				return _linhaInspecao;
			}
		}

		/// <summary>
		/// Starts empty rather than null so the Equals call in the setter has an object to run on.
		/// </summary>
		private string _licencaOCR = string.Empty;

		public string LicencaOCR
		{
			get
			{
				return _licencaOCR;
			}
			set
			{
				if (!_licencaOCR.Equals(value))
				{
					_licencaOCR = value;
					PropertyHasChanged("LicencaOCR");
				}
			}
		}

		/// <summary>
		/// Defaults to Nenhum. It is stored in the database as a byte and cast back to the enum in
		/// FetchObject.
		/// </summary>
		private MPI.Preferencias.Aquisicao.Canais _imagemProcessarCanal = MPI.Preferencias.Aquisicao.Canais.Nenhum;

		public MPI.Preferencias.Aquisicao.Canais ImagemProcessarCanal
		{
			get
			{
				return _imagemProcessarCanal;
			}
			set
			{
				if (!_imagemProcessarCanal.Equals(value))
				{
					_imagemProcessarCanal = value;
					PropertyHasChanged("ImagemProcessarCanal");
				}
			}
		}

		/// <summary>
		/// This default, like those of TempoEntreImagens and AtualizacaoPlacaOcr, applies only to
		/// new objects. DataPortal_Create sets nothing but the line number, and a fetch overwrites
		/// these fields from the row.
		/// </summary>
		private int _numeroImagens = 5;

		public int NumeroImagens
		{
			get
			{
				return _numeroImagens;
			}
			set
			{
				if (!_numeroImagens.Equals(value))
				{
					_numeroImagens = value;
					PropertyHasChanged("NumeroImagens");
				}
			}
		}

		private int _tempoEntreImagens = 250;

		public int TempoEntreImagens
		{
			get
			{
				return _tempoEntreImagens;
			}
			set
			{
				if (!_tempoEntreImagens.Equals(value))
				{
					_tempoEntreImagens = value;
					PropertyHasChanged("TempoEntreImagens");
				}
			}
		}

		private int _atualizacaoPlacaOcr = 10000;

		public int AtualizacaoPlacaOcr
		{
			get
			{
				return _atualizacaoPlacaOcr;
			}
			set
			{
				if (this._atualizacaoPlacaOcr != value)
				{
					this._atualizacaoPlacaOcr = value;
					PropertyHasChanged("AtualizacaoPlacaOcr");
				}
			}
		}

		private string _pastaTemporaria = string.Empty;

		public string PastaTemporaria
		{
			get
			{
				return _pastaTemporaria;
			}
			set
			{
				// Null is turned into an empty string so the Equals comparison below and the
				// length rule get a string, and PastaTemporariaFormatada never formats a null
				// folder.
				if (value == null)
				{
					value = string.Empty;
				}

				if (!_pastaTemporaria.Equals(value))
				{
					_pastaTemporaria = value;
					PropertyHasChanged("PastaTemporaria");
				}
			}
		}

		public string PastaTemporariaFormatada
		{
			get
			{
				return string.Format(@"{0}\Linha{1}", _pastaTemporaria, _linhaInspecao);
			}
		}

		private bool _limparTempAutomatico = true;

		public bool LimparTempAutomatico
		{
			get
			{
				return _limparTempAutomatico;
			}
			set
			{
				if (!_limparTempAutomatico.Equals(value))
				{
					_limparTempAutomatico = value;
					PropertyHasChanged("LimparTempAutomatico");
				}
			}
		}

		private bool _somenteLinhasPares = false;

		public bool SomenteLinhasPares
		{
			get
			{
				return _somenteLinhasPares;
			}
			set
			{
				if (_somenteLinhasPares != value)
				{
					_somenteLinhasPares = value;
					PropertyHasChanged("SomenteLinhasPares");
				}
			}
		}

		private bool _girarImagem = false;

		public bool GirarImagem
		{
			get
			{
				return _girarImagem;
			}
			set
			{
				if (_girarImagem != value)
				{
					_girarImagem = value;
					PropertyHasChanged("GirarImagem");
				}
			}
		}


		private int _anguloGirarImagem = 0;

		public int AnguloGirarImagem
		{
			get
			{
				return _anguloGirarImagem;
			}
			set
			{
				if (_anguloGirarImagem != value)
				{
					_anguloGirarImagem = value;
					PropertyHasChanged("AnguloGirarImagem");
				}
			}
		}

		private bool _processarOCRNaPrimeiraFoto = true;

		public bool ProcessarOCRNaPrimeiraFoto
		{
			get
			{
				return _processarOCRNaPrimeiraFoto;
			}
			set
			{
				if (_processarOCRNaPrimeiraFoto != value)
				{
					_processarOCRNaPrimeiraFoto = value;
					PropertyHasChanged("ProcessarOCRNaPrimeiraFoto");
				}
			}
		}

		/// <summary>
		/// Has no initialiser, so a new object holds the enum's default zero value until the
		/// property is set or fetched.
		/// </summary>
		private Listas.ModoReconhecimentoPlaca.ModoReconhecimentoPlacaEnum _modoReconhecimentoPlaca;

		public Listas.ModoReconhecimentoPlaca.ModoReconhecimentoPlacaEnum ModoReconhecimentoPlaca
		{
			get
			{
				return _modoReconhecimentoPlaca;
			}
			set
			{
				if (_modoReconhecimentoPlaca != value)
				{
					_modoReconhecimentoPlaca = value;
					PropertyHasChanged(nameof(ModoReconhecimentoPlaca));
				}
			}
		}

		/// <summary>
		/// Display text and code for the mode both come from ModoReconhecimentoPlacaListValue; the
		/// code is the form stored in the database.
		/// </summary>
		public string ModoReconhecimentoPlacaString
		{
			get
			{
				return Listas.ModoReconhecimentoPlaca.ModoReconhecimentoPlacaListValue.GetValor(_modoReconhecimentoPlaca);
			}
		}

		public string ModoReconhecimentoPlacaCodigo
        {
			get
            {
				return Listas.ModoReconhecimentoPlaca.ModoReconhecimentoPlacaListValue.GetCodigo(_modoReconhecimentoPlaca);
            }
			set
            {
				// The code is translated to the enum and assigned through ModoReconhecimentoPlaca.
				// Change tracking and rules therefore run under that property's name rather than
				// this one, and a value that is already current is ignored.
				var codigo = Listas.ModoReconhecimentoPlaca.ModoReconhecimentoPlacaListValue.GetEnum(value);

				if (_modoReconhecimentoPlaca != codigo) this.ModoReconhecimentoPlaca = codigo;
            }            
        }

		/// <summary>
		/// Row version as returned by SQL Server. Each update sends it and replaces it with the
		/// value the update returns.
		/// </summary>
		private byte[] _registroVersao;

		public byte[] RegistroVersao
		{
			get
			{
				return _registroVersao;
			}
		}

		/// <summary>
		/// The record id is the identity reported to CSLA; it is 0 until a fetch or insert assigns
		/// it.
		/// </summary>
		protected override object GetIdValue()
		{
			return _id;
		}

		private void AddCustomRules()
		{

		}

		/// <summary>
		/// Only the folder length is checked. A PastaTemporaria of 256 characters, for example,
		/// breaks the 255 limit and makes the object invalid; no other property has a rule.
		/// </summary>
		private void AddCommonRules()
		{
			//Pasta Temporária
			this.ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("PastaTemporaria", 255));
		}

		protected override void AddBusinessRules()
		{
			AddCommonRules();
			AddCustomRules();
		}
        #endregion

        #region Factory Methods

        private MPIOCR()
		{ /* require use of factory methods */ }

		public static MPIOCR New(int linhaInspecao)
		{
			return DataPortal.Create<MPIOCR>(new Criteria(linhaInspecao));
		}

		public static MPIOCR Get(int linhaInspecao)
		{
			return DataPortal.Fetch<MPIOCR>(new Criteria(linhaInspecao));
		}

		public static void Delete(int id)
		{
			DataPortal.Delete(new Criteria(id));
		}

		[Serializable()]
		private class Criteria
		{
			public int LinhaInspecao;

			public Criteria(int LinhaInspecao)
			{
				this.LinhaInspecao = LinhaInspecao;
			}

			public Criteria()
			{ /* require use of factory methods */ }
		}

		/// <summary>
		/// Runs locally without touching the database. Only the line number is set before the rules
		/// are checked, so a new object starts with the field initialisers.
		/// </summary>
		[RunLocal()]
		private void DataPortal_Create(Criteria criteria)
		{
			_linhaInspecao = criteria.LinhaInspecao;
			ValidationRules.CheckRules();
		}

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
				cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "GetMPIOCR";
			    cm.Parameters.AddWithValue("@LinhaInspecao", criteria.LinhaInspecao);

				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					// Only the first row is used. An empty result raises RowNotFoundException
					// through FetchObject, which Instance handles by creating a new object.
					FetchObject(dr);
					// Rules run after loading, so stored values that break them, such as an
					// overlong folder, show as broken rules on the fetched object.
					ValidationRules.CheckRules();
					FetchChildren(dr);
				}
			}
		}

		private void FetchObject(SafeDataReader dr)
		{
			if (!dr.Read())
			{
				throw new RowNotFoundException();
			}

			// Any read or cast failure, such as a column missing from the result, is wrapped in
			// DataReaderException, which Instance passes on to the caller.
			try
			{
				_id = dr.GetInt32("Id");
				_linhaInspecao = dr.GetInt32("LinhaInspecao");
				_licencaOCR = dr.GetString("LicencaOCR");
				// The channel is stored as a byte and cast straight to the enum, so a byte with no
				// matching member still becomes an unnamed enum value.
				_imagemProcessarCanal = (MPI.Preferencias.Aquisicao.Canais)dr.GetByte("ImagemProcessarCanal");
				_numeroImagens = dr.GetInt32("NumeroImagens");
				_tempoEntreImagens = dr.GetInt32("TempoEntreImagens");
				_atualizacaoPlacaOcr = dr.GetInt32("AtualizacaoPlacaOcr"); ;
				_pastaTemporaria = dr.GetString("PastaTemporaria");
				_limparTempAutomatico = dr.GetBoolean("LimparTempAutomatico");
				_somenteLinhasPares = dr.GetBoolean("SomenteLinhasPares");
				_girarImagem = dr.GetBoolean("GirarImagem");
				_anguloGirarImagem = dr.GetInt32("AnguloGirarImagem");
				_processarOCRNaPrimeiraFoto = dr.GetBoolean("ProcessarOCRNaPrimeiraFoto");
				_registroVersao = (byte[])dr["RegistroVersao"];
				// The mode is stored as its code string and translated back by
				// ModoReconhecimentoPlacaListValue, matching what the insert and update send.
				_modoReconhecimentoPlaca = Listas.ModoReconhecimentoPlaca.ModoReconhecimentoPlacaListValue.GetEnum(dr.GetString("ModoReconhecimentoPlaca"));
			}
			catch (Exception ex)
			{
				throw new DataReaderException(ex);
			}
		}

		private void FetchChildren(SafeDataReader dr)
		{

		}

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

				// Insert and UpdateChildren share one open connection, which the using block
				// closes afterward.
				ExecuteInsert(cn);
				UpdateChildren(cn);
			}
		}

		private void ExecuteInsert(SqlConnection cn)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = System.Data.CommandType.StoredProcedure;
				cm.CommandText = "AddMPIOCR";
				AddInsertParameters(cm);

				try
				{
					cm.ExecuteNonQuery();
				}
				catch (SqlException ex)
				{
					// CheckDataBaseRules throws on every path, so the output parameters below are
					// read only after the procedure succeeds.
					CheckDataBaseRules(ex);
				}

				// The new key and row version come back through output parameters and are kept for
				// later updates and deletes.
				_id = (int)cm.Parameters["@NewId"].Value;
				_registroVersao = (byte[])cm.Parameters["@NewRegistroVersao"].Value;
			}
		}

		private void AddInsertParameters(SqlCommand cm)
		{
			// Stored-procedure parameters bind by name, so their order here does not matter to the
			// call.
			cm.Parameters.AddWithValue("@LinhaInspecao", _linhaInspecao);
			cm.Parameters.AddWithValue("@LicencaOCR", _licencaOCR);
			cm.Parameters.AddWithValue("@ImagemProcessarCanal", _imagemProcessarCanal);
			cm.Parameters.AddWithValue("@NumeroImagens", _numeroImagens);
			cm.Parameters.AddWithValue("@TempoEntreImagens", _tempoEntreImagens);
			cm.Parameters.AddWithValue("@AtualizacaoPlacaOcr", _atualizacaoPlacaOcr);
			cm.Parameters.AddWithValue("@PastaTemporaria", _pastaTemporaria);
			cm.Parameters.AddWithValue("@LimparTempAutomatico", _limparTempAutomatico);
			cm.Parameters.AddWithValue("@SomenteLinhasPares", _somenteLinhasPares);
			cm.Parameters.AddWithValue("@GirarImagem", _girarImagem);
			cm.Parameters.AddWithValue("@AnguloGirarImagem", _anguloGirarImagem);
			cm.Parameters.AddWithValue("@ProcessarOCRNaPrimeiraFoto", _processarOCRNaPrimeiraFoto);
			cm.Parameters.AddWithValue("ModoReconhecimentoPlaca", Listas.ModoReconhecimentoPlaca.ModoReconhecimentoPlacaListValue.GetCodigo(this._modoReconhecimentoPlaca));

			// The output values are cast straight to int and byte[] after execution, so their
			// declared types must match what the procedure returns.
			cm.Parameters.Add("@NewId", System.Data.SqlDbType.Int);
			cm.Parameters["@NewId"].Direction = System.Data.ParameterDirection.Output;

			cm.Parameters.Add("@NewRegistroVersao", System.Data.SqlDbType.Timestamp);
			cm.Parameters["@NewRegistroVersao"].Direction = System.Data.ParameterDirection.Output;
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

				// An unchanged object skips the stored procedure; the connection is still opened
				// and UpdateChildren still runs.
				if (this.IsDirty)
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
				cm.CommandType = System.Data.CommandType.StoredProcedure;
				cm.CommandText = "UpdateMPIOCR";
				AddUpdateParameters(cm);

				try
				{
					cm.ExecuteNonQuery();
				}
				catch (SqlException ex)
				{
					CheckDataBaseRules(ex);
				}

				// The refreshed version replaces the one sent, so the next save sends this save's
				// version.
				_registroVersao = (byte[])cm.Parameters["@NewRegistroVersao"].Value;
			}
		}

		private void AddUpdateParameters(SqlCommand cm)
		{
			cm.Parameters.AddWithValue("@Id", _id);
			cm.Parameters.AddWithValue("@LinhaInspecao", _linhaInspecao);
			cm.Parameters.AddWithValue("@LicencaOCR", _licencaOCR);
			cm.Parameters.AddWithValue("@ImagemProcessarCanal", _imagemProcessarCanal);
			cm.Parameters.AddWithValue("@NumeroImagens", _numeroImagens);
			cm.Parameters.AddWithValue("@TempoEntreImagens", _tempoEntreImagens);
			cm.Parameters.AddWithValue("@AtualizacaoPlacaOcr", _atualizacaoPlacaOcr);
			cm.Parameters.AddWithValue("@PastaTemporaria", _pastaTemporaria);
			cm.Parameters.AddWithValue("@LimparTempAutomatico", _limparTempAutomatico);
			cm.Parameters.AddWithValue("@SomenteLinhasPares", _somenteLinhasPares);
			cm.Parameters.AddWithValue("@GirarImagem", _girarImagem);
			cm.Parameters.AddWithValue("@AnguloGirarImagem", _anguloGirarImagem);
			// The version last fetched or returned is sent with the update, and the new one comes
			// back in @NewRegistroVersao.
			cm.Parameters.AddWithValue("@RegistroVersao", _registroVersao);
			cm.Parameters.AddWithValue("@ProcessarOCRNaPrimeiraFoto", _processarOCRNaPrimeiraFoto);
			cm.Parameters.AddWithValue("ModoReconhecimentoPlaca", Listas.ModoReconhecimentoPlaca.ModoReconhecimentoPlacaListValue.GetCodigo(this._modoReconhecimentoPlaca));
			cm.Parameters.Add("@NewRegistroVersao", System.Data.SqlDbType.Timestamp);
			cm.Parameters["@NewRegistroVersao"].Direction = System.Data.ParameterDirection.Output;
		}

		private void UpdateChildren(SqlConnection cn)
		{

		}

		protected override void DataPortal_DeleteSelf()
		{
			// Deleting a loaded object packs _id into a Criteria and reuses the id-based delete.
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
				cm.CommandType = System.Data.CommandType.StoredProcedure;
				cm.CommandText = "DeleteMPIOCR";
				cm.Parameters.AddWithValue("@Id", criteria.LinhaInspecao);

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

		private void CheckDataBaseRules(SqlException ex)
		{
			// 50000 is the number SQL Server assigns to messages raised without a message id. It
			// is reported as an edit made by another user.
			if (ex.Number == 50000)
			{
				throw new DatabaseValidationException(SIVWinMensagens.MensagemErro.RegistroEditadoPorOutroUsuario);
			}
			else
			{
				// Primary-key violations are recognised by the constraint name in the message and
				// reported with the current _id, which is still 0 when a new object's insert
				// fails.
				if (ex.Message.Contains("PK_MPIOCR"))
				{
					throw new DatabaseValidationException(String.Format(MensagemRestricao.PK_MensagemGenerica, _id.ToString()));
				}
				else
				{
					// Any other SQL error goes back to the caller.
					throw ex;
				}
			}
		}
		#endregion
	}
}
