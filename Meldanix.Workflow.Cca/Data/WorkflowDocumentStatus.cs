namespace Meldanix.Workflow.Cca.Data
{
    /// <summary>
    /// Enumeration of values that can be stored in the IsDoc field in the ItemLC table
    /// </summary>
    public static class WorkflowDocumentStatus
    {
        /// <summary>
        /// Corresponds to the 'WorkflowDocumentStatus' enumeration defined in the object model
        /// </summary>
        public const long Active = 0;
        /// <summary>
        /// Corresponds to the 'WorkflowDocumentStatus' enumeration defined in the object model
        /// </summary>
        public const long Deleted = 16;
    }
}
