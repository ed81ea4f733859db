using System;
using FinanceiroLibrary;

namespace FiscalLibrary.ContatosDadosFiscais
{
    /// <summary>Contato (Principal_Contatos) com seus dados fiscais e de cobrança, somente leitura.</summary>
    [Serializable()]
    public class ContatoDadoFiscalViewChildInfo : RegistroInfo<ContatoDadoFiscalViewChildInfo>
    {
        public Guid Id { get { return G("Id"); } }
        public string Nome_RazaoSocial { get { return S("Nome_RazaoSocial"); } }
        public string NomeFantasia { get { return S("NomeFantasia"); } }
        public string NomeReferencia { get { return S("NomeReferencia"); } }
        public string CPF_CNPJ { get { return S("CPF_CNPJ"); } }
        public string CpfCnpjNomeRazaoSocial { get { return S("CpfCnpjNomeRazaoSocial"); } }
        public string DocumentoTipo { get { return S("DocumentoTipo"); } }
        public string DocumentoNumero { get { return S("DocumentoNumero"); } }
        public string InscricaoEstadual { get { return S("InscricaoEstadual"); } }
        public string InscricaoMunicipal { get { return S("InscricaoMunicipal"); } }
        public bool MatrizFilial { get { return B("MatrizFilial"); } }
        public int MunicipioCodigoIBGE { get { return I("MunicipioCodigoIBGE"); } }
        public bool Leasing { get { return B("Leasing"); } }
        public bool Ativo { get { return B("Ativo"); } }
        public string Situacao { get { return S("Situacao"); } }
        public bool RetemIR { get { return B("RetemIR"); } }
        public bool RetemISS { get { return B("RetemISS"); } }
        public bool RetemPCC { get { return B("RetemPCC"); } }
        public string ContatoNome { get { return S("ContatoNome"); } }
        public string CargoContato { get { return S("CargoContato"); } }
        public string Email { get { return S("Email"); } }
        public string Site { get { return S("Site"); } }
        public string Observacoes { get { return S("Observacoes"); } }
        public string CEP { get { return S("CEP"); } }
        public string Logradouro { get { return S("Logradouro"); } }
        public string Numero { get { return S("Numero"); } }
        public string Complemento { get { return S("Complemento"); } }
        public string Bairro { get { return S("Bairro"); } }
        public string Municipio { get { return S("Municipio"); } }
        public string UF { get { return S("UF"); } }
        public string Radio { get { return S("Radio"); } }
        public string Telefone1 { get { return S("Telefone1"); } }
        public string Telefone1DDD { get { return S("Telefone1DDD"); } }
        public string Telefone2 { get { return S("Telefone2"); } }
        public string Telefone2DDD { get { return S("Telefone2DDD"); } }
        public string Telefone3 { get { return S("Telefone3"); } }
        public string Telefone3DDD { get { return S("Telefone3DDD"); } }
        public string ContatoCobranca { get { return S("ContatoCobranca"); } }
        public string CargoContatoCobranca { get { return S("CargoContatoCobranca"); } }
        public string EmailCobranca { get { return S("EmailCobranca"); } }
        public string CEPCobranca { get { return S("CEPCobranca"); } }
        public string LogradouroCobranca { get { return S("LogradouroCobranca"); } }
        public string NumeroCobranca { get { return S("NumeroCobranca"); } }
        public string ComplementoCobranca { get { return S("ComplementoCobranca"); } }
        public string BairroCobranca { get { return S("BairroCobranca"); } }
        public string MunicipioCobranca { get { return S("MunicipioCobranca"); } }
        public string UFCobranca { get { return S("UFCobranca"); } }
        public string RadioCobranca { get { return S("RadioCobranca"); } }
        public string Telefone1Cobranca { get { return S("Telefone1Cobranca"); } }
        public string Telefone1CobrancaDDD { get { return S("Telefone1CobrancaDDD"); } }
        public string Telefone2Cobranca { get { return S("Telefone2Cobranca"); } }
        public string Telefone2CobrancaDDD { get { return S("Telefone2CobrancaDDD"); } }
        public string Telefone3Cobranca { get { return S("Telefone3Cobranca"); } }
        public string Telefone3CobrancaDDD { get { return S("Telefone3CobrancaDDD"); } }
    }

    /// <summary>Lista de contatos com dados fiscais.</summary>
    [Serializable()]
    public class ContatoDadoFiscalViewListInfo : RegistroListInfo<ContatoDadoFiscalViewListInfo, ContatoDadoFiscalViewChildInfo>
    {
        public static ContatoDadoFiscalViewListInfo GetById(Guid id)
        {
            return Consultar("SELECT * FROM ContatosDadosFiscais_View WHERE Id = @p0", id);
        }
    }
}
