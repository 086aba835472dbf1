using System;
using System.ComponentModel;

namespace Meldanix.Unity.Workflow
{
    /// <summary>
    /// Defines which work items a queue query lists.
    /// </summary>
    public enum QueueQueryListType
    {
        /// <summary>
        /// <para>Workitems</para>
        /// </summary>
        [Obsolete("Please use AllWorkItems", false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        AllDocuments,

        /// <summary>
        /// <para>Unassigned Workitems</para>
        /// </summary>
        [Obsolete("Please use UnassignedWorkItems", false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        UnassignedDocuments,

        /// <summary>
        /// <para>All Assigned Workitems</para>
        /// </summary>
        [Obsolete("Please use UserWorkItems", false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        UserDocuments,

        /// <summary>
        /// <para>Workitems assigned to the Current User</para>
        /// </summary>
        [Obsolete("Please use CurrentUserWorkItems", false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        CurrentUser,

        /// <summary>
        /// These come after the four obsolete members, so they take the values 4 to 7, while the
        /// obsolete names keep 0 to 3. Inserting or reordering members changes the stored values.
        /// </summary>
        AllWorkItems,
        UnassignedWorkItems,
        UserWorkItems,
        CurrentUserWorkItems
    }
}
