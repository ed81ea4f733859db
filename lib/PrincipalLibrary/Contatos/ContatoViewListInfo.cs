/*
 * Loads read-only lists of Contato objects with a single SELECT on Principal_Contatos. The WHERE
 * clause is built from an optional Id, an optional management group and a free SQL filter. The
 * static factories differ only in which criteria they fill, and GetId reduces the list to the
 * first Id found.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace PrincipalLibrary.Contatos
{
    /// <summary>
    /// Lista somente leitura de contatos. O filtro e a ordenação são cláusulas SQL sobre as
    /// colunas de Principal_Contatos (por exemplo "CPF_CNPJ='...'", "Leasing ASC").
    /// </summary>
    [Serializable()]
    public partial class ContatoViewListInfo : ReadOnlyListBase<ContatoViewListInfo, Contato>
    {
        #region Factory Methods

        /// <summary>
        /// With no sort order given, the list is ordered by NomeRazaoSocial.
        /// </summary>
        public static ContatoViewListInfo Get(string filter, Guid grupoGerencialId)
        {
            return Get(filter, string.Empty, grupoGerencialId);
        }

        public static ContatoViewListInfo Get(string filter, string sortOrder, Guid grupoGerencialId)
        {
            return DataPortal.Fetch<ContatoViewListInfo>(new FilterCriteria(filter, sortOrder, grupoGerencialId, Guid.Empty));
        }

        /// <summary>
        /// An empty filter and an empty group restrict the query by Id alone.
        /// </summary>
        public static ContatoViewListInfo GetById(Guid id)
        {
            return DataPortal.Fetch<ContatoViewListInfo>(new FilterCriteria(string.Empty, string.Empty, Guid.Empty, id));
        }

        /// <summary>
        /// Id do primeiro contato que atende ao filtro, de qualquer grupo gerencial; Guid.Empty se nenhum.
        /// </summary>
        public static Guid GetId(string filter)
        {
            // An empty group adds no group condition. The first row under the default
            // NomeRazaoSocial order decides the result.
            ContatoViewListInfo lista = DataPortal.Fetch<ContatoViewListInfo>(new FilterCriteria(filter, string.Empty, Guid.Empty, Guid.Empty));
            return lista.Count > 0 ? lista[0].Id : Guid.Empty;
        }

        private ContatoViewListInfo()
        { }

        #endregion

        #region Data Access

        /// <summary>
        /// An empty Guid means "no condition" for both Id and group. The filter and the sort order
        /// are trimmed, and null becomes empty.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public string Filter;
            public string SortOrder;
            public Guid GrupoGerencialId;
            public Guid Id;

            public FilterCriteria(string filter, string sortOrder, Guid grupoGerencialId, Guid id)
            {
                Filter = (filter ?? string.Empty).Trim();
                SortOrder = (sortOrder ?? string.Empty).Trim();
                GrupoGerencialId = grupoGerencialId;
                Id = id;
            }
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Events stay off during loading, and the list is unlocked only so Add can work. Both
            // are restored once the rows are loaded.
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
                using (SqlCommand cm = cn.CreateCommand())
                {
                    // "1 = 1" lets every optional condition be appended with " AND ", with no
                    // special case for the first one.
                    string where = "1 = 1";
                    if (criteria.Id != Guid.Empty)
                    {
                        where += " AND Id = @Id";
                        cm.Parameters.AddWithValue("@Id", criteria.Id);
                    }
                    if (criteria.GrupoGerencialId != Guid.Empty)
                    {
                        where += " AND GrupoGerencialId = @GrupoGerencialId";
                        cm.Parameters.AddWithValue("@GrupoGerencialId", criteria.GrupoGerencialId);
                    }
                    // Parentheses keep an OR inside the filter from escaping the other conditions.
                    // For example, group G with filter "Leasing = 1" gives "WHERE 1 = 1 AND
                    // GrupoGerencialId = @GrupoGerencialId AND (Leasing = 1) ORDER BY
                    // NomeRazaoSocial".
                    if (criteria.Filter.Length > 0)
                        where += " AND (" + criteria.Filter + ")";
                    cm.CommandType = CommandType.Text;
                    cm.CommandText = "SELECT * FROM Principal_Contatos WHERE " + where
                        + " ORDER BY " + (criteria.SortOrder.Length > 0 ? criteria.SortOrder : "NomeRazaoSocial");
                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        while (dr.Read())
                        {
                            // Each row becomes a full Contato marked as existing, through
                            // GetChild.
                            Add(Contato.GetChild(dr));
                        }
                    }
                }
            }
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        #endregion
    }
}
