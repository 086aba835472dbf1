namespace Meldanix.Common.Core
{
    /// <summary>
    /// Twelve batch status categories, numbered 0 (None) to 11 (Neutral) in declaration order.
    /// </summary>
    public enum BatchStatusCategory
    {
        None,
        Restricted,
        Automation,
        Abandoned,
        Work,
        Admin,
        Indexing,
        Scanning,
        Done,
        AdHoc,
        Inactive,
        Neutral,
    }
}
