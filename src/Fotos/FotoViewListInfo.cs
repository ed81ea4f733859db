using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIV.Library.Fotos
{
    /// <summary>
    /// Nome da Classe          : FotoViewListInfo
    /// Descrição da Classe     : Fotos de processo fotográfico para exibição dentro de DataGrids
    /// </summary> 
    [Serializable]
    public class FotoViewListInfo : ReadOnlyListBase<FotoViewListInfo, FotoViewChildInfo>
    {
        private FotoViewListInfo()
        { /* require use of factory methods */ }

        #region Métodos Fabricas
        public static FotoViewListInfo GetFotoViewListInfo(string filter)
        {
            return DataPortal.Fetch<FotoViewListInfo>(new FilterCriteria(filter));
        }

        public static FotoViewListInfo GetPorProcessoId(int processoId)
        {
            return GetFotoViewListInfo(string.Format("ProcessoId = {0}", processoId));
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            RaiseListChangedEvents = false;
            IsReadOnly = false;
            using (var cn = new SqlConnection(Database.MELMELINConnection))
            {
                try { cn.Open(); }
                catch (Exception ex) { throw new DatabaseConnectionException(cn, ex); }
                using (var cm = cn.CreateCommand())
                {
                    cm.CommandType = CommandType.Text;
                    cm.CommandText = "SELECT * FROM ViewFotos" + (criteria.Filter != string.Empty ? " WHERE " + criteria.Filter : string.Empty) + " ORDER BY Id";
                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        while (dr.Read())
                            Add(FotoViewChildInfo.GetFotoViewChildInfo(dr));
                    }
                }
            }
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }
        #endregion

        #region Métodos
        /// <summary>
        /// Imagem da primeira foto na localização dada; null quando não há.
        /// </summary>
        public byte[] ObterImagemPorLocalizacao(FotosLocalizacao localizacao)
        {
            foreach (FotoViewChildInfo item in this)
                if (item.FotoLocalizacaoId == localizacao)
                    return item.ObterFoto();
            return null;
        }

        /// <summary>
        /// Foto do certificado de inspeção; null quando não há.
        /// </summary>
        public FotoViewChildInfo ObterFotoCI()
        {
            foreach (FotoViewChildInfo item in this)
                if (item.FotoLocalizacaoId == FotosLocalizacao.CertificadoInspecao)
                    return item;
            return null;
        }

        /// <summary>
        /// Foto adquirida pelo canal dado, fora a do certificado de inspeção; null quando não há.
        /// </summary>
        public FotoViewChildInfo ObterFotoPorCanal(byte canal)
        {
            foreach (FotoViewChildInfo item in this)
                if (item.Canal == canal && item.FotoLocalizacaoId != FotosLocalizacao.CertificadoInspecao)
                    return item;
            return null;
        }
        #endregion

        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = string.Empty;

            public FilterCriteria(string filter)
            {
                this.Filter = filter;
            }
        }
    }
}
