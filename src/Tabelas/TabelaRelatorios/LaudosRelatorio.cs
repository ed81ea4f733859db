/*
 * Editable business object for one stored report, holding its name, description, binary content,
 * last-change time and row version, and loading, inserting, updating and deleting it through
 * stored procedures via the CSLA data portal. New() and Get() go through DataPortal, which runs
 * DataPortal_Create or DataPortal_Fetch. Save() stamps the change time, and the base save then
 * runs DataPortal_Insert, DataPortal_Update or DataPortal_DeleteSelf. Each insert or update reads
 * back a new row version that the next update sends, and SQL errors are turned into user messages
 * by CheckDataBaseRules. The Try* methods wrap the factories into message results, the export
 * methods write report bytes to a per-Id temp path, and a second class loads a read-only Id/name
 * list.
 */
using System;
using System.IO;
using System.Text;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using System.Data;
using System.ComponentModel;
using Otimiza;
using System.Windows.Forms;
using OtimizaCsla;
using PrincipalLibrary.Historicos;
using SIVWinMensagens;

namespace SIV.Library.Tabelas.TabelaRelatorios
{
  /// <summary>
  /// Cadastro da tabela do banco de dados que irá armazenar os relatórios.
  /// </summary>
  [Serializable()]
  public class LaudosRelatorio : HistoricoBusinessBase<LaudosRelatorio>
  {
    /// <summary>
    /// A new object gets a fresh Guid here; a fetch overwrites it. It is the key sent to every
    /// procedure and it names the export file.
    /// </summary>
    private Guid _id = Guid.NewGuid();
    private string _nome = string.Empty;
    private string _descricao = string.Empty;
    private byte[] _binario = null;
    /// <summary>
    /// Stays null until a fetch, insert or update fills it with the database row version.
    /// </summary>
    private byte[] _registroVersao = null;
    private DateTime _ultimaAlteracaoDataHora = DateTime.MinValue;
    /// <summary>
    /// Identity key for CSLA, returned by GetIdValue; it is sent only on insert and never on
    /// update.
    /// </summary>
    private Guid _registroId = Guid.NewGuid();

    #region Propriedades

    /// <summary>
    /// Marks Id as the primary key and not an identity column for data-binding designers.
    /// </summary>
    [System.ComponentModel.DataObjectField(true, false)]
    [NotNotifyPropertyChange]
    public Guid Id
    {
      get { return _id; }
    }
    public string Nome
    {
      get
      {
        return _nome;
      }
      set
      {
        // Null becomes empty and the value is trimmed before comparing, so setting "  A " when
        // Nome is already "A" raises no change and leaves IsDirty as it was.
        if (value == null)
          value = string.Empty;
        value = value.Trim();
        if (!_nome.Equals(value))
        {
          _nome = value;
          PropertyHasChanged("Nome");
        }
      }
    }
    public string Descricao
    {
      get
      {
        return _descricao;
      }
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

    [NotNotifyPropertyChange]
    public byte[] Binario
    {
      get
      {
        return _binario;
      }
      set
      {
        // Compares array references, not contents, so a new array with the same bytes still marks
        // the object dirty.
        if (_binario != value)
        {
          _binario = value;
          PropertyHasChanged("Binario");
        }
      }
    }

    public DateTime UltimaAlteracaoDataHora
    {
      get
      {
        return _ultimaAlteracaoDataHora;
      }
      set
      {
        if (_ultimaAlteracaoDataHora != value)
        {
          _ultimaAlteracaoDataHora = value;
          PropertyHasChanged("UltimaAlteracaoDataHora");
        }
      }
    }

    [NotNotifyPropertyChange]
    public Guid RegistroId
    {
      get
      {
        return _registroId;
      }
    }

    public byte[] RegistroVersao
    {
      get
      {
        return _registroVersao;
      }
    }

    /// <summary>
    /// CSLA uses this value for equality and identity, so two instances with the same RegistroId
    /// count as the same object even if their Id differs.
    /// </summary>
    protected override Object GetIdValue()
    {
      return _registroId;
    }

    public string Diretorio
    {
      get
      {
        // Yields <temp>\SIVWin\<Id> with no file extension. The SIVWin folder is not created here,
        // so it must already exist when ExportarRelatorio writes to this path.
        return Path.GetTempPath() + "SIVWin\\" + _id.ToString();
      }
    }

    #endregion

    #region Métodos Customizados

    private void AddCustomRules()
    {

    }

    #endregion

    #region Regras

    /// <summary>
    /// Nome is required with at most 50 characters and Descricao is required with at most 255. Any
    /// broken rule makes IsValid false, and TrySave then refuses to save.
    /// </summary>
    private void AddCommonRules()
    {
      ValidationRules.AddRule(CommonRules.StringRequired, "Nome");
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Nome", 50));
      ValidationRules.AddRule(CommonRules.StringRequired, "Descricao");
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Descricao", 255));
    }

    protected override void AddBusinessRules()
    {
      AddCommonRules();
      AddCustomRules();
    }

    #endregion

    #region Autorizações

    public static bool CanGetObject()
    {
      // Each Can* method checks one role of the current CSLA principal; the if/else returns the
      // same value as IsInRole.
      if (Csla.ApplicationContext.User.IsInRole("RelatoriosLaudosGet"))
        return true;
      else
        return false;
    }

    public static bool CanAddObject()
    {
      if (Csla.ApplicationContext.User.IsInRole("RelatoriosLaudosAdd"))
        return true;
      else
        return false;
    }

    public static bool CanUpdateObject()
    {
      if (Csla.ApplicationContext.User.IsInRole("RelatoriosLaudosUpdate"))
        return true;
      else
        return false;
    }

    public static bool CanDeleteObject()
    {
      if (Csla.ApplicationContext.User.IsInRole("RelatoriosLaudosDelete"))
        return true;
      else
        return false;
    }

    #endregion

    #region Factory Methods

    private LaudosRelatorio()
    { /* Require use of factory methods */ }

    public static LaudosRelatorio New()
    {
      // DataPortal_Create only runs the rules, so a new object starts with fresh Guids and empty
      // Nome and Descricao, and stays invalid until both are set.
      return DataPortal.Create<LaudosRelatorio>();
    }

    public static LaudosRelatorio Get(Guid Id)
    {
      // Throws when no row matches, because FetchObject raises RowNotFoundException.
      return DataPortal.Fetch<LaudosRelatorio>(new Criteria(Id));
    }

    protected override void DataPortal_Create()
    {
      ValidationRules.CheckRules();
    }

    /// <summary>
    /// Carries the Id to DataPortal_Fetch and DataPortal_Delete; the data portal picks the overload
    /// by this type.
    /// </summary>
    private class Criteria
    {
      public Guid Id = Guid.Empty;

      public Criteria(Guid Id)
      {
        this.Id = Id;
      }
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
          // Open failures are wrapped with the connection; the using block disposes the connection
          // even when the fetch throws.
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
        cm.CommandText = "GetTabelaRelatorios";
        cm.Parameters.AddWithValue("Id", criteria.Id);

        using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
        {
          // The row is loaded first and the rules are checked next, so broken rules reflect the
          // stored values; children, of which there are none, would read from the same reader.
          FetchObject(dr);

          ValidationRules.CheckRules();

          FetchChildren(dr);
        }
      }
    }

    private void FetchObject(SafeDataReader dr)
    {
      // Only the first row is used. The missing-row exception is raised outside the try, so it is
      // not wrapped as a reader error.
      if (!dr.Read())
        throw new RowNotFoundException();
      try
      {
        _id = dr.GetGuid("Id");
        _nome = dr.GetString("Nome");
        _descricao = dr.GetString("Descricao");
        // Binario and RegistroVersao are cast straight from the raw column value; any read or cast
        // failure surfaces as DataReaderException.
        _binario = (byte[])dr["Binario"];
        _ultimaAlteracaoDataHora = dr.GetDateTime("UltimaAlteracaoDataHora");
        _registroId = dr.GetGuid("RegistroId");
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
      }
    }

    private void ExecuteInsert(SqlConnection cn)
    {
      using (SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.StoredProcedure;
        cm.CommandText = "AddTabelaRelatorios";

        AddInsertParameters(cm);

        try
        {
          // A SqlException goes to CheckDataBaseRules, which always throws, so the new version
          // below is only read after a successful call.
          cm.ExecuteNonQuery();
        }
        catch (SqlException ex)
        {
          CheckDataBaseRules(ex);
        }

        // Keeps the timestamp output by the procedure so the next update sends the current
        // version.
        _registroVersao = (byte[])cm.Parameters["@NewRegistroVersao"].Value;
      }
    }

    private void AddInsertParameters(SqlCommand cm)
    {
      cm.Parameters.AddWithValue("@Id", _id);
      cm.Parameters.AddWithValue("@Nome", _nome);
      cm.Parameters.AddWithValue("@Descricao", _descricao);
      cm.Parameters.AddWithValue("@Binario", _binario);
      cm.Parameters.AddWithValue("@UltimaAlteracaoDataHora", _ultimaAlteracaoDataHora);
      cm.Parameters.AddWithValue("@RegistroId", _registroId);
      // SqlDbType.Timestamp is SQL Server's rowversion type; as an output parameter it receives
      // the version the procedure returns.
      cm.Parameters.Add("@NewRegistroVersao", SqlDbType.Timestamp);
      cm.Parameters["@NewRegistroVersao"].Direction = ParameterDirection.Output;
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

        // When nothing changed, no update command is sent, although the connection is still
        // opened.
        if (IsDirty)
          ExecuteUpdate(cn);
      }
    }

    private void ExecuteUpdate(SqlConnection cn)
    {
      using (SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.StoredProcedure;
        cm.CommandText = "UpdateTabelaRelatorios";

        AddUpdateParameters(cm);

        try
        {
          cm.ExecuteNonQuery();
        }
        catch (SqlException ex)
        {
          CheckDataBaseRules(ex);
        }

        _registroVersao = (byte[])cm.Parameters["@NewRegistroVersao"].Value;
      }
    }

    private void AddUpdateParameters(SqlCommand cm)
    {
      cm.Parameters.AddWithValue("@Id", _id);
      cm.Parameters.AddWithValue("@Nome", _nome);
      cm.Parameters.AddWithValue("@Descricao", _descricao);
      cm.Parameters.AddWithValue("@Binario", _binario);
      cm.Parameters.AddWithValue("@UltimaAlteracaoDataHora", _ultimaAlteracaoDataHora);
      // Unlike the insert, this sends the version that was last loaded or saved and omits
      // @RegistroId; the procedure gets the version alongside the Id.
      cm.Parameters.AddWithValue("@RegistroVersao", _registroVersao);
      cm.Parameters.Add("@NewRegistroVersao", SqlDbType.Timestamp);
      cm.Parameters["@NewRegistroVersao"].Direction = ParameterDirection.Output;
    }

    protected override void DataPortal_DeleteSelf()
    {
      // Deletes by _id, the same key that Get fetches by.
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
        cm.CommandText = "DeleteTabelaRelatorios";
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
    /// Always throws. Error 50000 is what SQL Server reports for RAISERROR with an ad-hoc message,
    /// which is mapped to the edited-by-another-user text. Key, unique-index and foreign-key
    /// violations are recognised by the constraint name in the message. Anything else is rethrown
    /// unchanged.
    /// </summary>
    private void CheckDataBaseRules(SqlException ex)
    {
      //**Traduzir a mensagem referente as tratativas dos Triggers no SQL Server.
      if (ex.Number == 50000)
        throw new DatabaseValidationException(MensagemErro.RegistroEditadoPorOutroUsuario);

      //**Traduzir a mensagem para cada PrimaryKey do objeto(Tabela).
      if (ex.Message.Contains("PK_TabelaRelatorios"))
        throw new DatabaseValidationException(string.Format(MensagemRestricao.PK_MensagemGenerica, _id.ToString()));

      //**Traduzir a mensagem para cada Unique Index do objeto(Tabela).
      if (ex.Message.Contains("IX_TabelaRelatorios_Nome"))
        throw new DatabaseValidationException(string.Format(MensagemRestricao.IX_TabelaRelatorios_Nome, _nome.ToString()));

      // The foreign-key violation message is formatted with the report name rather than the Id.
      if (ex.Message.Contains("FK_ProjetoSisLit_TabelaRelatorios"))
        throw new DatabaseValidationException(string.Format(MensagemRestricao.FK_ProjetoSisLit_TabelaRelatorios, _nome.ToString()));
      throw ex;
    }

    #endregion

    #region Object overrides
    /// <summary>
    /// Calcula e atualiza a hora da última alteração antes de salvar.
    /// </summary>
    /// <returns>Uma cópia atualizada do objeto.</returns>
    public override LaudosRelatorio Save()
    {
      // Atualiza o campo de hora de alteração apenas quando a entidade estiver sofrendo alterações.
      if (IsDirty)
        UltimaAlteracaoDataHora = InternalDateTime.Now;

      // The base Save returns a new saved copy, so callers must keep the returned instance;
      // TrySave does this through its ref parameter.
      return base.Save();
    }
    #endregion
    #region Métodos Públicos
    /// <summary>
    /// Loads every row of the report view and writes each non-null Binario to that row's Diretorio,
    /// overwriting existing files. The first failure stops the loop and is rethrown as a plain
    /// Exception whose text is the export-failure message followed by the original message.
    /// </summary>
    public static void ExportarRelatoriosTemp()
    {
      try
      {
        LaudosRelatorioViewListInfo _list = LaudosRelatorioViewListInfo.GetLaudosRelatorioViewListInfo();

        foreach (LaudosRelatorioViewChildInfo item in _list)
        {
          if (item.Binario != null)
          {
            FileStream oFileStream = new FileStream(item.Diretorio, FileMode.Create);
            System.IO.MemoryStream _stream = new MemoryStream(item.Binario);
            // The MemoryStream only supplies the length; the bytes are written straight from the
            // array.
            oFileStream.Write(item.Binario, 0, (int)_stream.Length);
            oFileStream.Close();
            _stream.Close();
            oFileStream.Dispose();
            _stream.Dispose();
          }
        }
      }
      catch (Exception ex)
      {
        throw new Exception(MensagemErro.FalhaAoExportarRelatorio + ex.Message);
      }
    }

    public void ExportarRelatorio()
    {
      try
      {
        if (_binario != null)
        {
          // The same write as the bulk export, for this object only; nothing is written when
          // Binario is null.
          System.IO.FileStream _relatorio = new FileStream(Diretorio, FileMode.Create);
          System.IO.MemoryStream _stream = new MemoryStream(_binario);
          _relatorio.Write(_binario, 0, (int)_stream.Length);
          _relatorio.Close();
          _stream.Close();
          _relatorio.Dispose();
          _stream.Dispose();
        }
      }
      catch (Exception ex)
      {
        throw new Exception(MensagemErro.FalhaAoExportarRelatorio + ex.Message);
      }


    }

    #endregion

    #region Métodos de Fábrica

    /// <summary>
    /// Returns an empty message on success. On a fetch exception the handler fills the message and
    /// businessObject stays null. With verificarHasData, an object whose HasData is not true
    /// produces a not-found message, but businessObject is still set.
    /// </summary>
    public static OtimizaCoreSF.Mensagem TryGet(Guid id, out LaudosRelatorio businessObject, bool verificarHasData)
    {
      OtimizaCoreSF.Mensagem _mensagemResultado = new OtimizaCoreSF.Mensagem();
      businessObject = null;

      try
      {
        businessObject = Get(id);
      }
      catch (Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref _mensagemResultado);
        return _mensagemResultado;
      }

      if (verificarHasData)
      {
        if (businessObject.HasData != true)
        {
          _mensagemResultado = new OtimizaCoreSF.Mensagem(string.Format(OtimizaCoreSF.MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
          return _mensagemResultado;
        }
      }

      return _mensagemResultado;
    }

    public static OtimizaCoreSF.Mensagem TryGet(Guid id, out LaudosRelatorio businessObject)
    {
      // Defaults to checking HasData.
      return TryGet(id, out businessObject, true);
    }

    /// <summary>
    /// On failure businessObject stays null and the handler describes the error in the returned
    /// message.
    /// </summary>
    public static OtimizaCoreSF.Mensagem TryNew(out LaudosRelatorio businessObject)
    {
      OtimizaCoreSF.Mensagem _mensagemResultado = new OtimizaCoreSF.Mensagem();
      businessObject = null;

      try
      {
        businessObject = New();
      }
      catch (Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchNewBlock(ex, ref _mensagemResultado);
      }

      return _mensagemResultado;
    }

    /// <summary>
    /// A null argument yields a message carrying the stack trace. An invalid object yields a
    /// message listing its broken rules and is not saved. Otherwise ApplyEdit commits pending edits
    /// before Save, and the saved copy replaces the caller's reference. On an exception the
    /// reference is left unchanged.
    /// </summary>
    public static OtimizaCoreSF.Mensagem TrySave(ref LaudosRelatorio businessObject)
    {
      OtimizaCoreSF.Mensagem _mensagemResultado = new OtimizaCoreSF.Mensagem();
      try
      {
        if (businessObject == null)
          throw new ArgumentNullException("businessObject");
      }
      catch (Exception ex)
      {
        _mensagemResultado = new OtimizaCoreSF.Mensagem(string.Format(OtimizaCoreSF.MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
        return _mensagemResultado;
      }

      try
      {
        if (!businessObject.IsValid)
        {
          _mensagemResultado = new OtimizaCoreSF.Mensagem(string.Format(OtimizaCoreSF.MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
          return _mensagemResultado;
        }

        businessObject.ApplyEdit();
        businessObject = businessObject.Save();
      }
      catch (Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchSaveBlock(ex, ref _mensagemResultado);
      }

      return _mensagemResultado;
    }
    #endregion
  }

  /// <summary>
  /// Read-only list of Id/name pairs in the order the procedure returns them, optionally headed by
  /// a Guid.Empty entry with caller-supplied text.
  /// </summary>
  public class LaudosRelatorioListValue : NameValueListBase<Guid, string>
  {
    [Serializable]
    private class FilterCriteria
    {
      /// <summary>
      /// Only the one-argument constructor turns this on; the parameterless one leaves the list
      /// without a leading entry.
      /// </summary>
      public bool InitialValueEnabled = false;
      public string InitialValue = string.Empty;
      public FilterCriteria(string initialValue)
      {
        InitialValue = initialValue;
        InitialValueEnabled = true;
      }
      public FilterCriteria()
      { /* Require initial values */ }
    }

    private LaudosRelatorioListValue()
    { /* Require use of factory methods */ }

    public static LaudosRelatorioListValue GetLaudosRelatorioListValue()
    {
      return DataPortal.Fetch<LaudosRelatorioListValue>(new FilterCriteria());
    }

    public static LaudosRelatorioListValue GetLaudosRelatorioListValue(string initialValue)
    {
      return DataPortal.Fetch<LaudosRelatorioListValue>(new FilterCriteria(initialValue));
    }

    private void DataPortal_Fetch(FilterCriteria criteria)
    {
      // List-changed events are suppressed and IsReadOnly is lifted while the list is filled, then
      // both are restored.
      RaiseListChangedEvents = false;
      using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
      {
        using (SqlCommand cm = cn.CreateCommand())
        {
          try
          {
            cn.Open();
          }
          catch (Exception ex)
          {
            throw new DatabaseConnectionException(cn, ex);
          }

          cm.CommandType = CommandType.StoredProcedure;
          cm.CommandText = "GetLaudosRelatorioListValue";

          using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
          {
            IsReadOnly = false;

            // For example, GetLaudosRelatorioListValue("Selecione") yields (Guid.Empty,
            // "Selecione") first, then one pair per returned row.
            if (criteria.InitialValueEnabled)
              this.Add(new NameValuePair(Guid.Empty, criteria.InitialValue));

            while (dr.Read())
            {
              Add(new NameValuePair(dr.GetGuid("Id"), dr.GetString("Nome")));
            }

            IsReadOnly = true;
          }
        }
      }
      RaiseListChangedEvents = true;
    }
  }
}
