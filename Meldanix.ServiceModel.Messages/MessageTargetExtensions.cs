using System;
using System.Collections.Generic;

namespace Meldanix.ServiceModel.Messages
{
    /// <summary>
    /// Extension methods for message targets.
    /// </summary>
    public static class MessageTargetExtensions
    {
        /// <summary>
        /// Sends the messages one by one, in order.
        /// </summary>
        public static void SendRange<TMessage>(this ISyncMessageTarget<TMessage> target, IEnumerable<TMessage> messages)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));
            if (messages == null)
                throw new ArgumentNullException(nameof(messages));

            foreach (TMessage message in messages)
            {
                target.Send(message);
            }
        }
    }
}
