using Meldanix.Workflow;

namespace Meldanix.Common.Core.Workflow
{
    /// <summary>
    /// Rules shared by the workflow events of the configuration repository and of the core.
    /// </summary>
    public static class WFEventCommonUtils
    {
        /// <summary>
        /// Whether each item (content type) of an event of this source and category must belong to
        /// exactly one event: the object-creation events, which create the item's workflow content,
        /// of the sources that create items (unity forms, WorkView classes and applications, EIS
        /// messages and external message data).
        /// </summary>
        public static bool AssociatedItemsAreRequiredToBeAssignedToOneEventInstance(WorkflowEventSource source, long category)
        {
            if (category != (long)WorkflowEventCategories.OnCreateObject)
            {
                return false;
            }
            switch (source)
            {
                case WorkflowEventSource.UnityForm:
                case WorkflowEventSource.WorkViewClass:
                case WorkflowEventSource.EISMessageItem:
                case WorkflowEventSource.eApplication:
                case WorkflowEventSource.ExternalMessageData:
                    return true;
                default:
                    return false;
            }
        }
    }
}
