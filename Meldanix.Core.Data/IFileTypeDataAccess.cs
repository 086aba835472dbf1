/*
 * Returns a FileTypeList, or a single FileType looked up by long ID.
 */
namespace Meldanix.Core.Data {
    public interface IFileTypeDataAccess {
        FileTypeList GetFileTypes();

        FileType GetFileType(long id);
    }
}
