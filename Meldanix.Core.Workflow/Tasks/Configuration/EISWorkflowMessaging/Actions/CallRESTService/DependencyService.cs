/*
 * Tells the workflow which process properties and repository items a call-REST-service action
 * configuration refers to. GetPropertyNames yields the error and status property names when they
 * are set. GetDependenciesAsync returns the off-ramp and the request and response message type IDs
 * found in the configuration.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CallRESTService;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CallRESTService
{
    internal class DependencyService : DependencyServiceBase
    {
        public DependencyService(ConfigurationModule module)
            : base(module)
        {
        }

        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // Names that are empty or only whitespace are skipped. The sequence therefore holds
            // zero to two names, with the error property before the status property.
            if (configuration.TryGetValue(PropertyNames.ErrorMessageProperty, out string errorProcPropHolder)
                && !string.IsNullOrWhiteSpace(errorProcPropHolder))
                yield return errorProcPropHolder;
            if (configuration.TryGetValue(PropertyNames.StatusProperty, out string statusProcPropHolder)
                && !string.IsNullOrWhiteSpace(statusProcPropHolder))
                yield return statusProcPropHolder;
        }

        /// <summary>
        /// Because this is an iterator, the configuration is read only when a caller enumerates the
        /// sequence, not when GetDependenciesAsync returns. Each ID appears only if its key is
        /// present.
        /// </summary>
        private IEnumerable<ItemID> GetDependencies(ITaskConfiguration configuration)
        {
            if (configuration.TryGetValue(PropertyNames.OffRampID, out ItemID offRampID))
                yield return offRampID;
            if (configuration.TryGetValue(PropertyNames.RequestMessageItemTypeID, out ItemID messageItemTypeIDRequest))
                yield return messageItemTypeIDRequest;
            if (configuration.TryGetValue(PropertyNames.ResponseMessageItemTypeID, out ItemID messageItemTypeIDResponse))
                yield return messageItemTypeIDResponse;
        }

        /// <summary>
        /// Returns an already completed Task wrapping the iterator. The IDs are actually looked up
        /// later, when the caller enumerates them.
        /// </summary>
        public override Task<IEnumerable<ItemID>> GetDependenciesAsync(IRepository repository, ITaskConfiguration configuration, CancellationToken cancellation)
        {
            return Task.FromResult(GetDependencies(configuration));
        }
    }
}
