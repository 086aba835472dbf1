using Meldanix.Common.Core.Repository.Items;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    /// <summary>
    /// Scope for items placed under an integration message item type.
    /// </summary>
    public interface IEISMessageItemTypeScope : IScope
    {
        /// <summary>
        /// A tool to locate EIS Message Item Types.
        /// </summary>
        EISMessageItemType EISMessageItemType { get; }

        /// <summary>
        /// Orphaned means the scope's owner is missing or not valid.
        /// </summary>
        bool IsOrphaned();
        /// <summary>
        /// Hides IRepositoryItem.Repository with the concrete repository type.
        /// </summary>
        new Repository Repository { get; }
    }
}
