/*
 * Read-only copy of one row holding an Id, an EscopoCodigo and a DadoEspecificoCodigo, built only
 * from a SafeDataReader that an internal caller has already moved onto a row. Get hands the reader
 * to the private constructor, which runs Fetch to copy the three columns and then FetchChildren on
 * the same row. It opens no connection and makes no data portal call.
 */
using Csla;
using System;
using System.Data.SqlClient;
using System.ComponentModel;
using Csla.Data;

namespace SIV.Library.SERPRO.Tabelas.EscoposMELMELINSerpro.EscoposDadosEspecificosSerpro
{
    [Serializable()]
    public class EscopoDadoEspecificoSerproViewChildInfo : ReadOnlyBase<EscopoDadoEspecificoSerproViewChildInfo>
    {
        #region Atributos & Properties
        /// <summary>
        /// Every instance is built through Fetch, which either sets this or throws, so no instance
        /// keeps this initial value.
        /// </summary>
        private Guid _id = Guid.Empty;
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id { get { return _id; } }

        private long _escopoCodigo;
        public long EscopoCodigo { get { return _escopoCodigo; }}

        private long _dadoEspecificoCodigo;
        public long DadoEspecificoCodigo { get { return _dadoEspecificoCodigo; } }
        #endregion 

        #region OfflineFactory Methods

        protected override object GetIdValue()
        {
            return _id;
        }

        /// <summary>
        /// Internal, so only code in this assembly that owns a positioned reader can create
        /// instances.
        /// </summary>
        internal static EscopoDadoEspecificoSerproViewChildInfo Get(SafeDataReader dr)
        {
            return new EscopoDadoEspecificoSerproViewChildInfo(dr);
        }

        private EscopoDadoEspecificoSerproViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region Data Access

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            // A missing or mistyped column makes construction fail with DataReaderException
            // instead of leaving a partly filled object.
            try
            {
                _id = dr.GetGuid("Id");
                _escopoCodigo = dr.GetInt64("EscopoCodigo");
                _dadoEspecificoCodigo = dr.GetInt64("DadoEspecificoCodigo");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
            // Carrega os objetos-filhos
        }

        #endregion
    }
}
