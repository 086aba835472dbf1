/*
 * Configuration type for the RenderStatement action; it adds nothing to the generic task
 * configuration base.
 */
using Meldanix.Workflow.Tasks;

#nullable enable

namespace Meldanix.Core.Workflow.Tasks.Configuration.ImageStatements.Actions.RenderStatement
{
    public class Configuration : GenericTaskConfigurationBase
    {
        public Configuration() : base()
        {
        }
    }
}
