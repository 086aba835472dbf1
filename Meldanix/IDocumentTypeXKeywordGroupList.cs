namespace Meldanix
{
    /// <summary>
    /// The keyword groups of each document type, in order.
    /// </summary>
    public interface IDocumentTypeXKeywordGroupList
    {
    }
}
