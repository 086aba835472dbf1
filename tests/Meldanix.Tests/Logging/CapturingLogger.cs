/*
 * Records the state of each Log call, cast to IMessage, in a list guarded by a lock. It enables
 * every level and returns no scope, and tests read Messages to see what a logger was handed.
 */
using System;
using System.Collections.Generic;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Tests.Logging
{
    /// <summary>
    /// Keeps the messages handed to it.
    /// </summary>
    public class CapturingLogger<T> : ILogger<T>
    {
        public List<IMessage> Messages { get; } = new List<IMessage>();

        public IDisposable BeginScope<TState>(TState state) => null;

        public bool IsEnabled(LogLevel logLevel) => true;

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            lock (Messages)
            {
                // A state that is not an IMessage is added as null, so such calls still count in
                // Messages.
                Messages.Add(state as IMessage);
            }
        }
    }
}
