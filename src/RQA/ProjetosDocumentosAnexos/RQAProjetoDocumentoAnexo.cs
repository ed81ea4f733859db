/*
 * Loads, edits, validates and saves one document-attachment entry of a project as a CSLA business
 * object. Its string values are trimmed and checked for presence and length, and each operation
 * has its own role check. Static factories go through the DataPortal, which calls the matching
 * DataPortal_ method, and Save sends the object to insert, update or delete-self by its state.
 * Each of these opens its own SQL connection and calls a stored procedure. A new object's key is
 * generated in memory and sent with the insert, while a fetch overwrites every field from the row.
 * The Try* wrappers report failures in a Mensagem instead of throwing.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Csla;
using Csla.Data;
using Csla.Validation;
using OtimizaCoreSF;

namespace SIV.Library.RQA.ProjetosDocumentosAnexos
{   
  [Serializable()]
  public class RQAProjetoDocumentoAnexo : PrincipalLibrary.Historicos.HistoricoBusinessBase<RQAProjetoDocumentoAnexo>
  {
    #region Business Properties and Methods
   

    
    private bool _obrigatorio;
    private bool _ativo;
    [System.ComponentModel.DataObjectField(true, false)]
		public Guid Id 
		{
			get { return _id; }
		}
   
    public string RQA_ProjetoNomeIdentificacaoRapida 
		{
			get { return _rqa_ProjetoNomeIdentificacaoRapida; }
			set
			{
				// Null becomes empty and the value is trimmed before comparing, so assigning " ABC
				// " over "ABC" changes nothing. Only a real change calls PropertyHasChanged, which
				// flags the object dirty and reruns this property's rules.
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_rqa_ProjetoNomeIdentificacaoRapida.Equals(value))
				{
					_rqa_ProjetoNomeIdentificacaoRapida = value;
					PropertyHasChanged("RQA_ProjetoNomeIdentificacaoRapida");
				}
			}
		}
   
    public string Titulo 
		{
			get { return _titulo; }
			set
			{
				// Same normalisation as the project identifier, so the length rule measures the
				// trimmed text.
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_titulo.Equals(value))
				{
					_titulo = value;
					PropertyHasChanged("Titulo");
				}
			}
		}
   
    public bool Obrigatorio 
		{
			get { return _obrigatorio; }
			set
			{
				// Boolean setters raise a change only when the value actually differs, so setting
				// the same value leaves IsDirty untouched.
				if (!_obrigatorio.Equals(value))
				{
					_obrigatorio = value;
					PropertyHasChanged("Obrigatorio");
				}
			}
		}
   
    public string Tipo 
		{
			get { return _tipo; }
			set
			{
				if (value == null) value = string.Empty;
				value = value.Trim();
				if (!_tipo.Equals(value))
				{
					_tipo = value;
					PropertyHasChanged("Tipo");
				}
			}
		}
   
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


    private void AddCustomRules() {}
    /// <summary>
    /// Each string must be non-empty and within its limit: project identifier up to 20 characters,
    /// Titulo up to 255 and Tipo up to 5. For example, a Tipo of "ABCDEF" (6 characters) breaks the
    /// max-length rule and makes IsValid false.
    /// </summary>
    private void AddCommonRules()
		{
			
			ValidationRules.AddRule(CommonRules.StringRequired, "RQA_ProjetoNomeIdentificacaoRapida");
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("RQA_ProjetoNomeIdentificacaoRapida", 20));
      
			ValidationRules.AddRule(CommonRules.StringRequired, "Titulo");
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Titulo", 255));
      
			ValidationRules.AddRule(CommonRules.StringRequired, "Tipo");
			ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Tipo", 5));
			

		}
    /// <summary>
    /// CSLA calls this to register rules. The common rules come first, and AddCustomRules adds
    /// nothing.
    /// </summary>
    protected override void AddBusinessRules()
    {
      AddCommonRules();
      AddCustomRules();
    }
		
    /// <summary>
    /// Each Can* check asks whether the current CSLA user holds a role named after this class and
    /// the operation. The factories here do not call them, so callers must check before acting.
    /// </summary>
    public static bool CanGetObject()
    {
      return Csla.ApplicationContext.User.IsInRole("RQAProjetoDocumentoAnexoGet");
    }

    public static bool CanAddObject()
    {
      return Csla.ApplicationContext.User.IsInRole("RQAProjetoDocumentoAnexoAdd");
    }

    public static bool CanUpdateObject()
    {
      return Csla.ApplicationContext.User.IsInRole("RQAProjetoDocumentoAnexoUpdate");
    }

    public static bool CanDeleteObject()
    {
      return Csla.ApplicationContext.User.IsInRole("RQAProjetoDocumentoAnexoDelete");
    }


    #region Business Methods

    private Guid _id = Guid.NewGuid();
    private string _rqa_ProjetoNomeIdentificacaoRapida = string.Empty;
    private string _titulo = string.Empty;
    private string _tipo = string.Empty;

    protected override object GetIdValue()
    {
      return _id;
    }

    #endregion

    #region Factory Methods

    protected RQAProjetoDocumentoAnexo()
    { /* require use of factory methods */ }

    public static RQAProjetoDocumentoAnexo New(string nomeIdentificacaoRapidaProjeto)
    {
      // The project identifier travels in CreateCriteria and becomes the object's first value.
      // Titulo and Tipo start empty.
      return DataPortal.Create<RQAProjetoDocumentoAnexo>(new CreateCriteria(nomeIdentificacaoRapidaProjeto));
    }

    public static RQAProjetoDocumentoAnexo Get(Guid id)
    {
		
      return DataPortal.Fetch<RQAProjetoDocumentoAnexo>(new Criteria(id));
    }

    public static void Delete(Guid id)
    {
      DataPortal.Delete(new Criteria(id));
    }

    /// <summary>
    /// RunLocal keeps creation on the calling side with no database trip. Rules are checked at
    /// once, so a new object stays invalid until Titulo and Tipo are filled.
    /// </summary>
    [RunLocal]
    private void DataPortal_Create(CreateCriteria criteria)
    {
      this._rqa_ProjetoNomeIdentificacaoRapida = criteria.NomeIdentificacaoRapidaProjeto;
      ValidationRules.CheckRules();
      
    }
		
    private void DataPortal_Fetch(Criteria criteria)
    {
      // One connection per call. A failure to open is wrapped in DatabaseConnectionException with
      // the connection attached, and the using block closes the connection whatever happens.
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
        cm.CommandText = "RQA_ProjetoDocumentoAnexo_Get";
        cm.Parameters.AddWithValue("@Id", criteria.Id);
        using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
        {
          // When ReadData returns true the row is loaded. Otherwise the fields keep their defaults
          // (a fresh Guid and empty strings), and the rule check below marks the required strings
          // as broken.
          if (ReadData(dr))
          {
            FetchObject(dr);
            FetchChildren(dr);
          }
					else	
					{
						ValidationRules.CheckRules();
						return;
					}
        }
      }
    }

    private void FetchObject(SafeDataReader dr)
    {
      // value properties
      try
      {
			// Column names must match what the Get procedure returns. Any read failure, such as a
			// missing column, surfaces as DataReaderException.
			_id = dr.GetGuid("Id");
			_rqa_ProjetoNomeIdentificacaoRapida = dr.GetString("RQA_ProjetoNomeIdentificacaoRapida");
			_titulo = dr.GetString("Titulo");
			_obrigatorio = dr.GetBoolean("Obrigatorio");
			_tipo = dr.GetString("Tipo");
			_ativo = dr.GetBoolean("Ativo");
      }
      catch (Exception ex)
      {
        throw new DataReaderException(ex);
      }
      // Rules rerun after loading so that broken rules reflect the stored data, for example a
      // Titulo longer than 255 characters written by other code.
      ValidationRules.CheckRules();
    }

    private void FetchChildren(SafeDataReader dr)
    {
    }

    /// <summary>
    /// Save calls this for a new object. The insert and the child update share the same open
    /// connection.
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
        cm.CommandText = "RQA_ProjetoDocumentoAnexo_Add";
        AddInsertParameters(cm);

				try
				{
				  cm.ExecuteNonQuery();
				}
				catch (SqlException ex)
				{
					// Errors raised by the procedure go through CheckDataBaseRules, so a business
					// error reported by the database becomes a validation exception and other SQL
					// errors propagate.
					CheckDataBaseRules(ex);
				}
      }
    }

    private void AddInsertParameters(SqlCommand cm)
    {
		// Parameter names must match the stored procedure's. The update sends the same six values,
		// keyed by @Id.
		cm.Parameters.AddWithValue("@Id", _id);
		cm.Parameters.AddWithValue("@RQA_ProjetoNomeIdentificacaoRapida", _rqa_ProjetoNomeIdentificacaoRapida);
		cm.Parameters.AddWithValue("@Titulo", _titulo);
		cm.Parameters.AddWithValue("@Obrigatorio", _obrigatorio);
		cm.Parameters.AddWithValue("@Tipo", _tipo);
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
            throw new DatabaseConnectionException(cn, ex);
          }

        // When nothing changed, no update procedure runs, but UpdateChildren still receives the
        // connection.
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
        cm.CommandText = "RQA_ProjetoDocumentoAnexo_Update";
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
		cm.Parameters.AddWithValue("@RQA_ProjetoNomeIdentificacaoRapida", _rqa_ProjetoNomeIdentificacaoRapida);
		cm.Parameters.AddWithValue("@Titulo", _titulo);
		cm.Parameters.AddWithValue("@Obrigatorio", _obrigatorio);
		cm.Parameters.AddWithValue("@Tipo", _tipo);
		cm.Parameters.AddWithValue("@Ativo", _ativo);
      
    }

    private void UpdateChildren(SqlConnection cn)
    {
    }

    protected override void DataPortal_DeleteSelf()
    {
      // Save on an object marked for deletion lands here and reuses the Criteria-based delete with
      // this object's own key.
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
        cm.CommandText = "RQA_ProjetoDocumentoAnexo_Delete";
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
    /// Builds an object from a reader that a parent has already positioned, without opening a
    /// connection. MarkOld makes a later Save run the update procedure instead of the insert.
    /// </summary>
    internal static RQAProjetoDocumentoAnexo GetChild(SafeDataReader dr)
    {
      RQAProjetoDocumentoAnexo child = new RQAProjetoDocumentoAnexo();
      child.FetchObject(dr);
      child.MarkOld();
      return child;
    }

    internal void DeleteChild(SqlConnection cn)
    {
      if (!IsDirty)
      {
        //não é necessário atualizar
        return;
      }

      if (this.IsNew)
      {
        //caso seja novo não será necessário atualizar
        return;
      }

      ExecuteDelete(cn, new Criteria(_id));
      MarkNew();
    }
    #endregion

    #region Helper Code

    public override RQAProjetoDocumentoAnexo Save()
    {
      // Overridden to give a typed return. Callers must keep the returned object, because the
      // DataPortal can hand back a different instance from the one saved.
      return base.Save();
    }

    private void CheckDataBaseRules(SqlException ex)
    {
      // SQL Server reports errors raised with ad hoc message text under number 50000. Those become
      // DatabaseValidationException carrying the database message, and every other SqlException is
      // thrown again.
      if (ex.Number == 50000)
      {
        throw new DatabaseValidationException(ex.Message);
      }
      else
      {
        throw ex;
      }
    }

    /// <summary>
    /// Serializable so it can cross the DataPortal. It carries only the key used for fetch and
    /// delete.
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

    [Serializable()]
    protected class CreateCriteria
    {
      public string NomeIdentificacaoRapidaProjeto;

      public CreateCriteria(string nomeIdentificacaoRapidaProjeto)
      {
        NomeIdentificacaoRapidaProjeto = nomeIdentificacaoRapidaProjeto;
      }
    }

    #region Old Methods Try

    /// <summary>
    /// Success returns an empty Mensagem. An exception is turned into a message by CatchGetBlock
    /// and businessObject stays null. When verificarHasData is set and HasData is false, the
    /// not-found message names the type, while businessObject still holds the loaded object.
    /// </summary>
    public static OtimizaCoreSF.Mensagem TryGet(Guid id, out RQAProjetoDocumentoAnexo businessObject, bool verificarHasData)
    {
      OtimizaCoreSF.Mensagem msg = new Mensagem();
      businessObject = null;
      try
      {
        businessObject = Get(id);
      }
      catch (Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
        return msg;
      }
      
      if (verificarHasData)
      {
        if (!businessObject.HasData)
        {
          msg = new Mensagem(string.Format(MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
          return msg;
        }
      }

      return msg;
    }

    public static OtimizaCoreSF.Mensagem TryGet(Guid id, out RQAProjetoDocumentoAnexo businessObject)
    {
      // Defaults to checking HasData, so an id with no row reports not found.
      return TryGet(id, out businessObject, true);
    }

    public static OtimizaCoreSF.Mensagem TryNew(string nomeIdentificacaoRapidaProjeto, out RQAProjetoDocumentoAnexo businessObject)
    {
      OtimizaCoreSF.Mensagem msg = new Mensagem();
      businessObject = null;
      try
      {
        businessObject = New(nomeIdentificacaoRapidaProjeto);
      }
      catch (Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchNewBlock(ex, ref msg);
        return msg;
      }
      return msg;
    }

    public static OtimizaCoreSF.Mensagem TryDelete(Guid id)
    {
      OtimizaCoreSF.Mensagem msg = new Mensagem();
      try
      {
        Delete(id);
      }
      catch (Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchDeleteBlock(ex, ref msg);
        return msg;
      }
      return msg;
    }

    public static OtimizaCoreSF.Mensagem TrySave(ref RQAProjetoDocumentoAnexo businessObject)
    {
      OtimizaCoreSF.Mensagem msg = new Mensagem();
      try
      {
        // A null object is reported in a message built from the exception's stack trace, not
        // thrown to the caller.
        if (businessObject == null)
          throw new ArgumentNullException("businessObject");
      }
      catch (Exception ex)
      {
        msg = new Mensagem(string.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
        return msg;
      }

      try
      {
        // An invalid object is not sent to the database; the message lists its broken rules
        // instead.
        if (!businessObject.IsValid)
        {
          msg = new Mensagem(string.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
          return msg;
        }


        // ApplyEdit commits any pending edit level before Save. The ref parameter then receives
        // the saved instance, and on failure it keeps the unsaved one.
        businessObject.ApplyEdit();
        businessObject = businessObject.Save();
      }
      catch (Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchSaveBlock(ex, ref msg);
        return msg;
      }
      return msg;
    }

    #endregion
    #endregion
    #endregion
  }
}
