/*
 * Editable child list of TabelaPortariaTipoVeiculoChild items that is saved through its parent, a
 * TabelaPortaria. It is built empty with New, or from every remaining row of a reader with Get.
 * Update uses the parent's open connection: it first deletes removed items, then inserts new items
 * and updates existing ones. Adicionar rejects duplicates, and RemoverPorTipoVeiculoId removes the
 * first match.
 */
using System;
using System.Linq;
using Csla;
using Csla.Data;
using System.Data.SqlClient;
using Csla.Validation;

namespace SIV.Library.Tabelas.TabelaPortarias
{
    [Serializable]
    public class TabelaPortariaTipoVeiculoList : BusinessListBase<TabelaPortariaTipoVeiculoList, TabelaPortariaTipoVeiculoChild>
    {
        internal static TabelaPortariaTipoVeiculoList New()
        {
            return new TabelaPortariaTipoVeiculoList();
        }

        internal static TabelaPortariaTipoVeiculoList Get(SafeDataReader dr)
        {
            return new TabelaPortariaTipoVeiculoList(dr);
        }

        private TabelaPortariaTipoVeiculoList()
        {
            // MarkAsChild stops the list being saved on its own, so persistence goes through the
            // parent.
            MarkAsChild();
        }

        private TabelaPortariaTipoVeiculoList(SafeDataReader dr)
        {
            MarkAsChild();
            Fetch(dr);
        }

        private void Fetch(SafeDataReader dr)
        {
            RaiseListChangedEvents = false;

            // Reads to the end of the result set, one child per row, leaving the reader exhausted.
            while(dr.Read())
            {
            	Add(TabelaPortariaTipoVeiculoChild.Get(dr));
            }
            
            RaiseListChangedEvents = true;
        }
        
        /// <summary>
        /// Deletes happen before inserts and updates. DeletedList is then cleared, so a second
        /// Update call does not issue the same deletes again.
        /// </summary>
        internal void Update(SqlConnection cn, TabelaPortaria parent)
        {
            RaiseListChangedEvents = false;

            // update (thus deleting) any deleted child objects
            foreach (TabelaPortariaTipoVeiculoChild tipoVeiculo in DeletedList)
                tipoVeiculo.DeleteSelf(cn);

            // now that they are deleted, remove them from memory too
            DeletedList.Clear();

            // add/update any current child objects
            foreach (TabelaPortariaTipoVeiculoChild tipoVeiculo in this)
            {
                // IsNew decides between INSERT and UPDATE. Both receive the parent so the children
                // can use its key.
                if(tipoVeiculo.IsNew)
                    tipoVeiculo.Insert(cn, parent);
                else
                    tipoVeiculo.Update(cn, parent);
            }

            RaiseListChangedEvents = true;
        }

        public void RemoverPorTipoVeiculoId(Int32 tipoVeiculoId)
        {
            // Enumerates a copy so that Remove does not alter the collection being iterated. Only
            // the first item with that TipoVeiculoId is removed, and the method returns at once.
            foreach (var xTipoVeiculo in Clone())
            {
                if(xTipoVeiculo.TipoVeiculoId == tipoVeiculoId)
                {
                    Remove(xTipoVeiculo);
                    return;
                }
            }

            // Reached only when no item has the given TipoVeiculoId.
            throw new ValidationException(SIVWinMensagens.MensagemAlerta.TabelaPortariaTipoVeiculoNaoEncontrado);
        }

        public void Adicionar(TabelaPortariaTipoVeiculoChild portariaTipoVeiculoChild)
        {
            foreach (var tipoVeiculoChild in this)
            {
                // A duplicate is a same pair of TipoVeiculoId and PortariaId. For example, adding
                // (TipoVeiculoId 3, PortariaId 7) when (3, 7) is already present throws, while (3,
                // 8) is accepted.
                if (tipoVeiculoChild.TipoVeiculoId == portariaTipoVeiculoChild.TipoVeiculoId && tipoVeiculoChild.PortariaId == portariaTipoVeiculoChild.PortariaId)
                    throw new ValidationException(SIVWinMensagens.MensagemAlerta.TabelaPortariaTipoVeiculoExistente);
            }

            Add(portariaTipoVeiculoChild);
        }

    }
}
