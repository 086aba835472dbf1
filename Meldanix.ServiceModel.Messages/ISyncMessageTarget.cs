namespace Meldanix.ServiceModel.Messages
{
    /// <summary>
    /// Allows synchronous message sending.
    /// </summary>
    /// <typeparam name="TMessage">The message type</typeparam>
    public interface ISyncMessageTarget<in TMessage>
    {
        /// <summary>
        /// Synchronously sends a message to a recipient.
        /// </summary>
        void Send(TMessage message);
    }
}
