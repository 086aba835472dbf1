namespace Meldanix.Common.Core.Routing
{
    /// <summary>
    /// An edge of a scan process: it passes documents from one node (step) to another.
    /// </summary>
    public interface IProcessEdge
    {
        long SourceNodeID { get; }
        long TargetNodeID { get; }
    }
}
