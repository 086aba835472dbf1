namespace Meldanix.Common.Core.API
{
    public interface ICommonSession
    {
        string DataSourceName { get; }
        long UserID { get; }
        Meldanix.Common.Core.API.ICommonCoreContext Context { get; }
    }
}
