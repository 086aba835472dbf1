namespace Meldanix.Integrations.EISWorkflowMessaging
{
    /// <summary>
    /// Identifies the source of a container item.
    /// </summary>
    public enum ContainerItemSource
    {
        /// <summary>
        /// Members after Default take implicit values 1 to 6 in declaration order, so inserting or
        /// reordering members renumbers them.
        /// </summary>
        Default = 0,
        OnRamp,
        Transform,
        ChildWorkItem,
        MessageBrokerResponse,
        LOBBrokerResponse, 
        SerializedObject,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        FromTask = 7,
        Manual = 8,
        QueueRuleMessageItem = 9,
        REST = 10,
        ResponseMessage = 11,
        SplitContainerItemTask = 12,
    }
}
