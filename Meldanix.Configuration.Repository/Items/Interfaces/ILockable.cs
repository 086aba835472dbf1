using Meldanix.Common.Core.Configuration;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    /// <summary>
    /// An item that can be locked for editing, identified by repository and ID.
    /// </summary>
    public interface ILockable
    {
        /// <summary>
        /// The repository this instance was loaded from.
        /// </summary>
        Repository Repository { get; }

        /// <summary>
        /// The unique ID of the item.
        /// </summary>
        ItemID ID { get; }

        /// <summary>
        /// The resource's display name.
        /// </summary>
        string Name { get; }
    }
}
