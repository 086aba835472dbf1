/*
 * Per-user account calls keyed by user ID: password change, nullable last login time, primary
 * group and lock state, plus a parameterless security keyword list.
 */
namespace Meldanix.Unity.Services
{
    internal interface IUserServiceAccess
    {
        void ChangePassword(long userID, string oldPassword, string newPassword);
        System.Nullable<System.DateTime> GetLastLoginTime(long userID);
        UserGroup GetPrimaryUserGroup(long userID);
        SecurityKeywordList GetSecurityKeywords();
        bool IsLocked(long userID);
    }
}
