using System;
using System.Text;
using System.Data;
using CoreLibrary;
using OtimizaCsla;
using Csla;
using Csla.Data;
#if (!SILVERLIGHT)
using System.Data.SqlClient;
#endif

namespace SIV.Library.IntegradorErp
{
  /// <summary>
  /// Esta é a classe que representa os dados de um serviço do ERP integrado no sistema SivWin (apenas leitura).
  /// </summary>
  [Serializable()]
  public class ErpServicoViewChildInfo : ReadOnlyBase<ErpServicoViewChildInfo>
  {
    #region Campos

    private Guid _id = Guid.Empty;
    private string _servicoNumero = String.Empty;
    private string _sistemaRemoto = String.Empty;
    private string _servicoTipo = String.Empty;
    private Guid _unidadeOrganizacionalId = Guid.Empty;
    private string _usuario = String.Empty;
    private bool _notaFiscalIntegrado = false;
    private SmartDate _notaFiscalIntegradoDataHora = new SmartDate(true);
    private bool _servicoIntegrado = false;
    private SmartDate _servicoIntegradoDataHora = new SmartDate(true);
    private string _servicoIntegradoIdentificador = String.Empty;
    private int _tentativaEnvioNumero = 0;
    private SmartDate _ultimaTentativaDataHora = new SmartDate(true);
    private string _ultimoMotivoErro = String.Empty;
    private SmartDate _incluidoDataHora = new SmartDate(true);
    private SmartDate _ultimaAlteracaoDataHora = new SmartDate(true);

    #endregion

    #region Propriedades

    /// <summary>
    /// Propriedade que obtém o identificador singular do serviço.
    /// </summary>
    [System.ComponentModel.DataObjectField(true, false)]
    public Guid Id
    {
      get { return _id; }
    }

    /// <summary>
    /// Propriedade que obtém o número do serviço.
    /// </summary>
    public string ServicoNumero
    {
      get { return _servicoNumero; }
    }

    /// <summary>
    /// Propriedade que obtém o tipo da enumeração do código do sistema que originou o serviço.
    /// </summary>
    public FinanceiroLibrary.Lancamentos.LancamentoSistemasEnum SistemaRemoto
    {
      get { return FinanceiroLibrary.Lancamentos.LancamentoSistemasListValue.GetEnum(_sistemaRemoto); }
    }

    /// <summary>
    /// Propriedade que obtém o valor do sistema.
    /// </summary>
    public string SistemaRemotoValor
    {
      get { return FinanceiroLibrary.Lancamentos.LancamentoSistemasListValue.GetValor(FinanceiroLibrary.Lancamentos.LancamentoSistemasListValue.GetEnum(_sistemaRemoto)); }
    }

    /// <summary>
    /// Propriedade que obtém o código do sistema que originou o serviço.
    /// </summary>
    public string SistemaRemotoCodigo
    {
      get { return _sistemaRemoto; }
    }

    /// <summary>
    /// Propriedade que obtém a descrição do tipo do serviço.
    /// </summary>
    public string ServicoTipo
    {
      get { return _servicoTipo; }
    }

    /// <summary>
    /// Propriedade que obtém o identificador da unidade organizacional.
    /// </summary>
    public Guid UnidadeOrganizacionalId
    {
      get { return _unidadeOrganizacionalId; }
    }

    /// <summary>
    /// Propriedade que obtém o código do usuário.
    /// </summary>
    public string Usuario
    {
      get { return _usuario; }
    }

    /// <summary>
    /// Propriedade que obtém um valor que indica se a nota fiscal da venda efetuada no sistema foi integrada.
    /// </summary>
    public bool NotaFiscalIntegrado
    {
      get { return _notaFiscalIntegrado; }
    }

    /// <summary>
    /// Propriedade que obtém se a nota fiscal da venda efetuada no sistema foi integrada. Propriedade somente de leitura.
    /// </summary>
    public string NotaFiscalIntegradoString
    {
      get
      {
        if (!_notaFiscalIntegrado)
          return "Não";
        return "Sim";
      }
    }

    /// <summary>
    /// Propriedade que obtém a data e hora e que a nota fiscal da venda efetuada no sistema foi integrada.
    /// </summary>
    public DateTime NotaFiscalIntegradoDataHora
    {
      get { return _notaFiscalIntegradoDataHora.Date; }
    }

    /// <summary>
    /// Propriedade que obtém a data e hora que a nota fiscal da venda efetuada no sistema foi integrada, como string formatada. Propriedade somente de leitura.
    /// </summary>
    public string NotaFiscalIntegradoDataHoraString
    {
      get { return _notaFiscalIntegradoDataHora.ToString("dd/MM/yyyy HH:mm"); }
    }

    /// <summary>
    /// Propriedade que obtém um valor que indica se o serviço foi integrado.
    /// </summary>
    public bool ServicoIntegrado
    {
      get { return _servicoIntegrado; }
    }

    /// <summary>
    /// Propriedade que obtém a data e hora que o serviço foi integrado.
    /// </summary>
    public DateTime ServicoIntegradoDataHora
    {
      get { return _servicoIntegradoDataHora.Date; }
    }

    /// <summary>
    /// Propriedade que obtém a data e hora que o serviço foi integrado, como string formatada. Propriedade somente de leitura.
    /// </summary>
    public string ServicoIntegradoDataHoraString
    {
      get { return _servicoIntegradoDataHora.ToString("dd/MM/yyyy HH:mm"); }
    }

    /// <summary>
    /// Propriedade que obtém o identificador do objeto do serviço quando foi integrado no ERP.
    /// </summary>
    public string ServicoIntegradoIdentificador
    {
      get { return _servicoIntegradoIdentificador; }
    }

    /// <summary>
    /// Propriedade que obtém o número de tentativas que teve na integração.
    /// </summary>
    public int TentativaEnvioNumero
    {
      get { return _tentativaEnvioNumero; }
    }

    /// <summary>
    /// Propriedade que obtém a data e hora da última tentativa de integração.
    /// </summary>
    public DateTime UltimaTentativaDataHora
    {
      get { return _ultimaTentativaDataHora.Date; }
    }

    /// <summary>
    /// Propriedade que obtém a data e hora da última tentativa de integração, como string formatada. Propriedade somente de leitura.
    /// </summary>
    public string UltimaTentativaDataHoraString
    {
      get { return _ultimaTentativaDataHora.ToString("dd-MM-yyyy HH:mm"); }
    }

    /// <summary>
    /// Propriedade que obtém o último motivo de erro na última tentativa.
    /// </summary>
    public string UltimoMotivoErro
    {
      get { return _ultimoMotivoErro; }
    }

    /// <summary>
    /// Propriedade que obtém a data e hora que o serviço foi inserido.
    /// </summary>
    public DateTime IncluidoDataHora
    {
      get { return _incluidoDataHora.Date; }
    }

    /// <summary>
    /// Propriedade que obtém a data e hora que o serviço foi inserido, como string formatada. Propriedade somente de leitura.
    /// </summary>
    public string IncluidoDataHoraString
    {
      get { return _incluidoDataHora.Text; }
    }

    /// <summary>
    /// Propriedade que obtém a data e hora da última alteração dos dados do serviço.
    /// </summary>
    public DateTime UltimaAlteracaoDataHora
    {
      get { return _ultimaAlteracaoDataHora.Date; }
    }

    /// <summary>
    /// Propriedade que obtém a data e hora da última alteração dos dados do serviço, como string formatada. Propriedade somente de leitura.
    /// </summary>
    public string UltimaAlteracaoDataHoraString
    {
      get { return _ultimaAlteracaoDataHora.Text; }
    }

    #endregion

    #region CSLA

    /// <summary>
    /// Usado pelas regras de autorização para conseguir o id único da instância da classe.
    /// </summary>
    /// <returns>Retorna o id do serviço.</returns>
    protected override object GetIdValue()
    {
      // Usado para controle de propriedades
      return _id;
    }

    #endregion

    #region Factory Methods

    /// <summary>
    ///  Método usado quando uma lista de objetos são requisitados, quando esta chamada for feita o construtor da classe
    ///  é invocado para criar o objeto.
    /// </summary>
    /// <param name="dr">Recebe o registro do DataReader enviado pela conexão.</param>
    internal static ErpServicoViewChildInfo Get(SafeDataReader dr)
    {
      return new ErpServicoViewChildInfo(dr);
    }

    #endregion

    #region Construtores

    /// <summary>
    /// Construtor que cria uma instância da classe usando os dados disponíveis no SafeDataReader.
    /// </summary>
    /// <param name="dr">Recebe o registro do DataReader enviado pela conexão.</param>
    private ErpServicoViewChildInfo(SafeDataReader dr)
    {
      Fetch(dr);
    }

    #endregion

    #region Fetch

    /// <summary>
    /// Carrega uma instância da classe com dados do SafeDataReader.
    /// </summary>
    /// <param name="dr">Recebe o registro do DataReader enviado pela conexão.</param>
    private void Fetch(SafeDataReader dr)
    {
      // Carrega os dados para o objeto
      FetchObject(dr);
      // Carrega os dados dos objetos filhos
      FetchChildren(dr);
    }

    #region Métodos de Fetch

    /// <summary>
    /// Carrega os campos da classe através dos dados retornados pelo SafeDataReader.
    /// </summary>
    /// <param name="dr">Recebe o registro do DataReader enviado pela conexão.</param>
    private void FetchObject(SafeDataReader dr)
    {
      try
      {
        _id = dr.GetGuid("Id");
        _servicoNumero = dr.GetString("ServicoNumero");
        _sistemaRemoto = dr.GetString("SistemaRemoto");
        _servicoTipo = dr.GetString("ServicoTipo");
        _unidadeOrganizacionalId = dr.GetGuid("UnidadeOrganizacionalId");
        _usuario = dr.GetString("Usuario");
        _notaFiscalIntegrado = dr.GetBoolean("NotaFiscalIntegrado");
        _notaFiscalIntegradoDataHora =
          dr.GetSmartDate("NotaFiscalIntegradoDataHora", _notaFiscalIntegradoDataHora.EmptyIsMin, DateTimeKind.Local);
        _servicoIntegrado = dr.GetBoolean("ServicoIntegrado");
        _servicoIntegradoDataHora =
          dr.GetSmartDate("ServicoIntegradoDataHora", _servicoIntegradoDataHora.EmptyIsMin, DateTimeKind.Local);
        _servicoIntegradoIdentificador = dr.GetString("ServicoIntegradoIdentificador");
        _tentativaEnvioNumero = dr.GetInt32("TentativaEnvioNumero");
        _ultimaTentativaDataHora =
          dr.GetSmartDate("UltimaTentativaDataHora", _ultimaTentativaDataHora.EmptyIsMin, DateTimeKind.Local);
        _ultimoMotivoErro = dr.GetString("UltimoMotivoErro");
        _incluidoDataHora =
          dr.GetSmartDate("IncluidoDataHora", _incluidoDataHora.EmptyIsMin, DateTimeKind.Local);
        _ultimaAlteracaoDataHora =
          dr.GetSmartDate("UltimaAlteracaoDataHora", _ultimaAlteracaoDataHora.EmptyIsMin, DateTimeKind.Local);
      }
      catch (Exception ex)
      {
        throw new DataReaderException(ex);
      }
    }

    /// <summary>
    /// Prepara as propriedades dos objetos filhos com as informações da conexão.
    /// </summary>
    /// <param name="dr">Recebe o registro do DataReader enviado pela conexão.</param>
    private void FetchChildren(SafeDataReader dr)
    {
    }

    #endregion

    #endregion
  }
}
