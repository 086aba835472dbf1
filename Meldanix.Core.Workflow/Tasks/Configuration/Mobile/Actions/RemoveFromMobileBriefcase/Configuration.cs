/*
 * Holds the settings of the remove-from-mobile-briefcase action, with no members beyond the
 * generic base.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Mobile.Actions.RemoveFromMobileBriefcase
{
    using Meldanix.Workflow.Tasks;

    public class Configuration : GenericTaskConfigurationBase
    {
    }
}
