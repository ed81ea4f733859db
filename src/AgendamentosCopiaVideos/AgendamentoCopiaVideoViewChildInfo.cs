/*
 * Holds one read-only row of the copy-video schedule view, loaded from a SafeDataReader by the
 * list class through the internal Get factory. FetchObject copies every column into fields and
 * wraps any read failure in DataReaderException; FetchChildren does nothing. Besides the raw
 * values, the class exposes display forms: each flag as "Sim" or "Não", times as HH:mm, the start
 * date as dd/MM/yyyy or empty, and the upload limit both as stored and divided by 1024.
 */
using System;
using Csla;
using Csla.Data;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;

namespace SIV.Library.AgendamentosCopiaVideos
{
    [Serializable()]
    public class AgendamentoCopiaVideoViewChildInfo : ReadOnlyBase<AgendamentoCopiaVideoViewChildInfo>
    {
        Guid _id = Guid.Empty;
        /// <summary>
        /// Marks Id as the primary key for designers and data binding.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        string _nome = string.Empty;
        public string Nome
        {
            get { return _nome; }
        }

        bool _ativo = false;
        public bool Ativo
        {
            get { return _ativo; }
        }
        /// <summary>
        /// Display text for the flag: "Sim" when true and "Não" when false. Each day property below
        /// follows the same pattern.
        /// </summary>
        public string AtivoString
        {
            get
            {
                if (_ativo)
                    return "Sim";
                else
                    return "Não";
            }
        }

        bool _segunda = false;
        public bool Segunda
        {
            get { return _segunda; }
        }
        public string SegundaString
        {
            get
            {
                if (_segunda)
                    return "Sim";
                else
                    return "Não";
            }
        }

        bool _terca = false;
        public bool Terca
        {
            get { return _terca; }
        }
        public string TercaString
        {
            get
            {
                if (_terca)
                    return "Sim";
                else
                    return "Não";
            }
        }

        bool _quarta = false;
        public bool Quarta
        {
            get { return _quarta; }
        }
        public string QuartaString
        {
            get
            {
                if (_quarta)
                    return "Sim";
                else
                    return "Não";
            }
        }

        bool _quinta = false;
        public bool Quinta
        {
            get { return _quinta; }
        }
        public string QuintaString
        {
            get
            {
                if (_quinta)
                    return "Sim";
                else
                    return "Não";
            }
        }

        bool _sexta = false;
        public bool Sexta
        {
            get { return _sexta; }
        }
        public string SextaString
        {
            get
            {
                if (_sexta)
                    return "Sim";
                else
                    return "Não";
            }
        }

        bool _sabado = false;
        public bool Sabado
        {
            get { return _sabado; }
        }
        public string SabadoString
        {
            get
            {
                if (_sabado)
                    return "Sim";
                else
                    return "Não";
            }
        }

        bool _domingo = false;
        public bool Domingo
        {
            get { return _domingo; }
        }
        public string DomingoString
        {
            get
            {
                if (_domingo)
                    return "Sim";
                else
                    return "Não";
            }
        }

        /// <summary>
        /// The default of 1000 applies only until FetchObject overwrites it with the UploadMaximo
        /// column.
        /// </summary>
        int _uploadMaximo = 1000;
        public int UploadMaximo 
        {
            get 
            {
                // Integer division drops the remainder: a stored 1000 gives 0, and 2560 gives 2.
                return _uploadMaximo / 1024;
            }
        }
        /// <summary>
        /// Returns the raw stored value. TryGetObterTaxaUpload in the list class reads this
        /// property, not UploadMaximo.
        /// </summary>
        public int UploadMaximoBytes
        {
            get
            {
                return _uploadMaximo;
            }
        }

        /// <summary>
        /// SmartDate(true) treats an empty date as DateTime.MinValue. FetchObject passes the same
        /// EmptyIsMin setting when it reads the column.
        /// </summary>
        SmartDate _horaInicio = new SmartDate(true);
        public DateTime HoraInicio
        {
            get { return _horaInicio.Date; }
        }
        public string HoraInicioString
        {
            // Shows only the time of day and ignores the date part.
            get { return _horaInicio.Date.ToString("HH:mm"); }
        }

        SmartDate _horaFim = new SmartDate(true);
        public DateTime HoraFim
        {
            get { return _horaFim.Date; }
        }
        public string HoraFimString
        {
            get { return _horaFim.Date.ToString("HH:mm"); }
        }

        SmartDate _copiarVideoAPartirDataHora = new SmartDate(true);
        public DateTime CopiarVideoAPartirDataHora
        {
            get { return _copiarVideoAPartirDataHora.Date; }
        }
        public string CopiarVideoAPartirDataHoraString
        {
            get
            {
                // An empty SmartDate reads as MinValue here, or as MaxValue when EmptyIsMin is
                // false, so both extremes display as an empty string.
                if (_copiarVideoAPartirDataHora.Date == DateTime.MinValue || _copiarVideoAPartirDataHora.Date == DateTime.MaxValue)
                    return string.Empty;
                else
                    return string.Format("{0:dd/MM/yyyy}", _copiarVideoAPartirDataHora.Date);
            }
        }
        /// <summary>
        /// True only when a real date was stored, using the same MinValue/MaxValue test as the
        /// string form.
        /// </summary>
        public bool PermitirCopiarVideoAPartirDataEspecifica
        {
            get
            {
                return (_copiarVideoAPartirDataHora.Date != DateTime.MinValue && _copiarVideoAPartirDataHora.Date != DateTime.MaxValue);
            }
        }

        #region private Members
        /// <summary>
        /// Identity value that CSLA uses for this object: the row's Id.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        /// <summary>
        /// The list class calls this once per row, while its reader is positioned on that row.
        /// </summary>
        internal static AgendamentoCopiaVideoViewChildInfo Get(SafeDataReader dr)
        {
            return new AgendamentoCopiaVideoViewChildInfo(dr);
        }

        private AgendamentoCopiaVideoViewChildInfo(SafeDataReader dr)
        {
          Fetch(dr);
        }

        /// <summary>
        /// Loads fields first and children second. FetchChildren is empty, so in practice this
        /// loads only fields.
        /// </summary>
        void Fetch(SafeDataReader dr)
        {
          FetchObject(dr);
          FetchChildren(dr);
        }

        void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _nome = dr.GetString("Nome");
                _ativo = dr.GetBoolean("Ativo");
                _segunda = dr.GetBoolean("Segunda");
                _terca = dr.GetBoolean("Terca");
                _quarta = dr.GetBoolean("Quarta");
                _quinta = dr.GetBoolean("Quinta");
                _sexta = dr.GetBoolean("Sexta");
                _sabado = dr.GetBoolean("Sabado");
                _domingo = dr.GetBoolean("Domingo");
                _uploadMaximo = dr.GetInt32("UploadMaximo");
                // A NULL column becomes an empty SmartDate, which reads as MinValue because
                // EmptyIsMin was set at construction. DateTimeKind.Local marks the loaded value as
                // local time.
                _horaInicio = dr.GetSmartDate("HoraInicio", _horaInicio.EmptyIsMin, DateTimeKind.Local);
                _horaFim = dr.GetSmartDate("HoraFim", _horaFim.EmptyIsMin, DateTimeKind.Local);
                _copiarVideoAPartirDataHora = dr.GetSmartDate("CopiarVideoAPartirDataHora", _copiarVideoAPartirDataHora.EmptyIsMin, DateTimeKind.Local);
          
            }
            catch (Exception ex)
            {
                // Any missing column or failed cast surfaces as DataReaderException, with the
                // original exception inside.
                throw new DataReaderException(ex);
            }
        }

        void FetchChildren(SafeDataReader dr)
        { }
        #endregion
    }
}
