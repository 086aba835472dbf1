/*
 * Seeds a new check-published-message rule with defaults for several keys in Common, which the
 * report service later reads back.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.EISMessageBroker.Rules.CheckPublishedMessage;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using System.Linq;

using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

using static Common;

internal class ConfigurationService : ConfigurationServiceBase<Configuration>
{
    /// <summary>
    /// Default name of the property that holds the message ID.
    /// </summary>
    private const string DEFAULTPROPERTYNAME = "<message_id>";

    public ConfigurationService(
        ConfigurationModule module,
        ITaskTypeService taskTypeService)
        : base(
            module,
            taskTypeService)
    {
    }

    public override bool SupportsPropertyBags => true;

    public override void SetDefaultConfiguration(ConfigurationArgs args)
    {
        args.Configuration.Set(MessageIDHolderPropName, DEFAULTPROPERTYNAME);
        args.Configuration.Set(MessageStatusPropName, "1");
        args.Configuration.Set(MessageProjectConfigPropName, ItemID.None);
        args.Configuration.Set(EISMBUnityScriptPropName, ItemID.None);
        // On a queue no life cycle ID is seeded; other content types get ItemID.None.
        bool isQueue = args.Context.ContentTypes.Contains(WorkItemType.Queue);
        if (!isQueue)
        {
            args.Configuration.Set(LifeCycleIDPropName, ItemID.None);
        }

        args.Configuration.Set(EnableResponse, true);
        args.Configuration.Set(EnableUnityScriptResponse, true);
        args.Configuration.Set(EnableErrorMessageHandling, false);
        args.Configuration.Set(SetAsActiveItem, false);
        // Stored as a long to match how the report reads it. The value 3 falls outside the
        // report's 1 and 2 branches, so no life cycle rows show until it is changed.
        args.Configuration.Set(Common.LifeCycleType, 3L);
    }
}
