namespace Meldanix.ServiceModel.Messages
{
    /// <summary>
    /// A message target that can be sent to either way: waiting for the send, or asynchronously.
    /// </summary>
    public interface IMessageTarget<in TMessage> : ISyncMessageTarget<TMessage>, IAsyncMessageTarget<TMessage>
    {
    }
}
