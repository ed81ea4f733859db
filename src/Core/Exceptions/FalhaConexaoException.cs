/*
 * Exception subclass with an empty constructor plus one forwarding a message string to the base
 * class.
 */
namespace SIV.Library.Core.Exceptions
{
    using System;

    public class FalhaConexaoException : Exception
    {
        public FalhaConexaoException()
        {
        }

        public FalhaConexaoException(string message) : base(message)
        {
        }
    }
}
