/*
 * ID-indexed read-only record with a description, an object ID and type, and a configuration XML
 * string.
 */
namespace Meldanix.WorkView
{
    public interface ILobInfo : ICoreObjectIndexedById
    {
        string Description { get; }
        long ObjectID { get; }
        Meldanix.WorkView.ObjectType ObjectType { get; }
        string GetConfigurationXMLString();
    }
}
