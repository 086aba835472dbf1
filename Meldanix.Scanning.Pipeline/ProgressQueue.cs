using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Meldanix.ServiceModel.Messages;

namespace Meldanix.Scanning.Pipeline
{
    /// <summary>
    /// Represents a queue of report messages for a progressing process.
    /// </summary>
    /// <remarks>
    /// It is best to use finite message queues and this is suitable for progress reports.
    /// An instance can be used for arbitrary messages, but it will grow without bounds.
    /// </remarks>
    public sealed class ProgressQueue<TMessage>
        : IProgress<TMessage>, ISyncMessageTarget<TMessage>
    {
        /// <summary>
        /// Unbounded; messages stay here until ConsumePendingMessages dequeues them.
        /// </summary>
        private ConcurrentQueue<TMessage> Messages { get; } = new ConcurrentQueue<TMessage>();

        public ProgressQueue()
        {
        }

        #region IProgress Member

        public void Report(TMessage message)
        {
            Send(message);
        }

        #endregion IProgress Member

        #region ISyncMessageTarget Members

        public void Send(TMessage message)
        {
            Messages.Enqueue(message);
        }

        #endregion ISyncMessageTarget Members

        /// <summary>
        /// Lazy: nothing is dequeued until enumeration, and it stops at the first empty check, so
        /// messages added during enumeration may be returned too.
        /// </summary>
        public IEnumerable<TMessage> ConsumePendingMessages()
        {
            while (Messages.TryDequeue(out var message))
            {
                yield return message;
            }
        }
    }
}
