/*
 * Chooses what a document count covers; the members are numbered 0 to 2 in order.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckDocumentCountForQueue
{
    public enum WhatToCountEnum
    {
        All,
        AssignedToUser,
        AssignedToKeywordType,
    }
}
