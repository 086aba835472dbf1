/*
 * Exposes the entity Check Value rule in the EPlan category for three entity content types,
 * reusing the entity rule's behavior and configuration through empty subclasses.
 */
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EPlan.Rules.CheckValue
{
    /// <summary>
    /// Empty subclass that gives the EPlan rule its own configuration type.
    /// </summary>
    public class Configuration : Entity.Rules.CheckValue.Configuration
    {
    }

    [TaskTypeEPlanCategory]
    [SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.Entity, 38362)]
    [SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.Entity, 38348)]
    [SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.Entity, 38363)]
    class Service : Entity.Rules.CheckValue.Service<Configuration>
    {
        #region Constants

        /// <summary>
        /// Passed to the base constructor as this rule's type ID; no name is passed, so everything
        /// else comes from the entity CheckValue base.
        /// </summary>
        public const string RULE_TYPE_ID = "C2A8061B-A878-4DD2-8383-E68AA84230FD";

        #endregion //Constants

        #region Constructor

        public Service(ConfigurationModule module)
            : base(module, RULE_TYPE_ID)
        {
        }

        #endregion //Constructor

        #region Public Properties

        public override long HelpTopicID
        {
            get { return 10039; }
        }

        #endregion //Public Properties
    }
}
