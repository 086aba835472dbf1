/*
 * Describes a link between a class and a folder type, carrying a keytype map and flags, with a
 * per-session check of access to that folder type.
 */
namespace Meldanix.WorkView.InterfaceServices.Interfaces
{
    public interface IClassXFolder : Meldanix.ICoreObjectIndexedById
    {
        bool UserHasAccessToConfiguredFolderType(Meldanix.ISession session);

        long FolderTypeID { get; }
        IAttributeKeyTypeMap KeytypeMap { get; }
        ClassxFolderFlags Flags { get; }
        long ClassID { get; }
    }
}
