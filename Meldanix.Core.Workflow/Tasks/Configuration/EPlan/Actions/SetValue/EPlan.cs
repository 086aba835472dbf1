/*
 * Reuses the entity Set Value action for the EPlan category, changing only the category, the three
 * supported entity content types, the type ID and the help topic.
 */
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EPlan.Actions.SetValue
{
    public class Configuration : Entity.Actions.SetValue.Configuration
    {
    }

    [TaskTypeEPlanCategory]
    [SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.Entity, 38362)]
    [SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.Entity, 38348)]
    [SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.Entity, 38363)]
    class Service : Entity.Actions.SetValue.Service<Configuration>
    {
        #region Constants

        /// <summary>
        /// Hides the inherited ACTION_TYPE_ID with new; only this value reaches the base
        /// constructor, so the EPlan variant is given its own ID.
        /// </summary>
        public new const string ACTION_TYPE_ID = "D20E7DD3-D997-48AC-8337-8DE1D37CA905";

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
            get { return 10038; }
        }

        #endregion //Public Properties
    }
}
