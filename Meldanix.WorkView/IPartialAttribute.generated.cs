/*
 * Partial attribute with data address, name and flags; only its mobile component and partial IDs
 * are settable.
 */
namespace Meldanix.WorkView
{
    public interface IPartialAttribute : ICoreObjectIndexedById
    {
        string DataAddress { get; }
        string Name { get; }
        long Flags { get; }
        long MobileComponentID { get; set; }
        long PartialID { get; set; }
    }
}
