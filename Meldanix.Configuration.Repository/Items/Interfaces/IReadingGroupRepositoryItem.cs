using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    /// <summary>
    /// This interface applies to all repository items that can be searched across in a full text search and supports history.
    /// </summary>
    public interface IReadingGroupRepositoryItem : IRepositoryItem
    {
        /// <summary>
        /// Returns true if this group supports approvals
        /// </summary>
        bool EnableApproval { get; }

        /// <summary>
        /// If an approval is required from an approver group for a user in this group to edit a file in this search group.
        /// </summary>
        bool RequiresApproval { get; }
    }
}
