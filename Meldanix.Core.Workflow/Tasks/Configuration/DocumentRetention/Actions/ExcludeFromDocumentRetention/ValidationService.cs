/*
 * Checks that the Exclude from Document Retention action has a reason and returns the outcome as a
 * task that is already completed.
 */
using System.Resources;
using System.Threading;
using System.Threading.Tasks;

using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.DocumentRetention.Actions.ExcludeFromDocumentRetention.Configuration;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DocumentRetention.Actions.ExcludeFromDocumentRetention
{
    /// <summary>
    /// Provides validation services for the "Exclude from Document Retention" action task type.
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
            var result = Create<IValidationResult>();

            string reason;
            // A missing key and a null, empty or whitespace-only reason all count as not
            // configured; for example, "  " yields the error tagged Reason, while "Legal hold"
            // yields none.
            if (!args.Configuration.TryGetValue("Reason", out reason) || string.IsNullOrWhiteSpace(reason))
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_OS_REASON_NOT_CONFIGURED"), ValidationIssueSeverity.Error, "Reason");
            }

            // At most one issue is ever added, since the check runs once.
            return Task.FromResult(result);
        }

        #endregion
    }
}
