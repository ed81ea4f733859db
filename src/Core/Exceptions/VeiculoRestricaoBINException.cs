/*
 * Exception subclass with an empty constructor and one that passes the given message on to
 * Exception.
 */
namespace SIV.Library.Core.Exceptions
{
    using System;

    public class VeiculoRestricaoBINException : Exception
    {
        public VeiculoRestricaoBINException()
        {
        }

        public VeiculoRestricaoBINException(string message) : base(message)
        {
        }
    }
}
