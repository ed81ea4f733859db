/*
 * Loads rows of the database view dbo.ViewFotoManual into a read-only list of photo records and
 * turns those photos into byte arrays for reports. The static Get overloads pack filter, sort and
 * row window into a FilterCriteria and send it through the CSLA data portal. There
 * DataPortal_Fetch opens the connection and ExecuteFetch builds the SELECT text and adds one child
 * per reader row. Two private commands run scalar queries for a single Id and for a row count; the
 * count also fills TotalRowCount after a paged fetch. The TryGet wrappers catch every exception
 * into a Mensagem, leaving the out value at null or zero.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Core;
using Csla.Data;

using OtimizaCoreSF;

namespace SIV.Library.Fotos.Laudo
{
  /// <summary>
  /// One immutable row of the view, created only through Get from a reader already positioned on a
  /// row; FetchObject reads every field, and nothing changes them afterwards.
  /// </summary>
  [Serializable()]
  public class FotoManualViewChildInfo :
    ReadOnlyBase<FotoManualViewChildInfo>
  {
    #region Variáveis de Instância

    private int _id = 0;

    private int _inspecaoId = 0;

    private int _fotoTipoId = 0;

    private string _descricao = string.Empty;

    private string _nome = string.Empty;

    private string _imagemTipo = string.Empty;

    private string _subPasta = string.Empty;

    private int _largura = 0;

    private int _altura = 0;

    private bool _imagemTarjada = false;

    /// <summary>
    /// The true argument makes an empty date count as the minimum value, and FetchObject passes
    /// that same setting back when it reads the column, so a NULL date stays empty.
    /// </summary>
    private SmartDate _inclusaoDataHora = new SmartDate(true);

    /// <summary>
    /// Starts as an empty array so RegistroVersao does not return null on an object that has not
    /// been fetched; FetchObject replaces it with the row's value.
    /// </summary>
    private byte[] _registroVersao = new byte[] { };

    private bool _fotoCI;

    private bool _fotoCIDianteira;

    private bool _fotoChassi;

    private Guid _arquivoStorageId = Guid.Empty;

    private int _posicao;

    private int _fotoCorrigidaId = 0;

    private bool _fotoCorrigida;

    #endregion

    #region Propriedades

    /// <summary>
    /// Marks Id as the primary key (not an identity column) for data-binding designers; GetIdValue
    /// returns the same field.
    /// </summary>
    [System.ComponentModel.DataObjectField(true, false)]
    public int Id
    {
      get { return _id; }
    }

    public int InspecaoId
    {
      get { return _inspecaoId; }
    }

    public int FotoTipoId
    {
      get { return _fotoTipoId; }
    }

    public string Descricao
    {
      get { return _descricao; }
    }

    public string Nome
    {
      get { return _nome; }
    }

    public string ImagemTipo
    {
      get { return _imagemTipo; }
    }

    public string SubPasta
    {
      get { return _subPasta; }
    }

    public int Largura
    {
      get { return _largura; }
    }

    public int Altura
    {
      get { return _altura; }
    }

    public bool ImagemTarjada
    {
      get { return _imagemTarjada; }
    }

    public DateTime InclusaoDataHora
    {
      // For an empty date this returns DateTime.MinValue, because the field treats empty as the
      // minimum; InclusaoDataHoraString gives an empty string in that case.
      get { return _inclusaoDataHora.Date; }
    }

    public string InclusaoDataHoraString
    {
      get { return _inclusaoDataHora.Text; }
    }

    public byte[] RegistroVersao
    {
      get { return _registroVersao; }
    }

    public bool FotoCI
    {
      get { return _fotoCI; }
    }

    public bool FotoCIDianteira
    {
      get { return _fotoCIDianteira; }
    }

    public bool FotoChassi
    {
      get { return _fotoChassi; }
    }

    public Guid ArquivoStorageId
    {
      get { return _arquivoStorageId; }
    }

    public byte[] Imagem
    {
      get
      {
        try
        {
          // The subfolder is joined straight onto the file name with no separator, so a non-empty
          // SubPasta must end with its own backslash: base "D:\Fotos", SubPasta "lote1\", Nome
          // "a.jpg" give "D:\Fotos\lote1\a.jpg". Each read of this property loads the file from
          // disk again.
          var p = Parametros.ParametrosOperacionais.Instance.PastaFotosLaudo + @"\" + _subPasta + _nome;

          return Otimiza.Utils.ImageUtil.GetArrayFrom(Otimiza.Utils.ImageUtil.FromFile(p));
        }
        catch
        {
          // qualquer exceção não precisamos dar nenhum detalhe porque do contrário poderá ocorrer um loop
          // por exemplo: ao se tentar recuperar a imagem no bdw para gerar o log no nosso erro o mesmo não consegue recuperar
          // pelo fato de estar dando erro, então ele continua recuperando o erro.
          return null;
        }
      }
    }

    /// <summary>
    /// Identifica a posição que o item se encontra.
    /// </summary>
    public int Posicao
    {
      get { return _posicao; }
    }

    /// <summary>
    /// Identifica o ID da foto que essa foto corrigiu caso a mesma seja uma foto de correção.
    /// </summary>
    public int FotoCorrigidaId
    {
      get { return _fotoCorrigidaId; }
    }

    /// <summary>
    /// Indica se a foto foi corrigida pela foto da Base.Fipe ou Nova Foto (baseada no novo modelo da foto).
    /// </summary>
    public bool FotoCorrigida
    {
      get { return _fotoCorrigida; }
    }

    public string Hash
    {
      get { return _hash; }
    }

    #endregion

    /// <summary>
    /// Returns the value of the object's Id property.
    /// </summary>
    protected override object GetIdValue()
    {
      return _id;
    }

    /// <summary>
    /// Reads only the row the reader is on now; the caller's loop moves the reader forward.
    /// </summary>
    internal static FotoManualViewChildInfo Get(SafeDataReader dr)
    {
      return new FotoManualViewChildInfo(dr);
    }

    #region Nao Metadata

    /// <summary>
    /// Filled from the "Hash" column in FetchObject and exposed through Hash.
    /// </summary>
    private string _hash = string.Empty;

    /// <summary>
    /// Método de recuperação da foto.
    /// </summary>
    public byte[] ObterImagem(string caminhoRelativo)
    {
      // Same path rule as Imagem: base folder, a backslash, then SubPasta and Nome joined with
      // nothing between them.
      var path = string.Format("{0}\\{1}{2}", caminhoRelativo, _subPasta, _nome);
      // FileMode.Open needs the file to exist already; a missing file throws instead of giving
      // null.
      var fotoAbrir =  new System.IO.FileStream(path, System.IO.FileMode.Open);
      var retorno = Otimiza.Utils.ImageUtil.GetArrayFrom(Otimiza.Utils.ImageUtil.FromStream(fotoAbrir));
      fotoAbrir.Flush();
      fotoAbrir.Close();

      return retorno;
    }
    
    #endregion

    private FotoManualViewChildInfo(SafeDataReader dr)
    {
      Fetch(dr);
    }

    /// <summary>
    /// Columns load first and children second; FetchChildren is empty, so the row's columns are all
    /// the state this object has.
    /// </summary>
    private void Fetch(SafeDataReader dr)
    {
      // Carrega todas as informações da lista
      FetchObject(dr);

      // Carrega informações dos objetos filhos (se existirem)
      FetchChildren(dr);
    }

    private void FetchObject(SafeDataReader dr)
    {
      try
      {
        // Every column named here must be in the view's result. The typed SafeDataReader getters
        // turn a NULL into 0, empty string, false or Guid.Empty. Any read error is wrapped in
        // DataReaderException below.
        _id = dr.GetInt32("Id");
        _inspecaoId = dr.GetInt32("InspecaoId");
        _fotoTipoId = dr.GetInt32("FotoTipoId");
        _descricao = dr.GetString("Descricao");
        _nome = dr.GetString("Nome");
        _imagemTipo = dr.GetString("ImagemTipo");
        _subPasta = dr.GetString("SubPasta");
        _largura = dr.GetInt32("Largura");
        _altura = dr.GetInt32("Altura");
        _imagemTarjada = dr.GetBoolean("ImagemTarjada");
        _inclusaoDataHora = dr.GetSmartDate("InclusaoDataHora", _inclusaoDataHora.EmptyIsMin, DateTimeKind.Local);
        // Read through the indexer, not a typed getter, so the value must be non-NULL binary;
        // otherwise the cast throws and the catch wraps it.
        _registroVersao = (byte[])dr["RegistroVersao"];
        _fotoCI = dr.GetBoolean("FotoCI");
        _fotoCIDianteira = dr.GetBoolean("FotoCIDianteira");
        _fotoChassi = dr.GetBoolean("FotoChassi");
        _arquivoStorageId = dr.GetGuid("ArquivoStorageId");
        _posicao = dr.GetInt32("Posicao");
        _fotoCorrigidaId = dr.GetInt32("FotoCorrigidaId");
        _fotoCorrigida = dr.GetBoolean("FotoCorrigida");
        _hash = dr.GetString("Hash");
      }
      catch (Exception ex)
      {
        throw new DataReaderException(ex);
      }
    }

    private void FetchChildren(SafeDataReader dr)
    {
    }
  }

  /// <summary>
  /// Read-only collection of the rows above. It also reports through IReportTotalRowCount how many
  /// rows match the filter, which can exceed Count when only one page was fetched.
  /// </summary>
  [Serializable()]
  public class FotoManualViewListInfo :
    ReadOnlyListBase<FotoManualViewListInfo, FotoManualViewChildInfo>, IReportTotalRowCount
  {
    #region Variaveis de Instancia

    /// <summary>
    /// After an unpaged fetch this equals Count; after a paged fetch it is the full matching count
    /// from GetCountCommand.
    /// </summary>
    private int _totalRowCount = 0;

    #endregion

    #region Factory Methods

    private FotoManualViewListInfo()
    { /* require use of factory methods */
    }

    public static FotoManualViewListInfo Get(string filter)
    {
      // An empty sort and a window of 0,0 mean every matching row, in the order the server returns
      // them.
      return Get(filter, string.Empty);
    }

    public static FotoManualViewListInfo Get(string filter, string sortOrder)
    {
      return Get(filter, sortOrder, 0, 0);
    }

    public static FotoManualViewListInfo Get(string filter,
                                         string sortOrder,
                                         int rowStart,
                                         int rowEnd)
    {
      // The sort text goes through FilterParser.Parse before it is stored, and that result is what
      // ExecuteFetch places after ORDER BY.
      var sort = OtimizaCsla.FilterParser.Parse(sortOrder);

      // The last argument is always true, so every paged fetch from here also runs the count
      // query.
      var criteria = new FilterCriteria(filter, sort, rowStart, rowEnd, true);

      return DataPortal.Fetch<FotoManualViewListInfo>(criteria);
    }

    public static FotoManualViewListInfo GetById(int id)
    {
      // Still returns a list; callers pick the row out with FindBy or the indexer.
      return Get(OtimizaCsla.FilterParser.Format("Id = {0}", id));
    }

    public static int GetId(string filter)
    {
      // ExecuteScalar yields the first column of the first row, so with several matches and no
      // ORDER BY the returned Id is whichever row comes first; with no match the result is 0.
      GetIdCommand cmd = DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter));
      return cmd.Id;
    }

    public static int GetCount(string filter)
    {
      GetCountCommand cmd = DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));
      return cmd.Count;
    }

    public SortedBindingList<FotoManualViewChildInfo> GetSortedList()
    {
      return new SortedBindingList<FotoManualViewChildInfo>(this);
    }

    private void DataPortal_Fetch(FilterCriteria criteria)
    {
      // ReadOnlyListBase refuses Add while IsReadOnly is true, so the flag is lowered only for the
      // load. List-changed events stay off so binders see no event per added row; both settings
      // are restored after ExecuteFetch.
      this.RaiseListChangedEvents = false;

      IsReadOnly = false;
      using (var cn = new SqlConnection(Database.MELMELINConnection))
      {
        try
        {
          cn.Open();
        }
        catch (Exception ex)
        {
          // Wraps any failure to open together with the connection, so callers see one exception
          // type for connection problems.
          throw new DatabaseConnectionException(cn, ex);
        }

        ExecuteFetch(cn, criteria);
      }
      IsReadOnly = true;
      this.RaiseListChangedEvents = true;
    }

    private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
    {
      string filterSql = string.Empty;

      // Caso a string seja vazia, usuario deseja retornar todos os registros
      if (criteria.Filter != string.Empty)
      {
        filterSql = " WHERE " + criteria.Filter;
      }

      string sortSql = string.Empty;

      if (criteria.SortOrder != string.Empty)
      {
        sortSql = " ORDER BY " + criteria.SortOrder;
      }

      string commandText;

      // A RowEnd above zero turns on paging and RowStart picks the query shape. RowStart 1 uses a
      // plain TOP RowEnd. Any other start numbers the rows with ROW_NUMBER and keeps those from
      // RowStart to RowEnd. For example, RowStart 11 and RowEnd 20 return rows numbered 11 to 20
      // in sort order.
      if (criteria.RowEnd > 0)
      {
        // paginacao
        if (criteria.RowStart == 1)
        {
          commandText = string.Format("SELECT TOP {0} * " +
                                      "FROM dbo.ViewFotoManual WITH (NOLOCK) {1}{2}",
                                      criteria.RowEnd, filterSql, sortSql);

        }
        else
        {

          // ROW_NUMBER needs an ORDER BY inside OVER, so with no sort the text ORDER BY (SELECT
          // NULL) is used, which numbers rows in no defined order. A RowStart of 0 also lands here
          // and yields rows 1 to RowEnd.
          commandText = string.Format("SELECT TOP {3} * " +
                                      "FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * " +
                                      "FROM dbo.ViewFotoManual WITH (NOLOCK) {1}) as Result " +
                                      "WHERE Row >= {2} AND Row <= {3}",
                                      sortSql != string.Empty ? sortSql : " ORDER BY (SELECT NULL)", filterSql, criteria.RowStart, criteria.RowEnd);

        }
      }
      else
      {
        // tudo
        commandText = string.Format("SELECT * " +
                                    "FROM dbo.ViewFotoManual WITH (NOLOCK) {0}{1}",
                                    filterSql, sortSql);
      }

      using (SqlCommand cmd = cn.CreateCommand())
      {
        cmd.CommandType = CommandType.Text;
        cmd.CommandText = commandText;

        using (var dr = new SafeDataReader(cmd.ExecuteReader()))
        {
          while (dr.Read())
          {
            // Each reader row becomes one child; the list order is the order the server returns.
            Add(FotoManualViewChildInfo.Get(dr));
          }
        }
      }

      // Paged fetches need a second query for the full total, because Count holds only the page;
      // an unpaged fetch already holds every matching row.
      if (criteria.RowEnd > 0)
      {
        if (criteria.RetrieveTotalRowCount)
        {
          _totalRowCount = GetCount(criteria.Filter);
        }
      }
      else
      {
        _totalRowCount = this.Count;
      }
    }

    /// <summary>
    /// Linear scan that returns the first row with this Id and throws ArgumentException when none
    /// matches.
    /// </summary>
    public FotoManualViewChildInfo FindBy(int id)
    {
      foreach (FotoManualViewChildInfo fotoManualView in this)
      {
        if (fotoManualView.Id.Equals(id))
          return fotoManualView;
      }

      throw new ArgumentException("Elemento não encontrado na lista");
    }

    /// <summary>
    /// Returns the first row of that photo type. It throws when absent, so callers that can't be
    /// sure should test Contains first, as Fill does.
    /// </summary>
    public FotoManualViewChildInfo FindByTipoImagemId(int tipoImagemId)
    {
      foreach (FotoManualViewChildInfo fotoManualView in this)
      {
        if (fotoManualView.FotoTipoId.Equals(tipoImagemId))
          return fotoManualView;
      }

      throw new ArgumentException("Elemento não encontrado na lista");
    }

    /// <summary>
    /// Despite its name this overload tests FotoTipoId, not Id, using the same match rule as
    /// FindByTipoImagemId.
    /// </summary>
    public bool Contains(int tipoImagemId)
    {
      foreach (FotoManualViewChildInfo fotoManualView in this)
      {
        if (fotoManualView.FotoTipoId.Equals(tipoImagemId))
          return true;
      }
      return false;
    }

    #endregion

    #region IReportTotalRowCount Members

    public int TotalRowCount
    {
      get { return _totalRowCount; }
    }

    #endregion

    #region Classes Internas

    /// <summary>
    /// Runs on the data portal through DataPortal.Execute and carries its result back in _id; it is
    /// Serializable so it can cross the portal.
    /// </summary>
    [Serializable()]
    private class GetIdCommand : CommandBase
    {
      private int _id;

      public int Id
      {
        get { return _id; }
      }

      private string _filter;

      public GetIdCommand(string filter)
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

          using (SqlCommand cmd = cn.CreateCommand())
          {
            string commandText = "SELECT Id FROM dbo.ViewFotoManual WITH (NOLOCK)";

            if (_filter != string.Empty)
              commandText += " WHERE " + _filter;

            cmd.CommandType = CommandType.Text;
            cmd.CommandText = commandText;

            object obj = cmd.ExecuteScalar();
            // ExecuteScalar returns null when no row matches, so _id keeps its default of 0.
            if (obj != null)
              _id = (int)obj;
          }
        }
      }
    }

    [Serializable()]
    private class GetCountCommand : CommandBase
    {
      private int _count;

      public int Count
      {
        get { return _count; }
      }

      private string _filter = string.Empty;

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

          using (SqlCommand cmd = cn.CreateCommand())
          {
            // count(*) always returns exactly one row, so with no match the result is 0, not null.
            string commandText = "SELECT count(*) FROM dbo.ViewFotoManual WITH (NOLOCK)";

            if (_filter != string.Empty)
            {
              commandText += " WHERE " + _filter;
            }

            cmd.CommandType = CommandType.Text;
            cmd.CommandText = commandText;

            object obj = cmd.ExecuteScalar();
            if (obj != null)
              _count = (int)obj;
          }
        }
      }
    }

    /// <summary>
    /// Carries the fetch parameters through the data portal to DataPortal_Fetch; it is Serializable
    /// so it can cross the portal.
    /// </summary>
    [Serializable()]
    private class FilterCriteria
    {
      public int RowStart;
      public int RowEnd;
      public bool RetrieveTotalRowCount;
      public string Filter = string.Empty;
      public string SortOrder = string.Empty;

      public FilterCriteria(string filter,
                            string sortOrder,
                            int rowStart,
                            int rowEnd,
                            bool retrieveTotalRowCount)
      {
        Filter = filter;
        SortOrder = sortOrder;
        RowStart = rowStart;
        RowEnd = rowEnd;
        RetrieveTotalRowCount = retrieveTotalRowCount;
      }
    }

    /// <summary>
    /// Every TryGet method follows this pattern: it sets the out value to null or zero first, calls
    /// the throwing method, and hands any exception to CatchGetBlock, which records it in the
    /// returned Mensagem.
    /// </summary>
    public static Mensagem TryGet(string filter,
      out FotoManualViewListInfo businessObject)
    {
      var mensagem = new Mensagem();
      businessObject = null;

      try
      {
        businessObject = Get(filter);
      }
      catch (Exception ex)
      {
        ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }

      return mensagem;
    }

    public static Mensagem TryGet(string filter, string sortOrder,
      out FotoManualViewListInfo businessObject)
    {
      var mensagem = new Mensagem();
      businessObject = null;

      try
      {
        businessObject = Get(filter, sortOrder);
      }
      catch (Exception ex)
      {
        ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }

      return mensagem;
    }

    public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd,
      out FotoManualViewListInfo businessObject)
    {
      var mensagem = new Mensagem();
      businessObject = null;

      try
      {
        businessObject = Get(filter, sortOrder, rowStart, rowEnd);
      }
      catch (Exception ex)
      {
        ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }

      return mensagem;
    }

    public static Mensagem TryGetById(int id, out FotoManualViewListInfo businessObject)
    {
      var mensagem = new Mensagem();
      businessObject = null;

      try
      {
        businessObject = GetById(id);
      }
      catch (Exception ex)
      {
        ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }

      return mensagem;
    }

    public static Mensagem TryGetCount(string filter, out int count)
    {
      var mensagem = new Mensagem();
      count = 0;

      try
      {
        count = GetCount(filter);
      }
      catch (Exception ex)
      {
        ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }

      return mensagem;
    }
    #endregion

    #region Metodos [Nao Gerados]

    /// <summary>
    /// Método de retorno das fotos utilizadas no acessibilidade.
    /// </summary>
    public static Mensagem TryGetFotoAcessibilidade(int inspecaoId, int fotoTipoId,
      out FotoManualViewListInfo businessObject)
    {
      var mensagem = new Mensagem();
      businessObject = null;

      try
      {
        // InspecaoId is written as a quoted literal here, so SQL Server converts it to match the
        // column.
        businessObject = Get(string.Format(" InspecaoId = '{0}' AND FotoTipoId = {1}", inspecaoId, fotoTipoId));
      }
      catch (Exception ex)
      {
        ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }

      return mensagem;
    }

    /// <summary>
    /// Método de retorno das fotos utilizadas no acessibilidade.
    /// </summary>
    public static Mensagem TryGetFotoAcessibilidadeOutros(int inspecaoId, string fotoDescricao,
      out FotoManualViewListInfo businessObject)
    {
      var mensagem = new Mensagem();
      businessObject = null;

      try
      {
        // The description's apostrophes are doubled so the text stays inside its SQL literal, and
        // a null description becomes an empty string; the two photo type ids are fixed at 19 and
        // 20.
        businessObject = Get(string.Format(" InspecaoId = '{0}' AND Descricao = '{1}' AND "
          + @"(FotoTipoId = {2} OR FotoTipoId = {3})", inspecaoId, (fotoDescricao ?? string.Empty).Replace("'", "''"),
          19, 20));
      }
      catch (Exception ex)
      {
        ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }

      return mensagem;
    }


    /// <summary>
    /// For each configured field this adds a byte-array column named config.Tipo to dataTable and
    /// stores the matching photo in dataRow, so dataRow must be a row of that table. Adding the
    /// same Tipo twice makes DataColumnCollection throw DuplicateNameException, so each table is
    /// filled once per configuration.
    /// </summary>
    public void Fill(ref DataTable dataTable, ref DataRow dataRow, SisLit.ProjetosImagens.ProjetoImagemViewListInfo configuracaoCampos, FotoViewListInfo listaFotosProcesso, string caminhoRelativo)
    {
      foreach (var config in configuracaoCampos)
      {
        byte[] myImage = null;

        // A non-zero location takes the first process photo with that location. A zero location,
        // or a null process list, falls to the else branch, which looks the photo up in this list
        // by FotoTipoId equal to config.Id.
        if ((int)config.LocalizacaoFotoMPI != 0 && listaFotosProcesso != null)
        {
          foreach (var fotoProcesso in listaFotosProcesso)
          {
            if ((int)fotoProcesso.FotoLocalizacaoId == (int)config.LocalizacaoFotoMPI)
            {
              myImage = fotoProcesso.ObterFoto();
              break;
            }
          }
        }
        else
        {
          if (Contains(config.Id))
          {
            // The Contains check keeps FindByTipoImagemId from throwing, but ObterImagem can still
            // throw if the file under caminhoRelativo is missing.
            myImage = FindByTipoImagemId(config.Id).ObterImagem(caminhoRelativo);
          }
        }

        var dataColumn = new DataColumn(config.Tipo, typeof(System.Byte[]));
        dataTable.Columns.Add(dataColumn);
        // When no photo was found the column is still added and the cell keeps its DBNull value.
        if (myImage != null)
        {
          dataRow[dataTable.Columns.IndexOf(dataColumn)] = myImage;
        }
      }
    }

    /// <summary>
    /// Retorna as fotos de uma certa inspecao. Exceto as informações adicionais.
    /// </summary>
    public static Mensagem TryGetFotosByInspecao(int inspecaoId, out FotoManualViewListInfo businessObject)
    {
      var mensagem = new Mensagem();
      businessObject = null;

      try
      {
        // Keeps rows whose FotoCorrigida is false or NULL and drops those marked true, unlike
        // TryGetTodasFotosByInspecao, which keeps every row of the inspection.
        businessObject = Get(string.Format("InspecaoId = {0} AND (FotoCorrigida = 0 OR FotoCorrigida IS NULL)", inspecaoId));
      }
      catch (Exception ex)
      {
        ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }

      return mensagem;
    }

    /// <summary>
    /// Retorna todas as fotos de uma certa inspecao. Fotos novas e antigas.
    /// </summary>
    public static Mensagem TryGetTodasFotosByInspecao(int inspecaoId, out FotoManualViewListInfo businessObject)
    {
      var mensagem = new Mensagem();
      businessObject = null;

      try
      {
        businessObject = Get(string.Format("InspecaoId = {0}", inspecaoId));
      }
      catch (Exception ex)
      {
        ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }

      return mensagem;
    }

    /// <summary>
    /// Retorna as fotos de uma certa inspecao.
    /// </summary>
    public static Mensagem TryGetFotosTipo(int inspecaoId, int fotoTipoId, out int count)
    {
      var mensagem = new Mensagem();
      count = 0;

      try
      {
        // Only counts the rows of that inspection and type; no photo rows are loaded.
        count = GetCount(string.Format("InspecaoId = {0} AND FotoTipoId = {1}", inspecaoId, fotoTipoId));
      }
      catch (Exception ex)
      {
        ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
      }

      return mensagem;
    }


    #endregion
  }
}
