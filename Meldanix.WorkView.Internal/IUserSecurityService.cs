/*
 * Declares the contract for checking and managing user-group access to objects, each named by an
 * ObjectType and a long ID. Each access query and ExtractSecureCollection has two forms: one takes
 * an ISession, the other a data source name plus an explicit IUser. The second form lets callers
 * that have no session still name the user. The generic collections import serves only
 * SaveUserObjects, which accepts any IEnumerable of IUserGroupObject.
 */
using System.Collections.Generic;

namespace Meldanix.WorkView.Internal
{
    public interface IUserSecurityService
    {
        bool AccessAllowedForUserAndTypeAndID(ISession session, ObjectType objectType, long ID);
        bool AccessAllowedForUserAndTypeAndID(string dataSourceName, IUser user, ObjectType objectType, long ID);
        AccessRight AccessRightsForUserAndTypeAndID(ISession session, ObjectType objectType, long ID);
        AccessRight AccessRightsForUserAndTypeAndID(string dataSourceName, IUser user, ObjectType objectType, long ID);
        /// <summary>
        /// T must be a reference type that implements ICoreObjectIndexedById; the method takes a
        /// whole list of T and returns an ICoreObjectList&lt;T&gt;.
        /// </summary>
        ICoreObjectList<T> ExtractSecureCollection<T>(ISession session, ObjectType type, ICoreObjectList<T> globalList) where T : class, ICoreObjectIndexedById;
        ICoreObjectList<T> ExtractSecureCollection<T>(string dataSourceName, IUser user, ObjectType type, ICoreObjectList<T> globalList) where T : class, ICoreObjectIndexedById;
        void DeleteUserObjects(string dataSourceName, ObjectType objectType, long objectKey);
        void DeleteUserObjects(string dataSourceName, long groupID, ObjectType objectType, long objectKey);
        IUserGroupObject Create(string dataSourceName, ObjectType type, long key, long userGroupNum);
        IUserGroupObject Create(string dataSourceName, ObjectType type, long key, long userGroupNum, AccessRight rights);
        void SaveUserObjects(string dataSourceName, IEnumerable<IUserGroupObject> userObjects);
        IUserGroupObjectList GetAssignedGroups(string dataSourceName, long objectKey, ObjectType objectType);
    }
}
