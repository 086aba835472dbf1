namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// Specifies the type of task event settings for a document.
    /// </summary>
    public enum BatchDocumentSettingType
    {
        /// <summary>
        /// The step associated with the document event.
        /// </summary>
        Step = 1,

        /// <summary>
        /// The action associated with the document event.
        /// </summary>
        Action = 2,

        /// <summary>
        /// The miscellaneous setting associated with the document event.
        /// </summary>
        Miscellaneous = 3
    }
}
