using System.Collections.Generic;
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    /// <summary>
    /// One attendee of one meeting, with role, status, flags and sequence.
    /// </summary>
    public class MeetingXMember : DataObjectContainer<ammeetingxmember>
    {
        #region ~ Properties ~
        public long MeetingID
        {
            get { return this.dataObject.ammeetingnum; }
            set { this.dataObject.ammeetingnum = value; }
        }

        public long MemberID
        {
            get { return this.dataObject.ammembernum; }
            set { this.dataObject.ammembernum = value; }
        }

        public long RoleID
        {
            get { return this.dataObject.amrolenum; }
            set { this.dataObject.amrolenum = value; }

        }

        public long Flags
        {
            get { return this.dataObject.flags; }
            set { this.dataObject.flags = value; }
        }

        public long Status
        {
            get { return dataObject.status; }
            set { dataObject.status = value; }
        }

        public long Sequence
        {
            get { return this.dataObject.seqnum; }
            set { this.dataObject.seqnum = value; }
        }
        #endregion

        #region ~ Constructors ~
        public MeetingXMember()
        {
        }

        public MeetingXMember(ammeetingxmember meetingXMember)
        {
            dataObject = meetingXMember;
        }
        #endregion

        #region ~ Methods ~
        /// <summary>
        /// Adds an attendee to a meeting.
        /// </summary>
        public static void Add(Session session, MeetingXMember meetingXMember)
        {
            MinutesDataAccess db = new MinutesDataAccess(session);
            db.AddAttendeeToMeeting(meetingXMember);
        }

        /// <summary>
        /// Updates an attendee of a meeting.
        /// </summary>
        public static void Update(Session session, MeetingXMember meetingXMember)
        {
            MinutesDataAccess db = new MinutesDataAccess(session);
            db.UpdateAttendeeInMeeting(meetingXMember);
        }

        /// <summary>
        /// Updates the role of each of the given meeting attendees.
        /// </summary>
        public static void UpdateRoleChange(Session session, List<MeetingXMember> members)
        {
            MinutesDataAccess db = new MinutesDataAccess(session);
            foreach (MeetingXMember member in members)
            {
                db.UpdateMeetingAttendeeRole(member.MeetingID, member.MemberID, member.RoleID);
            }
        }

        /// <summary>
        /// Updates the sequence of each of the given meeting attendees.
        /// </summary>
        public static void UpdateSequenceChange(Session session, List<MeetingXMember> members)
        {
            MinutesDataAccess db = new MinutesDataAccess(session);
            foreach (MeetingXMember member in members)
            {
                db.UpdateMeetingAttendeeSequence(member.MeetingID, member.MemberID, member.Sequence);
            }
        }

        /// <summary>
        /// Updates the status of each of the given meeting attendees.
        /// </summary>
        public static void UpdateStatusChange(Session session, List<MeetingXMember> members)
        {
            MinutesDataAccess db = new MinutesDataAccess(session);
            foreach (MeetingXMember member in members)
            {
                db.UpdateMeetingAttendeeStatus(member.MeetingID, member.MemberID, member.Status);
            }
        }

        /// <summary>
        /// Removes the given members from a meeting.
        /// </summary>
        public static void DeleteList(Session session, long meetingId, List<long> memberIds)
        {
            MinutesDataAccess db = new MinutesDataAccess(session);
            db.DeleteAttendeesFromMeeting(meetingId, memberIds);
        }

        /// <summary>
        /// Removes an attendee from a meeting.
        /// </summary>
        public static void Delete(Session session, MeetingXMember meetingXMember)
        {
            MinutesDataAccess db = new MinutesDataAccess(session);
            db.DeleteAttendeeFromMeeting(meetingXMember);
        }

        /// <summary>
        /// Adds the member to the meeting or updates it if it is already there.
        /// </summary>
        public static void Upsert(Session session, MeetingXMember meetingXMember)
        {
            MinutesDataAccess db = new MinutesDataAccess(session);
            db.UpsertMemberInMeeting(meetingXMember);
        }
        #endregion
    }
}
