using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using System.Threading;
using System.Threading.Tasks;
using static Meldanix.Common.Guard;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CallSoapService;

internal class ValidationService : ValidationServiceBase
{
    public ValidationService(ConfigurationModule module) : base(module) { }

    /// <summary>
    /// Checks run in order. A missing off-ramp or operation name returns at once, so later issues
    /// are reported only after those are fixed.
    /// </summary>
    public async override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
    {
        VerifyArgumentNotNull(args, "args");

        IValidationResult result = Create<IValidationResult>();

        if (!(await DoesRepositoryItemExistAsync(args, PropertyNames.OffRampID, cancellation)))
        {
            result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                Strings.GetString("STR_RC_OFFRAMP_NOT_CONFIGURED"),
                ValidationIssueSeverity.ConfigurationError, PropertyNames.OffRampID);
              return result;
        }
        //Check request timeout is greater than 0, only if it has been opted for.
        //if not show a warning.
        if (args.Configuration.TryGetValue(PropertyNames.UseRequestTimeout, out bool hasTimeoutOptedFor) && hasTimeoutOptedFor)
        {
            args.Configuration.TryGetValue(PropertyNames.RequestTimeout, out long requestTimeoutSeconds);
            if (requestTimeoutSeconds == 0)
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                    Strings.GetString("STR_REQUEST_TIMEOUT_NOT_CONFIGURED"),
                    ValidationIssueSeverity.ConfigurationWarning, PropertyNames.RequestTimeout);
            }
        }


        //Validate the operation name
        if (!IsStringConfigured(args, PropertyNames.OperationName))
        {
            result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                Strings.GetString("STR_RC_OPERATION_NOT_CONFIGURED"),
                ValidationIssueSeverity.ConfigurationError, PropertyNames.OperationName);
            return result;
        }

        //Validate Request Message Item Typed. This does not have to be configured
        //But to call the service we need a message for the request so we can populate it.
        //with the data within the data holder
        if (!await DoesRepositoryItemExistAsync(args, PropertyNames.RequestMessageItemTypeID, cancellation))
        {
            result.AddIssue(new EISMessageItemTypeNotConfiguredIssue(PropertyNames.RequestMessageItemTypeID));
        }

        //Validate the Response Message Item Typed. This does not have to be configured
        //But there will need to be a response message in the container returned by the service,
        //That we can then convert into a container for further processing.
        if (!await DoesRepositoryItemExistAsync(args, PropertyNames.ResponseMessageItemTypeID, cancellation))
        {
            result.AddIssue(new EISMessageItemTypeNotConfiguredIssue(PropertyNames.ResponseMessageItemTypeID));
        }

        //Also need to make sure the container Item name has been configured so we know
        //which of the items within the returned container is the Message item. We will need it
        //To do further processing.
        if (!IsStringConfigured(args, PropertyNames.ResponseContainerItemName))
        {
            result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                Strings.GetString("STR_RC_NO_CONTAINER_ITEMNAME"),
                ValidationIssueSeverity.ConfigurationError, PropertyNames.ResponseContainerItemName);
        }

        return result;
    }


    /// <summary>
    /// Empty counts as not configured. Whitespace-only text counts as configured here, unlike the
    /// whitespace check in DependencyService.
    /// </summary>
    private bool IsStringConfigured(ValidationArgs args, string propertyName)
    {
        return args.Configuration.TryGetValue(propertyName, out string propertyValue) && !string.IsNullOrEmpty(propertyValue);
    }
}
