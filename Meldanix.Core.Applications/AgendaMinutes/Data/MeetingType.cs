using System;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types.Emit;
using Meldanix.Common;
using Meldanix.Applications.AgendaMinutes.Common;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    /// <summary>
    /// Wraps one meeting type record, with publish options read from PublishFlags.
    /// </summary>
    public class MeetingType : CoreDataObjectContainerDataSourceBased<ammeetingtype>
    {
        #region ~ Constructors ~
        public MeetingType()
        {
        }

        public MeetingType(ammeetingtype meetingType)
        {
            this.dataObject = meetingType;
        }

        #endregion

        #region ~ Properties ~
        public long AgendaOutlineID
        {
            get { return this.dataObject.agendaoutlinenum; }
            set { this.dataObject.agendaoutlinenum = value; }
        }

        public string Name
        {
            get { return this.dataObject.ammeetingtypename; }
            set { this.dataObject.ammeetingtypename = value; }
        }

        public long ID
        {
            get { return this.dataObject.ammeetingtypenum; }
            set { this.dataObject.ammeetingtypenum = value; }
        }

        public long OrganizationID
        {
            get { return this.dataObject.amorgannum; }
            set { this.dataObject.amorgannum = value; }
        }

        public long Flags
        {
            get { return this.dataObject.flags; }
            set { this.dataObject.flags = value; }
        }

        public long PublishFlags
        {
            get { return this.dataObject.publishflags; }
            set { this.dataObject.publishflags = value; }
        }

        public string DisplayName
        {
            get { return this.dataObject.amdisplayname; }
            set { this.dataObject.amdisplayname = value; }
        }

        /// <summary>
        /// Bit 1 of PublishFlags; bit 2 is agenda, bit 4 summary and bit 8 minutes. For example
        /// PublishFlags 10 is 2 plus 8, so agenda and minutes publish but the meeting and summary
        /// do not.
        /// </summary>
        public bool IsMeetingPublishable
        {
            get
            {
                return (this.PublishFlags & 1) == 1;
            }
        }

        public bool IsAgendaPublishable
        {
            get {
                return (this.PublishFlags & 2) == 2;
            }
        }

        public bool IsMinutesPublishable
        {
            get {
                return (this.PublishFlags & 8) == 8;
            }
        }

        public bool IsSummaryPublishable
        {
            get {
                return (this.PublishFlags & 4) == 4;
            }
        }

        /// <summary>
        /// Queries if an agenda and its associated packets are to be publised.
        /// </summary>
        public bool IsAgendaPacketPublishable
        {
            // Uses the named AGENDAPACKET flag rather than a literal bit, unlike the four
            // properties above.
            get
            {
                return FlagUtility.IsFlagSet(this.PublishFlags, PublishTypeFlags.AGENDAPACKET);
            }
        }

        /// <summary>
        /// Queries if the minutes and all of its associated packets are to be published.
        /// </summary>
        public bool IsMinutesPacketPublishable
        {
            get
            {
                return FlagUtility.IsFlagSet(this.PublishFlags, PublishTypeFlags.MINUTESPACKET);
            }
        }
        #endregion
        #region ~ Methods ~
        /// <summary>
        /// Gets the list of MeetingFieldtoKeywordTypes for the passed in Meeting Type
        /// </summary>
        /// <param name="session">The valid <see cref="Session"/> object to use to make the call to the server</param>
        /// <param name="meetingTypeId">The ID of the meeting</param>
        /// <returns>The list of keywordtype to category mappings for the given meeting type</returns>
        public static MeetingFieldToKeywordTypeList GetMeetingFieldToKeywordType(Session session, long meetingTypeId)
        {
            MinutesDataAccess db = new MinutesDataAccess(session);

            return db.GetMeetingFieldToKeywordType(meetingTypeId);
        }

		/// <summary>
		/// Looks up through MeetingDataAccess, not MinutesDataAccess like
		/// GetMeetingFieldToKeywordType.
		/// </summary>
		public static MeetingType FromId(Session session, long meetingTypeId) 
		{
			MeetingDataAccess dataAccess = new MeetingDataAccess(session);

			return dataAccess.GetMeetingTypeById(meetingTypeId);
		}

        /// <summary>
        /// Determines whether the selected meeting type exists.
        /// </summary>
        /// <returns>True if the meeting type exists, otherwise false.</returns>
        public static bool DoesMeetingTypeExist(Session session, long meetingTypeId)
        {
            MeetingDataAccess dataAccess = new MeetingDataAccess(session);

            return dataAccess.DoesMeetingTypeExist(meetingTypeId);
        }

        #endregion
    }
}
