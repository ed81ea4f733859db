using System;

namespace OtimizaCoreSF
{
    public static partial class ExceptionHandlerBlock
    {
        /// <summary>Como <see cref="CatchGetBlock(Exception, ref Mensagem)"/>, nomeando a entidade procurada.</summary>
        public static int CatchGetBlock(Exception exception, string entidade, ref Mensagem mensagem)
        {
            mensagem = CriarMensagem(exception, "obter (" + entidade + ")");
            return NumeroErro(mensagem.Exception);
        }
    }
}
