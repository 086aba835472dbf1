using Meldanix.Workflow.Tasks;
using Meldanix.Workflow;
using Meldanix.Common;
using Meldanix.Entity;
using Meldanix.Types;
using Meldanix.Workflow.Services;

namespace Meldanix.Core.Workflow.Tasks.ExternalAccess.Actions.SetPropertyValue
{
    using Meldanix.Core.Workflow.Tasks.Configuration.ExternalAccess.Actions.SetPropertyValue;

    /// <summary>
    /// The event handler class for the SetPropertyValue Task
    /// Should be linked to this action taskType.xml, 
    /// external page (.aspx/.ascx) and should be updated on the submit action, 
    /// on passing the configuration when creating a new <see cref="Configuration"/> instance.
    /// </summary>
    /// <remarks>
    /// This class is required.
    /// </remarks>
    internal class Execution : Entity.Actions.SetPropertyValue.Execution<Configuration>
    {
        /// <summary>
        /// Inherits all property-setting behaviour; this type only binds it to the ExternalAccess
        /// configuration and checks both dependencies.
        /// </summary>
        public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService) : base(taskExecutionUtils, propertyBagService) 
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            Meldanix.Common.Guard.VerifyArgumentNotNull(propertyBagService, "propertyBagService");
        }
    }
}
