/*
 * Lists the workflow property names that the send-to-broker action's configuration refers to, for
 * dependency tracking.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISMessageBroker.Actions.DeQueueAndSendMessageToLOBBroker
{
    internal class DependencyService
        : DependencyServiceBase
    {
        public DependencyService( ConfigurationModule module )
          : base( module )
        {
        }

        /// <summary>
        /// As an iterator, the null guard and lookups run only when enumeration starts, not at the
        /// call. It yields configured values, not keys, in the fixed order holder, data source,
        /// operation, XPath, skips absent or blank ones and does not merge equal values, so the
        /// defaults yield just "&lt;message_id&gt;".
        /// </summary>
        public override IEnumerable<string> GetPropertyNames( ITaskConfiguration configuration )
        {
            Guard.VerifyArgumentNotNull<ITaskConfiguration>(configuration, nameof(configuration), null);
            string messageIdHolder;
            if (configuration.TryGetValue("eismsgnum_holder", out messageIdHolder) && !string.IsNullOrWhiteSpace(messageIdHolder))
                yield return messageIdHolder;
            string dataSourceName;
            if (configuration.TryGetValue("lobbroker_datasourcename", out dataSourceName) && !string.IsNullOrWhiteSpace(dataSourceName))
                yield return dataSourceName;
            string opName;
            if (configuration.TryGetValue("lobbroker_operationname", out opName) && !string.IsNullOrWhiteSpace(opName))
                yield return opName;
            string xPath;
            if (configuration.TryGetValue("dataerr_extract_xpath", out xPath) && !string.IsNullOrWhiteSpace(xPath))
                yield return xPath;
        }
    }
}
