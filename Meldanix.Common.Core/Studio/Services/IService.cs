namespace Meldanix.Common.Core.Studio.Services
{
    /// <summary>
    /// A service that the studio's service locator hands out.
    /// </summary>
    public interface IService
    {
    }
}
