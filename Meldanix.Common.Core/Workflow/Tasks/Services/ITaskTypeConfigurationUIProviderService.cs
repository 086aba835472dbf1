using System;
using System.Collections.Generic;

namespace Meldanix.Common.Core.Workflow.Tasks.Services
{
    /// <summary>
    /// Gives the configuration pages of a task type (a service of the configuration studio).
    /// </summary>
    public interface ITaskTypeConfigurationUIProviderService
    {
        /// <summary>Gets the configuration pages of the task type.</summary>
        IEnumerable<ITaskTypeConfigurationPage> GetPages(Guid taskTypeID, ConfigurationArgs args);
    }
}
