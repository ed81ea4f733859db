/*
 * Editable list of the observations of one service, loaded and saved through the CSLA DataPortal
 * on Database.MELMELINConnection. Fetch runs GetObservacoes and wraps each row as a child; Update
 * first deletes the removed items and then inserts or updates the rest on one open connection. The
 * list numbers new items after the current count and closes the Ordem gap left by a removed item.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using OtimizaCsla;
using Csla.Data;

namespace SIV.Library.Observacoes
{
    [Serializable()]
    public class ObservacaoList : BusinessListBase<ObservacaoList, ObservacaoChild>
    {
        #region " Atributos e Propridades de Negócio"

        /// <summary>
        /// Set by New or from the fetch criteria and passed to every child created by AddNewCore.
        /// </summary>
        int _servicoId = 0;
        public int ServicoId
        {
            get { return _servicoId; }
        }

        #endregion

        #region " Autorização "

        public static bool CanGetObject()
        {
            // Each check goes through the current CSLA principal; for SivPrincipal the answer
            // comes from SivIdentity.IsInRole.
            return Csla.ApplicationContext.User.IsInRole("ObservacaoGet");
        }

        public static bool CanAddObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ObservacaoAdd");
        }

        public static bool CanUpdateObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ObservacaoUpdate");
        }

        public static bool CanDeleteObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ObservacaoDelete");
        }

        #endregion

        #region " Factory Methods "

        private ObservacaoList()
        {
        }

        private ObservacaoList(int servicoId)
        {
            _servicoId = servicoId;
        }

        /// <summary>
        /// Builds an empty list in memory only; nothing is read from the database.
        /// </summary>
        public static ObservacaoList New(int servicoId)
        {
            return new ObservacaoList(servicoId);
        }

        public static ObservacaoList Get(int servicoId)
        {
            return DataPortal.Fetch<ObservacaoList>(new FilterCriteria(servicoId));
        }

        [Serializable()]
        private class FilterCriteria
        {
            public int ServicoId;

            public FilterCriteria(int servicoId)
            {
                ServicoId = servicoId;
            }
        }


        #endregion

        #region " Data Access "

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // List-changed events are turned off while rows are added and turned back on once
            // loading ends.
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

                // The service id comes from the criteria so children added later belong to the
                // same service.
                _servicoId = criteria.ServicoId;
                ExecuteFetch(cn, criteria);
            }

            RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {

                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "GetObservacoes";
                cm.Parameters.AddWithValue("@ServicoId", criteria.ServicoId);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {  
                        this.Add(ObservacaoChild.GetObservacaoChild(dr));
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

                // Deletions run before inserts and updates; clearing DeletedList afterwards keeps
                // the same items from being deleted again on the next save.
                foreach (ObservacaoChild item in DeletedList)
                {
                    item.DeleteSelf(cn);
                }
                DeletedList.Clear();

                foreach (ObservacaoChild item in this)
                {
                    // IsNew picks the procedure: new items go to Insert and saved ones to Update,
                    // and both return early when the item is not dirty.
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

        #endregion

        #region " Métodos "

        protected override object AddNewCore()
        {
            var novaObservacao = ObservacaoChild.NewObservacaoChild(_servicoId);
            // Example: with three items in the list, the new one gets Ordem 4.
            novaObservacao.Ordem = (this.Count) + 1;
            base.Add(novaObservacao);

            return novaObservacao;
        }
        public ObservacaoChild GetByOrdem(int ordem)
        {
            foreach (ObservacaoChild item in this)
            {
                if (item.Ordem == ordem)
                {
                    return item;
                }
            }

            return null;
        }
        /// <summary>
        /// Hides the base Remove to renumber after removal; example: removing the item with Ordem 2
        /// from 1, 2, 3, 4 leaves 1, 2, 3.
        /// </summary>
        public bool Remove(ObservacaoChild item)
        {
            int index = item.Ordem;
            bool result = base.Remove(item);


            // Reordenar lista
            foreach (ObservacaoChild i in this)
            {
                // Each decrement goes through the Ordem setter and marks the item dirty, so the
                // new positions are written on the next save.
                if (i.Ordem > index)
                    i.Ordem--;
            }

            return result;
        }
        #endregion

    }
}
