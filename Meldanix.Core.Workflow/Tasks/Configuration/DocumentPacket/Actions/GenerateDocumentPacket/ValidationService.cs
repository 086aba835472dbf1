/*
 * Checks a Generate Document Packet configuration and reports problems through an
 * IValidationResult. A missing or unset template is always an error. When DocTypeOverride is
 * present and true, a missing or unset document type is an error and a missing or empty keyword
 * list is a warning; with the override off or absent, neither is checked. The checks run
 * synchronously, and the method returns a task that is already completed.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DocumentPacket.Actions.GenerateDocumentPacket
{
    /// <summary>
    /// Provides validation services for the "Generate Document Packet" action task type.
    /// </summary>
    internal class ValidationService : ValidationServiceBase
    {
        #region Constructor(s)

        public ValidationService(ConfigurationModule module)
            : base(module)
        {

        }
        #endregion

        #region Public/Protected Methods

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            IValidationResult result = Create<IValidationResult>();

            ItemID templateID;

            // A missing key and ItemID.None are treated alike and raise the same issue, tagged
            // TemplateID so the error is tied to that setting.
            if (args.Configuration.TryGetValue("Template", out templateID))
            {
                if (templateID == ItemID.None)
                    result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_NO_PACKET_TEMPLATE_CONFIGURED"), ValidationIssueSeverity.Error, "TemplateID");
            }
            else
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_NO_PACKET_TEMPLATE_CONFIGURED"), ValidationIssueSeverity.Error, "TemplateID");

            bool docTypeOverride;

            if (args.Configuration.TryGetValue("DocTypeOverride", out docTypeOverride))
            {
                // Document type and keywords are checked only under the override, matching the
                // configuration report, which shows them only then.
                if (docTypeOverride)
                {
                    ItemID docTypeID;

                    if (args.Configuration.TryGetValue("DocTypeID", out docTypeID))
                    {
                        if (docTypeID == ItemID.None)
                            result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_WF_NO_DOCUMENT_TYPE"), ValidationIssueSeverity.Error, "DocTypeID");
                    }
                    else
                        result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_WF_NO_DOCUMENT_TYPE"), ValidationIssueSeverity.Error, "DocTypeID");

                    ItemID[] keywordTypeIDs;

                    if (args.Configuration.TryGetValue("KeywordTypeIDs", out keywordTypeIDs))
                    {
                        // Only the ID array is checked; KeywordValues is not, and zero IDs raises
                        // a Warning, not an Error.
                        if (keywordTypeIDs.Length < 1)
                            result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_OS_GENPACKET_NO_KEYWORDS_CONFIGURED"), ValidationIssueSeverity.Warning, "Keywords");
                    }
                    else
                        result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_OS_GENPACKET_NO_KEYWORDS_CONFIGURED"), ValidationIssueSeverity.Warning, "Keywords");
                }
            }

            return Task.FromResult(result);
        }

        /// <summary>
        /// Reports Light, the same kind declared by the SuspendedTaskType attribute on Service.
        /// </summary>
        public override Task<IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesImplAsync(ValidationArgs args, CancellationToken cancellation)
        {
            return Task.FromResult(((SuspendedTaskType.Light).AsEnumerable()));
        }
        #endregion
    }
}
