/*
 * Represents the link between a meeting and a media record, with an event point number and an
 * ordering value, all stored in the wrapped record. Static helpers each create a fresh
 * MinutesDataAccess on the given session and hand off to it: inserting a new link, fetching the
 * link for a meeting, and calling its live and on-demand increment operations.
 */
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class MeetingXMedia : CoreDataObjectContainerSessionBased<ammtgxmpmedia>
    {
        #region ~ Public Methods ~
        public MeetingXMedia()
        {
        }

        public MeetingXMedia(Session session)
        {
            this._session = session;
        }

        public MeetingXMedia(Session session, ammtgxmpmedia dataObject)
        {
            this._session = session;
            this.dataObject = dataObject;
        }
        #endregion
        #region Member Variables
        private Session _session;
        #endregion
        #region ~ Properties ~
        public long MeetingID
        {
            get { return this.dataObject.ammeetingnum; }
            set { this.dataObject.ammeetingnum = value; }
        }

        public long MediaID
        {
            get { return this.dataObject.mpmedianum; }
            set { this.dataObject.mpmedianum = value; }
        }

        public long EventPointID
        {
            get { return this.dataObject.mpeventpointnum; }
            set { this.dataObject.mpeventpointnum = value; }
        }

        /// <summary>
        /// Sequence is backed by the itemorder column rather than a seqnum column.
        /// </summary>
        public long Sequence
        {
            get { return this.dataObject.itemorder; }
            set { this.dataObject.itemorder = value; }
        }
        #endregion
        #region ~ Methods ~
        /// <summary>
        /// Builds the link with the given meeting, media and order and always event point 0, then
        /// inserts it. Example: (session, 12, 40, 1) inserts meeting 12, media 40, order 1, event
        /// point 0.
        /// </summary>
        public static void LinkMeetingToMedia(Session session, long meetingID, long mediaID, long itemOrder)
        {
            MeetingXMedia xMeetingToMedia = new MeetingXMedia(session);
            xMeetingToMedia.MeetingID = meetingID;
            xMeetingToMedia.MediaID = mediaID;
            xMeetingToMedia.Sequence = itemOrder;
            xMeetingToMedia.EventPointID = (long)0;
            MinutesDataAccess db = new MinutesDataAccess(session);
            db.InsertMeetingXMedia(xMeetingToMedia);
        }

        /// <summary>
        /// Retrieves the specified meeting to medium.
        /// </summary>
        /// <param name="meetingID">The meeting id.</param>
        /// <returns>The matching meeting to medium.</returns>
        public static MeetingXMedia GetMeetingXMedia(Session session, long meetingID)
        {
            // The return type is a single link for the meeting id, not a list.
            MinutesDataAccess db = new MinutesDataAccess(session);
            return db.GetMeetingXMedia(meetingID);
        }

        /// <summary>
        /// This one is keyed by meeting id, while IncrementVODInstance below is keyed by media id.
        /// </summary>
        public static void IncrementLiveInstance(Session session, long meetingId)
        {
            MinutesDataAccess db = new MinutesDataAccess(session);
            db.IncrementLiveInstance(meetingId);
        }

        public static void IncrementVODInstance(Session session, long mediaId)
        {
            MinutesDataAccess db = new MinutesDataAccess(session);
            db.IncrementVODInstance(mediaId);
        }
        #endregion
    }
}
