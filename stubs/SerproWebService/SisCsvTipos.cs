// Stands in for the SERPRO SisCsv web service client types (SerproWebService.Cliente): the authorised
// inspection scope (escopoInspecaoAutorizado), the CSV state (estado) and the permitted alteration
// type of the SisCsv tables (tipoAlteracaoPermitida). Only the members the callers use.
namespace SerproWebService.Cliente.SerproWebServiceSisCsv
{
    public partial class escopoInspecaoAutorizado
    {
    }

    public enum estado
    {
        NAO_EMITIDO,
        NAO_CONFIRMADO,
        EMITIDO_NAO_ASSINADO,
        EMITIDO_ASSINADO,
        CANCELADO
    }
}

namespace SerproWebService.Cliente.SerproWebServiceSisCsvTabelas
{
    public enum tipoAlteracaoPermitida
    {
        FABRICACAO,
        MODIFICACAO,
        SINISTRO,
        TRANSFORMACAO,
        PRECARIO
    }
}
