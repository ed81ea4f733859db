/*
 * Exception subclass with a parameterless constructor and another that forwards a message string
 * to the base class.
 */
namespace SIV.Library.Core.Exceptions
{
    using System;

    public class VeiculoNaoEncontradoException : Exception
    {
        public VeiculoNaoEncontradoException()
        {
        }

        public VeiculoNaoEncontradoException(string message) : base(message)
        {
        }
    }
}
