using System;
using Csla;
using Csla.Data;
using CoreLibrary;
using Database = SIV.Library.Database;
using SIV.Library.Servicos;


namespace SIV.Library.SERPRO.ProcedimentosEscoposServicos
{
    /// <summary>
    /// Escopos de um procedimento de análise documental
    /// </summary>
    [Serializable]
    public class ProcedimentoEscopoServicoSerproListChild : BusinessListBase<ProcedimentoEscopoServicoSerproListChild, ProcedimentoEscopoServicoSerproChild>
    {
        #region Factory Methods

        internal static ProcedimentoEscopoServicoSerproListChild New()
        {
            return new ProcedimentoEscopoServicoSerproListChild();
        }

        internal static ProcedimentoEscopoServicoSerproListChild Get(SafeDataReader dr)
        {
            return new ProcedimentoEscopoServicoSerproListChild(dr);
        }

        #endregion

        #region Constructor

        private ProcedimentoEscopoServicoSerproListChild()
        {
            MarkAsChild();
        }

        private ProcedimentoEscopoServicoSerproListChild(SafeDataReader dr)
        {
            MarkAsChild();
            Fetch(dr);
        }
        #endregion

        #region Data Access

        private void Fetch(SafeDataReader dr)
        {
            RaiseListChangedEvents = false;
            while (dr.Read())
                Add(ProcedimentoEscopoServicoSerproChild.Get(dr));
            RaiseListChangedEvents = true;
        }

		#region Update
        internal void Update(OtmSqlConnection cn, Servico parent)
        {
            RaiseListChangedEvents = false;
            foreach (ProcedimentoEscopoServicoSerproChild child in DeletedList)
                child.DeleteSelf(cn);
            DeletedList.Clear();
            foreach (ProcedimentoEscopoServicoSerproChild child in this)
            {
                if (child.IsNew)
                    child.Insert(cn, parent);
                else
                    child.Update(cn, parent);
            }
            RaiseListChangedEvents = true;
        }

		#endregion

        /// <summary>
        /// Determina se a lista /a coleção contém o procedimento de análise, desconsiderando escopos desistidos ou reavaliados
        /// </summary>
        /// <param name="procedimentoEscopoId">Id do procedimento a ser pesquisado na lista</param>
        /// <returns>
        ///     <b>true</b>:_foi encontrado o elemento na lista
        ///     <b>false</b>: elemento não encontrado
        /// </returns>
        public bool ContemProcedimentoEscopoId(System.Guid procedimentoEscopoId)
        {
            foreach (ProcedimentoEscopoServicoSerproChild item in this)
            {
                if ((item.ProcedimentoEscopoId == procedimentoEscopoId) && (item.EscopoReavaliado == false && item.EscopoDesistido == false))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Obtém o elemento da lista especificado pelo ID da escopo técnico de análise
        /// </summary>
        /// <param name="escopoId">ID do escopo técnico de análise</param>
        /// <returns>O elemento da lista</returns>
        public ProcedimentoEscopoServicoSerproChild ObterProcedimentoChildId(System.Guid escopoId)
        {
            foreach (ProcedimentoEscopoServicoSerproChild item in this)
            {
                if (item.ProcedimentoEscopoId == escopoId)
                    return item;
            }

            return null;
        }

        #endregion


    }
}
