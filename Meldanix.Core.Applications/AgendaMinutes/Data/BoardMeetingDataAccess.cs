/*
 * Reads and writes meeting vote-state rows, meeting-type permissions and user existence checks for
 * board meetings. Most statements are built once as static parameterized queries, and each Execute
 * call fills their Value placeholders in the order they appear. GetMeetingState is the exception
 * and builds its join query on every call. Each method opens its own data operation through
 * NewDataOperation, so calls are independent and nothing is batched. The owner update acts as a
 * conditional claim: it changes the owner only when the row still holds the expected owner or
 * none, and the returned boolean tells the caller whether the claim succeeded.
 */
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Common.Core.Minutes.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
	public class BoardMeetingDataAccess : DataAccessBase
	{
		/// <summary>
		/// Filled with an InClauseList of group IDs, so one query returns the security rows for
		/// every group the user belongs to.
		/// </summary>
		private static IQuery _currentUserSecurityListQuery = Select.From<amsecurity>()
			.Where.Column(amsecurity.Columns.USERGROUPNUM).In.Values
			.EndQuery;

		private static IQuery _userMeetingOwnerQuery = Select.From<amvotemtgstate>()
			.Where.Column(amvotemtgstate.Columns.AMMEETINGNUM).Equals.Value
			.EndQuery;

		private static IQuery _validUserQuery = Select.From<useraccount>()
			.Where.Column(useraccount.Columns.USERNUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// Placeholders in order: new owner, meeting ID, expected current owner. The scope matches
		/// only rows still held by the expected owner or unowned (owner 0), so two users claiming
		/// the same meeting cannot both succeed.
		/// </summary>
		private static IModifierQuery<amvotemtgstate> _updateMeetingOwnerIdQuery = Meldanix.Data.Update<amvotemtgstate>.Set
			.Column(amvotemtgstate.Columns.OWNERNUM).Equals.Value
			.Where
			.Column(amvotemtgstate.Columns.AMMEETINGNUM).Equals.Value
			.And
			.BeginScope
			.Column(amvotemtgstate.Columns.OWNERNUM).Equals.Value
			.Or
			.Column(amvotemtgstate.Columns.OWNERNUM).Equals.ConstantValue(0)
			.EndScope
			.EndQuery;

		private static IModifierQuery<amvotemtgstate> _updateMeetingStateQuery = Meldanix.Data.Update<amvotemtgstate>.Set
			.Column(amvotemtgstate.Columns.MEETINGSTATE).Equals.Value
			.Where
			.Column(amvotemtgstate.Columns.AMMEETINGNUM).Equals.Value
			.EndQuery;

		private static IModifierQuery<amvotemtgstate> _updateMeetingFlagsQuery = Meldanix.Data.Update<amvotemtgstate>.Set
			.Column(amvotemtgstate.Columns.FLAGS).Equals.Value
			.Where
			.Column(amvotemtgstate.Columns.AMMEETINGNUM).Equals.Value
			.EndQuery;

		private static IModifierQuery<amvotemtgstate> _deleteMeetingStateQuery = Meldanix.Data.Delete<amvotemtgstate>
			.Where.Column(amvotemtgstate.Columns.AMMEETINGNUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// Set only by the Session constructor; GetUserSecurityList reads it, so that method needs
		/// an instance built from a Session.
		/// </summary>
		private readonly Session _session;

		public BoardMeetingDataAccess(Session session) : base(session.DataSourceName)
		{
			_session = session;
		}

		public BoardMeetingDataAccess(string dataSourceName) : base(dataSourceName)
		{
		}

		public UserMeetingPermissionList GetUserSecurityList(long userID)
		{
			UserMeetingPermissionList securityList = new UserMeetingPermissionList();
			IEnumerable<long> groupIDs = User.FromID(_session.DataSourceName, userID).GetUserGroups().Convert<UserGroup, long>((g) => g.ID);
			var reader = _currentUserSecurityListQuery.ExecuteList<amsecurity>(NewDataOperation(), new InClauseList(groupIDs));
			foreach (amsecurity security in reader)
			{
				//first try to find the existing security
				UserMeetingPermission existingSecurity = securityList.Find(s => s.MeetingTypeID == security.ammeetingtypenum);
				if (existingSecurity != null)
				{
					// Several groups can grant the same meeting type, so their privileges are
					// OR-ed into one entry; rows granting 1 and 4 for type 5 give one entry for
					// type 5 with privileges 5.
					existingSecurity.Privileges = existingSecurity.Privileges | (MeetingTypePrivileges)security.amprivileges;
				}
				else
				{
					//this is the first we've seen this needs added
					existingSecurity = new UserMeetingPermission
					{
						MeetingTypeID = security.ammeetingtypenum,
						Privileges = (MeetingTypePrivileges)security.amprivileges
					};
					securityList.Add(existingSecurity);
				}
			}
			return securityList;
		}


		public bool IsUserMeetingOwner(long userId, long meetingId)
		{
			amvotemtgstate voteState = _userMeetingOwnerQuery.Execute<amvotemtgstate>(NewDataOperation(), meetingId);
			// No state row for the meeting means no owner, so the result is false rather than an
			// error.
			return (voteState != null) && (voteState.ownernum == userId);
		}

		public bool IsValidUser(long userId)
		{
			var validUser = _validUserQuery.Execute<useraccount>(NewDataOperation(), userId);
			return ((validUser != null) && validUser.usernum == userId);
		}

		public void AddMeetingState(BoardMeetingState meetingState)
		{
			Insert<BoardMeetingState>(meetingState);
		}

		public bool UpdateMeetingOwnerId(long meetingId, long newOwnerUserId, long fromOwnerUserId)
		{
			// Argument order must match the placeholder order in _updateMeetingOwnerIdQuery;
			// exactly one changed row means the claim took effect, while zero means another owner
			// holds it or the meeting has no state row.
			long count = _updateMeetingOwnerIdQuery.Execute(NewDataOperation(), newOwnerUserId, meetingId, fromOwnerUserId);

			return (count == 1);
		}

		public void UpdateMeetingState(long meetingId, long state)
		{
			_updateMeetingStateQuery.Execute(NewDataOperation(), state, meetingId);
		}

		public bool UpdateMeetingFlags(long meetingId, long flags)
		{
			long count = _updateMeetingFlagsQuery.Execute(NewDataOperation(), flags, meetingId);

			return (count == 1);
		}

		public BoardMeetingState GetMeetingState(long meetingId)
		{
			// The left outer join keeps the state row even when the owner number matches no user
			// account, such as owner 0; in that case the useraccount part is null.
			IQuery query = Select
				.Columns(amvotemtgstate.Columns.All, useraccount.Columns.All)
				.From<amvotemtgstate>()
				.LeftOuterJoin<useraccount>().On
				.Column(amvotemtgstate.Columns.OWNERNUM).Equals.Column(useraccount.Columns.USERNUM)
				.Where
				.Column(amvotemtgstate.Columns.AMMEETINGNUM).Equals.Value
				.EndQuery;

			AggregateDataObject obj = query.Execute(NewDataOperation(), meetingId);
			if ((obj != null) && (obj.GetDataObject<amvotemtgstate>() != null))
			{
				return new BoardMeetingState(obj.GetDataObject<amvotemtgstate>(), obj.GetDataObject<useraccount>());
			}
			else
			{
				return null;
			}
		}

		public void DeleteMeetingState(long meetingId)
		{
			_deleteMeetingStateQuery.Execute(NewDataOperation(), meetingId);
		}
	}
}
