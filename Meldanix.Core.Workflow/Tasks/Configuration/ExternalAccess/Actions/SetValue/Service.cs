/*
 * Makes the entity Set Value action available to outside clients in the external-access category,
 * for one entity content type, changing only its type ID and help topic.
 */
using Meldanix.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ExternalAccess.Actions.SetValue
{
    [ExternalAccessCatagory]
    [SupportsWorkItemContentType(WorkItemType.Entity, 23011)]
    [TaskTypeOwner(TaskTypeOwner.OutsideClient)]
    class Service : Core.Workflow.Tasks.Configuration.Entity.Actions.SetValue.Service<Configuration>
    {
        #region Constants

        /// <summary>
        /// Hides the base constant with new; only this value reaches the base constructor.
        /// </summary>
        public new const string ACTION_TYPE_ID = "406389B6-AAB4-4CEA-AB55-94835AC78260";

        #endregion //Constants

        #region Constructor

        public Service(Core.Workflow.Tasks.Configuration.ConfigurationModule module) : base(module, ACTION_TYPE_ID)
        {
        }

        #endregion //Constructor

        #region Public Properties

        public override long HelpTopicID
        {
            get { return 10059; }
        }

        #endregion //Public Properties
    }
}
