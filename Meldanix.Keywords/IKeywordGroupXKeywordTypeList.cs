namespace Meldanix.Keywords
{
    /// <summary>
    /// The keyword types of each keyword group.
    /// </summary>
    public interface IKeywordGroupXKeywordTypeList
    {
    }
}
