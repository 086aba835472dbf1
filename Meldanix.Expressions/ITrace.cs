using System;

namespace Meldanix.Expressions
{
    /// <summary>
    /// The trace of an evaluation.
    /// </summary>
    public interface ITrace
    {
        /// <summary>
        /// Writes one line at the current indent.
        /// </summary>
        void Write(string message);

        /// <summary>
        /// Indents the lines written until the returned object is disposed.
        /// </summary>
        IDisposable Indent();
    }
}
