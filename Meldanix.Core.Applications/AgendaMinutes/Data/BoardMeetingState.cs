/*
 * Wraps one amvotemtgstate row holding a meeting's state, owner id, speaker id and flags, plus the
 * owner's display name kept outside the row. The static methods use BoardMeetingDataAccess to add,
 * read, update and delete this state by meeting id. Every owner change goes through the
 * four-argument UpdateOwnerId, and an owner id of 0 counts as no owner for HasOwner.
 */
using Meldanix.Applications.Minutes.Common;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
	/// <summary>
	/// The attribute maps a username CHAR column to the _ownerName field, not to a column of the
	/// wrapped row.
	/// </summary>
	[VirtualColumn("username", Meldanix.Data.DataType.CHAR, Property = "_ownerName")]
	public class BoardMeetingState : CoreDataObjectContainerDataSourceBased<amvotemtgstate>
	{
		/// <summary>
		/// Starts empty, so OwnerName is not null unless it is set to null explicitly.
		/// </summary>
		private string _ownerName = string.Empty;
		
		public BoardMeetingState()
		{
		}
		
		public BoardMeetingState (amvotemtgstate meetingState)
		{
		    dataObject = meetingState;
		}
		
		public BoardMeetingState(amvotemtgstate meetingState, useraccount userAccount)
		{
		    dataObject = meetingState;
			// With no account the name stays empty; otherwise realname is used, and username is
			// used when realname is null or empty.
			if (userAccount != null)
				_ownerName = StringUtils.IsNotNullOrEmpty(userAccount.realname) ? userAccount.realname : userAccount.username;
		}

		#region Properties
		public long Id
		{
			get { return dataObject.amvotemtgstatenum; }
			set	{ dataObject.amvotemtgstatenum = value; }

		}

		public long MeetingId
		{
			get { return dataObject.ammeetingnum; }
			set { dataObject.ammeetingnum = value; }
		}

		public long MeetingState
		{
			get { return dataObject.meetingstate; }
			set { dataObject.meetingstate = value; }
		}

		public long OwnerId
		{
			get { return dataObject.ownernum; }
			set { dataObject.ownernum = value; }
		}

		public long AgendaItemSpeakerId
		{
			get { return dataObject.amaispeakernum; }
			set { dataObject.amaispeakernum = value; }
		}

		public long Flags
		{
			get { return dataObject.flags; }
			set { dataObject.flags = value; }
		}

		public string OwnerName
		{
			get { return _ownerName; }
			set { _ownerName = value; }
		}
		
		public bool HasOwner
		{
			// Any id of 0 or below counts as no owner.
			get { return OwnerId > 0; }
		}
		#endregion Properties

		#region Public methods
		/// <summary>
		/// Returns Id read from the object after AddMeetingState, not a value returned by the call.
		/// </summary>
		public static long Add(Session session, BoardMeetingState meetingState)
		{
			BoardMeetingDataAccess db = new BoardMeetingDataAccess(session);
			db.AddMeetingState(meetingState);
            return meetingState.Id;
		}

		public static bool UpdateOwnerId(Session session, long meetingId, long newOwnerUserId)
		{
			// Passes 0 as fromOwnerUserId to the four-argument overload.
			return UpdateOwnerId(session, meetingId, newOwnerUserId, 0);
		}

		public static bool UpdateOwnerId(Session session, long meetingId, long newOwnerUserId, long fromOwnerUserId)
		{
			BoardMeetingDataAccess db = new BoardMeetingDataAccess(session);
			// Hands all three ids to UpdateMeetingOwnerId and returns its bool.
			return db.UpdateMeetingOwnerId(meetingId, newOwnerUserId, fromOwnerUserId);
		}

		public static void ClearMeetingOwnerForUser(Session session, long meetingId, long fromOwnerUserId)
		{
			// Sets the new owner to 0 for the given previous owner and discards the bool result.
			UpdateOwnerId(session, meetingId, 0, fromOwnerUserId);
		}

		public static void UpdateMeetingState(Session session, long meetingId, MeetingState state)
		{
			BoardMeetingDataAccess db = new BoardMeetingDataAccess(session);
			// The MeetingState enum is stored as its int value.
			db.UpdateMeetingState(meetingId, (int)state);
		}

		public static void DeleteByMeetingId(Session session, long meetingId)
		{
			BoardMeetingDataAccess db = new BoardMeetingDataAccess(session);
			db.DeleteMeetingState(meetingId);
		}

		public static BoardMeetingState GetMeetingState(Session session, long meetingId)
		{
			BoardMeetingDataAccess db = new BoardMeetingDataAccess(session);
			return db.GetMeetingState(meetingId);
		}

		#endregion Public methods

	}
}
