/*
 * Loads read-only Id and Nome pairs for management groups, ordered by name. Each item is built
 * straight from the current reader row by GrupoGerencialViewChildInfo.Get, while the list fetch
 * builds the SELECT and adds one item per row.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace PrincipalLibrary.GruposGerenciais
{
    [Serializable()]
    public partial class GrupoGerencialViewChildInfo : ReadOnlyBase<GrupoGerencialViewChildInfo>
    {
        /// <summary>
        /// Both fields are set only from a reader row in Get, and neither has a setter.
        /// </summary>
        private Guid _id;
        private string _nome = string.Empty;

        public Guid Id
        {
            get { return _id; }
        }

        public string Nome
        {
            get { return _nome; }
        }

        protected override object GetIdValue()
        {
            return _id;
        }

        /// <summary>
        /// The reader must be positioned on a row that has the columns Id and Nome.
        /// </summary>
        internal static GrupoGerencialViewChildInfo Get(SafeDataReader dr)
        {
            GrupoGerencialViewChildInfo obj = new GrupoGerencialViewChildInfo();
            obj._id = dr.GetGuid("Id");
            obj._nome = dr.GetString("Nome");
            return obj;
        }

        /// <summary>
        /// The private constructor leaves Get, which is called by the list fetch, as the only way
        /// to create an item.
        /// </summary>
        private GrupoGerencialViewChildInfo()
        { }
    }

    /// <summary>
    /// Lista dos grupos gerenciais, ordenada pelo nome.
    /// </summary>
    [Serializable()]
    public partial class GrupoGerencialViewListInfo : ReadOnlyListBase<GrupoGerencialViewListInfo, GrupoGerencialViewChildInfo>
    {
        #region Factory Methods

        /// <summary>
        /// Obtém os grupos gerenciais que atendem ao filtro (cláusula WHERE; vazio traz todos).
        /// </summary>
        public static GrupoGerencialViewListInfo Get(string filter)
        {
            // The filter text is a raw WHERE condition. A null or blank filter returns every
            // group.
            return DataPortal.Fetch<GrupoGerencialViewListInfo>(new FilterCriteria(filter));
        }

        private GrupoGerencialViewListInfo()
        { }

        #endregion

        #region Data Access

        [Serializable()]
        private class FilterCriteria
        {
            public string Filter;

            public FilterCriteria(string filter)
            {
                // The filter is kept untrimmed, but the blank check in the fetch trims it first.
                Filter = filter ?? string.Empty;
            }
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Events stay off and the list is unlocked only while rows are added, then both are
            // restored.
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
                    cm.CommandType = CommandType.Text;
                    // The filter is appended as it is, without parentheses. For example, "Nome
                    // LIKE 'A%'" gives "SELECT Id, Nome FROM Principal_GruposGerenciais WHERE Nome
                    // LIKE 'A%' ORDER BY Nome", and a filter of spaces adds no WHERE.
                    cm.CommandText = "SELECT Id, Nome FROM Principal_GruposGerenciais"
                        + (criteria.Filter.Trim().Length > 0 ? " WHERE " + criteria.Filter : string.Empty)
                        + " ORDER BY Nome";
                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        while (dr.Read())
                        {
                            Add(GrupoGerencialViewChildInfo.Get(dr));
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
