using Meldanix.Common.Core.Repository.Items;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    /// <summary>
    /// Interface to indicate that a repository item is scoped to a WorkView class.
    /// </summary>
    public interface IWVClassScope : IRepositoryItem
    {
    }
}
