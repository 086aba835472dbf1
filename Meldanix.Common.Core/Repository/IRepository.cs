namespace Meldanix.Common.Core.Repository
{
    /// <summary>
    /// A configuration repository: the items of one OnBase system, read from and saved to the server.
    /// </summary>
    public interface IRepository
    {
    }
}
