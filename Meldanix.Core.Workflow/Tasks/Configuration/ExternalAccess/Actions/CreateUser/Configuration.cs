/*
 * Empty configuration type for the Create User external-access action.
 */
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ExternalAccess.Actions.CreateUser
{
    public class Configuration : GenericTaskConfigurationBase
    {
    }
}
