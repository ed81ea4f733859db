/*
 * Holds one read-only equipment row, filled from the current record of a SafeDataReader through
 * the internal Get factory. The constructor calls Fetch, which first copies each column into the
 * private fields in FetchObject and then runs FetchChildren, which has nothing to load. Dates are
 * kept as SmartDate values, so each is exposed both as a DateTime and as text.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using Csla;
using Csla.Data;
using OTM = CoreLibrary;

namespace SIV.Library.Equipamentos
{
    [Serializable()]
    public class SivWinEquipamentoViewChildInfo : Csla.ReadOnlyBase<SivWinEquipamentoViewChildInfo>
    {
        private Guid _id = Guid.Empty;
        private int _servicoId = 0;
        private Guid _fabricanteId = Guid.Empty;
        private Guid _equipamentoTipoId = Guid.Empty;
        /// <summary>
        /// SmartDate(true) makes an empty date equal DateTime.MinValue; that EmptyIsMin setting is
        /// passed back to GetSmartDate when the row is read.
        /// </summary>
        private SmartDate _dataFabricacao = new SmartDate(true);
        private int _quantidadeInspecao = 0;
        private bool _carroceriaIntercambiavel = false;
        private SmartDate _incluidoDataHora = new SmartDate(true);
        private SmartDate _ultimaAlteracaoDataHora = new SmartDate(true);

        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        public int ServicoId
        {
            get { return _servicoId; }
        }

        public Guid FabricanteId
        {
            get { return _fabricanteId; }
        }

        public Guid EquipamentoTipoId
        {
            get { return _equipamentoTipoId; }
        }

        public DateTime DataFabricacao
        {
            get { return _dataFabricacao.Date; }
        }

        /// <summary>
        /// Text form of the date; for an empty SmartDate this is an empty string rather than a
        /// MinValue rendering.
        /// </summary>
        public string DataFabricacaoString
        {
            get { return _dataFabricacao.Text; }
        }

        public int QuantidadeInspecao
        {
            get { return _quantidadeInspecao; }
        }

        public bool CarroceriaIntercambiavel
        {
            get { return _carroceriaIntercambiavel; }
        }

        public DateTime IncluidoDataHora
        {
            get { return _incluidoDataHora.Date; }
        }

        public string IncluidoDataHoraString
        {
            get { return _incluidoDataHora.Text; }
        }

        public DateTime UltimaAlteracaoDataHora
        {
            get { return _ultimaAlteracaoDataHora.Date; }
        }

        public string UltimaAlteracaoDataHoraString
        {
            get { return _ultimaAlteracaoDataHora.Text; }
        }

        /// <summary>
        /// Supplies Id as the identity value CSLA uses for this object.
        /// </summary>
        protected override object GetIdValue()
        { return _id; }

        /// <summary>
        /// Internal, so only code in this assembly, such as the list fetch, creates instances; the
        /// reader must already be positioned on a row.
        /// </summary>
        internal static SivWinEquipamentoViewChildInfo Get(SafeDataReader dr)
        {
            return new SivWinEquipamentoViewChildInfo(dr);
        }

        private SivWinEquipamentoViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _servicoId = dr.GetInt32("ServicoId");
                _fabricanteId = dr.GetGuid("FabricanteId");
                _equipamentoTipoId = dr.GetGuid("EquipamentoTipoId");
                // Dates are read as Local kind, keeping the empty-is-min rule set in the field
                // initializers.
                _dataFabricacao = dr.GetSmartDate("DataFabricacao", _dataFabricacao.EmptyIsMin, System.DateTimeKind.Local);
                _quantidadeInspecao = dr.GetInt32("QuantidadeInspecao");
                _carroceriaIntercambiavel = dr.GetBoolean("CarroceriaIntercambiavel");
                _incluidoDataHora = dr.GetSmartDate("IncluidoDataHora", _incluidoDataHora.EmptyIsMin, System.DateTimeKind.Local);
                _ultimaAlteracaoDataHora = dr.GetSmartDate("UltimaAlteracaoDataHora", _ultimaAlteracaoDataHora.EmptyIsMin, System.DateTimeKind.Local);
            }
            catch (Exception ex)
            {
                // Any read failure, such as a missing column or a type mismatch, is rethrown as a
                // DataReaderException that wraps the original exception.
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }
    }
}
