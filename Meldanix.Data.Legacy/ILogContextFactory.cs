using System;
using Microsoft.Extensions.Logging;

namespace Meldanix.Data.Legacy
{
    /// <summary>
    /// A factory method to create a log context used when executing a command.
    /// </summary>
    interface ILogContextFactory
    {
        /// <summary>
        /// Create a log context to apply to the log calls that occur within the returned object.
        /// </summary>
        /// <remarks>
        /// The return <see cref="IDisposable"/> can be used with the using keyword.
        /// </remarks>
        /// <param name="sqlQuery">The query that's about to be executed.</param>
        /// <returns>An <see cref="IDisposable"/> that if implemented by the caller should clean up the context with Dispose() is called.</returns>
        IDisposable Create(string sqlQuery);

        /// <summary>
        /// Returns if the current <see cref="ILogger"/> should log at the given <see cref="LogLevel"/>.
        /// </summary>
        /// <param name="logLevel">Desired <see cref="LogLevel"/> to log at.</param>
        /// <returns>Returns <c>true</c> if the log level has active logging.</returns>
        bool ShouldLog(LogLevel logLevel);
    }
}
