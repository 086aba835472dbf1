using Meldanix.Workflow.Tasks;
using Meldanix.Workflow;
using Meldanix.Common;
using Meldanix.Entity;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Workflow.Tasks.ExternalAccess.Actions.SetValue
{
    using Meldanix.Core.Workflow.Tasks.Configuration.ExternalAccess.Actions.SetValue;

    /// <summary>
    /// The event handler class for the SetValue Task
    /// Should be linked to this action taskType.xml, 
    /// external page (.aspx/.ascx) and should be updated on the submit action, 
    /// on passing the configuration when creating a new <see cref="Configuration"/> instance.
    /// </summary>
    /// <remarks>
    /// This class is required.
    /// </remarks>
    internal class Execution : Entity.Actions.SetValue.Execution<Configuration>
    {
        /// <summary>
        /// Adds nothing to the inherited SetValue behaviour except binding it to this action's
        /// configuration type.
        /// </summary>
        public Execution(ITaskExecutionUtils taskExecutionUtils) : base(taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
        }
    }
}
