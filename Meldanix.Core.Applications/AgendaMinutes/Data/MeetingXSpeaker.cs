/*
 * Internal wrapper over a meeting-speaker record holding the speaker's remaining and elapsed time
 * and notes for one meeting. Static Add, Update and Delete each build a fresh MinutesDataAccess on
 * the given session and pass the whole object to it, so callers set the meeting and speaker IDs on
 * the object before calling.
 */
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    internal class MeetingXSpeaker : DataObjectContainer<ammeetxspeaker>
    {
        #region ~ Properties ~
        public long MeetingID
        {
            get { return this.dataObject.ammeetingnum; }
            set { this.dataObject.ammeetingnum = value; }
        }

        public long SpeakerID
        {
            get { return this.dataObject.amspeakernum; }
            set { this.dataObject.amspeakernum = value; }
        }

        /// <summary>
        /// Time values pass through as the stored longs; no unit conversion is applied here.
        /// </summary>
        public long RemainingTime
        {
            get { return this.dataObject.amremainingtime; }
            set { this.dataObject.amremainingtime = value; }
        }

        public long ElapsedTime
        {
            get { return this.dataObject.amelapsedtime; }
            set { this.dataObject.amelapsedtime = value; }
        }

        public string SpeakerNotes
        {
            get { return this.dataObject.amspeakernotes; }
            set { this.dataObject.amspeakernotes = value; }
        }
        #endregion

        #region ~ Constructors ~
        public MeetingXSpeaker()
        {
        }

        public MeetingXSpeaker(ammeetxspeaker meetXSpeaker)
        {
            // The given record becomes the backing object, so the properties expose its current
            // column values.
            dataObject = meetXSpeaker;
        }
        #endregion

        #region ~ Methods ~
        /// <summary>
        /// Adds a speaker to a meeting.
        /// </summary>
        public static void Add(Session session, MeetingXSpeaker meetXSpeaker)
        {
            MinutesDataAccess db = new MinutesDataAccess(session);
            db.AddSpeakerToMeeting(meetXSpeaker);
        }

        /// <summary>
        /// Updates a speaker of a meeting.
        /// </summary>
        public static void Update(Session session, MeetingXSpeaker meetXSpeaker)
        {
            MinutesDataAccess db = new MinutesDataAccess(session);
            db.UpdateSpeakerInMeeting(meetXSpeaker);
        }

        /// <summary>
        /// Removes a speaker from a meeting.
        /// </summary>
        public static void Delete(Session session, MeetingXSpeaker meetXSpeaker)
        {
            MinutesDataAccess db = new MinutesDataAccess(session);
            db.DeleteSpeakerFromMeeting(meetXSpeaker);
        }
        #endregion
    }
}
