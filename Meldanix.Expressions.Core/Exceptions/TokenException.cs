using System;

namespace Meldanix.Expressions.Core.Exceptions
{
    /// <summary>
    /// A token's text could not be turned into its value.
    /// </summary>
    public class TokenException : Exception
    {
        public TokenException(string message, IToken token)
            : base(message)
        {
            Token = token;
        }

        public IToken Token { get; }
    }
}
