using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Core.Applications.AgendaMinutes.Data;
using Meldanix.Core.Media.Data;
using Meeting = Meldanix.Core.Applications.AgendaMinutes.Data.Meeting;
using MediaType = Meldanix.Core.Applications.AgendaMinutes.Data.MediaType;

namespace Meldanix.Core.Applications.AgendaMinutes.Services 
{
    public class AgendaMedia
    {
        private readonly Session _session;

        /// <summary>
        /// Initializes a new instance of the <see cref="AgendaMedia"/> class.
        /// </summary>
        /// <param name="session">The agenda session.</param>
        public AgendaMedia(Session session)
        {
            _session = session;
        }

        //
        //Add the meeting/media mapping for the given media identifier
        public void LinkMeetingToMedia(long meetingID, string mediaIdentifier, long itemOrder)
        {
            // The media identifier is turned into the media item's numeric ID before the link row
            // is written.
            MediaItem mediaItem = MediaItem.GetMediaItem(_session.DataSourceName, mediaIdentifier);
            MeetingXMedia.LinkMeetingToMedia(_session, meetingID, mediaItem.ID, itemOrder);
        }
        
        //
        //Retrieves the associated media ID for the meeting. If no media is associated with the meeting then it returns 0
        public long GetMediaIDForMeeting(long meetingID)
        {
            // A result of 0 means that no media is linked to the meeting.
            long mediaID = 0;
            MeetingXMedia meetingMedia = MeetingXMedia.GetMeetingXMedia(_session, meetingID);
            if (meetingMedia != null)
            {
                mediaID = meetingMedia.MediaID;
            }
            return mediaID;
        }

        public static string GetMediaIdentifierForMeeting(Session session, long meetingID)
        {
            // An empty string means that no media is linked to the meeting.
            string mediaIdentifier = string.Empty;
            MeetingXMedia meetingMedia = MeetingXMedia.GetMeetingXMedia(session, meetingID);
            if (meetingMedia != null)
            {
                mediaIdentifier = MediaItem.GetMediaItem(session.DataSourceName, meetingMedia.MediaID).MediaIdentifier;
            }
            return mediaIdentifier;
        }

        //
        // removes the recording flag from the meeting
        public void ResetMeetingRecordingType(long meetingID)
        {
            Meeting meeting = Meeting.GetMeeting(_session, meetingID);
            if (meeting != null)
            {
                // Only the IsRecording bit is cleared and every other flag is kept. A meeting that
                // cannot be found is silently ignored.
                long flags = meeting.Flags & ~(long)MeetingFlags.IsRecording;
                Meeting.UpdateMeetingFlags(_session, meetingID, flags);
            }
        }

        //
        // Get the media document type for the current meeting
        public static long GetMediaDocumentTypeForMeeting(Session session, long meetingID)
        {
            // A result of 0 means that no media type was found for the meeting.
            long docTypeID = 0;
            MeetingDataAccess meetingDataAccess = new MeetingDataAccess(session);
            MediaType mediaType = meetingDataAccess.GetMediaDocumentTypeForMeeting(meetingID);
            if (mediaType != null)
            {
                docTypeID = mediaType.MediaDocumentTypeID;
            }
            return docTypeID;
        }

        //
        // Gets the media publish server for the given media
        public static MediaPublisherServer GetMediaPublisherServer(Session session, long meetingID, string mediaID)
        {
            MeetingDataAccess meetingDataAccess = new MeetingDataAccess(session);
            // The new instance is replaced right away by the data access result, so what the
            // caller receives is whatever that call returns.
            MediaPublisherServer publisherServer = new MediaPublisherServer();
            publisherServer = meetingDataAccess.GetMediaPublishServer(mediaID);
            return publisherServer;
        }

        /// <summary>
        /// Gets the meeting media list.
        /// </summary>
        /// <returns></returns>
        public PubAccessMeetingMediaList GetMeetingMediaList()
        {
            MeetingMedia meetingMedia = new MeetingMedia(_session);
            return meetingMedia.GetMeetingMediaList();
        }
    }
}
