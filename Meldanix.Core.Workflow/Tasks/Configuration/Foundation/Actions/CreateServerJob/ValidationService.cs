/*
 * Validates a create server job configuration, gathering every problem into one result. A job
 * description is always required, and a server ID is required only when the server flag selects a
 * specific server.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CreateServerJob
{
    using System.Threading;
    using System.Threading.Tasks;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Configuration.Repository;
    using Meldanix.Localization;
    using Meldanix.Workflow.Tasks.Actions.CreateServerJob;

    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) : base(module) { }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var result = Create<IValidationResult>();

            // Missing, empty or whitespace-only descriptions all fail; for example, "  " gives a
            // critical issue on the job description key.
            if (!args.Configuration.TryGetValue(TaskConfiguration.JobDescriptionPropertyKey, out string jobDescription) || string.IsNullOrWhiteSpace(jobDescription))
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("No job description is configured"), ValidationIssueSeverity.Critical, TaskConfiguration.JobDescriptionPropertyKey);
            }

            long serverFlags = (long)TaskConfiguration.CreateServerJobFlags.Localhost;
            args.Configuration.TryGetValue(TaskConfiguration.ServerFlagsPropertyKey, out serverFlags);

            // Compares the low 32 bits for equality rather than testing a bit, so the server ID
            // check runs only when the flags equal SpecificServer exactly. A missing or zero
            // server ID is then critical.
            if ((int)serverFlags == (int)TaskConfiguration.CreateServerJobFlags.SpecificServer
                && (!args.Configuration.TryGetValue(TaskConfiguration.ServerPropertyKey, out long serverID) || serverID == 0))
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("Server isn't configured"), ValidationIssueSeverity.Critical, TaskConfiguration.ServerPropertyKey);
            }

            // Nothing is awaited, so the result is handed back as a completed task.
            return Task.FromResult(result);
        }
    }
}
