/*
 * Keeps one cached settings record for the inspection line named by the LinhaInspecaoNumero app
 * setting and moves it to and from SQL Server through CSLA's data portal and stored procedures.
 * The record holds the board index, board number, capture flag and control-board type. Callers
 * reach it through Instance, which fetches the row for the line and falls back to a fresh unsaved
 * object when FetchObject finds no row. Saving goes through DataPortal_Insert or
 * DataPortal_Update, which pass the RegistroVersao row version back and forth so that conflicting
 * edits surface through CheckDataBaseRules. InvalidateInstance drops the cached object so the next
 * Instance read reloads it.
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
	public class MPIGeral : BusinessBase<MPIGeral>
	{
		#region Singleton
		public static MPIGeral Instance
		{
			get
			{
				// The setting is read and parsed on every access, even when an instance is already
				// cached, so an empty value throws here each time. A non-numeric value fails in
				// Convert.ToInt32 with a FormatException.
				string linhaInspecaoString = ConfigurationManager.AppSettings["LinhaInspecaoNumero"];
				if (linhaInspecaoString.Equals(string.Empty))
				{
					throw new Exception(SIVWinMensagens.MensagemErro.LinhaInspecaoNaoInformada);
				}

				int linhaInspecao = Convert.ToInt32(linhaInspecaoString);

				// Once cached, the object is returned whatever line number was just parsed, so a
				// changed setting takes effect only after InvalidateInstance.
				if (_instance == null)
				{
					try
					{
						_instance = MPIGeral.Get(linhaInspecao);
					}
					catch (DataPortalException ex)
					{
						// Only a missing row is handled here; any other portal failure is
						// rethrown to the caller.
						if (ex.BusinessException is RowNotFoundException)
						{
							// A missing row yields a new, unsaved object for the line, so its
							// first Save inserts a row rather than updating one.
							_instance = MPIGeral.New(linhaInspecao);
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
		/// Shared by every caller in the process; null means the next Instance read goes to the
		/// database.
		/// </summary>
		private static MPIGeral _instance;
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

		private int _placaIndice;

		public int PlacaIndice
		{
			get
			{
				return _placaIndice;
			}
			set
			{
				if (!_placaIndice.Equals(value))
				{
					_placaIndice = value;
					PropertyHasChanged("PlacaIndice");
				}
			}
		}

		/// <summary>
		/// Starts at 1 so a newly created object already satisfies the PlacaNumero minimum rule in
		/// AddCommonRules.
		/// </summary>
		private byte _placaNumero = 1;

		public byte PlacaNumero
		{
			get
			{
				return _placaNumero;
			}
			set
			{
				if (!_placaNumero.Equals(value))
				{
					_placaNumero = value;
					PropertyHasChanged("PlacaNumero");
				}
			}
		}

        private bool _iniciarCaptura = false;

		public bool IniciarCaptura
		{
			get
			{
				return _iniciarCaptura;
			}
			set
			{
				if (!_iniciarCaptura.Equals(value))
				{
					_iniciarCaptura = value;
					PropertyHasChanged("IniciarCaptura");
				}
			}
		}

		#region PlacaControleTipo
		private MPI.PlacaControle.PlacaControleTipoEnum _placaControleTipo = MPI.PlacaControle.PlacaControleTipoEnum.LAB;

		public MPI.PlacaControle.PlacaControleTipoEnum PlacaControleTipo
		{
			get
			{
				return _placaControleTipo;
			}
			set
			{
				if (!_placaControleTipo.Equals(value))
				{
					_placaControleTipo = value;
					PropertyHasChanged("PlacaControleTipo");
				}
			}
		}

		/// <summary>
		/// Text form of PlacaControleTipo, translated both ways by PlacaControleListValue. It is
		/// what the insert and update send to the database and what the StringRequired rule checks.
		/// </summary>
		public string PlacaControleTipoCodigo
		{
			get
			{
				return MPI.PlacaControle.PlacaControleListValue.GetCodigo(_placaControleTipo);
			}
			set
			{
				MPI.PlacaControle.PlacaControleTipoEnum valor = MPI.PlacaControle.PlacaControleListValue.GetEnum(value);

				// The comparison is made on the enum after translation, so assigning a different
				// code that maps to the same enum value leaves the object unchanged and clean.
				if (!_placaControleTipo.Equals(valor))
				{
					this._placaControleTipo = valor;
					PropertyHasChanged("PlacaControleTipoCodigo");
				}
			}
		}

		public string PlacaControleTipoValor
		{
			get
			{
				return MPI.PlacaControle.PlacaControleListValue.GetValor(_placaControleTipo);
			}
		}
		#endregion

		/// <summary>
		/// Row version from the database, sent as SQL timestamp. Each update sends it and replaces
		/// it with the value returned, so it must come from the latest fetch or save.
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
		/// The record id is the identity reported to CSLA; it stays 0 until a fetch or insert
		/// assigns it.
		/// </summary>
		protected override object GetIdValue()
		{
			return _id;
		}

		private void AddCustomRules()
		{

		}

		private void AddCommonRules()
		{
			this.ValidationRules.AddRule(CommonRules.StringRequired, "PlacaControleTipoCodigo");
			// Passing true makes the dependency work both ways, so a change reported under either
			// name rechecks the other's rules. Setting PlacaControleTipo therefore rechecks the
			// required-code rule.
			this.ValidationRules.AddDependantProperty("PlacaControleTipo", "PlacaControleTipoCodigo", true);
			// PlacaNumero must be at least 1. For example, setting it to 0 breaks this rule and
			// leaves the object invalid until the value is raised again.
			this.ValidationRules.AddRule(new RuleHandler(CommonRules.MinValue<byte>), new CommonRules.MinValueRuleArgs<byte>("PlacaNumero", (byte)1, "O número da Placa deve ser maior que zero."));

		}

		protected override void AddBusinessRules()
		{
			AddCommonRules();
			AddCustomRules();
		}

		#endregion

		#region Factory Methods

		private MPIGeral()
		{ /* require use of factory methods */ }

		public static MPIGeral New(int linhaInspecao)
		{
			return DataPortal.Create<MPIGeral>(new Criteria(linhaInspecao));
		}

		public static MPIGeral Get(int linhaInspecao)
		{
			return DataPortal.Fetch<MPIGeral>(new Criteria(linhaInspecao));
		}

		public static void Delete(int id)
		{
			DataPortal.Delete(new Criteria(id));
		}

		[Serializable()]
		private class Criteria
		{
			public int LinhaInspecao;

			public Criteria()
			{ /* require use of factory methods */ }

			public Criteria(int linhaInspecao)
			{
				this.LinhaInspecao = linhaInspecao;
			}
		}

		/// <summary>
		/// Runs on the client without a database call. Only the line number is set, so every other
		/// field keeps its initialiser and _id stays 0.
		/// </summary>
		[RunLocal()]
		private void DataPortal_Create(Criteria criteria)
		{
			_linhaInspecao = criteria.LinhaInspecao;
			// Checking rules at creation makes broken rules visible before the first edit.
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
                cm.CommandText = "GetMPIGeral";
			    cm.Parameters.AddWithValue("@LinhaInspecao", criteria.LinhaInspecao);

				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					FetchObject(dr);
					// Rules are rechecked after loading, so stored values that break them show up
					// as broken rules on the fetched object.
					ValidationRules.CheckRules();
					FetchChildren(dr);
				}
			}
		}

		private void FetchObject(SafeDataReader dr)
		{
			// An empty result raises RowNotFoundException. The data portal wraps it, and Instance
			// catches it to create a new object instead.
			if (!dr.Read())
			{
				throw new RowNotFoundException();
			}

			// Any failure while reading or casting columns is wrapped in DataReaderException,
			// which Instance does not handle and passes on to the caller.
			try
			{
				_id = dr.GetInt32("Id");
				_linhaInspecao = dr.GetInt32("LinhaInspecao");
				_placaIndice = dr.GetInt32("PlacaIndice");
                _placaNumero = dr.GetByte("PlacaNumero");
                _iniciarCaptura = dr.GetBoolean("IniciarCaptura");
				_placaControleTipo = MPI.PlacaControle.PlacaControleListValue.GetEnum(dr.GetString("PlacaControleTipo"));
				_iniciarCaptura = dr.GetBoolean("IniciarCaptura");
				_registroVersao = (byte[])dr["RegistroVersao"];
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

				ExecuteInsert(cn);
				UpdateChildren(cn);
			}
		}

		private void ExecuteInsert(SqlConnection cn)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = System.Data.CommandType.StoredProcedure;
				cm.CommandText = "AddMPIGeral";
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

				// The procedure returns the new key and row version through output parameters.
				// Both are kept for later updates and deletes.
				_id = (int)cm.Parameters["@NewId"].Value;
				_registroVersao = (byte[])cm.Parameters["@NewRegistroVersao"].Value;
			}
		}

		private void AddInsertParameters(SqlCommand cm)
		{
			cm.Parameters.AddWithValue("@LinhaInspecao", _linhaInspecao);
			cm.Parameters.AddWithValue("@PlacaIndice", _placaIndice);
			cm.Parameters.AddWithValue("@PlacaNumero", _placaNumero);
			cm.Parameters.AddWithValue("@IniciarCaptura", _iniciarCaptura);
			// The enum is stored as its code string from PlacaControleListValue, the same form
			// FetchObject turns back into the enum.
			cm.Parameters.AddWithValue("@PlacaControleTipo", PlacaControleTipoCodigo);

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
				cm.CommandText = "UpdateMPIGeral";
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
				// result.
				_registroVersao = (byte[])cm.Parameters["@NewRegistroVersao"].Value;
			}
		}

		private void AddUpdateParameters(SqlCommand cm)
		{
			cm.Parameters.AddWithValue("@Id", _id);
			cm.Parameters.AddWithValue("@LinhaInspecao", _linhaInspecao);
			cm.Parameters.AddWithValue("@PlacaIndice", _placaIndice);
			cm.Parameters.AddWithValue("@PlacaNumero", _placaNumero);
			cm.Parameters.AddWithValue("@IniciarCaptura", _iniciarCaptura);
			cm.Parameters.AddWithValue("@PlacaControleTipo", PlacaControleTipoCodigo);
			// The version last fetched or returned is sent with the update, and the new one comes
			// back in @NewRegistroVersao.
			cm.Parameters.AddWithValue("@RegistroVersao", _registroVersao);

			cm.Parameters.Add("@NewRegistroVersao", System.Data.SqlDbType.Timestamp);
			cm.Parameters["@NewRegistroVersao"].Direction = System.Data.ParameterDirection.Output;
		}

		private void UpdateChildren(SqlConnection cn)
		{

		}

		protected override void DataPortal_DeleteSelf()
		{
			// Deleting a loaded object packs _id into a Criteria and reuses the id-based delete
			// path.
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
                cm.CommandText = "DeleteMPIGeral";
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
			// 50000 is the number SQL Server gives to messages raised without a message id. This
			// code reports it as an edit made by another user.
			if (ex.Number == 50000)
			{
				throw new DatabaseValidationException(SIVWinMensagens.MensagemErro.RegistroEditadoPorOutroUsuario);
			}
			else
			{
				// Primary-key violations are recognised by the constraint name in the message text
				// and reported with the current _id. For a new object whose insert fails, the
				// message is formatted with 0.
				if (ex.Message.Contains("PK_MPIGeral"))
				{
					throw new DatabaseValidationException(string.Format(MensagemRestricao.PK_MensagemGenerica, _id.ToString()));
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
