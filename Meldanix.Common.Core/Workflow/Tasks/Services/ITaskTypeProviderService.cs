using System.Collections.Generic;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Common.Core.Workflow.Tasks.Services
{
    /// <summary>
    /// Gives the task types a task type module provides.
    /// </summary>
    public interface ITaskTypeProviderService
    {
        /// <summary>Gets the task type services of the module.</summary>
        IEnumerable<ITaskTypeService> GetTaskTypes();
    }
}
