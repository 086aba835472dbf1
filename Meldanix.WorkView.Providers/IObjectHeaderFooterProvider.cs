/*
 * Declares header and footer lists per data source, in full or per class ID, and a session-scoped
 * header lookup for one IObject.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IObjectHeaderFooterProvider
    {
        ICoreObjectList<IObjectHeaderFooter> GetHeaderFooters(string dataSourceName);
        ICoreObjectList<IObjectHeaderFooter> GetHeaderFootersForClass(string dataSourceName, long classId);
        IObjectHeaderFooter GetHeaderForObject(ISession session, IObject wvObject);
    }
}
