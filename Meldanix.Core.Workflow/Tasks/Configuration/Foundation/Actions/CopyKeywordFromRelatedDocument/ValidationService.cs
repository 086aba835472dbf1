/*
 * Checks that a keyword-copy configuration names both a source and a destination keyword type, on
 * each side either as a fixed keyword type or through a property name, as chosen by a per-side
 * flag. ValidateAsync reads both flags first and then checks each side on its own, adding at most
 * one issue per side, so a configuration missing both sides gets two issues. The work is
 * synchronous and the result is wrapped in an already completed task.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Tasks.Actions.CopyKeywordFromRelatedItems;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CopyKeywordFromRelatedDocument
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            IValidationResult result = Create<IValidationResult>();

            // Whether these lookups succeed is ignored; only the out values decide which branch
            // below checks the source side and which checks the destination side.
            args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.IsSourceKwtFromProp, out bool isSourceKwtFromProp);
            args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.IsDestKwtFromProp, out bool isDestKwtFromProp);

            if (!isSourceKwtFromProp)
            {
                // Source Keyword Type
                if (args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.SourceKeywordTypeID, out ItemID? srcKwtID))
                {
                    if (srcKwtID.DatabaseID == 0)
                    {
                        result.AddIssue(new KeywordTypeNotConfiguredIssue(TaskConfiguration.TaskConfigurationConstants.SourceKeywordTypeID));
                    }
                }
                else
                {
                    result.AddIssue(new KeywordTypeNotConfiguredIssue(TaskConfiguration.TaskConfigurationConstants.SourceKeywordTypeID));
                }
            }
            else
            {
                // In property mode only the property name is checked and any configured
                // keyword-type ID is ignored; a null, empty or whitespace name raises a property
                // issue.
                args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.SourceKwtPropertyName, out string propName);
                if (string.IsNullOrWhiteSpace(propName))
                {
                    result.AddIssue(new PropertyNotConfiguredIssue(TaskConfiguration.TaskConfigurationConstants.SourceKwtPropertyName));
                }
            }

            // Destination Keyword Type
            if (!isDestKwtFromProp)
            {
                // Mirrors the source check: an absent setting or a database ID of 0 both count as
                // not configured.
                if (args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.DestKeywordTypeID, out ItemID? destKwtID))
                {
                    if (destKwtID.DatabaseID == 0)
                    {
                        result.AddIssue(new KeywordTypeNotConfiguredIssue(TaskConfiguration.TaskConfigurationConstants.DestKeywordTypeID));
                    }
                }
                else
                {
                    result.AddIssue(new KeywordTypeNotConfiguredIssue(TaskConfiguration.TaskConfigurationConstants.DestKeywordTypeID));
                }
            }
            else
            {
                args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.DestKwtPropertyName, out string propName);
                if (string.IsNullOrWhiteSpace(propName))
                {
                    result.AddIssue(new PropertyNotConfiguredIssue(TaskConfiguration.TaskConfigurationConstants.DestKwtPropertyName));
                }
            }

            // Nothing is awaited, so the finished result is handed back through Task.FromResult.
            return Task.FromResult(result);
        }
    }
}
