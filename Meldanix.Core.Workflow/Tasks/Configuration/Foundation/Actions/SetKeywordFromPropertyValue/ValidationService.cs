/*
 * Validates a set-keyword-from-property configuration and gathers every problem into one result
 * rather than stopping at the first. It checks that a keyword type is set and still found in the
 * repository, and that a property name is present. For the replace style only, it also checks that
 * the chosen source of the existing value is filled in.
 */
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Workflow;

using SetKeywordFromPropertyStyle = Meldanix.Workflow.Tasks.Actions.SetKeywordFromPropertyValue.TaskConfiguration.SetKeywordFromPropertyStyle;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetKeywordFromPropertyValue
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) : base(module)
        {
        }

        public async override Task<IValidationResult> ValidateAsync(ValidationArgs args,
            System.Threading.CancellationToken cancellation)
        {
            var result = Create<IValidationResult>();

            // A missing key and ItemID.None both count as not configured; only a set id goes on to
            // the repository lookup.
            if (!args.Configuration.TryGetValue("KeywordTypeID", out Meldanix.Common.Core.Configuration.ItemID keywordTypeID) ||
                keywordTypeID == Meldanix.Common.Core.Configuration.ItemID.None)
            {
                result.AddIssue(new KeywordTypeNotConfiguredIssue("KeywordTypeID"));
            }
            else
            {
                // The lookup asks for a plain RepositoryItem, so any item found under this id
                // passes. ConfigureAwait(false) lets the rest of the method continue off the
                // caller's context.
                var kw = await args.Repository.TryGetRepositoryItemAsync<Meldanix.Configuration.Repository.Items.RepositoryItem>(keywordTypeID, cancellation).ConfigureAwait(false);

                if (kw == null)
                {
                    // An id with no item behind it gets explicit Error severity and a null key.
                    // The unconfigured case above passes only the key.
                    result.AddIssue(new KeywordTypeNotConfiguredIssue(ValidationIssueSeverity.Error, null));
                }
            }

            if (!args.Configuration.TryGetValue("PropertyName", out string propName) ||
                string.IsNullOrWhiteSpace(propName))
            {
                result.AddIssue(new PropertyNotConfiguredIssue("PropertyName"));
            }

            // Without a stored style, or with any other style, the existing-value checks are
            // skipped.
            if (args.Configuration.TryGetValue("SetKeywordStyle", out long editStyle) && editStyle == (long)SetKeywordFromPropertyStyle.ReplaceExistingValue)
            {
                // A missing flag counts as false, so the constant value is then required. Example:
                // style ReplaceExistingValue, flag absent and ExistingConstValue "  " give a
                // ConstValueNotConfiguredIssue.
                if (args.Configuration.TryGetValue("UseExistingFromProperty", out bool useExistingFromProperty)
                    && useExistingFromProperty)
                {
                    if (!args.Configuration.TryGetValue("ExistingProperty", out string existingPropertyValue)
                    || string.IsNullOrWhiteSpace(existingPropertyValue))
                    {
                        result.AddIssue(new PropertyNotConfiguredIssue("ExistingProperty"));
                    }
                }
                else
                {
                    if (!args.Configuration.TryGetValue("ExistingConstValue", out string existingValue)
                    || string.IsNullOrWhiteSpace(existingValue))
                    {
                        result.AddIssue(new ConstValueNotConfiguredIssue("ExistingConstValue"));
                    }
                }
            }

            return result;
        }
    }
}
