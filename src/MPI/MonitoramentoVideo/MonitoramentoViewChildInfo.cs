/*
 * Read-only snapshot of one row of dbo.ViewMonitoramentos, exposing the same fields as the
 * editable object without setters. Instances are created only by MonitoramentoViewListInfo while
 * it walks a data reader; each one copies the reader's current row in its constructor and never
 * moves the reader itself.
 */
using System;
using System.ComponentModel;
using Csla;
using Csla.Data;
using System.Data.SqlClient;

namespace SIV.Library.MPI.MonitoramentoVideo
{
    #region MonitoramentoViewChildInfo

    [Serializable()]
    public class MonitoramentoViewChildInfo : ReadOnlyBase<MonitoramentoViewChildInfo>
    {
        private int _processoId = 0;
        private string _pasta = string.Empty;
        private string _subPasta = string.Empty;
        private string _nome = string.Empty;
        /// <summary>
        /// SmartDate(true) starts as an empty date, and its EmptyIsMin setting is what the fetch
        /// below passes for NULL columns.
        /// </summary>
        private SmartDate _criacaoDataHora = new SmartDate(true);
        private int _linhaInspecao = 0;

        #region Propriedades

        [DataObjectField(true, false)]
        public int ProcessoId
        {
            get { return _processoId; }
        }

        public string Pasta
        {
            get { return _pasta; }
        }

        public string SubPasta
        {
            get { return _subPasta; }
        }

        public string Nome
        {
            get { return _nome; }
        }

        public DateTime CriacaoDataHora
        {
            get { return _criacaoDataHora.Date; }
        }

        public string CriacaoDataHoraString
        {
            get { return _criacaoDataHora.Text; }
        }

        public int LinhaInspecao
        {
            get { return _linhaInspecao; }
        }

        #endregion

        protected override object GetIdValue()
        {
            return _processoId;
        }

        #region Construtores

        /// <summary>
        /// Private, so the internal Get below is the only way in; the object is fully populated
        /// before it is returned.
        /// </summary>
        private MonitoramentoViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region Acesso a Dados

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        /// <summary>
        /// Does not call Read: the caller must already be positioned on a row, and this method just
        /// copies that row's columns.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _processoId = dr.GetInt32("ProcessoId");
                _pasta = dr.GetString("Pasta");
                _subPasta = dr.GetString("SubPasta");
                _nome = dr.GetString("Nome");
                // DateTimeKind.Local marks the loaded date as local time; a NULL column becomes an
                // empty SmartDate.
                _criacaoDataHora = dr.GetSmartDate("CriacaoDataHora", _criacaoDataHora.EmptyIsMin, DateTimeKind.Local);
                _linhaInspecao = dr.GetInt32("LinhaInspecao");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }

        }

        private void FetchChildren(SafeDataReader dr) { /* do nothing*/ }

        #endregion

        #region Get

        /// <summary>
        /// Internal so only code in this assembly, namely the list's read loop, can build items
        /// from a reader.
        /// </summary>
        internal static MonitoramentoViewChildInfo Get(SafeDataReader dr)
        {
            return new MonitoramentoViewChildInfo(dr);
        }

        #endregion
    }

    #endregion
}
