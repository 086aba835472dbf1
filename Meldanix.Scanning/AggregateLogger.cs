using System;
using System.Collections.Generic;
using System.Linq;

// 1062 - validate parameters (ignore the fact that this is no longer a static method which CA1062 suggests support validating)
#pragma warning disable CA1062

namespace Meldanix.Scanning
{
    /// <summary>
    /// An <see cref="ILogger"/> that sends messages to multiple child <see cref="ILogger"/>.
    /// </summary>
    public class AggregateLogger : ILogger
    {
        /// <summary>
        /// The set of child <see cref="ILogger"/>
        /// </summary>
        private readonly List<ILogger> _loggers = new List<ILogger>();

        /// <summary>
        /// Create an instance of this class.
        /// </summary>
        /// <param name="loggers">The set of pass-through <see cref="ILogger"/>.</param>
        /// <exception cref="ArgumentNullException"><paramref name="loggers"/> is <see langword="null"/>.</exception>
        public AggregateLogger(IEnumerable<ILogger> loggers)
        {
            // Null entries are dropped here so the write methods can call every child without a
            // null check; an empty sequence gives a logger that writes nothing.
            if (loggers == null)
            {
                throw new ArgumentNullException(nameof(loggers));
            }

            _loggers.AddRange(loggers.Where(l => l != null));
        }

        /// <summary>
        /// Write an error message.
        /// </summary>
        /// <param name="ex">The thrown exception.</param>
        /// <param name="error">An optional error message.</param>
        public void WriteError(Exception ex, string error = "")
        {
            // Children are called in order and an exception from one stops the rest from receiving
            // this message.
            foreach (var l in _loggers)
            {
                l.WriteError(ex, error);
            }
        }

        /// <summary>
        /// Write an information message.
        /// </summary>
        /// <param name="message">The message to write.</param>
        public void WriteMessage(string message)
        {
            // Same ordering rule as WriteError: a throwing child keeps later children from seeing
            // the message.
            foreach (var l in _loggers)
            {
                l.WriteMessage(message);
            }
        }

        /// <summary>
        /// Write a warning message.
        /// </summary>
        /// <param name="warning">The warning message to write.</param>
        public void WriteWarning(string warning)
        {
            foreach (var l in _loggers)
            {
                l.WriteWarning(warning);
            }
        }
    }
}
