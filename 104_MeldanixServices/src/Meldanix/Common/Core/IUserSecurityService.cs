namespace Meldanix.Common.Core
{
    public interface IUserSecurityService
    {
    }
}
