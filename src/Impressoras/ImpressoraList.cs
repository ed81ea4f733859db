/*
 * Holds the editable collection of printer settings (ImpressoraChild) and saves it as one unit.
 * Get fetches every row from GetListImpressora and builds one child per row. Saving runs
 * DataPortal_Update on one open connection: items removed from the list are deleted first, then
 * each remaining child is inserted or updated according to its IsNew state. The lookup members
 * find a child by DocumentoNome using case-sensitive string equality. Save replaces a failure
 * whose message names the document-name index with a message taken from MensagemRestricao.
 */
using System;
using System.Data.SqlClient;
using Csla.Data;
using System.Data;
using Csla;

namespace SIV.Library.Impressoras
{
    [Serializable]
    public class ImpressoraList : BusinessListBase<ImpressoraList, ImpressoraChild>
    {
        #region Regras de Neǵocio

        #endregion
        #region "Factory Methods"

        private ImpressoraList() { }

        public static ImpressoraList Get()
        {
            return DataPortal.Fetch<ImpressoraList>();
        }

        #endregion

        #region "Acesso ao Banco de Dados"

        private void DataPortal_Fetch()
        {
            // List change events are turned off during loading so bound controls are not notified
            // once for every added row.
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
                ExecuteFetch(cn);
            }
            RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "GetListImpressora";
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                   while (dr.Read())
                    {
                        this.Add(ImpressoraChild.GetImpressoraChild(dr));
                    }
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
                // Removed children are deleted before the rest are saved; DeletedList is then
                // cleared so the same items are not deleted again on a later save.
                foreach (ImpressoraChild item in DeletedList)
                {
                    item.DeleteSelf(cn);
                }
                DeletedList.Clear();
                foreach (ImpressoraChild item in this)
                {
                    // IsNew picks the command: new children go through AddImpressora and fetched
                    // ones through UpdateImpressora, and each child skips itself when it is not
                    // dirty.
                    if (item.IsNew)
                    {
                        item.Insert(cn, this);
                    }
                    else
                    {
                        item.Update(cn, this);
                    }
                }
            }
            RaiseListChangedEvents = true;
        }

        public void Remove(string documentoNome)
        {
            foreach (ImpressoraChild impressora in this)
            {
                if (impressora.DocumentoNome == documentoNome)
                {
                    // Only the first match is removed, and the loop exits at once because the
                    // collection has just changed; the base Remove moves a fetched child to
                    // DeletedList.
                    Remove(impressora);
                    return;
                }
            }
        }

        /// <summary>
        /// The getter never returns null. For a missing name it creates a new child with that
        /// DocumentoNome, adds it to the list and returns it, so the next save inserts it; for
        /// example, this["Recibo"] on a list without that name grows the list by one.
        /// </summary>
        public ImpressoraChild this[string documentoNome]
        {
            get
            {
                foreach (ImpressoraChild child in this)
                {
                    if (child.DocumentoNome == documentoNome)
                    {
                        return child;
                    }
                }
                ImpressoraChild totem = ImpressoraChild.NewImpressoraChild();
                totem.DocumentoNome = documentoNome;
                this.Add(totem);
                return totem;
            }
        }

        public bool Contains(string documentoNome)
        {
            foreach (ImpressoraChild impressora in this)
            {
                if (impressora.DocumentoNome == documentoNome)
                {
                    return true;
                }
            }
            return false;
        }


        #endregion



        public override ImpressoraList Save()
        {
            try
            {
                return base.Save();
            }
            catch (DataPortalException ex)
            {
                // The match is made on text in the business exception message; any other
                // DataPortalException is thrown again.
                if (ex.BusinessException.Message.Contains("IX_ParamImpressoras_DocumentoNome"))
                {
                    throw new Exception(MensagemRestricao.IX_ParamImpressoras_DocumentoNome);
                }
                throw ex;
            }
        }
    }
}
