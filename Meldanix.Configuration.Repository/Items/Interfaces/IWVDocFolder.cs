using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Enums;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    /// <summary>
    /// Interface for a WorkView document folder.
    /// </summary>
    public interface IWVDocFolder : IRepositoryItem
    {
        /// <summary>
        /// Gets the type of folder.
        /// </summary>
        WVFolderType Type { get; }
    }
}
