/*
 * Gates meeting ownership, meeting-state changes and agenda-item event points on the session
 * user's write-or-higher rights for the meeting. The ownership methods share one pattern: read the
 * stored meeting state, create it with the current user as owner if it is absent, succeed if the
 * user already owns it, report the other owner if there is one, and otherwise claim the unowned
 * meeting through BoardMeetingState.UpdateOwnerId. Each returns a result code plus the blocking
 * owner's ID and name, which stay 0 and empty unless the code is AlreadyHasOwner. Event-point work
 * converts a seconds offset to milliseconds and links new points to their items.
 */
using Meldanix.Applications.Minutes.Common;
using Meldanix.Common.Core.AgendaMinutes;
using Meldanix.Common.Core.Minutes.Data;
using Meldanix.Core.Applications.AgendaMinutes.Data;
using Meldanix.Core.Media.Data;
using MediaEventPoint = Meldanix.Core.Media.Data.MediaEventPoint;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Applications.AgendaMinutes.Services
{
    public class BoardMeetingModule
    {
        /// <summary>
        /// Supplies both data access and the acting user, whose User.ID is the one compared against
        /// the stored owner in every ownership check.
        /// </summary>
        private readonly Session _session;

        public BoardMeetingModule(Session session)
        {
            _session = session;
        }

        /// <summary>
        /// Returns the permission list for the userID argument, not for the session user, through a
        /// new BoardMeetingDataAccess built for each call.
        /// </summary>
        public UserMeetingPermissionList GetMeetingSecurityListForCurrentUser(long userID)
        {
            var dataAccess = new BoardMeetingDataAccess(_session);
            return dataAccess.GetUserSecurityList(userID);
        }

        /// <summary>
        /// Claims ownership of the meeting for the session user. A user without write rights gets
        /// NoPermission with no owner details, and nothing is read or written.
        /// </summary>
        public Tuple<MeetingStateChangeResult, long, string> SetUserAsMeetingOwner(long meetingId)
        {
            if (!UserHasWriteOrHigherPrivileges(meetingId))
            {
                return Tuple.Create(MeetingStateChangeResult.NoPermission, 0L, string.Empty);
            }

            var changeResult = MeetingStateChangeResult.Error;
            var currentOwnerId = 0L;
            var currentOwnerName = string.Empty;
            var meetingState = BoardMeetingState.GetMeetingState(_session, meetingId);
            var currentUserId = _session.User.ID;

            if (meetingState == null)
            {
                BoardMeetingState.Add(_session, new BoardMeetingState { MeetingId = meetingId, OwnerId = currentUserId });
                changeResult = MeetingStateChangeResult.Success;
            }
            else if (meetingState.OwnerId == currentUserId)
            {
                // already owner
                changeResult = MeetingStateChangeResult.Success;
            }
            else if (meetingState.HasOwner)
            {
                changeResult = MeetingStateChangeResult.AlreadyHasOwner;
                currentOwnerId = meetingState.OwnerId;
                currentOwnerName = meetingState.OwnerName;
            }
            else if (BoardMeetingState.UpdateOwnerId(_session, meetingId, currentUserId))
            {
                changeResult = MeetingStateChangeResult.Success;
            }
            else
            {
                // already owner apparently
                meetingState = BoardMeetingState.GetMeetingState(_session, meetingId) ?? meetingState;
                // A false UpdateOwnerId is handled as someone else having taken the meeting since
                // the first read; meetingState now holds the reread row, or the earlier read if
                // the reread found none.
                currentOwnerId = meetingState.OwnerId;
                currentOwnerName = meetingState.OwnerName;
                changeResult = MeetingStateChangeResult.AlreadyHasOwner;
            }

            return Tuple.Create(changeResult, currentOwnerId, currentOwnerName);
        }

        /// <summary>
        /// Takes the meeting over from fromUserId, which is also passed to the four-argument
        /// UpdateOwnerId. The swap is tried only when the meeting has no owner or fromUserId is the
        /// current owner. Example: owner 5, fromUserId 5, caller 9 tries the update; owner 7,
        /// fromUserId 5 returns AlreadyHasOwner with 7 and that owner's name.
        /// </summary>
        public Tuple<MeetingStateChangeResult, long, string> TakeOverAsMeetingOwner(long meetingId, long fromUserId)
        {
            if (!UserHasWriteOrHigherPrivileges(meetingId))
            {
                return Tuple.Create(MeetingStateChangeResult.NoPermission, 0L, string.Empty);
            }

            var changeResult = MeetingStateChangeResult.Error;
            var currentOwnerId = 0L;
            var currentOwnerName = string.Empty;
            var meetingState = BoardMeetingState.GetMeetingState(_session, meetingId);
            var currentUserId = _session.User.ID;

            if (meetingState == null)
            {
                BoardMeetingState.Add(_session, new BoardMeetingState { MeetingId = meetingId, OwnerId = currentUserId });
                changeResult = MeetingStateChangeResult.Success;
            }
            else if (meetingState.OwnerId == currentUserId)
            {
                // already owner
                changeResult = MeetingStateChangeResult.Success;
            }
            else if (!meetingState.HasOwner || meetingState.OwnerId == fromUserId)
            {
                if (BoardMeetingState.UpdateOwnerId(_session, meetingId, currentUserId, fromUserId))
                {
                    changeResult = MeetingStateChangeResult.Success;
                }
                else
                {
                    // already owner apparently
                    meetingState = BoardMeetingState.GetMeetingState(_session, meetingId) ?? meetingState;
                    currentOwnerId = meetingState.OwnerId;
                    currentOwnerName = meetingState.OwnerName;
                    changeResult = MeetingStateChangeResult.AlreadyHasOwner;
                }
            }
            else
            {
                currentOwnerId = meetingState.OwnerId;
                currentOwnerName = meetingState.OwnerName;
                changeResult = MeetingStateChangeResult.AlreadyHasOwner;
            }

            return Tuple.Create(changeResult, currentOwnerId, currentOwnerName);
        }

        /// <summary>
        /// Releases ownership only when the session user holds it. A missing row or an unowned
        /// meeting counts as Success with no write, while another owner yields AlreadyHasOwner with
        /// that owner's details.
        /// </summary>
        public Tuple<MeetingStateChangeResult, long, string> RemoveUserAsMeetingOwner(long meetingId)
        {
            if (!UserHasWriteOrHigherPrivileges(meetingId))
            {
                return Tuple.Create(MeetingStateChangeResult.NoPermission, 0L, string.Empty);
            }

            var changeResult = MeetingStateChangeResult.Error;
            var currentOwnerId = 0L;
            var currentOwnerName = string.Empty;
            var meetingState = BoardMeetingState.GetMeetingState(_session, meetingId);
            var currentUserId = _session.User.ID;

            if (meetingState == null)
            {
                changeResult = MeetingStateChangeResult.Success;
            }
            else if (meetingState.OwnerId == currentUserId)
            {
                BoardMeetingState.ClearMeetingOwnerForUser(_session, meetingId, currentUserId);
                changeResult = MeetingStateChangeResult.Success;
            }
            else if (meetingState.HasOwner)
            {
                changeResult = MeetingStateChangeResult.AlreadyHasOwner;
                currentOwnerId = meetingState.OwnerId;
                currentOwnerName = meetingState.OwnerName;
            }
            else
            {
                changeResult = MeetingStateChangeResult.Success;
            }

            return Tuple.Create(changeResult, currentOwnerId, currentOwnerName);
        }


        /// <summary>
        /// Follows the same ownership rules as SetUserAsMeetingOwner, but writes newState only once
        /// the caller is owner. A new row stores newState as an int together with the caller as
        /// owner.
        /// </summary>
        public (MeetingStateChangeResult, long, string) ChangeMeetingState(long meetingId, MeetingState newState)
        {
            if (!UserHasWriteOrHigherPrivileges(meetingId))
            {
                return (MeetingStateChangeResult.NoPermission, 0L, string.Empty);
            }

            var changeResult = MeetingStateChangeResult.Error;
            var currentOwnerId = 0L;
            var currentOwnerName = string.Empty;
            var meetingState = BoardMeetingState.GetMeetingState(_session, meetingId);
            var currentUserId = _session.User.ID;

            if (meetingState == null)
            {
                BoardMeetingState.Add(_session, new BoardMeetingState { MeetingId = meetingId, MeetingState = (int)newState, OwnerId = currentUserId });
                changeResult = MeetingStateChangeResult.Success;
            }
            else if (meetingState.OwnerId == currentUserId)
            {
                BoardMeetingState.UpdateMeetingState(_session, meetingId, newState);
                changeResult = MeetingStateChangeResult.Success;
            }
            else if (meetingState.HasOwner)
            {
                changeResult = MeetingStateChangeResult.AlreadyHasOwner;
                currentOwnerId = meetingState.OwnerId;
                currentOwnerName = meetingState.OwnerName;
            }
            else if (BoardMeetingState.UpdateOwnerId(_session, meetingId, currentUserId))
            {
                // Ownership was claimed first, so the state is written only after the claim
                // succeeded, and a failed claim leaves the state unchanged.
                BoardMeetingState.UpdateMeetingState(_session, meetingId, newState);
                changeResult = MeetingStateChangeResult.Success;
            }
            else
            {
                // already owner apparently
                meetingState = BoardMeetingState.GetMeetingState(_session, meetingId) ?? meetingState;
                currentOwnerId = meetingState.OwnerId;
                currentOwnerName = meetingState.OwnerName;
                changeResult = MeetingStateChangeResult.AlreadyHasOwner;
            }

            return (changeResult, currentOwnerId, currentOwnerName);
        }

        /// <summary>
        /// Throws InvalidMeetingRightsException instead of returning a code when rights are
        /// missing. For each ID in order it sets the item's event point, then activates the item
        /// with that point ID and eventTime. The returned links pair each item ID with its event
        /// point ID, which is 0 when no point was set. An empty itemIds gives an empty list.
        /// </summary>
        public List<IdLink> ActivateItems(long meetingId, List<long> itemIds, string mediaId, long offset, DateTime eventTime)
        {
            var itemIdLinks = new List<IdLink>();

            if (UserHasWriteOrHigherPrivileges(meetingId))
            {
                foreach (var itemId in itemIds)
                {
                    var newEventPointId = CreateOrUpdateEventPoint(mediaId, itemId, offset);

                    AgendaItem.ActivateItem(_session, itemId, newEventPointId, eventTime);

                    itemIdLinks.Add(new IdLink()
                    {
                        OriginalId = itemId,
                        NewId = newEventPointId
                    });
                }
            }
            else
            {
                throw new InvalidMeetingRightsException($"User does not have Write privileges to meeting: Meeting ID {meetingId}");
            }

            return itemIdLinks;
        }

        /// <summary>
        /// Uses the same rights check and loop as ActivateItems, but does not activate the items.
        /// </summary>
        public List<IdLink> CreateOrUpdateEventPoints(long meetingId, List<long> itemIds, string mediaId, long offset)
        {
            var itemIdLinks = new List<IdLink>();

            if (UserHasWriteOrHigherPrivileges(meetingId))
            {
                foreach (var itemId in itemIds)
                {
                    var eventPointId = CreateOrUpdateEventPoint(mediaId, itemId, offset);

                    itemIdLinks.Add(new IdLink()
                    {
                        OriginalId = itemId,
                        NewId = eventPointId
                    });
                }
            }
            else
            {
                throw new InvalidMeetingRightsException($"User does not have Write privileges to meeting: Meeting ID {meetingId}");
            }

            return itemIdLinks;
        }

        /// <summary>
        /// Passes flags straight to the data layer and returns its bool result.
        /// </summary>
        public bool UpdateBoardMeetingFlags(long meetingId, long flags)
        {
            var dataAccess = new BoardMeetingDataAccess(_session);
            return dataAccess.UpdateMeetingFlags(meetingId, flags);
        }

        public bool IsUserMeetingOwner(long userId, long meetingId)
        {
            var dataAccess = new BoardMeetingDataAccess(_session);
            return dataAccess.IsUserMeetingOwner(userId, meetingId);
        }

        public bool IsValidUser(long userId)
        {
            var dataAccess = new BoardMeetingDataAccess(_session);
            return dataAccess.IsValidUser(userId);
        }

        /// <summary>
        /// Passes the fixed value 72L to the security list. SetUserAsMeetingOwner,
        /// TakeOverAsMeetingOwner, RemoveUserAsMeetingOwner, ChangeMeetingState, ActivateItems and
        /// CreateOrUpdateEventPoints all call this first.
        /// </summary>
        private bool UserHasWriteOrHigherPrivileges(long meetingId)
        {
            return AgendaSecurityList.DoesUserHaveAnyByMeetingId(_session, meetingId, 72L);
        }

        /// <summary>
        /// Returns the item's event point ID after writing the offset in milliseconds; for example,
        /// offset 12 becomes 12000. With an empty mediaId or an offset of 0 or less, nothing is
        /// written and 0 is returned.
        /// </summary>
        private long CreateOrUpdateEventPoint(string mediaId, long itemId, long offset)
        {
            var agendaItemOffsetWithMilliseconds = offset * 1000;
            var eventPointId = 0L;

            if (mediaId.IsNotNullOrEmpty() && offset > 0)
            {
                // An ID above 0 means the item already has a linked point, which is updated in
                // place instead of a second one being created.
                eventPointId = AgendaItem.GetEventPointIdByItemId(_session, itemId);

                if (eventPointId > 0)
                {
                    // update existing event point
                    MediaEventPoint.UpdateEventPoint(_session, eventPointId, agendaItemOffsetWithMilliseconds, false);
                }
                else
                {
                    //create a new event point and link to item
                    eventPointId = MediaEventPoint.CreateEventPoint(_session, mediaId, agendaItemOffsetWithMilliseconds);
                    // Linking the new point to the item lets a later call find it through
                    // GetEventPointIdByItemId and update it.
                    AgendaItem.LinkEventPoint(_session, itemId, eventPointId);
                }
            }

            return eventPointId;
        }
    }
}
