/*
 * Holds one read-only row of a pending-inspection report, loaded column by column from a
 * SafeDataReader. The internal factory GetTempoSISCSVChildInfo hands the reader to the private
 * constructor, which calls Fetch. Fetch also turns the opening time into an elapsed-time string
 * once, at load, so that text does not advance while the object lives. Status codes are kept raw
 * and turned into display text only when Status or StatusCsvSerpro is read, while InspecaoVencida
 * checks the current clock on each call. InspecoesPendentesSerproDTO is a plain settable carrier
 * for the same report columns, without InspecaoId.
 */
using System;
using System.Text;
using Csla;
using Csla.Data;
using OtimizaCoreSF;

namespace SIV.Library.SERPRO.Relatorios.TempoCSV
{
    [Serializable()]
    public class InspecoesPendentesSerproChildInfo : ReadOnlyBase<InspecoesPendentesSerproChildInfo>
    {
        #region Business Propertys
        private int _servicoId;
        private int _servicoNumero;
        private int _inspecaoId;
        private string _marcaModelo = string.Empty;
        private string _cor = string.Empty;
        private string _placa = string.Empty;
        private int _prisma;
        private DateTime _aberturaDataHora = DateTime.MinValue;
        private string _tempoAberturaString = string.Empty;
        private string _statusCsvSerpro = string.Empty;
        private int _status;
        private DateTime _inspecaoAberturaDataHora = DateTime.MinValue;
        


        /// <summary>
        /// ServicoId is the identity value CSLA uses for this object; InspecaoId plays no part in
        /// it.
        /// </summary>
        protected override object GetIdValue()
        {
            return _servicoId;
        }
        public int ServicoId
        {
            get
            {
                return _servicoId;
            }
        }
        public int ServicoNumero
        {
            get
            {
                return _servicoNumero;
            }
        }
        public int InspecaoId
        {
            get
            {
                return _inspecaoId;
            }
        }
        /// <summary>
        /// Like the other conditional setters here, this one assigns only when the value differs
        /// and raises no change notification, since ReadOnlyBase keeps no dirty state.
        /// </summary>
        public string MarcaModelo
        {
            get
            {
                return _marcaModelo;
            }
            set
            {
                if (!_marcaModelo.Equals(value))
                {
                    _marcaModelo = value;
                }
            }
        }
        public string Cor
        {
            get
            {
                return _cor;
            }
            set
            {
                if (!_cor.Equals(value))
                {
                    _cor = value;
                }
            }
        }
        public string Placa
        {
            get
            {
                return _placa;
            }
            set
            {
                if (!_placa.Equals(value))
                {
                    _placa = value;
                }
            }
        }
        public int Prisma
        {
            get
            {
                return _prisma;
            }
            set
            {
                if (!_prisma.Equals(value))
                {
                    _prisma = value;
                }
            }
        }
        public string TempoAberturaString {
            get
            {
                return _tempoAberturaString;
            }
            set
            {
                if (!_tempoAberturaString.Equals(value))
                {
                    _tempoAberturaString = value;
                }
            }
        }

        /// <summary>
        /// Unlike the other settable properties this assigns unconditionally, and InspecaoVencida
        /// reads the same field, so setting it changes that result.
        /// </summary>
        public DateTime InspecaoAberturaDataHora
        {
            get { return _inspecaoAberturaDataHora; }
            set { _inspecaoAberturaDataHora = value; }
        }

        /// <summary>
        /// Returns true only while the status is Aberta and the clock has passed the last second of
        /// the opening day. For example, if the inspection opened on day D at 14:00, the limit is D
        /// 23:59:59, so it counts as overdue from midnight into D+1. Any other status returns false
        /// however old the inspection is.
        /// </summary>
        public bool InspecaoVencida()
        {
            //A inspeção status: AGUARDANDO(0) E o periodo de aberura é do dia anterior -> Vencida!
            if (_status == (int)SIV.Library.Servicos.StatusInspecao.Aberta)
            {
                DateTime temp1 = _inspecaoAberturaDataHora.Date;

                temp1 = temp1.Date;

                temp1 = temp1.AddDays(1);

                if (temp1.AddSeconds(-1) < Otimiza.InternalDateTime.Now)
                {
                    return true;
                }
            }

            return false;
        }

        public string Status
        {
            get
            {
                // Casts the byte status read in Fetch to StatusInspecao on every read; the second
                // argument is always passed as 0.
                return SIV.Library.Inspecoes.Inspecao.ObterStatusString((SIV.Library.Servicos.StatusInspecao)this._status, 0);
            }
        }

        public string StatusCsvSerpro
        {
            get
            {
                // Translates the raw code kept from the StatusCsvSerpro column each time the
                // property is read.
                return SIV.Library.Inspecoes.Inspecao.ObterStatusCsvSerproString(_statusCsvSerpro);
            }
        }

        #endregion

        #region Factory Methods

        private InspecoesPendentesSerproChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        /// <summary>
        /// The reader must already sit on a row, because Read is never called here, and the column
        /// names must match the caller's result set.
        /// </summary>
        private void Fetch(SafeDataReader dr)
        {
            _aberturaDataHora = dr.GetDateTime("AberturaDatahora");
            _servicoId = dr.GetInt32("ServicoId");
            _servicoNumero = dr.GetInt32("ServicoNumero");
            _inspecaoId = dr.GetInt32("InspecaoId");
            _placa = dr.GetString("Placa");
            _prisma = dr.GetInt32("Prisma");
            _marcaModelo = dr.GetString("MarcaModelo");
            _cor = dr.GetString("Cor");
            _aberturaDataHora = dr.GetDateTime("AberturaDataHora");

            // Elapsed time is measured against Otimiza.InternalDateTime.Now once, at load. Hours
            // come from TotalHours truncated, so they run past 24: 27 h 5 min 3 s formats as
            // 27:05:03.
            TimeSpan ts = Otimiza.InternalDateTime.Now.Subtract(_aberturaDataHora);
            _tempoAberturaString = string.Format("{0:00}:{1:00}:{2:00}", (int)ts.TotalHours, ts.Minutes, ts.Seconds);
            _statusCsvSerpro = dr.GetString("StatusCsvSerpro");
            // Read as a byte and widened to int; Status and InspecaoVencida both depend on it.
            _status = dr.GetByte("StatusInspecao");

            _inspecaoAberturaDataHora = dr.GetDateTime("InspecaoAberturaDataHora");
        }
        /// <summary>
        /// The only way to build an instance; the caller owns the reader and its row loop.
        /// </summary>
        internal static InspecoesPendentesSerproChildInfo GetTempoSISCSVChildInfo(SafeDataReader dr)
        {
            return new InspecoesPendentesSerproChildInfo(dr);
        }
        #endregion
    }


    /// <summary>
    /// Settable copy of the report columns; nothing in this class fills it from the child info.
    /// </summary>
    public class InspecoesPendentesSerproDTO
    {
        public int ServicoNumero { get; set; }

        public int ServicoId { get; set; }

        public string MarcaModelo { get; set; }

        public string Cor { get; set; }

        public string Placa { get; set; }

        public int Prisma { get; set; }

        public string TempoAberturaString { get; set; }

        public string StatusCsvSerpro { get; set; }

        public string Status { get; set; }
    }
}
