/*
 * Holds the editable nonconformity children of one inspection, loading them by inspection id
 * through a stored procedure and saving deletions, inserts and updates on one connection.
 * IncluirNaoConformidade builds a child from a dotted code of up to three levels
 * (group.element.item). It looks each prefix up in the nonconformity table for a provider and
 * copies its code and description into the child. The lookup helpers scan the loaded children in
 * order and return the first match or null.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OtimizaCsla;
using SIV.Library.Tabelas.TabelaNaoConformidades;

namespace SIV.Library.NaoConformidades
{
    [Serializable]
    public class NaoConformidadeList : BusinessListBase<NaoConformidadeList, NaoConformidadeChild>
    {
        #region Business Methods

        /// <summary>
        /// AddNew calls this, and IncluirNaoConformidade uses AddNew. The child is added before it
        /// is returned, so the caller gets an object that is already in the list.
        /// </summary>
        protected override object AddNewCore()
        {
            NaoConformidadeChild child = NaoConformidadeChild.New();
            Add(child);
            return child;
        }

        #endregion // Business Methods

        #region Factory Methods

        private NaoConformidadeList()
        { /* require use of factory methods */ }

        public static NaoConformidadeList New()
        {
            return new NaoConformidadeList();
        }

        public static NaoConformidadeList Get(int inspecaoId)
        {
            // The data portal calls the private DataPortal_Fetch overload that takes
            // FilterCriteria.
            return DataPortal.Fetch<NaoConformidadeList>(new FilterCriteria(inspecaoId));
        }

        #endregion // Factory Methods

        #region Authorization Rules

        public static bool CanGetObject()
        {
            return ApplicationContext.User.IsInRole("ResultadoGet");
        }

        public static bool CanAddObject()
        {
            return ApplicationContext.User.IsInRole("ResultadoAdd");
        }

        public static bool CanUpdateObject()
        {
            return ApplicationContext.User.IsInRole("ResultadoUpdate");
        }

        public static bool CanDeleteObject()
        {
            return ApplicationContext.User.IsInRole("ResultadoDelete");
        }

        #endregion // Authorization Rules

        #region Data Access

        [Serializable()]
        private class FilterCriteria
        {
            public int InspecaoId;

            public FilterCriteria(int inspecaoId)
            {
                InspecaoId = inspecaoId;
            }
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // List-changed events are off while the rows are added one by one, and they are turned
            // back on at the end.
            RaiseListChangedEvents = false;

            using (SqlConnection cn = new SqlConnection(Database.MELMELINConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // Only a failure to open is wrapped with the connection. Errors from the query
                    // itself propagate unchanged.
                    throw new DatabaseConnectionException(cn, ex);
                }

                ExecuteFetch(cn, criteria);
            }

            RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            using (var cmd = cn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.CommandText = "GetListNaoConformidade";
                cmd.Parameters.AddWithValue("@InspecaoId", criteria.InspecaoId);
                using (var dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    // Each row becomes one child through NaoConformidadeChild.Get, so an
                    // inspection with no rows gives an empty list.
                    while (dr.Read())
                        Add(NaoConformidadeChild.Get(dr));
                }
            }
        }

        protected override void DataPortal_Update()
        {
            RaiseListChangedEvents = false;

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

                // Deletions run first, on the same open connection as the inserts and updates, for
                // children removed from the list.
                foreach (NaoConformidadeChild child in DeletedList)
                    child.DeleteSelf(cn);

                // Clearing after the deletes keeps a second save from deleting the same rows
                // again.
                DeletedList.Clear();

                // New children are inserted and every other child goes through Update, with the
                // list passed as the parent.
                foreach (NaoConformidadeChild child in this)
                {
                    if (child.IsNew)
                        child.Insert(cn, this);
                    else
                        child.Update(cn, this);
                }
            }

            RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Deletes one row by id straight through the stored procedure, outside the list and its
        /// DeletedList. A list that is already loaded still holds that child until it is fetched
        /// again.
        /// </summary>
        public static void Delete(int id)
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

                using (var cmd = cn.CreateCommand())
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.CommandText = "DeleteNaoConformidade";
                    cmd.Parameters.AddWithValue("@Id", id);
                    cmd.ExecuteNonQuery();
                }
            }
        }

        #endregion

        #region Auxiliares

        /// <summary>
        /// Adds one child for a code such as 12.3.4. The full code is checked first, then 12, 12.3
        /// and 12.3.4 are looked up for the provider, and their data is copied in as group, element
        /// and item.
        /// </summary>
        public void IncluirNaoConformidade(string codigo, int inspecaoId, string provedor)
        {

            NaoConformidadeTabelaInfo grupoInfo = null, elementoInfo = null, itemInfo = null;

            try
            {
                // The whole code must exist in the table. When the lookup reports
                // RowNotFoundException, the method returns without adding anything.
                grupoInfo = NaoConformidadeTabelaInfo.GetTabelaNaoConformidadeInfo(codigo, provedor);
            }
            catch (DataPortalException ex)
            {
                if (ex.BusinessException is RowNotFoundException)
                    return;
            }


            string[] valoresCodigo = codigo.Split('.');
            for (int ctrl = 0; ctrl < valoresCodigo.Length; ctrl++)
            {
                switch (ctrl)
                {
                    // Only the first three segments are visited. Each level is looked up by the
                    // prefix up to that segment, and lookup errors propagate to the caller.
                    case 0:
                        try
                        {
                            grupoInfo = NaoConformidadeTabelaInfo.GetTabelaNaoConformidadeInfo(valoresCodigo[0], provedor);
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                        break;
                    case 1:
                        try
                        {
                            elementoInfo = NaoConformidadeTabelaInfo.GetTabelaNaoConformidadeInfo(valoresCodigo[0] + "." + valoresCodigo[1], provedor);
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                        break;
                    case 2:
                        foreach (NaoConformidadeChild item in this)
                        {
                            // A full three-level code may appear only once in the list, except
                            // 99.1.1, which can be added repeatedly. This check runs before the
                            // item lookup.
                            if (item.NaoConformidadeCodigo.Equals(codigo) && codigo != "99.1.1")
                                throw new Exception(SIVWinMensagens.MensagemAlerta.ItemNaoConformidadeJaIncluido);
                        }
                        try
                        {
                            itemInfo = NaoConformidadeTabelaInfo.GetTabelaNaoConformidadeInfo(valoresCodigo[0] + "." + valoresCodigo[1] + "." + valoresCodigo[2], provedor);
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                        break;
                }
            }
            
            // AddNew goes through AddNewCore, so the child is already in the list when its fields
            // are set.
            NaoConformidadeChild child = AddNew();
            child.InspecaoId = inspecaoId;

            // The number of segments decides how many levels are copied. One segment gives the
            // group only, two add the element, and three add the item with its defect text.
            if (valoresCodigo.Length == 1)
            {
                AdicionarDadosGrupo(child, grupoInfo);
                ApplyEdit();
            }
            else if (valoresCodigo.Length == 2)
            {
                AdicionarDadosGrupo(child, grupoInfo);
                AdicionarDadosElemento(child, elementoInfo);
                ApplyEdit();
            }
            else if (valoresCodigo.Length == 3)
            {
                AdicionarDadosGrupo(child, grupoInfo);
                AdicionarDadosElemento(child, elementoInfo);
                AdicionarDadosItem(child, itemInfo);
                ApplyEdit();
            }
        }

        /// <summary>
        /// The item level sets the child's own nonconformity code and description, and the table's
        /// Defeito becomes DescricaoAdicional.
        /// </summary>
        private void AdicionarDadosItem(NaoConformidadeChild child, NaoConformidadeTabelaInfo naoConformidadeInfo)
        {
            child.DefinirNaoConformidadeCodigo = naoConformidadeInfo.Codigo;
            child.DefinirNaoConformidadeDescricao = naoConformidadeInfo.Descricao;
            child.DescricaoAdicional = naoConformidadeInfo.Defeito;
        }

        private void AdicionarDadosElemento(NaoConformidadeChild child, NaoConformidadeTabelaInfo naoConformidadeInfo)
        {
            child.DefinirElementoCodigo = naoConformidadeInfo.Codigo;
            child.DefinirElementoDescricao = naoConformidadeInfo.Descricao;
        }

        private void AdicionarDadosGrupo(NaoConformidadeChild child, NaoConformidadeTabelaInfo naoConformidadeInfo)
        {
            child.DefinirGrupoCodigo = naoConformidadeInfo.Codigo;
            child.DefinirGrupoDescricao = naoConformidadeInfo.Descricao;
        }

        /// <summary>
        /// Matches on GrupoCodigo, so it returns the first child in that group, or null.
        /// </summary>
        public NaoConformidadeChild GetNaoConformidadeByCodigo(string codigo)
        {
            foreach (NaoConformidadeChild _nConformidade in this)
            {
                if (_nConformidade.GrupoCodigo == codigo)
                    return _nConformidade;
            }
            return null;
        }

        /// <summary>
        /// Removal goes through the list, so a child that already existed is deleted by the next
        /// DataPortal_Update.
        /// </summary>
        public void RemoverNaoConformidade(object codigo)
        {
            Remove(GetById(codigo));
        }

        /// <summary>
        /// Returns true when some child of the group has an element code containing a dot. For
        /// example, 12.3 splits into two parts and counts, while a bare group code 12 does not.
        /// </summary>
        public bool GrupoPossuiNaoConformidade(string codigoGrupo)
        {
            foreach (NaoConformidadeChild child in this)
            {
                if ((child.GrupoCodigo == codigoGrupo) && (child.ElementoCodigo.Split('.').Length > 1))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Both sides are compared as strings, so an int 5 and the text 5 match. A null id throws
        /// on ToString.
        /// </summary>
        public NaoConformidadeChild GetById(object id)
        {
            foreach (NaoConformidadeChild child in this)
            {
                if (child.GetId.ToString().Equals(id.ToString()))
                    return child;
            }
            return null;
        }

        #endregion
    }

}
