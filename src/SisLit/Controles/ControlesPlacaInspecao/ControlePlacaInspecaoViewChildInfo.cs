/*
 * Read-only copy of the same record's columns, built from a single reader row that the caller has
 * already positioned and that the caller keeps ownership of. The internal Get runs the private
 * constructor, which maps the columns into fields; nothing here opens a connection or changes
 * state afterwards. Status is stored as its code and converted on each read into an enum or
 * display text.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Csla.Validation;
using Otimiza;

namespace SIV.Library.SisLit.Controles.ControlesPlacaInspecao {
    [Serializable]
    public class ControlePlacaInspecaoViewChildInfo : ReadOnlyBase<ControlePlacaInspecaoViewChildInfo> {
        #region Propriedades do Formulário

        private Guid _id = Guid.Empty;
        private Guid _empresaId = Guid.Empty;
        private long _numero = 0;
        private string _status = String.Empty;
        private string _motivo = String.Empty;
        private string _usuarioNome = String.Empty;
        /// <summary>
        /// Both dates start as empty SmartDates that treat empty as the minimum date. FetchObject
        /// passes that setting on, so a null column stays empty and sorts as the minimum.
        /// </summary>
        private SmartDate _incluidoDataHora = new SmartDate(true);
        private SmartDate _ultimaAlteracaoDataHora = new SmartDate(true);

        [DataObjectField(true, false)]
        public Guid Id {
            get { return this._id; }
        }

        public Guid EmpresaId {
            get { return this._empresaId; }
        }

        public long Numero {
            get { return this._numero; }
        }

        public StatusCertificado Status {
            get { return StatusCertificadoListValue.GetEnum(this._status); }
        }

        public string StatusString {
            get { return StatusCertificadoListValue.GetValor(StatusCertificadoListValue.GetEnum(this._status)); }
        }

        public string Motivo {
            get { return this._motivo; }
        }

        public string UsuarioNome {
            get { return this._usuarioNome; }
        }

        public DateTime IncluidoDataHora {
            get { return this._incluidoDataHora.Date; }
        }

        public String IncluidoDataHoraString {
            get { return this._incluidoDataHora.Text; }
        }

        public DateTime UltimaAlteracaoDataHora {
            get { return this._ultimaAlteracaoDataHora.Date; }
        }

        public String UltimaAlteracaoDataHoraString {
            get { return this._ultimaAlteracaoDataHora.Text; }
        }

        protected override object GetIdValue() {
            return this._id;
        }
        #endregion

        /// <summary>
        /// The reader must already be on a row, because FetchObject reads columns without advancing
        /// it.
        /// </summary>
        internal static ControlePlacaInspecaoViewChildInfo Get(SafeDataReader dr) {
            return new ControlePlacaInspecaoViewChildInfo(dr);
        }

        private ControlePlacaInspecaoViewChildInfo(SafeDataReader dr) {
            this.Fetch(dr);
        }

        private void Fetch(SafeDataReader dr) {
            this.FetchObject(dr);
            this.FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr) {
            try {
                this._id = dr.GetGuid("Id");
                this._empresaId = dr.GetGuid("EmpresaId");
                this._numero = dr.GetInt64("Numero");
                this._status = dr.GetString("Status");
                this._motivo = dr.GetString("Motivo");
                this._usuarioNome = dr.GetString("UsuarioNome");
                this._incluidoDataHora = dr.GetSmartDate("IncluidoDataHora", this._incluidoDataHora.EmptyIsMin, DateTimeKind.Local);
                this._ultimaAlteracaoDataHora = dr.GetSmartDate("UltimaAlteracaoDataHora", this._ultimaAlteracaoDataHora.EmptyIsMin, DateTimeKind.Local);
            } catch (Exception ex) {
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr) {
        }
    }
}
