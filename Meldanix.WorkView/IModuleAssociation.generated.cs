/*
 * Read-only link from a module type to an object key and type, indexed by ID and name, with
 * description, flags, localized name and sequence.
 */
namespace Meldanix.WorkView
{
    public interface IModuleAssociation : ICoreObjectIndexedById, ICoreObjectIndexedByName
    {
        string Description { get; }
        long Flags { get; }
        long ID { get; }
        Meldanix.WorkView.ModuleType ModuleType { get; }
        string Name { get; }
        string NameLocalized { get; }
        long ObjectKey { get; }
        Meldanix.WorkView.ObjectType ObjectType { get; }
        long SequenceID { get; }
    }
}
