namespace Meldanix.WorkView.Core.Solutions
{
    /// <summary>
    /// The V2 document view item's attach source (rmviewitem attachfromsource), which the V2 view
    /// conversion reads as 0 (Default) and 1 (Filter).
    /// </summary>
    public enum DocumentAttachFromSource : long
    {
        Default = 0,
        Filter = 1,
    }
}
