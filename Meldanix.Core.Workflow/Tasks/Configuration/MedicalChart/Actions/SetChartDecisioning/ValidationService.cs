/*
 * Validates a chart decisioning task's configuration by requiring that at least one of analysis or
 * coding be required. It reads both settings as strings and adds a single TaskConfigurationIssue
 * under the name RequiresCodingOrAnalysis when neither is switched on.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Actions.SetChartDecisioning
{
    using Meldanix.Common.Core.Repository;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Configuration.Repository;
    using Meldanix.Localization;

    /// <summary>
    /// ValidationService.
    /// </summary>
    /// <seealso cref="ValidationServiceBase" />
    internal class ValidationService : ValidationServiceBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ValidationService"/> class.
        /// </summary>
        /// <param name="module">The <see cref="ConfigurationModule"/>.</param>
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <inheritdoc />
        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var result = this.Create<IValidationResult>();

            // RequiresAnalysis / RequiresCoding
            string _RequiresAnalysis = string.Empty;
            string _RequiresCoding = string.Empty;
            args.Configuration.TryGetValue("RequiresAnalysis", out _RequiresAnalysis);
            args.Configuration.TryGetValue("RequiresCoding", out _RequiresCoding);

            // The issue is raised only when both values are empty or both are exactly "False"; ==
            // on strings is ordinal and case-sensitive. Example: "True" with "False" passes, while
            // "False" with "False" adds the issue.
            if (((_RequiresAnalysis == string.Empty) && (_RequiresCoding == string.Empty)) || (_RequiresAnalysis == "False" && _RequiresCoding == "False"))
            {
                result.AddIssue(
                    ValidationCategories.TaskConfigurationIssue,
                    Strings.GetString("STR_RC_REQUIRES_CODING_OR_ANALYSIS"),
                    0,
                    "RequiresCodingOrAnalysis");
            }

            // No asynchronous work happens, so the result is wrapped in an already completed task.
            return Task.FromResult(result);
        }
    }
}
