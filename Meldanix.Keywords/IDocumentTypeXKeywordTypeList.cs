namespace Meldanix.Keywords
{
    /// <summary>
    /// The document types that a keyword type is assigned to.
    /// </summary>
    public interface IDocumentTypeXKeywordTypeList
    {
    }
}
