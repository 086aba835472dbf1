namespace Meldanix.Core
{
    /// <summary>
    /// The kind of a merge item, as stored in its mergetype column.
    /// </summary>
    public enum MergeItemTypes : long
    {
    }
}
