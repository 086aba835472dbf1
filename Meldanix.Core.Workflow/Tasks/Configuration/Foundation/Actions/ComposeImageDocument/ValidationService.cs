/*
 * Validates the compose-image-document configuration with a single rule. When template options are
 * overridden and a document type is forced, DocumentTypeID must be stored, otherwise a warning
 * tied to that setting is added.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using System.Threading;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Configuration;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.ComposeImageDocument
{
    class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) : base(module)
        {
        }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var result = Create<IValidationResult>();

            /* Ensure that a document type has been specified in the templates storage options when overridden. */
            args.Configuration.TryGetValue("OverrideTemplate", out Boolean overrideTemplates);
            args.Configuration.TryGetValue("ForceDocType", out Boolean forceDocType);
            ItemID documentTypeID;

            // The && chain short-circuits, so the DocumentTypeID lookup runs only when both flags
            // are true. The rule checks only whether the key is found, not what ID it holds. For
            // example, override true, force true and no key give one warning, while override false
            // gives none whatever else is stored.
            if (overrideTemplates && forceDocType && 
                !args.Configuration.TryGetValue("DocumentTypeID", out documentTypeID))
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, 
                    Strings.GetString("STR_DOCUMENT_TYPE_WAS_NOT_CONFIGURED"), 
                    ValidationIssueSeverity.Warning,
                    "DocumentTypeID");
            }

            return Task.FromResult(result);
        }
    }
}
