/*
 * Publishes meeting documents, walks agenda trees to collect supporting documents, saves and loads
 * agenda section and item hierarchies, and builds new agenda outlines from a meeting type's
 * template. Both publish paths read the source document's default rendition with privilege checks
 * overridden. They choose a converter and content type from its file type, open the page data, and
 * hand its stream to a publish call that must run while that stream is open. Loading an agenda
 * recurses through sections, filtering closed-session and ownership content by the caller's
 * meeting type privileges. Creating an outline copies template sections in one pass and links
 * parents in a second, because a section's parent may appear later in the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Common.Core.AgendaMinutes;
using Meldanix.Core.Applications.AgendaMinutes.Entity;
using Meldanix.Entity;
using Meldanix.Entity.Common;
using Meldanix.Localization;
using Meldanix.Public.Generic;
using Meldanix.Types;
using Microsoft.Extensions.Logging;
using Meeting = Meldanix.Core.Applications.AgendaMinutes.Data.Meeting;
using SupportingDocument = Meldanix.Core.Applications.AgendaMinutes.Data.SupportingDocument;
using SupportingDocumentList = Meldanix.Core.Applications.AgendaMinutes.Data.SupportingDocumentList;

namespace Meldanix.Core.Applications.AgendaMinutes.Services
{
    public partial class Module
    {
        /// <summary>
        /// Publishes one document as a meeting packet and returns the ID that
        /// PublishMeetingDocument gives back. Unsupported source types and a missing document type
        /// mapping both throw. A type that needs conversion is sent as native file content with a
        /// converter; any other type goes through the public URI with no converter. The target file
        /// type is always Portable.
        /// </summary>
        private long PublishMeetingPacket(long meetingId, long meetingTypeId, long docID, PublishFlags publishFlags, PublishType pubType)
        {
            long documentId = 0;

            var doc = Document.FromID(_session, docID);

            Rendition mainRendition;
            // Only reading the default rendition runs with TransferTempFile privilege checks
            // overridden, and the override ends when this block closes.
            using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.TransferTempFile))
            {
                mainRendition = doc.LatestRevision.DefaultRendition;
            }

            var dataProvider = new DocumentDataProvider(_session);
            var contentType = ContentType.PublicUri;
            Meldanix.Rendering.Convertors.IConverter? convertor = null;
            // Here an unsupported type fails outright, whereas PublishAgendaToGo falls back to the
            // full-text converter for the same case.
            if (!this.IsSupportedSourceFileTypeForPublish(mainRendition))
            {
                throw new InvalidOperationException(
                    Strings.GetString("STR_AM_PUBLISH_AGENDA_PACKET_UNSUPPORTED_FILE_TYPE"));
            }

            if (this.IsFileTypeThatRequiresConverter(mainRendition))
            {
                var fileType = mainRendition.FileType;
                convertor = Meldanix.Rendering.Convertors.ConverterFactory.GetConverter(fileType.DisplayType, fileType.FileTypeID);
                contentType = ContentType.NativeFileFormat;
            }

            // The publish call reads pageData.Stream, so it has to stay inside this using block;
            // the stream is disposed after the document is published.
            using (var pageData = this.GetPageDataForPublishSourceDocument(dataProvider, mainRendition, contentType))
            {
                var documentTypeID = this.ObData.GetTargetDocumentType(meetingTypeId, doc.DocumentTypeID);
                // A result of 0 means no target document type is mapped for this meeting type and
                // source document type pair.
                if (documentTypeID == 0)
                {
                    throw new InvalidOperationException(
                        Strings.GetString("STR_AM_PUBLISH_AGENDA_PACKET_DOCTYPE_MAPPING_NOT_FOUND"));
                }

                documentId = this.PublishMeetingDocument(convertor, pageData.Stream, doc, meetingId,
                    documentTypeID, FileTypes.Portable, pubType, publishFlags,
                    docID, 0);
            }
            return documentId;
        }

        /// <summary>
        /// Publishes the supporting documents of every agenda item to Agenda To Go while
        /// impersonating the given identity. Confidential and closed-session documents are
        /// included. Any exception is caught, returned through ex, and the method reports false. A
        /// publish call returning 0 also yields false with ex null and stops the loop, and
        /// documents published before that point stay published.
        /// </summary>
        public bool PublishAgendaToGo(long meetingId, long meetingTypeId, OutlineType outlineType,
            Impersonation.WindowsIdentityImpersonationHelper impersonationHelper, out Exception? ex)
        {
            bool returnValue = true;
            ex = null;

            try
            {
                using (impersonationHelper.Impersonate())
                {
                    // GetCurrent is read inside the impersonation scope, so the logged name is the
                    // impersonated user, not the process account.
                    this.WriteTraceMessage(
                        $"User Publishing Meeting to Agenda To Go: {System.Security.Principal.WindowsIdentity.GetCurrent().Name}",
                        LogLevel.Information, nameof(PublishAgendaToGo));

                    var sections = Meeting.GetAgendaSectionList(this._session, meetingId, outlineType);
                    var items = Meeting.GetAgendaItemList(this._session, meetingId, outlineType);

                    var tree = PublicMeetingDocument.BuildAgendaTree(false, sections, items);

                    // The two true arguments include confidential and closed-session documents.
                    foreach (SupportingDocument supDoc in this.RecurseAgendaTreeForSupportingDocuments(tree, true, true))
                    {
                        var doc = Document.FromID(this._session, supDoc.DocumentId);

                        Revision revision;
                        using (this._session.Security.OverrideDocumentTypePrivilegeChecks(
                                   DocumentPrivilege.TransferTempFile))
                        {
                            revision = doc.LatestRevision;
                        }

                        var renditions = revision.Renditions;
                        bool portableRenditionExists = false;
                        foreach (Rendition rendition in renditions)
                        {
                            // A document that already has a Portable or an OfficeOpenXMLDocument
                            // rendition is skipped and not published again.
                            if (rendition.FileTypeID == (long)FileTypes.Portable ||
                                rendition.FileTypeID == (long)FileTypes.OfficeOpenXMLDocument)
                            {
                                portableRenditionExists = true;
                                break;
                            }
                        }

                        if (portableRenditionExists)
                        {
                            continue;
                        }

                        // A missing rendition on a document type that cannot be renditioned
                        // throws. The outer catch turns that into a false result, and the message
                        // names the agenda item and the document type.
                        if (!doc.DocumentType.IsRenditionable)
                        {
                            throw new InvalidOperationException(
                                Strings.GetString("STR_AM_DOCUMENTNOTRENDITIONABLE",
                                    GetAgendaItemTitle(supDoc.AgendaItemId),
                                    doc.DocumentType.NameLocalized));
                        }
                        Rendition mainRendition;
                        using (this._session.Security.OverrideDocumentTypePrivilegeChecks(
                                   DocumentPrivilege.TransferTempFile))
                        {
                            mainRendition = doc.LatestRevision.DefaultRendition;
                        }

                        var dataProvider = new DocumentDataProvider(this._session);
                        var contentType = ContentType.PublicUri;
                        Meldanix.Rendering.Convertors.IConverter? convertor = null;
                        var unsupportedFileType = !this.IsSupportedSourceFileTypeForPublish(mainRendition);

                        // Unlike PublishMeetingPacket, an unsupported source type is not rejected.
                        // Its converter is taken from the FullText file type, while a supported
                        // type that needs conversion uses its own type's converter.
                        if (this.IsFileTypeThatRequiresConverter(mainRendition) || unsupportedFileType)
                        {
                            var fileType = mainRendition.FileType;
                            if (unsupportedFileType)
                            {
                                fileType = FileType.FromID(this._session.DataSourceName, FileTypes.FullText);
                            }

                            convertor = Meldanix.Rendering.Convertors.ConverterFactory.GetConverter(
                                fileType.DisplayType, fileType.FileTypeID);
                            contentType = ContentType.NativeFileFormat;
                        }

                        using (var pageData = this.GetPageDataForPublishSourceDocument(dataProvider, mainRendition,
                                   contentType))
                        {
                            // A return of 0 from the publish call is treated as failure and ends
                            // the whole run, leaving the remaining documents unpublished.
                            if (this.PublishAgendaToGoDocument(convertor, pageData.Stream, doc, meetingId,
                                    doc.DocumentTypeID) == 0)
                            {
                                returnValue = false;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                ex = exception;
                returnValue = false;
            }
            return returnValue;
        }

        /// <summary>
        /// Loads the agenda item model only to read its title, which is used in the
        /// not-renditionable error message.
        /// </summary>
        private string GetAgendaItemTitle(long agendaItemId)
        {
            Meldanix.Applications.AgendaMinutes.Common.Model.AgendaItem agendaItem = this.GetAgendaItemModel(agendaItemId);
            return agendaItem.Title;
        }

        /// <summary>
        /// Collects supporting documents depth-first, putting a node's own documents before those
        /// of its children. A closed-session node is skipped together with its whole subtree unless
        /// includeClosedSession is true. Section nodes add no documents of their own, but their
        /// children are still visited. Confidential documents are kept only when
        /// includeConfidential is true. Both flags default to false.
        /// </summary>
        private SupportingDocumentList RecurseAgendaTreeForSupportingDocuments(AgendaTree tree,
            bool includeConfidential = false, bool includeClosedSession = false)
        {
            SupportingDocumentList retValue = new SupportingDocumentList();

            if (!tree.IsClosedSession || includeClosedSession)
            {
                // Only item nodes fetch documents. Children are recursed for items as well as
                // sections.
                if (!tree.IsSection)
                {
                    var supportingDocuments =
                        SupportingDocumentList.GetForAtendaItem(this._session, tree.ID, true, true, true);
                    if (supportingDocuments != null)
                    {
                        foreach (SupportingDocument doc in supportingDocuments)
                            if (!doc.IsConfidential || includeConfidential)
                            {
                                retValue.Add(doc);
                            }
                    }
                }

                foreach (AgendaTree child in tree.Children)
                {
                    var subAgendaTreeList = this.RecurseAgendaTreeForSupportingDocuments(child, includeConfidential,
                        includeClosedSession);

                    if (subAgendaTreeList != null)
                    {
                        retValue.AddRange(subAgendaTreeList);
                    }
                }
            }

            return retValue;
        }

        /// <summary>
        /// Gathers documents from each root node's children by treating every root as a section, so
        /// roots contribute no documents themselves. The parameter order is (includeClosedSession,
        /// includeConfidential), the reverse of RecurseAgendaTreeForSupportingDocuments.
        /// </summary>
        private SupportingDocumentList GetSupportingDocumentsFromMeetingTree(MeetingTree.Tree meetingTree,
            bool includeClosedSession, bool includeConfidential)
        {
            SupportingDocumentList returnValue = new SupportingDocumentList();

            foreach (MeetingTree.TreeNode treeNode in meetingTree.RootNodes)
            {
                SupportingDocumentList nodeSupportingDocs = this.GetSupportingDocumentsForSectionNode(treeNode,
                    includeClosedSession, includeConfidential);

                if (nodeSupportingDocs != null)
                {
                    returnValue.AddRange(nodeSupportingDocs);
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Recurses into child sections whatever their closed-session flag, because that check
        /// applies only to item nodes. The children of item nodes are not visited, so documents
        /// come only from items placed directly under a section. Confidential documents are
        /// filtered the same way as in the agenda tree walk.
        /// </summary>
        private SupportingDocumentList GetSupportingDocumentsForSectionNode(MeetingTree.TreeNode sectionNode,
            bool includeClosedSession, bool includeConfidential)
        {
            SupportingDocumentList returnValue = new SupportingDocumentList();

            foreach (MeetingTree.TreeNode childNode in sectionNode.Children)
            {
                if (childNode.IsSection)
                {
                    SupportingDocumentList childNodeSupportingDocs = this.GetSupportingDocumentsForSectionNode(
                        childNode, includeClosedSession, includeConfidential);

                    if (childNodeSupportingDocs != null)
                    {
                        returnValue.AddRange(childNodeSupportingDocs);
                    }
                }
                else if (!childNode.IsClosedSession || includeClosedSession)
                {
                    var supportingDocuments = SupportingDocumentList.GetForAtendaItem(this._session,
                        childNode.AgendaItem.ID, true, true, true);
                    if (supportingDocuments != null)
                    {
                        foreach (SupportingDocument supportingDocument in supportingDocuments)
                        {
                            if (!supportingDocument.IsConfidential || includeConfidential)
                            {
                                returnValue.Add(supportingDocument);
                            }
                        }
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Save the given tree of Elements to the database
        /// </summary>
        /// <param name="rootSections">A list of Element objects that represent the root node of the tree</param>
        public void SaveAgendaTree(ElementList rootSections)
        {
            // Item IDs whose attachments changed are collected during the whole recursive save and
            // synced only afterwards, once every element in the tree has been saved.
            var agendaItemIdsWithAttachmentUpdates = new List<long>();
            // Start to recurse down our tree.  Start with the "root element"
            foreach (Element rootElement in rootSections)
            {
                SaveAgendaTreeElement(rootElement, agendaItemIdsWithAttachmentUpdates);
            }

            foreach (var agendaItemId in agendaItemIdsWithAttachmentUpdates)
            {
                AgendaUnityFormsModule.SyncSuppportingDocumentsForAgendaItem(agendaItemId);
            }
        }

        /// <summary>
        /// Save each element in the agenda tree.  
        /// </summary>
        /// <param name="agendaItemIdsWithAttachmentUpdates">List of agenda items which will have their supporting documents' file links synced after saving the tree</param>
        private void SaveAgendaTreeElement(Element element, List<long> agendaItemIdsWithAttachmentUpdates, long parentId = 0)
        {
            // Each element is expected to carry an "item" entry and an optional "children" list.
            // Without an item, the element and its entire subtree are skipped.
            var elementItem = element["item"] as Element;

            if (elementItem == null) return;

            // The callback sets ParentId on entities that implement ITreeItemEntity, and root
            // elements get 0. The saved item's ID then becomes the parentId for its children, so a
            // parent is always saved before its children.
            var savedEntityItem = SaveAgendaTreeEntityItem(elementItem, agendaItemIdsWithAttachmentUpdates,
                entityItem =>
                {
                    if (entityItem is ITreeItemEntity treeEntity)
                    {
                        treeEntity.ParentId = parentId;
                    }
                });

            var childElements = element["children"] as ElementList;

            if (childElements == null) return;

            // now recurse down to all the children
            foreach (Element childElement in childElements)
            {
                SaveAgendaTreeElement(childElement, agendaItemIdsWithAttachmentUpdates, savedEntityItem.ID);
            }
        }

        /// <summary>
        /// Fills a section recursively with its child sections ordered by Sequence, then loads its
        /// text, motions, minutes, roll calls and visible agenda items. A closed child section is
        /// still listed for users with neither closed-session nor administrator access, but it is
        /// not recursed, so its subsections, text and items stay unpopulated. Each lookup scans
        /// allMeetingSections and agendaItemLinks in full for the current section ID.
        /// </summary>
        private void GetSection(AgendaOutlineSection section, IEnumerable<AgendaOutlineSection> allMeetingSections,
            IEnumerable<LinkMeetingToAgendaItem> agendaItemLinks, MeetingTypePrivileges privileges)
        {
            foreach (AgendaOutlineSection agendaOutlineSection in allMeetingSections
                         .Cast<AgendaOutlineSection>().Where(s => s.ParentId == section.Id).OrderBy(s => s.Sequence))
            {
                if (agendaOutlineSection.IsClosedSession &&
                    !privileges.HasClosedSessionAccess() &&
                    !privileges.HasAdministratorAccess())
                {
                    // If the section is a closed section and the user does not have any closed session privs,
                    // still add it but don't populate its other attributes like the section text, agenda items etc.
                    section.Sections.Add(agendaOutlineSection);
                }
                else
                {
                    //This should push down the HideSectionIfEmpty flag through out the hierarchy.
                    agendaOutlineSection.IsParentHideIfEmpty = section.IsHideIfEmpty || section.IsParentHideIfEmpty;

                    // The flag is set before recursing so grandchildren inherit it. For example,
                    // if section A is hide-if-empty, child B gets IsParentHideIfEmpty true, and
                    // grandchild C also gets true through B's IsParentHideIfEmpty.
                    GetSection(agendaOutlineSection, allMeetingSections, agendaItemLinks, privileges);
                    section.Sections.Add(agendaOutlineSection);
                }
            }

            // Section text is loaded per section with its text type description added as a column.
            var query = CreateUnNamedQuery("amsectiontext");
            query.AddColumn("texttypenum.agendatextdesc");
            query.AddConstraint("agendasectionnum", section.Id);
            var sectionTextCollection =
                new SectionTextCollection(query.Execute()
                    .ToElementList());
            section.SectionTextList = sectionTextCollection;

            var sectionItems = agendaItemLinks.Cast<LinkMeetingToAgendaItem>().Where(i => i.AgendaSectionId == section.Id)
                .OrderBy(i => i.SequenceNumber);

            // Motions, minutes and roll calls for a section come from its section agenda item, not
            // from the section ID.
            section.Motions = GetAgendaItemMotions(section.SectionAgendaItemId);
            section.Minutes = GetAgendaItemMinutes(section.SectionAgendaItemId);
            section.RollCalls = GetAgendaItemRollCalls(section.SectionAgendaItemId);

            // Items are ordered by link SequenceNumber. A closed-session item is dropped without
            // closed-session or administrator access. Any other item is shown only to
            // administrators, item owners, or users with find-others-items or write-meeting
            // access.
            foreach (AgendaItem item in sectionItems.Select(this.GetAgendaItemFromLink))
            {
                if (item.IsClosedSession && !privileges.HasClosedSessionAccess() && !privileges.HasAdministratorAccess())
                    continue;

                if (privileges.HasAdministratorAccess()
                    || item.IsCurrentUserAnItemOwner
                    || privileges.HasFindOthersAgendaItemsAccess()
                    || privileges.HasWriteMeetingAccess())
                {
                    section.AgendaItems.Add(item);
                }
            }
        }

        /// <summary>
        /// Builds an agenda item from a meeting-to-item link, loading all attributes plus the item
        /// type name. It copies the link's section, meeting and sequence, then loads the meeting
        /// count, text, attachments, motions, minutes and roll calls. Each part is a separate
        /// query, so one item costs several database round trips.
        /// </summary>
        public AgendaItem GetAgendaItemFromLink(LinkMeetingToAgendaItem link)
        {
            string attrs = "*,agendaitemtypenum.agendaitemtypname";

            var item = new AgendaItem(GetEntityItem("amagendaitem", link.AgendaItemId, attrs));
            item.SectionId = link.AgendaSectionId;
            item.MeetingId = link.MeetingId;
            item.SequenceNumber = link.SequenceNumber;

            //Get the Number of Meetings associated w/ this Item
            var q = CreateUnNamedQuery("ammeeting");
            // Counts meetings whose meeting type is linked to this item's type, excluding those
            // whose flags value is not equal to the Template flag value.
            q.AddConstraint("ammeetingtypenum:ammeettypexit.agendaitemtypenum", item.AgendaItemTypeNum);
            q.AddConstraint("flags", Convert.ToInt64(AgendaMeetingFlags.Template), QueryOperator.NotEqualTo);
            item.MeetingTypeMeetingCount = q.ExecuteForCount();

            item.AgendaTextList = GetAgendaItemText(item.Id);

            Query attQuery = CreateUnNamedQuery("amagendaitemxid");
            attQuery.AddColumn("itemnum.itemname");
            attQuery.AddConstraint("agendaitemnum", link.AgendaItemId.ToString());
            // Only attachment rows that reference an item number greater than 0 are kept, along
            // with that item's name.
            attQuery.AddConstraint("itemnum", 0L, QueryOperator.GreaterThan);
            AgendaItemAttachmentCollection items =
                new AgendaItemAttachmentCollection(attQuery.Execute().ToElementList());
            item.SupportingDocumentList = items;

            
            item.Motions = GetAgendaItemMotions(link.AgendaItemId);
            item.Minutes = GetAgendaItemMinutes(link.AgendaItemId);
            item.RollCalls = GetAgendaItemRollCalls(link.AgendaItemId);

            return item;
        }

        /// <summary>
        /// Text entries come back ordered by agendatextnum, with their text type description.
        /// </summary>
        public AgendaTextCollection GetAgendaItemText(long agendaItemId)
        {
            Query query = CreateUnNamedQuery("amagendatext");
            query.AddColumn("texttypenum.agendatextdesc");
            query.AddConstraint("agendaitemnum", agendaItemId);
            query.AddSort("agendatextnum");
            return new AgendaTextCollection(query.Execute().ToElementList());
        }

        /// <summary>
        /// Motions include their type name and result status and are ordered by the sequence number
        /// of their event-order record. Minutes and roll calls below use the same ordering.
        /// </summary>
        public MotionCollection GetAgendaItemMotions(long agendaItemId)
        {
            var query = CreateUnNamedQuery("ammotion");
            query.AddColumn("motiontypenum.motiontypename");
            query.AddColumn("ammtnrslttypenum.ammotionstatus");
      
            query.AddColumn("amaieventordernum.seqnum");
            
            query.AddConstraint("agendaitemnum", agendaItemId);
            query.AddSort("amaieventordernum.seqnum");
            var collection = query.Execute();
            return new MotionCollection(collection.ToElementList());
        }

        public MinuteCollection GetAgendaItemMinutes(long agendaItemId)
        {
            var query = CreateUnNamedQuery("amminute");
            query.AddConstraint("agendaitemnum", agendaItemId);
            query.AddColumn("amaieventordernum.seqnum");
            query.AddSort("amaieventordernum.seqnum");
            return new MinuteCollection(query.Execute().ToElementList());
        }

        public RollCallCollection GetAgendaItemRollCalls(long agendaItemId)
        {
            var query = CreateUnNamedQuery("amrollcall");
            query.AddColumn("amaieventordernum.seqnum");
            query.AddConstraint("agendaitemnum", agendaItemId);
            query.AddSort("amaieventordernum.seqnum");
     
            return new RollCallCollection(query.Execute().ToElementList());
        }

        /// <summary>
        /// This gets the Meeting Body List along with the attendee count for each Board
        /// </summary>
        /// <returns>Board List with attendee count</returns>
        public Dictionary<long, (string Name, long AttendeeTypeNum)> GetMeetingBodyAttendeeCountList()
        {
            var meetingDataAccess = new MeetingDataAccess(this._session);
            long[] privileges = new long[] { (long)MeetingTypePrivileges.FindOthersAgendaItems, (long)MeetingTypePrivileges.WriteMeetingAttendee, (long)MeetingTypePrivileges.ViewClosedSession };
            return meetingDataAccess.GetMeetingBodyAttendeeCountListBasedOnUserPrivilegs(privileges);
        }

        /// <summary>
        /// Never returns null. When no item matches, the result wraps an empty "item" element. When
        /// one is found, additional properties are loaded onto the entity before it is converted
        /// with ToElement(1), and its "item" child is used.
        /// </summary>
        public AgendaItem GetAgendaItemWithMeetingID(long itemID)
        {
            var query = CreateQuery("AM - Agenda Item With MeetingId", "amagendaitem");
            query.AddConstraint("agendaitemnum", itemID);
            var agendaItem = new AgendaItem(new Element("item"));

            EntityItem newEntityItem = query.ExecuteForSingleResult();
            if (newEntityItem != null)
            {
                var props = new Element();
                var meeting = (AgendaItemEntity)newEntityItem;
                meeting.PerformAction("LoadAdditionalProperties", props);
                var meetingElement = meeting.ToElement(1);
                agendaItem = new AgendaItem(meetingElement["item"] as Element);
            }

            return agendaItem;
        }

        /// <summary>
        /// The outline record is saved first, then its tree. The returned value comes from the
        /// outline save alone.
        /// </summary>
        public long SaveAgendaOutline(Data.AgendaOutlineTemp outline, ElementList tree)
        {
            var returnValue = this.ObData.SaveAgendaOutline(outline);
            this.saveAgendaOutlineTree(tree);
            return returnValue;
        }

        public void DeleteAgendaOutline(long agendaOutlineId)
        {
            this.ObData.DeleteAgendaOutline(agendaOutlineId);
        }

        public long CreateNewMeeting(Element meetingElm)
        {
            return this.ObData.CreateNewMeeting(meetingElm);
        }

        /// <summary>
        /// Creates a new Agenda Outline, and all the attributes (Sections, Text) based on the AgendaItemOutlineTemp
        /// </summary>
        public long CreateNewAgendaOutline(long meetingTypeId, MeetingEntity meeting, long outlineType)
        {
            Data.AgendaOutlineTemp template = this.ObData.GetAgendaOutlineTemp(meetingTypeId);

            // Create a new Agenda Outline
            Data.AgendaOutline outline = new Data.AgendaOutline
            {
                Name = template.Name,
                MeetingID = meeting.ID,
                Flags = template.Flags,
                Type = outlineType
            };

            this.ObData.CreateNewDataObject(outline);

            // Maps each template section ID to its newly created section, so the second pass can
            // translate template parent IDs into new section IDs.
            Dictionary<long, Data.AgendaSection> sections = new Dictionary<long, Data.AgendaSection>(); // use this to maintain the hierarchy

            // Create Sections
            Data.AgendaOutlineSectionTempList sectionList = this.ObData.GetAgendaOutlineSectionTempList(template.AgendaOutlineID);

            foreach (var agendaOutlineSectionTemp in sectionList)
            {
                var section = (Data.AgendaOutlineSectionTemp)agendaOutlineSectionTemp;

                Data.AgendaSection newSec = new Data.AgendaSection(); // Create new Agenda Section

                newSec.AgendaOutlineID = outline.ID;
                newSec.Flags = section.Flags;
                newSec.Name = section.Name;
                newSec.Sequence = section.Sequence;

                this.ObData.CreateNewDataObject(newSec);
                // The section must be created first so newSec.ID exists for the copied text and
                // the meeting link. A duplicate template section ID would make Add throw.
                sections.Add(section.ID, newSec);

                // Copy Section Text
                var textList = this.ObData.GetSectionTextList(section.ID);
                foreach (var sectionText in textList)
                {
                    var text = (Data.SectionText)sectionText;

                    var newText = new Data.SectionText
                    {
                        AgendaSectionID = newSec.ID,
                        Description = text.Description,
                        Flags = text.Flags,
                        Sequence = text.Sequence,
                        Text = text.Text,
                        TextTypeID = text.TextTypeID
                    };

                    this.ObData.CreateNewDataObject(newText);
                }

                // Create a new agenda item, & meeting <-> item link for this section
                var item = new Data.AgendaItem();
                item.Title = newSec.Name;
                item.Number = newSec.Number;
                item.IsSection = true;

                this.ObData.CreateNewDataObject(item);

                var link = new Data.MeetingXAgendaItem();
                link.MeetingID = meeting.ID;
                link.SectionID = newSec.ID;
                link.ItemID = item.ID;
                this.ObData.CreateNewDataObject(link);
            }

            // Hook-up the child hierarchy
            foreach (var agendaOutlineSectionTemp in sectionList)
            {
                var section = (Data.AgendaOutlineSectionTemp)agendaOutlineSectionTemp;

                if (section.ParentID > 0 && sections.ContainsKey(section.ParentID))
                {
                    Data.AgendaSection parent = sections[section.ParentID];
                    Data.AgendaSection newsec = sections[section.ID];

                    newsec.ParentID = parent.ID;
                    this.ObData.UpdateDataObject(newsec);
                }
            }

            // Numbering runs only after the hierarchy is fully linked, because it operates on the
            // whole meeting.
            if (meeting.Model.UseAutoOutlineNumbering)
            {
                var numbering = new OutlineNumbering(this._session);
                numbering.RunNumberingOnMeeting(meeting.ID);
            }

            return outline.ID;
        }

        public Data.AgendaItemTypeList GetAgendaItemTypeList(long meetingId)
        {
            return this.ObData.GetAgendaItemTypeList(meetingId);
        }

        /// <summary>
        /// Formats each meeting's display name from the localized pattern with its name and time.
        /// No meetings are filtered out here.
        /// </summary>
        public ElementList GetMeetingListForAgendaItemCopyFrom(Data.AgendaItemTypeList agendaItemTypes, long meetingId)
        {
            var list = this.ObData.GetMeetingList(agendaItemTypes, meetingId);

            foreach (var meeting in list)
            {
                meeting.Name = string.Format(Strings.GetString("STR_AM_MEETINGDROPDOWNLIST"), meeting.Name, meeting.Time.ToString());
            }

            return list.ToElementList();
        }

        public ElementList GetMeetingListForAgendaItemCopyTo(long meetingId, long agendaItemTypeID)
        {
            var list = this.ObData.GetMeetingListForCopyTo(meetingId, agendaItemTypeID);
            Data.MeetingList returnList = new Data.MeetingList();

            // Template meetings are left out of the copy-to list, while all others get the same
            // formatted display name as the copy-from list.
            foreach (var meeting in list)
            {
                if (!Common.FlagUtility.IsFlagSet(meeting.Flags, AgendaMeetingFlags.Template))
                {
                    meeting.Name = string.Format(Strings.GetString("STR_AM_MEETINGDROPDOWNLIST"), meeting.Name, meeting.Time.ToString());
                    returnList.Add(meeting);
                }
            }

            return returnList.ToElementList();
        }
    }
}
