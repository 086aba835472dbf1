/*
 * Validates the add-to-mobile-briefcase configuration by checking that the setting required by the
 * chosen user source exists. Issues are gathered into one result, which is returned as an already
 * completed task because nothing is awaited.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Mobile.Actions.AddToMobileBriefcase
{
    using System.Threading;
    using System.Threading.Tasks;
    using Meldanix.Common.Core;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Common.Core.Workflow;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Core.Workflow.Common.Enumerations;
    using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
    using Meldanix.Workflow.Tasks;

    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) : 
                base(module)
        {
        }
        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            IValidationResult result = this.Create<IValidationResult>();

            // The return value is ignored, so a missing UserSource is handled with whatever value
            // was written to userSourceValue. A value outside both switch cases adds no issue.
            args.Configuration.TryGetValue(
                "UserSource",
                out long userSourceValue);

            MobileUserSource type = (MobileUserSource)userSourceValue;

                switch (type)
                {
                    case MobileUserSource.Keyword:
                        // The keyword source needs only a stored KeywordTypeID. The ID itself is
                        // discarded, so its value is never checked.
                        if(
                            !args.Configuration.TryGetValue(
                                "KeywordTypeID",
                                out Meldanix.Common.Core.Configuration.ItemID _))
                        {
                            result.AddIssue(new KeywordTypeNotConfiguredIssue("KeywordTypeID"));
                        }
                        break;
                    case MobileUserSource.Property:
                        // The property source fails when the name is missing or blank. For
                        // example, a stored value of "  " raises PropertyNotConfiguredIssue for
                        // UserPropName.
                        if(
                            !args.Configuration.TryGetValue(
                                "UserPropName", out string propName) ||
                            string.IsNullOrWhiteSpace(propName))
                        {
                            result.AddIssue(new PropertyNotConfiguredIssue("UserPropName"));
                        }
                        break;
                }

            return Task.FromResult(result);
        }
    }
}
