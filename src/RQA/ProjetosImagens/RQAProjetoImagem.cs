/*
 * Keeps one project image record (project name, MPI location, title, type and the active and
 * required flags) as an editable CSLA object keyed by a Guid. Factory methods go through
 * DataPortal, which calls the private DataPortal_Create, DataPortal_Fetch, DataPortal_Insert,
 * DataPortal_Update and delete handlers, each opening its own connection and calling a
 * RQA_ProjetosImagens stored procedure. Setters trim and normalize input and report changes so the
 * length and required rules added in AddCommonRules are rechecked. The Try methods wrap the
 * factories and Save, turning exceptions, missing data and broken rules into an
 * OtimizaCoreSF.Mensagem instead of throwing.
 */
namespace SIV.Library.RQA.ProjetosImagens
{
  using System;
  using System.Text;
  using System.ComponentModel;
  using System.Data;
  using System.Data.SqlClient;

  using Csla;
  using Csla.Data;
  using Csla.Validation;
  using Csla.Core;

  using PrincipalLibrary.Historicos;

  /// <summary>
  /// Tela de cadastro para a classe RQAProjetoImagem.<br/>
  /// Esta classe é composta apenas pelo root object RQAProjetoImagem.<br/>
  /// </summary>
  [Serializable()]
  public class RQAProjetoImagem : HistoricoBusinessBase<RQAProjetoImagem>
  {

    #region Métodos Resumidos

    [global::System.ComponentModel.DataObjectField(true, false)]
    public Guid Id
    {
      get
      {
        return _id;
      }
    }
    /// <summary>
    /// A new Guid is made for every instance, so a new object already has its key before insert;
    /// FetchObject overwrites it with the stored Id.
    /// </summary>
    private Guid _id = Guid.NewGuid();

    public string RQA_ProjetoNomeIdentificacaoRapida
    {
      get
      {
        return _rqa_ProjetoNomeIdentificacaoRapida;
      }
      set
      {
        // Null becomes empty and the value is trimmed before comparing, so assigning " X " when
        // the field holds "X" raises no change.
        if (value == null)
        {
          value = string.Empty;
        }
        value = value.Trim();
        if (!_rqa_ProjetoNomeIdentificacaoRapida.Equals(value))
        {
          _rqa_ProjetoNomeIdentificacaoRapida = value;
          // PropertyHasChanged marks the object dirty and reruns this property's rules, here the
          // required and 20-character limits.
          PropertyHasChanged("RQA_ProjetoNomeIdentificacaoRapida");
        }
      }
    }
    private string _rqa_ProjetoNomeIdentificacaoRapida = string.Empty;

    public int LocalizacaoMPI
    {
      get
      {
        return _localizacaoMPI;
      }
      set
      {
        if (!_localizacaoMPI.Equals(value))
        {
          _localizacaoMPI = value;
          PropertyHasChanged("LocalizacaoMPI");
        }
      }
    }
    private int _localizacaoMPI = default(int);

    public string Titulo
    {
      get
      {
        return _titulo;
      }
      set
      {
        if (value == null)
        {
          value = string.Empty;
        }
        value = value.Trim();
        if (!_titulo.Equals(value))
        {
          _titulo = value;
          PropertyHasChanged("Titulo");
        }
      }
    }
    private string _titulo = string.Empty;

    public string Tipo
    {
      get
      {
        return _tipo;
      }
      set
      {
        if (value == null)
        {
          value = string.Empty;
        }
        value = value.Trim();
        if (!_tipo.Equals(value))
        {
          _tipo = value;
          PropertyHasChanged("Tipo");
        }
      }
    }
    private string _tipo = string.Empty;

    public bool Ativa
    {
      get
      {
        return _ativa;
      }
      set
      {
        if (!_ativa.Equals(value))
        {
          _ativa = value;
          PropertyHasChanged("Ativa");
        }
      }
    }
    private bool _ativa = default(bool);

    public bool Obrigatoria
    {
      get
      {
        return _obrigatoria;
      }
      set
      {
        if (!_obrigatoria.Equals(value))
        {
          _obrigatoria = value;
          PropertyHasChanged("Obrigatoria");
        }
      }
    }
    private bool _obrigatoria = default(bool);

    #endregion

    #region Métodos Custom

    protected override object GetIdValue()
    {
      return _id;
    }

    #endregion

    #region Regras de Validação
    /// <summary>
    /// Método para incluir as regras de negócio customizadas.
    /// </summary>
    private void AddCustomRules()
    {
    }

    /// <summary>
    /// Método para incluir as regras de negócio comuns.
    /// </summary>
    private void AddCommonRules()
    {
      ValidationRules.AddRule(CommonRules.StringRequired, "RQA_ProjetoNomeIdentificacaoRapida");
      // Limits apply to the trimmed text held in the field, e.g. a 21-character name breaks the
      // rule even though the setter accepted it.
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("RQA_ProjetoNomeIdentificacaoRapida", 20));

      ValidationRules.AddRule(CommonRules.StringRequired, "Titulo");
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Titulo", 255));

      ValidationRules.AddRule(CommonRules.StringRequired, "Tipo");
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Tipo", 5));
    }

    /// <summary>
    /// Se houver necessidade, que alguma regra de negócio invira o valor de dois campos ao mesmo tempo,
    /// então é necessário colocar esses campos no PropertyHasChanged().
    /// Isso fará com que a regra seja chamada caso um dos campos sejam alterados.
    /// </summary>
    protected override void AddBusinessRules()
    {
      AddCommonRules();
      AddCustomRules();
    }

    #endregion

    #region Factory Methods

    /// <summary>
    /// Método utilizado para verificar se usuário tem acesso ao método especificado.
    /// </summary>
    public static bool CanGetObject()
    {
      // Each operation has its own role; these checks are only answers for callers and are not
      // enforced by the factories below.
      return ApplicationContext.User.IsInRole("RQAProjetoImagemGet");
    }

    public static bool CanAddObject()
    {
      return ApplicationContext.User.IsInRole("RQAProjetoImagemAdd");
    }

    public static bool CanUpdateObject()
    {
      return ApplicationContext.User.IsInRole("RQAProjetoImagemUpdate");
    }

    public static bool CanDeleteObject()
    {
      return ApplicationContext.User.IsInRole("RQAProjetoImagemDelete");
    }

    [Serializable()]
    protected class Criteria
    {
      public Guid Id;
      public Criteria(Guid id)
      {
        Id = id;
      }
    }

    [Serializable()]
    protected class CreateCriteria
    {
      public string NomeIdentificacaoRapidaProjeto;
      public CreateCriteria(string nomeIdentificacaoRapidaProjeto)
      {
        NomeIdentificacaoRapidaProjeto = nomeIdentificacaoRapidaProjeto;
      }
    }

    /// <summary>
    /// Protected so that only DataPortal and GetChild create instances.
    /// </summary>
    protected RQAProjetoImagem()
    {
      /* require use of factory methods */
    }

    /// <summary>
    /// DataPortal.Create routes the CreateCriteria to DataPortal_Create, which links the new image
    /// to its project.
    /// </summary>
    public static RQAProjetoImagem New(string nomeIdentificacaoRapidaProjeto)
    {
      return DataPortal.Create<RQAProjetoImagem>(new CreateCriteria(nomeIdentificacaoRapidaProjeto));
    }

    public static RQAProjetoImagem Get(Guid id)
    {
      return DataPortal.Fetch<RQAProjetoImagem>(new Criteria(id));
    }

    public static void Delete(Guid id)
    {
      DataPortal.Delete(new Criteria(id));
    }

    /// <summary>
    /// RunLocal makes creation run where it is called, without a round trip, since it touches no
    /// database.
    /// </summary>
    [RunLocal()]
    private void DataPortal_Create(CreateCriteria criteria)
    {
      // The field is set directly, skipping the setter's trim and change tracking; CheckRules then
      // runs every rule so a new object starts with its broken rules listed (empty Titulo and
      // Tipo).
      _rqa_ProjetoNomeIdentificacaoRapida = criteria.NomeIdentificacaoRapidaProjeto;
      ValidationRules.CheckRules();
    }

    #endregion

    #region Data Access - Retrieve

    /// <summary>
    /// Método que retorna as informações do objeto representado por _id.<br/>
    /// Métodos Get são públicos.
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
        cm.CommandText = "RQA_ProjetosImagens_Get";
				cm.Parameters.AddWithValue("@Id", criteria.Id);

        using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
        {
          // When ReadData returns false the fields keep their defaults, including the Guid from
          // construction rather than the requested id; rules are still checked, and TryGet's
          // HasData test catches this case.
          if (!ReadData(dr))
          {
            ValidationRules.CheckRules();
            return;
          }
          // Reads the current row; column names must match the procedure's result set.
          FetchObject(dr);
          FetchChildren(dr);
        }
      }
    }

    // carrega os dados do dr no objeto atual
    private void FetchObject(SafeDataReader dr)
    {
      try
      {
				_id = dr.GetGuid("Id");
				_rqa_ProjetoNomeIdentificacaoRapida = dr.GetString("RQA_ProjetoNomeIdentificacaoRapida");
				_localizacaoMPI = dr.GetInt32("LocalizacaoMPI");
				_titulo = dr.GetString("Titulo");
				_tipo = dr.GetString("Tipo");
				_ativa = dr.GetBoolean("Ativa");
				_obrigatoria = dr.GetBoolean("Obrigatoria");
      }
      catch (Exception ex)
      {
        // Any read or cast failure is wrapped in DataReaderException, so a missing column surfaces
        // as that type.
        throw new DataReaderException(ex);
      }

      // Rules are rechecked after loading, so stored data that breaks them shows as invalid and
      // TrySave will refuse to save it.
      ValidationRules.CheckRules();
    }

    private void FetchChildren(SafeDataReader dr)
    {
    }

    #endregion

    #region Data Access - Insert

    /// <summary>
    /// Save calls this for new objects; the insert and the child step share one connection.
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

    // Método para adicionar (inserir) um objeto no banco de dados
    private void ExecuteInsert(SqlConnection cn)
    {
      using (SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.StoredProcedure;
        cm.CommandText = "RQA_ProjetosImagens_Add";
        AddInsertParameters(cm);
        try
        {
          cm.ExecuteNonQuery();
        }
        catch (SqlException ex)
        {
          // SQL errors from the procedure are sorted by CheckDataBaseRules into validation or
          // database failures.
          CheckDataBaseRules(ex);
        }
      }
    }

    // Adiciona os parametros
    private void AddInsertParameters(SqlCommand cm)
    {
			// The client-made Guid is sent as the key, so the saved row has the same Id as the
			// object.
			cm.Parameters.AddWithValue("@Id", _id);
			cm.Parameters.AddWithValue("@RQA_ProjetoNomeIdentificacaoRapida", _rqa_ProjetoNomeIdentificacaoRapida);
			cm.Parameters.AddWithValue("@LocalizacaoMPI", _localizacaoMPI);
			cm.Parameters.AddWithValue("@Titulo", _titulo);
			cm.Parameters.AddWithValue("@Tipo", _tipo);
			cm.Parameters.AddWithValue("@Ativa", _ativa);
			cm.Parameters.AddWithValue("@Obrigatoria", _obrigatoria);
    }

    #endregion

    #region Data Access - Update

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
        // Only a dirty object sends the update procedure, while the child step runs either way.
        if (base.IsDirty)
        {
          ExecuteUpdate(cn);
        }
        UpdateChildren(cn);
      }
    }

    // Método para atualizar um objeto no banco de dados
    private void ExecuteUpdate(SqlConnection cn)
    {
      using (SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.StoredProcedure;
        cm.CommandText = "RQA_ProjetosImagens_Update";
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

    // Adiciona os parametros
    private void AddUpdateParameters(SqlCommand cm)
    {
			cm.Parameters.AddWithValue("@Id", _id);
			cm.Parameters.AddWithValue("@RQA_ProjetoNomeIdentificacaoRapida", _rqa_ProjetoNomeIdentificacaoRapida);
			cm.Parameters.AddWithValue("@LocalizacaoMPI", _localizacaoMPI);
			cm.Parameters.AddWithValue("@Titulo", _titulo);
			cm.Parameters.AddWithValue("@Tipo", _tipo);
			cm.Parameters.AddWithValue("@Ativa", _ativa);
			cm.Parameters.AddWithValue("@Obrigatoria", _obrigatoria);
    }

    private void UpdateChildren(SqlConnection cn)
    {
    }

    #endregion

    #region Data Access - Delete

    /// <summary>
    /// Save calls this for an object marked for deletion; it reuses the delete-by-id path with the
    /// object's own Id.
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

    // Método para deletar as informações de um objeto no banco de dados
    private void ExecuteDelete(SqlConnection cn, Criteria criteria)
    {
      using (SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.StoredProcedure;
        cm.CommandText = "RQA_ProjetosImagens_Delete";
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

    #region Child Data Access

    /// <summary>
    /// Builds an object from a row a parent reader is positioned on, without ReadData; MarkOld
    /// makes a later save update rather than insert.
    /// </summary>
    internal static RQAProjetoImagem GetChild(SafeDataReader dr)
    {
      RQAProjetoImagem obj = new RQAProjetoImagem();
      obj.FetchObject(dr);
      obj.MarkOld();
      return obj;
    }

    internal void DeleteChild(SqlConnection cn)
    {
        // A clean object is skipped, and so is a new one since it has no row to delete.
        if (!IsDirty)
            return;
        
        if (base.IsNew)
        return;
      ExecuteDelete(cn, new Criteria(_id));
      // After the row is removed the object is marked new, so saving it again would insert it.
      MarkNew();
    }

    #endregion

    #region Métodos

    #region Save

    public override RQAProjetoImagem Save()
    {
      // base.Save returns the saved instance, which callers must keep in place of the old one, as
      // TrySave does through its ref parameter.
      return base.Save();
    }

    #endregion

    #region Exceptions Methods

    #region CheckDataBaseRules

    /// <summary>
    /// Metodo para verificar Constraints.
    /// </summary>
    /// <param name="ex"></param>
    private void CheckDataBaseRules(SqlException ex)
    {
      // SQL Server gives 50000 to errors raised with custom message text, so those become
      // DatabaseValidationException with the procedure's message; other SQL errors are rethrown.
      if (ex.Number == 50000)
      {
        throw new DatabaseValidationException(ex.Message);
      }

      throw ex;
    }
    #endregion

    #endregion

    #region TryMetodos

    #region TryGet
    /// <summary>
    /// Load failures go into the message through CatchGetBlock; a load that finds no data yields a
    /// not-found message with the type name while businessObject stays assigned.
    /// </summary>
    public static OtimizaCoreSF.Mensagem TryGet(Guid id, out RQAProjetoImagem businessObject, bool verificarHasData)
    {
      OtimizaCoreSF.Mensagem res = new OtimizaCoreSF.Mensagem();
      businessObject = null;
      try
      {
        businessObject = RQAProjetoImagem.Get(id);
      }
      catch (System.Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref res);
        return res;
      }
      if (verificarHasData && businessObject.HasData == false)
      {
        res = new OtimizaCoreSF.Mensagem(string.Format(OtimizaCoreSF.MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
        return res;
      }
      return res;
    }

    public static OtimizaCoreSF.Mensagem TryGet(Guid id, out RQAProjetoImagem businessObject)
    {
      // This overload always checks HasData.
      return TryGet(id, out businessObject, true);
    }
    #endregion

    #region TryNew
    public static OtimizaCoreSF.Mensagem TryNew(string nomeIdentificacaoRapidaProjeto, out RQAProjetoImagem businessObject)
    {
      OtimizaCoreSF.Mensagem res = new OtimizaCoreSF.Mensagem();
      businessObject = null;
      try
      {
        // On failure businessObject stays null and the message comes from CatchNewBlock.
        businessObject = RQAProjetoImagem.New(nomeIdentificacaoRapidaProjeto);
      }
      catch (System.Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchNewBlock(ex, ref res);
      }
      return res;
    }
    #endregion

    #region TryDelete
    public static OtimizaCoreSF.Mensagem TryDelete(Guid id)
    {
      OtimizaCoreSF.Mensagem res = new OtimizaCoreSF.Mensagem();
      try
      {
        // Deletes by id without loading the object or checking a role.
        RQAProjetoImagem.Delete(id);
      }
      catch (System.Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchDeleteBlock(ex, ref res);
      }
      return res;
    }
    #endregion

    #region TrySave
    public static OtimizaCoreSF.Mensagem TrySave(ref RQAProjetoImagem businessObject)
    {
      OtimizaCoreSF.Mensagem res = new OtimizaCoreSF.Mensagem();
      try
      {
        // A null argument is thrown and caught at once so the ArgumentoNulo message can carry the
        // stack trace; nothing else runs.
        if (businessObject == null) { throw new ArgumentNullException("businessObject"); }
      }
      catch (System.Exception ex)
      {
        res = new OtimizaCoreSF.Mensagem(string.Format(OtimizaCoreSF.MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
        return res;
      }
      try
      {
        // An invalid object is not saved; the message lists its broken rules and the ref keeps the
        // original.
        if (!businessObject.IsValid)
        {
          res = new OtimizaCoreSF.Mensagem(string.Format(OtimizaCoreSF.MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
          return res;
        }
        // ApplyEdit closes any open edit level, since the base Save refuses an object still being
        // edited.
        businessObject.ApplyEdit();
        businessObject = businessObject.Save();
      }
      catch (System.Exception ex)
      {
        // If Save throws, the ref still points to the unsaved instance and the message comes from
        // CatchSaveBlock.
        OtimizaCoreSF.ExceptionHandlerBlock.CatchSaveBlock(ex, ref res);
      }
      return res;
    }

    #endregion

    #endregion

    #endregion

  }
}
