/*
 * Carries one read-only record of a printed document's order, CSV, vehicle and user details as
 * plain strings, with a static role check that callers can run before loading such a record.
 */
namespace SIV.Library.Relatorios.Impressao2Via
{
    using System;
    using Csla;
    [Serializable]
    public class Impressao2ViaInfo : ReadOnlyBase<Impressao2ViaInfo>
    {
        public string OrdemServicoNumero { get; set; }
        public string CsvNumero { get; set; }
        public string EmissãoDataHora { get; set; }
        public string TipoDocumento { get; set; }
        public string ImpressaoDataHora { get; set; }
        public string UsuarioNome { get; set; }
        public string TipoCSV { get; set; }
        public string Placa { get; set; }
        public string Chassi { get; set; }
        /// <summary>
        /// The order number serves as this object's identity for CSLA, so records sharing a number
        /// count as the same object.
        /// </summary>
        protected override object GetIdValue()
        {
            return OrdemServicoNumero;
        }
        /// <summary>
        /// The answer depends only on the current user's roles, not on any record's data.
        /// </summary>
        public static bool CanGetObject()
        {
            return ApplicationContext.User.IsInRole("Impressao2ViaDocumentosGet");
        }
    }
}
