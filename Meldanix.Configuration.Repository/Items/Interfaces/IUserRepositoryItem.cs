/*
 * Repository item that also exposes a user's real name.
 */
using Meldanix.Common.Core.Repository.Items;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface IUserRepositoryItem : IRepositoryItem
    {
        string RealName { get; }
    }
}
