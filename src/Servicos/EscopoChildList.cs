/*
 * Holds the EscopoChild items that belong to one Servico as a CSLA child list. The list starts
 * either empty or filled from a data reader, with one item per row read. When saved, Update
 * deletes the items removed from the list, clears that record, then inserts the new items under
 * the given parent. Items already stored are not rewritten. Helper methods find, add and remove
 * items by EscopoId, and AddEscopo skips an id that is already present.
 */
using System;

using Csla;
using Csla.Data;
using System.Data.SqlClient;
using CoreLibrary;

namespace SIV.Library.Servicos
{
    [Serializable()]
    public class EscopoChildList : BusinessListBase<EscopoChildList, EscopoChild>
    {
        #region Business Methods

        /// <summary>
        /// NotUndoable keeps the parent reference out of CSLA undo snapshots.
        /// </summary>
        [NotUndoable()]
        private Servico _parent;
        public Servico Parent
        {
            get { return _parent; }
        }

        #endregion

        #region Factory Methods
        internal static EscopoChildList NewEscopoChildList(Servico parent)
        {
            return new EscopoChildList(parent);
        }


        internal static EscopoChildList GetEscopoChildList(Servico parent, SafeDataReader dr)
        {
            return new EscopoChildList(parent, dr);
        }

        private EscopoChildList(Servico parent)
        {
            _parent = parent;
            // As a child, the list is saved through its parent's Update rather than on its own.
            MarkAsChild();
        }

        private EscopoChildList(Servico parent, SafeDataReader dr)
        {
            _parent = parent;
            MarkAsChild();
            Fetch(dr);
        }

        private void Fetch(SafeDataReader dr)
        {
            // Events stay off during the bulk load, so listeners are not notified once per row.
            RaiseListChangedEvents = false;
            while (dr.Read())
            {
                Add(EscopoChild.GetEscopoChild(dr));
            }
            RaiseListChangedEvents = true;
        }

        internal void Update(OtmSqlConnection cn, Servico parent)
        {
            RaiseListChangedEvents = false;

            // Deletes run before inserts, so an id that was removed and then re-added is deleted
            // before it is inserted again.
            foreach (EscopoChild obj in this.DeletedList)
            {
                obj.DeleteSelf(cn);
            }

            // Empty the deleted list.
            this.DeletedList.Clear();

            // Insert the new child objects.
            foreach (EscopoChild obj in this)
            {
                if (obj.IsNew)
                {
                    obj.Insert(cn, parent);
                }
            }
            RaiseListChangedEvents = true;
        }
        #endregion

        #region Aux Methods

        public EscopoChild GetById(int escopoId)
        {
            foreach (EscopoChild escopo in this)
            {
                if (escopo.EscopoId == escopoId)
                {
                    return escopo;
                }
            }
            // Returns null when no item has the id; otherwise the first match is returned.
            return null;
        }

        public bool Contains(int escopoId)
        {
            foreach (EscopoChild escopo in this)
            {
                if (escopo.EscopoId == escopoId)
                {
                    return true;
                }
            }
            return false;
        }

        public void AddEscopo(int escopoId, string escopoNome)
        {
            if (!Contains(escopoId))
            {
                this.Add(EscopoChild.NewEscopoChild(escopoId, escopoNome));
            }
        }

        public void RemoveEscopo(int escopoId)
        {
            if (Contains(escopoId))
            {
                // Removing through the list places the item in DeletedList, where the next Update
                // deletes it.
                this.Remove(GetById(escopoId));
            }
        }

        #endregion
    }
}
