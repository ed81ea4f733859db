using System;
using System.Data;
using Csla;
using CoreLibrary;
using Csla.Data;
using OtimizaCoreSF;
#if (!SILVERLIGHT)
using System.Data.SqlClient;
#endif

namespace SIV.Library.IntegradorErp
{
  /// <summary>
  /// Esta classe representa a busca de vários objetos do tipo ErpServicoViewChildInfo. Herança de ReadOnlyListBase (apenas leitura).
  /// </summary>
  [Serializable()]
  public class ErpServicoViewListInfo : ReadOnlyListBase<ErpServicoViewListInfo, ErpServicoViewChildInfo>,
                                       Csla.Core.IReportTotalRowCount
  {
    #region Campos

    private int _totalRowCount;

    #endregion

    #region Services

    /// <summary>
    ///  Método para receber o identificador singular do serviço.
    /// </summary>
    /// <param name="id">Recebe o identificador singular do serviço.</param>
    /// <returns>Retorna os dados do serviço.</returns>
    public static ErpServicoViewListInfo GetById(Guid id)
    {
      // Retorna os dados do serviço
      return Get(OtimizaCsla.FilterParser.Format("Id = '{0}'", id.ToString()));
    }

    /// <summary>
    ///  Método para receber a quantidade de registros do serviço.
    /// </summary>
    /// <param name="filter">Filtro.</param>
    /// <returns>Retorna a quantidade de registros do serviço.</returns>
    public static int GetCount(string filter)
    {
      GetCountCommand GetCountCommand =
        DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));
      return GetCountCommand.Count;
    }

    /// <summary>
    /// Retorna o identificador singular do serviço.
    /// </summary>
    /// <param name="filter">Filtro.</param>
    /// <returns>Retorna o identificador do serviço.</returns>
    public static Guid GetId(string filter)
    {
      GetIdCommand GetIdCommand =
        DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter));
      return GetIdCommand.Id;
    }

    /// <summary>
    /// Obtém uma lista contendo os dados dos serviços.
    /// </summary>
    /// <param name="filter">Filtro.</param>
    /// <returns>Retorna em lista os dados dos serviços.</returns>
    public static ErpServicoViewListInfo Get(string filter)
    {
      return Get(filter, String.Empty);
    }

    /// <summary>
    /// Obtém uma lista contendo os dados dos serviços.
    /// </summary>
    /// <param name="filter">Filtro.</param>
    /// <param name="sortOrder">Recebe a ordenação.</param>
    /// <returns>Retorna em lista os dados dos serviços.</returns>
    public static ErpServicoViewListInfo Get(string filter, string sortOrder)
    {
      return Get(filter, sortOrder, 0, 0);
    }

    /// <summary>
    /// Obtém uma lista contendo os dados dos serviços.
    /// </summary>
    /// <param name="filter">Filtro.</param>
    /// <param name="sortOrder">Recebe a ordenação.</param>
    /// <param name="rowStart">Registro que deve ser carregado primeiro.</param>
    /// <param name="rowEnd">Registro que deve ser carregado por último.</param>
    /// <returns>Retorna em lista os dados dos serviços.</returns>
    public static ErpServicoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
    {
      return DataPortal.Fetch<ErpServicoViewListInfo>(new FilterCriteria(filter, sortOrder,
                                                                         rowStart, rowEnd, true));
    }

    #endregion

    #region Fetch

    /// <summary>
    /// Recebe as informações da conexão e cria as instâncias dos objetos da classe.
    /// </summary>
    /// <param name="criteria">Filtro para o carregamento dos dados.</param>
    private void DataPortal_Fetch(FilterCriteria criteria)
    {
      RaiseListChangedEvents = false;
      IsReadOnly = false;

      using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection))
      {
        try
        {
          cn.Open();
        }
        catch (Exception ex)
        {
          // Caso o erro seja proveniente da falta de comunicação com o MSSQL
          // uma exceção de conexão é criada
          throw new DatabaseConnectionException(cn.SqlConnection, ex);
        }

        ExecuteFetch(cn, criteria);
      }

      IsReadOnly = true;
      RaiseListChangedEvents = true;
    }

    /// <summary>
    /// Executa o comando para buscar os dados dos objetos.
    /// </summary>
    /// <param name="cn">Representa uma conexão aberta no MSSQL.</param>
    /// <param name="criteria">Filtro para a pesquisa dos dados.</param>
    private void ExecuteFetch(OtmSqlConnection cn, FilterCriteria criteria)
    {
      // Filtro para a pesquisa
      string filter = String.Empty;
      if (criteria.Filter != String.Empty)
      {
        filter = " WHERE " + criteria.Filter;
      }

      // Ordenação para a pesquisa
      string sortOrder = String.Empty;
      if (criteria.SortOrder != String.Empty)
      {
        sortOrder = " ORDER BY " + criteria.SortOrder;
      }

      // String referência para o comando SQL
      string sql = String.Empty;
      if (criteria.RowEnd > 0)
      {
        if (criteria.RowStart == 1)
          sql = String.Format("SELECT TOP {0} * FROM dbo.IntegradorErp_Servicos_View WITH (NOLOCK) {1}{2}",
                              criteria.RowEnd,
                              filter,
                              sortOrder);
        else
          sql =
            String.Format(
              "SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.IntegradorErp_Servicos_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}",
              sortOrder != String.Empty ? sortOrder : " ORDER BY Id", filter, criteria.RowStart, criteria.RowEnd);
      }
      else
      {
        sql = String.Format("SELECT * FROM dbo.IntegradorErp_Servicos_View WITH (NOLOCK) {0}{1}",
                            filter,
                            sortOrder);
      }

      // Executa o comando SQL
      using (OtmSqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.Text;
        cm.CommandText = sql;

        using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
        {
          while (dr.Read())
          {
            Add(ErpServicoViewChildInfo.Get(dr));
          }
        }
      }

      _totalRowCount = Count;
      if (criteria.RowStart > 0 && criteria.RowEnd > 0 && criteria.RowStart != criteria.RowEnd)
      {
        if (criteria.RowEnd - criteria.RowStart + 1 == Count)
        {
          if (criteria.RetrieveTotalRowCount)
            _totalRowCount = GetCount(criteria.Filter);
        }
        else
        {
          _totalRowCount = Count + criteria.RowStart - 1;
        }
      }
    }

    #endregion

    #region Helpers

    /// <summary>
    /// Método para localizar na lista o serviço pelo identificador singular.
    /// </summary>
    /// <param name="id">Recebe o identificador singular do serviço.</param>
    public ErpServicoViewChildInfo FindBy(Guid id)
    {
      foreach (ErpServicoViewChildInfo c in this)
      {
        if (c.Id.Equals(id))
        {
          return c;
        }
      }
      throw new ArgumentException("Elemento não encontrado na lista");
    }

    /// <summary>
    /// Obtém uma lista ordenável com os serviços da lista.
    /// </summary>
    /// <returns>Retorna a lista ordenável dos serviços.</returns>
    public SortedBindingList<ErpServicoViewChildInfo> GetSortedList()
    {
      return new SortedBindingList<ErpServicoViewChildInfo>(this);
    }

    /// <summary>
    /// Construtor privado; as instâncias são criadas pelos métodos de fábrica.
    /// </summary>
    private ErpServicoViewListInfo() { }

    #endregion

    #region IReportTotalRowCount

    /// <summary>
    /// Propriedade que obtém a quantidade total de registros da pesquisa.
    /// </summary>
    public int TotalRowCount
    {
      get { return _totalRowCount; }
    }

    #endregion

    #region TryGet

    /// <summary>
    /// Método para a captura de exceções na tentativa de acessar uma lista de dados do serviço.
    /// </summary>
    /// <param name="filter">Filtro.</param>
    /// <param name="businessObject">Lista de serviços que será retornada.</param>
    /// <returns>Retorna uma mensagem de status da operação.</returns>
    public static Mensagem TryGet(string filter, out ErpServicoViewListInfo businessObject)
    {
      Mensagem mensagem = new Mensagem();
      businessObject = null;
      try
      {
        businessObject = Get(filter);
      }
      catch (Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }
      return mensagem;
    }

    /// <summary>
    /// Método para a captura de exceções na tentativa de acessar uma lista de dados do serviço.
    /// </summary>
    /// <param name="filter">Filtro.</param>
    /// <param name="sortOrder">Recebe a ordenação.</param>
    /// <param name="businessObject">Retorna uma lista de serviços.</param>
    /// <returns>Retorna uma mensagem de status da operação.</returns>
    public static Mensagem TryGet(string filter, string sortOrder, out ErpServicoViewListInfo businessObject)
    {
      Mensagem mensagem = new Mensagem();
      businessObject = null;
      try
      {
        businessObject = Get(filter, sortOrder);
      }
      catch (Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }
      return mensagem;
    }

    /// <summary>
    /// Método para a captura de exceções na tentativa de acessar uma lista de dados do serviço.
    /// </summary>
    /// <param name="filter">Filtro.</param>
    /// <param name="sortOrder">Recebe a ordenação.</param>
    /// <param name="rowStart">Registro que deve ser carregado primeiro.</param>
    /// <param name="rowEnd">Registro que deve ser carregado por último.</param>
    /// <param name="businessObject">Lista de serviços que será retornada.</param>
    /// <returns>Retorna uma mensagem de status da operação.</returns>
    public static Mensagem TryGet(string filter, string sortOrder,
                                  int rowStart, int rowEnd,
                                  out ErpServicoViewListInfo businessObject)
    {
      Mensagem mensagem = new Mensagem();
      businessObject = null;
      try
      {
        businessObject = Get(filter, sortOrder, rowStart, rowEnd);
      }
      catch (Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }
      return mensagem;
    }

    /// <summary>
    /// Método para a captura de exceções na tentativa de acessar uma lista de dados do serviço.
    /// </summary>
    /// <param name="id">Recebe o identificador singular do serviço.</param>
    /// <param name="businessObject">Lista de serviços que será retornada.</param>
    /// <returns>Retorna uma mensagem de status da operação.</returns>
    public static Mensagem TryGetById(Guid id, out ErpServicoViewListInfo businessObject)
    {
      Mensagem mensagem = new Mensagem();
      businessObject = null;
      try
      {
        businessObject = GetById(id);
      }
      catch (Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }
      return mensagem;
    }

    /// <summary>
    /// Método para a captura de exceções na tentativa de acessar a quantidade de dados do serviço.
    /// </summary>
    /// <param name="filter">Filtro.</param>
    /// <param name="count">Variável de referência passada por valor que será retornada.</param>
    /// <returns>Retorna uma mensagem de status da operação.</returns>
    public static Mensagem TryGetCount(string filter, out int count)
    {
      Mensagem mensagem = new Mensagem();
      count = 0;
      try
      {
        count = GetCount(filter);
      }
      catch (Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }
      return mensagem;
    }

    /// <summary>
    /// Método para a captura de exceções na tentativa de acessar os dados de um serviço que está pendente de integração.
    /// </summary>
    /// <param name="sistemaRemoto">Código do sistema que deseja verificar se há um serviço aguardando integração.</param>
    /// <param name="businessObject">Serviço que será retornado.</param>
    /// <returns>Retorna uma mensagem de status da operação.</returns>
    public static Mensagem TryGetByDadosPendentesIntegracao(FinanceiroLibrary.Lancamentos.LancamentoSistemasEnum sistemaRemoto,
                                                            out ErpServicoViewListInfo businessObject)
    {
      Mensagem mensagem = new Mensagem();
      businessObject = null;
      try
      {
        businessObject = Get(string.Format("SistemaRemoto = '{0}' AND ServicoIntegrado = 0", FinanceiroLibrary.Lancamentos.LancamentoSistemasListValue.GetCodigo(sistemaRemoto)),
                            "ServicoNumero ASC");
      }
      catch (Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }
      return mensagem;
    }

    /// <summary>
    /// Método para a captura de exceções na tentativa de acessar os dados de um serviço que está pendente de integração.
    /// </summary>
    /// <param name="sistemaRemoto">Código do sistema que deseja verificar se há um serviço aguardando integração.</param>
    /// <param name="unidadeOrganizacionalId">Identificador singular da unidade organizacional.</param>
    /// <param name="businessObject">Serviço que será retornado.</param>
    /// <returns>Retorna uma mensagem de status da operação.</returns>
    public static Mensagem TryGetByDadosPendentesIntegracao(FinanceiroLibrary.Lancamentos.LancamentoSistemasEnum sistemaRemoto,
                                                            Guid unidadeOrganizacionalId,
                                                            out ErpServicoViewListInfo businessObject)
    {
      Mensagem mensagem = new Mensagem();
      businessObject = null;
      try
      {
        businessObject = Get(string.Format("UnidadeOrganizacionalId = '{0}' AND SistemaRemoto = '{1}' AND ServicoIntegrado = 0", unidadeOrganizacionalId, FinanceiroLibrary.Lancamentos.LancamentoSistemasListValue.GetCodigo(sistemaRemoto)),
                            "ServicoNumero ASC");
      }
      catch (Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }
      return mensagem;
    }

    /// <summary>
    /// Método para a captura de exceções na tentativa de acessar os dados de um serviço que está pendente de integração.
    /// </summary>
    /// <param name="sistemaRemoto">Código do sistema que deseja verificar se há um serviço aguardando integração.</param>
    /// <param name="servicoNumero">Número do serviço</param>
    /// <param name="businessObject">Serviço que será retornado.</param>
    /// <returns>Retorna uma mensagem de status da operação.</returns>
    public static Mensagem TryGetByServicoPendenteIntegracao(FinanceiroLibrary.Lancamentos.LancamentoSistemasEnum sistemaRemoto,
                                                             string servicoNumero,
                                                            out ErpServicoViewListInfo businessObject)
    {
      Mensagem mensagem = new Mensagem();
      businessObject = null;
      try
      {
        businessObject = Get(string.Format("SistemaRemoto = '{0}' AND ServicoNumero = '{1}' AND ServicoIntegrado = 0", FinanceiroLibrary.Lancamentos.LancamentoSistemasListValue.GetCodigo(sistemaRemoto), (servicoNumero ?? String.Empty).Replace("'", "''")),
                            "ServicoNumero ASC");
      }
      catch (Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }
      return mensagem;
    }

    /// <summary>
    /// Método para a captura de exceções na tentativa de acessar os dados de um serviço que está pendente de integração.
    /// </summary>
    /// <param name="sistemaRemoto">Código do sistema que deseja verificar se há um serviço aguardando integração.</param>
    /// <param name="unidadeOrganizacionalId">Identificador singular da unidade organizacional.</param>
    /// <param name="servicoNumero">Número do serviço</param>
    /// <param name="businessObject">Serviço que será retornado.</param>
    /// <returns>Retorna uma mensagem de status da operação.</returns>
    public static Mensagem TryGetByServicoPendenteIntegracao(FinanceiroLibrary.Lancamentos.LancamentoSistemasEnum sistemaRemoto,
                                                             Guid unidadeOrganizacionalId, string servicoNumero,
                                                            out ErpServicoViewListInfo businessObject)
    {
      Mensagem mensagem = new Mensagem();
      businessObject = null;
      try
      {
        businessObject = Get(string.Format("UnidadeOrganizacionalId = '{0}' AND SistemaRemoto = '{1}' AND ServicoNumero = '{2}' AND ServicoIntegrado = 0", unidadeOrganizacionalId, FinanceiroLibrary.Lancamentos.LancamentoSistemasListValue.GetCodigo(sistemaRemoto), (servicoNumero ?? String.Empty).Replace("'", "''")),
                            "ServicoNumero ASC");
      }
      catch (Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }
      return mensagem;
    }

    /// <summary>
    /// Método para a captura de exceções na tentativa de acessar os dados de todos serviços que está pendente de integração.
    /// </summary>
    /// <param name="businessObject">Serviço que será retornado.</param>
    /// <returns>Retorna uma mensagem de status da operação.</returns>
    public static Mensagem TryGetByTodosServicosPendenteIntegracao(out ErpServicoViewListInfo businessObject)
    {
      Mensagem mensagem = new Mensagem();
      businessObject = null;
      try
      {
        businessObject = Get("ServicoIntegrado = 0",
                            "SistemaRemoto ASC, UnidadeOrganizacionalId ASC, ServicoNumero ASC");
      }
      catch (Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }
      return mensagem;
    }

    /// <summary>
    /// Método para a captura de exceções na tentativa de acessar os dados de todos serviços que está pendente de integração.
    /// </summary>
    /// <param name="unidadeOrganizacionalId">Identificador singular da unidade organizacional.</param>
    /// <param name="businessObject">Serviço que será retornado.</param>
    /// <returns>Retorna uma mensagem de status da operação.</returns>
    public static Mensagem TryGetByTodosServicosPendenteIntegracao(Guid unidadeOrganizacionalId, out ErpServicoViewListInfo businessObject)
    {
      Mensagem mensagem = new Mensagem();
      businessObject = null;
      try
      {
        businessObject = Get(string.Format("UnidadeOrganizacionalId = '{0}' AND ServicoIntegrado = 0", unidadeOrganizacionalId),
                            "SistemaRemoto ASC, UnidadeOrganizacionalId ASC, ServicoNumero ASC");
      }
      catch (Exception ex)
      {
        OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }
      return mensagem;
    }

    #endregion

    #region Classes Privadas

    #region FilterCriteria

    /// <summary>
    /// Classe privada com os filtros para a pesquisa na lista de serviços.
    /// </summary>
    [Serializable()]
    private class FilterCriteria
    {
      public string Filter = String.Empty;
      public string SortOrder = String.Empty;
      public int RowStart;
      public int RowEnd;
      public bool RetrieveTotalRowCount;

      /// <summary>
      /// Construtor que usa os parâmetros para criar os filtros.
      /// </summary>
      /// <param name="filter">Filtro.</param>
      /// <param name="sortOrder">Recebe a ordenação.</param>
      /// <param name="rowStart">Registro que deve ser carregado primeiro.</param>
      /// <param name="rowEnd">Registro que deve ser carregado por último.</param>
      /// <param name="retrieveTotalRowCount">Flag para definir se é necessário obter o total dos registros do serviço.</param>
      public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd,
                            bool retrieveTotalRowCount)
      {
        Filter = filter;
        SortOrder = sortOrder;
        RowStart = rowStart;
        RowEnd = rowEnd;
        RetrieveTotalRowCount = retrieveTotalRowCount;
      }
    }

    #endregion

    #region GetCount

    /// <summary>
    /// Classe com o comando de atividades COUNT do MSSQL.
    /// </summary>
    [Serializable()]
    private class GetCountCommand : CommandBase
    {
      #region Campos

      int _count;

      #endregion

      #region Propriedades

      /// <summary>
      /// Propriedade que obtém a quantidade de registros da tabela.
      /// </summary>
      public int Count
      {
        get { return _count; }
      }

      #endregion

      #region Construtores

      private string _filter = String.Empty;

      public GetCountCommand(string filter)
      {
        _filter = filter;
      }

      #endregion

      #region DataPortal_Execute

      /// <summary>
      /// Executa o comando MSSQL solicitado.
      /// </summary>
      protected override void DataPortal_Execute()
      {
        using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection))
        {
          try
          {
            cn.Open();
          }
          catch (Exception ex)
          {
            // Caso o erro seja proveniente da falta de comunicação com o MSSQL
            // uma exceção de conexão é criada
            throw new DatabaseConnectionException(cn.SqlConnection, ex);
          }

          using (OtmSqlCommand cm = cn.CreateCommand())
          {
            string sql = "SELECT count(*) FROM dbo.IntegradorErp_Servicos_View WITH (NOLOCK)";

            if (_filter != String.Empty)
            {
              sql += " WHERE " + _filter;
            }

            cm.CommandType = CommandType.Text;
            cm.CommandText = sql;
            object result = cm.ExecuteScalar();
            if (result != null)
            {
              _count = (int)result;
            }
          }
        }
      }

      #endregion
    }

    #endregion

    #region GetId

    /// <summary>
    /// Classe do comando de atividades GET do MSSQL para ser executado por um objeto DataPortal.
    /// </summary>
    [Serializable()]
    private class GetIdCommand : CommandBase
    {
      #region Campos

      Guid _id = Guid.Empty;
      string _filter;

      #endregion

      #region Propriedades

      /// <summary>
      /// Propriedade que obtém o identificador do serviço.
      /// </summary>
      public Guid Id
      {
        get { return _id; }
      }

      #endregion

      #region Construtores

      /// <summary>
      /// Construtor que passa o valor do filtro para utilização na classe GetIdCommand.
      /// </summary>
      /// <param name="filter">Filtro.</param>
      public GetIdCommand(string filter)
      {
        _filter = filter;
      }

      #endregion

      #region DataPortal_Execute

      /// <summary>
      /// Executa o comando MSSQL solicitado.
      /// </summary>
      protected override void DataPortal_Execute()
      {
        using (OtmSqlConnection cn = new OtmSqlConnection(Database.MELMELINConnection))
        {
          try
          {
            cn.Open();
          }
          catch (Exception ex)
          {
            // Caso o erro seja proveniente da falta de comunicação com o MSSQL
            // uma exceção de conexão é criada
            throw new DatabaseConnectionException(cn.SqlConnection, ex);
          }

          using (OtmSqlCommand cm = cn.CreateCommand())
          {
            string sql = "SELECT Id FROM dbo.IntegradorErp_Servicos_View WITH (NOLOCK)";

            if (_filter != String.Empty)
            {
              sql += " WHERE " + _filter;
            }

            cm.CommandType = CommandType.Text;
            cm.CommandText = sql;
            object result = cm.ExecuteScalar();
            if (result != null)
            {
              _id = (Guid)result;
            }
          }
        }
      }

      #endregion
    }

    #endregion

    #endregion
  }
}
