/*
 * A list of renditions that adds a default rendition and a lookup by file type ID.
 */
namespace Meldanix
{
    public interface IRenditionList : ICoreObjectList<IRendition>
    {
        IRendition Default { get; }
        IRendition GetByFileType(long fileTypeId);
    }
}
