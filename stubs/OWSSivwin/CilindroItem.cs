// Stands in for the IPEM cylinder web service's data library (OWSSivwin.Data): one GNV cylinder
// as the service answers it. A plain data carrier, as the service's generated types are.
using System;

namespace OWSSivwin.Data
{
    public partial class CilindroItem
    {
        public string CertificadoNumero { get; set; }
        public string Fabricante { get; set; }
        public string NumeroSerie { get; set; }
        public decimal Capacidade { get; set; }
        public DateTime FabricacaoData { get; set; }
        public DateTime UltimaRequalificacaoData { get; set; }
        public DateTime ProximaRequalificacaoData { get; set; }
    }
}
