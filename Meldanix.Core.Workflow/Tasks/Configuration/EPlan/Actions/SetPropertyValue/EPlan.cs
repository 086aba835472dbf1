/*
 * Reuses the entity Set Property Value action for the EPlan category by subclassing the entity
 * versions, adding three supported entity content types and giving the action its own type ID and
 * help topic.
 */
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EPlan.Actions.SetPropertyValue
{
    public class Configuration : Entity.Actions.SetPropertyValue.Configuration
    {
    }

    [TaskTypeEPlanCategory]
    [SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.Entity, 38362)]
    [SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.Entity, 38348)]
    [SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.Entity, 38363)]
    class Service : Entity.Actions.SetPropertyValue.Service<Configuration>
    {
        #region Constants

        /// <summary>
        /// The new modifier hides the base class constant of the same name; this value is the one
        /// passed to the base constructor below.
        /// </summary>
        public new const string ACTION_TYPE_ID = "EF167249-74A6-4B44-BA20-2D8989D6B09E";

        #endregion //Constants

        #region Constructor

        public Service(ConfigurationModule module)
            : base(module, ACTION_TYPE_ID)
        {
        }

        #endregion //Constructor

        #region Public Properties

        public override long HelpTopicID
        {
            get { return 10037; }
        }

        #endregion //Public Properties
    }
}
