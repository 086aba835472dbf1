using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Meldanix.Core.Applications.AgendaMinutes.Data;
using Meldanix.Core.Applications.AgendaMinutes.DocumentGeneration;
using Meldanix.Core.Applications.AgendaMinutes.Entity;
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Common.Core.AgendaMinutes; //AgendaTree
using Meldanix.Rendering.Convertors;
using Meldanix.Entity;
using Meldanix.Impersonation;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Data.Legacy;
using AgendaOutline = Meldanix.Applications.AgendaMinutes.Common.Model.AgendaOutline;
using AgendaOutlineSection = Meldanix.Applications.AgendaMinutes.Common.Model.AgendaOutlineSection;

namespace Meldanix.Core.Applications.AgendaMinutes.Services
{
    public partial class Module
    {
        #region Private Members

        private readonly Session _session;
        private IWorkflowTrace _workflowTrace;

        private AgendaUnityFormsModule _agendaUnityFormsModule;

        private TypeRepository _typeRepository;
        #endregion

        #region Constructor

        public Module(Session session)
        {
            _session = session;
        }

        #endregion
        #region AgendaUnityFormsModuleConstructor

        public Module(Session session, IWorkflowTrace workflowTrace) {
            _session = session;
            _workflowTrace = workflowTrace;
        }
        #endregion
        #region Public Methods

        public DataAccess ObData
        {
            // Each access builds a new DataAccess over the same session.
            get { return new DataAccess(_session); }
        }

        public TypeRepository Repository
        {
            get
            {
                // The repository is looked up once per Module and reused after that.
                if (_typeRepository == null)
                {
                    _typeRepository = TypeRepository.GetRepository(_session.DataSourceName);
                }
                return _typeRepository;
            }
        }

        #region AgendaUnityFormsModule

        private AgendaUnityFormsModule AgendaUnityFormsModule
        {
            // Created on first use and then reused for the life of this Module.
            get { return _agendaUnityFormsModule ?? (_agendaUnityFormsModule = new AgendaUnityFormsModule(_session)); }
        }

        #endregion

        public Query CreateUnNamedQuery(string entityTypeName)
        {
            EntityType entityType = Repository.GetType(entityTypeName);
            Query query = Repository.CreateQuery((ISession)_session, entityType);
            // Selects all columns of the entity type.
            query.AddColumn("*");
            return query;
        }

        public Query CreateQuery(string queryName, string entityTypeName)
        {
            Repository.GetType(entityTypeName);
            return Repository.CreateQuery((ISession)_session, queryName);
        }

        public Types.Element GetEntityItem(string entityTypeName, long id, string columnList = null)
        {
            var entityType = Repository.GetType(entityTypeName);
            var entityItem = columnList == null
                ? Repository.GetItem((ISession)_session, entityType, id)
                : Repository.GetItem((ISession)_session, entityType, id, columnList);
            return entityItem.ToElement(2L)["item"] as Types.Element;
        }

        private EntityItem SaveAgendaTreeEntityItem(Types.Element element, List<long> agendaItemIdsWithAttachmentUpdates, Action<EntityItem> preSaveAction = null)
        {
            string entityTypeName = element["EntityType"] as string;
            // Elements without an entity type are skipped and return null, not treated as an
            // error.
            if (string.IsNullOrEmpty(entityTypeName))
            {
                return null;
            }

            bool isNew = false;
            if (element["IsNew"] != null)
            {
                // IsNew is parsed from its string form. A value that is not a boolean string makes
                // Convert.ToBoolean throw.
                isNew = Convert.ToBoolean(element["IsNew"].ToString());
            }
            EntityType entityType = Repository.GetType(entityTypeName);
            EntityItem item = entityType.CreateItem((ISession)_session, element, false);

            // Set agenda item sub fields that are not handled by the client
            if (entityTypeName.Equals("amagendaitem")) {
                // Replaces the client's values for these fields with the stored ones, because the
                // client does not maintain them.
                item = GetEntityItemUpdatedFields(item);
            }

            // If new, pass -1 when there is no primary key, to match the client side behavior
            if (!isNew && entityType.PrimaryKey == null)
            {
                item.ID = -1;
            }

            if (preSaveAction != null)
            {
                preSaveAction(item);
            }

            // If recording that the attachments are dirty, then we need to find out what the parent of the attachment is
            if (entityTypeName.Equals("amagendaitemxid") && element["IsDirty"] as string == "True") {
                var itemWithParent = item as ITreeItemEntity;
                // The list collects each parent agenda item once, even when several of its
                // attachments changed.
                if(itemWithParent != null && !agendaItemIdsWithAttachmentUpdates.Contains(itemWithParent.ParentId)) {
                    agendaItemIdsWithAttachmentUpdates.Add(itemWithParent.ParentId);
                }
            }

            // A failed save returns null, not the unsaved item.
            return item.Save() ? item : null;
        }

        private EntityItem GetEntityItemUpdatedFields(EntityItem clientAgendaItem)
        {
            // Reloads the stored agenda item by the client item's ID, so the fields below reflect
            // the database, not the request.
            var agendaItem = GetAgendaItemModel(clientAgendaItem.ID);
            clientAgendaItem.SetValue("status", agendaItem.Status);
            clientAgendaItem.SetValue("flags", agendaItem.Flags);
            clientAgendaItem.SetValue("agendatitle", agendaItem.Title);
            clientAgendaItem.SetValue("amnumber", agendaItem.Number);
            clientAgendaItem.SetValue("usergroupnum", agendaItem.UserGroupID);

            // Reset the dirty flag
            ((AgendaItemEntity)clientAgendaItem).Model.IsDirty = false;
            return clientAgendaItem;
        }

        public bool HasMeetingRun(long meetingId)
        {
            var item = Repository.GetItem((ISession)_session, "ammeeting", meetingId);
            var meeting = item as MeetingEntity;
            return meeting.Model.HasBeenRun;
        }

        #region GetAgendaTree

        public AgendaOutline GetAgendaTree(long meetingId, bool showPreMeetingView)
        {
            MeetingEntity meeting = Repository.GetItem((ISession)_session, "ammeeting", meetingId) as MeetingEntity;
            return showPreMeetingView ? GetPreMeetingTreeFromMeetingEntity(meeting) : GetPostMeetingTreeFromMeetingEntity(meeting);
        }

        private AgendaOutline GetPostMeetingTreeFromMeetingEntity(MeetingEntity meeting)
        {
            // For the post meeting tree we want to be sure the agenda outline selected is for
            //	the final outline. If no outline for the meeting that is final exists then we should return an empty tree.
            //	For the post minutes tree we would only show this when the meeting has been run
            AgendaOutlineCollection agendaOutlines = GetAgendaOutlineForMeeting(meeting.ID, (long)OutlineType.FinalOutline);

            AgendaOutline agendaOutline = new AgendaOutline();
            if (agendaOutlines.Count != 0)
            {
                // Additional meeting items are loaded only when a final outline exists. With no
                // outline an empty outline is returned.
                meeting.LoadAdditionalItems(null);
                agendaOutline = LoadTreefromOutline(meeting, agendaOutlines[0]);
            }
            return agendaOutline;
        }

        private AgendaOutline GetPreMeetingTreeFromMeetingEntity(MeetingEntity meeting)
        {
            AgendaOutlineCollection agendaOutlines = GetAgendaOutlineForMeeting(meeting.ID, (long)OutlineType.PreMeeting);

            meeting.LoadAdditionalItems(null);

            if (agendaOutlines.Count == 0)
            {
                // If not on the server we need to create the tree
                CreateNewAgendaOutline(meeting.Model.MeetingTypeId, meeting, (long)OutlineType.PreMeeting);
                // Calls itself again after creating the outline, so the newly stored outline is
                // read back through the normal query path.
                return GetPreMeetingTreeFromMeetingEntity(meeting);
            }

            return LoadTreefromOutline(meeting, agendaOutlines[0]);
        }

        private AgendaOutlineCollection GetAgendaOutlineForMeeting(long meetingID, long outlineType)
        {
            Query outlineQuery = this.CreateUnNamedQuery("amagendaoutline");
            outlineQuery.AddConstraint("ammeetingnum", meetingID);
            outlineQuery.AddConstraint("amoutlinetype", outlineType);
            var outlineList = outlineQuery.Execute(null).ToElementList(-1L, 2L);
            return new AgendaOutlineCollection(outlineList);
        }

        private AgendaOutline LoadTreefromOutline(MeetingEntity meeting, AgendaOutline outline)
        {
            Query sectionQuery = CreateUnNamedQuery("amagendasection");
            sectionQuery.AddConstraint("agendaoutlinenum", outline.Id);
            // Loads every section of the outline at once; the hierarchy is assembled from this
            // flat list below.
            var sectionList = sectionQuery.Execute(null).ToElementList(-1L, 2L, "LoadAdditionalProperties");
            AgendaOutlineSectionCollection sectionCollection = new AgendaOutlineSectionCollection(sectionList);

            // We want to select the meeting specific agenda item list entries so we can keep track of when they were inserted
            Query ammeetxagendaitemQuery = CreateUnNamedQuery("ammeetxagendaitem");
            ammeetxagendaitemQuery.AddConstraint("ammeetingnum", meeting.ID);
            // Excludes links whose agenda item is a section, so only real agenda items are matched
            // to sections.
            ammeetxagendaitemQuery.AddConstraint("agendaitemnum.issection", 0L);
            var ammeetxagendaitemList = ammeetxagendaitemQuery.Execute(null).ToElementList(-1L, 2L);
            LinkMeetingToAgendaItemCollection ammeetxagendaitemResults = new LinkMeetingToAgendaItemCollection(ammeetxagendaitemList);

            // Root sections are those with parent 0, taken in Sequence order.
            foreach (AgendaOutlineSection rootSection in new AgendaOutlineSectionCollection(sectionCollection.Cast<AgendaOutlineSection>().Where(section => section.ParentId == 0).OrderBy(section => section.Sequence)))
            {
                // Without closed-session access the closed root section is still listed, but its
                // children are not loaded.
                if (rootSection.IsClosedSession && !meeting.Model.HasClosedSessionAccess)
                {
                    outline.RootSections.Add(rootSection);
                    continue;
                }
                outline.RootSections.Add(rootSection);

                GetSection(rootSection, sectionCollection, ammeetxagendaitemResults, (MeetingTypePrivileges)meeting.Model.Privileges);
            }


            return outline;
        }

        #endregion // GetAgendaTree

        public bool UnpublishMeeting(long meetingId, PublishType publishType)
        {
            ////////////////////////////////////////////////////////
            // Remove previously published documents
            // First any supporting attachments
            // This won't happen during publishing public docs because there are no attachments
            // on the public meeting doc, but packets would need to support this
            DataAccess da = ObData;
            // Supporting attachments are cleared only for public agendas and minutes. For other
            // types only primary documents are removed below.
            if (publishType == PublishType.PublicAgenda || publishType == PublishType.PublicMinutes)
            {
                PublishedDocumentList supList = da.GetPublishedSupportingDocumentsList(meetingId);
                foreach (PublishedDocument publishedSupporting in supList)
                {
                    // An attachment is removed only when its material flag matches the type being
                    // unpublished. Agenda material survives a minutes unpublish, and the reverse.
                    if ((publishedSupporting.IsAgendaSupportingMaterial && publishType == PublishType.PublicAgenda)
                        || (publishedSupporting.IsMinutesSupportingMaterial && publishType == PublishType.PublicMinutes))
                    {
                        Document publishedDoc = Document.FromID(_session, publishedSupporting.PublishedDocumentID);
                        // A document that was already deleted is not deleted again, but its
                        // published record is still removed so no stale entry remains.
                        if (!publishedDoc.IsDeleted)
                        {
                            publishedDoc.Delete();
                        }
                        da.DeletePublishedDocumentRecord(publishedSupporting.ID);
                    }
                }
            }
            // Then the primary
            PublishedDocumentList primaryList = da.GetPublishedPrimaryDocumentsList(meetingId);
            foreach (PublishedDocument publishedPrimary in primaryList)
            {
                // Only delete it if it is one we want to remove.  eg public meeting packet removal should
                // not remove public meeting document or agenda to go.
                if (publishedPrimary.PublishType == (long)publishType)
                {
                    Document publishedDoc = Document.FromID(_session, publishedPrimary.PublishedDocumentID);
                    if (!publishedDoc.IsDeleted)
                    {
                        publishedDoc.Delete();
                    }
                    da.DeletePublishedDocumentRecord(publishedPrimary.ID);
                }
            }
            // Check for zero published documents and reset publish state
            if (da.GetPublishedPrimaryDocumentsList(meetingId).Count == 0)
            {
                da.SetMeetingPublishFlag(meetingId, PublishState.NotPublished);
            }

            return true;
        }

        public bool PublishMeeting(long agendaDocLogNum, PublishFlags attachmentOption, WindowsIdentityImpersonationHelper impersonationHelper, out Exception ex)
        {
            // General overview of this processing:

            // Create a document in the DMS for the public document (either agenda or minutes):
            //	 Use the document type mapping information to determine the target document type.
            //	 Use the converter to create the appropriate source rendition that we can use.
            // Create documents in the DMS for each supporting document (if specific types are required obtain a different
            //	rendition than default and convert if necessary).
            // Create documents in the DMS for the public packet and agenda packet in the same manner as agenda/min.

            // Remove any previously published documents
            // Indicate that the meeting was successfully published.

            DataAccess da = ObData;

            Stream publicStreamForStoring = null;

            long publishedDocId = 0;
            bool success = false;

            PublishType sourcePublishType = PublishType.PublicAgenda;
            long anotherPublishedDocId = 0;

            ex = null;
            try
            {
                using (impersonationHelper.Impersonate())
                {
                    // Get information about the source document
                    AgendaDocumentLogEntry source = da.GetAgendaDocumentLogEntry(agendaDocLogNum);

                    switch (source.DocumentGenerationType)
                    {
                        case DocGenType.TentativeAgenda:
                            sourcePublishType = PublishType.PublicAgenda;
                            break;
                        case DocGenType.TentativeMinutes:
                            sourcePublishType = PublishType.PublicMinutes;
                            break;
                        case DocGenType.AgendaToGo:
                            sourcePublishType = PublishType.AgendaToGo;
                            break;
                        case DocGenType.PublicMeetingPacket:
                            sourcePublishType = PublishType.PublicMeetingPacket;
                            break;
                        case DocGenType.PublicAgendaPacket:
                            sourcePublishType = PublishType.PublicAgendaPacket;
                            break;
                        default:
                            throw new InvalidOperationException(Strings.GetString("STR_AM_PUBLISH_UNSUPPORTED_SOURCE_MEETING_DOCUMENT_TYPE"));
                    }

                    //	Remove any previously published documents of that type
                    UnpublishMeeting(source.MeetingId, sourcePublishType);

                    Document sourceDocument = Document.FromID(_session, source.DocumentId);
                    Rendition sourceRendition;
                    // The privilege override covers only reading the default rendition; it is
                    // released before any storing begins.
                    using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ReadRenditionPages)) {
                        sourceRendition = sourceDocument.LatestRevision.DefaultRendition;
                    }

                    //	Which document type to map to?
                    long amMeetingTypeId = GetMeeting(source.MeetingId).MeetingTypeId;
                    long targetDocumentTypeId = da.GetTargetDocumentType(amMeetingTypeId, sourceDocument.DocumentTypeID);
                    // Zero means the meeting type has no mapping for this source document type,
                    // and publishing stops.
                    if (targetDocumentTypeId == 0)
                    {
                        throw new InvalidOperationException(Strings.GetString("STR_AM_PUBLISH_TARGET_DOCTYPE_MAPPING_NOT_FOUND"));
                    }

                    // If this is a packet, the packet creation will publish all the documents, then packet creator will
                    // set the publish flag on the meeting.
                    if (sourcePublishType == PublishType.PublicMeetingPacket || sourcePublishType == PublishType.PublicAgendaPacket)
                    {
                        if (PublishMeetingPacket(source.MeetingId, amMeetingTypeId, source.DocumentId, attachmentOption, sourcePublishType) > 0)
                        {
                            da.SetMeetingPublishFlag(source.MeetingId, PublishState.Published);
                            success = true;
                        }
                    }
                    else// if it isn't a packet, do the packet last because the packet test as above will set the meeting publish state
                    {
                        // Do the source document first and create rendition from it
                        DocumentDataProvider docData = new DocumentDataProvider(_session);
                        IConverter converter = null;
                        // A converter is requested only when the source can become Word2007Open.
                        // Otherwise converter stays null and the content is stored unchanged by
                        // copying.
                        if (ConverterFactory.CanConvertTo(sourceRendition.FileType.DisplayType, sourceRendition.FileType.FileTypeID, Meldanix.FileTypes.Word2007Open))
                        {
                            converter = ConverterFactory.GetConverter(sourceRendition.FileType.DisplayType, sourceRendition.FileType.FileTypeID);
                        }

                        using (PageData sourcePageData = docData.GetDocument(sourceRendition, ContentType.Original))
                        {
                            // NEED TO CLOSE THE SOURCE PAGE DATA STREAM AFTER CREATING/STORING THE PUBLIC DOCUMENT!

                            // Store the public minutes/agenda use either native or Word 2007/2010 format
                            Meldanix.Applications.AgendaMinutes.Common.PublishFlags supportingMaterialAttachmentOption = attachmentOption;
                            // agenda to go never includes supporting material
                            if (sourcePublishType == PublishType.AgendaToGo)
                            {
                                supportingMaterialAttachmentOption = PublishFlags.None;
                            }
                            publishedDocId = this.PublishMeetingDocument(converter, sourcePageData.Stream, sourceDocument, source.MeetingId, targetDocumentTypeId, Meldanix.FileTypes.Word2007Open, sourcePublishType, supportingMaterialAttachmentOption);

                            // Only create a native doc rendition for public agendas or minutes - not supported for agenda to go.
                            publicStreamForStoring = Meldanix.Core.Applications.AgendaMinutes.DocumentGeneration.MeetingDocument.ReplaceBookmarksWithHyperlinks(source.MeetingId, sourcePageData.Stream);
                            // If we did not already convert to a stream, that implies that the public document was already
                            // converted to PDF. In that case convert to stream in case a rendition is needed.
                            if (publicStreamForStoring == null)
                            {
                                publicStreamForStoring = new MemoryStream();
                                // The source stream has already been read by the first
                                // PublishMeetingDocument call, so it must be rewound before
                                // copying or the copy would be empty.
                                sourcePageData.Stream.Seek(0, SeekOrigin.Begin);
                                StreamUtils.CopyStreamToStream(sourcePageData.Stream, publicStreamForStoring);
                                // Rewinds the copy so the next reader starts at the first byte.
                                publicStreamForStoring.Seek(0, SeekOrigin.Begin);
                            }
                        }

                        // Stores the PDF against the document just created for the Word copy. When
                        // publishedDocId is above zero, PublishMeetingDocument adds a rendition to
                        // that document and returns its ID, so anotherPublishedDocId equals
                        // publishedDocId and no second published-document record is written.
                        anotherPublishedDocId = PublishMeetingDocument(converter, publicStreamForStoring, sourceDocument, source.MeetingId, sourceDocument.DocumentTypeID, Meldanix.FileTypes.PDF, sourcePublishType, PublishFlags.None, 0, publishedDocId);

                        // Supporting material is published only for public agendas or minutes, and
                        // only with LinkAndEmbedSupportingMaterial. A tentative agenda reads the
                        // pre-meeting outline; minutes read the final outline.
                        if (sourcePublishType != PublishType.AgendaToGo && attachmentOption == PublishFlags.LinkAndEmbedSupportingMaterial)
                        {
                            OutlineType or = source.DocumentGenerationType == DocGenType.TentativeAgenda ? OutlineType.PreMeeting : OutlineType.FinalOutline;
                            PublishFlags supportingPublishType = PublishFlags.AgendaSupportingMaterial;
                            if (sourcePublishType == PublishType.PublicMinutes)
                            {
                                supportingPublishType = PublishFlags.MinutesSupportingMaterial;
                            }
                            this.PublishSupportingMaterials(source.MeetingId, amMeetingTypeId, or, supportingPublishType);
                        }
                        // If native rendition of public agenda/minutes was stored, set meeting flag
                        if (publishedDocId > 0 && anotherPublishedDocId > 0)
                        {
                            da.SetMeetingPublishFlag(source.MeetingId, PublishState.Published);
                            success = true;
                        }
                    }
                }
            }
            catch (Exception thrownEx)
            {
                ex = thrownEx;
            }
            finally
            {
                // Runs on success and on failure, so the in-memory or converted copy is always
                // closed.
                if (publicStreamForStoring != null)
                {
                    publicStreamForStoring.Close();
                    publicStreamForStoring = null;
                }
            }
            return success;
        }

        public PublishedMeetingDocumentTypeFlags GetPublishedMeetingDocumentTypes(long meetingId)
        {
            PublishedMeetingDocumentTypeFlags pubFlags = PublishedMeetingDocumentTypeFlags.None;

            // Loop through all the published documents and set flags based on how they were produced
            DataAccess da = ObData;
            PublishedDocumentList resultsList = da.GetPublishedPrimaryDocumentsList(meetingId);
            foreach (PublishedDocument publishedDoc in resultsList)
            {
                // Publish types not listed below are ignored and add no flag.
                Meldanix.Applications.AgendaMinutes.Common.PublishType publishType = (PublishType)publishedDoc.PublishType;

                switch (publishType)
                {
                    case PublishType.PublicAgenda:
                        pubFlags |= PublishedMeetingDocumentTypeFlags.PublicAgenda;
                        break;
                    case PublishType.PublicMinutes:
                        pubFlags |= PublishedMeetingDocumentTypeFlags.PublicMinutes;
                        break;
                    case PublishType.AgendaToGo:
                        pubFlags |= PublishedMeetingDocumentTypeFlags.AgendaToGo;
                        break;
                    case PublishType.PublicMeetingPacket:
                        pubFlags |= PublishedMeetingDocumentTypeFlags.PublicMeetingPacket;
                        break;
                    case PublishType.PublicAgendaPacket:
                        pubFlags |= PublishedMeetingDocumentTypeFlags.PublicAgendaPacket;
                        break;
                }
            }
            return pubFlags;
        }

        private Stream ProduceTargetDocumentPageDataStream(IConverter converter, Stream sourcePageDataStream, TargetFileType targetAsposeFileType, bool useHTMLFormatOptions = false)
        {
            Stream newStreamWithConvertedContent = null;
            if (converter != null)
            {
                if (useHTMLFormatOptions) {
                    newStreamWithConvertedContent = converter.ConvertTo(sourcePageDataStream, targetAsposeFileType, new ConversionProperties {HtmlFormatOptions = HtmlFormatOptions.RelativeCssLinks});
                } else {
                    newStreamWithConvertedContent = converter.ConvertTo(sourcePageDataStream, targetAsposeFileType, new ConversionProperties());
                }
            }
            else
            {
                // Without a converter the content is copied as-is from the stream's current
                // position. Callers rewind first, so the whole source is copied.
                newStreamWithConvertedContent = new MemoryStream();
                StreamUtils.CopyStreamToStream(sourcePageDataStream, newStreamWithConvertedContent);
            }

            return newStreamWithConvertedContent;
        }

        private long PublishMeetingDocument(IConverter converter, Stream pageDataStream, Document docToPublish,
                                            long meetingId, long targetDocTypeId, Meldanix.FileTypes targetFileType,
                                            PublishType publishType, PublishFlags publishFlags, long agendaItemId = 0,
                                            long itemNumToStoreRenditionAgainst = 0)
        {
            // store the document
            // start by converting it to the target type as necessary
            long newPublishedDocId = 0;
            FileType targetFileTypeObj = FileType.FromID(_session.DataSourceName, targetFileType);

            // Only two file types are supported (word and pdf) as per original agenda architecture
            DataAccess da = ObData;
            // Only Word2007Open and PDF targets are handled. Any other target stores nothing and
            // returns 0.
            if (targetFileType == Meldanix.FileTypes.Word2007Open || targetFileType == Meldanix.FileTypes.PDF)
            {
                TargetFileType converterTargetFileType = TargetFileType.Word2007Open;
                if (targetFileType == Meldanix.FileTypes.PDF)
                {
                    converterTargetFileType = TargetFileType.PDF;
                }
                // The same stream may already have been read by an earlier call, so it is rewound
                // before converting or copying.
                pageDataStream.Seek(0, SeekOrigin.Begin);
                using (var publicStreamForStoring = ProduceTargetDocumentPageDataStream(converter, pageDataStream, converterTargetFileType,
                                                                             converterTargetFileType == TargetFileType.PDF))
                {
                    // The converter or copy leaves the position at the end, so it is rewound
                    // before storing.
                    publicStreamForStoring.Seek(0, SeekOrigin.Begin);
                    // PDF with a document to attach to: the PDF is added as a PDFA rendition of
                    // that existing document and its ID is returned. No new document or
                    // published-document record is created on this path.
                    if (targetFileType == Meldanix.FileTypes.PDF && itemNumToStoreRenditionAgainst > 0)
                    {
                        Document docToAttachRenditionTo = Document.FromID(_session, itemNumToStoreRenditionAgainst);
                        // The license override lasts only for the rendition store.
                        using (_session.Security.OverrideProductLicense(ServerProductCode.ImagingAdminConsoleProdID))
                        {
                            da.StoreDocumentRendition(docToAttachRenditionTo, publicStreamForStoring, FileType.FromID(_session.DataSourceName, Meldanix.FileTypes.PDFA));
                        }
                        newPublishedDocId = docToAttachRenditionTo.ID;
                        return newPublishedDocId;
                    }

                    // Create the document and store the rendition
                    // Copy meta data from the source document, except use the target doc type id and PDF
                    Document newPublishedDoc = da.CreateDocumentInDMS(publicStreamForStoring,
                        docToPublish.DocumentTypeID, docToPublish.KeywordRecords, targetDocTypeId, targetFileTypeObj);

                    // Record the published doc info
                    da.AddPublishedDocumentRecord(meetingId, publishType, publishFlags, docToPublish.ID, newPublishedDoc.ID, agendaItemId, docToPublish.LatestRevisionID);

                    newPublishedDocId = newPublishedDoc.ID;
                }
            }
            return newPublishedDocId;
        }

        private long PublishAgendaToGoDocument(IConverter converter, Stream pageDataStream, Document docToPublish, long meetingId, long targetDocTypeId)
        {
            long newPublishedDocId = 0;
            FileType targetFileTypeObj = FileType.FromID(_session.DataSourceName, Meldanix.FileTypes.Word2007Open);

            // Only word is supported for agenda to go
            DataAccess da = ObData;
            TargetFileType converterTargetFileType = TargetFileType.Word2007Open;
            // Rewinds because the caller may have already read this stream.
            pageDataStream.Seek(0, SeekOrigin.Begin);
            using (Stream publicStreamForStoring = ProduceTargetDocumentPageDataStream(converter, pageDataStream, converterTargetFileType))
            {
                publicStreamForStoring.Seek(0, SeekOrigin.Begin);

                // Create the rendition, with the meeting as the document for rendition mapping
                newPublishedDocId = da.StoreRendition(docToPublish, publicStreamForStoring, targetFileTypeObj);
            }

            return newPublishedDocId;
        }

        private bool IsSupportedSourceFileTypeForPublish(Rendition sourceRendition)
        {
            // This is the set of source types that can be fetched for publishing. Anything else is
            // replaced by a placeholder Word document.
            return sourceRendition.FileTypeID == (long)Meldanix.FileTypes.Word2007 ||
                sourceRendition.FileTypeID == (long)Meldanix.FileTypes.Word2010 || sourceRendition.FileTypeID == (long)Meldanix.FileTypes.Word2013 ||
                sourceRendition.FileTypeID == (long)Meldanix.FileTypes.PDF || sourceRendition.FileType.IsPrintStreamFileType || sourceRendition.FileTypeID == (long)Meldanix.FileTypes.Word2007Open || sourceRendition.FileType.DisplayType == DisplayType.Image || sourceRendition.FileTypeID == (long)Meldanix.FileTypes.RTF || sourceRendition.FileTypeID == (long)Meldanix.FileTypes.Word2016;
        }

        private bool IsFileTypeThatRequiresConverter(Rendition sourceRendition)
        {
            // This is a subset of the supported types above. Only these, plus placeholders, get an
            // explicit converter and are fetched as Original rather than as PDF.
            bool isFileTypeThatRequiresConverter = sourceRendition.FileTypeID == (long)Meldanix.FileTypes.Word2010 ||
                sourceRendition.FileTypeID == (long)Meldanix.FileTypes.Word2007 || sourceRendition.FileTypeID == (long)Meldanix.FileTypes.Word2013 ||
                sourceRendition.FileTypeID == (long)Meldanix.FileTypes.PDF;
            return isFileTypeThatRequiresConverter;
        }

        private PageData GeneratePlaceholderWordDocument(string textToOutputInWordDoc)
        {
            // This becomes a Word doc (FileTypeId==12), but they want the doc to keep the original file extension so that the document can be reinserted into Unity Forms
            string fileExtension = FileType.FromID(_session.DataSourceName, Meldanix.FileTypes.Word2007).Extension;
            return new PageData(AgendaMinutes.DocumentGeneration.OpenXML.CreatePlaceholderWordDocument(textToOutputInWordDoc), fileExtension);
        }

        private PageData GetPageDataForPublishSourceDocument(DocumentDataProvider docData, Rendition sourceRendition, ContentType sourceDocumentRetrievalType)
        {
            PageData sourcePageData = null;
            // The placeholder text names the source document and its extension so readers can tell
            // which attachment failed to convert.
            string textToOutputInWordDoc = Strings.GetString("STR_AM_PUBLISH_FAILURE_TO_CONVERT_PLACEHOLDER", sourceRendition.Document.Name, sourceRendition.FileExtension);

            bool createPlaceHolder = true;
            if (IsSupportedSourceFileTypeForPublish(sourceRendition))
            {
                sourcePageData = docData.GetDocument(sourceRendition, sourceDocumentRetrievalType);
                // A supported type that still yields no page data also falls back to the
                // placeholder.
                createPlaceHolder = (sourcePageData == null);
            }

            if (createPlaceHolder)
            {
                sourcePageData = this.GeneratePlaceholderWordDocument(textToOutputInWordDoc);
            }
            return sourcePageData;
        }

        /// <summary>
        /// Publishes the supplemental materials for a meeting
        /// </summary>
        /// <param name="meetingId">The meeting to publish supplemental materials</param>
        /// <param name="outlineType">The outline to publish</param>
        /// <param name="publishFlags">Describes what supplemental materials to publish</param>
        private void PublishSupportingMaterials(long meetingId, long meetingTypeId, OutlineType outlineType, PublishFlags publishFlags)
        {
            // get a list of all supporting documents
            // for each one, convert the default rendition if necessary, or insert a Word placeholder document if it cannot be converted

            Meldanix.Core.Applications.AgendaMinutes.Data.AgendaSectionList agendaSections = Meldanix.Core.Applications.AgendaMinutes.Data.Meeting.GetPublicAgendaSectionList(_session, meetingId, outlineType);
            Meldanix.Core.Applications.AgendaMinutes.Data.AgendaItemList agendaItems = Meldanix.Core.Applications.AgendaMinutes.Data.Meeting.GetPublicAgendaItemList(_session, meetingId, outlineType);
            // The tree is built in publish mode from the public section and item lists, so only
            // public content is walked for attachments.
            AgendaTree agendaTree = PublicMeetingDocument.BuildAgendaTree(hideClosedSessions: true, sections: agendaSections, items: agendaItems);

            foreach (Meldanix.Core.Applications.AgendaMinutes.Data.SupportingDocument suppDoc in RecurseAgendaTreeForSupportingDocuments(agendaTree, false, false))
            {
                Document docToPublish = Document.FromID(_session, suppDoc.DocumentId);
                Rendition sourceRendition;
                using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ReadRenditionPages)) {
                    sourceRendition = docToPublish.LatestRevision.DefaultRendition;
                }

                DocumentDataProvider docData = new DocumentDataProvider(_session);
                ContentType sourceDocumentRetrievalType = ContentType.PDF;

                IConverter converter = null;
                // Unsupported types become a generated Word placeholder, so they need the Word2007
                // converter rather than one for their own file type.
                bool createPlaceHolder = !IsSupportedSourceFileTypeForPublish(sourceRendition);
                if (IsFileTypeThatRequiresConverter(sourceRendition) || createPlaceHolder)
                {
                    FileType fileType = sourceRendition.FileType;

                    if (createPlaceHolder)
                    {
                        fileType = FileType.FromID(_session.DataSourceName, Meldanix.FileTypes.Word2007);
                    }

                    converter = ConverterFactory.GetConverter(fileType.DisplayType, fileType.FileTypeID);
                    // Converted or placeholder content is fetched as the original; otherwise the
                    // store's PDF content is requested directly.
                    sourceDocumentRetrievalType = ContentType.Original;
                }

                using (PageData sourcePageData = this.GetPageDataForPublishSourceDocument(docData, sourceRendition, sourceDocumentRetrievalType))
                {
                    // NEED TO CLOSE THE SOURCE PAGE DATA STREAM AFTER CREATING/STORING THE PUBLIC DOCUMENT!

                    // Create the target document
                    long targetDocTypeId = ObData.GetTargetDocumentType(meetingTypeId, docToPublish.DocumentTypeID);
                    // A missing mapping throws partway through the loop. Supporting documents
                    // already published in earlier iterations stay published.
                    if (targetDocTypeId == 0)
                    {
                        throw new InvalidOperationException(Strings.GetString("STR_AM_PUBLISH_SUPPORTING_MATERIAL_DOCTYPE_MAPPING_NOT_FOUND"));
                    }
                    // Each supporting document is recorded as an Attachment tied to its agenda
                    // item, and is always targeted at Word2007Open.
                    this.PublishMeetingDocument(converter, sourcePageData.Stream, docToPublish, meetingId, targetDocTypeId, Meldanix.FileTypes.Word2007Open, PublishType.Attachment, publishFlags, suppDoc.AgendaItemId, 0);
                }
            }
        }

        #endregion
    }
}
