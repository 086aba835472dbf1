/*
 * Wraps one ammeeting row as a Meeting and adds values that live outside that row: the meeting
 * type name, a media identifier and a media publish state. The constructors copy these from joined
 * ammeetingtype, mpmedia and mppublishstate rows. A meeting can be turned into an Element and
 * rebuilt from one over the same eight columns. Most static methods create a data-access object on
 * the caller's Session, make one call and return its result. IsMeetingPublished gates a status
 * query on the meeting type, BuildAgendaTree turns flat section and item lists into an AgendaTree,
 * and MeetingList adds per-type lookups and list serialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.AgendaMinutes;
using Meldanix.Core.Applications.AgendaMinutes.Services;
using Meldanix.Core.Applications.AgendaMinutes.UnityForms;
using Meldanix.Core.Media.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Entity;
using FenteLor;
using Meldanix.Public;
using Meldanix.StateStore.Abstractions;
using Meldanix.Types;
using Meldanix.Workflow;
using Utility = Meldanix.Public.Utility;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    /// <summary>
    /// Declares ammeetingtypename as a virtual string column of length 100, backed by the
    /// _meetingTypeName field that MeetingTypeName reads and writes. That value is not a column of
    /// the ammeeting row.
    /// </summary>
    [VirtualColumn("ammeetingtypename", DataType.String, 100, Property = "_meetingTypeName")]
    public class Meeting :
         CoreDataObjectContainerSessionBased<ammeeting>
    {
        private string _meetingTypeName;
        private DocumentList _documents = new DocumentList();
        public Meeting()
        {

        }

        /// <summary>
        /// Copies only the type name from meetingType, which must not be null. The meeting type id
        /// still comes from the row itself.
        /// </summary>
        public Meeting(Session session, ammeeting meeting, ammeetingtype meetingType)
        {
            Session = session;
            dataObject = meeting;
            MeetingTypeName = meetingType.ammeetingtypename;
        }
        public Meeting(Session session, ammeeting meeting)
        {
            Session = session;
            dataObject = meeting;
        }

        /// <summary>
        /// meetingType and media are dereferenced directly, so both must be non-null. Only the type
        /// name and mpmediaid are kept from them.
        /// </summary>
        public Meeting(Session session, ammeeting meeting, ammeetingtype meetingType, mpmedia media)
        {
            Session = session;
            dataObject = meeting;
            MeetingTypeName = meetingType.ammeetingtypename;
            MediaIdentifier = media.mpmediaid;
        }

        /// <summary>
        /// Unlike media and meetingType, publishState may be null; in that case MediaPublishState
        /// keeps its default of 0.
        /// </summary>
        public Meeting(Session session, ammeeting meeting, ammeetingtype meetingType, mppublishstate publishState, mpmedia media)
        {
            Session = session;
            dataObject = meeting;
            MediaIdentifier = media.mpmediaid;
            MeetingTypeName = meetingType.ammeetingtypename;
            if (publishState != null) 
                MediaPublishState = publishState.publishstate;
        }

        /// <summary>
        /// Reads back the eight columns that ToElement writes, converting each with Convert or
        /// ToString. Name, Location and Organization must be non-null because ToString is called on
        /// them. Flags and IsAvailableForATG are not set here.
        /// </summary>
        public Meeting(Element meetingElm)
        {
            ID = Convert.ToInt64(meetingElm[ammeeting.Columns.AMMEETINGNUM]);
            Name = meetingElm[ammeeting.Columns.AMMEETINGNAME].ToString();
            // The time is taken as is when it is a DateTime, as ToElement writes it; otherwise it is
            // read as a number and converted with EpochToDateTime.
            object timeValue = meetingElm[ammeeting.Columns.AMMEETINGTIME];
            Time = timeValue is DateTime ? (DateTime)timeValue : Utility.EpochToDateTime(Convert.ToInt64(timeValue));
            Location = meetingElm[ammeeting.Columns.AMMEETINGLOC].ToString();
            Organization = meetingElm[ammeeting.Columns.AMMEETINGORGAN].ToString();
            MeetingTypeID = Convert.ToInt64(meetingElm[ammeeting.Columns.AMMEETINGTYPENUM]);
            NextMeetingTypeID = Convert.ToInt64(meetingElm[ammeeting.Columns.AMNEXTMTGTYPENUM]);
            IsPublished = Convert.ToInt64(meetingElm[ammeeting.Columns.ISPUBLISHED]);
        }

        #region Database Columns

        public long ID
        {
            get { return dataObject.ammeetingnum; }
            set { dataObject.ammeetingnum = value; }
        }

        public string Name
        {
            get { return dataObject.ammeetingname; }
            set { dataObject.ammeetingname = value; }
        }

        public DateTime Time
        {
            get { return dataObject.ammeetingtime; }
            set { dataObject.ammeetingtime = value; }
        }

        public string Location
        {
            get { return dataObject.ammeetingloc; }
            set { dataObject.ammeetingloc = value; }
        }

        public string Organization
        {
            get { return dataObject.ammeetingorgan; }
            set { dataObject.ammeetingorgan = value; }
        }

        public long MeetingTypeID
        {
            get { return dataObject.ammeetingtypenum; }
            set { dataObject.ammeetingtypenum = value; }
        }

        /// <summary>
        /// Held in a field rather than on the row, so it has a value only when set by a constructor
        /// given an ammeetingtype, by a caller, or through the virtual column declared on the
        /// class.
        /// </summary>
        public string MeetingTypeName
        {
            get { return _meetingTypeName; }
            set { _meetingTypeName = value; }
        }

        public long NextMeetingTypeID
        {
            get { return dataObject.amnextmtgtypenum; }
            set { dataObject.amnextmtgtypenum = value; }
        }

        public long Flags
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value; }
        }

        public long IsAvailableForATG
        {
            get { return dataObject.isavailableforatg; }
            set { dataObject.isavailableforatg = value; }
        }

        public long IsPublished
        {
            get { return dataObject.ispublished; }
            set { dataObject.ispublished = value; }
        }
        
        /// <summary>
        /// MediaIdentifier and MediaPublishState are plain properties outside the row. They hold
        /// values only when a constructor given mpmedia or mppublishstate, or a caller, sets them.
        /// </summary>
        public string MediaIdentifier { get; set; }

        public long MediaPublishState { get; set; }

        #endregion

        /// <summary>
        /// Computed on every read from the current Name and Time by
        /// AmUtility.GetFormattedMeetingDateAndName. It has no setter and no stored value.
        /// </summary>
        public string FutureMeetingName
        {
            get { return AmUtility.GetFormattedMeetingDateAndName(Name, Time); }
        }

        /// <summary>
        /// Writes the eight columns that the Element constructor reads, keyed by ammeeting column
        /// names. Time is stored as a DateTime, which that constructor takes as is. Flags,
        /// IsAvailableForATG, MeetingTypeName and the media values are not included, so a round
        /// trip through an Element loses them.
        /// </summary>
        public Element ToElement()
        {
            Element element = new Element("Meeting");
            element.Properties.Add(ammeeting.Columns.AMMEETINGNUM, ID);
            element.Properties.Add(ammeeting.Columns.AMMEETINGNAME, Name);
            element.Properties.Add(ammeeting.Columns.AMMEETINGTIME, Time);
            element.Properties.Add(ammeeting.Columns.AMMEETINGLOC, Location);
            element.Properties.Add(ammeeting.Columns.AMMEETINGORGAN, Organization);
            element.Properties.Add(ammeeting.Columns.AMMEETINGTYPENUM, MeetingTypeID);
            element.Properties.Add(ammeeting.Columns.AMNEXTMTGTYPENUM, NextMeetingTypeID);
            element.Properties.Add(ammeeting.Columns.ISPUBLISHED, IsPublished);
            return element;
        }

        /// <summary>
        /// Passes the ids and the read-only switch to MinutesDataAccess and returns the ids it
        /// hands back. The switch defaults to false.
        /// </summary>
        public static List<long> FilterMeetingsForUser(Session session, List<long> meetingIds, bool includeReadOnlyMeetings = false)
        {
            MinutesDataAccess minutesDataAccess = new MinutesDataAccess(session);
            return minutesDataAccess.FilterMeetingsForUser(meetingIds, includeReadOnlyMeetings);
        }

        /// <summary>
        /// Returns the list of meetings from the given start date to the end date
        /// </summary>
        /// <param name="session"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="includeReadOnlyMeetings"></param>
        /// <param name="onlyMarkedForAtgOrVotingClients"></param>
        /// <returns>The list of meetings for the security level and data range</returns>
        public static MeetingList GetMeetingList(Session session, string startDate, string endDate,
            bool includeReadOnlyMeetings = false, bool onlyMarkedForAtgOrVotingClients = false)
        {
            // The date strings go to the data layer unparsed, so their format is whatever
            // MinutesDataAccess.GetMeetingList expects.
            MinutesDataAccess minutesDataAccess = new MinutesDataAccess(session);
            return minutesDataAccess.GetMeetingList(startDate, endDate, includeReadOnlyMeetings, onlyMarkedForAtgOrVotingClients);
        }

        public static MeetingList GetMeetingListByMediaIdentifiers(Session session, List<string> mediaIdentifiers)
        {
            MinutesDataAccess minutesDataAccess = new MinutesDataAccess(session);
            return minutesDataAccess.GetMeetingListByMediaIdentifiers(mediaIdentifiers);
        }

        /// <summary>
        /// This overload selects by meeting type name and optional start and end dates, while the
        /// next one takes explicit meeting ids. Both pass the minimum privilege on to
        /// MeetingDataAccess.
        /// </summary>
        public static MeetingList GetMeetingListForAgendaToGo(Session session, MeetingTypePrivileges minimumPrivelege, string meetingTypeName, DateTime? startDate, DateTime? endDate)
        {
            MeetingDataAccess dataAccess = new MeetingDataAccess(session);
            return dataAccess.GetMeetingListForAgendaToGo(minimumPrivelege, meetingTypeName, startDate, endDate);
        }

        public static MeetingList GetMeetingListForAgendaToGo(Session session, MeetingTypePrivileges minimumPrivelege, IEnumerable<long> meetingIDs)
        {
            MeetingDataAccess dataAccess = new MeetingDataAccess(session);
            return dataAccess.GetMeetingListForAgendaToGo(minimumPrivelege, meetingIDs);
        }

        /// <summary>
        /// Loads through DataAccess.GetMeeting, whereas FromId at the end of the class loads
        /// through MeetingDataAccess.GetMeetingById, a separate data path.
        /// </summary>
        public static Meeting GetMeeting(Session session, long meetingID)
        {
            DataAccess dataAccess = new DataAccess(session);
            return dataAccess.GetMeeting(meetingID);
        }

        /// <summary>
        /// The GetPublic methods here and the minute, motion and vote list methods further down
        /// read through PublicDataAccess. GetAgendaSectionList and GetAgendaItemList go through
        /// MinutesDataAccess instead. Each passes the outline type on unchanged.
        /// </summary>
        public static AgendaSectionList GetPublicAgendaSectionList(Session session, long meetingID, OutlineType outlineType)
        {
            PublicDataAccess dataAccess = new PublicDataAccess(session);
            return dataAccess.GetAgendaSectionList(meetingID, outlineType);
        }

        public static AgendaItemList GetPublicAgendaItemList(Session session, long meetingID, OutlineType outlineType)
        {
            PublicDataAccess dataAccess = new PublicDataAccess(session);
            return dataAccess.GetAgendaItemList(meetingID, outlineType);
        }

        public static AgendaItem GetPublicAgendaItem(Session session, long meetingID, long itemID, OutlineType outlineType)
        {
            PublicDataAccess dataAccess = new PublicDataAccess(session);
            return dataAccess.GetAgendaItem(meetingID, itemID, outlineType);
        }

        public static AgendaSection GetPublicAgendaSection(Session session, long meetingID, long sectionID, OutlineType outlineType)
        {
            PublicDataAccess dataAccess = new PublicDataAccess(session);
            return dataAccess.GetAgendaSection(meetingID, sectionID, outlineType);
        }

        public static AgendaItem GetPublicAgendaSectionItem(Session session, long meetingID, long sectionID, OutlineType outlineType)
        {
            PublicDataAccess dataAccess = new PublicDataAccess(session);
            return dataAccess.GetAgendaSectionItem(meetingID, sectionID, outlineType);
        }

        /// <summary>
        /// The sections returned come from MinutesDataAccess.GetOutlineSectionList for the given
        /// outline type.
        /// </summary>
        public static AgendaSectionList GetAgendaSectionList(Session session, long meetingID, OutlineType outlineType)
        {
            MinutesModule minutesModule = new MinutesModule(session);
            MinutesDataAccess dataAccess = new MinutesDataAccess(session);
            return dataAccess.GetOutlineSectionList(meetingID, outlineType);
        }

        /// <summary>
        /// Takes no outline type and returns a single item list covering both views.
        /// </summary>
        public static AgendaItemList GetAgendaItemListForBothViews(Session session, long meetingID)
        {
            MinutesDataAccess dataAccess = new MinutesDataAccess(session);
            return dataAccess.GetAgendaItemListForBothViews(meetingID);
        }

        public static AgendaItemList GetAgendaItemList(Session session, long meetingID, OutlineType outlineType)
        {
            MinutesDataAccess dataAccess = new MinutesDataAccess(session);
            return dataAccess.GetAgendaItemList(meetingID, outlineType);
        }

        /// <summary>
        /// The id handed to DataAccess.GetAgendaItemTypeList is the meeting id itself.
        /// </summary>
        public static AgendaItemTypeList GetItemTypesAssociatedWithMeetingType(Session session, long meetingID)
        {
            DataAccess dataAccess = new DataAccess(session);
            return dataAccess.GetAgendaItemTypeList(meetingID);
        }

        public static PublicAgendaMinuteList GetAgendaItemMinuteList(Session session, long meetingID, long itemID, OutlineType outlineType)
        {
            PublicDataAccess dataAccess = new PublicDataAccess(session);
            return dataAccess.GetAgendaItemMinuteList(meetingID, itemID, outlineType);
        }

        public static PublicAgendaMinuteList GetAgendaSectionMinuteList(Session session, long meetingID, long sectionID, OutlineType outlineType)
        {
            PublicDataAccess dataAccess = new PublicDataAccess(session);
            return dataAccess.GetAgendaSectionMinuteList(meetingID, sectionID, outlineType);
        }

        /// <summary>
        /// Nothing is returned, and the ref variable is not reassigned here. Any effect of
        /// MeetingDataAccess.GetMeetingItemTitleOverrideText reaches the caller through the items
        /// of the list itself.
        /// </summary>
        public static void GetMeetingItemTitleOverrideText(Session session, ref AgendaItemList agendaItemList)
        {
            MeetingDataAccess dataAccess = new MeetingDataAccess(session);
            dataAccess.GetMeetingItemTitleOverrideText(agendaItemList);
        }

        public static PublicAgendaMotionList GetAgendaItemMotionList(Session session, long meetingID, long itemID, OutlineType outlineType)
        {
            PublicDataAccess dataAccess = new PublicDataAccess(session);
            return dataAccess.GetAgendaMotionListByItemID(meetingID, itemID, outlineType);
        }

        public static PublicAgendaMotionList GetAgendaSectionMotionList(Session session, long meetingID, long sectionID, OutlineType outlineType)
        {
            PublicDataAccess dataAccess = new PublicDataAccess(session);
            return dataAccess.GetAgendaMotionListBySectionID(meetingID, sectionID, outlineType);
        }

        public static PublicAgendaMotionVoteList GetAgendaItemMotionVotesList(Session session, long meetingID, long itemID, OutlineType outlineType)
        {
            PublicDataAccess dataAccess = new PublicDataAccess(session);
            return dataAccess.GetAgendaMotionVotesByItemID(meetingID, itemID, outlineType);
        }

        public static PublicAgendaMotionVoteList GetAgendaSectionMotionVotesList(Session session, long meetingID, long sectionID, OutlineType outlineType)
        {
            PublicDataAccess dataAccess = new PublicDataAccess(session);
            return dataAccess.GetAgendaMotionVotesBySectionID(meetingID, sectionID, outlineType);
        }

        /// <summary>
        /// Takes the meeting id as a string, unlike the other lookups, and passes it on unchanged.
        /// </summary>
        public static MediaPublishState GetPublishState(Session session, string meetingID)
        {
            MeetingDataAccess dataAccess = new MeetingDataAccess(session);
            return dataAccess.GetPublishState(meetingID);
        }

        public static AgendaOutlineList GetAgendaOutlineList(Session session, long meetingID)
        {
            MinutesDataAccess dataAccess = new MinutesDataAccess(session);
            return dataAccess.GetAgendaOutlineList(meetingID);
        }

        public static bool DoesMinutesOutlineExist(Session session, long meetingID)
        {
            MinutesDataAccess dataAccess = new MinutesDataAccess(session);
            return dataAccess.DoesMinutesOutlineExist(meetingID);
        }

        /// <summary>
        /// Writes the flags for the meeting id through DataAccess. The in-memory Flags of any
        /// already loaded Meeting is not touched.
        /// </summary>
        public static void UpdateMeetingFlags(Session session, long meetingID, long flags)
        {
            DataAccess dataAccess = new DataAccess(session);
            dataAccess.UpdateMeetingFlags(meetingID, flags);
        }

        public static MeetingType GetMeetingTypeByMeetingId(Session session, long meetingId)
        {
            PublicDataAccess dataAccess = new PublicDataAccess(session);
            return dataAccess.GetMeetingTypeByMeetingId(meetingId);
        }

        /// <summary>
        ///     Determines if a meeting has been flagged as published.  
        ///
        ///     Note that if the meeting type is unpublishable, this method will always return false.
        /// </summary>
        /// <param name="session">The Meldanix Session</param>
        /// <param name="meetingId">The meeting Id to retrieve the type from</param>
        /// <returns>A boolean equal to whether or not the meeting is considered published</returns>
        public static bool IsMeetingPublished(Session session, long meetingId)
        {
            bool result = false;
            
            PublicDataAccess dataAccess = new PublicDataAccess(session) ;
            
            // The meeting type lookup runs first, and its IsMeetingPublishable decides whether the
            // published-status query runs at all.
            var meetingType   = dataAccess.GetMeetingTypeByMeetingId(meetingId);
            var isPublishable = meetingType.IsMeetingPublishable;
            
            if (isPublishable)
                result = dataAccess.GetMeetingPublishedStatus(meetingId) > 0;

            return result;
        }

        public static AgendaTree BuildAgendaTree(Session session, bool hideClosedSession, bool hideSectionItems, IEnumerable<AgendaSection> sections, IEnumerable<AgendaItem> items)
        {
            // Nodes are collected flat, sections first and then items, all with Level 0.
            // AgendaTree.BuildTree then arranges them using each node's ID and ParentID.
            List<AgendaTree> list = new List<AgendaTree>();
            // One module instance serves every form-backed item in this call.
            AgendaUnityFormsModule module = new AgendaUnityFormsModule(session);

            foreach (AgendaSection section in sections)
            {
                // Hiding a closed section does not hide its items, because each item is filtered
                // only by its own IsClosedSession. A kept item can therefore have a ParentID whose
                // section is not in the list.
                if (hideClosedSession && section.IsClosedSession)
                    continue;

                AgendaTree secNode = new AgendaTree
                {
                    ID = section.ID,
                    ParentID = section.ParentID,
                    Title = section.Name,
                    Level = 0,
                    Flags = section.Flags,
                    IsSection = true,
                    Sequence = section.Sequence,
                    Number = section.Number
                };

                list.Add(secNode);
            }

            foreach (AgendaItem item in items)
            {
                if (hideClosedSession && item.IsClosedSession)
                    continue;

                // With hideSectionItems, items whose IsSection is set are dropped, leaving the
                // section nodes built above as the only nodes marked as sections.
                if (hideSectionItems && item.IsSection)
                    continue;

                // An item's ParentID is its SectionID, so it refers to a section node's ID. Unlike
                // section nodes, item nodes also carry ClosedSession.
                AgendaTree itemNode = new AgendaTree
                {
                    ID = item.ID,
                    ParentID = item.SectionID,
                    Level = 0,
                    Flags = item.Flags,
                    IsSection = false,
                    Sequence = item.Sequence,
                    Number = item.Number,
                    ClosedSession = item.ClosedSession,
                   };

                // A form-backed item uses the form's long title, falls back to Title when that is
                // null or empty, and never uses TitleOverride. Any other item uses TitleOverride
                // when it is non-empty and Title otherwise. For example, an item not backed by a
                // form with TitleOverride "Budget" and Title "Item 4" shows "Budget".
                if (item.IsBackedByUnityForm)
                {
                    itemNode.Title = module.GetLongTitleFromForm(item);

                    if (StringUtils.IsNullOrEmpty(itemNode.Title))
                        itemNode.Title = item.Title;
                }
                else
                    itemNode.Title = StringUtils.IsNotNullOrEmpty(item.TitleOverride) ? item.TitleOverride : item.Title;

                list.Add(itemNode);
            }

            return AgendaTree.BuildTree(list);
        }

        /// <summary>
        /// Does the meeting exist, given the meeting's id
        /// </summary>
        /// <param name="session"></param>
        /// <param name="meetingID"></param>
        /// <returns>Whether the meeting Exists</returns>
        public static bool DoesMeetingExist(Session session, long meetingID)
        {
            // Answers through MeetingDataAccess, without loading the meeting itself.
            MeetingDataAccess minutesData = new MeetingDataAccess(session);
            return minutesData.DoesMeetingExist(meetingID);
        }

        public static SupportingDocumentList GetDocumentsForMeeting(Session session, long meetingID, OutlineType outlineType)
        {
            // The outline type is passed on, so documents are fetched for that outline of the
            // meeting.
            MeetingDataAccess dataAccess = new MeetingDataAccess(session);
            return dataAccess.GetDocumentsForMeeting(meetingID, outlineType);
        }

        /// <summary>
        /// Loads the meeting type id for a given meeting id using the provided session.
        /// </summary>
        /// <param name="session">The session to use for fetching the meeting type.</param>
        /// <param name="meetingId">The meeting id.</param>
        /// <returns>A long representing the meeting type id.</returns>
        public static long GetMeetingTypeId(Session session, long meetingId)
        {
            // Returns only the type id, which is cheaper than loading the meeting and reading
            // MeetingTypeID from it.
            MeetingDataAccess meetingDataAccess = new MeetingDataAccess(session);

            return meetingDataAccess.GetMeetingTypeId(meetingId);
        }

        /// <summary>
        /// Loads a meeting given the id.
        /// </summary>
        /// <param name="session">The session to use for fetching the meeting.</param>
        /// <param name="meetingId">The meeting Id.</param>
        /// <returns>The meeting type.</returns>
        public static Meeting FromId(Session session, long meetingId)
        {
            MeetingDataAccess dataAccess = new MeetingDataAccess(session);

            return dataAccess.GetMeetingById(meetingId);
        }
    }

    /// <summary>
    /// A list of Meeting wrappers with two static lookups by meeting type and a conversion to
    /// elements.
    /// </summary>
    public class MeetingList :
        DataObjectList<Meeting>
    {
        /// <summary>
        /// The future and past lookups both go through AgendaUnityFormsDataAccess with a meeting
        /// type id; the split between future and past is decided there.
        /// </summary>
        public static MeetingList GetFutureMeetingsForMeetingType(Session session, long meetingTypeId)
        {
            AgendaUnityFormsDataAccess dataAccess = new AgendaUnityFormsDataAccess(session);
            return dataAccess.GetFutureMeetingsForMeetingType(meetingTypeId);
        }
        public static MeetingList GetPastMeetingsForMeetingType(Session session, long meetingTypeId)
        {
            AgendaUnityFormsDataAccess dataAccess = new AgendaUnityFormsDataAccess(session);
            return dataAccess.GetPastMeetingsForMeetingType(meetingTypeId);
        }

        /// <summary>
        /// Builds an ElementList named "Meeting" holding each meeting's ToElement output in
        /// enumeration order. Each element therefore carries only the eight columns ToElement
        /// writes.
        /// </summary>
        public ElementList ToElementList()
        {
            ElementList elementList = new ElementList("Meeting");

            foreach (Meeting meeting in this)
            {
                elementList.Add(meeting.ToElement());
            }

            return elementList;
        }
    }
}
