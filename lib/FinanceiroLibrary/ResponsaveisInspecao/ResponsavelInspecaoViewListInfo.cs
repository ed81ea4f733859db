/*
 * Read-only inspection officers, loaded by Id from table ResponsaveisInspecao through the
 * RegistroInfo base. Besides the raw columns, several properties build display text: masked CPF
 * and CEP, the Crea issue date as text, yes/no flags for the two inspector kinds, joined phone
 * numbers and an active/inactive label. GetById lets exceptions through, while TryGetById catches
 * them into the returned Mensagem.
 */
using System;
using FinanceiroLibrary;
using OtimizaCoreSF;

namespace FinanceiroLibrary.ResponsaveisInspecao
{
    /// <summary>Inspetor ou responsável técnico que assina os laudos, somente leitura.</summary>
    [Serializable()]
    public class ResponsavelInspecaoViewChildInfo : RegistroInfo<ResponsavelInspecaoViewChildInfo>
    {
        public Guid Id { get { return ValorGuid("Id"); } }
        public string Nome { get { return ValorTexto("Nome"); } }
        public string CPF { get { return ValorTexto("CPF"); } }
        /// <summary>
        /// Renders the CPF text with the mask ###.###.###-##.
        /// </summary>
        public string CPFFormatado { get { return Otimiza.MaskedString.RenderMask(CPF, "###.###.###-##"); } }
        public string RG { get { return ValorTexto("RG"); } }
        public string Sexo { get { return ValorTexto("Sexo"); } }
        public string Crea { get { return ValorTexto("Crea"); } }
        public DateTime DataExpedicaoCrea { get { return ValorData("DataExpedicaoCrea"); } }
        /// <summary>
        /// Empty when the date is NULL, whereas DataExpedicaoCrea gives DateTime.MinValue.
        /// </summary>
        public string DataExpedicaoCreaString { get { return ValorDataString("DataExpedicaoCrea"); } }
        public string Funcao { get { return ValorTexto("Funcao"); } }
        public string Carimbo { get { return ValorTexto("Carimbo"); } }
        /// <summary>
        /// Both NULL and false show Não.
        /// </summary>
        public string InspetorCippString { get { return ValorLogico("InspetorCipp") ? "Sim" : "Não"; } }
        public string InspetorCivString { get { return ValorLogico("InspetorCiv") ? "Sim" : "Não"; } }
        public string CEP { get { return ValorTexto("CEP"); } }
        /// <summary>
        /// An empty CEP, including NULL, skips the mask and stays empty.
        /// </summary>
        public string CEPFormatado { get { return CEP == string.Empty ? string.Empty : Otimiza.MaskedString.RenderMask(CEP, "#####-###"); } }
        public string Logradouro { get { return ValorTexto("Logradouro"); } }
        public string Numero { get { return ValorTexto("Numero"); } }
        public string Complemento { get { return ValorTexto("Complemento"); } }
        public string Bairro { get { return ValorTexto("Bairro"); } }
        public string Municipio { get { return ValorTexto("Municipio"); } }
        public string UF { get { return ValorTexto("UF"); } }
        public string Email { get { return ValorTexto("Email"); } }
        public string Telefone1 { get { return ValorTexto("Telefone1"); } }
        public string Telefone1DDD { get { return ValorTexto("Telefone1DDD"); } }
        public string TipoTelefone1 { get { return ValorTexto("TipoTelefone1"); } }
        /// <summary>
        /// Area code followed directly by the number, with no separator. For example, DDD 11 and
        /// 12345678 give 1112345678.
        /// </summary>
        public string TipoTelefone1Completo { get { return Telefone1DDD + Telefone1; } }
        public string Telefone2 { get { return ValorTexto("Telefone2"); } }
        public string Telefone2DDD { get { return ValorTexto("Telefone2DDD"); } }
        public string TipoTelefone2 { get { return ValorTexto("TipoTelefone2"); } }
        public string TipoTelefone2Completo { get { return Telefone2DDD + Telefone2; } }
        public bool Situacao { get { return ValorLogico("Situacao"); } }
        /// <summary>
        /// NULL Situacao reads as false and shows Inativo.
        /// </summary>
        public string SituacaoString { get { return Situacao ? "Ativo" : "Inativo"; } }
    }

    /// <summary>Lista de responsáveis pela inspeção.</summary>
    [Serializable()]
    public class ResponsavelInspecaoViewListInfo : RegistroListInfo<ResponsavelInspecaoViewListInfo, ResponsavelInspecaoViewChildInfo>
    {
        public static ResponsavelInspecaoViewListInfo GetById(Guid id)
        {
            // An unknown Id gives an empty list.
            return Consultar("SELECT * FROM ResponsaveisInspecao WHERE Id = @p0", id);
        }

        /// <summary>
        /// lista is passed by ref, so on failure it keeps whatever the caller passed in.
        /// </summary>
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
