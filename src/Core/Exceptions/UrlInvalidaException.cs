/*
 * Exception subclass with a single constructor that forwards a required message to Exception.
 */
namespace SIV.Library.Core.Exceptions
{
    using System;

    public class UrlInvalidaException : Exception
    {
        public UrlInvalidaException(string message) : base(message)
        {
        }
    }
}
