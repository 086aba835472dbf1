/*
 * Validates the upload-to-Adobe-Sign configuration. A keyword type is required. Each of three
 * optional text settings, AgreementName, AgreementMessage and AutoPopRecips, is required only when
 * its matching boolean flag is true. Every missing value adds an issue keyed by the setting name.
 * The class also reports LinkUrlFailure as its suspended task type.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SignatureIntegrations.Actions.UploadToAdobeSign
{
    internal class ValidationService : ValidationServiceBase
    {
        /// <summary>
        /// Class instance constructor
        /// </summary>
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// Runs synchronously and ignores cancellation; it can return from zero to four issues.
        /// </summary>
        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            #region Initializations
            IValidationResult issues = Create<IValidationResult>();
            ItemID itemID = null;
            // The initial true never takes effect, because an out argument is always assigned by
            // the called method before it is read.
            bool outBool = true;
            #endregion

            #region Keyword Validation
            // Validate Keyword Exists
            if (!args.Configuration.TryGetValue("KeywordTypeID", out itemID) || itemID.DatabaseID == 0)
            {
                // Raised when the key is absent or its DatabaseID is 0; because of the
                // short-circuit, DatabaseID is read only after a successful lookup.
                issues.AddIssue(new KeywordTypeNotConfiguredIssue("KeywordTypeID"));
            }
            #endregion

            #region Optional Property Validation

            // Only the out value decides the check, not whether the key was found.
            args.Configuration.TryGetValue("IsGetAgreementName", out outBool);
            // Example: IsGetAgreementName true with AgreementName "  " adds
            // PropertyNotConfiguredIssue("AgreementName"); with the flag false the name is never
            // read.
            if (outBool)
            {
                string agreementName;
                args.Configuration.TryGetValue("AgreementName", out agreementName);
                // Null, empty and whitespace-only values all count as not configured.
                if (string.IsNullOrWhiteSpace(agreementName))
                {
                    issues.AddIssue(new PropertyNotConfiguredIssue("AgreementName"));
                }
            }
            // outBool is reused, so each flag is read fresh before its own check.
            args.Configuration.TryGetValue("IsGetAgreementMessage", out outBool);
            if (outBool)
            {
                string agreementMessage;
                args.Configuration.TryGetValue("AgreementMessage", out agreementMessage);
                if (string.IsNullOrWhiteSpace(agreementMessage))
                {
                    issues.AddIssue(new PropertyNotConfiguredIssue("AgreementMessage"));
                }
            }
            // Checked independently of the two flags above, so all three issues can appear
            // together.
            args.Configuration.TryGetValue("IsGetAutoPopRecips", out outBool);
            if (outBool)
            {
                string autoPopRecips;
                args.Configuration.TryGetValue("AutoPopRecips", out autoPopRecips);
                if (string.IsNullOrWhiteSpace(autoPopRecips))
                {
                    issues.AddIssue(new PropertyNotConfiguredIssue("AutoPopRecips"));
                }
            }

            #endregion

            // Returns the issues as an already completed task.
            return Task.FromResult(issues);
        }

        /// <summary>
        /// Reports LinkUrlFailure whatever args hold, even though the Service attributes also list
        /// NewVersionUploaded.
        /// </summary>
        public override Task<IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesAsync(ValidationArgs args, CancellationToken cancellation)
        {
            return Task.FromResult(SuspendedTaskType.LinkUrlFailure.AsEnumerable());
        }
    }
}
