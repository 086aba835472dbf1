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
    }
}
