/*
 * Serves public meeting documents. It builds a filtered agenda tree from sections and items,
 * checks whether a meeting's document of a given publish type is published, and fetches a
 * document's latest id or rendition. Publication checks and id lookups each create a
 * PublicDataAccess for the session. Renditions are read from the latest revision under a scoped
 * privilege override.
 */
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Common;
using Meldanix.Common.Core.AgendaMinutes;
using Meldanix.Core.Applications.AgendaMinutes.Data;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Meldanix.Core.Applications.AgendaMinutes
{
    public class PublicMeetingDocument
    {
        /// <summary>
        /// File type ids passed to GetByFileType to pick the HTML or PDF rendition of a revision.
        /// </summary>
        private const long HtmlFileType = 43;
        private const long PdfFileType = 16;

        /// <summary>
        /// Build agenda tree with provided section and item collections.
        /// </summary>
        /// <param name="sections">Sections collection.</param>
        /// <param name="items">Items collection.</param>
        /// <returns>Agenda tree.</returns>
        public static AgendaTree BuildAgendaTree(bool hideClosedSessions, IEnumerable<AgendaSection> sections, IEnumerable<AgendaItem> items)
        {
            List<AgendaTree> agendaTrees = new List<AgendaTree>();
            foreach (AgendaSection section in sections)
            {
                // With hideClosedSessions set, closed-session sections are skipped. In the check
                // below, the casts to AgendaSectionList and AgendaItemList run only for
                // Default-flagged sections, because of the && short-circuit. They throw
                // InvalidCastException if the passed collections are other types.
                if (!hideClosedSessions || !section.IsClosedSession)
                {
                    // Don't display the section if the default flag is set AND there are no child items to report.
                    if (!(FlagUtility.IsFlagSet(section.Flags, AgendaSectionFlags.Default) &&
                        getSectionChildCount((AgendaSectionList)sections, (AgendaItemList)items, section.ID, hideClosedSessions) == 0))
                    {
                        // Sections get their ParentID from the section, so sections can nest under
                        // sections.
                        AgendaTree tree = new AgendaTree();
                        tree.ID = section.ID;
                        tree.ParentID = section.ParentID;
                        tree.Title = section.Name;
                        // Every node, section or item, is created with Level 0 here.
                        tree.Level = 0;
                        tree.Flags = section.Flags;
                        tree.IsSection = true;
                        tree.Sequence = section.Sequence;
                        tree.Number = section.Number;

                        agendaTrees.Add(tree);
                    }
                }
            }

            // Items are added after all sections. Only the closed-session filter applies to them,
            // never the Default-section child count.
            foreach (AgendaItem item in items)
            {
                if (!hideClosedSessions || !item.IsClosedSession)
                {
                    AgendaTree tree = new AgendaTree();
                    tree.ID = item.ID;
                    // An item's parent is its SectionID, which links it under its section node.
                    tree.ParentID = item.SectionID;
                    tree.Title = item.Title;
                    tree.Level = 0;
                    tree.Flags = item.Flags;
                    tree.IsSection = false;
                    tree.Sequence = item.Sequence;
                    tree.Number = item.Number;

                    agendaTrees.Add(tree);
                }
            }

            // The flat list of kept sections and items is handed to AgendaTree.BuildTree, whose
            // result is returned.
            return AgendaTree.BuildTree(agendaTrees);
        }
        /// <summary>
        /// Get the HTML Packet from the API
        /// </summary>
        public static Stream GenerateAgendaDocumentHtml(Session session, long meetingId, PublishType agendaDocumentType)
        {
            // Stays null, and is returned as null, unless the document is published and has a
            // positive latest id.
            Stream renditionData = null;
            bool blnIsDocumentPublished = IsAgendaDocumentPublished(session, meetingId, agendaDocumentType);
            long lngDocumentId = GetLatestPublishedDocumentId(session, meetingId, agendaDocumentType);
            if ((blnIsDocumentPublished) && lngDocumentId > 0)
            {
                Document contentDocument = Document.FromID(session, lngDocumentId);
                Rendition rendition;
                // The privilege override lasts only for the using block, so only the rendition
                // lookup runs under it.
                using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ModifyPermissions))
                {
                    rendition = contentDocument.LatestRevision.Renditions.GetByFileType(HtmlFileType);
                }
                DocumentDataProvider ddp = new DocumentDataProvider(session);
                renditionData = ddp.GetDocument(rendition).Stream;
                // Rewinds the stream so the caller reads from the start. This requires the
                // returned stream to support seeking.
                renditionData.Seek(0, System.IO.SeekOrigin.Begin);
            }
            return renditionData;
        }

        public static bool IsAgendaDocumentPublished(Session session, long meetingId, PublishType agendaDocumentType)
        {
            PublicDataAccess publicDataAccess = new PublicDataAccess(session);
            bool isAgendaPacketPublished = false;
            // The meeting's type supplies the publishable flags tested below.
            MeetingType meetingType = publicDataAccess.GetMeetingTypeByMeetingId(meetingId);
            // Every document type requires the meeting itself to be publishable as well as its
            // own flag.
            if (meetingType.IsMeetingPublishable && ((agendaDocumentType == PublishType.PublishAgenda && meetingType.IsAgendaPublishable) ||
                (agendaDocumentType == PublishType.PublishAgendaPacket && meetingType.IsAgendaPacketPublishable) ||
                (agendaDocumentType == PublishType.PublishMinutesPacket && meetingType.IsMinutesPacketPublishable) ||
                (agendaDocumentType == PublishType.PublishMinutes && meetingType.IsMinutesPublishable) ||
                (agendaDocumentType == PublishType.PublishSummary && meetingType.IsSummaryPublishable))
                )
            {
                //Get Latest document id of the agenda document. Agenda publish results should be created when the agenda is published   
                if ((publicDataAccess.GetMeetingPublishedStatus(meetingId) > 0))
                {
                    // True only when the flags allow the type, the meeting's published status is
                    // above 0, and a latest document id above 0 exists. For example,
                    // PublishMinutes with both flags set and status 1 but latest id 0 gives false.
                    isAgendaPacketPublished = publicDataAccess.GetLatestPublishedMeetingDocumentId(meetingId, agendaDocumentType) > 0 ? true : false;
                }
            }
            return isAgendaPacketPublished;
        }

        /// <summary>
        /// Returns whatever id the data layer reports. The HTML path treats 0 or less as "none".
        /// </summary>
        public static long GetLatestPublishedDocumentId(Session session, long meetingId, PublishType meetingDocumentType)
        {
            PublicDataAccess publicDataAccess = new PublicDataAccess(session);
            return publicDataAccess.GetLatestPublishedMeetingDocumentId(meetingId, meetingDocumentType);
        }

        /// <summary>
        /// Returns the DocumentID of the PdfFileType rendition on the latest revision, looked up
        /// under the same privilege override. Publication status is not consulted here.
        /// </summary>
        public static long GetLatestPublishedPDFDocumentId(Session session, long meetingId, PublishType meetingDocumentType)
        {
            long latestDocId = GetLatestPublishedDocumentId(session, meetingId, meetingDocumentType);
            Document contentDocument = Document.FromID(session, latestDocId);
            Rendition rendition;
            using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ModifyPermissions))
            {
                rendition = contentDocument.LatestRevision.Renditions.GetByFileType(PdfFileType);
            }
            return rendition.DocumentID;
        }

        //
        // Gets the supporting documents of an agenda item for the meeting.
        public static PublicAgendaItemAttachmentList GetPublicItemSupportingDocumentsList(Session session, long meetingID, long itemID, OutlineType outlineType)
        {
            PublicDataAccess publicDataAccess = new PublicDataAccess(session);
            // Same call as the section variant except for the final false, which marks the id as
            // an item.
            return publicDataAccess.GetSupportingDocumentsList(meetingID, itemID, outlineType, false);
        }

        //
        // Gets the supporting documents of an agenda section for the meeting.
        public static PublicAgendaItemAttachmentList GetPublicSectionSupportingDocumentsList(Session session, long meetingID, long sectionID, OutlineType outlineType)
        {
            PublicDataAccess publicDataAccess = new PublicDataAccess(session);
            // Passes true so the id is treated as a section.
            return publicDataAccess.GetSupportingDocumentsList(meetingID, sectionID, outlineType, true);
        }

        //
        //Return the section child count. If excludeClosedSessionObjects == true the child count will exclude objects that are closed session.
        private static long getSectionChildCount(AgendaSectionList agendaSectionList, AgendaItemList agendaItemList, long parentSectionID, bool excludeClosedSessionObjects)
        {
            // childCount is declared once outside the loop and never reset, so it keeps summing
            // across sibling sections. retval collects what is returned.
            long childCount = 0;
            long retval = 0;
            IEnumerable<AgendaSection> sectionList = null;

            if (excludeClosedSessionObjects)
            {
                sectionList = agendaSectionList.Where(section => section.ParentID == parentSectionID && !section.IsClosedSession);
            }
            else
            {
                sectionList = agendaSectionList.Where(section => section.ParentID == parentSectionID);
            }

            // For each child section, its recursive count is added to childCount. A
            // Default-flagged section adds childCount + 1 only when childCount is above 0. Other
            // sections always add childCount + 1. For example, a single non-default child section
            // with 2 items gives 2 + 1 = 3.
            foreach (AgendaSection section in sectionList)
            {
                childCount += getSectionChildCount(agendaSectionList, agendaItemList, section.ID, excludeClosedSessionObjects);
                if (FlagUtility.IsFlagSet(section.Flags, AgendaSectionFlags.Default))
                {
                    if (childCount > 0)
                    {
                        retval += childCount + 1;
                    }
                }
                else
                {
                    retval += childCount + 1;
                }
            }

            // A null item list counts no items. Otherwise, direct children whose SectionID matches
            // are added, excluding entries marked IsSection and, if requested, closed-session
            // ones. Continuing the example, 1 direct item makes the total 4.
            if (agendaItemList != null)
            {
                if (excludeClosedSessionObjects)
                {
                    retval += agendaItemList.Where(item => item.SectionID == parentSectionID && !item.IsSection && !item.IsClosedSession).Count();
                }
                else
                {
                    retval += agendaItemList.Where(item => item.SectionID == parentSectionID && !item.IsSection).Count();
                }
            }

            return retval;
        }
    }
}
