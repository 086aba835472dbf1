namespace Meldanix.Common.Core.Studio.Services
{
    /// <summary>
    /// Marks a service that the studio's service locator hands out (the repository, the task type
    /// services). It has no members of its own.
    /// </summary>
    public interface IService
    {
    }
}
