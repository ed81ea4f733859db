/*
 * Loads read-only lists of attachment-document rows from dbo.SISLIT_ProjetosDocumentosAnexos_View,
 * optionally sorted and paged, and offers lookups over the loaded rows. Every Get overload funnels
 * into the four-argument Get, which packs a FilterCriteria and calls Csla.DataPortal.Fetch. The
 * portal then runs DataPortal_Fetch, which opens the connection and hands it to ExecuteFetch.
 * ExecuteFetch builds the SELECT text, turns each reader row into a child through
 * SisLitProjetoDocumentoAnexoViewChildInfo.Get, and sets the total row count. Two nested commands
 * run scalar queries against the same view, one for a single Id and one for a row count. The Try
 * methods wrap the Get methods and report exceptions through a Mensagem instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCoreSF;
using OtimizaCsla;

namespace SIV.Library.SisLit.ProjetosDocumentosAnexo
{
    [Serializable]
    public class SisLitProjetoDocumentoAnexoViewListInfo : ReadOnlyListBase<SisLitProjetoDocumentoAnexoViewListInfo, SisLitProjetoDocumentoAnexoViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region Variáveis Membro

        /// <summary>
        /// Set by ExecuteFetch to the full match count for a paged load, or to the number of rows
        /// loaded otherwise; read through TotalRowCount.
        /// </summary>
        private int _totalRowCount;

        #endregion

        #region Construtores

        /// <summary>
        /// Being private, it leaves the static Get methods and the data portal as the way to obtain
        /// instances.
        /// </summary>
        private SisLitProjetoDocumentoAnexoViewListInfo() { /* apenas require-new */}

        #endregion

        #region Obter Dados

        /// <summary>
        /// Loads every row matching filter, unsorted and unpaged; an empty filter produces no WHERE
        /// clause, so the whole view is read.
        /// </summary>
        public static SisLitProjetoDocumentoAnexoViewListInfo Get(string filter)
        {
            return Get(filter, String.Empty);
        }

        public static SisLitProjetoDocumentoAnexoViewListInfo Get(string filter, string sortOrder)
        {
            return Get(filter, sortOrder, 0, 0);
        }

        /// <summary>
        /// RowEnd 0 means no paging. The criteria always ask for the total row count, but
        /// ExecuteFetch uses that flag only when paging. The filter text becomes the WHERE clause
        /// as given.
        /// </summary>
        public static SisLitProjetoDocumentoAnexoViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            return Csla.DataPortal.Fetch<SisLitProjetoDocumentoAnexoViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
        }

        /// <summary>
        /// Returns a list, not a single item; it holds zero or one rows when Id is unique in the
        /// view.
        /// </summary>
        public static SisLitProjetoDocumentoAnexoViewListInfo GetById(Guid id)
        {
            return Get(FilterParser.Format("Id = '{0}'", id.ToString()));
        }

        public static SisLitProjetoDocumentoAnexoViewListInfo GetByProjeto(string identificacaoRapidaProjeto)
        {
            // Only active entries (Ativo = 1) of the given project are loaded.
            return Get(FilterParser.Format("SISLIT_ProjetoIdentificacaoRapida = '{0}' AND Ativo = 1", identificacaoRapidaProjeto));
        }

        public static SisLitProjetoDocumentoAnexoViewListInfo GetByProjetoTitulo(string identificacaoRapidaProjeto, string documentoTitulo)
        {
            // Same as GetByProjeto, but it also requires an exact title match.
            return Get(FilterParser.Format("SISLIT_ProjetoIdentificacaoRapida = '{0}' AND Titulo = '{1}' AND Ativo = 1", identificacaoRapidaProjeto, documentoTitulo));
        }
        #endregion

        #region Comandos

        #region Classes Internas
        /// <summary>
        /// Yields the Id from the first row ExecuteScalar returns for the filter, or Guid.Empty
        /// when no row matches. With several matches, which row is picked is not fixed, because the
        /// query has no ORDER BY.
        /// </summary>
        [Serializable()]
        class GetIdCommand : CommandBase
        {

            #region  Construtores
            public GetIdCommand(string filter)
            {
                _filter = filter;
            }
            #endregion

            private string _filter = null;

            public Guid Id
            {
                get { return _id; }
            }
            private Guid _id = Guid.Empty;

            // called on server
            protected override void DataPortal_Execute()
            {

                using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
                {
                    // Open failures are rethrown as DatabaseConnectionException carrying the
                    // connection; the other data methods in this class repeat this pattern.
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
                        string sqlCommand = "SELECT Id FROM dbo.SISLIT_ProjetosDocumentosAnexos_View WITH (NOLOCK)";
                        // With an empty filter no WHERE is appended and the whole view is queried.
                        if (_filter != String.Empty)
                            sqlCommand += " WHERE " + _filter;

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = sqlCommand;

                        object obj = cm.ExecuteScalar();
                        if (obj != null)
                            _id = (Guid)obj;
                    }
                }
            }
        }

        /// <summary>
        /// count(*) always returns exactly one row, so _count becomes the number of matching rows,
        /// 0 when none match; the value comes back as an int, which fits the unboxing cast.
        /// </summary>
        [Serializable()]
        class GetCountCommand : CommandBase
        {

            #region  Construtores
            public GetCountCommand(string filter)
            {
                _filter = filter;
            }
            #endregion

            private string _filter = null;

            public int Count
            {
                get { return _count; }
            }
            private int _count;

            // Overrides the base DataPortal_Execute() method
            // Called in DataPortal_Server context
            // called on server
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
                        string sqlCommand = "SELECT count(*) FROM dbo.SISLIT_ProjetosDocumentosAnexos_View WITH (NOLOCK)";
                        if (_filter != String.Empty)
                            sqlCommand += " WHERE " + _filter;

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = sqlCommand;

						object obj = cm.ExecuteScalar();
                        if (obj != null)
                             _count = (int)obj;
                    }
                }
            }
        }

        /// <summary>
        /// Serializable because it travels through the data portal with the fetch request.
        /// SortOrder holds the text returned by FilterParser.Parse.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = String.Empty;
            public string SortOrder = String.Empty;
            public int RowStart, RowEnd;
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
        #endregion

        #region Métodos auxiliares

        /// <summary>
        /// Runs GetIdCommand through the data portal and returns its Id; Guid.Empty signals that
        /// nothing matched.
        /// </summary>
        public static Guid GetId(string filter)
        {
            GetIdCommand command = DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter));
            return command.Id;
        }

        /// <summary>
        /// ExecuteFetch also calls this for paged loads, so a paged load costs a second query with
        /// the same filter.
        /// </summary>
        public static int GetCount(string filter)
        {
            GetCountCommand command = DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));
            return command.Count;
        }
        #endregion

        #endregion

        #region Métodos

        public SortedBindingList<SisLitProjetoDocumentoAnexoViewChildInfo> GetSortedList()
        {
            // Returns a CSLA SortedBindingList over this list, so callers can sort without
            // reloading from the database.
            return new SortedBindingList<SisLitProjetoDocumentoAnexoViewChildInfo>(this);
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // The list is read-only once loaded. It is unlocked so Add works, and list-change
            // events are muted so bound controls are not notified once per row; both settings are
            // restored after ExecuteFetch returns.
            this.RaiseListChangedEvents = false;
            this.IsReadOnly = false;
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
            this.IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            // Montar condição "where" e ordem
            string whereCondition = string.Empty;
            if (criteria.Filter != string.Empty)
                whereCondition = " WHERE " + criteria.Filter;

            string orderBy = string.Empty;
            if (criteria.SortOrder != string.Empty)
                orderBy = " ORDER BY " + criteria.SortOrder;

            // Montar comando para trazer a lista
            string sqlCommand = string.Empty;

            // Paging applies only when RowEnd is positive; rows are numbered from 1, and both ends
            // are inclusive. For example, RowStart 11 and RowEnd 20 number the filtered rows with
            // ROW_NUMBER in sort order and keep rows 11 to 20. ROW_NUMBER needs an ORDER BY, so
            // without a sort order ORDER BY (SELECT NULL) is used and the numbering is arbitrary.
            // A RowStart of 0 also takes this path and returns rows 1 to RowEnd.
            if (criteria.RowEnd > 0)
            {
                // The first page skips the row numbering: RowStart 1 and RowEnd 10 become TOP 10
                // with the filter and sort applied directly.
                if (criteria.RowStart == 1)
                    sqlCommand = string.Format(
                            "SELECT TOP {0} * " +
                            "FROM dbo.SISLIT_ProjetosDocumentosAnexos_View WITH (NOLOCK) " +
                            "{1}{2}",
                            criteria.RowEnd, whereCondition, orderBy);
                else
                    sqlCommand = string.Format(
                            "SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * " +
                            "FROM dbo.SISLIT_ProjetosDocumentosAnexos_View WITH (NOLOCK) " +
                            "{1}) as Result " +
                            "WHERE Row >= {2} AND Row <= {3}",
                            (orderBy != string.Empty ? orderBy : " ORDER BY (SELECT NULL)"), whereCondition,
                            criteria.RowStart, criteria.RowEnd);
            }
            else
            {
                // Unpaged: every matching row, in the requested order if one was given.
                sqlCommand = string.Format(
                      "SELECT * " +
                      "FROM dbo.SISLIT_ProjetosDocumentosAnexos_View WITH (NOLOCK) " +
                      "{0}{1}",
                      whereCondition, orderBy);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = sqlCommand;
                // Each row becomes a child through its Get, which needs every column the child
                // reads; SELECT * from the view supplies them, and the extra Row column of the
                // paged query is ignored.
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(SisLitProjetoDocumentoAnexoViewChildInfo.Get(dr));
                    }
                }

            }

            // A page holds only part of the matches, so the total comes from GetCount with the
            // same filter. For example, rows 11 to 20 out of 57 matches give Count 10 and
            // TotalRowCount 57.
            if (criteria.RowEnd > 0)
            {
                // Chamar FetchCountCommand caso criteria indique que o número total do registros deverá ser retornado
                if (criteria.RetrieveTotalRowCount)
                    this._totalRowCount = GetCount(criteria.Filter);
            }
            else
            {
                // Não retorna o número total dos registros caso os dados tenham sido filtrados pelo procedimento
                this._totalRowCount = this.Count;
            }
        }
        #endregion

        #region Métodos de busca
        /// <summary>
        /// Linear scan; throws ArgumentException, rather than returning null, when no item has the
        /// Id.
        /// </summary>
        public SisLitProjetoDocumentoAnexoViewChildInfo FindBy(Guid id)
        {
            foreach (SisLitProjetoDocumentoAnexoViewChildInfo info in this)
            {
                if (info.Id.Equals(id))
                {
                    return info;
                }
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }

        /// <summary>
        /// Compares Tipo case-insensitively by upper-casing both sides and returns the first match;
        /// throws ArgumentException when none matches. A null tipo throws NullReferenceException
        /// from ToUpper.
        /// </summary>
        public SisLitProjetoDocumentoAnexoViewChildInfo FindBy(string tipo)
        {
            foreach (SisLitProjetoDocumentoAnexoViewChildInfo info in this)
            {
                if (info.Tipo.ToUpper().Equals(tipo.ToUpper()))
                {
                    return info;
                }
            }
            throw new ArgumentException("Elemento não encontrado na lista");
        }
        
        /// <summary>
        /// Uses the same case-insensitive comparison as FindBy(string) but reports absence as
        /// false.
        /// </summary>
        public bool Contains(string tipo)
        {
            foreach (SisLitProjetoDocumentoAnexoViewChildInfo info in this)
            {
                if (info.Tipo.ToUpper().Equals(tipo.ToUpper()))
                {
                    return true;
                }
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

        #region Try
        /// <summary>
        /// All Try methods follow one pattern. On success, the out value is set and a new Mensagem
        /// is returned. On any exception, the out value stays null and the exception goes to
        /// ExceptionHandlerBlock.CatchGetBlock, with the Mensagem passed by reference.
        /// </summary>
        public static Mensagem TryGet(string filter, out SisLitProjetoDocumentoAnexoViewListInfo businessObject)
        {
            Mensagem retorno = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter);
            }

            catch (Exception generalException)
            {
                ExceptionHandlerBlock.CatchGetBlock(generalException, ref retorno);
            }

            return retorno;
        }

        public static Mensagem TryGet(string filter, string sortOrder, out SisLitProjetoDocumentoAnexoViewListInfo businessObject)
        {
            Mensagem retorno = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter, sortOrder);
            }

            catch (Exception generalException)
            {
                ExceptionHandlerBlock.CatchGetBlock(generalException, ref retorno);
            }

            return retorno;
        }

        public static Mensagem TryGet(string filter, string sortOrder, int rowStart, int rowEnd, out SisLitProjetoDocumentoAnexoViewListInfo businessObject)
        {
            Mensagem retorno = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = Get(filter, sortOrder, rowStart, rowEnd);
            }

            catch (Exception generalException)
            {
                ExceptionHandlerBlock.CatchGetBlock(generalException, ref retorno);
            }

            return retorno;
        }

        public static Mensagem TryGetById(Guid id, out SisLitProjetoDocumentoAnexoViewListInfo businessObject)
        {
            Mensagem retorno = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = GetById(id);
            }

            catch (Exception generalException)
            {
                ExceptionHandlerBlock.CatchGetBlock(generalException, ref retorno);
            }

            return retorno;
        }

        /// <summary>
        /// On failure count stays 0, the same value as zero matches, so only the returned Mensagem
        /// tells the two apart.
        /// </summary>
        public static Mensagem TryGetCount(string filter, out int count)
        {
            Mensagem retorno = new Mensagem();
            count = 0;
            try
            {
                count = GetCount(filter);
            }

            catch (Exception generalException)
            {
                ExceptionHandlerBlock.CatchGetBlock(generalException, ref retorno);
            }

            return retorno;
        }
        
        public static Mensagem TryGetByProjeto(string identificacaoRapidaProjeto, out SisLitProjetoDocumentoAnexoViewListInfo businessObject)
        {
            Mensagem retorno = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = GetByProjeto(identificacaoRapidaProjeto);
            }

            catch (Exception generalException)
            {
                ExceptionHandlerBlock.CatchGetBlock(generalException, ref retorno);
            }

            return retorno;
        }

        public static Mensagem TryGetByProjetoTitulo(string identificacaoRapidaProjeto, string documentoTitulo, out SisLitProjetoDocumentoAnexoViewListInfo businessObject)
        {
            Mensagem retorno = new Mensagem();
            businessObject = null;
            try
            {
                businessObject = GetByProjetoTitulo(identificacaoRapidaProjeto, documentoTitulo);
            }

            catch (Exception generalException)
            {
                ExceptionHandlerBlock.CatchGetBlock(generalException, ref retorno);
            }

            return retorno;
        }

        #endregion

        #region Métodos auxiliares
        /// <summary>
        /// Tipo of every loaded row, in list order; duplicates are kept.
        /// </summary>
        public List<string> ObterListaTipo()
        {
            List<string> result = new List<string>();
            foreach (SisLitProjetoDocumentoAnexoViewChildInfo sislitProjetoDocumentoAnexo in this)
            {
                result.Add(sislitProjetoDocumentoAnexo.Tipo);
            }


            return result;
        }

        /// <summary>
        /// Unlike FindBy, it matches Tipo exactly, with case counting, and uses the first match.
        /// The name is SisLitDoc_, then PadraoNomeShortGuid, an underscore, inspecaoId padded to at
        /// least six digits, and extensaoArquivo as given. For example, abc, 42 and .pdf give
        /// SisLitDoc_abc_000042.pdf. Returns an empty string when no Tipo matches.
        /// </summary>
        public string ObterNomeDocumento(string numeroOs, string tipo, int inspecaoId, string extensaoArquivo)
        {
            string result = string.Empty;
            foreach (SisLitProjetoDocumentoAnexoViewChildInfo sislitProjetoDocumentoAnexo in this)
            {
                if (sislitProjetoDocumentoAnexo.Tipo == tipo)
                {
                    // PadLeft only pads and never truncates, so an inspecaoId of 1234567 stays
                    // seven digits.
                    result = string.Format("SisLitDoc_{0}_{1}{2}", sislitProjetoDocumentoAnexo.PadraoNomeShortGuid, inspecaoId.ToString().PadLeft(6, '0'), extensaoArquivo);
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Exact, case-sensitive Tipo match on the first hit; returns an empty string when none
        /// matches.
        /// </summary>
        public string ObterTitulo(string tipo)
        {
            string result = string.Empty;
            foreach (SisLitProjetoDocumentoAnexoViewChildInfo sislitProjetoDocumentoAnexo in this)
            {
                if (sislitProjetoDocumentoAnexo.Tipo == tipo)
                {
                    result = sislitProjetoDocumentoAnexo.Titulo;
                    break;
                }
            }
            return result;
        }
        #endregion
    }
}
