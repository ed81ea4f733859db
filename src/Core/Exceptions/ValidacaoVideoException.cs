/*
 * Plain Exception subclass offering a no-argument constructor and a constructor that hands its
 * message to the base.
 */
namespace SIV.Library.Core.Exceptions
{
    using System;

    public class ValidacaoVideoException : Exception
    {
        public ValidacaoVideoException()
        {
        }

        public ValidacaoVideoException(string mensagem) : base(mensagem)
        {
        }
    }
}
