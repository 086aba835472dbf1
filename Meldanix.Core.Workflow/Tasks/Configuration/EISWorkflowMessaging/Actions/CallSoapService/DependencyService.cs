/*
 * Reports what a SOAP call action configuration depends on. GetPropertyNames yields the error
 * message and status property names, each only when stored and not blank. GetDependenciesAsync
 * wraps the lazily iterated off-ramp, request type and response type IDs in an already completed
 * task. As a result, neither method reads the configuration until the caller enumerates the
 * result.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using static Meldanix.Common.Guard;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CallSoapService;

internal class DependencyService : DependencyServiceBase
{
    public DependencyService(ConfigurationModule module)
    	: base(module) { }

    public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
    {
        // The method is an iterator, so this check runs when enumeration starts, not when
        // GetPropertyNames is called.
        VerifyArgumentNotNull(configuration, "configuration");

        if (configuration.TryGetValue(PropertyNames.ErrorMessageProperty, out string errorMsgPropName) &&
                !string.IsNullOrWhiteSpace(errorMsgPropName))
        {
            // Whitespace-only names are skipped, so a blank setting never shows up as a property
            // dependency.
            yield return errorMsgPropName;
        }

        if (configuration.TryGetValue(PropertyNames.StatusProperty, out string statusPropName) &&
                !string.IsNullOrWhiteSpace(statusPropName))
        {
            yield return statusPropName;
        }

    }

    //Private helper to get the dependency list.
    private IEnumerable<ItemID> GetDependencies(ITaskConfiguration configuration)
    {
        //Get Offramp Dependency
        if (TaskConfigurationExtensionMethods.TryGetValue(configuration, PropertyNames.OffRampID, out ItemID offRampID))
        {
            yield return offRampID;
        }

        //Request Message Item Type.
        if (TaskConfigurationExtensionMethods.TryGetValue(configuration, PropertyNames.RequestMessageItemTypeID, out ItemID reqID))
        {
            yield return reqID;
        }

        //Response Message Item Type.
        if (TaskConfigurationExtensionMethods.TryGetValue(configuration, PropertyNames.ResponseMessageItemTypeID, out ItemID resID))
        {
            yield return resID;
        }

    }

    public override Task<IEnumerable<ItemID>> GetDependenciesAsync
        (IRepository repository, ITaskConfiguration configuration, CancellationToken cancellation)
    {
        // The repository and cancellation token are not used. The configuration is read only when
        // the returned sequence is enumerated.
        return Task.FromResult(GetDependencies(configuration));
    }
}
