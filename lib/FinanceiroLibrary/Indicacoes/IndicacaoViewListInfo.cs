/*
 * Read-only referral records built on the RegistroInfo/RegistroListInfo pair. GetById runs its
 * query through Consultar, each row stores its columns by name, and every property reads one
 * column back through a typed helper that turns NULL into a default.
 */
using System;
using FinanceiroLibrary;

namespace FinanceiroLibrary.Indicacoes
{
    /// <summary>Indicação (quem indicou o cliente e pode ser cobrado), somente leitura.</summary>
    [Serializable()]
    public class IndicacaoViewChildInfo : RegistroInfo<IndicacaoViewChildInfo>
    {
        /// <summary>
        /// A NULL or absent Id gives Guid.Empty.
        /// </summary>
        public Guid Id { get { return ValorGuid("Id"); } }
        /// <summary>
        /// NULL text columns come back as an empty string, not null.
        /// </summary>
        public string Nome_RazaoSocial { get { return ValorTexto("Nome_RazaoSocial"); } }
        public string CPF_CNPJ { get { return ValorTexto("CPF_CNPJ"); } }
        public string Cep { get { return ValorTexto("Cep"); } }
        public string Logradouro { get { return ValorTexto("Logradouro"); } }
        public string Numero { get { return ValorTexto("Numero"); } }
        public string Complemento { get { return ValorTexto("Complemento"); } }
        public string Bairro { get { return ValorTexto("Bairro"); } }
        public string Municipio { get { return ValorTexto("Municipio"); } }
        public string UF { get { return ValorTexto("UF"); } }
        public string Email { get { return ValorTexto("Email"); } }
        public string Telefone1 { get { return ValorTexto("Telefone1"); } }
        public string Telefone1DDD { get { return ValorTexto("Telefone1DDD"); } }
        public string Telefone2 { get { return ValorTexto("Telefone2"); } }
        public string Telefone2DDD { get { return ValorTexto("Telefone2DDD"); } }
        public string Telefone3 { get { return ValorTexto("Telefone3"); } }
        public string Telefone3DDD { get { return ValorTexto("Telefone3DDD"); } }
        /// <summary>
        /// NULL commission values read as 0.
        /// </summary>
        public decimal ComissaoPorc { get { return ValorDecimal("ComissaoPorc"); } }
        public decimal ComissaoValor { get { return ValorDecimal("ComissaoValor"); } }
        public string Observacao { get { return ValorTexto("Observacao"); } }
        /// <summary>
        /// NULL reads as false.
        /// </summary>
        public bool PagamentoFatura { get { return ValorLogico("PagamentoFatura"); } }
        public bool Situacao { get { return ValorLogico("Situacao"); } }
    }

    /// <summary>Lista de indicações.</summary>
    [Serializable()]
    public class IndicacaoViewListInfo : RegistroListInfo<IndicacaoViewListInfo, IndicacaoViewChildInfo>
    {
        public static IndicacaoViewListInfo GetById(Guid id)
        {
            // SELECT * stores every column, so property names must match column names, ignoring
            // case. An unknown Id gives an empty list, and exceptions reach the caller.
            return Consultar("SELECT * FROM Indicacoes WHERE Id = @p0", id);
        }
    }
}
