namespace Meldanix.Common.Core.API
{
    public interface ICommonSession
    {
        string DataSourceName { get; set; }
        long UserID { get; set; }
    }
}
