using System.Text.RegularExpressions;

namespace PrincipalLibrary.Propriedades
{
    /// <summary>Nome de exibição das propriedades dos objetos de negócio.</summary>
    public static partial class Propriedades
    {
        /// <summary>Separa as palavras do nome da propriedade: "EntidadeNegocio" dá "Entidade Negocio".</summary>
        public static string Traduz(string nomePropriedade)
        {
            return Regex.Replace(nomePropriedade ?? string.Empty, "(?<=[a-z0-9])(?=[A-Z])", " ");
        }
    }
}

namespace PrincipalLibrary.Atributos
{
    /// <summary>Grafia portuguesa dos nomes de atributos, que são escritos sem acentos.</summary>
    public static partial class Atributos
    {
        /// <summary>Restaura as terminações acentuadas: "-cao"/"-coes" dão "-ção"/"-ções", "-ao"/"-oes" dão "-ão"/"-ões".</summary>
        public static string TraduzParaPortugues(string texto)
        {
            texto = Regex.Replace(texto ?? string.Empty, @"coes\b", "ções");
            texto = Regex.Replace(texto, @"cao\b", "ção");
            texto = Regex.Replace(texto, @"oes\b", "ões");
            return Regex.Replace(texto, @"ao\b", "ão");
        }
    }
}
