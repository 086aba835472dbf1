using Meldanix.Workflow;

namespace Meldanix.Common.Core.Workflow
{
    /// <summary>
    /// A content type the host knows: its work item type and its display name.
    /// </summary>
    public interface IContentType
    {
        /// <summary>Gets the work item type.</summary>
        WorkItemType ContentType { get; }

        /// <summary>Gets the display name of one item.</summary>
        string DisplayNameSingular { get; }
    }
}
