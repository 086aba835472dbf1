using System.Collections.Generic;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.Items;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    /// <summary>
    /// Interface to indicate that a repository item supports WorkView application-level scoping.
    /// </summary>
    public interface IWVApplicationScope : IScope, IRepositoryItem
    {
        /// <summary>
        /// Indicates whether this object is orphaned. An object is deemed orphaned if it is not
        /// scoped to any WorkView application.
        /// </summary>
        bool IsOrphaned();

        /// <summary>
        /// Gets the repository the object was loaded from.
        /// </summary>
        Repository Repository { get; }
        /// <summary>
        /// IDs of the WorkView applications this item is scoped to; empty when the item is
        /// orphaned.
        /// </summary>
        IEnumerable<ItemID> ApplicationIDs { get; }

        /// <summary>
        /// Gets the list of WorkView Application objects this portfolio is scoped to if one exists.
        /// A portfolio may be orphaned if it’s not scoped to any configured WorkView Applications.
        /// </summary>
        IEnumerable<WVApplication> Applications { get; }

        /// <summary>
        /// True when ApplicationIDs contains the given application ID.
        /// </summary>
        bool IsScopedTo(ItemID applicationId);
    }
}
