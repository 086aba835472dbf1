using System;

namespace Meldanix.Expressions.Exceptions
{
    /// <summary>
    /// An expression could not be parsed.
    /// </summary>
    public class ParserException : Exception
    {
        public ParserException()
            : base("Syntax error")
        {
        }

        public ParserException(string message)
            : base(message)
        {
        }
    }
}
