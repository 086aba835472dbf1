/*
 * Serves the read-only queries behind the public agenda/minutes site. Each query reads either
 * through a fresh data operation from the base class or through a MinutesDataAccess or DataAccess
 * built on the same session. Meeting lists are filtered in two stages: the database query narrows
 * by date range and publish state, then the code filters by type ids and name, sorts latest first
 * and drops meetings whose type lacks the Meeting publish flag. Each kept meeting is wrapped with
 * its publish rows, and those rows decide which document kinds show as available. Section lookups
 * go through the section's hidden agenda item, so minutes, motions, votes and attachments all
 * resolve to an item id before filtering.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Common;
using Meldanix.Core.License;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using DBOperator = Meldanix.Data.Operator;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    /// <summary>
    /// Reads what the agenda/minutes public access site shows: the published meetings and their
    /// types, documents and media, the outline, minutes, motions and votes of a meeting, and the
    /// site's options, page map and styles. Meetings count as published when their ispublished
    /// flag is set and their meeting type publishes meetings.
    /// </summary>
    public class PublicDataAccess : DataAccessBase
    {
        /// <summary>
        /// Kept for the MinutesDataAccess, DataAccess, PublishedMeeting and MeetingMedia objects
        /// built per call; the base class only receives the session's data source name.
        /// </summary>
        private readonly Session _session;

        public PublicDataAccess(Session session) : base(session.DataSourceName)
        {
            _session = session;
        }

        #region Meeting types and meetings

        /// <summary>
        /// Loads every meeting type and keeps only those whose IsMeetingPublishable is true, so the
        /// list is empty when no type publishes meetings.
        /// </summary>
        public MeetingTypeList GetPublishedMeetingTypes()
        {
            var result = new MeetingTypeList();
            foreach (MeetingType meetingType in NewDataOperation().SelectList<MeetingTypeList>())
            {
                if (meetingType.IsMeetingPublishable)
                {
                    result.Add(meetingType);
                }
            }
            return result;
        }

        /// <summary>
        /// The type of the meeting, or null when no meeting has the id.
        /// </summary>
        public MeetingType GetMeetingTypeByMeetingId(long meetingId)
        {
            ammeeting meeting = SelectMeeting(meetingId);
            if (meeting == null)
            {
                return null;
            }
            // The type is looked up whatever the meeting's publish state, unlike GetMeeting.
            WhereClause where = new WhereClause();
            where.Add(ammeetingtype.Columns.AMMEETINGTYPENUM, meeting.ammeetingtypenum);
            return NewDataOperation().Select<MeetingType>(where);
        }

        /// <summary>
        /// The meeting's publish state (its ispublished column); 0 when it is not published or
        /// does not exist.
        /// </summary>
        public long GetMeetingPublishedStatus(long meetingId)
        {
            ammeeting meeting = SelectMeeting(meetingId);
            // Passes the stored value through unchanged; the rest of this class treats any value
            // above 0 as published.
            return meeting == null ? 0 : meeting.ispublished;
        }

        /// <summary>
        /// The published meetings of the given types (a comma-separated list of meeting type ids;
        /// empty for all published types) held between the two dates, latest first, at most the
        /// options' search limit when one is set.
        /// </summary>
        public PublishedMeetingList GetMeetingList(string meetingTypeIds, DateTime startDate, DateTime endDate, AgendaPublicAccessOptions accessOptions,
            out string errorCode, out string warningCode, string requestingClientIP)
        {
            // Both codes always come back empty from this method.
            errorCode = string.Empty;
            warningCode = string.Empty;
            // A null or empty id string parses to an empty set, which SelectPublishedMeetings
            // reads as every type; no name filter is applied here.
            return SelectPublishedMeetings(ParseIds(meetingTypeIds), startDate, endDate, null, accessOptions);
        }

        /// <summary>
        /// Like GetMeetingList for one meeting type (or all when empty), keeping the meetings whose
        /// name holds the search term (case-insensitive).
        /// </summary>
        public PublishedMeetingList ExecuteMeetingSearch(string searchTerm, DateTime startDate, DateTime endDate, string meetingTypeId,
            out string errorCode, AgendaPublicAccessOptions accessOptions, out string warningCode, string requestingClientIP)
        {
            errorCode = string.Empty;
            warningCode = string.Empty;
            // meetingTypeId goes through the same parser, so a comma- or semicolon-separated list
            // of ids is accepted as well.
            return SelectPublishedMeetings(ParseIds(meetingTypeId), startDate, endDate, searchTerm, accessOptions);
        }

        /// <summary>
        /// The meeting as published, or null when it does not exist or is not published.
        /// </summary>
        public PublishedMeeting GetMeeting(long meetingId, AgendaPublicAccessOptions accessOptions, string requestingClientIP)
        {
            ammeeting meeting = SelectMeeting(meetingId);
            // A zero or negative ispublished counts as unpublished.
            if (meeting == null || meeting.ispublished <= 0)
            {
                return null;
            }
            ammeetingtype meetingType = SelectMeetingType(meeting.ammeetingtypenum);
            // A meeting whose type row is missing yields null; the type's Meeting publish flag is
            // not consulted on this path.
            return meetingType == null ? null : ToPublishedMeeting(meeting, meetingType);
        }

        private PublishedMeetingList SelectPublishedMeetings(ICollection<long> meetingTypeIds, DateTime startDate, DateTime endDate, string searchTerm,
            AgendaPublicAccessOptions accessOptions)
        {
            // Both date bounds are inclusive, and the publish test runs in the database, while the
            // type and name filters below run in memory over the returned rows.
            WhereClause where = new WhereClause();
            where.Add(ammeeting.Columns.AMMEETINGTIME, startDate, DBOperator.GreaterThanEqual);
            where.Add(ammeeting.Columns.AMMEETINGTIME, endDate, DBOperator.LessThanEqual);
            where.Add(ammeeting.Columns.ISPUBLISHED, 0, DBOperator.GreaterThan);

            // Caches type rows per type id for this call only, null included for a missing type,
            // so each distinct type is queried at most once.
            var meetingTypes = new Dictionary<long, ammeetingtype>();
            var meetings = new List<ammeeting>();
            foreach (ammeeting meeting in NewDataOperation().SelectList<DataObjectList<ammeeting>>(where))
            {
                // An empty id set means no type filter; for example, ids {3, 5} keep meetings of
                // types 3 and 5 and skip all others.
                if (meetingTypeIds.Count > 0 && !meetingTypeIds.Contains(meeting.ammeetingtypenum))
                {
                    continue;
                }
                // A null meeting name is treated as empty, so it never matches a nonempty term; an
                // empty or null term keeps every meeting.
                if (!string.IsNullOrEmpty(searchTerm) &&
                    (meeting.ammeetingname ?? string.Empty).IndexOf(searchTerm, StringComparison.OrdinalIgnoreCase) < 0)
                {
                    continue;
                }
                meetings.Add(meeting);
            }

            var result = new PublishedMeetingList();
            // A limit of 0, or null options, means no limit.
            long limit = accessOptions == null ? 0 : accessOptions.SearchLimit;
            // Sorting latest first happens before the limit is checked, so a limit keeps the most
            // recent qualifying meetings.
            foreach (ammeeting meeting in meetings.OrderByDescending(m => m.ammeetingtime))
            {
                ammeetingtype meetingType;
                if (!meetingTypes.TryGetValue(meeting.ammeetingtypenum, out meetingType))
                {
                    meetingType = SelectMeetingType(meeting.ammeetingtypenum);
                    meetingTypes[meeting.ammeetingtypenum] = meetingType;
                }
                // Meetings whose type is missing or lacks the Meeting publish flag are skipped and
                // do not count toward the limit. Example: with limit 2 and meetings A, B, C latest
                // first, where B's type does not publish meetings, the result is A and C.
                if (meetingType == null || !FlagUtility.IsFlagSet(meetingType.publishflags, PublishTypeFlags.Meeting))
                {
                    continue;
                }
                result.Add(ToPublishedMeeting(meeting, meetingType));
                if (limit > 0 && result.Count >= limit)
                {
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// The meeting with its published documents; a document kind counts as available when a
        /// document of it is published and the meeting type publishes that kind.
        /// </summary>
        private PublishedMeeting ToPublishedMeeting(ammeeting meeting, ammeetingtype meetingType)
        {
            var published = new PublishedMeeting(_session, meeting, meetingType);
            WhereClause where = new WhereClause();
            where.Add(ampublish.Columns.AMMEETINGNUM, meeting.ammeetingnum);
            // Every publish row of the meeting is added to Documents whatever its kind; only the
            // five kinds in the switch change availability.
            foreach (PublishedDocument document in NewDataOperation().SelectList<PublishedDocumentList>(where))
            {
                published.Documents.Add(document);
                switch ((PublishType)document.PublishType)
                {
                    case PublishType.PublishAgenda:
                        // The |= keeps a kind available once any of its rows qualifies, and a row
                        // counts only when the meeting's matching publishable flag is true.
                        published.IsAgendaAvailable |= published.IsAgendaPublishable;
                        break;
                    case PublishType.PublishSummary:
                        published.IsSummaryAvailable |= published.IsSummaryPublishable;
                        break;
                    case PublishType.PublishMinutes:
                        published.IsMinutesAvailable |= published.IsMinutesPublishable;
                        break;
                    case PublishType.PublishAgendaPacket:
                        published.IsAgendaPacketAvailable |= published.IsAgendaPacketPublishable;
                        break;
                    case PublishType.PublishMinutesPacket:
                        published.IsMinutesPacketAvailable |= published.IsMinutesPacketPublishable;
                        break;
                }
            }
            return published;
        }

        /// <summary>
        /// The published copy of the latest document of the kind published for the meeting; 0 when
        /// none is.
        /// </summary>
        public long GetLatestPublishedMeetingDocumentId(long meetingId, PublishType meetingDocumentType)
        {
            WhereClause where = new WhereClause();
            where.Add(ampublish.Columns.AMMEETINGNUM, meetingId);
            where.Add(ampublish.Columns.PUBLISHTYPE, (long)meetingDocumentType);
            // Latest means the highest publish row ID, not the creation date. Example: rows 7 and
            // 12 of the kind give row 12's published copy.
            PublishedDocument latest = NewDataOperation().SelectList<PublishedDocumentList>(where)
                .OrderByDescending(d => d.ID)
                .FirstOrDefault();
            return latest == null ? 0 : latest.PublishedDocumentID;
        }

        #endregion

        #region Outline, minutes, motions and votes

        public AgendaSectionList GetAgendaSectionList(long meetingID, OutlineType outlineType)
        {
            // A new MinutesDataAccess on the same session is built per call, and the outline type
            // picks which outline is read.
            return new MinutesDataAccess(_session).GetOutlineSectionList(meetingID, outlineType);
        }

        public AgendaItemList GetAgendaItemList(long meetingID, OutlineType outlineType)
        {
            return new MinutesDataAccess(_session).GetAgendaItemList(meetingID, outlineType);
        }

        public AgendaItem GetAgendaItem(long meetingID, long itemID, OutlineType outlineType)
        {
            // Loads the meeting's whole item list for the outline and picks by ID; null when no
            // item matches.
            return GetAgendaItemList(meetingID, outlineType).FirstOrDefault(item => item.ID == itemID);
        }

        public AgendaSection GetAgendaSection(long meetingID, long sectionID, OutlineType outlineType)
        {
            return GetAgendaSectionList(meetingID, outlineType).FirstOrDefault(section => section.ID == sectionID);
        }

        /// <summary>
        /// The item that stands for the section itself (its hidden item).
        /// </summary>
        public AgendaItem GetAgendaSectionItem(long meetingID, long sectionID, OutlineType outlineType)
        {
            // The section methods below look their data up through this item's ID; null when the
            // section has no such item.
            return GetAgendaItemList(meetingID, outlineType).FirstOrDefault(item => item.IsSection && item.SectionID == sectionID);
        }

        public PublicAgendaMinuteList GetAgendaItemMinuteList(long meetingID, long itemID, OutlineType outlineType)
        {
            var result = new PublicAgendaMinuteList();
            // Reads every minute of the meeting for the outline, then keeps only those whose
            // AgendaItemID equals itemID.
            result.AddRange(new MinutesDataAccess(_session).GetMeetingMinuteList(meetingID, outlineType).Where(minute => minute.AgendaItemID == itemID));
            return result;
        }

        public PublicAgendaMinuteList GetAgendaSectionMinuteList(long meetingID, long sectionID, OutlineType outlineType)
        {
            AgendaItem sectionItem = GetAgendaSectionItem(meetingID, sectionID, outlineType);
            // A section without a hidden item gives an empty list rather than null; the same holds
            // for the motion and vote section methods.
            return sectionItem == null ? new PublicAgendaMinuteList() : GetAgendaItemMinuteList(meetingID, sectionItem.ID, outlineType);
        }

        public PublicAgendaMotionList GetAgendaMotionListByItemID(long meetingID, long itemID, OutlineType outlineType)
        {
            var result = new PublicAgendaMotionList();
            // Same pattern as minutes: all motions of the meeting, filtered in memory to the one
            // item.
            result.AddRange(new MinutesDataAccess(_session).GetMeetingMotionsList(meetingID, outlineType).Where(motion => motion.AgendaItemID == itemID));
            return result;
        }

        public PublicAgendaMotionList GetAgendaMotionListBySectionID(long meetingID, long sectionID, OutlineType outlineType)
        {
            AgendaItem sectionItem = GetAgendaSectionItem(meetingID, sectionID, outlineType);
            return sectionItem == null ? new PublicAgendaMotionList() : GetAgendaMotionListByItemID(meetingID, sectionItem.ID, outlineType);
        }

        public PublicAgendaMotionVoteList GetAgendaMotionVotesByItemID(long meetingID, long itemID, OutlineType outlineType)
        {
            // The item's motions are read first to collect their IDs; a vote is kept when its
            // MotionID is one of them. Example: motions 4 and 9 keep votes on 4 and 9 and drop
            // votes on other items' motions.
            var motionIds = new HashSet<long>(GetAgendaMotionListByItemID(meetingID, itemID, outlineType).Select(motion => motion.ID));
            var result = new PublicAgendaMotionVoteList();
            result.AddRange(new MinutesDataAccess(_session).GetMeetingMotionVoteList(meetingID, outlineType).Where(vote => motionIds.Contains(vote.MotionID)));
            return result;
        }

        public PublicAgendaMotionVoteList GetAgendaMotionVotesBySectionID(long meetingID, long sectionID, OutlineType outlineType)
        {
            AgendaItem sectionItem = GetAgendaSectionItem(meetingID, sectionID, outlineType);
            return sectionItem == null ? new PublicAgendaMotionVoteList() : GetAgendaMotionVotesByItemID(meetingID, sectionItem.ID, outlineType);
        }

        /// <summary>
        /// The supporting documents of an item, or of a section's own item when isSection is set.
        /// </summary>
        public PublicAgendaItemAttachmentList GetSupportingDocumentsList(long meetingID, long id, OutlineType outlineType, bool isSection)
        {
            var result = new PublicAgendaItemAttachmentList();
            long itemId = id;
            if (isSection)
            {
                AgendaItem sectionItem = GetAgendaSectionItem(meetingID, id, outlineType);
                // An unknown section gives an empty list.
                if (sectionItem == null)
                {
                    return result;
                }
                itemId = sectionItem.ID;
            }
            // Attachments are looked up by item ID through DataAccess rather than
            // MinutesDataAccess.
            result.AddRange(new DataAccess(_session).GetSupportingDocumentList(itemId, true));
            return result;
        }

        #endregion

        #region Media

        /// <summary>
        /// The media streams of the meetings that have a publish state for their media.
        /// </summary>
        public PubAccessMeetingMediaList GetAvailableMeetingMedia()
        {
            var result = new PubAccessMeetingMediaList();
            // Each meeting-media link costs one meeting query and one publish state query.
            foreach (ammtgxmpmedia link in NewDataOperation().SelectList<DataObjectList<ammtgxmpmedia>>())
            {
                ammeeting meeting = SelectMeeting(link.ammeetingnum);
                if (meeting == null)
                {
                    // Links whose meeting row is not found are skipped; the meeting's own publish
                    // state is not checked here.
                    continue;
                }
                WhereClause where = new WhereClause();
                where.Add(mppublishstate.Columns.MPMEDIANUM, link.mpmedianum);
                mppublishstate state = NewDataOperation().Select<mppublishstate>(where);
                // Media with no publish state row are left out of the result.
                if (state != null)
                {
                    result.Add(new MeetingMedia(_session, link, meeting, state));
                }
            }
            return result;
        }

        #endregion

        #region Site options

        /// <summary>
        /// The stored public access options, or null when none are stored.
        /// </summary>
        public AgendaPublicAccessOptions GetAgendaPublicAccessOptions()
        {
            // Selected with no condition, so the options come from a single stored row.
            amwoption option = NewDataOperation().Select<amwoption>();
            return option == null ? null : new AgendaPublicAccessOptions(option);
        }

        /// <summary>
        /// True when a full-text search server of any kind is licensed.
        /// </summary>
        public bool IsAnyFullTextSearchLicensed(Session session)
        {
            LicenseManager licenseManager = LicenseManager.GetLicenseManager(session.DataSourceName);
            // Checked against the session argument rather than the stored session; the || chain
            // stops at the first licensed product of the four.
            return licenseManager.IsProductLicensed(session, ProductType.MicrosoftFullTextServer) ||
                   licenseManager.IsProductLicensed(session, ProductType.VerityFullTextServer) ||
                   licenseManager.IsProductLicensed(session, ProductType.IntegrationForAutonomyIDOLFullText) ||
                   licenseManager.IsProductLicensed(session, ProductType.FullTextIndexingServerforDTSearch);
        }

        public PublicAccessPageMapList GetPageMapList()
        {
            var result = new PublicAccessPageMapList();
            // Copies four page map columns into a new model, one model per stored row, in the
            // order SelectList returns them.
            foreach (amwpagemap pageMap in NewDataOperation().SelectList<DataObjectList<amwpagemap>>())
            {
                var model = new AgendaPublicAccessPageMap
                {
                    Id = pageMap.ampagemapnum,
                    Description = pageMap.pagemapdesc,
                    Source = pageMap.pagemapsrc,
                    Destination = pageMap.pagemapdest
                };
                result.Add(model);
            }
            return result;
        }

        /// <summary>
        /// The stored styles; an empty list when none are stored.
        /// </summary>
        public AgendaPublicAccessStyleConfigurationList GetStyleConfigurations()
        {
            // The fallback covers SelectList returning null, so callers always get a list.
            return NewDataOperation().SelectList<AgendaPublicAccessStyleConfigurationList>() ?? new AgendaPublicAccessStyleConfigurationList();
        }

        #endregion

        #region Helpers

        private ammeeting SelectMeeting(long meetingId)
        {
            // Callers treat a null result as no meeting and turn it into null, 0 or a skipped
            // entry.
            WhereClause where = new WhereClause();
            where.Add(ammeeting.Columns.AMMEETINGNUM, meetingId);
            return NewDataOperation().Select<ammeeting>(where);
        }

        private ammeetingtype SelectMeetingType(long meetingTypeId)
        {
            // Returns null when no type row has the id; the list query caches that null so it is
            // not asked again.
            WhereClause where = new WhereClause();
            where.Add(ammeetingtype.Columns.AMMEETINGTYPENUM, meetingTypeId);
            return NewDataOperation().Select<ammeetingtype>(where);
        }

        /// <summary>
        /// Splits on commas and semicolons, trims each part, drops empty parts and parts that do
        /// not parse as a long, and removes duplicates. Example: 3, 5;;x;3 gives {3, 5}.
        /// </summary>
        private static ICollection<long> ParseIds(string ids)
        {
            var result = new HashSet<long>();
            foreach (string part in (ids ?? string.Empty).Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                long id;
                if (long.TryParse(part.Trim(), out id))
                {
                    result.Add(id);
                }
            }
            return result;
        }

        #endregion
    }
}
