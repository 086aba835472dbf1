namespace Meldanix.Workflow.Tasks.Rules.CheckItemCountForQueue
{
    /// <summary>
    /// What the check item count for queue rule counts (stored as "WhatToCount").
    /// </summary>
    public enum CheckQueueCountType
    {
        /// <summary>Every item in the queue.</summary>
        eAllItems,

        /// <summary>The items of one assignee (user, user group or role).</summary>
        eDocuments,

        /// <summary>The items that hold a given keyword value.</summary>
        eDocumentsByKeywordValue
    }
}
