/*
 * Looks up user information by user number.
 */
namespace Meldanix.PlatterManagement.Dependencies
{
    public interface IUserInfoProvider
    {
        IUserInfo GetUserInfoByUserNum(long userNum);
    }
}
