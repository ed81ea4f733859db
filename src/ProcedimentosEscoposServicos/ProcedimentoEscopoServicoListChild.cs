using System;
using System.Linq;

using Csla;
using Csla.Data;
using CoreLibrary;

using SIV.Library.ProcedimentosEscopos;
using SIV.Library.Servicos;


namespace SIV.Library.ProcedimentosEscoposServicos
{
    #region Lista
    [Serializable]
    public class ProcedimentoEscopoServicoListChild : BusinessListBase<ProcedimentoEscopoServicoListChild, ProcedimentoEscopoServicoChild>
    {
        #region Factory Methods

        /// <summary>
        /// Cria uma nova lista de classes 
        /// </summary>
        /// <returns>Uma nova lista de classes</returns>
        internal static ProcedimentoEscopoServicoListChild New()
        {
            return new ProcedimentoEscopoServicoListChild();
        }
  
        /// <summary>
        /// Retorna uma nova lista a partir do DataReader passado como parâmetro
        /// </summary>
        /// <param name="dr">DataReader a ser utilizado</param>
        /// <returns>Uma nova lista cheia de informações</returns>
        internal static ProcedimentoEscopoServicoListChild Get(SafeDataReader dr)
        {
            return new ProcedimentoEscopoServicoListChild(dr);
        }

        /// <summary>
        /// Construtor. Não possibilita criação via new. Deve-se usar New
        /// </summary>
        private ProcedimentoEscopoServicoListChild() 
        {
            MarkAsChild();
        }

        /// <summary>
        /// Construtor. Não possibilita criação via new. Deve-se usar Get
        /// </summary>
        private ProcedimentoEscopoServicoListChild(SafeDataReader dr):base ()
        {
            MarkAsChild();
            Fetch(dr);
        }

        #endregion

        #region Data Access Methods
        
    
        /// <summary>
        /// Preenche os dados da lista a partir de um DataReader
        /// </summary>
        /// <param name="dr">DataReader a ser utilizado</param>
        private void Fetch(SafeDataReader dr)
        {
            this.RaiseListChangedEvents = false;
            while (dr.Read())
            {
                Add(ProcedimentoEscopoServicoChild.Get(dr));
            }
            this.RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Atualiza os dados da lista
        /// </summary>
        /// <param name="cn">Conexão a ser utilizada</param>
        internal void Update(OtmSqlConnection cn, Servico parent)
        {
            this.RaiseListChangedEvents = false;
            // update (thus deleting) any deleted child objects
            foreach (ProcedimentoEscopoServicoChild obj in DeletedList)
                obj.DeleteSelf(cn);
            // now that they are deleted, remove them from memory too
            this.DeletedList.Clear();

            // add/update any current child objects
            foreach (ProcedimentoEscopoServicoChild obj in this)
            {
                if (obj.IsNew)
                    obj.Insert(cn, parent);
                else
                    obj.Update(cn, parent);
            }
            this.RaiseListChangedEvents = true;
        }

		/// <summary>
		/// Determina se a lista contém um escopo cujo Escopo.Id 
		/// </summary>
		public bool ContemEscopoId(int escopoid)
		{
            foreach (ProcedimentoEscopoServicoChild o in this)
                if (o.ProcedimentoEscopoId == escopoid)
                    return true;

			return false;    
		}

        public bool ContemProcedimentoEscopoId(int procedimentoEscopoId)
        {
            foreach (ProcedimentoEscopoServicoChild o in this)
                if (o.ProcedimentoEscopoId == procedimentoEscopoId)
                    return true;

            return false;
        }

        public ProcedimentoEscopoServicoChild ObterProcedimentoChildId(int escopoId)
        {
            foreach (ProcedimentoEscopoServicoChild o in this)
                if (o.ProcedimentoEscopoId == escopoId)
                    return o;

            return null;
        }

        #endregion
   
    }
    #endregion
}
