/*
 * Holds a read-only copy of one camera recording configuration, loaded from a reader row that an
 * outside caller positions and passes to Get. The columns match those of
 * CameraGravacao.FetchObject, but the default folder is kept exactly as stored. No validation
 * rules run, and the system video destination folder is not loaded. Before a fetch the fields
 * default to empty or false, so the editable class's defaults of active and Linha1 do not apply
 * here.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PrincipalLibrary;
using PrincipalLibrary.Historicos;
using Csla;
using Csla.Data;
using Database = SIV.Library.Database;

namespace SIV.Library.CamerasGravacao
{
  /// <summary>
  /// Business object display data only class.
  /// </summary>
  [Serializable()]
  public class CameraGravacaoViewChildInfo : ReadOnlyBase<CameraGravacaoViewChildInfo>
  {
    #region Attributes
    private Guid _id = Guid.Empty;
    private bool _ativa;
    private string _descricao = string.Empty;
    private string _pastaPadrao = string.Empty;
    private bool _subPastaEspecifica;
    private string _descricaoSubPasta = string.Empty;
    private bool _nomeArquivoEspecifico;
    private string _descricaoNomeArquivo = string.Empty;
    private bool _linha1;
    private bool _linha2;
    private bool _linha3;
    private int _tamanhoMaximoPastaVideos;
    private bool _obterDataCriacaoDoNomeDoArquivo;
    private int _duracaoPadraoVideo;
    private string _nomeDoArquivoPorDataCriacao = string.Empty;

    #endregion

    #region Properties
    [System.ComponentModel.DataObjectField(true, false)]
    public Guid Id
    {
      get { return _id; }
    }

    public bool Ativa
    {
      get { return _ativa; }
    }

    public string Descricao
    {
      get { return _descricao; ; }
    }

    public string PastaPadrao
    {
      get { return _pastaPadrao; ; }
    }

    public bool SubPastaEspecifica
    {
      get { return _subPastaEspecifica; ; }
    }

    public string DescricaoSubPasta
    {
      get { return _descricaoSubPasta; ; }
    }

    public bool NomeArquivoEspecifico
    {
      get { return _nomeArquivoEspecifico; ; }
    }

    public string DescricaoNomeArquivo
    {
      get { return _descricaoNomeArquivo; ; }
    }

    public bool Linha1
    {
      get { return _linha1; ; }
    }

    public bool Linha2
    {
      get { return _linha2; ; }
    }

    public bool Linha3
    {
      get { return _linha3; ; }
    }

    public int TamanhoMaximoPastaVideos
    {
      get { return _tamanhoMaximoPastaVideos; ; }
    }

    public bool ObterDataCriacaoDoNomeDoArquivo
    {
      get { return _obterDataCriacaoDoNomeDoArquivo; ; }
    }

    public int DuracaoPadraoVideo
    {
      get { return _duracaoPadraoVideo; ; }
    }

    public string NomeDoArquivoPorDataCriacao
    {
      get { return _nomeDoArquivoPorDataCriacao; }
    }


    #endregion

    #region Override
    /// <summary>
    /// Returns a unique id for the object
    /// </summary>
    protected override object GetIdValue()
    {
      return _id;
    }
    #endregion
    #region Factory members

    /// <summary>
    /// Internal factory: the caller owns the reader and its position, and this only reads the
    /// current row.
    /// </summary>
    internal static CameraGravacaoViewChildInfo Get(SafeDataReader dr)
    {
      return new CameraGravacaoViewChildInfo(dr);
    }
    #endregion

    #region Constructors
    private CameraGravacaoViewChildInfo(SafeDataReader dr)
    {
      Fetch(dr);
    }
    #endregion

    #region DAL Code
    private void Fetch(SafeDataReader dr)
    {
      // Value properties
      FetchObject(dr);

      FetchChildren(dr);
    }

    /// <summary>
    /// Any missing column or type mismatch becomes a DataReaderException, so a partly filled object
    /// is never returned.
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
        _tamanhoMaximoPastaVideos = dr.GetInt32("TamanhoMaximoPastaVideos");
        _obterDataCriacaoDoNomeDoArquivo = dr.GetBoolean("ObterDataCriacaoDoNomeDoArquivo");
        _duracaoPadraoVideo = dr.GetInt32("DuracaoPadraoVideo");
        _nomeDoArquivoPorDataCriacao = dr.GetString("NomeDoArquivoPorDataCriacao");
      }
      catch (Exception ex)
      {
        throw new DataReaderException(ex);
      }
    }

    private void FetchChildren(SafeDataReader dr)
    {
    }
    #endregion
  }
}
