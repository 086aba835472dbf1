namespace Meldanix.Common.Core.Repository.Items
{
    /// <summary>
    /// An item held in a configuration repository.
    /// </summary>
    public interface IRepositoryItem
    {
    }
}
