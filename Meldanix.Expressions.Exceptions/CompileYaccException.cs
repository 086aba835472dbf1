using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Expressions.Exceptions
{
    /// <summary>
    /// The parser code generated for a language did not compile.
    /// </summary>
    public class CompileYaccException : Exception
    {
        public CompileYaccException(IEnumerable<string> messages)
            : base("Failed to compile the generated parser code:" + Environment.NewLine + string.Join(Environment.NewLine, messages))
        {
            Messages = messages.ToArray();
        }

        /// <summary>
        /// The compiler's messages.
        /// </summary>
        public string[] Messages { get; }
    }
}
