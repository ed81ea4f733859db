/*
 * Holds one report's Id and last-change timestamp as a read-only item of
 * LaudoRelatorioUltimaAlteracaoListInfo. The public constructor copies the reader's current row at
 * once, so the caller must already have advanced the reader. No exception wrapping is done, so a
 * missing column surfaces as the reader's own error.
 */
using System;
using System.Data;
using Csla;
using Csla.Data;

namespace SIV.Library.Tabelas.TabelaRelatorios
{
    public class LaudoRelatorioUltimaAlteracaoChildInfo : ReadOnlyBase<LaudoRelatorioUltimaAlteracaoChildInfo>
    {
        #region Private Field

        private Guid _id = Guid.Empty;
        private DateTime _ultimaAlteracaoDataHora = DateTime.MinValue;

        #endregion

        #region Business Methods

        public Guid Id
        {
            get { return _id; }
        }
        public DateTime UltimaAlteracaoDataHora
        {
            get { return _ultimaAlteracaoDataHora; }
        }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// Items compare equal by their report Guid.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        public LaudoRelatorioUltimaAlteracaoChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region Data Access

        private void Fetch(SafeDataReader dr)
        {
            // Value properties
            FetchObject(dr);
            // load child objects
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            _id = dr.GetGuid("Id");
            _ultimaAlteracaoDataHora = dr.GetDateTime("UltimaAlteracaoDataHora");
        }

        // loads child objects
        private void FetchChildren(SafeDataReader dr)
        {
        }
        #endregion
    }
}
