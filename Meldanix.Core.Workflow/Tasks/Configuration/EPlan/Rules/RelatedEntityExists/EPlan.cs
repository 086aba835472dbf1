/*
 * Exposes the entity Related Entity Exists rule in the EPlan category for three entity content
 * types; the empty Configuration subclass and Service reuse the entity rule unchanged apart from
 * the ID and help topic.
 */
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EPlan.Rules.RelatedEntityExists
{
    public class Configuration : Entity.Rules.RelatedEntityExists.Configuration
    {
    }

    [TaskTypeEPlanCategory]
    [SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.Entity, 38362)]
    [SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.Entity, 38348)]
    [SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.Entity, 38363)]
    class Service : Entity.Rules.RelatedEntityExists.Service<Configuration>
    {
        #region Constants

        /// <summary>
        /// Only the type ID is passed to the base constructor; no rule name is given here.
        /// </summary>
        public const string RULE_TYPE_ID = "8F2F1474-843A-4E48-B125-908161DFC7C0";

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
            get { return 10040; }
        }

        #endregion //Public Properties
    }
}
