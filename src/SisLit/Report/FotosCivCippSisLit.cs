/*
 * Holds a serializable record of one photo for a report. It stores the image bytes, names, hash,
 * folder and file name, status flags, storage key and send time, and a photo number.
 * FotosDescontaminacaoSisLit extends it. Strings start empty, Imagem starts null, the flags start
 * false, NumeroFoto starts at 0, and StorageEnviadoDataHora starts at DateTime.MinValue. Each
 * property stores or returns its value as given.
 */
namespace SIV.Library.SisLit.Report
{
  using System;

  [Serializable()]
  public class FotosCivCippSisLit
  {
    private string _localizacaoCodigo = string.Empty;
    private string _imagemNome = string.Empty;
    /// <summary>
    /// Hash is plain stored text; nothing here computes it from Imagem or checks that the two
    /// match.
    /// </summary>
    private string _hash = string.Empty;
    /// <summary>
    /// Left null until assigned, so a record can exist with names and keys but no image bytes.
    /// </summary>
    private byte[] _imagem;
    private bool _corrigida;
    /// <summary>
    /// Corrigida and Enviada are independent flags, and neither is tied to StorageArquivoChave or
    /// StorageEnviadoDataHora.
    /// </summary>
    private bool _enviada;
    private string _subPasta = string.Empty;
    private string _nomeArquivo = string.Empty;
    private string _incluidoUsuarioNome = string.Empty;
    private string _mensagemEmissaoFotoWS = string.Empty;
    private string _numeroOs = string.Empty;
    private string _storageArquivoChave = string.Empty;
    /// <summary>
    /// Starts at DateTime.MinValue and keeps that value until a caller assigns a time.
    /// </summary>
    private DateTime _storageEnviadoDataHora = DateTime.MinValue;
    private int _numeroFoto;

    public string LocalizacaoCodigo
    {
      get { return _localizacaoCodigo; }
      set { _localizacaoCodigo = value; }
    }

    public string ImagemNome
    {
      get { return _imagemNome; }
      set { _imagemNome = value; }
    }

    public string Hash
    {
      get { return _hash; }
      set { _hash = value; }
    }

    public byte[] Imagem
    {
      get { return _imagem; }
      set { _imagem = value; }
    }

    public bool Corrigida
    {
      get { return _corrigida; }
      set { _corrigida = value; }
    }

    public bool Enviada
    {
      get { return _enviada; }
      set { _enviada = value; }
    }

    public string SubPasta
    {
      get { return _subPasta; }
      set { _subPasta = value; }
    }

    public string NomeArquivo
    {
      get { return _nomeArquivo; }
      set { _nomeArquivo = value; }
    }

    public string IncluidoUsuarioNome
    {
      get { return _incluidoUsuarioNome; }
      set { _incluidoUsuarioNome = value; }
    }

    public string MensagemEmissaoFotoWS
    {
      get { return _mensagemEmissaoFotoWS; }
      set { _mensagemEmissaoFotoWS = value; }
    }

    public string NumeroOs
    {
      get { return _numeroOs; }
      set { _numeroOs = value; }
    }

    public string StorageArquivoChave
    {
      get { return _storageArquivoChave; }
      set { _storageArquivoChave = value; }
    }

    public DateTime StorageEnviadoDataHora
    {
      get { return _storageEnviadoDataHora; }
      set { _storageEnviadoDataHora = value; }
    }

    public int NumeroFoto
    {
      get { return _numeroFoto; }
      set { _numeroFoto = value; }
    }

  }

}
