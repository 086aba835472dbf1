/*
 * Checks a chart data rule's configuration and reports at most one issue. The chart data item must
 * be present and between 1 and 27. Only when it is valid are the values to compare to checked, so
 * a task with neither set reports only the chart data problem.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.MedRec.ChartData;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Rules.CheckChartData
{
    /// <summary>
    /// ValidationService.
    /// </summary>
    /// <seealso cref="ValidationServiceBase" />
    internal class ValidationService : ValidationServiceBase
    {
        /// <summary>
        /// Upper bound (exclusive) of the valid chart data items.
        /// </summary>
        private const long MaxChartDataItem = 28L;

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

            // ChartDataItem
            bool isChartDataConfigured = false;
            if (args.Configuration.TryGetValue("ChartDataItem", out long itemValue))
            {
                var item = (ChartDataItem)itemValue;
                // The cast through ChartDataItem leaves the number unchanged, and the range test
                // accepts 1 through 27. Example: 0 or 28 fails, while 5 passes and leads on to the
                // values check.
                isChartDataConfigured = (long)item > 0 && (long)item < MaxChartDataItem;
            }

            if (!isChartDataConfigured)
            {
                result.AddIssue(
                    ValidationCategories.TaskConfigurationIssue,
                    Strings.GetString("STR_CHARTDATA_NOT_CONFIGURED"),
                    0,
                    "ChartDataItem");
            }
            else
            {
                string[] values = null;
                // Fails when ChartValues is absent or is an empty array; the null test keeps
                // Count() from throwing when the stored array is null.
                if (!args.Configuration.TryGetValue("ChartValues", out values) || (values != null && values.Count() == 0))
                {
                    result.AddIssue(
                        ValidationCategories.TaskConfigurationIssue,
                        Strings.GetString("STR_RC_NO_VALUES_TO_COMPARE_TO_CONFIGURED"),
                        0,
                        "ChartValues");
                }
            }

            // No asynchronous work happens, so the result is returned as a completed task.
            return Task.FromResult(result);
        }
    }
}
