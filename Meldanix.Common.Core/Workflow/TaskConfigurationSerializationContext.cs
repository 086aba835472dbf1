using System;
using System.Collections.Generic;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Common.Core.Workflow
{
    /// <summary>
    /// The serialization context the configuration services use to convert a task's studio
    /// configuration.
    /// </summary>
    public sealed class TaskConfigurationSerializationContext
    {
        private TaskConfigurationSerializationContext()
        {
        }
    }
}
