/*
 * Plain Exception subclass with a parameterless constructor and one that hands a message to the
 * base.
 */
namespace SIV.Library.Core.Exceptions
{
    using System;

    public class CalcularHashException : Exception
    {
        public CalcularHashException()
        {
        }

        public CalcularHashException(string message) : base(message)
        {
        }
    }
}
