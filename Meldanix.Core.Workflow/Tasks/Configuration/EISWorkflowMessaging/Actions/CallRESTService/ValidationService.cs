/*
 * Checks a call-REST-service action configuration and returns the issues it finds. ValidateAsync
 * first requires an existing off-ramp and returns at once if there is none. Next it warns about a
 * zero request timeout when timeouts are enabled and reports an error if no operation name is set.
 * Only when an operation is set does it check the message types, the response container name and
 * the bad status code, each under its enabling flag. Issues are collected into one result, which
 * can hold several.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Integrations;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CallRESTService;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CallRESTService
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        public async override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            Guard.VerifyArgumentNotNull(args, nameof(args));
            var result = Create<IValidationResult>();

            // Early return: with no off-ramp, the result holds only this one error, even if other
            // settings are also wrong.
            if (!await DoesRepositoryItemExistAsync(args, PropertyNames.OffRampID, cancellation))
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_OFFRAMP_NOT_CONFIGURED"), ValidationIssueSeverity.Error, PropertyNames.OffRampID);
                return result;
            }

            // Checked only when the flag is present and true. An out argument is always assigned
            // by the callee, so the 0 set beforehand is not what provides a default. A timeout of
            // 0 raises a warning, not an error.
            if(args.Configuration.TryGetValue(PropertyNames.UseRequestTimeout, out bool useRequestTimeout) && useRequestTimeout)
            {
                long requestTimeout = 0;
                args.Configuration.TryGetValue(PropertyNames.RequestTimeout, out requestTimeout);
                if(requestTimeout == 0)
                    result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_REQUEST_TIMEOUT_NOT_CONFIGURED"), ValidationIssueSeverity.Warning, PropertyNames.RequestTimeout);
            }

            if (!IsStringConfigured(args, PropertyNames.OperationName))
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_OPERATION_NOT_CONFIGURED"), ValidationIssueSeverity.Error, PropertyNames.OperationName);
            }
            else
            {
                // Each schema check needs its flag to be both present and true. A missing flag
                // counts the same as false.
                if (args.Configuration.TryGetValue(PropertyNames.HasRequestSchema, out bool requestSchema) && requestSchema)
                {
                    if (!await DoesRepositoryItemExistAsync(args, PropertyNames.RequestMessageItemTypeID, cancellation))
                    {
                        result.AddIssue(new EISMessageItemTypeNotConfiguredIssue(PropertyNames.RequestMessageItemTypeID));
                    }
                }

                if (args.Configuration.TryGetValue(PropertyNames.HasResponseSchema, out bool responseSchema) && responseSchema)
                {
                    if (!await DoesRepositoryItemExistAsync(args, PropertyNames.ResponseMessageItemTypeID, cancellation))
                    {
                        result.AddIssue(new EISMessageItemTypeNotConfiguredIssue(PropertyNames.ResponseMessageItemTypeID));
                    }

                    // Checked even when the response message type itself is missing, so both
                    // errors can be reported together.
                    if (!IsStringConfigured(args, PropertyNames.ResponseContainerItemName))
                    {
                        result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_NO_CONTAINER_ITEMNAME"), ValidationIssueSeverity.Error, PropertyNames.ResponseContainerItemName);
                    }
                }

                // A bad status code is required only when breaking on status code is turned on.
                // For example, a flag of true with an empty BadStatusCode gives one error.
                if (args.Configuration.TryGetValue(PropertyNames.BreakProcessingOnStatusCode, out bool breakProcessing) && breakProcessing)
                {
                    if (!IsStringConfigured(args, PropertyNames.BadStatusCode))
                        result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_NO_BREAKPROCESSING_STATUSCODE"), ValidationIssueSeverity.Error, PropertyNames.BadStatusCode);
                }
            }

            return result;
        }

        /// <summary>
        /// True only when the key exists and holds a non-empty string. Unlike the check in
        /// DependencyService, a value of " " counts as configured here.
        /// </summary>
        private bool IsStringConfigured(ValidationArgs args, string propertyName)
        {
            return args.Configuration.TryGetValue(propertyName, out string s) && !string.IsNullOrEmpty(s);
        }
    }
}
