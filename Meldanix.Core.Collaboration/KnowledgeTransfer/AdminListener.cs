/*
 * Routes administrative events about users and user-group membership into the knowledge-transfer
 * component. GetAdminEventHandler hands out a delegate to the static dispatcher, which converts
 * the event's user and group IDs to long and forwards them through a Module built from the event's
 * session.
 */
using System;
using Meldanix.Core.Collaboration;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer {
  internal class AdminListener : IAdminListener {
    public AdminEventHandler GetAdminEventHandler() {
      return new AdminEventHandler(AdminEventHandler);
    }

    /// <summary>
    /// Only user deletion and the add and remove of user-group membership are acted on; every other
    /// event type falls through the switch and is ignored. Convert.ToInt64 throws if an ID property
    /// cannot be converted.
    /// </summary>
    public static void AdminEventHandler(Session session, EventManager.AdminEventType type, EventManager.AdminEventProperties props)
    {
      switch (type) {
        case EventManager.AdminEventType.DeleteUser:
          DeletedUser(session, Convert.ToInt64(props.UserID));
          break;
        case EventManager.AdminEventType.CreateUserGroupXUserXName:
          AddUserToReadingGroup(session, Convert.ToInt64(props.UserID), Convert.ToInt64(props.UserGroupID));
          break;
        case EventManager.AdminEventType.DeleteUserGroupXUser:
          RemoveUserFromReadingGroups(session, Convert.ToInt64(props.UserID), Convert.ToInt64(props.UserGroupID));
          break;
      }
    }

    public static void AddUserToReadingGroup(Session session, long obUserID, long obGroupID) {
      // A fresh Module is built on every call, so nothing carries over from one event to the next.
      Module currentModule = new Module(session);
      currentModule.GetKnowledgeTransfer().DoOnOBUserAddedToUserGroup(obUserID, obGroupID);
    }

    public static void RemoveUserFromReadingGroups(Session session, long obUserID, long obGroupID) {
      Module currentModule = new Module(session);
      currentModule.GetKnowledgeTransfer().DoOnOBUserRemovedFromUserGroup(obUserID, obGroupID);
    }

    public static void DeletedUser(Session session, long obUserID) {
      Module currentModule = new Module(session);
      currentModule.GetKnowledgeTransfer().DoOnOBUserDeleted(obUserID);
    }
  }
}
