namespace Meldanix.Common.Core
{
    /// <summary>
    /// One keyword type of one keyword type container (a document type or a folder type).
    /// </summary>
    public interface IKeywordTypeXTypeContainer
    {
        long KeywordTypeID { get; }

        long KeywordTypeContainerID { get; }
    }
}
