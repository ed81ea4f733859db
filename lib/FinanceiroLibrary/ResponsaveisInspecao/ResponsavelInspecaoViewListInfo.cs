using System;
using FinanceiroLibrary;
using OtimizaCoreSF;

namespace FinanceiroLibrary.ResponsaveisInspecao
{
    /// <summary>Inspetor ou responsável técnico que assina os laudos, somente leitura.</summary>
    [Serializable()]
    public class ResponsavelInspecaoViewChildInfo : RegistroInfo<ResponsavelInspecaoViewChildInfo>
    {
        public Guid Id { get { return G("Id"); } }
        public string Nome { get { return S("Nome"); } }
        public string CPF { get { return S("CPF"); } }
        public string CPFFormatado { get { return Otimiza.MaskedString.RenderMask(CPF, "###.###.###-##"); } }
        public string RG { get { return S("RG"); } }
        public string Sexo { get { return S("Sexo"); } }
        public string Crea { get { return S("Crea"); } }
        public DateTime DataExpedicaoCrea { get { return Dt("DataExpedicaoCrea"); } }
        public string DataExpedicaoCreaString { get { return DtS("DataExpedicaoCrea"); } }
        public string Funcao { get { return S("Funcao"); } }
        public string Carimbo { get { return S("Carimbo"); } }
        public string InspetorCippString { get { return B("InspetorCipp") ? "Sim" : "Não"; } }
        public string InspetorCivString { get { return B("InspetorCiv") ? "Sim" : "Não"; } }
        public string CEP { get { return S("CEP"); } }
        public string CEPFormatado { get { return CEP == string.Empty ? string.Empty : Otimiza.MaskedString.RenderMask(CEP, "#####-###"); } }
        public string Logradouro { get { return S("Logradouro"); } }
        public string Numero { get { return S("Numero"); } }
        public string Complemento { get { return S("Complemento"); } }
        public string Bairro { get { return S("Bairro"); } }
        public string Municipio { get { return S("Municipio"); } }
        public string UF { get { return S("UF"); } }
        public string Email { get { return S("Email"); } }
        public string Telefone1 { get { return S("Telefone1"); } }
        public string Telefone1DDD { get { return S("Telefone1DDD"); } }
        public string TipoTelefone1 { get { return S("TipoTelefone1"); } }
        public string TipoTelefone1Completo { get { return Telefone1DDD + Telefone1; } }
        public string Telefone2 { get { return S("Telefone2"); } }
        public string Telefone2DDD { get { return S("Telefone2DDD"); } }
        public string TipoTelefone2 { get { return S("TipoTelefone2"); } }
        public string TipoTelefone2Completo { get { return Telefone2DDD + Telefone2; } }
        public bool Situacao { get { return B("Situacao"); } }
        public string SituacaoString { get { return Situacao ? "Ativo" : "Inativo"; } }
    }

    /// <summary>Lista de responsáveis pela inspeção.</summary>
    [Serializable()]
    public class ResponsavelInspecaoViewListInfo : RegistroListInfo<ResponsavelInspecaoViewListInfo, ResponsavelInspecaoViewChildInfo>
    {
        public static ResponsavelInspecaoViewListInfo GetById(Guid id)
        {
            return Consultar("SELECT * FROM ResponsaveisInspecao WHERE Id = @p0", id);
        }

        public static Mensagem TryGetById(Guid id, ref ResponsavelInspecaoViewListInfo lista)
        {
            Mensagem mensagem = new Mensagem();
            try
            {
                lista = GetById(id);
            }
            catch (Exception ex)
            {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
            }
            return mensagem;
        }
    }
}
