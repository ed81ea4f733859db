using System;
using System.ComponentModel;
using System.Text;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using OtimizaCoreSF;
using Otimiza;

namespace SIV.Library.SERPRO.Tabelas.DefeitosSerpro
{
	/// <summary>
	/// Classe notificadora que controla a inclusão de defeitos no Serpro.
	/// </summary>
	[Serializable()]
	public class DefeitoSerproChild : BusinessBase<DefeitoSerproChild>
	{
		#region Variáveis locais

		private Guid _id = System.Guid.NewGuid();
		private string _codigo = string.Empty;
		private int _ordem = default(int);
		private string _descricao = string.Empty;
		private int _gravidade = default(int);
		private bool _grupo = default(bool);
		private bool _elemento = default(bool);
		private bool _itemDravolin = true;
		private SmartDate _incluidoDataHora = new SmartDate(Otimiza.InternalDateTime.Now);
		private SmartDate _ultimaAlteracaoDataHora = new SmartDate(Otimiza.InternalDateTime.Now);
		#endregion

		#region Propriedades

		/// <summary>
		/// Variavel Id.
		/// </summary>
		[System.ComponentModel.DataObjectField(true, false)]
		public System.Guid Id
		{
			get { return _id; }
		}



		/// <summary>
		/// Propriedade Codigo.
		/// </summary>
		public string Codigo
		{
			get
			{
				// This getter checks read permission for "Ordem" rather than "Codigo", so access
				// to Codigo follows the Ordem rule.
				CanReadProperty("Ordem", true);
				return _codigo;
			}
			set
			{
				// Setters in this class assign directly without PropertyHasChanged, so changes do
				// not mark the object dirty or rerun rules.
				_codigo = value;
			}
		}



		/// <summary>
		/// Propriedade Ordem.
		/// </summary>
		public int Ordem
		{
			get
			{
				CanReadProperty("Ordem", true);
				return _ordem;
			}
			set
			{
				_ordem = value;
			}
		}



		/// <summary>
		/// Propriedade Descricao.
		/// </summary>
		public string Descricao
		{
			get
			{
				CanReadProperty("Descricao", true);
				return _descricao;
			}
			set
			{
				_descricao = value;
			}
		}



		/// <summary>
		/// Propriedade Elemento.
		/// </summary>
		public bool Elemento
		{
			get
			{
				CanReadProperty("Elemento", true);
				return _elemento;
			}
			set
			{
				_elemento = value;
			}
		}



		/// <summary>
		/// Propriedade Grupo.
		/// </summary>
		public bool Grupo
		{
			get
			{
				CanReadProperty("Grupo", true);
				return _grupo;
			}
			set
			{
				_grupo = value;
			}
		}

		public bool ItemDravolin
		{
			get
			{
				CanReadProperty("ItemDravolin", true);
				return _itemDravolin;
			}
			set
			{
				_itemDravolin = value;
			}
		}

		public DateTime IncluidoDataHora
		{
			get { return _incluidoDataHora.Date; }
		}

		[DisplayName("Data de Inclusão")]
		public string IncluidoDataHoraString
		{
			get { return _incluidoDataHora.Text; }
		}


		[OtimizaCsla.NotNotifyPropertyChange]
		public System.DateTime UltimaAlteracaoDataHora
		{
			get { return _ultimaAlteracaoDataHora.Date; }
		}

		[DisplayName("Data da Última Alteração")]
		public string UltimaAlteracaoDataHoraString
		{
			get { return _ultimaAlteracaoDataHora.Text; }
		}
		#endregion

		#region Nested Child Object Code
		protected override object GetIdValue()
		{
			return _id;
		}

		private DefeitoSerproChild()
		{/* require use of factory method */ }

		private DefeitoSerproChild(SafeDataReader dr)
		{
			Fetch(dr);
		}

		public static DefeitoSerproChild GetDefeitoSerproChild(SafeDataReader dr)
		{
			return new DefeitoSerproChild(dr);
		}

		private void Fetch(SafeDataReader dr)
		{
			_id = dr.GetGuid("Id");
			_codigo = dr.GetString("Codigo");
			_ordem = dr.GetInt32("Ordem");
			_descricao = dr.GetString("Descricao");
			_gravidade = dr.GetInt32("Gravidade");
			_grupo = dr.GetBoolean("Grupo");
			_elemento = dr.GetBoolean("Elemento");
			_itemDravolin = dr.GetBoolean("ItemDravolin");
			// EmptyIsMin is taken from the current field, so a null column is read with the same
			// empty-date convention the default SmartDate uses.
			_incluidoDataHora = dr.GetSmartDate("IncluidoDataHora", _incluidoDataHora.EmptyIsMin, DateTimeKind.Local);
			_ultimaAlteracaoDataHora = dr.GetSmartDate("UltimaAlteracaoDataHora", _ultimaAlteracaoDataHora.EmptyIsMin, DateTimeKind.Local);
		}

		internal static DefeitoSerproChild NewNaoConformidadeChild()
		{
			return new DefeitoSerproChild();
		}
		#endregion
	}

	/// <summary>
	/// Classe notificadora que controla a inclusão de defeitos no Serpro.
	/// </summary>
	[Serializable()]
	public class DefeitoSerproList : BusinessListBase<DefeitoSerproList, DefeitoSerproChild>
	{
		#region Factory Methods

		public static DefeitoSerproList ListarDefeitoSerproList()
		{
			return DataPortal.Fetch<DefeitoSerproList>();
		}

		public static DefeitoSerproList New()
		{
			return new DefeitoSerproList();
		}
		#endregion

		#region Construtores

		private DefeitoSerproList()
		{
		}
		#endregion

		#region Propriedades

		/// <summary>
		/// Propriedade para pesquisar o item pelo nome da chave.
		/// </summary>
		/// <param name="codigo">Codigo da chave que sera pesquisada.</param>
		/// <returns>Retorna a chave.</returns>
		public DefeitoSerproChild this[string codigo]
		{
			get
			{
				// Linear search that returns the first match; duplicate codes are not detected and
				// a missing code yields null.
				foreach (DefeitoSerproChild item in this)
					if (item.Codigo == codigo)
						return item;

				return null;
			}
		}

		/// <summary>
		/// Propriedade para pesquisar o item pelo id da chave.
		/// </summary>
		/// <param name="id">Id da chave que sera pesquisada.</param>
		/// <returns>Retorna a chave.</returns>
		public DefeitoSerproChild this[System.Guid id]
		{
			get
			{
				foreach (DefeitoSerproChild item in this)
					if (item.Id == id)
						return item;

				return null;
			}
		}

		#endregion

		#region Métodos
		/// <summary>
		/// Método para criar um item dentro da lista.
		/// </summary>
		/// <returns>Retorna um item novo.</returns>
		protected override object AddNewCore()
		{
			DefeitoSerproChild item = DefeitoSerproChild.NewNaoConformidadeChild();
			Add(item);
			return item;
		}

		private void DataPortal_Fetch()
		{
			// List change notifications are suspended while rows are added so bound controls are
			// not refreshed once per row; they are restored after the connection is disposed.
			RaiseListChangedEvents = false;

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

				ExecuteFetch(cn);
			}

			RaiseListChangedEvents = true;
		}

		private void ExecuteFetch(SqlConnection cn)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = System.Data.CommandType.StoredProcedure;
				cm.CommandText = "SivWin_TabelaDefeitosSerpro_Get";

				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					// Each row becomes one child; an empty result leaves the list empty.
					while (dr.Read())
						Add(DefeitoSerproChild.GetDefeitoSerproChild(dr));
				}
			}
		}
		#endregion
	}

	/// <summary>
	/// Encapsula dados para inclusão de defeitos no Serpro
	/// </summary>
	[Serializable()]
	public class DefeitoSerpro : BusinessBase<DefeitoSerpro>
	{
		#region Variáveis locais

		private Guid _id = System.Guid.NewGuid();
		private string _codigo = string.Empty;
		private int _ordem = default(int);
		private string _descricao = string.Empty;
		private int _gravidade = default(int);
		private bool _grupo = default(bool);
		private bool _elemento = default(bool);
		private bool _itemDravolin = true;
		private SmartDate _incluidoDataHora = new SmartDate(Otimiza.InternalDateTime.Now);
		private SmartDate _ultimaAlteracaoDataHora = new SmartDate(Otimiza.InternalDateTime.Now);

		#endregion

		#region Propriedades

		/// <summary>
		/// Variavel Id.
		/// </summary>
		[System.ComponentModel.DataObjectField(true, false)]
		public System.Guid Id
		{
			get { return _id; }
		}



		/// <summary>
		/// Propriedade Codigo.
		/// </summary>
		public string Codigo
		{
			get
			{
				return _codigo;
			}
			set
			{
				// If Codigo is null, Equals throws here because the field compares against value;
				// unlike Descricao no null normalisation is done.
				if (!_codigo.Equals(value))
				{
					_codigo = value;
					PropertyHasChanged("Codigo");
				}
			}
		}



		/// <summary>
		/// Propriedade Ordem.
		/// </summary>
		public int Ordem
		{
			get
			{
				return _ordem;
			}
			set
			{
				if (!_ordem.Equals(value))
				{
					_ordem = value;
					PropertyHasChanged("Ordem");
				}
			}
		}



		/// <summary>
		/// Propriedade Descricao.
		/// </summary>
		public string Descricao
		{
			get
			{
				return _descricao;
			}
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();

				if (!_descricao.Equals(value))
				{
					_descricao = value;
					PropertyHasChanged("Descricao");
				}
			}
		}



		/// <summary>
		/// Propriedade Gravidade.
		/// </summary>
		public int Gravidade
		{
			get
			{
				return _gravidade;
			}
			set
			{
				if (!_gravidade.Equals(value))
				{
					_gravidade = value;
					PropertyHasChanged("Gravidade");
				}
			}
		}


		/// <summary>
		/// Propriedade Grupo
		/// </summary>
		public bool Grupo
		{
			get
			{
				return _grupo;
			}
			set
			{
				if (!_grupo.Equals(value))
				{
					_grupo = value;
					PropertyHasChanged("Grupo");
				}
			}
		}



		/// <summary>
		/// Propriedade Elemento.
		/// </summary>
		public bool Elemento
		{
			get
			{
				return _elemento;
			}
			set
			{
				if (!_elemento.Equals(value))
				{
					_elemento = value;
					PropertyHasChanged("Elemento");
				}
			}
		}

		public bool ItemDravolin
		{
			get
			{
				return _itemDravolin;
			}
			set
			{
				if (!_itemDravolin.Equals(value))
				{
					_itemDravolin = value;
					PropertyHasChanged("ItemDravolin");
				}
			}
		}

		public DateTime IncluidoDataHora
		{
			get { return _incluidoDataHora.Date; }
		}

		[DisplayName("Data de Inclusão")]
		public string IncluidoDataHoraString
		{
			get { return _incluidoDataHora.Text; }
		}


		[OtimizaCsla.NotNotifyPropertyChange]
		public System.DateTime UltimaAlteracaoDataHora
		{
			get { return _ultimaAlteracaoDataHora.Date; }
		}

		[DisplayName("Data da Última Alteração")]
		public string UltimaAlteracaoDataHoraString
		{
			get { return _ultimaAlteracaoDataHora.Text; }
		}


		#endregion

		#region Regras de Negócio

		protected override object GetIdValue()
		{
			return _id;
		}

		private void AddCustomRules() { }

		/// <summary>
		/// Codigo and Descricao are both required and limited to 255 characters.
		/// </summary>
		private void AddCommonRules()
		{
			ValidationRules.AddRule(CommonRules.StringRequired, "Codigo");
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Codigo", 255));
			ValidationRules.AddRule(CommonRules.StringRequired, "Descricao");
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Descricao", 255));
		}

		protected override void AddBusinessRules()
		{
			AddCommonRules();
			AddCustomRules();
		}

		/// <summary>
		/// These role checks are exposed for callers; the data access methods shown here do not
		/// call them themselves.
		/// </summary>
		public static bool CanGetObject() { return ApplicationContext.User.IsInRole("DefeitoSerproGet"); }
		public static bool CanAddObject() { return ApplicationContext.User.IsInRole("DefeitoSerproAdd"); }
		public static bool CanUpdateObject() { return ApplicationContext.User.IsInRole("DefeitoSerproUpdate"); }
		public static bool CanDeleteObject() { return ApplicationContext.User.IsInRole("DefeitoSerproDelete"); }
		#endregion

		#region Construtores

		/// <summary>
		/// Construtor dos descendentes.
		/// </summary>
		protected DefeitoSerpro() { /* require use of factory method */ }
		#endregion

		#region Factory Methods

		/// <summary>
		/// Cria um novo objeto.
		/// </summary>
		public static DefeitoSerpro New()
		{
			return DataPortal.Create<DefeitoSerpro>();
		}

		/// <summary>
		/// Recupera o objeto pelo codigo passado por parametro.
		/// </summary>
		/// <param name="codigo">Codigo do objeto que sera pesquisado.</param>
		/// <returns>Retorna o Objeto pesquisado.</returns>
		public static DefeitoSerpro Get(string codigo)
		{
			return DataPortal.Fetch<DefeitoSerpro>(new Criteria(codigo));
		}

		/// <summary>
		/// Deleta o objeto de acordo com o id passado por parametro.
		/// </summary>
		/// <param name="id">Id do objeto que será deletado.</param>
		public static void Delete(Guid id)
		{
			DataPortal.Delete(new Criteria(id));
		}

		public static void DeleteAll()
		{
			// Guid.Empty is passed as the delete key; whatever the procedure does with it decides
			// whether every row is removed.
			DataPortal.Delete(new Criteria(Guid.Empty));
		}

		#endregion

		#region Criteria

		[Serializable()]
		protected class Criteria
		{
			public Guid Id;
			public string Codigo;

			public Criteria(Guid id)
			{
				Id = id;
			}

			public Criteria(string codigo)
			{
				Codigo = codigo;
			}
		}

		#endregion

		#region Internal Methods Creates, Fetches, Updates and Deletes
		[RunLocal]
		protected override void DataPortal_Create()
		{
			ValidationRules.CheckRules();
		}

		/// <summary>
		/// Método que busca as informações no banco de dados pelo criterio passado.
		/// </summary>
		/// <param name="criteria">Parametro que possui o id e o codigo do objeto que deseja-se pesquisar.</param>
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
				cm.CommandText = "SivWin_TabelaDefeitoSerpro_Get";
				// Both parameters are always sent; when fetching by code Id stays Guid.Empty and
				// when fetching by Id Codigo is null.
				cm.Parameters.AddWithValue("@Id", criteria.Id);

				cm.Parameters.AddWithValue("@Codigo", criteria.Codigo);
				using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
				{
					// When no row is read the object keeps its defaults and is only validated, so
					// TryGet relies on HasData to detect a miss.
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
		/// Método que atribui os dados retornados no DataReader (dr) para a classe atual.
		/// </summary>
		/// <param name="dr">DataReader com os dados a serem atribuidos.</param>
		private void FetchObject(SafeDataReader dr)
		{
			try
			{
				_id = dr.GetGuid("Id");
				_codigo = dr.GetString("Codigo");
				_ordem = dr.GetInt32("Ordem");
				_descricao = dr.GetString("Descricao");
				_gravidade = dr.GetInt32("Gravidade");
				_grupo = dr.GetBoolean("Grupo");
				_elemento = dr.GetBoolean("Elemento");
				_itemDravolin = dr.GetBoolean("ItemDravolin");
				_incluidoDataHora = dr.GetSmartDate("IncluidoDataHora", _incluidoDataHora.EmptyIsMin, DateTimeKind.Local);
				_ultimaAlteracaoDataHora = dr.GetSmartDate("UltimaAlteracaoDataHora", _ultimaAlteracaoDataHora.EmptyIsMin, DateTimeKind.Local);
			}
			catch (Exception ex)
			{
				throw new DataReaderException(ex);
			}

			// Fields were loaded directly, so rules are checked here to reflect the stored values.
			ValidationRules.CheckRules();
		}

		/// <summary>
		/// Método que atribui os dados retornados no DataReader (dr) para os filhos da classe atual.
		/// </summary>
		/// <param name="dr">DataReader com os dados a serem atribuidos.</param>
		private void FetchChildren(SafeDataReader dr) { }


		/// <summary>
		/// Método que Inseri as informações contidas na classe atual para o banco de dados.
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

		/// <summary>
		/// Executa os comandos para inserir as alterações no banco de dados.
		/// </summary>
		/// <param name="cn">Conexão com o banco de dados.</param>
		private void ExecuteInsert(SqlConnection cn)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = System.Data.CommandType.StoredProcedure;
				cm.CommandText = "SivWin_TabelaDefeitoSerpro_Add";
				AddInsertParameters(cm);

				try { cm.ExecuteNonQuery(); }
				catch (SqlException ex) { CheckDataBaseRules(ex); }
			}
		}

		private void AddInsertParameters(SqlCommand cm)
		{
			cm.Parameters.AddWithValue("@Id", _id);
			cm.Parameters.AddWithValue("@Codigo", _codigo);
			cm.Parameters.AddWithValue("@Ordem", _ordem);
			cm.Parameters.AddWithValue("@Descricao", _descricao);
			// A Gravidade of zero is written as NULL, so zero cannot be stored as a real value;
			// the column must accept NULL.
			if(_gravidade != 0)
				cm.Parameters.AddWithValue("@Gravidade", _gravidade);
			else
				cm.Parameters.Add("@Gravidade", SqlDbType.Int, -1).Value = DBNull.Value; 
			cm.Parameters.AddWithValue("@Grupo", _grupo);
			cm.Parameters.AddWithValue("@Elemento", _elemento);
			cm.Parameters.AddWithValue("@ItemDravolin", _itemDravolin);
		}

		/// <summary>
		/// Método que Atualiza as informações contidas na classe atual para o banco de dados.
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
					throw new DatabaseConnectionException(cn, ex);
				}

				// A clean object skips the update command but still runs UpdateChildren.
				if (IsDirty)
					ExecuteUpdate(cn);

				UpdateChildren(cn);
			}
		}


		/// <summary>
		/// Executa os comandos para atualizar as alterações no banco de dados.
		/// </summary>
		/// <param name="cn">Conexão com o banco de dados.</param>
		private void ExecuteUpdate(SqlConnection cn)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = System.Data.CommandType.StoredProcedure;
				cm.CommandText = "SivWin_TabelaDefeitoSerpro_Update";
				AddUpdateParameters(cm);

				try { cm.ExecuteNonQuery(); }
				catch (SqlException ex) { CheckDataBaseRules(ex); }
			}
		}

		private void AddUpdateParameters(SqlCommand cm)
		{
			cm.Parameters.AddWithValue("@Id", _id);
			cm.Parameters.AddWithValue("@Codigo", _codigo);
			cm.Parameters.AddWithValue("@Ordem", _ordem);
			cm.Parameters.AddWithValue("@Descricao", _descricao);
			if(_gravidade != 0)
				cm.Parameters.AddWithValue("@Gravidade", _gravidade);
			else
				cm.Parameters.Add("@Gravidade", SqlDbType.Int, -1).Value = DBNull.Value; 
			cm.Parameters.AddWithValue("@Grupo", _grupo);
			cm.Parameters.AddWithValue("@Elemento", _elemento);
			cm.Parameters.AddWithValue("@ItemDravolin", _itemDravolin);
		}

		/// <summary>
		/// Método que atualiza as informações de seus filhos no banco de dados.
		/// </summary>
		/// <param name="cn">Conexão com o banco de dados.</param>
		private void UpdateChildren(SqlConnection cn) { }


		/// <summary>
		/// Método que Deleta as informações contidas na classe atual do banco de dados.
		/// </summary>
		protected override void DataPortal_DeleteSelf()
		{
			// Deleting self reuses the criteria path with this object's own Id.
			DataPortal_Delete(new Criteria(_id));
		}


		/// <summary>
		/// Método que deleta do banco de dados o objeto indicado pelo criterio.
		/// </summary>
		/// <param name="criteria">Parametro que possui o id do objeto que deseja-se deletar.</param>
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

		/// <summary>
		/// Executa os comandos para Deletar as informações no banco de dados.
		/// </summary>
		/// <param name="cn">Conexão com o banco de dados.</param>
		private void ExecuteDelete(SqlConnection cn, Criteria criteria)
		{
			using (SqlCommand cm = cn.CreateCommand())
			{
				cm.CommandType = System.Data.CommandType.StoredProcedure;
				cm.CommandText = "SivWin_TabelaDefeitoSerpro_Delete";
				cm.Parameters.AddWithValue("@Id", criteria.Id);

				try { cm.ExecuteNonQuery(); }
				catch (SqlException ex) { CheckDataBaseRules(ex); }
			}
		}
		#endregion

		internal static DefeitoSerpro GetChild(SafeDataReader dr)
		{
			DefeitoSerpro child = new DefeitoSerpro();
			child.FetchObject(dr);
			// MarkOld flags the loaded child as existing and clean so a later save performs an
			// update, not an insert.
			child.MarkOld();
			return child;
		}

		internal void DeleteChild(SqlConnection cn)
		{
			// Only existing objects with pending changes are deleted; afterwards MarkNew means a
			// later save would insert the record again.
			if (!IsDirty) return;
			if (IsNew) return;

			ExecuteDelete(cn, new Criteria(_id));
			MarkNew();
		}

		#region Métodos Personalizados

		public override DefeitoSerpro Save()
		{
			return base.Save();
		}

		private void CheckDataBaseRules(SqlException ex)
		{
			// The foreign key name in the message identifies a referenced defect and is mapped to
			// a friendly message; error 50000 is the number SQL Server gives to user-raised
			// errors, so its text is passed through; anything else is rethrown.
			if (ex.Message.Contains("FK_TabelaDefeitosSerpro_Defeitos"))
			{
				throw new DatabaseValidationException(MensagemRestricao.FK_TabelaDefeitosSerpro_Defeitos);
			}
			else if (ex.Number == 50000)
			{
				throw new DatabaseValidationException(ex.Message);
			}
			else
				throw ex;
		}
		#endregion

		#region Try

		public static Mensagem TryGet(string codigo, out DefeitoSerpro businessObject, bool verificarHasData)
		{
			Mensagem msg = new Mensagem();
			businessObject = null;
			try
			{
				businessObject = Get(codigo);
			}
			catch (Exception ex)
			{
				ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
				return msg;
			}
			// A fetch that found no row does not throw, so HasData is the only signal of a missing
			// record when verificarHasData is true.
			if (verificarHasData && !businessObject.HasData)
			{
				msg = new MensagemErroSF(MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name);
				return msg;
			}
			return msg;
		}

		public static Mensagem TryGet(string codigo, out DefeitoSerpro businessObject)
		{
			return TryGet(codigo, out businessObject, true);
		}

		public static Mensagem TryNew(out DefeitoSerpro businessObject)
		{
			Mensagem msg = new Mensagem();
			businessObject = null;
			try
			{
				businessObject = New();
			}
			catch (Exception ex)
			{
				ExceptionHandlerBlock.CatchNewBlock(ex, ref msg);
			}
			return msg;
		}

		public static Mensagem TryDelete(Guid id)
		{
			Mensagem msg = new Mensagem();
			try
			{
				Delete(id);
			}
			catch (Exception ex)
			{
				ExceptionHandlerBlock.CatchDeleteBlock(ex, ref msg);
			}
			return msg;
		}

		public static Mensagem TryDeleteAll()
		{
			Mensagem msg = new Mensagem();
			try
			{
				DeleteAll();
			}
			catch (Exception ex)
			{
				ExceptionHandlerBlock.CatchDeleteBlock(ex, ref msg);
			}
			return msg;
		}

		public static Mensagem TrySave(ref DefeitoSerpro businessObject)
		{
			Mensagem msg = new Mensagem();
			try
			{
				// Null is turned into an exception only so its stack trace can be put into the
				// returned message.
				if (businessObject == null) throw new ArgumentNullException("businessObject");
			}
			catch (Exception ex)
			{
				msg = new MensagemDefeitoSF(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace);
				return msg;
			}
			try
			{
				// Invalid objects are not sent to the portal; the broken rules text goes back in
				// the message.
				if (!businessObject.IsValid)
				{
					msg = new MensagemErroSF(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString());
					return msg;
				}
				businessObject.ApplyEdit();
				// Save returns a new instance, so the ref parameter is replaced and callers must
				// use the returned object.
				businessObject = businessObject.Save();
			}
			catch (Exception ex)
			{
				ExceptionHandlerBlock.CatchSaveBlock(ex, ref msg);
			}
			return msg;
		}
		#endregion
	}

	/// <summary>
	/// Encapsula um item da lista de informações da tabela Defeitos Serpro
	/// </summary>
	[Serializable()]
	public class DefeitoSerproViewChildInfo : ReadOnlyBase<DefeitoSerproViewChildInfo>
	{
		#region Variáveis locais

		/// <summary>
		/// Unlike the editable classes this Id starts empty, so an unloaded item has Guid.Empty as
		/// its identity.
		/// </summary>
		private Guid _id = System.Guid.Empty;
		private string _codigo = string.Empty;
		private int _ordem = default(int);
		private string _descricao = string.Empty;
		private int _gravidade = default(int);
		private bool _grupo = default(bool);
		private bool _elemento = default(bool);
		private bool _itemDravolin = true;
		private SmartDate _incluidoDataHora = new SmartDate(Otimiza.InternalDateTime.Now);
		private SmartDate _ultimaAlteracaoDataHora = new SmartDate(Otimiza.InternalDateTime.Now);

		#endregion

		#region Propriedades

		/// <summary>
		/// Variavel Id.
		/// </summary>
		[System.ComponentModel.DataObjectField(true, false)]
		public System.Guid Id
		{
			get { return _id; }
		}



		/// <summary>
		/// Propriedade Codigo.
		/// </summary>
		public string Codigo
		{
			get
			{
				return _codigo;
			}
		}



		/// <summary>
		/// Propriedade Ordem.
		/// </summary>
		public int Ordem
		{
			get
			{
				return _ordem;
			}
		}



		/// <summary>
		/// Propriedade Descricao.
		/// </summary>
		public string Descricao
		{
			get
			{
				return _descricao;
			}
		}



		/// <summary>
		/// Propriedade Gravidade.
		/// </summary>
		public int Gravidade
		{
			get
			{
				return _gravidade;
			}
		}



		/// <summary>
		/// Propriedade Grupo
		/// </summary>
		public bool Grupo
		{
			get
			{
				return _grupo;
			}
		}



		/// <summary>
		/// Propriedade Elemento.
		/// </summary>
		public bool Elemento
		{
			get
			{
				return _elemento;
			}
		}

		public bool ItemDravolin
		{
			get
			{
				return _itemDravolin;
			}
		}

		public DateTime IncluidoDataHora
		{
			get { return _incluidoDataHora.Date; }
		}

		[DisplayName("Data de Inclusão")]
		public string IncluidoDataHoraString
		{
			get { return _incluidoDataHora.Text; }
		}


		[OtimizaCsla.NotNotifyPropertyChange]
		public System.DateTime UltimaAlteracaoDataHora
		{
			get { return _ultimaAlteracaoDataHora.Date; }
		}

		[DisplayName("Data da Última Alteração")]
		public string UltimaAlteracaoDataHoraString
		{
			get { return _ultimaAlteracaoDataHora.Text; }
		}
		#endregion

		protected override object GetIdValue()
		{
			return _id;
		}

		internal static DefeitoSerproViewChildInfo Get(SafeDataReader dr)
		{
			return new DefeitoSerproViewChildInfo(dr);
		}

		private DefeitoSerproViewChildInfo(SafeDataReader dr)
		{
			Fetch(dr);
		}

		private void Fetch(SafeDataReader dr)
		{
			FetchObject(dr);
			FetchChildren(dr);
		}

		private void FetchObject(SafeDataReader dr)
		{
			try
			{
				_id = dr.GetGuid("Id");
				_codigo = dr.GetString("Codigo");
				_ordem = dr.GetInt32("Ordem");
				_descricao = dr.GetString("Descricao");
				_gravidade = dr.GetInt32("Gravidade");
				_grupo = dr.GetBoolean("Grupo");
				_elemento = dr.GetBoolean("Elemento");
				_itemDravolin = dr.GetBoolean("ItemDravolin");
				_incluidoDataHora = dr.GetSmartDate("IncluidoDataHora", _incluidoDataHora.EmptyIsMin, DateTimeKind.Local);
				_ultimaAlteracaoDataHora = dr.GetSmartDate("UltimaAlteracaoDataHora", _ultimaAlteracaoDataHora.EmptyIsMin, DateTimeKind.Local);
			}
			catch (Exception ex)
			{
				throw new DataReaderException(ex);
			}
		}

		private void FetchChildren(SafeDataReader dr) { }
	}
}
