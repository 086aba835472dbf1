/*
 * Typed list of meeting-attendee links with one static helper that applies a member link to many
 * meetings.
 */
using Meldanix.Data.Legacy;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class MeetingXMemberList : DataObjectList<MeetingXMember>
    {
        #region ~ Constructors ~
        public MeetingXMemberList()
        {
        }
        #endregion
        #region ~ Methods ~
        public static void Update(Session session, MeetingXMember meetingXMember, List<long> meetingIDs)
        {
            // The whole id list goes to the data layer in one call rather than being looped here.
            MinutesDataAccess db = new MinutesDataAccess(session);
            db.UpdateManyAttendeesInMeeting(meetingXMember, meetingIDs);
        }
        #endregion
    }
}
