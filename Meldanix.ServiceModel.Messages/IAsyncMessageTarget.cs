using System.Threading.Tasks;
using Meldanix.ServiceModel.Streaming;

namespace Meldanix.ServiceModel.Messages
{
    /// <summary>
    /// Allows asynchronous message sending, even if part of the message is a 
    /// <see cref="System.IO.Stream"/> instance.
    /// </summary>
    /// <typeparam name="TMessage">The message type</typeparam>
    public interface IAsyncMessageTarget<in TMessage>
    {
        /// <summary>
        /// Asynchronously sends a message to a recipient.
        /// </summary>
        /// <param name="message">The message</param>
        /// <returns>
        /// A task that completes when sending is complete. If message contains a 
        /// <see cref="System.IO.Stream"/>, the task will complete after a 
        /// <see cref="IPipeConnector.Connect"/> from the 
        /// <see cref="PipeConnection.Connector"/> of the stream has completed.
        /// </returns>
        Task SendAsync(TMessage message);
    }
}
