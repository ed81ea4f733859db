/*
 * Holds one camera recording configuration as an editable business object: a description, a
 * default folder, optional date-based subfolder and file-name patterns, three line flags, a
 * maximum folder size and a default video duration. Setters normalise input and call
 * PropertyHasChanged, which drives the validation rules registered in AddCommonRules and
 * AddInstanceBusinessRules. The factory methods go through DataPortal to the DataPortal_ methods,
 * which call the Get/Add/Update/DeleteCameraGravacao stored procedures on one connection. SQL
 * errors on write are translated by CheckDataBaseRules. The static Try methods wrap each operation
 * and return a Mensagem instead of throwing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PrincipalLibrary;
using PrincipalLibrary.Historicos;
using Csla;
using Csla.Data;
using Csla.Validation;
using Database = SIV.Library.Database;
using System.IO;
using OtimizaCoreSF;
using SIVWinMensagens;

namespace SIV.Library.CamerasGravacao
{
  [Serializable()]
  public class CameraGravacao : HistoricoBusinessBase<CameraGravacao>
  {
    #region Attributes

    /// <summary>
    /// A fresh Guid is assigned on construction, so a new object already has its key before insert;
    /// FetchObject overwrites it with the stored Id.
    /// </summary>
    private Guid _id = Guid.NewGuid();
    /// <summary>
    /// Not a column of this record: it is loaded from ParametrosVideos in DataPortal_Create and
    /// FetchObject, and is read only by PastaPadraoArquivoRule.
    /// </summary>
    private String _pastaDestinoVideos = String.Empty;
    private Boolean _ativa = true;
    private String _descricao = String.Empty;
    private String _pastaPadrao = String.Empty;
    private Boolean _subPastaEspecifica;
    private String _descricaoSubPasta = String.Empty;
    private Boolean _nomeArquivoEspecifico;
    private String _descricaoNomeArquivo = String.Empty;
    private Boolean _linha1 = true;
    private Boolean _linha2;
    private Boolean _linha3;
    /// <summary>
    /// Starts at 1 so a new object already meets the IntegerMinValue rule of 1 on this property.
    /// </summary>
    private Int32 _tamanhoMaximoPastaVideos = 1;
    private Boolean _obterDataCriacaoDoNomeDoArquivo;
    private Int32 _duracaoPadraoVideo = 1;
    private String _nomeDoArquivoPorDataCriacao = String.Empty;

    #endregion

    #region Properties

    [System.ComponentModel.DataObjectField(true, false)]
    public Guid Id
    {
      get
      {
        return _id;
      }
    }

    public Boolean Ativa
    {
      get
      {
        return _ativa;
      }
      set
      {
        // The equality guard means assigning the current value neither marks the object dirty nor
        // re-runs its rules.
        if (!(_ativa.Equals(value)))
        {
          _ativa = value;
          PropertyHasChanged("Ativa");
        }
      }
    }

    public String Descricao
    {
      get
      {
        return _descricao;
      }
      set
      {
        // Null is stored as empty and the value is trimmed before comparing, so "  Entrada " and
        // "Entrada" count as the same value.
        if (value == null) value = String.Empty;
        value = value.Trim();
        if (!(_descricao.Equals(value)))
        {
          _descricao = value;
          PropertyHasChanged("Descricao");
        }
      }
    }

    public String PastaPadrao
    {
      get
      {
        return _pastaPadrao;
      }
      set
      {
        // Null becomes empty; an empty value gets no trailing backslash, so StringRequired
        // reports it.
        if (value == null) value = String.Empty;
        else value = value.Trim();

        // A non-empty value always ends with a backslash, so "C:\Videos" and "C:\Videos\" compare
        // equal and the same folder does not mark the object dirty.
        if (value.Length > 0 && !value.EndsWith("\\")) value += "\\";

        if (!(_pastaPadrao.Equals(value)))
        {
          _pastaPadrao = value;
          PropertyHasChanged("PastaPadrao");
        }
      }
    }

    public Boolean SubPastaEspecifica
    {
      get
      {
        return _subPastaEspecifica;
      }
      set
      {
        if (!(_subPastaEspecifica.Equals(value)))
        {
          _subPastaEspecifica = value;

          // Switching the flag off clears DescricaoSubPasta through its setter, which raises that
          // property's own change as well; switching it on leaves the description empty for the
          // user to fill.
          if (!value) DescricaoSubPasta = string.Empty;

          PropertyHasChanged("SubPastaEspecifica");
        }
      }
    }

    public String DescricaoSubPasta
    {
      get
      {
        return _descricaoSubPasta;
      }
      set
      {
        if (value == null) value = String.Empty;
        value = value.Trim();
        if (!(_descricaoSubPasta.Equals(value)))
        {
          _descricaoSubPasta = value;
          PropertyHasChanged("DescricaoSubPasta");
        }
      }
    }

    /// <summary>
    /// Formats the current time with the stored pattern; for example a pattern of yyyy gives the
    /// current four-digit year. It makes the same call that DescricaoSubPastaRule tries, and
    /// returns an empty string when no pattern is set.
    /// </summary>
    public String VisualizaDescricaoSubPasta
    {
      get
      {
        if (_descricaoSubPasta == String.Empty)
        {
          return _descricaoSubPasta;
        }
        else
        {
          return Otimiza.InternalDateTime.Now.ToString(_descricaoSubPasta);
        }
      }
    }

    public Boolean NomeArquivoEspecifico
    {
      get
      {
        return _nomeArquivoEspecifico;
      }
      set
      {
        if (!(_nomeArquivoEspecifico.Equals(value)))
        {
          _nomeArquivoEspecifico = value;

          // Switching the flag off clears DescricaoNomeArquivo through its setter, so the pattern
          // is not kept for a disabled option.
          if (!value) DescricaoNomeArquivo = string.Empty;

          PropertyHasChanged("NomeArquivoEspecifico");
        }
      }
    }

    public String DescricaoNomeArquivo
    {
      get
      {
        return _descricaoNomeArquivo;
      }
      set
      {
        if (value == null) value = String.Empty;
        value = value.Trim();
        if (!(_descricaoNomeArquivo.Equals(value)))
        {
          _descricaoNomeArquivo = value;
          PropertyHasChanged("DescricaoNomeArquivo");
        }
      }
    }

    /// <summary>
    /// Previews the file-name pattern applied to the current time, the same call
    /// DescricaoNomeArquivoRule tries; an empty pattern is returned unchanged.
    /// </summary>
    public String VisualizaDescricaoNomeArquivo
    {
      get
      {
        if (_descricaoNomeArquivo == String.Empty)
        {
          return _descricaoNomeArquivo;
        }
        else
        {
          return Otimiza.InternalDateTime.Now.ToString(_descricaoNomeArquivo);
        }
      }
    }

    public Boolean Linha1
    {
      get
      {
        return _linha1;
      }
      set
      {
        if (!(_linha1.Equals(value)))
        {
          _linha1 = value;
          PropertyHasChanged("Linha1");
        }
      }
    }

    public Boolean Linha2
    {
      get
      {
        return _linha2;
      }
      set
      {
        if (!(_linha2.Equals(value)))
        {
          _linha2 = value;
          PropertyHasChanged("Linha2");
        }
      }
    }

    public Boolean Linha3
    {
      get
      {
        return _linha3;
      }
      set
      {
        if (!(_linha3.Equals(value)))
        {
          _linha3 = value;
          PropertyHasChanged("Linha3");
        }
      }
    }

    public Int32 TamanhoMaximoPastaVideos
    {
      get
      {
        return _tamanhoMaximoPastaVideos;
      }
      set
      {
        if (!(_tamanhoMaximoPastaVideos.Equals(value)))
        {
          _tamanhoMaximoPastaVideos = value;
          PropertyHasChanged("TamanhoMaximoPastaVideos");
        }
      }
    }

    public Boolean ObterDataCriacaoDoNomeDoArquivo
    {
      get
      {
        return _obterDataCriacaoDoNomeDoArquivo;
      }
      set
      {
        if (!(_obterDataCriacaoDoNomeDoArquivo.Equals(value)))
        {
          _obterDataCriacaoDoNomeDoArquivo = value;
          PropertyHasChanged("ObterDataCriacaoDoNomeDoArquivo");
        }
      }
    }

    public Int32 DuracaoPadraoVideo
    {
      get
      {
        return _duracaoPadraoVideo;
      }
      set
      {
        if (!(_duracaoPadraoVideo.Equals(value)))
        {
          _duracaoPadraoVideo = value;
          PropertyHasChanged("DuracaoPadraoVideo");
        }
      }
    }

    public String NomeDoArquivoPorDataCriacao
    {
      get
      {
        return _nomeDoArquivoPorDataCriacao;
      }
      // Unlike the other string setters, the value is stored as given, with no trimming and no
      // null-to-empty conversion.
      set
      {
        if (!(_nomeDoArquivoPorDataCriacao.Equals(value)))
        {
          _nomeDoArquivoPorDataCriacao = value;
          PropertyHasChanged("NomeDoArquivoPorDataCriacao");
        }
      }
    }

    #endregion

    #region Overrides

    /// <summary>
    /// Override this method to return a unique id for the current business object.
    /// </summary>
    protected override object GetIdValue()
    {
      return _id;
    }

    #endregion

    #region Business Rules

  void AddCustomRules()
    {
    }

    /// <summary>
    /// These rules are instance methods that read this object's private fields rather than the
    /// target argument, so they are registered per object.
    /// </summary>
    protected override void AddInstanceBusinessRules()
    {
      ValidationRules.AddInstanceRule(DescricaoSubPastaRule, "DescricaoSubPasta");
      ValidationRules.AddInstanceRule(DescricaoNomeArquivoRule, "DescricaoNomeArquivo");
      ValidationRules.AddInstanceRule(PastaPadraoArquivoRule, "PastaPadrao");
    }

    /// <summary>
    /// Shared rules: Descricao and PastaPadrao are required with at most 255 characters, the two
    /// patterns at most 50, NomeDoArquivoPorDataCriacao at most 255, and TamanhoMaximoPastaVideos
    /// at least 1.
    /// </summary>
    void AddCommonRules()
    {
      ValidationRules.AddRule(CommonRules.StringRequired, "Descricao");
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("Descricao", 255));
      ValidationRules.AddRule(CommonRules.StringRequired, "PastaPadrao");
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("PastaPadrao", 255));
      // With the bidirectional flag, changing Ativa re-runs PastaPadrao's rules, so turning a
      // camera on checks its folder on disk at that moment.
      ValidationRules.AddDependantProperty("PastaPadrao", "Ativa", true);
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("DescricaoSubPasta", 50));
      // Ties the flag to its pattern in both directions, so toggling the flag re-runs
      // DescricaoSubPastaRule.
      ValidationRules.AddDependantProperty("SubPastaEspecifica", "DescricaoSubPasta", true);
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("DescricaoNomeArquivo", 50));
      ValidationRules.AddDependantProperty("NomeArquivoEspecifico", "DescricaoNomeArquivo", true);
      ValidationRules.AddRule(CommonRules.IntegerMinValue, new CommonRules.IntegerMinValueRuleArgs("TamanhoMaximoPastaVideos", 1));
      ValidationRules.AddRule(CommonRules.StringMaxLength, new CommonRules.MaxLengthRuleArgs("NomeDoArquivoPorDataCriacao", 255));
    }

    /// <summary>
    /// Applies only to an active camera. The folder must exist on disk when the rule runs; since
    /// Directory.Exists is false for an empty path, an active camera with no folder fails here as
    /// well as on StringRequired. It must also differ from the system's video destination folder.
    /// </summary>
    private bool PastaPadraoArquivoRule(object target, RuleArgs e)
    {
      if (_ativa)
      {
        if (!Directory.Exists(_pastaPadrao))
        {
          e.Description = "A pasta padrão informada não existe";
          return false;
        }

        DirectoryInfo pastaDestino = new DirectoryInfo(_pastaDestinoVideos);
        DirectoryInfo pastaPadrao = new DirectoryInfo(_pastaPadrao);

        // Compares the full absolute paths, ignoring case and a trailing backslash.
        if (String.Equals(pastaDestino.FullName.TrimEnd('\\'), pastaPadrao.FullName.TrimEnd('\\'), StringComparison.OrdinalIgnoreCase))
        {
          e.Description = "A pasta padrão não pode ser igual a pasta de destino dos vídeos configurada nos parâmetros do sistema";
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Applies only while SubPastaEspecifica is set: the pattern must be non-empty and must format
    /// the current time without a FormatException.
    /// </summary>
    private bool DescricaoSubPastaRule(object target, RuleArgs e)
    {
      if (_subPastaEspecifica)
      {
        if (_descricaoSubPasta == string.Empty)
        {
          e.Description = "A descrição da SubPasta do vídeo deve ser informada";
          return false;
        }

        try
        {
          Otimiza.InternalDateTime.Now.ToString(_descricaoSubPasta);
        }
        catch (FormatException)
        {
          e.Description = "A descrição da SubPasta não esta em um formato valido";
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Same check as DescricaoSubPastaRule, for the file-name pattern while NomeArquivoEspecifico
    /// is set.
    /// </summary>
    private bool DescricaoNomeArquivoRule(object target, RuleArgs e)
    {
      if (_nomeArquivoEspecifico)
      {
        if (_descricaoNomeArquivo == string.Empty)
        {
          e.Description = "A descrição do nome do arquivo de vídeo deve ser informado";
          return false;
        }

        try
        {
          Otimiza.InternalDateTime.Now.ToString(_descricaoNomeArquivo);
        }
        catch (FormatException)
        {
          e.Description = "A descrição do nome do arquivo não esta em um formato valido";
          return false;
        }
      }

      return true;
    }

    protected override void AddBusinessRules()
    {
      AddCommonRules();
      AddCustomRules();
    }

    #endregion

    #region Factory Methods

    /// <summary>
    /// Protected so callers use New, Get or GetChild; GetChild calls it directly.
    /// </summary>
    protected CameraGravacao()
    { /* Require use of factory methods */ }

    public static CameraGravacao New()
    {
      return DataPortal.Create<CameraGravacao>();
    }

    public static CameraGravacao Get(Guid id)
    {
      return DataPortal.Fetch<CameraGravacao>(new Criteria(id));
    }

    public static void Delete(Guid id)
    {
      DataPortal.Delete(new Criteria(id));
    }

    /// <summary>
    /// RunLocal keeps creation on the calling side, with no database round trip. The destination
    /// folder must be loaded before CheckRules, because PastaPadraoArquivoRule compares against it;
    /// CheckRules then marks a new object's empty required fields as broken.
    /// </summary>
    [RunLocal()]
    protected override void DataPortal_Create()
    {
      _pastaDestinoVideos = SIV.Library.Parametros.ParametrosVideos.Get().PastaDestinoVideos;
      ValidationRules.CheckRules();
    }

    #endregion

    #region Data Access

    /// <summary>
    /// Opens the connection and wraps a failure to open in DatabaseConnectionException, the same
    /// pattern used by insert, update and delete.
    /// </summary>
    private void DataPortal_Fetch(Criteria criteria)
    {
      using (var cn = new SqlConnection(Database.MELMELINConnection))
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

    /// <summary>
    /// When ReadData reports false, no fields are loaded: the object keeps its constructor defaults
    /// and only has its rules checked. TryGet then detects this through HasData.
    /// </summary>
    private void ExecuteFetch(SqlConnection cn, Criteria criteria)
    {
      using (var cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.StoredProcedure;
        cm.CommandText = "GetCameraGravacao";

        cm.Parameters.AddWithValue("@Id", criteria.Id);

        using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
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

    /// <summary>
    /// Assigns fields directly instead of going through the setters, so loading raises no
    /// PropertyHasChanged and applies no trimming or trailing backslash. Any read error becomes a
    /// DataReaderException. The rules run afterwards against the loaded values, including the
    /// folder existence check on disk.
    /// </summary>
    private void FetchObject(SafeDataReader dr)
    {
      try
      {
        _id = dr.GetGuid("Id");
        _ativa = dr.GetBoolean("Ativa");
        _descricao = dr.GetString("Descricao");
        _pastaPadrao = dr.GetString("PastaPadrao");
        _subPastaEspecifica = dr.GetBoolean("SubPastaEspecifica");
        _descricaoSubPasta = dr.GetString("DescricaoSubPasta");
        _nomeArquivoEspecifico = dr.GetBoolean("NomeArquivoEspecifico");
        _descricaoNomeArquivo = dr.GetString("DescricaoNomeArquivo");
        _linha1 = dr.GetBoolean("Linha1");
        _linha2 = dr.GetBoolean("Linha2");
        _linha3 = dr.GetBoolean("Linha3");
        // The destination folder comes from the system parameters, not from the row, and is
        // fetched again for every object loaded this way.
        _pastaDestinoVideos = SIV.Library.Parametros.ParametrosVideos.Get().PastaDestinoVideos;
        _tamanhoMaximoPastaVideos = dr.GetInt32("TamanhoMaximoPastaVideos");
        _obterDataCriacaoDoNomeDoArquivo = dr.GetBoolean("ObterDataCriacaoDoNomeDoArquivo");
        _duracaoPadraoVideo = dr.GetInt32("DuracaoPadraoVideo");
        _nomeDoArquivoPorDataCriacao = dr.GetString("NomeDoArquivoPorDataCriacao");
      }
      catch (Exception ex)
      {
        throw new DataReaderException(ex);
      }

      ValidationRules.CheckRules();
    }

    private void FetchChildren(SafeDataReader dr)
    {
    }

    /// <summary>
    /// Insert and UpdateChildren share one connection, disposed at the end of the using block.
    /// </summary>
    protected override void DataPortal_Insert()
    {
      using (var cn = new SqlConnection(Database.MELMELINConnection))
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
    /// Any SqlException from the procedure is handed to CheckDataBaseRules, which always rethrows,
    /// either translated or unchanged.
    /// </summary>
    private void ExecuteInsert(SqlConnection cn)
    {
      using (var cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.StoredProcedure;
        cm.CommandText = "AddCameraGravacao";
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
      cm.Parameters.AddWithValue("@Ativa", _ativa);
      cm.Parameters.AddWithValue("@Descricao", _descricao);

      // DirectoryInfo.FullName turns the folder into an absolute path, so a relative entry is
      // stored resolved against the current directory.
      DirectoryInfo pastaPadrao = new DirectoryInfo(_pastaPadrao);
      cm.Parameters.AddWithValue("@PastaPadrao", pastaPadrao.FullName);

      cm.Parameters.AddWithValue("@SubPastaEspecifica", _subPastaEspecifica);
      cm.Parameters.AddWithValue("@DescricaoSubPasta", _descricaoSubPasta);
      cm.Parameters.AddWithValue("@NomeArquivoEspecifico", _nomeArquivoEspecifico);
      cm.Parameters.AddWithValue("@DescricaoNomeArquivo", _descricaoNomeArquivo);
      cm.Parameters.AddWithValue("@Linha1", _linha1);
      cm.Parameters.AddWithValue("@Linha2", _linha2);
      cm.Parameters.AddWithValue("@Linha3", _linha3);
      cm.Parameters.AddWithValue("@TamanhoMaximoPastaVideos", _tamanhoMaximoPastaVideos);
      cm.Parameters.AddWithValue("@ObterDataCriacaoDoNomeDoArquivo", _obterDataCriacaoDoNomeDoArquivo);
      cm.Parameters.AddWithValue("@DuracaoPadraoVideo", _duracaoPadraoVideo);
      cm.Parameters.AddWithValue("@NomeDoArquivoPorDataCriacao", _nomeDoArquivoPorDataCriacao);
    }

    /// <summary>
    /// The record is written only when IsDirty; the children step runs regardless.
    /// </summary>
    protected override void DataPortal_Update()
    {
      using (var cn = new SqlConnection(Database.MELMELINConnection))
      {
        try
        {
          cn.Open();
        }
        catch (Exception ex)
        {
          throw new DatabaseConnectionException(cn, ex);
        }

        if (IsDirty)
        {
          ExecuteUpdate(cn);
        }

        UpdateChildren(cn);
      }
    }

    private void ExecuteUpdate(SqlConnection cn)
    {
      using (var cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.StoredProcedure;
        cm.CommandText = "UpdateCameraGravacao";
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

    /// <summary>
    /// Sends the same parameter set as AddInsertParameters, including the absolute-path conversion
    /// of PastaPadrao.
    /// </summary>
    private void AddUpdateParameters(SqlCommand cm)
    {
      cm.Parameters.AddWithValue("@Id", _id);
      cm.Parameters.AddWithValue("@Ativa", _ativa);
      cm.Parameters.AddWithValue("@Descricao", _descricao);

      DirectoryInfo pastaPadrao = new DirectoryInfo(_pastaPadrao);
      cm.Parameters.AddWithValue("@PastaPadrao", pastaPadrao.FullName);

      cm.Parameters.AddWithValue("@SubPastaEspecifica", _subPastaEspecifica);
      cm.Parameters.AddWithValue("@DescricaoSubPasta", _descricaoSubPasta);
      cm.Parameters.AddWithValue("@NomeArquivoEspecifico", _nomeArquivoEspecifico);
      cm.Parameters.AddWithValue("@DescricaoNomeArquivo", _descricaoNomeArquivo);
      cm.Parameters.AddWithValue("@Linha1", _linha1);
      cm.Parameters.AddWithValue("@Linha2", _linha2);
      cm.Parameters.AddWithValue("@Linha3", _linha3);
      cm.Parameters.AddWithValue("@TamanhoMaximoPastaVideos", _tamanhoMaximoPastaVideos);
      cm.Parameters.AddWithValue("@ObterDataCriacaoDoNomeDoArquivo", _obterDataCriacaoDoNomeDoArquivo);
      cm.Parameters.AddWithValue("@DuracaoPadraoVideo", _duracaoPadraoVideo);
      cm.Parameters.AddWithValue("@NomeDoArquivoPorDataCriacao", _nomeDoArquivoPorDataCriacao);
    }

    private void UpdateChildren(SqlConnection cn)
    {
    }

    /// <summary>
    /// Deleting an object in place reuses the criteria-based delete with this object's own Id.
    /// </summary>
    protected override void DataPortal_DeleteSelf()
    {
      DataPortal_Delete(new Criteria(_id));
    }

    private void DataPortal_Delete(Criteria criteria)
    {
      using (var cn = new SqlConnection(Database.MELMELINConnection))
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
      using (var cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.StoredProcedure;
        cm.CommandText = "DeleteCameraGravacao";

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
    /// Builds a child from a reader row supplied by a parent, without DataPortal. MarkOld makes a
    /// later save update the row instead of inserting it.
    /// </summary>
    internal static CameraGravacao GetChild(SafeDataReader dr)
    {
      CameraGravacao obj = new CameraGravacao();
      obj.FetchObject(dr);
      obj.MarkOld();
      return obj;
    }

    /// <summary>
    /// Skips objects that are unchanged or were never stored. After the row is removed, MarkNew
    /// means a later save would insert it again.
    /// </summary>
    internal void DeleteChild(SqlConnection cn)
    {
      if (!IsDirty) return;
      if (IsNew) return;

      this.ExecuteDelete(cn, new Criteria(_id));
      MarkNew();
    }

    /// <summary>
    /// Serializable because it is passed through DataPortal to the fetch and delete methods.
    /// </summary>
    [Serializable()]
    protected class Criteria
    {
      public Guid Id;
      public Criteria(Guid id)
      {
        this.Id = id;
      }
    }

    #endregion

    #region Save

    public override CameraGravacao Save()
    {
      return base.Save();
    }

    #endregion

    #region Metodos Privados

    /// <summary>
    /// Translates a SqlException by the unique index name in its message: a duplicate Descricao or
    /// PastaPadrao becomes a DatabaseValidationException with a friendly message. Error number
    /// 50000, which SQL Server uses for a user-raised message string, is passed on with its text.
    /// Any other error is rethrown.
    /// </summary>
    private void CheckDataBaseRules(SqlException ex)
    {
      if (ex.Message.Contains("IX_CamerasGravacao_Descricao"))
      {
        throw new DatabaseValidationException(String.Format(MensagemErro.CameraDescricaoJaExiste, _descricao.ToString()));
      }
      else if (ex.Message.Contains("IX_CamerasGravacao_PastaPadrao"))
      {
        throw new DatabaseValidationException(String.Format(MensagemErro.CameraPastaJaExiste, _pastaPadrao.ToString()));
      }
      else if (ex.Number == 50000)
      {
        throw new DatabaseValidationException(ex.Message);
      }
      else throw ex;
    }

    #endregion

    #region Metodos TryBLL

    /// <summary>
    /// Never lets a Get failure escape: the exception is turned into a Mensagem by CatchGetBlock
    /// and businessObject stays null. On success the parameterless Mensagem is returned.
    /// </summary>
    public static Mensagem TryGet(Guid id, out CameraGravacao businessObject, bool verificarHasData)
    {
      var mensagem = new Mensagem();
      businessObject = null;
      try
      {
        businessObject = CameraGravacao.Get(id);
      }
      catch (Exception ex)
      {
        ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
        return mensagem;
      }

      // With verificarHasData set, a fetch that found no row returns a "not found" message naming
      // the type, while businessObject still holds the empty object.
      if (verificarHasData && !businessObject.HasData)
      {
        mensagem = new Mensagem(String.Format(MensagemErroSF.RegistroNaoEncontrado, businessObject.GetType().Name));
        return mensagem;
      }

      return mensagem;
    }

    public static Mensagem TryGet(Guid id, out CameraGravacao businessObject)
    {
      return TryGet(id, out businessObject, true);
    }

    public static Mensagem TryNew(out CameraGravacao businessObject)
    {
      var mensagem = new Mensagem();
      businessObject = null;
      try
      {
        businessObject = CameraGravacao.New();
      }
      catch (Exception ex)
      {
        ExceptionHandlerBlock.CatchNewBlock(ex, ref mensagem);
      }
      return mensagem;
    }

    public static Mensagem TryDelete(Guid id)
    {
      var mensagem = new Mensagem();
      try
      {
        CameraGravacao.Delete(id);
      }
      catch (Exception ex)
      {
        ExceptionHandlerBlock.CatchDeleteBlock(ex, ref mensagem);
      }
      return mensagem;
    }

    public static Mensagem TrySave(ref CameraGravacao businessObject)
    {
      var mensagem = new Mensagem();

      try
      {
        // The null check is thrown and caught at once so that the message can include the stack
        // trace.
        if (businessObject == null) throw new ArgumentNullException("businessObject");
      }
      catch (Exception ex)
      {
        mensagem = new Mensagem(String.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
        return mensagem;
      }

      try
      {
        // An invalid object is not sent to the database; the message lists its broken rules
        // instead.
        if (!businessObject.IsValid)
        {
          mensagem = new Mensagem(String.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
          return mensagem;
        }
        businessObject.ApplyEdit();
        // Save returns the saved object, which can be a different instance, so the caller's
        // reference is replaced through ref.
        businessObject = businessObject.Save();
      }
      catch (Exception ex)
      {
        ExceptionHandlerBlock.CatchSaveBlock(ex, ref mensagem);
      }

      return mensagem;
    }

    #endregion
  }
}
