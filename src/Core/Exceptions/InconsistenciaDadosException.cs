/*
 * Exception subclass with two constructors: one passing a message to the base, one taking no
 * arguments.
 */
namespace SIV.Library.Core.Exceptions
{
    using System;

    public class InconsistenciaDadosException : Exception
    {
        public InconsistenciaDadosException(string mensagem) : base(mensagem)
        {
        }

        public InconsistenciaDadosException()
        {
        }
    }
}
