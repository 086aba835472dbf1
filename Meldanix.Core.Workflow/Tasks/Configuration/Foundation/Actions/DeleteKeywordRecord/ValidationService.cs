/*
 * Validates a delete-keyword-record configuration in two stages. It first checks that a keyword
 * record type is set, then lets the shared search-criteria validator add its own issues to the
 * same result. The studio configuration is converted to the typed form first because the criteria
 * checks read its SearchCriteria and KeywordValueSettings.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Tasks.Actions.DeleteKeywordRecord;

using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DeleteKeywordRecord
{
	internal class ValidationService : ValidationServiceBase
	{
		public ValidationService(ConfigurationModule? module) 
			: base(module)
		{ }
		public override async Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
		{
			var config = new TaskConfiguration();
			config.ConvertFromStudioTaskConfiguration(TaskConfigurationSerializationContext.Instance, args.Configuration);

			IValidationResult result = Create<IValidationResult>();
			Repository repository = (Repository)args.Repository;
	
			// A missing ID and an ID with DatabaseID 0 raise the same not-configured issue, and
			// criteria validation still runs in either case.
			if (args.Configuration.TryGetValue(TaskConfiguration.ConfigSearchKeyRecordID, out Meldanix.Common.Core.Configuration.ItemID keywordRecordID))
			{
				if (keywordRecordID.DatabaseID == 0)
				{
					result.AddIssue(new KeywordRecordTypeNotConfiguredIssue(TaskConfiguration.ConfigSearchKeyRecordID));
				}
			}
			else
			{
				result.AddIssue(new KeywordRecordTypeNotConfiguredIssue(TaskConfiguration.ConfigSearchKeyRecordID));
			}

			await TasksUtils.ValidateSearchCriteriaAsync(result, repository, config.SearchCriteria, config.KeywordValueSettings);     

			return result;
		}
	}
}
