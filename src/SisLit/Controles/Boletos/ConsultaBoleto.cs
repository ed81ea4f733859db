/*
 * Plain data holder whose seven string properties carry one boleto lookup row, with no behaviour
 * or validation.
 */
namespace SIV.Library.SisLit.Controles.Boletos
{
    public class ConsultaBoleto
    {
        public string OrdemServicoNumero { get; set; }
        public string CertificadoTipo { get; set; }
        public string CertificadoNumero { get; set; }
        public string BoletoNumero { get; set; }
        /// <summary>
        /// Stored as text, so no format or range is checked.
        /// </summary>
        public string BoletoValor { get; set; }
        public string BoletoVencimento { get; set; }
        public string BoletoStatus { get; set; }
    }
}
