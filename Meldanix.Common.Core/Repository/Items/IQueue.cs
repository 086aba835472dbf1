using Meldanix.Common.Core.Configuration;

namespace Meldanix.Common.Core.Repository.Items
{
    /// <summary>
    /// A workflow queue as other items see it: its ID, its name and the life cycle it belongs to
    /// (null when it belongs to none).
    /// </summary>
    public interface IQueue
    {
        ItemID ID { get; }

        string Name { get; }

        ItemID LifeCycleID { get; }
    }
}
