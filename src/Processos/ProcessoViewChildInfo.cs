/*
 * Read-only snapshot of one row of ViewProcessos, built by ProcessoViewListInfo from a
 * SafeDataReader. FetchObject copies every field once and the getters only expose them; the two
 * date columns are SmartDate values offered both as DateTime and as text. One derived property
 * turns the vehicle classification text into a one-letter code.
 */
using System;
using Csla;
using Csla.Data;

namespace SIV.Library.Processos
{
    [Serializable]
    public class ProcessoViewChildInfo : ReadOnlyBase<ProcessoViewChildInfo>
    {
        int _id = default(int);
        string _orgaoCnpj = String.Empty;
        int _inspecaoId = default(int);
        /// <summary>
        /// SmartDate(false) makes an empty date count as the largest date rather than the smallest;
        /// FetchObject passes this flag on when it reads the column.
        /// </summary>
        SmartDate _aberturaDataHora = new SmartDate(false);
        string _placaOCR = String.Empty;
        string _placaCorrigida = String.Empty;
        bool _placaIlegivel = default(bool);
        bool _placaAusente = default(bool);
        string _classificacaoVeicular = String.Empty;
        int _linhaInspecao = default(int);
        bool _fotoTiradaManual = default(bool);
        bool _confirmado = default(bool);
        SmartDate _confirmadoDataHora = new SmartDate(false);
        int _confirmadoDravolinId = default(int);
        string _confirmadoCpf = String.Empty;
        string _confirmadoNome = String.Empty;
        string _confirmadoCrea = String.Empty;
        int _processoIdMonitoramento = default(int);

        /// <summary>
        /// DataObjectField(true, false) marks Id as the key for data binding but not as an identity
        /// column.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public int Id
        {
            get{ return _id; }
        }
        public string OrgaoCnpj
        {
            get{ return _orgaoCnpj; }
        }
        public int InspecaoId
        {
            get{ return _inspecaoId; }
        }
        public DateTime AberturaDataHora
        {
            // For an empty date this returns DateTime.MaxValue because EmptyIsMin is false.
            get{ return _aberturaDataHora.Date; }
        }
        public string AberturaDataHoraString
        {
            // Empty text when no date was read.
            get{ return _aberturaDataHora.Text; }
        }
        public string PlacaOCR
        {
            get{ return _placaOCR; }
        }
        public string PlacaCorrigida
        {
            get{ return _placaCorrigida; }
        }
        public bool PlacaIlegivel
        {
            get{ return _placaIlegivel; }
        }
        public bool PlacaAusente
        {
            get{ return _placaAusente; }
        }
        public string ClassificacaoVeicular
        {
            get{ return _classificacaoVeicular; }
        }
        public int LinhaInspecao
        {
            get{ return _linhaInspecao; }
        }
        public bool FotoTiradaManual
        {
            get{ return _fotoTiradaManual; }
        }
        public bool Confirmado
        {
            get{ return _confirmado; }
        }
        public DateTime ConfirmadoDataHora
        {
            get{ return _confirmadoDataHora.Date; }
        }
        public string ConfirmadoDataHoraString
        {
            get{ return _confirmadoDataHora.Text; }
        }
        public int ConfirmadoDravolinId
        {
            get{ return _confirmadoDravolinId; }
        }
        public string ConfirmadoCpf
        {
            get{ return _confirmadoCpf; }
        }
        public string ConfirmadoNome
        {
            get{ return _confirmadoNome; }
        }
        public string ConfirmadoCrea
        {
            get{ return _confirmadoCrea; }
        }
        public int ProcessoIdMonitoramento
        {
            get{ return _processoIdMonitoramento; }
        }

        protected override object GetIdValue()
        {
            // The database Id is the identity used for equality between items.
            return _id;
        }

        internal static ProcessoViewChildInfo GetProcessoViewChildInfo(SafeDataReader dr)
        {
            return new ProcessoViewChildInfo(dr);
        }

        private ProcessoViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        private void Fetch(SafeDataReader dr)
        {
            // value properties
            FetchObject(dr);
            // load child collections
            FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                 // SafeDataReader turns null columns into defaults (empty string, 0, false), so
                 // null values do not throw here.
                 _id = dr.GetInt32("Id");
		_orgaoCnpj = dr.GetString("OrgaoCnpj");
		_inspecaoId = dr.GetInt32("InspecaoId");
		// Passing the field's own EmptyIsMin keeps the empty-is-max setting from the initializer,
		// and DateTimeKind.Local tags the value as local time.
		_aberturaDataHora = dr.GetSmartDate("AberturaDataHora", _aberturaDataHora.EmptyIsMin, DateTimeKind.Local);
		_placaOCR = dr.GetString("PlacaOCR");
		_placaCorrigida = dr.GetString("PlacaCorrigida");
		_placaIlegivel = dr.GetBoolean("PlacaIlegivel");
		_placaAusente = dr.GetBoolean("PlacaAusente");
		_classificacaoVeicular = dr.GetString("ClassificacaoVeicular");
		_linhaInspecao = dr.GetInt32("LinhaInspecao");
		_fotoTiradaManual = dr.GetBoolean("FotoTiradaManual");
		_confirmado = dr.GetBoolean("Confirmado");
		_confirmadoDataHora = dr.GetSmartDate("ConfirmadoDataHora", _confirmadoDataHora.EmptyIsMin, DateTimeKind.Local);
		_confirmadoDravolinId = dr.GetInt32("ConfirmadoDravolinId");
		_confirmadoCpf = dr.GetString("ConfirmadoCpf");
		_confirmadoNome = dr.GetString("ConfirmadoNome");
		_confirmadoCrea = dr.GetString("ConfirmadoCrea");
		_processoIdMonitoramento = dr.GetInt32("ProcessoIdMonitoramento");

            }
            catch (Exception ex)
            {
                // Any read failure, such as a missing column, is rethrown as DataReaderException.
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        public string ClassificacaoVeicularStatusDravolin
        {
            get
            {
                // ToUpper makes the match case-insensitive: "Passeio" gives "P", "comercial" gives
                // "C", "Outros" gives "N", and any other text, including empty, gives an empty
                // string.
                switch (_classificacaoVeicular.ToUpper())
                {
                    case "PASSEIO":
                        return "P";
                    case "COMERCIAL":
                        return "C";
                    case "OUTROS":
                        return "N";
                    default:
                        return string.Empty;
                }
            }
        }
    }
}
