namespace Meldanix.Core.Workflow.Tasks.Configuration.DKT.Actions.RemoveDocumentFromReadingGroup
{
    /// <summary>
    /// Constants of the remove document from reading group action.
    /// </summary>
    internal static class RemoveDocumentFromReadingGroupConstants
    {
        /// <summary>
        /// The product that licenses the task type: the DocumentationKit, as for the other reading
        /// group task types (AssignDocumentToReadingGroup).
        /// </summary>
        internal const Meldanix.ProductType RequiredProductType = Meldanix.ProductType.DocumentationKit;
    }
}
