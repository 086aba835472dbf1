/*
 * Reports no property names for this action, because the method yields an empty sequence.
 */
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SerializeObjectToXmlMessage
{
    internal class DependencyService : DependencyServiceBase
    {
        public DependencyService(ConfigurationModule module) : base(module) { }

        public override IEnumerable<String> GetPropertyNames(ITaskConfiguration configuration)
        {
            yield break;
        }
    }
}
