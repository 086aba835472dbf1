/*
 * Named partial from a source ID and type, with flags and description; its attribute list is
 * settable, and GetPartialAttributes returns the same list type.
 */
namespace Meldanix.WorkView
{
    public interface IPartial : ICoreObjectIndexedById
    {
        ICoreObjectList<IPartialAttribute> Attributes { get; set; }
        string Description { get; }
        Meldanix.WorkView.PartialFlags Flags { get; }
        string Name { get; }
        long SourceID { get; }
        Meldanix.WorkView.ObjectType SourceType { get; }

        ICoreObjectList<IPartialAttribute> GetPartialAttributes();
    }
}
