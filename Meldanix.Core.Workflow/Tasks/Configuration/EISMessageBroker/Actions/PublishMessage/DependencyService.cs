/*
 * Reports the message-ID holder's configured value as the only workflow property name the publish
 * action depends on.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISMessageBroker.Actions.PublishMessage
{
    internal class DependencyService
        : DependencyServiceBase
    {
        private const string MessageIDHolderPropName = "eismsgnum_holder";

        public DependencyService( ConfigurationModule module )
          : base( module )
        {
        }

        /// <summary>
        /// As an iterator, the null guard runs only on enumeration; an absent or blank holder
        /// yields nothing, and the default yields "&lt;message_id&gt;".
        /// </summary>
        public override IEnumerable<string> GetPropertyNames( ITaskConfiguration configuration )
        {
            Guard.VerifyArgumentNotNull<ITaskConfiguration>(configuration, nameof(configuration), null);
            string messageIdHolder;
            if (configuration.TryGetValue("eismsgnum_holder", out messageIdHolder) && !string.IsNullOrWhiteSpace(messageIdHolder))
                yield return messageIdHolder;
        }
    }
}
