using System;
using System.Collections.Generic;
using Meldanix.Unity.Logging.Messages;

namespace Meldanix.Unity.Logging.Sinks
{
    /// <summary>
    /// A Sink that writes messages over HTTP.
    /// </summary>
    internal class HttpMessageSink : IMessageSink
    {
        private IMessageFormatter MessageFormatter { get; }

        private HttpWriter HttpWriter { get; }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="HttpMessageSink"/> class.
        /// </summary>
        /// <param name="messageFormatter">The message formatter.</param>
        /// <exception cref="System.ArgumentNullException">messageFormatter</exception>
        public HttpMessageSink(IMessageFormatter messageFormatter)
        {
            if (messageFormatter == null)
            {
                throw new ArgumentNullException("messageFormatter");
            }

            this.MessageFormatter = messageFormatter;

            // The content type follows the formatter, so the body and its declared type stay in
            // step.
            this.HttpWriter = new HttpWriter(messageFormatter.MessageFormat);
        }

        /// <summary>
        /// Writes the formatted message over HTTP.
        /// </summary>
        /// <param name="message">The message.</param>
        public void Write(IMessage message)
        {
            string messageText = this.MessageFormatter.Apply(message);
            
            // The result of the post is ignored; a failed send is dropped silently.
            this.HttpWriter.Write(messageText);
        }

        /// <summary>
        /// Attempts to log the messages formatted with the base message sink.
        /// </summary>
        /// <param name="messages">The messages.</param>
        public void Write(IEnumerable<IMessage> messages)
        {
            // All messages go in one body and one request rather than one post each.
            string messageText = this.MessageFormatter.Apply(messages);

            this.HttpWriter.Write(messageText);
        }
    }
}
