/*
 * Declares the data source name, user ID and context of a session.
 */
namespace Meldanix.Common.Core.API
{
    public interface ICommonSession
    {
        string DataSourceName { get; }
        long UserID { get; }
        ICommonCoreContext Context { get; }
    }
}
