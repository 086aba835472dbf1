namespace Meldanix.Common.Core.Routing
{
    /// <summary>
    /// A node (step) of a scan process; edges name it by its ID.
    /// </summary>
    public interface IProcessNode : IProcessItem
    {
        long ID { get; }
    }
}
