/*
 * Checks a Copy Keyword configuration and collects every problem it finds instead of stopping at
 * the first one. The source side and the destination side are checked the same way and
 * independently of each other. When a side's from-property flag is false, its keyword type ID must
 * be present and must have a nonzero DatabaseID. When the flag is true, its property name must be
 * non-blank. Nothing is awaited and the cancellation token is never read.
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
using Meldanix.Workflow.Tasks.Actions.CopyKeyword;

namespace Meldanix.Core.Workflow.Tasks.Configuration.
    Foundation.Actions.CopyKeyword
{
    /// <summary>
    /// Implements an <see cref="ITaskTypeValidationService"/> for the Copy
    /// Keyword action.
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
			// A single result collects the issues from both sides, so a configuration with both
			// sides unset reports two issues.
			var result = Create<IValidationResult>();

	        // The success value of TryGetValue is not checked; only the flag value that is read
	        // decides which branch runs for each side.
	        args.Configuration.TryGetValue("IsSourceKwtFromProp", out bool isSourceKwtFromProperty);
	        args.Configuration.TryGetValue("IsDestKwtFromProp", out bool isDestKwtFromProperty);

	        // The keyword type is fixed in the configuration here, so it needs a stored item ID.
	        if (!isSourceKwtFromProperty)
	        {
				// Keyword type
				if (args.Configuration.
                    TryGetValue(nameof(TaskConfiguration.TaskConfigurationConstants.SourceKeywordTypeID),
                    out ItemID keywordType))
				{
					// A present ID whose DatabaseID is 0 produces the same
					// KeywordTypeNotConfiguredIssue as a missing ID.
					if (keywordType.DatabaseID == 0)
						result.AddIssue(
                            new KeywordTypeNotConfiguredIssue(
                                nameof(TaskConfiguration.TaskConfigurationConstants.SourceKeywordTypeID)));
				}
				else
				{
					// The key is absent, so the source keyword type is reported as not configured.
					result.AddIssue(
                        new KeywordTypeNotConfiguredIssue(
                            nameof(TaskConfiguration.TaskConfigurationConstants.SourceKeywordTypeID)));
				}
	        }
	        else
	        {
	            // Whitespace counts as unset here: a name of "  " adds a
	            // PropertyNotConfiguredIssue just as null does.
	            args.Configuration.TryGetValue("SourceKwtPropertyName", out string propName);
	            if (string.IsNullOrWhiteSpace(propName))
	            {
	                result.AddIssue(new PropertyNotConfiguredIssue(
	                    nameof(TaskConfiguration.TaskConfigurationConstants.SourceKwtPropertyName)));
	            }
	        }

	        // The destination side repeats the source checks against the Dest keys. Its outcome
	        // does not depend on what the source check found.
	        if (!isDestKwtFromProperty)
            {
	            // Keyword type
	            if (args.Configuration.TryGetValue(
	                nameof(TaskConfiguration.TaskConfigurationConstants.DestKeywordTypeID), 
	                out ItemID keywordType))
	            {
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
	            // The destination property name must also be non-blank when the destination
	            // keyword type comes from a property.
	            args.Configuration.TryGetValue("DestKwtPropertyName", out string propName);
	            if (string.IsNullOrWhiteSpace(propName))
	            {
	                result.AddIssue(new PropertyNotConfiguredIssue(
	                    nameof(TaskConfiguration.TaskConfigurationConstants.DestKwtPropertyName)));
	            }
	        }

            // The result is wrapped in an already completed task because the method does no
            // asynchronous work.
            return Task.FromResult(result);
        }


	}

}
