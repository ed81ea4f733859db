/*
 * Exception subclass whose only constructor requires a message and passes it to the base.
 */
namespace SIV.Library.Core.Exceptions
{
    using System;

    public class PastaLaudoInvalidaException : Exception
    {
        public PastaLaudoInvalidaException(string message) : base(message)
        {
        }
    }
}
