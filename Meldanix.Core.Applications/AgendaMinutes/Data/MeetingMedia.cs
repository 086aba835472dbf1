using System;
using System.Linq;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types.Emit;
using System.Data.SqlClient;
using Meldanix.Applications.AgendaMinutes.Common;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    /// <summary>
    /// Public value class that contains both the data objects and values needed from meeting and active media tables 
    /// for a full representation of the Meeting Media combination.
    /// This represents all of the mediastreams for a given meeting.
    /// </summary>
    [ElementClass]
    [VirtualColumn("ammeetingname", Meldanix.Data.DataType.String, Property = "_meetingName")]
    [VirtualColumn("ammeetingtime", Meldanix.Data.DataType.DateTime, Property = "_meetingDate")]
    [VirtualColumn("mpmediaid", Meldanix.Data.DataType.String, Property = "_streamName")]
    public class MeetingMedia : CoreDataObjectContainerSessionBased<ammtgxmpmedia>, Meldanix.Applications.Minutes.Common.IMeetingMedia
    {
        #region ~ Member Variables ~
        private string _meetingName;
        private DateTime _meetingDate;
        private string _streamName;
        /// <summary>
        /// Only the session constructors set this; an object made with the empty constructor has no
        /// session for GetMeetingMediaList.
        /// </summary>
        private Session _session;
        #endregion
        #region ~ Constructors ~

        /// <summary>
        /// Create an empty object.
        /// </summary>
        public MeetingMedia()
        {
        }

        /// <summary>
        /// Constructs a single <see cref="MeetingMedia"/> object.
        /// </summary>
        /// <param name="session">A <see cref="Session"/> to the server.</param>
        public MeetingMedia(Session session)
        {
            _session = session;
        }


        /// <summary>
        /// Constructs a single <see cref="MeetingMedia"/> object.
        /// </summary>
        /// <param name="session">A <see cref="Session"/> to the server.</param>
        /// <param name="meetingXMediaDataObject">A <see cref="ammtgxmpmedia"/> data object.</param>
        /// <param name="meetingDataObject">A <see cref="ammeeting"/> data object.</param>
        /// <param name="mediaDataObject">A <see cref="mppublishstate"/> data object.</param>
        public MeetingMedia(Session session, ammtgxmpmedia meetingXMediaDataObject, ammeeting meetingDataObject, mppublishstate mediaDataObject)
        {
            // Name, date and stream are copied as values when the object is built, so later
            // changes to the meeting or media records are not reflected here.
            this.dataObject = meetingXMediaDataObject;
            this._meetingName = meetingDataObject.ammeetingname;
            this._meetingDate = meetingDataObject.ammeetingtime;
            this._streamName = mediaDataObject.mppublishstreamname;
            this._session = session;
        }
        #endregion
        #region ~ Properties ~
        /// <summary>
        /// The Meeting Id.
        /// </summary>
        public long MeetingID
        {
            get { return this.dataObject.ammeetingnum; }
            set { this.dataObject.ammeetingnum = value; }
        }

        /// <summary>
        /// The media id.
        /// </summary>
        public long MediaID
        {
            get { return this.dataObject.mpmedianum; }
            set { this.dataObject.mpmedianum = value; }
        }

        /// <summary>
        /// The meeting name.
        /// </summary>
        public string MeetingName
        {
            get { return this._meetingName; }
            set { this._meetingName = value; }
        }

        /// <summary>
        /// The meeting date.
        /// </summary>
        public DateTime MeetingDate
        {
            get { return this._meetingDate; }
            set { this._meetingDate = value; }
        }

        /// <summary>
        /// The stream name.
        /// </summary>
        public string StreamName
        {
            get { return this._streamName; }
            set { this._streamName = value; }
        }

        /// <summary>
        /// The media identifier of the meeting's recording, as the minutes client is given it.
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// The media publisher server of the recording: its id, address and display name (alias).
        /// </summary>
        public long PublisherServerID { get; set; }
        public string PublisherServerAddress { get; set; }
        public string PublisherServerAlias { get; set; }

        /// <summary>
        /// What is being recorded live for the meeting.
        /// </summary>
        public RequestedRecordingType RecordingType { get; set; }

        #endregion
        #region ~ Functions ~
        /// <summary>
        /// Ignores this object's own meeting and media and returns every available meeting media
        /// entry visible to the session.
        /// </summary>
        public PubAccessMeetingMediaList GetMeetingMediaList()
        {
            PublicDataAccess pubAccess = new PublicDataAccess(_session);
            return pubAccess.GetAvailableMeetingMedia();
        }
        #endregion
    }
}
