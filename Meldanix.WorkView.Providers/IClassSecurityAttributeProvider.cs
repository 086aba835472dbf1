/*
 * Declares class security attribute reads per data source: all of them, those for one class ID, or
 * one by its own ID.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IClassSecurityAttributeProvider : IProviderBase
    {
        ICoreObjectList<IClassSecurityAttribute> GetClassSecurityAttributes(string dataSourceName);
        ICoreObjectList<IClassSecurityAttribute> GetClassSecurityAttributes(string dataSourceName, long classId);
        IClassSecurityAttribute FromID(string dataSourceName, long classSecurityAttributeId);
    }
}
