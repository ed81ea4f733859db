/*
 * Loads a read-only list of rows from the view dbo.SISLIT_ViewProjetosImagens, turning each row
 * into an item through ProjetoImagemViewChildInfo.Get. The static Get overloads build a
 * FilterCriteria and fetch through DataPortal. DataPortal_Fetch unlocks the list, and ExecuteFetch
 * builds a SELECT by appending the caller's filter and sort text directly, optionally paged with
 * ROW_NUMBER, then fills the list before it is locked again. GetCountCommand and GetIdCommand run
 * scalar queries on the same view with the same filter text. Try* wrappers turn exceptions into
 * Mensagem, and instance helpers search the loaded items by Tipo or Id.
 */
using System;
using Csla;
using Csla.Data;
using System.Data.SqlClient;
using Csla.Core;
using System.Security.Permissions;
using OtimizaCoreSF;


namespace SIV.Library.SisLit.ProjetosImagens
{
    [Serializable()]
    public class ProjetoImagemViewListInfo : ReadOnlyListBase<ProjetoImagemViewListInfo, ProjetoImagemViewChildInfo>, IReportTotalRowCount
    {
        #region Atributos

        /// <summary>
        /// Total de linhas no banco de dados (antes de qualquer restrição para paginação)
        /// </summary>
        private int _totalRowCount = 0;

        #endregion

        #region Factory Methods

        /// <summary>
        /// Private, so instances come only from DataPortal through the Get overloads.
        /// </summary>
        private ProjetoImagemViewListInfo()
        {

        }

        /// <summary>
        /// Filter is the text placed after WHERE and SortOrder the text placed after ORDER BY.
        /// RowEnd 0 means no paging.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = string.Empty;

            public string SortOrder = string.Empty;

            public int RowStart = 0;

            public int RowEnd = 0;

            public bool RetrieveTotalRowCount = false;

            public FilterCriteria(string filter, string sortOrder,
                int rowStart, int rowEnd,
                bool retrieveTotalRowCount)
            {
                this.Filter = filter;
                this.SortOrder = sortOrder;
                this.RowStart = rowStart;
                this.RowEnd = rowEnd;
                this.RetrieveTotalRowCount = retrieveTotalRowCount;
            }
        }

        /// <summary>
        /// Empty filter and sort, so every row of the view is loaded in the order SQL Server
        /// returns them.
        /// </summary>
        public static ProjetoImagemViewListInfo Get()
        {
            return Get(string.Empty, string.Empty);
        }

        public static ProjetoImagemViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        public static ProjetoImagemViewListInfo Get(string filter, string sortOrder)
        {
            return DataPortal.Fetch<ProjetoImagemViewListInfo>
                (new FilterCriteria(filter, sortOrder, 0, 0, false));
        }

        /// <summary>
        /// Row numbers are 1-based because ROW_NUMBER starts at 1, so rowStart 0 is rejected. A
        /// sort order is required because ROW_NUMBER needs an ORDER BY. For example, rowStart 11
        /// and rowEnd 20 return rows 11 to 20, the second page of ten, plus a separate count query.
        /// </summary>
        public static ProjetoImagemViewListInfo Get(string filter, string sortOrder,
        int rowStart, int rowEnd)
        {
            if (rowStart == 0)
                throw new Exception("RowStart deve ser maior que 0");

            if (rowEnd < rowStart)
                throw new Exception("RowEnd deve ser maior que RowStart");

            if (sortOrder == string.Empty)
                throw new Exception("SortOrder deve ser informado");

            return DataPortal.Fetch<ProjetoImagemViewListInfo>
                (new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));
        }

        /// <summary>
        /// Returns a sortable view over this list for binding, leaving the list itself unchanged.
        /// </summary>
        public SortedBindingList<ProjetoImagemViewChildInfo> GetSortedList()
        {
            return new SortedBindingList<ProjetoImagemViewChildInfo>(this);
        }


        #endregion
        #region Factory Methods - Metodos Publicos

        public static int GetCount()
        {
            return GetCount(string.Empty);
        }

        public static int GetCount(string filter)
        {
            // Runs the count query through DataPortal using the same filter syntax as Get.
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        public static int GetId(string filter)
        {
            // ExecuteScalar returns the first column of the first row. With several matches, the
            // Id is whichever row SQL Server returns first; with none, the result is 0.
            return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
        }

        public static ProjetoImagemViewListInfo ObterPorProjeto(string projetoIdentificacao)
        {
            // Quotes in the identifier are doubled, so O'Neil becomes 'O''Neil'. The active flag
            // is compared with the string 'True', which SQL Server converts to bit 1.
            return Get(string.Format("SISLIT_ProjetoIdentificacao = '{0}' AND ProjetoImagemAtivoSisLit='True'", EscaparTexto(projetoIdentificacao)));
        }

        public static ProjetoImagemViewListInfo GetById(int id)
        {
            // The id is formatted as an integer, so the literal can contain only digits and a
            // minus sign.
            return Get(string.Format("Id='{0}'", id));
        }

        /// <summary>
        /// Duplica as aspas simples para uso do valor dentro de um literal SQL
        /// </summary>
        private static string EscaparTexto(string valor)
        {
            // Null is returned as is; string.Format then inserts empty text, so the filter becomes
            // a comparison with ''.
            if (valor == null)
                return valor;

            return valor.Replace("'", "''");
        }

        #endregion
        #region Factory Methods - Comandos de persistencia de dados no Banco de Dados

        #region Count
        /// <summary>
        /// Implementação dos comandos de busca no Banco de dados
        /// </summary>
        [Serializable()]
        private class GetCountCommand : CommandBase
        {

            /// <summary>
            /// Campo de persistencia
            /// </summary>
            private int _count;

            /// <summary>
            /// Propriedade para retornar o valor contido no campo interno de persistencia
            /// </summary>
            /// <value>Valor (numérico) guardado no campo interno</value>
            public int Count
            {
                get { return _count; }
            }

            /// <summary>
            /// Campo de persistencia
            /// </summary>
            private string _filter = string.Empty;

            /// <summary>
            /// Construtor
            /// </summary>
            public GetCountCommand(string filter)
            {
                this._filter = filter;
            }

            /// <summary>
            /// Método de execuçao da query no BD
            /// </summary>
            protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
                {
                    cn.Open();
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        // NOLOCK reads without taking shared locks, so the count can include
                        // uncommitted rows.
                        string sqlCommand = "SELECT count(*) FROM dbo.SISLIT_ViewProjetosImagens WITH (NOLOCK)";

                        if (_filter != string.Empty)
                            sqlCommand += " WHERE " + _filter;

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = sqlCommand;

                        object tmpCount = cm.ExecuteScalar();
                        // count(*) yields an int, so the cast matches. _count stays 0 if nothing
                        // is returned.
                        if (tmpCount != null)
                            _count = (int)tmpCount;
                    }
                }
            }
        }
        #endregion

        #region Id
        /// <summary>
        /// Implementação dos comandos de busca no Banco de dados
        /// </summary>     
        [Serializable()]
        private class GetIdCommand : CommandBase
        {

            /// <summary>
            /// Campo de persistencia
            /// </summary>
            private int _id;
            private string _filter;

            /// <summary>
            /// Propriedade para retornar o valor contido no campo interno de persistencia
            /// </summary>
            /// <value>Valor (numérico) guardado no campo interno</value>
            public int Id
            {
                get { return _id; }

            }

            public GetIdCommand(string filter)
            {
                this._filter = filter;
            }
            /// <summary>
            /// Método de execuçao da query no BD
            /// </summary>
            protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
                {
                    cn.Open();
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string sqlCommand = "SELECT Id FROM dbo.SISLIT_ViewProjetosImagens WITH (NOLOCK)";

                        if (_filter != string.Empty)
                            sqlCommand += " WHERE " + _filter;

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = sqlCommand;

                        object tmpId = cm.ExecuteScalar();

                        // When no row matches, ExecuteScalar returns null and _id keeps its
                        // default of 0. The cast requires the Id column to be int.
                        if (tmpId != null)
                            _id = (int)tmpId;
                    }
                }
            }
        }
        #endregion

        #region Fetch
        /// <summary>
        /// Carrega a lista
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // List-changed events are off and the read-only lock is lifted only while items are
            // added, then both are restored.
            this.RaiseListChangedEvents = false;
            IsReadOnly = false;
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                cn.Open();
                ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string filter = string.Empty;
            if (criteria.Filter != string.Empty)
                filter = " WHERE " + criteria.Filter;

            string sortOrder = string.Empty;
            if (criteria.SortOrder != string.Empty)
                sortOrder = " ORDER BY " + criteria.SortOrder;

            string commandText;

            if (criteria.RowEnd > 0)
            {
                // The inner query numbers the filtered rows by the sort order, and the outer query
                // keeps rows RowStart through RowEnd. For example, Row 11 to 20 for a page of ten.
                // Each result row carries an extra Row column.
                commandText = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SISLIT_ViewProjetosImagens WITH (NOLOCK) {1}) as Result " +
                                    "WHERE Row >= {2} AND Row <= {3}", sortOrder, filter, criteria.RowStart,
                                    criteria.RowEnd);


            }
            else
            {
                // Both fragments begin with a space, so concatenating them yields valid SQL. With
                // no filter and no sort, this is a plain select of the whole view.
                commandText = string.Format("SELECT * FROM dbo.SISLIT_ViewProjetosImagens WITH (NOLOCK) {0}{1}",
                                        filter, sortOrder);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = commandText;

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(ProjetoImagemViewChildInfo.Get(dr));
                    }
                }
            }

            // For a paged load with RetrieveTotalRowCount, a separate count query over the same
            // filter gives the total before paging. An unpaged load simply uses the number of
            // items read.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                    _totalRowCount = GetCount(criteria.Filter);
            }
            else
            {
                _totalRowCount = this.Count;
            }
        }

        #endregion
        #region FindBy
        /// <summary>
        /// Linear search by Id that throws ArgumentException when nothing matches.
        /// ObterNomeTipoByTipoId returns null in the same case.
        /// </summary>
        public ProjetoImagemViewChildInfo FindBy(int id)
        {
            foreach (ProjetoImagemViewChildInfo item in this)
            {
                if (item.Id == id)
                    return item;
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }
        #endregion

        #endregion


        #region IReportTotalRowCount Members

        /// <summary>
        /// Exposes the total computed in ExecuteFetch through IReportTotalRowCount, for callers
        /// that page through results.
        /// </summary>
        public int TotalRowCount
        {
            get { return _totalRowCount; }
        }

        #endregion

        #region TryGet ProjetoImagemViewListInfo

        public static Mensagem TryGetByProjeto(string projetoIdentificacao, out ProjetoImagemViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                // On failure the out list stays null and the error is reported only through the
                // returned message.
                businessObject = ProjetoImagemViewListInfo.ObterPorProjeto(projetoIdentificacao);
            }
            catch (Exception error)
            {
                ExceptionHandlerBlock.CatchGetBlock(error, ref msg);

            }
            return msg;
        }

        public static Mensagem TryGetFotosManuaisByProjeto(string projetoIdentificacao, out ProjetoImagemViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                // Filters by project, with the active flag equal to 1 and LocalizacaoFotoMPI equal
                // to 0. The identifier is escaped the same way as in ObterPorProjeto.
                businessObject = ProjetoImagemViewListInfo.Get(string.Format("SISLIT_ProjetoIdentificacao = '{0}' AND ProjetoImagemAtivoSisLit = 1 AND LocalizacaoFotoMPI = 0", EscaparTexto(projetoIdentificacao)));
            }
            catch (Exception error)
            {
                ExceptionHandlerBlock.CatchGetBlock(error, ref msg);

            }
            return msg;
        }

        public static Mensagem TryGetById(int id, out ProjetoImagemViewListInfo businessObject)
        {
            Mensagem msg = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = ProjetoImagemViewListInfo.GetById(id);
            }
            catch (Exception error)
            {
                ExceptionHandlerBlock.CatchGetBlock(error, ref msg);

            }
            return msg;
        }

        #endregion

        /// <summary>
        /// Returns the first item whose Tipo equals tipo by case-sensitive ordinal comparison. The
        /// out value is null when the method returns false.
        /// </summary>
        public bool ExisteImagem(string tipo, out ProjetoImagemViewChildInfo projetoImagemChild)
        {
            projetoImagemChild = null;

            foreach (ProjetoImagemViewChildInfo projetoImagemInfo in this)
            {
                if (projetoImagemInfo.Tipo == tipo)
                {
                    projetoImagemChild = projetoImagemInfo;
                    return true;
                }
            }

            return false;
        }

        public void Fill(System.Data.DataTable dataTable, System.Data.DataRow dataRow)
        {
            foreach (ProjetoImagemViewChildInfo projetoImagemInfo in this)
            {
                // Adds one byte-array column per item, named by its Tipo. Two items with the same
                // Tipo, or a column that already exists, make Columns.Add throw
                // DuplicateNameException.
                var column = new System.Data.DataColumn(projetoImagemInfo.Tipo, typeof(System.Byte[]));
                dataTable.Columns.Add(column);
            }
        }

        public string ObterNomeImagem(string numeroOs, int inspecaoId, string tipo, int indiceCorrecoes)
        {
            var nomeImagem = string.Empty;

            foreach (ProjetoImagemViewChildInfo projetoImagemInfo in this)
            {
                if (projetoImagemInfo.Tipo == tipo)
                {
                    // The first item with a matching Tipo sets the name. For example,
                    // PadraoNomeShortGuid "abc", inspecaoId 42 and indiceCorrecoes 3 give
                    // SisLitFoto_abc_000042_03.jpg. PadLeft only pads, so longer numbers keep all
                    // their digits, and an empty string is returned when no Tipo matches.
                    nomeImagem = string.Format("SisLitFoto_{0}_{1}_{2}.jpg", projetoImagemInfo.PadraoNomeShortGuid, inspecaoId.ToString().PadLeft(6, '0'), indiceCorrecoes.ToString().PadLeft(2, '0'));
                    break;
                }

            }

            return nomeImagem;
        }

        /// <summary>
        /// Returns the item whose Id equals tipoId, or null when none does.
        /// </summary>
        public ProjetoImagemViewChildInfo ObterNomeTipoByTipoId(int tipoId)
        {
            foreach (ProjetoImagemViewChildInfo projetoImagemInfo in this)
            {
                if (projetoImagemInfo.Id == tipoId)
                {
                    return projetoImagemInfo;
                }
            }

            return null;
        }

    }

}
