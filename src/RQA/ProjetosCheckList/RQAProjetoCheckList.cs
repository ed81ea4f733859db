/*
 * Editable CSLA business object for one checklist entry tied to a project's quick-identification
 * name, holding a code, an order, a description and an active flag. New runs DataPortal_Create to
 * preset the project name and validate. Get, Delete and Save go through DataPortal to the
 * RQA_ProjetoCheckList_Get, _Add, _Update and _Delete stored procedures. The property setters and
 * the reader code write the same private fields, but only the setters call PropertyHasChanged.
 * GetChild and DeleteChild load and remove instances over a reader or connection supplied by other
 * code in the assembly, and the Try methods turn exceptions from each factory into a returned
 * Mensagem instead of throwing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using CommonRules = Csla.Validation.CommonRules;
using PrincipalLibrary;
using PrincipalLibrary.Historicos;

namespace SIV.Library.RQA.ProjetosCheckList
{
  [Serializable]
  public class RQAProjetoCheckList : HistoricoBusinessBase<RQAProjetoCheckList>
  {
    #region Business Properties
    [System.ComponentModel.DataObjectField(true, false)]
    public System.Guid Id
    {
      get { return _id; }
    }
    private System.Guid _id = System.Guid.NewGuid();
    public string Codigo
    {
      get { return _codigo; }
      set
      {
        // Null becomes empty and surrounding spaces are trimmed before the comparison, so setting
        // "  ABC " when the field holds "ABC" changes nothing and does not mark the object dirty;
        // the other string properties follow the same steps.
        if (value == null)
          value = string.Empty;
        value = value.Trim();
        if (!_codigo.Equals(value))
        {
          _codigo = value;
          PropertyHasChanged("Codigo");
        }
      }
    }
    private string _codigo = string.Empty;

    public string RQA_ProjetoIdentificacaoRapida
    {
      get { return _rqa_ProjetoIdentificacaoRapida; }
      set
      {
        if (value == null)
          value = string.Empty;
        value = value.Trim();
        if (!_rqa_ProjetoIdentificacaoRapida.Equals(value))
        {
          _rqa_ProjetoIdentificacaoRapida = value;
          PropertyHasChanged("RQA_ProjetoIdentificacaoRapida");
        }
      }
    }
    private string _rqa_ProjetoIdentificacaoRapida = string.Empty;
    int _ordem = 0;
    public int Ordem
    {
      get { return _ordem; }
      set
      {
        // Only a different value reaches PropertyHasChanged, which in CSLA marks the object dirty
        // and rechecks the rules for that property; assigning the current value is a no-op.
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
        value = value.Trim();
        if (!_descricao.Equals(value))
        {
          _descricao = value;
          PropertyHasChanged("Descricao");
        }
      }
    }
    private string _descricao = string.Empty;
    bool _ativo;
    public bool Ativo
    {
      get { return _ativo; }
      set
      {
        if (!_ativo.Equals(value))
        {
          _ativo = value;
          PropertyHasChanged("Ativo");
        }
      }
    }
    #endregion

    #region Revisar - Code from ReadOnlyBase that needs to be revised (when regenerating object, RE-DO this code)
    /// <summary>
    /// Supplies the Guid as the identity CSLA uses when comparing business objects.
    /// </summary>
    protected override object GetIdValue()
    {
      return _id;
    }
    #endregion

    #region ValidationRules
    private void AddCustomRules()
    {
    }

    /// <summary>
    /// Codigo, RQA_ProjetoIdentificacaoRapida and Descricao are each required and limited to 10, 20
    /// and 255 characters; Ordem and Ativo have no rules. Because the setters trim, a value made
    /// only of spaces becomes empty and fails StringRequired.
    /// </summary>
    private void AddCommonRules()
    {

      ValidationRules.AddRule(new Csla.Validation.RuleHandler(CommonRules.StringRequired), "Codigo");

      ValidationRules.AddRule(new Csla.Validation.RuleHandler(CommonRules.StringMaxLength), new CommonRules.MaxLengthRuleArgs("Codigo", 10));



      ValidationRules.AddRule(new Csla.Validation.RuleHandler(CommonRules.StringRequired), "RQA_ProjetoIdentificacaoRapida");

      ValidationRules.AddRule(new Csla.Validation.RuleHandler(CommonRules.StringMaxLength), new CommonRules.MaxLengthRuleArgs("RQA_ProjetoIdentificacaoRapida", 20));



      ValidationRules.AddRule(new Csla.Validation.RuleHandler(CommonRules.StringRequired), "Descricao");

      ValidationRules.AddRule(new Csla.Validation.RuleHandler(CommonRules.StringMaxLength), new CommonRules.MaxLengthRuleArgs("Descricao", 255));

    }

    /// <summary>
    /// Registers the rules from AddCommonRules, then from AddCustomRules, which adds none.
    /// </summary>
    protected override void AddBusinessRules()
    {
      AddCommonRules();
      AddCustomRules();
    }
    #endregion

    #region Authorization Rules
    /// <summary>
    /// Each check asks the current CSLA principal for a role named after the operation; none of the
    /// factory methods in this class call these checks.
    /// </summary>
    public static bool CanGetObject()
    {
      return Csla.ApplicationContext.User.IsInRole("RQAProjetoCheckListGet");
    }

    public static bool CanAddObject()
    {
      return Csla.ApplicationContext.User.IsInRole("RQAProjetoCheckListAdd");
    }

    public static bool CanUpdateObject()
    {
      return Csla.ApplicationContext.User.IsInRole("RQAProjetoCheckListUpdate");
    }

    public static bool CanDeleteObject()
    {
      return Csla.ApplicationContext.User.IsInRole("RQAProjetoCheckListDelete");
    }
    #endregion

    #region Factory Methods
    /// <summary>
    /// Protected so that instances come from New, Get or GetChild; GetChild is the only caller here
    /// that uses it directly.
    /// </summary>
    protected RQAProjetoCheckList()
    { /* require use of factory method */ }

    /// <summary>
    /// Returns an object whose only preset value is the project name. Validation has already run,
    /// so with empty Codigo and Descricao it comes back invalid.
    /// </summary>
    public static RQAProjetoCheckList New(string nomeIdentificacaoRapidaProjeto)
    {
      return DataPortal.Create<RQAProjetoCheckList>(new CreateCriteria(nomeIdentificacaoRapidaProjeto));
    }

    public static RQAProjetoCheckList Get(System.Guid id)
    {
      return DataPortal.Fetch<RQAProjetoCheckList>(new Criteria(id));
    }

    public static void Delete(System.Guid id)
    {
      DataPortal.Delete(new Criteria(id));
    }

    /// <summary>
    /// RunLocal keeps creation on the client. The field is written directly, so the name is not
    /// trimmed or marked changed, and CheckRules then flags the empty required fields.
    /// </summary>
    [RunLocal]
    private void DataPortal_Create(CreateCriteria criteria)
    {
      _rqa_ProjetoIdentificacaoRapida = criteria.NomeIdentificacaoRapidaProjeto;
      ValidationRules.CheckRules();
    }

    private void DataPortal_Fetch(Criteria criteria)
    {
      // The using block closes the connection on every path; a failure to open is rethrown as
      // DatabaseConnectionException wrapping the original error.
      using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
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
        cm.CommandText = "RQA_ProjetoCheckList_Get";
        cm.Parameters.AddWithValue("@Id", criteria.Id);
        using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
        {
          // Carrega os dados do cabeçalho
          if (!ReadData(dr))
          {
            // When ReadData reports no data, the fields keep their defaults, including the Guid
            // made at construction, and the object is returned with broken rules instead of an
            // exception.
            ValidationRules.CheckRules();
            return;
          }

          // Aplica os valores das propriedades
          FetchObject(dr);
          FetchChildren(dr);
        }
      }
    }

    /// <summary>
    /// Reads each column by name, and any reader failure is wrapped in DataReaderException. Fields
    /// are set directly, so nothing is marked changed, and the rules are then checked against the
    /// loaded values.
    /// </summary>
    private void FetchObject(SafeDataReader dr)
    {
      try
      {
        _id = dr.GetGuid("Id");
        _codigo = dr.GetString("Codigo");
        _rqa_ProjetoIdentificacaoRapida = dr.GetString("RQA_ProjetoIdentificacaoRapida");
        _ordem = dr.GetInt32("Ordem");
        _descricao = dr.GetString("Descricao");
        _ativo = dr.GetBoolean("Ativo");
      }

      catch (Exception e)
      {
        throw new DataReaderException(e);
      }

      ValidationRules.CheckRules();
    }

    private void FetchChildren(SafeDataReader dr)
    {
    }



    /// <summary>
    /// CSLA calls this from Save for a new object. It inserts through ExecuteInsert on the open
    /// connection and then calls UpdateChildren, which does nothing.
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
        cm.CommandText = "RQA_ProjetoCheckList_Add";
        AddInsertParameters(cm);
        try
        {
          cm.ExecuteNonQuery();
        }
        catch (SqlException sql)
        {
          // CheckDataBaseRules throws on both branches, so a failed insert never returns normally
          // from here.
          CheckDataBaseRules(sql);
        }
      }
    }

    /// <summary>
    /// Sends every field, including the Id generated on the client, so the stored row carries the
    /// same key this object already has.
    /// </summary>
    private void AddInsertParameters(SqlCommand cm)
    {
      // Add Parameters
      cm.Parameters.AddWithValue("@Id", _id);
      cm.Parameters.AddWithValue("@Codigo", _codigo);
      cm.Parameters.AddWithValue("@RQA_ProjetoIdentificacaoRapida", _rqa_ProjetoIdentificacaoRapida);
      cm.Parameters.AddWithValue("@Ordem", _ordem);
      cm.Parameters.AddWithValue("@Descricao", _descricao);
      cm.Parameters.AddWithValue("@Ativo", _ativo);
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
          throw new Csla.DatabaseConnectionException(cn, ex);
        }
        // The update procedure runs only when IsDirty is true; UpdateChildren runs either way.
        if (IsDirty)
          ExecuteUpdate(cn);

        UpdateChildren(cn);
      }

    }

    private void ExecuteUpdate(SqlConnection cn)
    {
      using (SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.StoredProcedure;
        cm.CommandText = "RQA_ProjetoCheckList_Update";
        AddUpdateParameters(cm);
        try
        {
          cm.ExecuteNonQuery();
        }
        catch (SqlException sql)
        {
          CheckDataBaseRules(sql);
        }
      }
    }

    private void AddUpdateParameters(SqlCommand cm)
    {
      // Sends the same six values, in the same order, as AddInsertParameters.
      cm.Parameters.AddWithValue("@Id", _id);
      cm.Parameters.AddWithValue("@Codigo", _codigo);
      cm.Parameters.AddWithValue("@RQA_ProjetoIdentificacaoRapida", _rqa_ProjetoIdentificacaoRapida);
      cm.Parameters.AddWithValue("@Ordem", _ordem);
      cm.Parameters.AddWithValue("@Descricao", _descricao);
      cm.Parameters.AddWithValue("@Ativo", _ativo);
    }

    private void UpdateChildren(SqlConnection cn)
    {
    }

    /// <summary>
    /// A loaded object that is marked deleted and saved goes through the same Criteria path as the
    /// static Delete(id), using its own Id.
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
        cm.CommandText = "RQA_ProjetoCheckList_Delete";
        cm.Parameters.AddWithValue("@Id", criteria.Id);
        try
        {
          cm.ExecuteNonQuery();
        }
        catch (SqlException sql)
        {
          CheckDataBaseRules(sql);
        }
      }
    }

    /// <summary>
    /// Carries only the key for Get and Delete; it is Serializable so the data portal can send it
    /// to a remote server.
    /// </summary>
    [Serializable]
    protected class Criteria
    {
      public System.Guid Id;
      public Criteria(System.Guid id)
      {
        Id = id;
      }
    }

    /// <summary>
    /// Its type, different from Criteria, is what makes DataPortal.Create pick the
    /// DataPortal_Create overload.
    /// </summary>
    [Serializable]
    protected class CreateCriteria
    {
      public string NomeIdentificacaoRapidaProjeto;
      public CreateCriteria(string nomeIdentificacaoRapidaProjeto)
      {
        NomeIdentificacaoRapidaProjeto = nomeIdentificacaoRapidaProjeto;
      }
    }

    /// <summary>
    /// Builds an instance from a reader that the caller has already placed on a row, without a
    /// DataPortal call or ReadData. MarkOld flags it as an existing, unchanged record, so a later
    /// save updates it rather than inserting it.
    /// </summary>
    internal static RQAProjetoCheckList GetChild(SafeDataReader dr)
    {
      RQAProjetoCheckList child = new RQAProjetoCheckList();
      child.FetchObject(dr);
      child.MarkOld();
      return child;
    }

    /// <summary>
    /// Deletes the row only for an object that is both dirty and not new, using the connection the
    /// caller opened. MarkNew afterwards flags it as not yet stored.
    /// </summary>
    internal void DeleteChild(SqlConnection cn)
    {
      if (!IsDirty)
        return;
      if (this.IsNew)
        return;

      ExecuteDelete(cn, new Criteria(_id));
      MarkNew();
    }

    /// <summary>
    /// Forwards to the base Save, which returns the object produced by the data portal; callers
    /// must keep the returned instance, as TrySave does.
    /// </summary>
    public override RQAProjetoCheckList Save()
    {
      return base.Save();
    }

    #endregion

    #region Custom Data Access

    /// <summary>
    /// SQL Server reports error 50000 for a RAISERROR given message text rather than a message id,
    /// so such errors become DatabaseValidationException carrying the procedure's text; any other
    /// SqlException is rethrown.
    /// </summary>
    private void CheckDataBaseRules(SqlException ex)
    {
      // Avalia o erro de validação do banco de dados e exibe mensagem de erro
      if (ex.Number == 50000) // RAISERROR #50000
        throw new Csla.DatabaseValidationException(ex.Message);
      else
        throw ex;
    }
    #endregion

    #region TryMethods
    /// <summary>
    /// Returns an empty Mensagem on success. If Get throws, the handler fills the message and the
    /// out object stays null. With verificarHasData true, a fetch that found no row is reported as
    /// not found, but the out object is still set.
    /// </summary>
    public static OtimizaCoreSF.Mensagem TryGet(System.Guid id, out RQAProjetoCheckList businessObject, bool verificarHasData)
    {
      OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
      businessObject = null;
      try
      {
        businessObject = Get(id);
      }
      catch (Exception e)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(e, ref mensagem);
        return mensagem;
      }
      //Verifica se o objeto tem dados (evita situação de retornar objeto mesmo sem dados no TryGet - B.O.)
      if (verificarHasData == true && !(businessObject.HasData))
      {
        mensagem = new OtimizaCoreSF.Mensagem(String.Format(OtimizaCoreSF.MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
        return mensagem;
      }
      return mensagem;
    }

    /// <summary>
    /// Defaults to checking HasData.
    /// </summary>
    public static OtimizaCoreSF.Mensagem TryGet(System.Guid id, out RQAProjetoCheckList businessObject)
    {
      return TryGet(id, out businessObject, true);
    }

    /// <summary>
    /// On failure the handler fills the message and execution falls through to the same return,
    /// leaving businessObject null.
    /// </summary>
    public static OtimizaCoreSF.Mensagem TryNew(string nomeIdentificacaoRapidaProjeto, out RQAProjetoCheckList businessObject)
    {
      OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
      businessObject = null;
      try
      {
        businessObject = RQAProjetoCheckList.New(nomeIdentificacaoRapidaProjeto);
      }
      catch (Exception e)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchNewBlock(e, ref mensagem);
      }
      return mensagem;
    }

    public static OtimizaCoreSF.Mensagem TryDelete(System.Guid id)
    {
      OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
      try
      {
        RQAProjetoCheckList.Delete(id);
      }
      catch (Exception e)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchDeleteBlock(e, ref mensagem);
      }
      return mensagem;
    }

    /// <summary>
    /// A null argument is thrown and caught at once, and its stack trace is formatted into the
    /// returned message. An invalid object returns its broken rules as text without saving.
    /// Otherwise ApplyEdit commits any pending edit level, which CSLA requires before Save, and the
    /// reference is replaced by the saved instance. If Save throws, the caller keeps the old
    /// reference.
    /// </summary>
    public static OtimizaCoreSF.Mensagem TrySave(ref RQAProjetoCheckList businessObject)
    {
      OtimizaCoreSF.Mensagem mensagem = new OtimizaCoreSF.Mensagem();
      try
      {
        if (businessObject == null)
          throw new ArgumentNullException("businessObject");
      }
      catch (Exception e)
      {
        mensagem = new OtimizaCoreSF.Mensagem(String.Format(OtimizaCoreSF.MensagemDefeitoSF.ArgumentoNulo, e.StackTrace));
        return mensagem;
      }
      try
      {
        if (!businessObject.IsValid)
        {
          mensagem = new OtimizaCoreSF.Mensagem(String.Format(OtimizaCoreSF.MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
          return mensagem;
        }
        businessObject.ApplyEdit();
        businessObject = businessObject.Save();
      }
      catch (Exception e)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchSaveBlock(e, ref mensagem);
      }
      return mensagem;
    }
    #endregion
  }
}
