using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types.Emit;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    /// <summary>
    /// A member plus role, status and sequence from a meeting link; the virtual columns fill these
    /// from a joined query and default to 0 when the join gives none.
    /// </summary>
    [VirtualColumn("amrolenum", Meldanix.Data.DataType.Int32, 0, Property =  "_roleNumber")]
    [VirtualColumn("status", Meldanix.Data.DataType.Int32, 0, Property = "_status")]
    [VirtualColumn("seqnum", Meldanix.Data.DataType.Int32, 0, Property = "_sequenceNumber")]
    public class Member : CoreDataObjectContainerSessionBased<ammember>
    {
        #region ~ Member variables ~
        private long _roleNumber;
        private long _status;
        private long _sequenceNumber;
        #endregion
        #region ~ Properties ~
        public long ID
        {
            get { return this.dataObject.ammembernum; }
            set { this.dataObject.ammembernum = value; }
        }

        public string FirstName
        {
            get { return this.dataObject.firstname; }
            set { this.dataObject.firstname = value; }
        }

        public string LastName
        {
            get { return this.dataObject.lastname; }
            set { this.dataObject.lastname = value; }
        }

        public string MiddleName
        {
            get { return this.dataObject.middlename; }
            set { this.dataObject.middlename = value; }
        }

        public string Title
        {
            get { return this.dataObject.membertitle; }
            set { this.dataObject.membertitle = value; }
        }

        public string PreFix
        {
            get { return this.dataObject.memberprefix; }
            set { this.dataObject.memberprefix = value; }
        }

        public long PrimaryContact
        {
            get { return this.dataObject.primarycontact; }
            set { this.dataObject.primarycontact = value; }
        }

        public long UserNumber
        {
            get { return this.dataObject.usernum; }
            set { this.dataObject.usernum = value; }
        }

        /// <summary>
        /// Held in this object only; saving the member does not store role, status or sequence.
        /// </summary>
        public long RoleNumber
        {
            get { return _roleNumber; }
            set { _roleNumber = value; }
        }

        public long Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public long SequenceNumber
        {
            get { return _sequenceNumber; }
            set { _sequenceNumber = value; }
        }
        #endregion

        #region ~ Constructors ~
        public Member()
        {
        }

        /// <summary>
        /// Copies role, status and sequence from the link as values, so later edits to the link do
        /// not show here.
        /// </summary>
        public Member(Session session, ammember member, ammeetingxmember meetingMemberXref)
        {
            this.Session = session;
            this.dataObject = member;
            this.RoleNumber = meetingMemberXref.amrolenum;
            this.Status = meetingMemberXref.status;
            this.SequenceNumber = meetingMemberXref.seqnum;
        }
        #endregion

        #region ~ Methods ~
        /// <summary>
        /// Gets the list of meeting members.
        /// </summary>
        /// <param name="session">The session being used to get the members</param>
        /// <returns>A MeetingMemberList containing members</returns>
        public static MeetingMemberList GetMemberList(Session session)
        {
            MinutesDataAccess db = new MinutesDataAccess(session);
            return db.GetMemberList();

        }

        /// <summary>
        /// Gets a list of the meeting members for a specified meeting
        /// </summary>
        /// <param name="session">The session being used to get the members</param>
        /// <param name="meetingID">the meeting ID</param>
        /// <returns>A list of members</returns>
        public static MeetingMemberList GetMemberList(Session session, long meetingID)
        {
            MinutesDataAccess db = new MinutesDataAccess(session);
            return db.GetMemberList(meetingID);
        }

        /// <summary>
        /// Gets a list of the members which are linked to users
        /// </summary>
        /// <param name="session">The session being used to get the members</param>
        /// <returns>A member list containing members</returns>
        public static MeetingMemberList GetMembersLinkedToUsersList(Session session)
        {
            DataAccess db = new DataAccess(session);
            return db.GetMembersLinkedToUsersList();
        }

        /// <summary>
        /// Adds an attendee to the list of available attendees.
        /// </summary>
        /// <param name="member">The meeting attendee to add.</param>
        public static void Add(Session session, Member member)
        {
            MinutesDataAccess db = new MinutesDataAccess(session);
            db.AddAttendee(member);
        }

        /// <summary>
        /// Updates the specified meeting attendee.
        /// </summary>
        /// <param name="member">The meeting attendee to update.</param>
        public static void Update(Session session, Member member)
        {
            MinutesDataAccess db = new MinutesDataAccess(session);
            db.UpdateAttendee(member);
        }

        /// <summary>
        /// Deletes the specified meeting attendee.
        /// </summary>
        /// <param name="member">The meeting attendee to delete.</param>
        public static void Delete(Session session, Member member)
        {
            MinutesDataAccess db = new MinutesDataAccess(session);
            db.DeleteAttendee(member);
        }
        #endregion
    }
}
