/*
 * Defines an editable record with an id and trimmed Codigo and Nome strings, and moves it to and
 * from the database through CSLA's DataPortal. The static factories (New, Get, Delete, DeleteAll)
 * route to the DataPortal_* methods. Each of those opens its own connection and calls one stored
 * procedure. Every SqlException raised by add, update or delete goes through CheckDataBaseRules,
 * which always throws. The static Try* wrappers catch exceptions and turn them into an
 * OtimizaCoreSF.Mensagem, so callers check the returned message instead of handling exceptions.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;

using Csla;
using Csla.Data;
using Csla.Validation;


namespace SIV.Library.SERPRO.Tabelas.CoresSerpro
{
  [Serializable()]
  public class CorSerpro : BusinessBase<CorSerpro>
  {
    #region Business Methods

    private Guid _id = Guid.NewGuid();

    [System.ComponentModel.DataObjectField(true, false)]
    public Guid Id
    {
      get { return _id; }
    }

    private string _codigo = string.Empty;

    public string Codigo
    {
      get { return _codigo; }
      // Null becomes empty and the value is trimmed before comparing. For example, "  A1 " is
      // stored as "A1". Assigning "A1" again raises no change, so IsDirty stays false. The
      // comparison is ordinal, so "a1" still counts as a change. Because of the trim, a value of
      // only spaces becomes empty and fails StringRequired.
      set
      {
        if (value == null) value = string.Empty;
        value = value.Trim();
        if (!_codigo.Equals(value))
        {
          _codigo = value;
          PropertyHasChanged("Codigo");
        }
      }
    }

    private string _nome = string.Empty;

    public string Nome
    {
      get { return _nome; }
      set
      {
        // Same normalization as Codigo: null becomes empty and the text is trimmed. A change is
        // reported only when the result differs from the stored value.
        if (value == null) value = string.Empty;
        value = value.Trim();
        if (!_nome.Equals(value))
        {
          _nome = value;
          PropertyHasChanged("Nome");
        }
      }
    }

    /// <summary>
    /// Returns _id as the identity value that CSLA's BusinessBase uses when comparing objects.
    /// </summary>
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
    /// Both fields are required and length-limited: Codigo to 10 characters and Nome to 255. The
    /// limits apply after trimming. For example, an 11-character code is broken and makes IsValid
    /// false.
    /// </summary>
    private void AddCommonRules()
    {
      ValidationRules.AddRule(CommonRules.StringRequired, "Codigo");
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Codigo", 10));

      ValidationRules.AddRule(CommonRules.StringRequired, "Nome");
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Nome", 255));
    }

    protected override void AddBusinessRules()
    {
      this.AddCommonRules();
      this.AddCustomRules();
    }

    /// <summary>
    /// Each of these methods checks one role name on the current CSLA user. Nothing in this class
    /// calls them before a fetch, insert, update or delete.
    /// </summary>
    public static bool CanGetObject()
    {
      return ApplicationContext.User.IsInRole("CorSerproGet");
    }

    public static bool CanAddObject()
    {
      return ApplicationContext.User.IsInRole("CorSerproAdd");
    }

    public static bool CanUpdateObject()
    {
      return ApplicationContext.User.IsInRole("CorSerproUpdate");
    }

    public static bool CanDeleteObject()
    {
      return ApplicationContext.User.IsInRole("CorSerproDelete");
    }

    #endregion

    #region Factory Methods

    /// <summary>
    /// Protected, so instances come from the factories or from GetChild.
    /// </summary>
    protected CorSerpro()
    {
    }

    public static CorSerpro New()
    {
      return DataPortal.Create<CorSerpro>();
    }

    public static CorSerpro Get(Guid id)
    {
      return DataPortal.Fetch<CorSerpro>(new Criteria(id));
    }

    public static void Delete(Guid id)
    {
      DataPortal.Delete(new Criteria(id));
    }

    /// <summary>
    /// Takes the same delete path as Delete, with Guid.Empty as the id sent to the delete
    /// procedure.
    /// </summary>
    public static void DeleteAll()
    {
      DataPortal.Delete(new Criteria(Guid.Empty));
    }

    /// <summary>
    /// RunLocal keeps creation on the client. Checking rules here means a new object starts
    /// invalid, because Codigo and Nome are empty.
    /// </summary>
    [RunLocal()]
    protected override void DataPortal_Create()
    {
      this.ValidationRules.CheckRules();
    }

    #endregion

    #region Data Access

    [Serializable()]
    protected class Criteria
    {
      public Guid Id;

      public Criteria(Guid id)
      {
        this.Id = id;
      }
    }

    /// <summary>
    /// If opening the connection fails, the error is wrapped in DatabaseConnectionException. After
    /// that, ExecuteFetch uses the open connection.
    /// </summary>
    private void DataPortal_Fetch(Criteria criteria)
    {
      using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
      {
        try
        {
          cn.Open();
        }
        catch (System.Exception ex)
        {
          throw new DatabaseConnectionException(cn, ex);
        }

        this.ExecuteFetch(cn, criteria);
      }
    }

    private void ExecuteFetch(SqlConnection cn, Criteria criteria)
    {
      using (SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.StoredProcedure;
        cm.CommandText = "SivWin_TabelaCorSerpro_Get";

        cm.Parameters.AddWithValue("@Id", criteria.Id);

        using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
        {
          // When ReadData returns false, no row is copied and the fields keep their defaults.
          // Rules are still checked, so the empty fields show as broken.
          if (base.ReadData(dr) == false)
          {
            this.ValidationRules.CheckRules();
            return;
          }

          this.FetchObject(dr);

          this.FetchChildren(dr);
        }
      }
    }

    /// <summary>
    /// Any reader failure becomes a DataReaderException. The fields are assigned one by one, so a
    /// failure partway through leaves the earlier fields already set.
    /// </summary>
    private void FetchObject(SafeDataReader dr)
    {
      try
      {
        _id = dr.GetGuid("Id");
        _codigo = dr.GetString("Codigo");
        _nome = dr.GetString("Nome");
      }
      catch (System.Exception ex)
      {
        throw new DataReaderException(ex);
      }

      // Rules are rechecked against the stored values, so IsValid reflects what the database held.
      this.ValidationRules.CheckRules();
    }

    private void FetchChildren(SafeDataReader dr)
    {
    }

    /// <summary>
    /// The insert procedure and then UpdateChildren share this single open connection.
    /// </summary>
    protected override void DataPortal_Insert()
    {
      using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
      {
        try
        {
          cn.Open();
        }
        catch (System.Exception ex)
        {
          throw new DatabaseConnectionException(cn, ex);
        }

        this.ExecuteInsert(cn);
        this.UpdateChildren(cn);
      }
    }

    private void ExecuteInsert(SqlConnection cn)
    {
      using (SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.StoredProcedure;
        cm.CommandText = "SivWin_TabelaCorSerpro_Add";

        this.AddInsertParameters(cm);

        // CheckDataBaseRules throws in every branch, so a SqlException never goes unnoticed here.
        try
        {
          cm.ExecuteNonQuery();
        }
        catch (SqlException ex)
        {
          this.CheckDataBaseRules(ex);
        }
      }
    }

    /// <summary>
    /// Sends the same three parameters as AddInsertParameters. A new column must be added to both.
    /// </summary>
    private void AddUpdateParameters(SqlCommand cm)
    {
      cm.Parameters.AddWithValue("@Id", _id);
      cm.Parameters.AddWithValue("@Codigo", _codigo);
      cm.Parameters.AddWithValue("@Nome", _nome);
    }

    private void AddInsertParameters(SqlCommand cm)
    {
      cm.Parameters.AddWithValue("@Id", _id);
      cm.Parameters.AddWithValue("@Codigo", _codigo);
      cm.Parameters.AddWithValue("@Nome", _nome);
    }

    protected override void DataPortal_Update()
    {
      using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
      {
        try
        {
          cn.Open();
        }
        catch (System.Exception ex)
        {
          throw new DatabaseConnectionException(cn, ex);
        }

        // The update procedure runs only when IsDirty is true, but the connection is opened and
        // UpdateChildren runs either way.
        if (this.IsDirty)
        {
          this.ExecuteUpdate(cn);
        }

        this.UpdateChildren(cn);
      }
    }

    private void ExecuteUpdate(SqlConnection cn)
    {
      using (SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.StoredProcedure;
        cm.CommandText = "SivWin_TabelaCorSerpro_Update";

        this.AddUpdateParameters(cm);

        try
        {
          cm.ExecuteNonQuery();
        }
        catch (SqlException ex)
        {
          this.CheckDataBaseRules(ex);
        }
      }
    }

    private void UpdateChildren(SqlConnection cn)
    {
    }

    /// <summary>
    /// Deletes by this instance's current _id through the same path as the static Delete.
    /// </summary>
    protected override void DataPortal_DeleteSelf()
    {
      this.DataPortal_Delete(new Criteria(_id));
    }

    private void DataPortal_Delete(Criteria criteria)
    {
      using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
      {
        try
        {
          cn.Open();
        }
        catch (System.Exception ex)
        {
          throw new DatabaseConnectionException(cn, ex);
        }

        this.ExecuteDelete(cn, criteria);
      }
    }

    private void ExecuteDelete(SqlConnection cn, Criteria criteria)
    {
      using (SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.StoredProcedure;
        cm.CommandText = "SivWin_TabelaCorSerpro_Delete";

        cm.Parameters.AddWithValue("@Id", criteria.Id);

        try
        {
          cm.ExecuteNonQuery();
        }
        catch (SqlException ex)
        {
          this.CheckDataBaseRules(ex);
        }
      }
    }

    /// <summary>
    /// Builds an instance from a reader positioned on a row, without going through DataPortal.
    /// MarkOld makes a later save take the update path instead of insert.
    /// </summary>
    internal static CorSerpro GetChild(SafeDataReader dr)
    {
      CorSerpro child = new CorSerpro();
      child.FetchObject(dr);
      child.MarkOld();
      return child;
    }

    /// <summary>
    /// Nothing is deleted when the object is not dirty or is still new. Otherwise the delete
    /// procedure runs on the caller's connection and the object is marked new again.
    /// </summary>
    internal void DeleteChild(SqlConnection cn)
    {
      if (!this.IsDirty) return;

      if (this.IsNew) return;

      this.ExecuteDelete(cn, new Criteria(_id));
      this.MarkNew();
    }

    public override CorSerpro Save()
    {
      return base.Save();
    }

    #endregion

    #region DataPortal Hooks

    /// <summary>
    /// A message naming the FK_TabelaCoresSerpro_CaracteristicasSerpro constraint becomes a
    /// DatabaseValidationException with a predefined text. An error numbered 50000 becomes a
    /// DatabaseValidationException carrying the server's own message. Any other error is thrown
    /// again.
    /// </summary>
    private void CheckDataBaseRules(SqlException ex)
    {
      if (ex.Message.Contains("FK_TabelaCoresSerpro_CaracteristicasSerpro"))
      {
        throw new DatabaseValidationException(MensagemRestricao.FK_TabelaCoresSerpro_CaracteristicasSerpro);
      }
      else if (ex.Number == 50000)
      {
        throw new DatabaseValidationException(ex.Message);
      }
      else
      {
        throw ex;
      }
    }

    #endregion

    #region Mensagem

    #region Mensagem:Loader

    /// <summary>
    /// If Get throws, CatchGetBlock fills the message and businessObject stays null.
    /// </summary>
    public static OtimizaCoreSF.Mensagem TryGet(Guid id, out CorSerpro businessObject, bool verificarHasData)
    {
      OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();

      businessObject = null;
      try
      {
        businessObject = Get(id);
      }
      catch (System.Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
        return mensagem;
      }

      // When verificarHasData is true and HasData is false, the caller gets a not-found message
      // formatted with the type name, but businessObject is still set to the fetched instance.
      if (verificarHasData == true)
      {
        if (!businessObject.HasData)
        {
          mensagem = new OtimizaCoreSF.Mensagem(string.Format(OtimizaCoreSF.MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
          return mensagem;
        }
      }

      return mensagem;
    }

    /// <summary>
    /// The shorter overload always performs the HasData check.
    /// </summary>
    public static OtimizaCoreSF.Mensagem TryGet(Guid id, out CorSerpro businessObject)
    {
      return TryGet(id, out businessObject, true);
    }

    #endregion

    #region Mensagem:Create

    /// <summary>
    /// If creation fails, businessObject stays null and CatchNewBlock describes the error in the
    /// returned message.
    /// </summary>
    public static OtimizaCoreSF.Mensagem TryNew(out CorSerpro businessObject)
    {
      OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();

      businessObject = null;
      try
      {
        businessObject = New();
      }
      catch (System.Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagem);
      }

      return mensagem;
    }

    #endregion

    #region Mensagem:Dispose

    public static OtimizaCoreSF.Mensagem TryDelete(Guid id)
    {
      OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
      try
      {
        Delete(id);
      }
      catch (System.Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagem);
      }

      return mensagem;
    }

    public static OtimizaCoreSF.Mensagem TryDeleteAll()
    {
      OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();

      try
      {
        DeleteAll();
      }
      catch (System.Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagem);
      }

      return mensagem;
    }

    #endregion

    #region Mensagem:Update

    public static OtimizaCoreSF.Mensagem TrySave(ref CorSerpro businessObject)
    {
      OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();

      try
      {
        // A null argument is reported as a message built from the exception's stack trace, not
        // thrown.
        if (businessObject == null) throw new System.ArgumentNullException("businessObject");
      }
      catch (System.Exception ex)
      {
        mensagem = new OtimizaCoreSF.Mensagem(string.Format(OtimizaCoreSF.MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
        return mensagem;
      }

      try
      {
        // An invalid object is not saved. The message lists its broken rules, and the caller's
        // reference is left unchanged.
        if (businessObject.IsValid == false)
        {
          mensagem = new OtimizaCoreSF.Mensagem(string.Format(OtimizaCoreSF.MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
          return mensagem;
        }

        // ApplyEdit commits any pending edit level before saving. Save returns a new instance,
        // which replaces the caller's reference. If Save throws, the old reference is kept and
        // CatchSaveBlock fills the message.
        businessObject.ApplyEdit();
        businessObject = businessObject.Save();
      }
      catch (System.Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagem);
      }

      return mensagem;
    }

    #endregion

    #endregion
  }
}
