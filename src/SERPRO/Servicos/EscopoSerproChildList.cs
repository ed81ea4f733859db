/*
 * Holds the scope links of one service as a CSLA child list and keeps each scope id at most once.
 * AddEscopo and RemoveEscopo edit the list in memory. The parent's save then calls Update with an
 * open connection, which deletes removed links first and then inserts new ones. Links already
 * stored are never rewritten.
 */
using System;
using Csla;
using Csla.Data;
using CoreLibrary;
using SIV.Library.Servicos;

namespace SIV.Library.SERPRO.Servicos
{
    [Serializable]
    public class EscopoSerproChildList : BusinessListBase<EscopoSerproChildList, EscopoSerproChild>
    {
        /// <summary>
        /// Excluded from CSLA undo snapshots, so an undo leaves the parent reference as it is.
        /// </summary>
        [NotUndoable]
        private Servico _parent;

        public Servico Parent
        {
            get { return _parent; }
        }

        internal static EscopoSerproChildList New(Servico parent)
        {
            return new EscopoSerproChildList(parent);
        }
        internal static EscopoSerproChildList Get(Servico parent, SafeDataReader dr)
        {
            return new EscopoSerproChildList(parent, dr);
        }

        private EscopoSerproChildList(Servico parent)
        {
            _parent = parent;
            MarkAsChild();
        }
        private EscopoSerproChildList(Servico parent, SafeDataReader dr)
        {
            _parent = parent;
            MarkAsChild();
            Fetch(dr);
        }

        /// <summary>
        /// Consumes every remaining row of the reader, one child per row, with list events muted
        /// during the bulk load.
        /// </summary>
        private void Fetch(SafeDataReader dr)
        {
            RaiseListChangedEvents = false;
            while (dr.Read())
            {
                Add(EscopoSerproChild.Get(dr));
            }
            RaiseListChangedEvents = true;
        }
        internal void Update(OtmSqlConnection cn, Servico parent)
        {
            RaiseListChangedEvents = false;

            // Deletes run before inserts, so removing and re-adding the same scope in one edit
            // deletes the old row before the new one is written. Clearing DeletedList afterwards
            // keeps the next save from repeating the deletes.
            foreach (EscopoSerproChild i in DeletedList)
            {
                i.DeleteSelf(cn);
            }
            DeletedList.Clear();

            foreach (EscopoSerproChild i in this)
            {
                if (i.IsNew)
                    i.Insert(cn, parent);
            }
            RaiseListChangedEvents = true;
        }

        public EscopoSerproChild GetById(Guid escopoId)
        {
            foreach (EscopoSerproChild escopoSerpro in this)
            {
                if (escopoSerpro.EscopoId == escopoId)
                    return escopoSerpro;
            }
            return null;
        }

        public bool Contains(Guid escopoId)
        {
            foreach (EscopoSerproChild escopoSerpro in this)
            {
                if (escopoSerpro.EscopoId == escopoId)
                    return true;
            }
            return false;
        }

        public void AddEscopo(Guid escopoId)
        {
            // Adding a scope that is already present is ignored, which keeps scope ids unique
            // within the list.
            if (!Contains(escopoId))
                Add(EscopoSerproChild.New(escopoId));
        }

        public void RemoveEscopo(Guid escopoId)
        {
            // Removal moves the child to DeletedList, so its row is deleted on the next Update; a
            // child never saved is skipped there by DeleteSelf because it is still new.
            if (Contains(escopoId))
                Remove(GetById(escopoId));
        }
    }
}
