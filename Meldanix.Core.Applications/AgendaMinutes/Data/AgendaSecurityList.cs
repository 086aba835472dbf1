using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
	/// <summary>
	/// AgendaSecurityList represents the security list for the
	/// current user.
	/// </summary>
	public class AgendaSecurityList : DataObjectList<AgendaSecurity>
	{
		/// <summary>
		/// Determine if current user can add an agenda item to any
		/// meeting type.
		/// </summary>
		/// <param name="session">session object</param>
		/// <returns>bool</returns>
		public static bool CanUserAddAgendaItemsToAnyMeetingType(Session session)
		{
			// Any single security row carrying Create, Publish or Write is enough; rows for other
			// meeting types are not excluded, so this answers across all types the user has rows
			// for.
			bool canAdd = false;

			AgendaSecurityList securityList =
				GetAgendaSecurityListForCurrentUser(session);

			// A null list from the data layer is treated as no privileges, so the method returns
			// false rather than throwing.
			if (securityList != null)
			{
				foreach (AgendaSecurity security in securityList)
				{
					if (security.CanUserDoAny((long)AgendaMinutesPrivileges.Create)
						|| security.CanUserDoAny((long)AgendaMinutesPrivileges.Publish) 
						|| security.CanUserDoAny((long)AgendaMinutesPrivileges.Write))
					{
						canAdd = true;
						break;
					}
				}
			}

			return canAdd;
		}

		/// <summary>
		/// Determine if current user can add or write to any agenda item
		/// meeting type.
		/// </summary>
		/// <param name="session">session object</param>
		/// <returns>bool</returns>
		public static bool CanUserAddOrWriteToAnyMeetingType(Session session)
		{
			bool canUser = false;

			AgendaSecurityList securityList =
				GetAgendaSecurityListForCurrentUser(session);

			if (securityList != null)
			{
				foreach (AgendaSecurity security in securityList)
				{
					// Unlike the add check above, CreateEditOthersItem stands in for Create here;
					// plain Create alone does not pass.
					if (security.CanUserDoAny((long)AgendaMinutesPrivileges.CreateEditOthersItem)
						|| security.CanUserDoAny((long)AgendaMinutesPrivileges.Publish) 
						|| security.CanUserDoAny((long)AgendaMinutesPrivileges.Write))
					{
						canUser = true;
						break;
					}
				}
			}

			return canUser;
		}


		/// <summary>
		/// Determine if current user can write to any agenda meeting type.
		/// </summary>
		/// <param name="session">session object</param>
		/// <returns>bool</returns>
		public static bool CanUserWriteToAnyMeetingType(Session session)
		{
			bool canWrite = false;

			AgendaSecurityList securityList =
				GetAgendaSecurityListForCurrentUser(session);

			if (securityList != null)
			{
				foreach (AgendaSecurity security in securityList)
				{
					if (security.CanUserDoAny((long)AgendaMinutesPrivileges.Write)
						|| security.CanUserDoAny((long)AgendaMinutesPrivileges.Publish))
					{
						canWrite = true;
						break;
					}
				}
			}

			return canWrite;
		}

		/// <summary>
		/// Determine if current user can write to and publish any
		/// agenda meeting type.
		/// </summary>
		/// <param name="session">session object</param>
		/// <returns>bool</returns>
		public static bool CanUserWriteToAndPublishAnyMeetingType(Session session)
		{
			bool canUser = false;

			AgendaSecurityList securityList =
				GetAgendaSecurityListForCurrentUser(session);

			if (securityList != null)
			{
				foreach (AgendaSecurity security in securityList)
				{
					// ViewMinutes alone passes this check even though neither Write nor Publish is
					// held.
					if (security.CanUserDoAny((long)AgendaMinutesPrivileges.Write) 
						|| security.CanUserDoAny((long)AgendaMinutesPrivileges.Publish) 
						|| security.CanUserDoAny((long)AgendaMinutesPrivileges.ViewMinutes))
					{
						canUser = true;
						break;
					}
				}
			}

			return canUser;
		}

		/// <summary>
		/// Determine if current user can write to or add document
		/// to any agenda meeting type.
		/// </summary>
		/// <param name="session">session object</param>
		/// <returns>bool</returns>
		public static bool CanUserWriteOrAddDocumentToAnyMeetingType(Session session)
		{
			bool canWrite = false;

			AgendaSecurityList securityList =
				GetAgendaSecurityListForCurrentUser(session);

			if (securityList != null)
			{
				foreach (AgendaSecurity security in securityList)
				{
					if (security.CanUserDoAny((long)AgendaMinutesPrivileges.Write)
						|| security.CanUserDoAny((long)AgendaMinutesPrivileges.Publish) 
                        || security.CanUserDoAny((long)AgendaMinutesPrivileges.AddDocument))
					{
						canWrite = true;
						break;
					}
				}
			}

			return canWrite;
		}

		/// <summary>
		/// Determine if current user can add document to
		/// any agenda meeting type.
		/// </summary>
		/// <param name="session">session object</param>
		/// <returns>bool</returns>
		public static bool CanUserAddDocumentToAnyMeetingType(Session session)
		{
			bool canAdd = false;

			AgendaSecurityList securityList =
				GetAgendaSecurityListForCurrentUser(session);

			if (securityList != null)
			{
				foreach (AgendaSecurity security in securityList)
				{
					// Publish is not accepted here, unlike the write-or-add-document check above.
					if (security.CanUserDoAny((long)AgendaMinutesPrivileges.Write)
                        || security.CanUserDoAny((long)AgendaMinutesPrivileges.AddDocument))
					{
						canAdd = true;
						break;
					}
				}
			}

			return canAdd;
		}

		/// <summary>
		/// Determine if current user can read to any agenda meeting type.
		/// </summary>
		/// <param name="session">session object</param>
		/// <returns>bool</returns>
		public static bool CanUserReadToAnyMeetingType(Session session)
		{
			bool canUser = false;

			AgendaSecurityList securityList =
				GetAgendaSecurityListForCurrentUser(session);

			if (securityList != null)
			{
				foreach (AgendaSecurity security in securityList)
				{
					if (security.CanUserDoAny((long)AgendaMinutesPrivileges.Write)
						|| security.CanUserDoAny((long)AgendaMinutesPrivileges.Publish) 
						|| security.CanUserDoAny((long)AgendaMinutesPrivileges.Read))
					{
						canUser = true;
						break;
					}
				}
			}

			return canUser;
		}

		/// <summary>
		/// Determine if current user can read any agenda meeting type or any item privileges.
		/// </summary>
		/// <param name="session">session object</param>
		/// <returns>bool</returns>
		public static bool CanUserReadOrHasAnyItemPrivilegesExceptCreateForAnyMeetingType(Session session)
		{
			bool canUser = false;

			AgendaSecurityList securityList =
				GetAgendaSecurityListForCurrentUser(session);

			if (securityList != null)
			{
				foreach (AgendaSecurity security in securityList)
				{
					// Create is left out on purpose, as the method name says; a user with only
					// Create gets false.
					if (security.CanUserDoAny((long)AgendaMinutesPrivileges.Write)
						|| security.CanUserDoAny((long)AgendaMinutesPrivileges.Publish) 
						|| security.CanUserDoAny((long)AgendaMinutesPrivileges.Read) 
						|| security.CanUserDoAny((long)AgendaMinutesPrivileges.Vote)
						|| security.CanUserDoAny((long)AgendaMinutesPrivileges.Exhibit)
						|| security.CanUserDoAny((long)AgendaMinutesPrivileges.Control) 
						|| security.CanUserDoAny((long)AgendaMinutesPrivileges.Compile))
					{
						canUser = true;
						break;
					}
				}
			}

			return canUser;
		}

		/// <summary>
		/// Determines if the passed in user has the ability to write/edit a meeting or objects within a meeting.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="meetingId"></param>
		/// <returns></returns>
		public static bool DoesUserHaveWriteMeetingPrivilege(Session session, long meetingId)
		{
			// The meeting is first resolved to its meeting type, because privileges are stored per
			// meeting type, not per meeting.
			return DoesUserHaveAnyByMeetingIdInternal(session, meetingId, (long)AgendaMinutesPrivileges.Write | (long)AgendaMinutesPrivileges.Publish);
		}

		/// <summary>
		/// Determines if the passed in user has the ability to write/edit and publish a meeting or objects within a meeting.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="meetingId"></param>
		/// <returns></returns>
		public static bool DoesUserHaveWriteAndPublishMeetingPrivilege(Session session, long meetingId)
		{
			return DoesUserHaveAnyByMeetingIdInternal(session, meetingId,
				(long)AgendaMinutesPrivileges.Publish | (long)AgendaMinutesPrivileges.Write | (long)AgendaMinutesPrivileges.ViewMinutes);
		}

		/// <summary>
		/// Determines if the passed in user has the ability to write/edit or add a document to a meeting or objects within a meeting.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="meetingId"></param>
		/// <returns></returns>
		public static bool DoesUserHaveWriteOrAddDocumentToMeetingPrivilege(Session session, long meetingId)
		{
			return DoesUserHaveAnyByMeetingIdInternal(session, meetingId,
				(long)AgendaMinutesPrivileges.AddDocument | (long)AgendaMinutesPrivileges.Write | (long)AgendaMinutesPrivileges.Publish);
		}

		/// <summary>
		/// Determines if the passed in user has the ability to add a document to a meeting or objects within a meeting.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="meetingId"></param>
		/// <returns></returns>
		public static bool DoesUserHaveAddDocumentToMeetingPrivilege(Session session, long meetingId)
		{
			return DoesUserHaveAnyByMeetingIdInternal(session, meetingId,
				(long)AgendaMinutesPrivileges.AddDocument | (long)AgendaMinutesPrivileges.Write);
		}

        /// <summary>
        /// Determines if the passed in user has the ability to read a meeting or objects within a meeting.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="meetingId"></param>
        /// <returns></returns>
        public static bool DoesUserHaveReadMeetingPrivilege(Session session, long meetingId)
        {
            return DoesUserHaveAnyByMeetingIdInternal(session, meetingId,
                (long)AgendaMinutesPrivileges.Read | (long)AgendaMinutesPrivileges.Write | (long)AgendaMinutesPrivileges.Publish);
        }

		/// <summary>
		/// Determines if the passed in user has the rights to create an item in a meeting.
		/// if a user has just the "View Minutes" they are not allowed to do this.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="meetingId"></param>
		/// <returns></returns>
		public static bool DoesUserHaveCreateItemForMeetingPrivilege(Session session, long meetingId)
		{
			// ViewMinutes is not in the mask, so a user holding only that right gets false.
			return DoesUserHaveAnyByMeetingIdInternal(session, meetingId,
				(long)AgendaMinutesPrivileges.Create | (long)AgendaMinutesPrivileges.Write | (long)AgendaMinutesPrivileges.Publish);
		}

		/// <summary>
		/// Determines if the passed in user has the rights to read a meeting or item within a meeting.
        /// View Minutes rights are not sufficient. The user must also have Read or another rights. <see cref="Read"/>
		/// </summary>
		/// <param name="session"></param>
		/// <param name="meetingId"></param>
		/// <returns></returns>
		public static bool DoesUserHaveReadMeetingOrAnyItemPrivilegesForMeeting(Session session, long meetingId)
		{
			// Every item-level right except ViewMinutes counts; Create is included here, unlike
			// the any-meeting-type variant.
			return DoesUserHaveAnyByMeetingIdInternal(session, meetingId,
                (long)AgendaMinutesPrivileges.Read | (long)AgendaMinutesPrivileges.Write |(long)AgendaMinutesPrivileges.Publish |
				(long)AgendaMinutesPrivileges.Create | (long)AgendaMinutesPrivileges.Vote | (long)AgendaMinutesPrivileges.Exhibit |
                (long)AgendaMinutesPrivileges.Control | (long)AgendaMinutesPrivileges.Compile);
		}

		/// <summary>
		/// Returns if the passed in user does have any of the passed in privileges.
		/// See <see cref="AgendaMinutesPrivileges"/>
		/// </summary>
		/// <param name="session"></param>
		/// <param name="meetingId"></param>
        /// <param name="privileges"><see cref="Common.MeetingTypePrivileges"/></param>
		/// <returns></returns>
		public static bool DoesUserHaveAnyByMeetingId(Session session, long meetingId, long privileges)
		{
			return DoesUserHaveAnyByMeetingIdInternal(session, meetingId, privileges);
		}
        
        /// <summary>
        /// Returns if the passed in user does have any of the passed in privileges.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="meetingTypeId"></param>
        /// <param name="privileges">see <see cref="MeetingTypePrivileges"/></param>
        /// <returns></returns>
        public static bool DoesUserHaveAnyByMeetingTypeId(Session session, long meetingTypeId, long privileges)
        {
            return DoesUserHaveAnyByMeetingTypeIdInternal(session, meetingTypeId, privileges);
        }


        /// <summary>
        /// Determines if the passed in user has the rights to read itself or an item within a meeting province by the meeting type.
        /// View Minutes rights are not sufficient. The user must also have Read rights.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="meetingTypeId"></param>
        /// <returns></returns>
        public static bool DoesUserHaveReadMeetingPrivilegeForMeetingType(Session session, long meetingTypeId)
        {
            return DoesUserHaveAnyByMeetingTypeIdInternal(session, meetingTypeId,
                (long)AgendaMinutesPrivileges.Read | (long)AgendaMinutesPrivileges.Write | (long)AgendaMinutesPrivileges.Publish);
        }

        /// <summary>
        /// Determines if the passed in user has the rights to read a meeting or item within a meeting province by the meeting type.
        /// View Minutes rights are not sufficient. The user must also have Read or another rights. <see cref="Read"/>
        /// </summary>
        /// <param name="session"></param>
        /// <param name="meetingTypeId"></param>
        /// <returns></returns>
        public static bool DoesUserHaveReadMeetingOrAnyItemPrivilegesForMeetingType(Session session, long meetingTypeId)
        {
            return DoesUserHaveAnyByMeetingTypeIdInternal(session, meetingTypeId,
                (long)AgendaMinutesPrivileges.Read | (long)AgendaMinutesPrivileges.Write | (long)AgendaMinutesPrivileges.Publish |
                (long)AgendaMinutesPrivileges.Create | (long)AgendaMinutesPrivileges.Vote | (long)AgendaMinutesPrivileges.Exhibit |
                (long)AgendaMinutesPrivileges.Control | (long)AgendaMinutesPrivileges.Compile);
        }

        /// <summary>
        /// Determines if the passed in user has the rights to create an item in a meeting province by the meeting type.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="meetingTypeId"></param>
        /// <returns></returns>
        public static bool DoesUserHaveCreateItemForMeetingTypePrivilege(Session session, long meetingTypeId)
        {
            return DoesUserHaveAnyByMeetingTypeIdInternal(session, meetingTypeId,
                (long)AgendaMinutesPrivileges.Create | (long)AgendaMinutesPrivileges.Write | (long)AgendaMinutesPrivileges.Publish);
        }

        /// <summary>
        /// Find if the user has write/edit, add document, or create/edit others item rights by the meeting type.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="meetingTypeId"></param>
        /// <returns></returns>
	    public static bool DoesUserHaveWriteOrAddDocumentOrCreateOrEditOthersItemPrivilegesForMeetingType(Session session, long meetingTypeId)
	    {
            // Publish is not in this mask, so a user with only Publish gets false here although
            // most other write checks accept it.
            return DoesUserHaveAnyByMeetingTypeIdInternal(session, meetingTypeId,
                (long)AgendaMinutesPrivileges.AddDocument | (long)AgendaMinutesPrivileges.Create | 
                (long)AgendaMinutesPrivileges.Write | (long)AgendaMinutesPrivileges.Control | (long)AgendaMinutesPrivileges.Compile);
	    }

        /// <summary>
        /// Returns all the meeting type rights for the user for a given meeting type.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="meetingTypeId"></param>
        /// <returns></returns>
        public static MeetingTypePrivileges GetMeetingTypeRightsForUser(Session session, long meetingTypeId)
        {
            // The combined bit mask is cast straight to the enum; bits with no named member are
            // kept as they are.
            return (MeetingTypePrivileges) GetMeetingTypeRightsForUserAsLong(session, meetingTypeId);
        }

        /// <summary>
        /// Determines if the passed in user has the rights to edit a meeting province by the meeting type.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="meetingTypeId"></param>
        /// <returns></returns>
        public static bool DoesUserHaveWriteByMeetingTypeId(Session session, long meetingTypeId)
        {
            return DoesUserHaveAnyByMeetingTypeIdInternal(session, meetingTypeId,
                (long)AgendaMinutesPrivileges.Write | (long)AgendaMinutesPrivileges.Publish);
        }

	    /// <summary>
		/// Returns if any of the passed in privileges are set for the passed in privileges.
		/// </summary>
		/// <param name="userPrivileges"></param>
		/// <param name="privilegesToCheck"></param>
		/// <returns></returns>
		public static bool AreAnyPrivilegeSet(long userPrivileges, long privilegesToCheck)
		{
			return SecurityUtility.AreAnyPrivilegeSet(userPrivileges, privilegesToCheck);
		}

        /// <summary>
        /// Do Any by Meeting Type Id
        /// </summary>
        /// <param name="session"></param>
        /// <param name="meetingTypeId"></param>
        /// <param name="privileges"><see cref="MeetingTypePrivileges"/></param>
        /// <returns></returns>
        private static bool DoesUserHaveAnyByMeetingTypeIdInternal(Session session, long meetingTypeId, long privileges)
        {
            // All rows for the meeting type are merged first, so a privilege granted by any one of
            // the user's groups counts.
            long userPrivileges = GetMeetingTypeRightsForUserAsLong(session, meetingTypeId);
            return SecurityUtility.AreAnyPrivilegeSet(userPrivileges, privileges);
        }


        /// <summary>
        /// Do Any by meeting Id.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="meetingId"></param>
        /// <param name="privileges"><see cref="MeetingTypePrivileges"/></param>
        /// <returns></returns>
		private static bool DoesUserHaveAnyByMeetingIdInternal(Session session, long meetingId, long privileges)
		{
			// The security list is fetched after this lookup, so each call makes two data-layer
			// round trips.
			long meetingTypeId = Meeting.GetMeetingTypeId(session, meetingId);
            return DoesUserHaveAnyByMeetingTypeIdInternal(session, meetingTypeId, privileges);
		}

        /// <summary>
        /// Returns all the meeting type rights for the user for a given meeting type.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="meetingTypeId"></param>
        /// <returns></returns>
        private static long GetMeetingTypeRightsForUserAsLong(Session session, long meetingTypeId)
        {
            // Starts at zero so an unknown meeting type, or a user with no rows for it, yields no
            // privileges.
            long userPrivileges = 0;
            AgendaSecurityList securityList = GetAgendaSecurityListForCurrentUser(session);

            if (securityList != null)
            {
                foreach (AgendaSecurity security in securityList)
                {
                    if (security.MeetingTypeID == meetingTypeId)
                    {
                        // Bitwise OR merges duplicate rows for the same type; a bit set in any row
                        // stays set.
                        userPrivileges = userPrivileges | security.Privileges;
                    }
                }
            }

            return userPrivileges;
        }


		/// <summary>
		/// Determines if the current user has proper ownership for this agenda item
		/// </summary>
		/// <param name="session"></param>
		/// <param name="item"></param>
		/// <returns></returns>
		public static bool DoesCurrentUserOwnItem(Session session, AgendaItem item)
		{
			bool doesUserOwnItem = false;
			// Zero or a negative group id means the item has no owning group, and any caller is
			// treated as owner.
			if (item.UserGroupID > 0)
			{
				AgendaSecurityList ownershipList = 
					GetAgendaOwnershipGroupListForCurrentUser(session);

				// Ownership needs both the meeting type and the group to match on the same row; a
				// group match under another type does not count.
				foreach (AgendaSecurity ownership in ownershipList)
				{
					if (item.MeetingTypeID == ownership.MeetingTypeID)
					{
						// Current user belongs to the group of the agenda item.
						if (item.UserGroupID == ownership.UserGroupID)
						{
							doesUserOwnItem = true;
							break;
						}
					}
				}
			}
			else
			{
				// No group was assigned to this item and the passed in user has passed
				// the security constraint.
				return true;
			}

			return doesUserOwnItem;
		}

		/// <summary>
		/// Returns AgendaSecurityList representing security settings for the current user.
		/// </summary>
		/// <param name="session"></param>
		/// <returns></returns>
		private static AgendaSecurityList GetAgendaSecurityListForCurrentUser(Session session)
		{
			// A new data-access object is created per call, so every privilege check reads the
			// list again.
			SecurityDataAccess db = new SecurityDataAccess(session);
			return db.GetCurrentUserSecurityList();
		}

		/// <summary>
		/// Returns AgendaSecurityList representing ownership settings for the current user.
		/// Note: no cache should be applied to the method.
		/// </summary>
		/// <param name="session"></param>
		/// <returns></returns>
		private static AgendaSecurityList GetAgendaOwnershipGroupListForCurrentUser(Session session)
		{
			// Reads fresh each time, following the no-cache note above, so group changes show up
			// immediately.
			SecurityDataAccess db = new SecurityDataAccess(session);
			return db.GetCurrentUserOwnershipGroupList();
		}


	}
}
