using System.Collections.Generic;
using Meldanix.Unity.Logging.Messages;
using Meldanix.Unity.Logging.Sinks;

namespace Meldanix.Unity.Logging
{
    /// <summary>
    /// Passes each message to every added sink in the order they were added. IsEnabled is not
    /// checked here.
    /// </summary>
    internal class Log : ILog
    {
        private readonly List<IMessageSink> _messageSinks = new List<IMessageSink>();

        /// <summary>
        /// Gets the message type of the log.
        /// </summary>
        public MessageType MessageType { get; }

        /// <summary>
        /// Gets or sets whether the log is enabled.
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Gets the name of the log.
        /// </summary>
        public string Name => MessageType.ToString();

        internal Log(MessageType messageType)
        {
            MessageType = messageType;
            IsEnabled = true;
        }

        /// <summary>
        /// Writes a message to the log.
        /// </summary>
        /// <param name="message">The message to be written.</param>
        public void Write(IMessage message)
        {
            // A null message throws before any sink sees it.
            if (message == null)
                throw ArgumentExceptions.ObjectNull(nameof(message));

            foreach (var sink in _messageSinks)
            {
                sink.Write(message);
            }
        }

        /// <summary>
        /// Writes a collection of messages to the log.
        /// </summary>
        /// <param name="messages">The messages to be written.</param>
        public void Write(IEnumerable<IMessage> messages)
        {
            if (messages == null)
                throw ArgumentExceptions.ObjectNull(nameof(messages));

            foreach (var sink in _messageSinks)
            {
                sink.Write(messages);
            }
        }

        internal void AddMessageSink(IMessageSink sink)
        {
            // Null sinks are silently ignored, so the loops never meet a null sink.
            if(sink != null)
                _messageSinks.Add(sink);
        }

    }
}
