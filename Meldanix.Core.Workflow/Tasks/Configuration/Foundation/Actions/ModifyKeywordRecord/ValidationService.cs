/*
 * Validates a modify keyword record action. It first checks that a keyword record type ID is
 * stored and has a nonzero database ID. It then has TasksUtils add any issues for the search
 * criteria and the modification settings. All issues go into one result, and both helper checks
 * run even when the record type is missing.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Tasks.Actions.ModifyKeywordRecord;
using System;
using System.Threading;
using Config = Meldanix.Configuration.Repository;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.ModifyKeywordRecord
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        public override async System.Threading.Tasks.Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            // The typed conversion supplies the search and modification settings that the helpers
            // validate below.
            TaskConfiguration config = new TaskConfiguration();
            config.ConvertFromStudioTaskConfiguration(Meldanix.Common.Core.Workflow.TaskConfigurationSerializationContext.Instance, args.Configuration);

            var result = Create<IValidationResult>();

            var repository = (Config.Repository)args.Repository;

            // A missing key and a stored ID with DatabaseID 0 raise the same issue. The ID is not
            // looked up in the repository, so a nonzero ID with no matching item passes this
            // check.
            if (args.Configuration.TryGetValue("SearchKeyRecordID", out Meldanix.Common.Core.Configuration.ItemID m_SearchKeyRecordID))
            {
                if (m_SearchKeyRecordID.DatabaseID == 0L)
                {
                    result.AddIssue(new KeywordRecordTypeNotConfiguredIssue("SearchKeyRecordID"));
                }
            }
            else
            {
                result.AddIssue(new KeywordRecordTypeNotConfiguredIssue("SearchKeyRecordID"));
            }

            // Each helper adds its issues to the shared result. They run in this order, so search
            // criteria issues come before modification issues.
            await TasksUtils.ValidateSearchCriteriaAsync(result, repository, config.SearchCriteria, config.KeywordValueSettings);
            await TasksUtils.ValidateModificationKeywordSettingsAsync(result, repository, config.ModificationKeywordValueSettings);

            return result;
        }
    }
}
