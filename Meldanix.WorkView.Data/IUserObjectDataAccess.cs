/*
 * Declares storage for object-to-user-group assignments. It reads all assignments or the groups
 * assigned to one object. It deletes an object's assignments, either across groups or within one
 * group, and inserts or updates rmusergobject rows.
 */
using Meldanix.WorkView.Internal;
using FenteLor;
using Meldanix.Data;

namespace Meldanix.WorkView.Data
{
    internal interface IUserObjectDataAccess
    {
        ICoreObjectList<IUserGroupObject> GetUserObjects(string dataSourceName);
        void DeleteUserObjects(string dataSourceName, ObjectType objectType, long objectKey);
        void DeleteUserObjects(string dataSourceName, long groupID, ObjectType objectType, long objectKey);
        void Insert(string dataSourceName, rmusergobject dObj);
        /// <summary>
        /// These Insert and Update overloads take a DatabaseContext instead of a data source name.
        /// </summary>
        void Insert(DatabaseContext context, rmusergobject dObj);
        void Update(DatabaseContext context, rmusergobject dObj);
        IUserGroupObjectList GetAssignedGroups(string dataSourceName, long objectId, ObjectType objectType);
        IUserGroupObjectList GetUserObjectsByObjectTypeAndUserGroup(string dataSourceName);
    }
}
