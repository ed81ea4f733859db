/*
 * Plain mutable holder for certificate and inspection numbers used as report data, with no
 * behaviour of its own.
 */
namespace SIV.Library.SisLit.Report
{
    public class DadosCertificadosSisLit
    {
        /// <summary>
        /// Every field starts as an empty string, so unset values read as empty rather than null;
        /// the setters store whatever they receive, null included.
        /// </summary>
        private string _numeroCiv = string.Empty;

        public string NumeroCiv
        {
            get { return _numeroCiv; }
            set { _numeroCiv = value; }
        }

        /// <summary>
        /// Each Anterior property is an independent string beside its counterpart; nothing links or
        /// validates the pair.
        /// </summary>
        private string _numeroCivAnterior = string.Empty;

        public string NumeroCivAnterior
        {
            get { return _numeroCivAnterior; }
            set { _numeroCivAnterior = value; }
        }

        private string _numeroCipp = string.Empty;

        public string NumeroCipp
        {
            get { return _numeroCipp; }
            set { _numeroCipp = value; }
        }

        private string _numeroCippAnterior = string.Empty;

        public string NumeroCippAnterior
        {
            get { return _numeroCippAnterior; }
            set { _numeroCippAnterior = value; }
        }

        private string _numeroSelo = string.Empty;

        public string NumeroSelo
        {
            get { return _numeroSelo; }
            set { _numeroSelo = value; }
        }

        private string _numeroPlacaInspecao = string.Empty;

        public string NumeroPlacaInspecao
        {
            get { return _numeroPlacaInspecao; }
            set { _numeroPlacaInspecao = value; }
        }

        private string _codigoInspecao = string.Empty;

        public string CodigoInspecao
        {
            get { return _codigoInspecao; }
            set { _codigoInspecao = value; }
        }

        private string _numeroRelatorioInspecao = string.Empty;

        public string NumeroRelatorioInspecao
        {
            get { return _numeroRelatorioInspecao; }
            set { _numeroRelatorioInspecao = value; }
        }
    }
}
