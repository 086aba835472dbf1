/*
 * Reports which document property names the add-to-mobile-briefcase configuration depends on.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Mobile.Actions.AddToMobileBriefcase
{
    using System.Collections.Generic;
    using Meldanix.Workflow;
    using Meldanix.Workflow.Tasks;

    internal class DependencyService : DependencyServiceBase
    {
        public DependencyService(ConfigurationModule module) : base(module)
        {
        }

        public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
        {
            // Because this method is an iterator, the configuration is read only when the result
            // is enumerated. It yields the UserPropName value once if that value is set and not
            // blank, and otherwise yields nothing.
            if(configuration.TryGetValue(
                    "UserPropName", out string propName) && !string.IsNullOrWhiteSpace(propName))
            {
                yield return propName;
            }
        }
    }
}
