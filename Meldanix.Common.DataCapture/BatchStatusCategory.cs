namespace Meldanix.Common.DataCapture
{
    public enum BatchStatusCategory
    {
        Automation,
        Work,
        Restricted,
        Admin,
        Abandoned,
        None,
        AdHoc,
        Indexing,
        Scanning,
        Done,
        Inactive,
        Neutral
    }
}
