/*
 * Checks the create-SAP-work-item configuration for its three required settings: content server,
 * SAP object type and SAP document type. Each setting that is missing adds an error tied to its
 * own key. The checks only read the configuration, so the result is returned as an already
 * completed task.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.SAP.Actions.CreateSAPWorkItem;
using Meldanix.Localization;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SAP.Actions.CreateSAPWorkItem
{
    /// <summary>
    /// Each required setting is checked on its own, so one run can report up to three errors.
    /// </summary>
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// Runs synchronously, and the cancellation token is never read.
        /// </summary>
        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, System.Threading.CancellationToken cancellation)
        {
            IValidationResult result = Create<IValidationResult>();
            ItemID value;
            // ItemID.None counts as unset, the same as a missing key.
            if (!args.Configuration.TryGetValue("ContentServerID", out value) || value == ItemID.None)
            {
                // The last argument ties the error to the ContentServerID field rather than to the
                // action as a whole.
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_NO_CONTENT_SERVER_WAS_CONFIGURED"), ValidationIssueSeverity.Error, "ContentServerID");

            }
            string objectType;
            // Whitespace-only text counts as missing, the same as null or empty.
            if (!args.Configuration.TryGetValue("SAPObjectType", out objectType) || string.IsNullOrWhiteSpace(objectType))
            {
                // Tied to the SAPObjectType field, so it is reported apart from the server error.
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_NO_OBJECT_TYPE_WAS_CONFIGURED"), ValidationIssueSeverity.Error, "SAPObjectType");
            }
            string documentType;
            // Same rule as the object type, so a value of only spaces such as "  " still gives the
            // error.
            if (!args.Configuration.TryGetValue("SAPDocumentType", out documentType) || string.IsNullOrWhiteSpace(documentType))
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_NO_SAP_DOCUMENT_TYPE_WAS_CONFIGURED"), ValidationIssueSeverity.Error, "SAPDocumentType");
            }
            // When all three settings are present, the result is returned with no issues added.
            return Task.FromResult(result);
        }
    }
}
