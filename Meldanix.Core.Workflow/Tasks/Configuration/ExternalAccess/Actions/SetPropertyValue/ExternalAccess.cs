/*
 * Makes the entity Set Property Value action available to outside clients in the external-access
 * category, for one entity content type, with its own type ID and help topic.
 */
using Meldanix.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ExternalAccess.Actions.SetPropertyValue
{
    /// <summary>
    /// Empty subclass so the generic base is typed to this action.
    /// </summary>
    public class Configuration : Core.Workflow.Tasks.Configuration.Entity.Actions.SetPropertyValue.Configuration
    {
    }

    [ExternalAccessCatagory]
    [SupportsWorkItemContentType(WorkItemType.Entity, 23011)]
    [TaskTypeOwner(TaskTypeOwner.OutsideClient)]
    class Service : Core.Workflow.Tasks.Configuration.Entity.Actions.SetPropertyValue.Service<Configuration>
    {
        #region Constants

        /// <summary>
        /// The new modifier hides the inherited constant; this ID is the one the base constructor
        /// receives.
        /// </summary>
        public new const string ACTION_TYPE_ID = "64989DD9-C531-49FF-A2DA-A4B8BAEB56CF";

        #endregion //Constants

        #region Constructor

        public Service(Core.Workflow.Tasks.Configuration.ConfigurationModule module) : base(module, ACTION_TYPE_ID)
        {
        }

        #endregion //Constructor

        #region Public Properties

        public override long HelpTopicID
        {
            get { return 10058; }
        }

        #endregion //Public Properties
    }
}
