using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIV.Library.Fotos.Laudo
{
    /// <summary>
    /// Nome da Classe          : FotosManualList
    /// Descrição da Classe     : Fotos manuais de uma inspeção
    /// </summary> 
    [Serializable]
    public class FotosManualList : ReadOnlyListBase<FotosManualList, FotoManualChild>
    {
        private FotosManualList()
        { /* require use of factory methods */ }

        #region Métodos Fabricas
        public static FotosManualList Get(int inspecaoId)
        {
            return DataPortal.Fetch<FotosManualList>(new Criteria(inspecaoId));
        }

        private void DataPortal_Fetch(Criteria criteria)
        {
            RaiseListChangedEvents = false;
            IsReadOnly = false;
            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                try { cn.Open(); }
                catch (Exception ex) { throw new DatabaseConnectionException(cn, ex); }
                using (var cm = cn.CreateCommand())
                {
                    cm.CommandType = CommandType.StoredProcedure;
                    cm.CommandText = "GetListFotoManual";
                    cm.Parameters.AddWithValue("@InspecaoId", criteria.InspecaoId);
                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        while (dr.Read())
                            Add(FotoManualChild.Get(dr));
                    }
                }
            }
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }
        #endregion

        #region Métodos
        /// <summary>
        /// As fotos ordenadas pela posição (ordem estável: mesma posição mantém a ordem da lista).
        /// </summary>
        public List<FotoManualChild> OrdenarPorPosicao()
        {
            return this.OrderBy(f => f.OrdemAtual).ToList();
        }

        /// <summary>
        /// A foto cujo tipo tem o número de imagem dado; null quando não há.
        /// </summary>
        public FotoManualChild GetByImagemNumero(int imagemNumero)
        {
            foreach (FotoManualChild item in this)
                if (item.FotoTipoId != 0 && item.FotoTipoInfo.FotoNumero == imagemNumero)
                    return item;
            return null;
        }
        #endregion

        [Serializable()]
        private class Criteria
        {
            public int InspecaoId;

            public Criteria(int inspecaoId)
            {
                this.InspecaoId = inspecaoId;
            }
        }
    }
}
