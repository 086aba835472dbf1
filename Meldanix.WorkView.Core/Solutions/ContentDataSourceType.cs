namespace Meldanix.WorkView.Core.Solutions
{
    /// <summary>
    /// Where a V3 document field takes its content from, as stored in its data source value: the
    /// V2 view conversion writes a V2 attach source of 0 as 2 (Default) and 1 as 1 (Filter).
    /// </summary>
    public enum ContentDataSourceType : long
    {
        Filter = 1,
        Default = 2,
    }
}
