namespace Meldanix.Core.Workflow.Tasks.Configuration.DKT.Rules.DocumentAssignedToReadingGroup
{
    /// <summary>
    /// Constants of the document assigned to reading group rule.
    /// </summary>
    internal static class DocumentAssignedToReadingGroupConstants
    {
        /// <summary>
        /// The product that licenses the task type: the DocumentationKit, as for the other reading
        /// group task types (AssignDocumentToReadingGroup).
        /// </summary>
        internal const Meldanix.ProductType RequiredProductType = Meldanix.ProductType.DocumentationKit;
    }
}
