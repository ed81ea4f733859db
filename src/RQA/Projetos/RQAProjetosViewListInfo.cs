namespace SIV.Library.RQA.Projetos
{
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Data.SqlClient;
  using Csla;
  using Csla.Data;
  using OtimizaCsla;

  /// <summary>
  /// Tela de consulta para a classe RQAProjetosViewListInfo e seus filhos.<br/>
  /// Esta classe é composta pelo root object RQAProjetosViewListInfo que tem como filhos os objetos RQAProjetosViewChildInfo.<br/>
  /// </summary>
  [Serializable()]
  public class RQAProjetosViewListInfo : ReadOnlyListBase<RQAProjetosViewListInfo, RQAProjetosViewChildInfo>, Csla.Core.IReportTotalRowCount
  {

    #region Propriedades de Negócio

    //propriedade que armazena o total de registros filtrados
    private int _totalRowCount;

    public int TotalRowCount
    {
      get { return _totalRowCount; }
    }

    #endregion

    #region Construtor

    [Serializable()]
    private class FilterCriteria
    {
      public string Filter = string.Empty;
      public string SortOrder = string.Empty;
      public int RowStart;
      public int RowEnd;
      public bool RetrieveTotalRowCount;

      public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
      {
        Filter = filter;
        SortOrder = sortOrder;
        RowStart = rowStart;
        RowEnd = rowEnd;
        RetrieveTotalRowCount = retrieveTotalRowCount;
      }
    }

    //construtor privado
    //obrigando a chamar as opções atráves dos métodos implementados
    private RQAProjetosViewListInfo()
    {
        /* require use of factory methods */
    }

    #endregion

    #region Métodos de Fábrica

    #region Get

    /// <summary>
    /// Método responsável por retornar todos os registros existentes na base de dados.
    /// </summary>
    public static RQAProjetosViewListInfo Get(string filter)
    {
      return Get(filter, string.Empty);
    }

    public static RQAProjetosViewListInfo Get(string filter, string sortOrder)
    {
      return Get(filter, sortOrder, 0, 0);
    }

    public static RQAProjetosViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
    {
      return DataPortal.Fetch<RQAProjetosViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
    }

    /// <summary>
    /// Método responsável por retornar uma lista do typo RQAProjetosViewChildInfo.<br/>
    /// a partir da propriedade NomeIdentificacaoRapida.
    /// </summary>
    public static RQAProjetosViewListInfo GetByNomeIdentificacaoRapida(string nomeIdentificacaoRapida)
    {
      return Get(FilterParser.Format("NomeIdentificacaoRapida = '{0}'", nomeIdentificacaoRapida));
    }

    public static string GetNomeIdentificacaoRapida(string filter)
    {
      GetNomeIdentificacaoRapidaCommand command = DataPortal.Execute<GetNomeIdentificacaoRapidaCommand>(new GetNomeIdentificacaoRapidaCommand(filter));
      return command.NomeIdentificacaoRapida;
    }

    /// <summary>
    /// TryGet
    /// Método responsável por atualizar uma lista de classes do tipo RQAProjetosViewChildInfo.<br/>
    /// a partir de uma string de busca.
    /// </summary>
    public static OtimizaCoreSF.Mensagem TryGet(string filter, out RQAProjetosViewListInfo businessObject)
    {
        OtimizaCoreSF.Mensagem res = new OtimizaCoreSF.Mensagem();
        businessObject = null;
        try
        {
          businessObject =  RQAProjetosViewListInfo.Get(filter);
        }
        catch(System.Exception ex)
        {
            OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex,ref res);
        }
        return res;
    }

    /// <summary>
    /// TryGet
    /// Método responsável por atualizar uma lista de classes do tipo RQAProjetosViewChildInfo.<br/>
    /// a partir de uma string de busca.
    /// </summary>
    public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, out RQAProjetosViewListInfo businessObject)
    {
        OtimizaCoreSF.Mensagem res = new OtimizaCoreSF.Mensagem();
        businessObject = null;
        try
        {
          businessObject =  RQAProjetosViewListInfo.Get(filter, sortOrder);
        }
        catch(System.Exception ex)
        {
            OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex,ref res);
        }
        return res;
    }

    /// <summary>
    /// TryGet
    /// Método responsável por atualizar uma lista de classes do tipo RQAProjetosViewChildInfo.<br/>
    /// a partir de uma string de busca.
    /// </summary>
    public static OtimizaCoreSF.Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out RQAProjetosViewListInfo businessObject)
    {
        OtimizaCoreSF.Mensagem res = new OtimizaCoreSF.Mensagem();
        businessObject = null;
        try
        {
          businessObject =  RQAProjetosViewListInfo.Get(filter, sortOrder, rowStart, rowEnd);
        }
        catch(System.Exception ex)
        {
            OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex,ref res);
        }
        return res;
    }

    /// <summary>
    /// TryGetByNomeIdentificacaoRapida
    /// Método responsável por retornar uma lista do tipo RQAProjetosViewChildInfo.<br/>
    /// a partir da propriedade NomeIdentificacaoRapida.
    /// </summary>
    public static OtimizaCoreSF.Mensagem TryGetByNomeIdentificacaoRapida(string nomeIdentificacaoRapida, out RQAProjetosViewListInfo businessObject)
    {
        OtimizaCoreSF.Mensagem res = new OtimizaCoreSF.Mensagem();
        businessObject = null;
        try
        {
          businessObject =  RQAProjetosViewListInfo.GetByNomeIdentificacaoRapida(nomeIdentificacaoRapida);
        }
        catch(System.Exception ex)
        {
            OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex,ref res);
        }
        return res;
    }

    /// <summary>
    /// TryGetCount
    /// Método responsável por retornar o número de linhas filtradas.
    /// </summary>
    public static OtimizaCoreSF.Mensagem TryGetCount(string filter, out int count)
    {
        OtimizaCoreSF.Mensagem res = new OtimizaCoreSF.Mensagem();
        count = 0;
        try
        {
          count =  RQAProjetosViewListInfo.GetCount(filter);
        }
        catch(System.Exception ex)
        {
            OtimizaCoreSF.ExceptionHandlerBlock.CatchGetBlock(ex,ref res);
        }
        return res;
    }

    #endregion
    #region GetSortedList

    /// <summary>
    /// Método responsável por retornar uma lista ordenada e tipada da classe RQAProjetosViewListInfo.
    /// </summary>
    public SortedBindingList<RQAProjetosViewChildInfo> GetSortedList()
    {
      return new SortedBindingList<RQAProjetosViewChildInfo>(this);
    }

    #endregion

    #region GetCount

    /// <summary>
    /// Método responsável por retornar o número de registros existentes na base de dados.
    /// </summary>
    public static int GetCount(string filter)
    {
      GetCountCommand command = DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));
      return command.Count;
    }

    #endregion

    #region Nested classes

    /// <summary>
    /// GetCountCommand
    /// Construtor privado da classe GetCountCommand
    /// </summary>
    [Serializable()]
    private class GetCountCommand : CommandBase
    {
      private string _filter = string.Empty;

      //propriedade que define o número de registros existentes na base de dados
      private int _count;
      public int Count
      {
        get { return _count; }
      }

      //construtores privados
      public GetCountCommand(string filter)
      {
        _filter = filter;
      }

      protected override void DataPortal_Execute()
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
          using (SqlCommand cm = cn.CreateCommand())
          {
            string sql = "SELECT count(*) FROM dbo.RQA_Projetos_View WITH (NOLOCK)";
            if (_filter != string.Empty)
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
    }

    /// <summary>
    /// GetNomeIdentificacaoRapidaCommand
    /// Construtor privado da classe GetNomeIdentificacaoRapidaCommand
    /// </summary>
    [Serializable()]
    private class GetNomeIdentificacaoRapidaCommand : CommandBase
    {
      //filtro
      private string _filter;

      //propriedade de retorno
      public string NomeIdentificacaoRapida
      {
        get { return _nomeIdentificacaoRapida; }
      }
      private string _nomeIdentificacaoRapida = string.Empty;

      public GetNomeIdentificacaoRapidaCommand(string filter)
      {
        _filter = filter;
      }

      protected override void DataPortal_Execute()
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
          using (SqlCommand cm = cn.CreateCommand())
          {
            string sql = "SELECT NomeIdentificacaoRapida FROM dbo.RQA_Projetos_View WITH (NOLOCK)";
            if (_filter != string.Empty)
            {
              sql += " WHERE " + _filter;
            }
            cm.CommandType = CommandType.Text;
            cm.CommandText = sql;

            object result = cm.ExecuteScalar();
            if (result != null)
            {
              _nomeIdentificacaoRapida = (string)result;
            }
          }
        }
      }
    }

    #endregion

    #endregion

    #region Exists, Contains, Find

    /// <summary>
    /// FindBy localiza um objeto RQAProjetosViewChildInfo
    /// na coleção.
    /// </summary>
    /// <returns>O objeto RQAProjetosViewChildInfo se ele existir na coleção; caso contrário lança ArgumentException.</returns>
    public RQAProjetosViewChildInfo FindBy(string nomeIdentificacaoRapida)
    {
      foreach (RQAProjetosViewChildInfo item in this)
      {
          if (item.NomeIdentificacaoRapida.Equals(nomeIdentificacaoRapida))
          {
              return item;
          }
      }
      throw new ArgumentException("Elemento não encontrado na lista");
    }

    /// <summary>
    /// Contains determina se um objeto RQAProjetosViewChildInfo existe
    /// na coleção, sem diferenciar maiúsculas de minúsculas.
    /// </summary>
    /// <returns>true se o objeto existir na coleção, caso contrário false.</returns>
    public bool Contains(string nomeIdentificacaoRapida)
    {
      foreach (RQAProjetosViewChildInfo item in this)
      {
          if (item.NomeIdentificacaoRapida.ToUpper().Equals(nomeIdentificacaoRapida.ToUpper()))
              return true;
      }
      return false;
    }

    #endregion

    #region Métodos Auxiliares

    /// <summary>
    /// ObterlistaNomeIdentificacao
    /// Este método foi implementado para obter uma lista de string para ser usada em uma busca rápida
    /// </summary>
    /// <returns>retorna a lista string</returns>
    public List<string> ObterListaNomeIdentificacao()
    {
        List<string> retorno = new List<string>();
        foreach (RQAProjetosViewChildInfo item in this)
        {
            retorno.Add(item.NomeIdentificacaoRapida);
        }
        return retorno;
    }

    #endregion

    #region Camada de Acesso a Dados

    private void DataPortal_Fetch(FilterCriteria criteria)
    {
      RaiseListChangedEvents = false;
      IsReadOnly = false;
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
      IsReadOnly = true;
      RaiseListChangedEvents = true;
    }

    private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
    {
      string where = string.Empty;
      if (criteria.Filter != string.Empty)
      {
        where = " WHERE " + criteria.Filter;
      }
      string orderBy = string.Empty;
      if (criteria.SortOrder != string.Empty)
      {
        orderBy = " ORDER BY " + criteria.SortOrder;
      }
      string sql = string.Empty;
      if (criteria.RowEnd > 0)
      {
        if (criteria.RowStart == 1)
        {
          sql = string.Format("SELECT TOP {0} * FROM dbo.RQA_Projetos_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, where, orderBy);
        }
        else
        {
          sql = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.RQA_Projetos_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", orderBy != string.Empty ? orderBy : " ORDER BY (SELECT NULL)", where, criteria.RowStart, criteria.RowEnd);
        }
      }
      else
      {
        sql = string.Format("SELECT * FROM dbo.RQA_Projetos_View WITH (NOLOCK) {0}{1}", where, orderBy);
      }

      using (SqlCommand cm = cn.CreateCommand())
      {
        cm.CommandType = CommandType.Text;
        cm.CommandText = sql;
        using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
        {
          while (dr.Read())
          {
            Add(RQAProjetosViewChildInfo.Get(dr));
          }
        }
      }

      if (criteria.RowEnd > 0)
      {
        if (criteria.RetrieveTotalRowCount)
        {
          _totalRowCount = GetCount(criteria.Filter);
        }
      }
      else
      {
        _totalRowCount = Count;
      }
    }

    #endregion

  }
}
