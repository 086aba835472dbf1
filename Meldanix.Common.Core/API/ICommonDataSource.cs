namespace Meldanix.Common.Core.API
{
    /// <summary>
    /// A data source as both the core and the disconnected core hand it to their callers.
    /// </summary>
    public interface ICommonDataSource : Meldanix.IDataSource
    {
    }
}
