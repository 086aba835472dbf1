/*
 * Exposes one read, GetFolderNoteTypes, which returns a FolderNoteTypeList.
 */
namespace Meldanix.Core.Data {
    public interface IFolderNoteTypeDataAccess {
        FolderNoteTypeList GetFolderNoteTypes();
    }
}
