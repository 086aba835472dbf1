/*
 * Validates the begin-keyword-record action. That action takes its record type either from a
 * configured item or from a named property, chosen by IsKwtRecordFromProp. Only the active source
 * is checked, and each failure adds one issue naming the offending configuration field.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.BeginKeywordRecord
{
	class ValidationService : ValidationServiceBase
	{
		public ValidationService(ConfigurationModule module)
			: base(module)
		{
		}

		public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
		{
			IValidationResult result = Create<IValidationResult>();
			
			bool bIsKwtRecordFromProp;
			args.Configuration.TryGetValue("IsKwtRecordFromProp", out bIsKwtRecordFromProp);

			if (!bIsKwtRecordFromProp)
			{
				ItemID obj;

				// A missing KeywordRecordTypeID and one whose DatabaseID is 0 both produce the
				// same not-configured issue.
				if (args.Configuration.TryGetValue("KeywordRecordTypeID", out obj))
				{
					if (obj.DatabaseID == 0)
						result.AddIssue(new KeywordRecordTypeNotConfiguredIssue("KeywordRecordTypeID"));
				}
				else
					result.AddIssue(new KeywordRecordTypeNotConfiguredIssue("KeywordRecordTypeID"));
			}
			else
			{
				string kwtRecordPropertyName;
				args.Configuration.TryGetValue("KwtRecordPropertyName", out kwtRecordPropertyName);

				// Null, empty and whitespace-only property names all count as not configured.
				if (string.IsNullOrWhiteSpace(kwtRecordPropertyName))
					result.AddIssue(new PropertyNotConfiguredIssue("KwtRecordPropertyName"));
			}
			return Task.FromResult(result);
		}
	}
}
