/*
 * Admin facade for system notifications, open only to holders of the Medical Records Admin
 * privilege. It turns UI element lists of user groups into UserGroup objects for
 * SystemNotificationModule to insert or update. It also builds the pair of available and selected
 * group lists used by the add and edit screens. Every method creates its own
 * SystemNotificationModule from the session.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.Canvas;
using Meldanix.Common.Core;
using Meldanix.Common.Core.API;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.Notifications;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using Meldanix.Types;
using System;

namespace Meldanix.Core.MedicalRecords.Facade
{
	internal class SystemNotificationsAdminModule : MRMModuleBase
	{
		#region CTOR
		internal SystemNotificationsAdminModule(Session session) : base(session)
		{
			// requires Medical Records Admin privilege
			CheckPrivilege(MedicalRecordsPrivilegeType.MedicalRecordsAdmin);
		}
		#endregion

		#region Methods
		/// <summary>
		/// The creator is stamped from the session user. Each element becomes a UserGroup whose ID
		/// defaults to 0 and whose name defaults to empty when missing.
		/// </summary>
		internal void AddSystemNotification(SystemNotification systemNotification, ElementList userGroups)
		{
			systemNotification.Creator = Session.User.ID;

			UserGroupList userGroupCollection = new UserGroupList();
			foreach (Element element in userGroups)
			{
				UserGroup userGroup = new UserGroup(Session.DataSourceName);
				userGroup.ID = element.GetRequestProperty("ID", 0L);
				userGroup.Name = element.GetRequestProperty("Name", string.Empty);

				userGroupCollection.Add(userGroup);
			}

			var systemNotificationsMgr = new SystemNotificationModule(Session);
			systemNotificationsMgr.Insert(userGroupCollection, systemNotification);
		}

		internal void DeleteSystemNotification(long systemNotificationID)
		{
			// The notification is loaded first so the module deletes the full object rather than a
			// bare ID.
			SystemNotification systemNotification = SystemNotification.FromID(Session, systemNotificationID);
			var systemNotificationModule = new SystemNotificationModule(Session);
			systemNotificationModule.Delete(systemNotification);
		}

		internal SystemNotificationList GetAllSystemNotifications()
		{
			var systemNotificationManager = new SystemNotificationModule(Session);
			return systemNotificationManager.GetActiveSystemNotifications(0);
		}

		internal DisplayColumnList GetSystemNotificationDisplayColumns()
		{
			return DisplayColumns.SystemNotification;
		}

		internal SystemNotification GetEmptySystemNotification()
		{
			return new SystemNotification();
		}

		/// <summary>
		/// Item1 holds every user group as available. Item2, the selected list, is always empty
		/// because a new notification has no groups yet.
		/// </summary>
		internal Tuple<ElementList, ElementList> GetUserGroupsForAdd()
		{
			var systemNotificationsMgr = new SystemNotificationModule(Session);
			// All user groups
			UserGroupList allUserGroups = systemNotificationsMgr.GetUserGroups();

			// None are selected, return empty list for selected groups
			var emptyUserGroups = new UserGroupList();

			var selectedElist = new ElementList();
			foreach (UserGroup group in emptyUserGroups)
			{
				var element = new Element();
				element["ID"] = group.ID;
				element["Name"] = group.Name;
				selectedElist.Add(element);
			}

			var availableElist = new ElementList();
			foreach (UserGroup group in allUserGroups)
			{
				var element = new Element();
				element["ID"] = group.ID;
				element["Name"] = group.Name;
				availableElist.Add(element);
			}

			// Collection Type is used for translations of user group names
			selectedElist.CollectionType = "MedicalRecordUserGroup";
			availableElist.CollectionType = "MedicalRecordUserGroup";

			Tuple<ElementList, ElementList> userGroupData = new Tuple<ElementList, ElementList>(availableElist, selectedElist);

			return userGroupData;
		}

		// Get all user groups, return the ones that aren't associated with this notification and the ones that are
		internal Tuple<ElementList, ElementList> GetUserGroupsForUpdate(long systemNotificationID)
		{ 
			SystemNotificationModule systemNotificationModule = new SystemNotificationModule(Session);
			// All user groups
			UserGroupList allUserGroups = systemNotificationModule.GetUserGroups();

			// Get selected user groups
			SystemNotificationXUserGroupList systemNotificationXUserGroupList = systemNotificationModule.GetSystemNotificationXUserGroups(systemNotificationID);

			// Despite the names, userGroupsToAdd holds unassigned groups, which become the
			// available list. userGroupsToRemove holds assigned groups, which become the selected
			// list. Each group lands in exactly one of the two.
			UserGroupList userGroupsToAdd = new UserGroupList();
			UserGroupList userGroupsToRemove = new UserGroupList();

			// user group isn't in the list of assigned user groups, add it to the available list
			// otherwise, it is assigned, add it to the selected list
			foreach (UserGroup group in allUserGroups)
			{
				if (systemNotificationXUserGroupList.FindForUserGroupID(group.ID) == null)
				{
					userGroupsToAdd.Add(group);
				}
				else
				{
					userGroupsToRemove.Add(group);
				}
			}

			var selectedElist = new ElementList();
			foreach (UserGroup group in userGroupsToRemove)
			{
				var element = new Element();
				element["ID"] = group.ID;
				element["Name"] = group.Name;
				selectedElist.Add(element);

			}

			var availableElist = new ElementList();
			foreach (UserGroup group in userGroupsToAdd)
			{
				var element = new Element();
				element["ID"] = group.ID;
				element["Name"] = group.Name;
				availableElist.Add(element);
			}

			// Collection Type is used for translations of user group names
			selectedElist.CollectionType = "MedicalRecordUserGroup";
			availableElist.CollectionType = "MedicalRecordUserGroup";

			// As in GetUserGroupsForAdd, Item1 is available and Item2 is selected.
			Tuple<ElementList, ElementList> userGroupData = new Tuple<ElementList, ElementList>(availableElist, selectedElist);

			return userGroupData;
		}

		/// <summary>
		/// The element mapping matches AddSystemNotification, but Creator is left as supplied
		/// rather than reset to the session user.
		/// </summary>
		internal void UpdateSystemNotification(SystemNotification systemNotification, ElementList userGroups)
		{
			UserGroupList userGroupCollection = new UserGroupList();
			foreach (Element element in userGroups)
			{
				UserGroup userGroup = new UserGroup(Session.DataSourceName);
				userGroup.ID = element.GetRequestProperty("ID", 0L);
				userGroup.Name = element.GetRequestProperty("Name", string.Empty);

				userGroupCollection.Add(userGroup);
			}

			var systemNotificationModule = new SystemNotificationModule(Session);
			systemNotificationModule.Update(userGroupCollection, systemNotification);
		}
		#endregion
	}
}
