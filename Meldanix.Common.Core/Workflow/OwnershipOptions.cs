namespace Meldanix.Common.Core.Workflow
{
    /// <summary>
    /// What happens to the ownership of work items that are moved to another queue.
    /// </summary>
    public enum OwnershipOptions : long
    {
        /// <summary>The ownership is removed.</summary>
        Remove = 0,
        /// <summary>The ownership is copied.</summary>
        Copy = 1,
        /// <summary>The ownership is moved.</summary>
        MoveOwnership = 2,
    }
}
