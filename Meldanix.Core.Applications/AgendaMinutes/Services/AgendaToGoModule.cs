using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Common.Core.AgendaMinutes;
using Meldanix.Core.Applications.AgendaMinutes.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Applications.AgendaMinutes.Services
{
    /// <summary>
    /// Gives the meeting portal read-only access to meeting types, meetings, agenda trees and
    /// supporting documents, all checked against the given session's rights.
    /// </summary>
    public class AgendaToGoModule
    {
        private readonly Session _session;

        public AgendaToGoModule(Session session)
        {
            _session = session;
        }

        /// <summary>
        /// Contains a Meeting Type: ID and Name
        /// </summary>
        public class MeetingType
        {
            public long ID { get; set; }
            public string Name { get; set; }

            public MeetingType(long id, string name)
            {
                ID = id;
                Name = name;
            }
        }

        /// <summary>
        /// Retrieve a list of meeting types
        /// </summary>
        /// <returns>A list of meeting types the user has access to</returns>
        public List<MeetingType> GetMeetingTypeList()
        {
            // Returns an empty list, never null, when the user can read no meeting types.
            var meetingTypeSummaryList = new List<MeetingType>();

            // Get the meeting type list
            var meetingTypeList = MeetingTypeList.GetMeetingTypeList(_session, MeetingTypePrivileges.Read);
            if (meetingTypeList.Count > 0)
            {
                for (var i = 0; i < meetingTypeList.Count; i++)
                {
                    meetingTypeSummaryList.Add(new MeetingType(meetingTypeList[i].ID, meetingTypeList[i].Name));
                }
            }

            return meetingTypeSummaryList;
        }

        /// <summary>
        /// Retrieve a list of meetings filtered by meeting type and date range
        /// </summary>
        /// <param name="meetingTypeName">The meeting type to filter by</param>
        /// <param name="startDate">The meeting start date to filter by</param>
        /// <param name="endDate">The meeting end date to filter by</param>
        /// <returns>A list of meetings the user has access to</returns>
        public MeetingList GetMeetingList(string meetingTypeName, DateTime? startDate, DateTime? endDate)
        {
            // Only meetings whose type the user can Read are returned; the type name and dates are
            // passed on unchanged, including null dates.
            return Meeting.GetMeetingListForAgendaToGo(
                _session,
                MeetingTypePrivileges.Read,
                meetingTypeName,
                startDate,
                endDate);
        }

        /// <summary>
        /// Retrieve a list of meetings filtered by meeting ID
        /// </summary>
        /// <param name="meetingIDs">The meeting IDs to filter by</param>
        /// <returns>A list of meetings the user has access to</returns>
        public MeetingList GetMeetingList(IEnumerable<long> meetingIDs)
        {
            // Only meetings whose type the user can Read are returned.
            return Meeting.GetMeetingListForAgendaToGo(_session, MeetingTypePrivileges.Read, meetingIDs);
        }

        /// <summary>
        /// Retrieve the agenda tree for a given meeting ID
        /// </summary>
        /// <param name="meetingID">The meeting to generate the agenda tree for</param>
        /// <returns>The agenda tree for the given meeting</returns>
        public Meldanix.Common.Core.AgendaMinutes.AgendaTree GetAgendaTree(long meetingID)
        {
            // Existence is checked before rights, so an unknown meeting throws
            // MeetingNotFoundException rather than InvalidMeetingRightsException.
            if (Meeting.DoesMeetingExist(_session, meetingID))
            {
                var minutesModule = new MinutesModule(_session as Session);

                // Validate the user has Read rights on the meeting
                if (minutesModule.CheckUserPrivilegesForMeeting(meetingID, 76L))
                {
                    var itemList = Meeting.GetAgendaItemList(_session, meetingID, OutlineType.Outline);
                    var sectionList = Meeting.GetAgendaSectionList(_session, meetingID, OutlineType.Outline);

                    // Title overrides must be applied to itemList before the tree is built, since
                    // BuildAgendaTree works from this list.
                    Meeting.GetMeetingItemTitleOverrideText(_session, ref itemList);

                    // Read rights alone let the tree be built; without the 1L privilege
                    // confidential items are left out of it.
                    bool doNotShowConfidentialItems = !minutesModule.CheckUserPrivilegesForMeeting(
                        meetingID,
                        1L);

                    return Meeting.BuildAgendaTree(_session, doNotShowConfidentialItems, true, sectionList, itemList);
                }
                else
                {
                    throw new InvalidMeetingRightsException(
                        $"User does not have Read privileges to meeting: Meeting ID {meetingID}");
                }
            }

            throw new MeetingNotFoundException($"Meeting not found: Meeting ID {meetingID}");
        }

        /// <summary>
        /// Supporting document information, including latest revision date, name and order
        /// </summary>
        public class ItemAttachment
        {
            /// <summary>
            /// Sequence orders the attachment within its agenda item; UpdateDate is the latest
            /// revision's default rendition date, not the document's own update date.
            /// </summary>
            public long ItemID { get; set; }
            public long DocumentID { get; set; }
            public DateTime UpdateDate { get; set; }
            public string Name { get; set; }
            public long Sequence { get; set; }
            public bool IsConfidential { get; set; }

            public ItemAttachment(
                long itemID,
                long documentID,
                DateTime updateDate,
                string name,
                long sequence,
                bool isConfidential)
            {
                ItemID = itemID;
                DocumentID = documentID;
                UpdateDate = updateDate;
                Name = name;
                Sequence = sequence;
                IsConfidential = isConfidential;
            }
        }

        /// <summary>
        /// Retrieve a list of supporting documents with additional information needed by the portal
        /// </summary>
        /// <param name="meetingID">The meeting to retrieve supporting documents for</param>
        /// <returns>List of supporting documents with information including latest revision date, name and order</returns>
        public List<ItemAttachment> GetMeetingSupportingDocuments(long meetingID)
        {
            // Same order as GetAgendaTree: a missing meeting throws MeetingNotFoundException
            // before any rights check.
            if (Meeting.DoesMeetingExist(_session, meetingID))
            {
                var minutesModule = new MinutesModule(_session as Session);

                // Validate the user has Read rights on the meeting
                if (minutesModule.CheckUserPrivilegesForMeeting(meetingID, 76L))
                {
                    List<ItemAttachment> itemAttachmentList = new List<ItemAttachment>();
                    var supportingDocumentList = Meeting.GetDocumentsForMeeting(_session, meetingID, OutlineType.Outline);

                    // With no supporting documents the query is skipped and an empty list is
                    // returned.
                    if (supportingDocumentList.Count > 0)
                    {
                        //To improve performance we will check for old document type privileges instead of each
                        //users configured Agenda & Minutes attachment retrieval document type privileges
                        var documentIdList = supportingDocumentList.Select(coreSupportingDoc => coreSupportingDoc.DocumentId);
                        var query = new DocumentQuery(_session);
                        // Distinct keeps a document attached to several items from being queried
                        // twice; the per-item rows are rebuilt from supportingDocumentList below.
                        query.AddIDList(documentIdList.Distinct());

                        //Leave permissions alone to continue to expose more robust Meldanix.Services Rest API endpoints for the web portal
                        using (DocumentResults documentResults = query.Execute())
                        {
                            // These hold values for the current result only and are overwritten on
                            // each pass of the loop.
                            long documentID = 0;
                            DateTime latestRevisionDate;
                            string attachmentName = string.Empty;

                            while (documentResults.MoveNext())
                            {
                                documentID = documentResults.Current.ID;

                                // The override widens document-type checks only while reading the
                                // latest revision date; disposing it at the end of the using
                                // restores normal checks before the name is read.
                                using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.Revise))
                                {
                                    // A revision update might not fire a flag event, so the flag document's "updatedate" may not change.
                                    // We need the revision date to correctly refresh a document's browser cache after a revised copy is checked in
                                    latestRevisionDate = documentResults.Current.LatestRevision.DefaultRendition.Date;
                                }

                                // The localized name is passed through date formatting for
                                // auto-named documents before it is returned to the portal.
                                attachmentName = Meldanix.Common.DateTimeFormatUtility.FormatDateInAutoNameString(
                                    documentResults.Current.NameLocalized);

                                //Add details about each attachment to the response
                                foreach (var coreSupportingDoc in
                                    supportingDocumentList.Where(supportingDoc =>
                                        supportingDoc.DocumentId == documentID))
                                {
                                    itemAttachmentList.Add(
                                        new Services.AgendaToGoModule.ItemAttachment(
                                            coreSupportingDoc.AgendaItemId,
                                            coreSupportingDoc.DocumentId,
                                            latestRevisionDate,
                                            attachmentName,
                                            coreSupportingDoc.SequenceNumber,
                                            coreSupportingDoc.IsConfidential));
                                }
                            }
                        }
                    }

                    // Entries follow the order of the query results, not SequenceNumber; callers
                    // needing item order should sort by Sequence.
                    return itemAttachmentList;
                }
                else
                {
                    throw new InvalidMeetingRightsException(
                        $"User does not have Read privileges to meeting: Meeting ID {meetingID}");
                }
            }

            throw new MeetingNotFoundException($"Meeting not found: Meeting ID {meetingID}");
        }
    }
}
