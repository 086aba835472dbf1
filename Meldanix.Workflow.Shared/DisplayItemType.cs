namespace Meldanix.Workflow.Shared
{
    /// <summary>
    /// Where the client shows the item that a display suspended task hands it.
    /// </summary>
    public enum DisplayItemType
    {
        /// <summary>In the primary pane of the workflow window.</summary>
        PrimaryPane,

        /// <summary>In the secondary pane of the workflow window.</summary>
        SecondaryPane,

        /// <summary>In a separate document window.</summary>
        SeparateDocument,

        /// <summary>In a separate window kept on top.</summary>
        TopWindowDocument
    }
}
