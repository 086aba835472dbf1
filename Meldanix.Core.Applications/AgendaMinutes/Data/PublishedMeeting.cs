/*
 * Extends Meeting with what the public side needs: a display name for the meeting type, the type's
 * publish flags, availability switches set by callers, a list of published documents and media
 * info. The session constructor uses the type's display name when there is one and stores
 * publishflags, and every Is...Publishable property tests one PublishTypeFlags bit against that
 * stored value. The static methods read public access options from the session cache and pass
 * them, along with the request arguments, to PublicDataAccess.
 */
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Common;
using Meldanix.Common.Core.AgendaMinutes;
using Meldanix.Data.Legacy;
using Meldanix.Public;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class PublishedMeeting : Meeting
    {
        /// <summary>
        /// Only the session constructor sets this, and the other constructors leave it at 0.
        /// </summary>
        private readonly long _meetingTypePublishFlags;

        /// <summary>
        /// Created empty with the object, and the getter-only property can't be reassigned, so
        /// callers fill this one list.
        /// </summary>
        public PublishedDocumentList Documents { get; } = new PublishedDocumentList();

        public PublishedMeeting()
        {
        }

        public PublishedMeeting(Element meetingElm)
            : base(meetingElm)
        {
        }

        public PublishedMeeting(Session session, ammeeting meeting, ammeetingtype meetingType)
            : base(session, meeting, meetingType)
        {
            // A null or empty amdisplayname falls back to ammeetingtypename, so a display name of
            // "" with a type name of "Council" gives "Council".
            if (meetingType.amdisplayname.IsNotNullOrEmpty())
            {
                PublishedMeetingTypeName = meetingType.amdisplayname;
            }
            else
            {
                PublishedMeetingTypeName = meetingType.ammeetingtypename;
            }
            _meetingTypePublishFlags = meetingType.publishflags;
        }

        /// <summary>
        /// These are set by callers and are not derived from the publish flags. LatestPublishType
        /// reads the minutes and summary switches.
        /// </summary>
        public bool IsAgendaAvailable { get; set; }
        public bool IsSummaryAvailable { get; set; }
        public bool IsMinutesAvailable { get; set; }
        public bool IsAgendaPacketAvailable { get; set; }
        public bool IsMinutesPacketAvailable { get; set; }

        public bool IsMeetingPublishable
        { 
            get
            {
                return FlagUtility.IsFlagSet(_meetingTypePublishFlags, PublishTypeFlags.Meeting);
            }
        }
        public bool IsAgendaPublishable
        { 
            get
            {
                return FlagUtility.IsFlagSet(_meetingTypePublishFlags, PublishTypeFlags.Agenda);
            }
        }
        public bool IsSummaryPublishable
        { 
            get
            {
                return FlagUtility.IsFlagSet(_meetingTypePublishFlags, PublishTypeFlags.Summary);
            }
        }
        public bool IsMinutesPublishable
        { 
            get
            {
                return FlagUtility.IsFlagSet(_meetingTypePublishFlags, PublishTypeFlags.Minutes);
            }
        }
        public bool IsAgendaPacketPublishable
        { 
            get
            {
                return FlagUtility.IsFlagSet(_meetingTypePublishFlags, PublishTypeFlags.AgendaPacket);
            }
        }
        public bool IsMinutesPacketPublishable
        { 
            get
            {
                return FlagUtility.IsFlagSet(_meetingTypePublishFlags, PublishTypeFlags.MinutesPacket);
            }
        }
        /// <summary>
        /// Minutes takes precedence over summary, so with IsMinutesAvailable true the result is
        /// Minutes even if IsSummaryAvailable is also true. With both false the result is Meeting,
        /// whatever IsAgendaAvailable says.
        /// </summary>
        public PublishType LatestPublishType
        {
            get
            {
                return IsMinutesAvailable ? PublishType.Minutes : IsSummaryAvailable ? PublishType.Summary : PublishType.Meeting;
            }
        }

        public PublicMediaInfo Media { get; set; }

        /// <summary>
        /// This is getter-only, so it stays null after the Element constructor and the
        /// parameterless one.
        /// </summary>
        public string PublishedMeetingTypeName { get; }

        /// <summary>
        /// errorCode and warningCode are filled by PublicDataAccess.GetMeetingList, and this method
        /// sets neither itself.
        /// </summary>
        public static PublishedMeetingList GetPublishedMeetingList(Session session, string meetingTypeIds, System.DateTime startDate, System.DateTime endDate, out string errorCode, out string warningCode, string requestingClientIP)
        {
            var dataAccess = new PublicDataAccess(session);
            AgendaPublicAccessOptions accessOptions = AgendaPublicAccessOptions.GetAgendaPublicAccessOptionsFromCache(session);
            return dataAccess.GetMeetingList(meetingTypeIds, startDate, endDate, accessOptions, out errorCode, out warningCode, requestingClientIP);

        }

        public static PublishedMeeting GetPublishedMeeting(Session session, long meetingId, string requestingClientIP, PublishType agendaDocumentType)
        {
            var dataAccess = new PublicDataAccess(session);
            AgendaPublicAccessOptions accessOptions = AgendaPublicAccessOptions.GetAgendaPublicAccessOptionsFromCache(session);
            return dataAccess.GetMeeting(meetingId, accessOptions, requestingClientIP);
        }

        /// <summary>
        /// The arguments reach ExecuteMeetingSearch in a different order than they are declared
        /// here, with searchTerm first and errorCode placed before accessOptions.
        /// </summary>
        public static PublishedMeetingList ExecuteSearch(Session session, string meetingTypeId, System.DateTime startDate, System.DateTime endDate, string searchTerm, out string errorCode, out string warningCode, string requestingClientIP)
        {
            var dataAccess = new PublicDataAccess(session);
            AgendaPublicAccessOptions accessOptions = AgendaPublicAccessOptions.GetAgendaPublicAccessOptionsFromCache(session);
            return dataAccess.ExecuteMeetingSearch(searchTerm, startDate, endDate, meetingTypeId, out errorCode, accessOptions, out warningCode, requestingClientIP);
        }
    }
}
