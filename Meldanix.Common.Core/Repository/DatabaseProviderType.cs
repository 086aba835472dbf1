namespace Meldanix.Common.Core.Repository
{
    /// <summary>
    /// The kind of database behind the repository's server. The server sends it as a number,
    /// numbered as Meldanix.Data.DatabaseProvider.
    /// </summary>
    public enum DatabaseProviderType
    {
        Unknown = 0,
        MSSqlServer = 1,
        Oracle = 2,
    }
}
