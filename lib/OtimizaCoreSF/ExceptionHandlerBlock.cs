using System;

namespace OtimizaCoreSF
{
    /// <summary>
    /// Blocos catch dos métodos Try*: transformam a exceção recebida numa <see cref="Mensagem"/>
    /// com uma descrição clara, em vez de deixá-la escapar. Retornam o número do erro do banco
    /// (SqlException.Number) quando a causa veio do banco, senão 0.
    /// </summary>
    public static partial class ExceptionHandlerBlock
    {
        public static int CatchGetBlock(Exception exception, ref Mensagem mensagem)
        {
            mensagem = CriarMensagem(exception, "obter");
            return NumeroErro(mensagem.Exception);
        }

        public static int CatchNewBlock(Exception exception, ref Mensagem mensagem)
        {
            mensagem = CriarMensagem(exception, "criar");
            return NumeroErro(mensagem.Exception);
        }

        public static int CatchSaveBlock(Exception exception, ref Mensagem mensagem)
        {
            mensagem = CriarMensagem(exception, "salvar");
            return NumeroErro(mensagem.Exception);
        }

        public static int CatchDeleteBlock(Exception exception, ref Mensagem mensagem)
        {
            mensagem = CriarMensagem(exception, "excluir");
            return NumeroErro(mensagem.Exception);
        }

        private static int NumeroErro(Exception causa)
        {
            System.Data.SqlClient.SqlException sqlException = causa as System.Data.SqlClient.SqlException;
            return sqlException != null ? sqlException.Number : 0;
        }

        /// <summary>
        /// Desembrulha a exceção (DataPortalException, TargetInvocationException e demais exceções
        /// internas) até a causa. Uma DatabaseValidationException traz o texto da regra do banco,
        /// que vira a descrição como está; qualquer outra causa é descrita como falha da operação.
        /// </summary>
        private static Mensagem CriarMensagem(Exception exception, string operacao)
        {
            Exception causa = exception;
            while (!(causa is Csla.DatabaseValidationException))
            {
                Exception interna = causa is Csla.DataPortalException ? ((Csla.DataPortalException)causa).BusinessException : causa.InnerException;
                if (interna == null)
                    break;
                causa = interna;
            }

            if (causa is Csla.DatabaseValidationException)
                return new Mensagem(causa.Message, causa);

            return new Mensagem(string.Format("Falha ao {0} o registro: {1}", operacao, causa.Message), causa);
        }
    }
}
