using System;
using FinanceiroLibrary;

namespace FinanceiroLibrary.Indicacoes
{
    /// <summary>Indicação (quem indicou o cliente e pode ser cobrado), somente leitura.</summary>
    [Serializable()]
    public class IndicacaoViewChildInfo : RegistroInfo<IndicacaoViewChildInfo>
    {
        public Guid Id { get { return G("Id"); } }
        public string Nome_RazaoSocial { get { return S("Nome_RazaoSocial"); } }
        public string CPF_CNPJ { get { return S("CPF_CNPJ"); } }
        public string Cep { get { return S("Cep"); } }
        public string Logradouro { get { return S("Logradouro"); } }
        public string Numero { get { return S("Numero"); } }
        public string Complemento { get { return S("Complemento"); } }
        public string Bairro { get { return S("Bairro"); } }
        public string Municipio { get { return S("Municipio"); } }
        public string UF { get { return S("UF"); } }
        public string Email { get { return S("Email"); } }
        public string Telefone1 { get { return S("Telefone1"); } }
        public string Telefone1DDD { get { return S("Telefone1DDD"); } }
        public string Telefone2 { get { return S("Telefone2"); } }
        public string Telefone2DDD { get { return S("Telefone2DDD"); } }
        public string Telefone3 { get { return S("Telefone3"); } }
        public string Telefone3DDD { get { return S("Telefone3DDD"); } }
        public decimal ComissaoPorc { get { return D("ComissaoPorc"); } }
        public decimal ComissaoValor { get { return D("ComissaoValor"); } }
        public string Observacao { get { return S("Observacao"); } }
        public bool PagamentoFatura { get { return B("PagamentoFatura"); } }
        public bool Situacao { get { return B("Situacao"); } }
    }

    /// <summary>Lista de indicações.</summary>
    [Serializable()]
    public class IndicacaoViewListInfo : RegistroListInfo<IndicacaoViewListInfo, IndicacaoViewChildInfo>
    {
        public static IndicacaoViewListInfo GetById(Guid id)
        {
            return Consultar("SELECT * FROM Indicacoes WHERE Id = @p0", id);
        }
    }
}
