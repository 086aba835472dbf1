using System.Threading.Tasks;
using Meldanix.ServiceModel.Messages;

namespace Meldanix.Scanning.Messages
{
    /// <summary>
    /// A message target that drops every message: stands in where a caller gives no target, so
    /// the senders need no null checks.
    /// </summary>
    public sealed class NullMessageTarget<TMessage> : IMessageTarget<TMessage>
    {
        public void Send(TMessage message)
        {
        }

        public Task SendAsync(TMessage message)
        {
            return Task.CompletedTask;
        }
    }
}
