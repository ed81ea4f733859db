/*
 * Loads read-only rows from the dbo.SISLIT_ViewOrgaosAcessos view into a CSLA read-only list. It
 * builds SQL text from a caller-supplied WHERE fragment and ORDER BY expression. The Get overloads
 * go through DataPortal to DataPortal_Fetch, which either selects every matching row or pages with
 * ROW_NUMBER between RowStart and RowEnd, then sets TotalRowCount. Two nested commands return a
 * row count and a single OrgaoNomeIdentificacaoRapida for the same kind of filter. Static helpers
 * compose filters for looking up accesses by orgão and service id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

using OtimizaCoreSF;
using Csla;
using Csla.Data;
using System.Windows.Forms;

namespace SIV.Library.SisLit.Orgaos.OrgaosAcessos
{
    [Serializable()]
    public class OrgaoAcessoSisLitViewListInfo : ReadOnlyListBase<OrgaoAcessoSisLitViewListInfo, OrgaoAcessoSisLitViewChildInfo>, Csla.Core.IReportTotalRowCount
    {
        #region Business Methods

        

        /// <summary>
        /// Filled at the end of ExecuteFetch and exposed through TotalRowCount, the
        /// IReportTotalRowCount member.
        /// </summary>
        private int _totalRowCount;

        #endregion

        #region Contructors

        private OrgaoAcessoSisLitViewListInfo()
        { /* require use of factory method */ }
        #endregion

        #region Factory Methods

        public static OrgaoAcessoSisLitViewListInfo Get()
        {
            return Get(string.Empty, string.Empty);
        }

        public static OrgaoAcessoSisLitViewListInfo Get(string filter)
        {
            return Get(filter, string.Empty);
        }

        public static OrgaoAcessoSisLitViewListInfo Get(string filter, string sortOrder)
        {
            // RowEnd 0 marks an unpaged fetch, and the total count then equals the number of
            // loaded rows.
            return DataPortal.Fetch<OrgaoAcessoSisLitViewListInfo>(new FilterCriteria(filter, sortOrder, 0, 0, false));
        }

        public static OrgaoAcessoSisLitViewListInfo Get(string filter, string sortOrder, int rowStart, int rowEnd)
        {
            // Paging needs a sort order because it goes into ROW_NUMBER() OVER, which requires an
            // ORDER BY. Rows are numbered from 1, so RowStart 0 is rejected.
            if (rowStart == 0)
                throw new Exception("RowStart deve ser maior que 0");
            if (rowEnd < rowStart)
                throw new Exception("RowEnd deve ser maior que RowStart");
            if (sortOrder == string.Empty)
                throw new Exception("SortOrder deve ser informado");
            return DataPortal.Fetch<OrgaoAcessoSisLitViewListInfo>(new FilterCriteria(filter, sortOrder, rowStart, rowEnd, true));
        }

        /// <summary>
        /// Returns a Csla.SortedBindingList(Of OrgaoAcessoSisLitViewChildInfo)
        /// </summary>
        /// <returns></returns>
        public Csla.SortedBindingList<OrgaoAcessoSisLitViewChildInfo> GetSortedList()
        {
            // Wraps this list in a sorted view over the same items.
            return new Csla.SortedBindingList<OrgaoAcessoSisLitViewChildInfo>(this);
        }

        public static int GetCount()
        {
            return GetCount(string.Empty);
        }

        public static int GetCount(string filter)
        {
            // Runs the count query through the data portal; the filter is raw SQL appended after
            // WHERE.
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        public static string GetOrgaoNomeIdentificacaoRapida(string filter)
        {
            return DataPortal.Execute<GetOrgaoNomeIdentificacaoRapidaCommand>(new GetOrgaoNomeIdentificacaoRapidaCommand(filter)).OrgaoNomeIdentificacaoRapida;
        }

        #endregion

        #region Data Access

        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = string.Empty;

            public string SortOrder = string.Empty;

            public int RowStart;

            public int RowEnd;

            /// <summary>
            /// Consulted only for paged fetches, and the paged Get always passes true.
            /// </summary>
            public bool RetrieveTotalRowCount;

            public FilterCriteria(string filter, string sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
            {
                this.Filter = filter;
                this.SortOrder = sortOrder;
                this.RowStart = rowStart;
                this.RowEnd = rowEnd;
                this.RetrieveTotalRowCount = retrieveTotalRowCount;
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
                    cn.Open();
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        // NOLOCK reads without taking shared locks, so the count can include
                        // uncommitted changes.
                        string stmt = "SELECT count(*) FROM dbo.SISLIT_ViewOrgaosAcessos WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            stmt += " WHERE " + _filter;
                        }
                        cm.CommandType = CommandType.Text;
                        cm.CommandText = stmt;
                        object result = cm.ExecuteScalar();
                        // count(*) comes back as an int, so the cast holds; _count stays 0 if
                        // nothing is returned.
                        if (result != null)
                            this._count = (int)result;
                    }
                }
            }
        }

        [Serializable()]
        private class GetOrgaoNomeIdentificacaoRapidaCommand : CommandBase
        {
            private string _orgaoNomeIdentificacaoRapida = string.Empty;
            public string OrgaoNomeIdentificacaoRapida
            {
                get { return _orgaoNomeIdentificacaoRapida; }
            }

            private string _filter;

            public GetOrgaoNomeIdentificacaoRapidaCommand(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
                {
                    cn.Open();
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        cm.CommandType = CommandType.Text;
                        string stmt = "SELECT OrgaoNomeIdentificacaoRapida FROM dbo.SISLIT_ViewOrgaosAcessos WITH (NOLOCK)";
                        if (_filter != string.Empty)
                        {
                            stmt += " WHERE " + _filter;
                        }
                        cm.CommandText = stmt;
                        // ExecuteScalar gives the first column of the first row, so several
                        // matches still yield a single name. With no match the field keeps its
                        // empty string.
                        object result = cm.ExecuteScalar();
                        if (result != null)
                            this._orgaoNomeIdentificacaoRapida = (string)result;
                    }
                }
            }
        }



        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // List change events are silenced and the read-only flag lifted so Add can fill the
            // list; both are restored after loading.
            this.RaiseListChangedEvents = false;
            this.IsReadOnly = false;
            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                cn.Open();
                ExecuteFetch(cn, criteria);
            }
            this.IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string Filter = string.Empty;
            if (criteria.Filter != string.Empty)
            {
                // The filter is inserted as raw SQL text, so callers must supply a valid predicate
                // with its literals already quoted.
                Filter = " WHERE " + criteria.Filter;
            }

            string Order = string.Empty;
            if (criteria.SortOrder != string.Empty)
            {
                Order = " ORDER BY " + criteria.SortOrder;
            }

            string stmt = "";
            if (criteria.RowEnd > 0)
            {
                // Example: RowStart 11, RowEnd 20 and sort Nome ASC number the filtered rows by
                // Nome and keep rows 11 to 20. TOP {3} caps the result at 20 rows, and each row
                // also carries the extra Row column.
                stmt = string.Format("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SISLIT_ViewOrgaosAcessos WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3}", Order, Filter, criteria.RowStart, criteria.RowEnd);
            }
            else
            {
                stmt = string.Format("SELECT * FROM dbo.SISLIT_ViewOrgaosAcessos WITH (NOLOCK) {0}{1}", Filter, Order);
            }

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = stmt;
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each reader row becomes a child through
                        // OrgaoAcessoSisLitViewChildInfo.Get.
                        Add(OrgaoAcessoSisLitViewChildInfo.Get(dr));
                    }
                }
            }

            // A paged load holds only one page, so the total comes from a separate count query
            // with the same filter; an unpaged load uses the number of rows read. A paged fetch
            // without RetrieveTotalRowCount leaves the total at 0.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                {
                    this._totalRowCount = GetCount(criteria.Filter);
                }
            }
            else
            {
                this._totalRowCount = this.Count;
            }
        }
        #endregion

        #region Buscas

        /// <summary>
        /// Linear, case-sensitive search that returns the first match and throws ArgumentException,
        /// rather than returning null, when nothing matches.
        /// </summary>
        public OrgaoAcessoSisLitViewChildInfo FindBy(string orgaoNomeIdentificacaoRapida)
        {
            foreach (OrgaoAcessoSisLitViewChildInfo item in this)
            {
                if (item.OrgaoNomeIdentificacaoRapida == orgaoNomeIdentificacaoRapida)
                {
                    return item;
                }
            }

            throw new ArgumentException("Elemento não encontrado na lista");
        }

        #endregion
        public int TotalRowCount
        {
            get
            {
                return this._totalRowCount;
            }
        }

        /// <summary>
        /// Doubles single quotes so a value like D'Oeste stays inside the quoted SQL literal as
        /// D''Oeste; null passes through unchanged.
        /// </summary>
        private static string EscaparTexto(string valor)
        {
            return valor == null ? null : valor.Replace("'", "''");
        }

        public static List<OrgaoAcessoSisLitViewChildInfo> ObterListaAcessos(string orgaoNomeIdentificacaoRapida, Guid acessoLinkServicoId)
        {
            // The given access is excluded here and added separately below, so it comes first in
            // the result.
            OrgaoAcessoSisLitViewListInfo orgaoLista = OrgaoAcessoSisLitViewListInfo.Get(string.Format("OrgaoNomeIdentificacaoRapida='{0}' AND Situacao='1' AND AcessoLinkServicoId!='{1}'", EscaparTexto(orgaoNomeIdentificacaoRapida), acessoLinkServicoId), "AcessoLinkServicoId ASC");
            List<OrgaoAcessoSisLitViewChildInfo> lista = new List<OrgaoAcessoSisLitViewChildInfo>();

            // This lookup does not filter on Situacao, so the given access is listed even when it
            // is not active. Example: active accesses A, B and C for the orgão, with B given,
            // yield B, A, C.
            var acesso = ObterPorAcessoIdOrgaoIdentificacaoRapida(acessoLinkServicoId, orgaoNomeIdentificacaoRapida);
            // Only the first row of that lookup is used.
            if (acesso.Count > 0)
                lista.Add(acesso[0]);

            foreach (var item in orgaoLista)
            {
                lista.Add(item);
            }

            return lista;
        }

        public static List<OrgaoAcessoSisLitViewChildInfo> ObterListaAcessos(string orgaoNomeIdentificacaoRapida)
        {
            OrgaoAcessoSisLitViewListInfo orgaoLista = OrgaoAcessoSisLitViewListInfo.Get(string.Format("OrgaoNomeIdentificacaoRapida='{0}' AND Situacao='1'", EscaparTexto(orgaoNomeIdentificacaoRapida)), "AcessoLinkServicoId ASC");
            List<OrgaoAcessoSisLitViewChildInfo> lista = new List<OrgaoAcessoSisLitViewChildInfo>();
            foreach (var item in orgaoLista)
            {
                lista.Add(item);
            }

            return lista;
        }


        public static OrgaoAcessoSisLitViewListInfo ObterPorAcessoId(Guid acessoLinkServicoId)
        {
            // The Guid is written in its default hyphenated form between quotes.
            return OrgaoAcessoSisLitViewListInfo.Get(string.Format("AcessoLinkServicoId='{0}'", acessoLinkServicoId), "OrgaoNomeIdentificacaoRapida ASC");
        }

        public static OrgaoAcessoSisLitViewListInfo ObterPorAcessoIdOrgaoIdentificacaoRapida(Guid acessoLinkServicoId, string orgaoNomeIdentificacaoRapida)
        {
            // No sort order is passed, so the rows come back in whatever order the view returns
            // them.
            return OrgaoAcessoSisLitViewListInfo.Get(string.Format("AcessoLinkServicoId='{0}' AND OrgaoNomeIdentificacaoRapida='{1}'", acessoLinkServicoId, EscaparTexto(orgaoNomeIdentificacaoRapida)));
        }

    }
}
