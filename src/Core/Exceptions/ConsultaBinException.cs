/*
 * Exception subclass offering a parameterless constructor and a constructor that passes its
 * message to Exception.
 */
namespace SIV.Library.Core.Exceptions
{
    using System;

    public class ConsultaBinException : Exception
    {
        public ConsultaBinException()
        {
        }

        public ConsultaBinException(string message) : base(message)
        {
        }
    }
}
