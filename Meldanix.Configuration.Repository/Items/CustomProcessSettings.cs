namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// The custom processes a custom process status step configures, one sqbatchcustom row each,
    /// told apart by its processtype column. The values are the stored process types that the
    /// batch processor reads (Meldanix.Core.Batch.Routing.CustomProcessType).
    /// </summary>
    public enum CustomProcessSettings
    {
        ExecuteScript = 5,
        SendToWorkflow = 16,
        ModifyDocumentStatus = 30,
        ModifyDocType = 31,
        ClearQaStatus = 34
    }
}
