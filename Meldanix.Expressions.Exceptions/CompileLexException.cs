using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Expressions.Exceptions
{
    /// <summary>
    /// The lexer code generated for a language did not compile.
    /// </summary>
    public class CompileLexException : Exception
    {
        public CompileLexException(IEnumerable<string> messages)
            : base("Failed to compile the generated lexer code:" + Environment.NewLine + string.Join(Environment.NewLine, messages))
        {
            Messages = messages.ToArray();
        }

        /// <summary>
        /// The compiler's messages.
        /// </summary>
        public string[] Messages { get; }
    }
}
