using Meldanix.ServiceModel;
using Meldanix.ServiceModel.Messages;

namespace Meldanix.Scanning.Messages
{
    /// <summary>
    /// The codec of the scanning pipeline's progress messages: each message is written as a
    /// <see cref="Message"/> data contract, with its own message type as a known type, so any
    /// mix of message types comes back as the types they were.
    /// </summary>
    public sealed class MessageCodec : DataContractCodec<Message>
    {
    }
}
