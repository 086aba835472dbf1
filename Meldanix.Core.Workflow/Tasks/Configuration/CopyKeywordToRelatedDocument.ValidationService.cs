/*
 * Validates a Copy Keyword To Related Document configuration and returns every issue found in one
 * result. Each side of the copy, source and destination, is checked on its own. If a side's
 * from-property flag is false, a keyword type ID with a nonzero DatabaseID must be stored for it.
 * If the flag is true, a non-blank property name must be stored instead. The method runs
 * synchronously and does not look at the cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks.Actions.CopyKeywordToRelatedItems;

namespace Meldanix.Core.Workflow.Tasks.Configuration.
    Foundation.Actions.CopyKeywordToRelatedDocument
{
    /// <summary>
    /// Implements an <see cref="ITaskTypeValidationService"/> for the Copy
    /// Keyword To Related Document action.
    /// </summary>
    internal class ValidationService : ValidationServiceBase
	{
        /// <summary>
        /// Initializes a new <see cref="ValidationService" />.
        /// </summary>
        /// <param name="module">The module.</param>
        public ValidationService(ConfigurationModule module)
			: base(module)
		{
		}

        /// <inheritdoc />
        public override Task<IValidationResult> ValidateAsync(
            ValidationArgs args, CancellationToken cancellation)
        {
			// Issues from both sides accumulate in this one result, so the caller sees them all at
			// once.
			var result = Create<IValidationResult>();

	        // The success values of these two reads are not checked; the flags alone pick each
	        // side's branch.
	        args.Configuration.TryGetValue("IsSourceKwtFromProp", out bool isSourceKwtFromProperty);
	        args.Configuration.TryGetValue("IsDestKwtFromProp", out bool isDestKwtFromProperty);

	        // The source keyword type is configured directly, so its stored ID is what gets
	        // checked.
	        if (!isSourceKwtFromProperty)
	        {
				// Keyword type
				if (args.Configuration.
                    TryGetValue(nameof(TaskConfiguration.TaskConfigurationConstants.SourceKeywordTypeID),
                    out ItemID keywordType))
				{
					// An ID with DatabaseID 0 is reported in the same way as a missing ID, naming
					// SourceKeywordTypeID.
					if (keywordType.DatabaseID == 0)
						result.AddIssue(
                            new KeywordTypeNotConfiguredIssue(
                                nameof(TaskConfiguration.TaskConfigurationConstants.SourceKeywordTypeID)));
				}
				else
				{
					// The key is absent, which also yields KeywordTypeNotConfiguredIssue for the
					// source.
					result.AddIssue(
                        new KeywordTypeNotConfiguredIssue(
                            nameof(TaskConfiguration.TaskConfigurationConstants.SourceKeywordTypeID)));
				}
	        }
	        else
	        {
	            // string.IsNullOrWhiteSpace treats null, "" and "   " alike, so each adds
	            // PropertyNotConfiguredIssue.
	            args.Configuration.TryGetValue("SourceKwtPropertyName", out string propName);
	            if (string.IsNullOrWhiteSpace(propName))
	            {
	                result.AddIssue(new PropertyNotConfiguredIssue(
	                    nameof(TaskConfiguration.TaskConfigurationConstants.SourceKwtPropertyName)));
	            }
	        }

	        // The destination goes through the same two branches against the Dest keys, whatever
	        // the source check found.
	        if (!isDestKwtFromProperty)
            {
	            // Keyword type
	            if (args.Configuration.TryGetValue(
	                nameof(TaskConfiguration.TaskConfigurationConstants.DestKeywordTypeID), 
	                out ItemID keywordType))
	            {
	                // A DatabaseID of 0 on the destination ID adds an issue naming
	                // DestKeywordTypeID.
	                if (keywordType.DatabaseID == 0)
	                    result.AddIssue(
	                        new KeywordTypeNotConfiguredIssue(
	                            nameof(TaskConfiguration.TaskConfigurationConstants.DestKeywordTypeID)));
	            }
	            else
	            {
	                result.AddIssue(
	                    new KeywordTypeNotConfiguredIssue(
	                        nameof(TaskConfiguration.TaskConfigurationConstants.DestKeywordTypeID)));
	            }
            }
            else
	        {
	            // With the destination taken from a property, only a non-blank DestKwtPropertyName
	            // is needed.
	            args.Configuration.TryGetValue("DestKwtPropertyName", out string propName);
	            if (string.IsNullOrWhiteSpace(propName))
	            {
	                result.AddIssue(new PropertyNotConfiguredIssue(
	                    nameof(TaskConfiguration.TaskConfigurationConstants.DestKwtPropertyName)));
	            }
	        }

            // Returned as a completed task since no step awaits anything.
            return Task.FromResult(result);
        }

	}
}
