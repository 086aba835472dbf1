using Meldanix.Workflow;

namespace Meldanix.WorkView
{
    /// <summary>
    /// Lookup filters can either (1) be cancelled, (2) clear the RelatedValue, or
    /// (3) return IObject results.
    /// </summary>
    public enum LookupFilterResult
    {
        /// <summary>
        /// The three possible results of a lookup filter.
        /// </summary>
        Cancelled,
        RelationshipCleared,
        ObjectSelected
    }
}
