/*
 * Reports which workflow property the check-published-message rule depends on. It reads the
 * configured message ID holder name from the task configuration and yields it lazily from an
 * iterator.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.EISMessageBroker.Rules.CheckPublishedMessage;

using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core.Workflow.Tasks;
using static Common;
using Meldanix.Workflow.Tasks;

internal class DependencyService : DependencyServiceBase
{
    public DependencyService(ConfigurationModule module)
        : base(module)
    {
    }

    /// <summary>
    /// Yields the message ID holder name when not blank, including the default placeholder.
    /// </summary>
    public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
    {
        // Because the method is an iterator, this check runs only when enumeration starts, not
        // when GetPropertyNames is called.
        Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

        if (configuration.TryGetValue(MessageIDHolderPropName, out string messageIDPropName)
            && !string.IsNullOrWhiteSpace(messageIDPropName))
        {
            yield return messageIDPropName;
        }
    }
}
