namespace Meldanix
{
    /// <summary>
    /// The keyword groups of each folder type, in order.
    /// </summary>
    public interface IFolderTypeXKeywordGroupList
    {
    }
}
