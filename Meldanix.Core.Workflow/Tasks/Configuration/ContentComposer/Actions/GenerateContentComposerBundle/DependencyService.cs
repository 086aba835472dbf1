/*
 * A dependency service for this action that adds nothing to DependencyServiceBase beyond passing
 * the module on.
 */
using Meldanix.Common.Core.Repository.Services;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ContentComposer.Actions.GenerateContentComposerBundle
{
    internal class DependencyService : DependencyServiceBase
    {
        public DependencyService(ConfigurationModule module) : base(module) { }
    }
}
