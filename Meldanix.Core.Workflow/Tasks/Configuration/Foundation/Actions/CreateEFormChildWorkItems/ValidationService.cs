/*
 * Validates the create-eForm-child-work-items settings by wrapping the raw configuration in its
 * typed accessor and checking that each referenced repository item exists. The keyword record type
 * is always checked. The keyword type and its value are checked only when the eForm document type
 * exists. The inherited keyword selection is checked on its own. Each issue names the property it
 * concerns, and every issue is collected rather than stopping at the first.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Tasks.Actions.CreateEFormChildWorkItems;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CreateEFormChildWorkItems
{
	internal class ValidationService : ChildWorkItemsValidationServiceBase
	{
		public ValidationService(ConfigurationModule module)
			: base(module)
		{

		}

		protected override async Task<IValidationResult> ValidateOverrideAsync(ValidationArgs args,
			CancellationToken cancellation)
		{

			IValidationResult result = Create<IValidationResult>();

			var taskConfiguration = new CreateEFormChildWorkItemsConfiguration(args.Configuration);

			var keywordRecordType = await DoesRepositoryItemExistAsync(args, taskConfiguration.KeywordRecordTypeID, cancellation);

			if (!keywordRecordType)
			{
				result.AddIssue(new KeywordRecordTypeNotConfiguredIssue(CreateEFormChildWorkItemsConfiguration.KeywordRecordTypeIDProperty.PropertyName));
			}

			var docType = await DoesRepositoryItemExistAsync(args, taskConfiguration.EFormDocumentTypeID, cancellation);

			if (!docType)
			{
				result.AddIssue(new EFormNotConfiguredIssue(CreateEFormChildWorkItemsConfiguration.EFormDocumentTypeIDProperty.PropertyName));
			}
			else
			{
				// The keyword type is optional, and ItemID.None skips both the existence check and
				// the value check.
				if (taskConfiguration.KeywordTypeID != ItemID.None)
				{
					var keywordType = await DoesRepositoryItemExistAsync(args, taskConfiguration.KeywordTypeID, cancellation);

					if (!keywordType)
					{
						result.AddIssue(new KeywordTypeNotConfiguredIssue(CreateEFormChildWorkItemsConfiguration.KeywordTypeIDProperty.PropertyName));
					}
					else
					{
						// Value text that is null, empty or only whitespace counts as not
						// configured.
						if (string.IsNullOrWhiteSpace(taskConfiguration.KeywordValueNormalizedText))
						{
							result.AddIssue(new KeywordValueNotConfiguredIssue(CreateEFormChildWorkItemsConfiguration.KeywordValueNormalizedTextProperty.PropertyName));
						}
					}
				}
			}

			// Only the Select inheritance mode needs an explicit list. For example,
			// InheritKeywords true with Select and a null or zero-length array adds an issue,
			// while any other mode skips the check.
			if (taskConfiguration.InheritKeywords && taskConfiguration.InheritKeywordsType == global::Meldanix.Workflow.Tasks.Actions.CreateEFormChildWorkItems.TaskConfiguration.InheritKeywordsTypeEnum.Select)
			{
				if (taskConfiguration.InheritSelectedKeywordTypes == null || taskConfiguration.InheritSelectedKeywordTypes.Length == 0)
				{
					result.AddIssue(new InheritKeywordTypesNotConfiguredIssue(CreateEFormChildWorkItemsConfiguration.InheritSelectedKeywordTypesProperty.PropertyName));
				}
			}

			return result;
		}
	}
}
