/*
 * Maps rows of ContatosDadosFiscais_View to read-only objects whose properties each read one
 * column by name through the RegistroInfo accessors. Nothing is cached or editable in this class.
 * The list class loads rows with a single query, GetById, and each row becomes a child. Because
 * the query is SELECT *, each property's name string must match a column of the view.
 */
using System;
using FinanceiroLibrary;

namespace FiscalLibrary.ContatosDadosFiscais
{
    /// <summary>Contato (Principal_Contatos) com seus dados fiscais e de cobrança, somente leitura.</summary>
    [Serializable()]
    public class ContatoDadoFiscalViewChildInfo : RegistroInfo<ContatoDadoFiscalViewChildInfo>
    {
        public Guid Id { get { return ValorGuid("Id"); } }
        public string Nome_RazaoSocial { get { return ValorTexto("Nome_RazaoSocial"); } }
        public string NomeFantasia { get { return ValorTexto("NomeFantasia"); } }
        public string NomeReferencia { get { return ValorTexto("NomeReferencia"); } }
        public string CPF_CNPJ { get { return ValorTexto("CPF_CNPJ"); } }
        /// <summary>
        /// Read as a ready-made column of the view; nothing in this class joins CPF_CNPJ and
        /// Nome_RazaoSocial.
        /// </summary>
        public string CpfCnpjNomeRazaoSocial { get { return ValorTexto("CpfCnpjNomeRazaoSocial"); } }
        public string DocumentoTipo { get { return ValorTexto("DocumentoTipo"); } }
        public string DocumentoNumero { get { return ValorTexto("DocumentoNumero"); } }
        public string InscricaoEstadual { get { return ValorTexto("InscricaoEstadual"); } }
        public string InscricaoMunicipal { get { return ValorTexto("InscricaoMunicipal"); } }
        /// <summary>
        /// MatrizFilial, Leasing, Ativo and the Retem flags are read through ValorLogico as
        /// booleans. Situacao stays a free-text column beside Ativo.
        /// </summary>
        public bool MatrizFilial { get { return ValorLogico("MatrizFilial"); } }
        /// <summary>
        /// This is an integer column, unlike most fields here, so it is read with ValorInteiro
        /// rather than as text.
        /// </summary>
        public int MunicipioCodigoIBGE { get { return ValorInteiro("MunicipioCodigoIBGE"); } }
        public bool Leasing { get { return ValorLogico("Leasing"); } }
        public bool Ativo { get { return ValorLogico("Ativo"); } }
        public string Situacao { get { return ValorTexto("Situacao"); } }
        public bool RetemIR { get { return ValorLogico("RetemIR"); } }
        public bool RetemISS { get { return ValorLogico("RetemISS"); } }
        public bool RetemPCC { get { return ValorLogico("RetemPCC"); } }
        public string ContatoNome { get { return ValorTexto("ContatoNome"); } }
        public string CargoContato { get { return ValorTexto("CargoContato"); } }
        public string Email { get { return ValorTexto("Email"); } }
        public string Site { get { return ValorTexto("Site"); } }
        public string Observacoes { get { return ValorTexto("Observacoes"); } }
        public string CEP { get { return ValorTexto("CEP"); } }
        public string Logradouro { get { return ValorTexto("Logradouro"); } }
        public string Numero { get { return ValorTexto("Numero"); } }
        public string Complemento { get { return ValorTexto("Complemento"); } }
        public string Bairro { get { return ValorTexto("Bairro"); } }
        public string Municipio { get { return ValorTexto("Municipio"); } }
        public string UF { get { return ValorTexto("UF"); } }
        public string Radio { get { return ValorTexto("Radio"); } }
        public string Telefone1 { get { return ValorTexto("Telefone1"); } }
        /// <summary>
        /// Area codes are columns separate from the phone numbers, and both are kept as text, so a
        /// caller must join Telefone1DDD and Telefone1 itself.
        /// </summary>
        public string Telefone1DDD { get { return ValorTexto("Telefone1DDD"); } }
        public string Telefone2 { get { return ValorTexto("Telefone2"); } }
        public string Telefone2DDD { get { return ValorTexto("Telefone2DDD"); } }
        public string Telefone3 { get { return ValorTexto("Telefone3"); } }
        public string Telefone3DDD { get { return ValorTexto("Telefone3DDD"); } }
        /// <summary>
        /// From here on, the Cobranca properties repeat the contact, address and phone set for
        /// billing. Each reads its own column, so billing data can differ from the main data above.
        /// </summary>
        public string ContatoCobranca { get { return ValorTexto("ContatoCobranca"); } }
        public string CargoContatoCobranca { get { return ValorTexto("CargoContatoCobranca"); } }
        public string EmailCobranca { get { return ValorTexto("EmailCobranca"); } }
        public string CEPCobranca { get { return ValorTexto("CEPCobranca"); } }
        public string LogradouroCobranca { get { return ValorTexto("LogradouroCobranca"); } }
        public string NumeroCobranca { get { return ValorTexto("NumeroCobranca"); } }
        public string ComplementoCobranca { get { return ValorTexto("ComplementoCobranca"); } }
        public string BairroCobranca { get { return ValorTexto("BairroCobranca"); } }
        public string MunicipioCobranca { get { return ValorTexto("MunicipioCobranca"); } }
        public string UFCobranca { get { return ValorTexto("UFCobranca"); } }
        public string RadioCobranca { get { return ValorTexto("RadioCobranca"); } }
        public string Telefone1Cobranca { get { return ValorTexto("Telefone1Cobranca"); } }
        public string Telefone1CobrancaDDD { get { return ValorTexto("Telefone1CobrancaDDD"); } }
        public string Telefone2Cobranca { get { return ValorTexto("Telefone2Cobranca"); } }
        public string Telefone2CobrancaDDD { get { return ValorTexto("Telefone2CobrancaDDD"); } }
        public string Telefone3Cobranca { get { return ValorTexto("Telefone3Cobranca"); } }
        public string Telefone3CobrancaDDD { get { return ValorTexto("Telefone3CobrancaDDD"); } }
    }

    /// <summary>Lista de contatos com dados fiscais.</summary>
    [Serializable()]
    public class ContatoDadoFiscalViewListInfo : RegistroListInfo<ContatoDadoFiscalViewListInfo, ContatoDadoFiscalViewChildInfo>
    {
        /// <summary>
        /// Returns the whole list, not one record. There is no count check like the one in
        /// Nfse.Get, so callers must handle a list with zero rows or more.
        /// </summary>
        public static ContatoDadoFiscalViewListInfo GetById(Guid id)
        {
            // The id travels as a separate argument for the @p0 placeholder instead of being
            // spliced into the SQL text.
            return Consultar("SELECT * FROM ContatosDadosFiscais_View WHERE Id = @p0", id);
        }
    }
}
