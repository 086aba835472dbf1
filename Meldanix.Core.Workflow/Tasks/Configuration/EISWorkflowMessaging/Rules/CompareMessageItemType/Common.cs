/*
 * Stores the key under which the compare rule keeps its message item type ID.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Rules.CompareMessageItemType {

    public class Common
    {
        public const string MessageItemTypeNum = "eismsgitemtypenum";
    }
}
