/*
 * Exception whose constructor stores the given text only in Mensagem and does not pass it to the
 * base.
 */
using System;

namespace SIV.Library.Caracteristicas
{
    public class DefineAutorizacaoException : Exception
    {
        private string _mensagem = string.Empty;
        public string Mensagem { get { return _mensagem; } }

        public DefineAutorizacaoException(string mensagem)
        {
            _mensagem = mensagem;
        }
    }
}
