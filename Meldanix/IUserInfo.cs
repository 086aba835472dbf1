/*
 * A read-only user record, indexed by ID and by a name that need not be unique, with flags for
 * service, super-user and deleted accounts; its group infos are fetched for a given session.
 */
using System.ComponentModel;

namespace Meldanix
{
    public interface IUserInfo
        : ICoreObject, ICoreObjectIndexedById, ICoreObjectIndexedByNonUniqueName
    {
        string DisplayName { get; }
        string RealName { get; }
        string EMailAddress { get; }
        bool IsServiceAccount { get; }
        long InstitutionID { get; }
        bool IsSuperUser { get; }
        bool IsDeleted { get; }

        ICoreObjectList<IUserGroupInfo> GetUserGroupInfos(ISession session);
    }
}
