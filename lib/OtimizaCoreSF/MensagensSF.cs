using System;

namespace OtimizaCoreSF
{
    /// <summary>
    /// Mensagens de erro do framework. As chaves são formatos para string.Format; o construtor
    /// cria a mensagem (tipo Erro) já formatada.
    /// </summary>
    [Serializable]
    public partial class MensagemErroSF : Mensagem
    {
        /// <summary>{0}: nome do tipo do objeto procurado.</summary>
        public const string RegistroNaoEncontrado = "Registro não encontrado ({0}).";

        /// <summary>{0}: regras de validação violadas.</summary>
        public const string ObjetoNaoValido = "Objeto não válido: {0}";

        public MensagemErroSF(string formato, params object[] args)
            : base(string.Format(formato, args), MensagemTipo.Erro)
        {
        }
    }

    /// <summary>
    /// Mensagens de defeito (falha de programação) do framework; o construtor cria a mensagem
    /// (tipo Defeito) já formatada.
    /// </summary>
    [Serializable]
    public partial class MensagemDefeitoSF : Mensagem
    {
        /// <summary>{0}: pilha de chamadas do ponto em que o argumento nulo foi recebido.</summary>
        public const string ArgumentoNulo = "Argumento nulo. {0}";

        public MensagemDefeitoSF(string formato, params object[] args)
            : base(string.Format(formato, args), MensagemTipo.Defeito)
        {
        }
    }
}
