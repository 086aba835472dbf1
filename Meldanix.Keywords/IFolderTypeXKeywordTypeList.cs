namespace Meldanix.Keywords
{
    /// <summary>
    /// The folder types that a keyword type is assigned to.
    /// </summary>
    public interface IFolderTypeXKeywordTypeList
    {
    }
}
