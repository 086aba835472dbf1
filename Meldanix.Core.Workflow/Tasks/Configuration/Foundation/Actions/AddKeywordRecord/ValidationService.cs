/*
 * Validates an add-keyword-record configuration. It first requires a keyword record type and then
 * lets TasksUtils check the modification keyword value settings against the repository, with both
 * steps adding issues to the same result.
 */
using System.Threading;
using System.Threading.Tasks;

using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;

using TaskConfig = Meldanix.Workflow.Tasks.Actions.AddKeywordRecord.TaskConfiguration;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AddKeywordRecord
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) : base(module)
        {
        }

        public override async Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            TaskConfig config = new TaskConfig();
            config.ConvertFromStudioTaskConfiguration(TaskConfigurationSerializationContext.Instance, args.Configuration);

            IValidationResult result = Create<IValidationResult>();

            // The cast to the concrete Repository is required by the TasksUtils check below and
            // throws for any other repository implementation.
            Repository repository = (Repository)args.Repository;
            // A missing key and an ID whose DatabaseID is 0 produce the same issue, both tied to
            // SourceKeyRecordID.
            if (args.Configuration.TryGetValue("SourceKeyRecordID", out Meldanix.Common.Core.Configuration.ItemID kgTypeID))
            {
                if (kgTypeID.DatabaseID == 0)
                {
                    result.AddIssue(new KeywordRecordTypeNotConfiguredIssue("SourceKeyRecordID"));
                }
            }
            else
            {
                result.AddIssue(new KeywordRecordTypeNotConfiguredIssue("SourceKeyRecordID"));
            }

            // This runs after the record type check, so its issues follow any record type issue in
            // the result.
            await TasksUtils.ValidateModificationKeywordSettingsAsync(result, repository, config.ModificationKeywordValueSettings).ConfigureAwait(false);

            return result;
        }
    }
}
