/*
 * Editable child list of an organ's access links, loaded from a reader and saved on the parent's
 * connection. Update first deletes the removed items, then inserts new items and updates existing
 * ones; each item decides from its own dirty flag whether to touch the database. Adicionar refuses
 * a second item with the same access id, and ObterOrgaoAcessoPorAcessoId looks an item up by that
 * id.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Validation;
using Csla.Data;

namespace SIV.Library.SisLit.Orgaos.OrgaosAcessos
{
    [Serializable()]
    public class OrgaoAcessoSisLitChildList : BusinessListBase<OrgaoAcessoSisLitChildList, OrgaoAcessoSisLitChild>
    {
        #region Factory Methods

        internal static OrgaoAcessoSisLitChildList New()
        {
            return new OrgaoAcessoSisLitChildList();
        }

        internal static OrgaoAcessoSisLitChildList Get(SafeDataReader dr)
        {
            return new OrgaoAcessoSisLitChildList(dr);
        }

        #endregion

        #region Constructor

        public OrgaoAcessoSisLitChildList()
        {
            // Marked as a child list so it is saved only through the parent object.
            MarkAsChild();
        }

        #endregion

        private OrgaoAcessoSisLitChildList(SafeDataReader dr)
        {
            MarkAsChild();
            Fetch(dr);
        }

        //*****************************************************
        //
        /// <summary>
        /// Busca da lista de acessos do órgão
        /// </summary>
        //
        //*****************************************************
        private void Fetch(SafeDataReader dr)
        {
            // Events are off while rows are added, so bound controls are not refreshed once per
            // row. The loop reads until the reader has no more rows.
            this.RaiseListChangedEvents = false;
            while (dr.Read())
            {
                this.Add(OrgaoAcessoSisLitChild.Get(dr));
            }
            this.RaiseListChangedEvents = true;
        }

        //*****************************************************
        //
        /// <summary>
        /// Atualização dos acessos do órgão
        /// </summary>
        //
        //*****************************************************
        internal void Update(SqlConnection cn, OrgaoSisLit parent)
        {
            // Items removed from the list wait in DeletedList. They are deleted first, and the
            // list is then cleared so they are not deleted again on the next save.
            this.RaiseListChangedEvents = false;

            //DeletedInfoList
            foreach (OrgaoAcessoSisLitChild deletedInfoOrgaoAcesso in DeletedList)
                deletedInfoOrgaoAcesso.DeleteSelf(cn);

            //Limpar a lista 
            DeletedList.Clear();

            // Because deletes run first, a pair that was removed and added again is deleted before
            // its new row is inserted. IsNew picks Insert or Update for each remaining item.
            foreach (OrgaoAcessoSisLitChild child in this)
            {
                if (child.IsNew)
                    child.Insert(cn, parent);
                else
                    child.Update(cn, parent);
            }

            this.RaiseListChangedEvents = true;
        }

        public OrgaoAcessoSisLitChild ObterOrgaoAcessoPorAcessoId(Guid acessoLinkServicoId)
        {
            foreach (OrgaoAcessoSisLitChild orgaoAcesso in this)
            {
                if (orgaoAcesso.AcessoLinkServicoId == acessoLinkServicoId)
                    return orgaoAcesso;
            }
            // Returns null when no item has that access id.
            return null;
        }

        public void Adicionar(OrgaoAcessoSisLitChild orgaoAcessoChild)
        {
            foreach (OrgaoAcessoSisLitChild orgaoAcesso in this)
            {
                // Only access ids are compared, so the same access cannot appear twice even under
                // a different organ name.
                if (orgaoAcesso.AcessoLinkServicoId == orgaoAcessoChild.AcessoLinkServicoId)
                    throw new ValidationException(string.Format("O Acesso '{0}' já foi adicionado.", orgaoAcessoChild.AcessoNome));
            }

            // Picks the insert position: 0 for an empty list. Otherwise the loop reaches the last
            // item, whose IndexOf is Count - 1, and sets the index to Count; with 3 items the
            // index becomes 3 and the new item is appended.
            int index = -1;
            if (this.Count == 0) index = 0;

            foreach (OrgaoAcessoSisLitChild orgaoAcesso in this)
            {
                if (index > -1) break;
                if ((this.Count - 1) == this.IndexOf(orgaoAcesso))
                    index = this.Count;
            }

            this.Insert(index, orgaoAcessoChild);
        }
    }
}
