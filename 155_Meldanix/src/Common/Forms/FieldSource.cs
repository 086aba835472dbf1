namespace Meldanix.Common.Forms
{
    public enum FieldSource
    {
        Keywords,
        WorkItemPropertyBag,
        DocumentProperty,
        External,
        Keyword,
        Data,
        // The workflow property that the work item's property bag holds.
        WorkflowProperty = WorkItemPropertyBag,
    }
}
