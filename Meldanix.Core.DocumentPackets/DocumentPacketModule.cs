/*
 * Serves as the session-bound entry point for document packet work: it lists packet templates,
 * evaluates a template's item sets into packet item elements, gathers keywords and page counts,
 * and turns the chosen items into page data for generation. The constructor checks the license and
 * the user privilege once. After that, every public method relies on the stored session for
 * lookups, and treats a null lookup result as a missing item or missing rights. Generation, ad hoc
 * generation and preview are handed to an asynchronous worker that returns a guid. Callers then
 * poll IsGenerationComplete with that guid and read the result once, since reading it removes the
 * entry from the session's document packet cache. Packet jobs can also be enqueued, listed and
 * deleted from here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Common.Core.DocumentPackets;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Model.DocumentPacket;
using Meldanix.Core.Applications;
using Meldanix.Core.Canvas;
using Meldanix.Core.Canvas.CustomQueries;
using Meldanix.Core.DocumentPackets.Scheduler;
using Meldanix.Core.License;
using Meldanix.Core.Scheduler;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Types;
using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;
using Meldanix.Workflow;
using Meldanix.Workflow.Shared;
using Meldanix.Configuration.Repository;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.DocumentPackets
{
    /// <summary>
    /// An instance exists only when construction passed both the license and the privilege checks,
    /// so the public methods do not repeat those checks.
    /// </summary>
    public class DocumentPacketModule
    {
        #region Fields

        /// <summary>
        /// Every lookup in this class goes through this session. Document lookups that return null
        /// are reported as insufficient rights rather than as a missing document.
        /// </summary>
        private readonly Session _session;
        /// <summary>
        /// The system file type name that virtual e-form documents are stored with;
        /// createVirtualEFormStorageProperties looks it up by this name.
        /// </summary>
        private const string FILE_TYPE_NAME = "Virtual Electronic Form";

        #endregion

        #region Constructor
        public DocumentPacketModule(Session session)
        {
            // Validated first because the license lookup below reads DataSourceName from the
            // session.
            Meldanix.Types.Guard.VerifyArgumentNotNull(session, "session");

            _session = session;

            // The license is checked before the user privilege. Either failure writes a message to
            // the error viewer and throws, so the object is never created.
            if (!LicenseManager.GetLicenseManager(_session.DataSourceName).IsProductLicenseAccessible(session, ProductType.DocumentPackets))
            {
                ErrorViewerWriter.WriteMessage("No Document Packets license found.");
                throw new ApplicationException("Invalid Licensing.");
            }

            if (!_session.HasPermission(ClientPrivilege.DocumentPackets))
            {
                ErrorViewerWriter.WriteMessage("Current user does not have the Document Packets user group privilege.");
                throw new ApplicationException("Insufficient permissions.");
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Returns all the document packet templates available, if primaryDocTypeId is 0 or templates for that document type.
        /// </summary>
        public ElementList GetTemplates(long primaryDocTypeId)
        {
            // Any id of zero or less selects every template. For example, -1 returns all
            // templates, while 42 returns only those for document type 42.
            DocPacketTemplateList templates = primaryDocTypeId <= 0 ?
                DocPacketTemplate.AllDocPacketTemplates(_session) :
                DocPacketTemplate.DocPacketTemplatesForDocTypeID(_session, primaryDocTypeId);

            var result = new ElementList();
            foreach (DocPacketTemplate template in templates)
            {
                // Each template is converted to its model, and only the backing element is
                // returned; the order follows the template list.
                result.Add(template.ToModel().BackingElement);
            }
            return result;
        }

        /// <summary>
        /// Returns all the document packet templates available for the Document which was selected, if the current user has sufficient rights
        /// </summary>
        public ElementList GetTemplatesForDocId(long docId, out string documentName)
        {
            // A null result is taken to mean that the user cannot see the document, so it is
            // reported as a rights problem.
            var selectedDocument = Document.FromID(_session, docId);

            if (selectedDocument == null)
            {
                ErrorViewerWriter.WriteMessage(LogLevel.Error,
                    $"Current user does not have sufficient rights for docid {docId}");
                throw new ApplicationException("Insufficient permissions");
            }

            // The localized name is returned to the caller alongside the templates, so it can be
            // shown with the list.
            documentName = selectedDocument.NameLocalized;

            // The lookup is delegated to GetTemplates using the document's type. If that id is
            // zero or less, all templates come back.
            return GetTemplates(selectedDocument.DocumentTypeID);
        }

        /// <summary>
        /// Gets a tempate from its ID
        /// </summary>
        /// <returns></returns>
        public Element GetTemplateFromId(long templateId)
        {
            // An unknown template id is an error rather than an empty result.
            var template = DocPacketTemplate.FromID(_session, templateId);
            if (template == null)
            {
                throw new ApplicationException($"No document packet template found for id: {templateId}");
            }

            return template.ToModel().BackingElement;
        }

        /// <summary>
        /// Returns all document packet items in the given template.
        /// </summary>
        /// <param name="xmlForDocComp">the xml string representation of the DocCompVDPXML to return and evaluate child item list values</param>
        public void GetPacketItems(long templateId, long primaryDocId, string xmlForDocComp, out ElementList packetItems, out ElementList itemSets)
        {
            // The template must exist before any item evaluation starts.
            var template = DocPacketTemplate.FromID(_session, templateId);
            if (template == null)
            {
                throw new ApplicationException($"No document packet template found for id {templateId}");
            }

            // Both outputs are created before evaluation, so a template with no sets returns two
            // empty lists.
            packetItems = new ElementList();
            itemSets = new ElementList();

            // Security failures are collected across all sets, so that every failing item is
            // logged before the single exception is thrown at the end.
            bool invalidUserSecurityFound = false;

            // The xml is passed through so that the template can evaluate child item list values
            // against it for this primary document.
            var setsAndItems = template.GetItemSetsAndItems(_session, primaryDocId, xmlForDocComp);

            // A null or empty result leaves both lists empty and never reaches the rights check.
            if (setsAndItems != null && setsAndItems.HasItems())
            {
                foreach (var itemSetsPair in setsAndItems)
                {
                    var itemSet = itemSetsPair.Key;

                    // Every set, including a table of contents set, is added to itemSets before
                    // its items are handled.
                    itemSets.Add(itemSet.ToModel().BackingElement);

                    // It is a TOC Item - no further info evaluated
                    if (itemSet.IsTableOfContents)
                    {
                        // A table of contents set produces one placeholder item, and its work
                        // items are not examined.
                        packetItems.Add(Utility.CreateTableofContentsModel(itemSet).BackingElement);
                        continue;
                    }

                    foreach (var iWorkItem in itemSetsPair.Value)
                    {
                        // Only documents can become packet items; any other work item is traced
                        // and skipped.
                        var doc = iWorkItem as Document;

                        // This should never occur because eForm should filter these out - but in case
                        // it does:
                        if (doc == null)
                        {
                            TraceLogWriter.Write("Encountered an invalid IWorkItem \"{0}\". This item will not be included in the packet.", iWorkItem.NameLocalized);
                            continue;
                        }

                        // Starts as null so that a failure to read the rendition is handled the
                        // same way as a missing rendition.
                        Rendition renditionForDocument = null;
                        try
                        {
                            // Any exception here is swallowed and leaves the rendition null. The
                            // item then falls into the insufficient-rights branch below.
                            renditionForDocument = doc.DefaultRenditionOfLatestRevision;
                        }
                        catch
                        {
                            // no-op
                        }

                        // Any one of three conditions flags the item: no rendition, access not
                        // permitted, or a failed runtime security check. A flagged item is logged
                        // and not added.
                        if (renditionForDocument == null || !iWorkItem.AccessPermitted(_session) || !iWorkItem.RuntimeSecurityCheck(_session, true))
                        {
                            invalidUserSecurityFound = true;
                            ErrorViewerWriter.Write(0, $"User \"{_session.User.ToString()}\" does not have sufficient rights to document type \"{doc.DocumentType}\" for packet \"{template.Name}\"",
                                LogLevel.Error);
                        }
                        else
                        {
                            // OUTPUT form to send to Packet Builder Canvas
                            var model = Utility.CreatePacketItemModel(renditionForDocument, doc.DocumentDate, itemSet, "");

                            // Date filtering applies only when the template enables date ranges
                            // and the model is not already immune.
                            if (template.UseDateRangeForPacketContent && !model.ImmuneToDateFiltering)
                            {
                                // A set excluded from date filtering keeps its items regardless of
                                // their dates, by marking them immune.
                                if (itemSet.IsExcludeFromDateFiltering())
                                {
                                    model.ImmuneToDateFiltering = true;
                                }
                                else
                                {
                                    // The template's date keyword type is used unless the set
                                    // overrides it with its own.
                                    var keywordType = template.DateFilterKeywordType;
                                    if (itemSet.OverrideDateRangeKeywordType)
                                    {
                                        keywordType = itemSet.DateFilterKeywordType;
                                    }

                                    // A document without a date in that keyword is dropped with a
                                    // trace entry only. It is not counted as a security failure.
                                    var dateValue = Utility.GetDateTimeKeywordValue(renditionForDocument.Document, keywordType);
                                    if (!dateValue.HasValue)
                                    {
                                        TraceLogWriter.Write("Could not populate filter Date value for packet document \"{0}\" from Keyword Type \"{1}\". This document will not be included in the packet.", iWorkItem.NameLocalized, keywordType.NameLocalized);
                                        continue;
                                    }

                                    // The date is recorded on the model; this method does not
                                    // compare it with any range itself.
                                    model.FilterDateValue = dateValue.GetValueOrDefault();
                                }
                            }
                            packetItems.Add(model.BackingElement);
                        }
                    }
                }
                // Runs after all sets are processed. If any item failed the rights checks, the
                // whole call fails, even though other items were built.
                if (invalidUserSecurityFound)
                {
                    throw new ApplicationException($"User \"{_session.User.ToString()}\" does not have sufficient " +
                        $"rights to document types required by the packet \"{template.Name}\"");
                }
            }
        }

        public ElementList GetCustomQueriesForPacketTemplate(long templateId)
        {
            var template = DocPacketTemplate.FromID(_session, templateId);
            if (template == null)
            {
                throw new ApplicationException($"No document packet template found for id {templateId}");
            }

            var result = new ElementList();
            // All custom queries available to the session are fetched once and used as a lookup
            // for the template's queries.
            var queries = CustomQuery.GetCustomQueries(_session, CustomQueryModule.UnityClientUICustomQueryCallbackDelegate);
            // Each tuple pairs a template query with its output point, and both go into the
            // returned model.
            foreach (var customQueryTuple in template.CustomQueries)
            {
                var templateQuery = customQueryTuple.Item1;
                var outputPoint = customQueryTuple.Item2;
                var query = queries.Find(templateQuery.CustomQueryID);
                // A template query whose id is not in the fetched list is left out without any
                // message.
                if (query != null)
                {
                    result.Add(templateQuery.ToModel(outputPoint).BackingElement);
                }
            }

            return result;
        }

        public ElementList GetPacketKeywords(long templateId, long primaryDocId, out string keywordValuesCacheGuid)
        {
            // Both the template and its document type must resolve, otherwise the call throws.
            var template = DocPacketTemplate.FromID(_session, templateId);
            if (template == null)
            {
                throw new ApplicationException($"No document packet template found for id {templateId}");
            }

            var docType = DocumentType.FromID(_session, template.DocTypeID);
            if (docType == null)
            {
                throw new ApplicationException($"No document type found for id {template.DocTypeID}");
            }

            // The retrieval service builds the keyword records from the document type, the primary
            // document and the template's keyword templates, and it also supplies the cache guid
            // through the out parameter. The records are then serialized to elements.
            return KeywordSerializer.KeywordTypeSerializer.ToElementList(DocumentPackageKeywordServiceProvider.Retrieve.GetKeywordRecords(_session, docType, primaryDocId, template.DocPacketKeywordTemplates, template, out keywordValuesCacheGuid));
        }

        /// <summary>
        /// Wraps each element in a FinalPacketItemModel, one for one and in the same order.
        /// </summary>
        public List<FinalPacketItemModel> GetFinalPacketItemModels(ElementList items)
        {
            var finalPacketItemModelList = new List<FinalPacketItemModel>();
            foreach (var item in items)
            {
                finalPacketItemModelList.Add(new FinalPacketItemModel(item));
            }

            return finalPacketItemModelList;
        }

        /// <summary>
        /// Returns a list of document packet items for which this user has sufficient rights.
        /// </summary>
        public ElementList GetRenditionInformation(ElementList documents)
        {
            // Only documents whose details could be read end up in the result; every other
            // document is skipped.
            var newContainerModels = new ElementList();
            foreach (var document in documents)
            {
                var packetItemModel = new PacketItemModel(document);
                try
                {
                    // A null document or a null rendition throws an empty exception. This sends
                    // both cases into the same catch as any other failure, which traces the id and
                    // skips the item.
                    var doc = Document.FromID(_session, packetItemModel.Id);
                    if (doc == null)
                        throw new ApplicationException();

                    var rend = doc.DefaultRenditionOfLatestRevision;

                    if (rend == null)
                        throw new ApplicationException();

                    packetItemModel.Name = rend.Document.NameLocalized;
                    packetItemModel.RenditionId = rend.ID;
                    packetItemModel.RevisionId = rend.RevisionID;

                    // Unsupported file types are flagged on the model, but the item is still
                    // returned.
                    packetItemModel.InvalidFileType = !DocumentPacket.IsTypeSupported(rend.FileType);

                    packetItemModel.Date = rend.Document.DocumentDate;
                }
                catch
                {
                    TraceLogWriter.Write("Could not get a viewable rendition for document with id {0}", packetItemModel.Id);
                    continue;
                }

                // Reached only when the try block completed, so a skipped document never adds an
                // element.
                newContainerModels.Add(packetItemModel.BackingElement);
            }
            return newContainerModels;
        }

        /// <summary>
        /// Returns the page count for each of the documents
        /// </summary>
        public ElementList GetPages(ElementList documentModels)
        {
            // One metadata element is produced for each input model, including failures, so the
            // output count always equals the input count.
            ElementList modelList = new ElementList();
            foreach (Element documentModel in documentModels)
            {
                var docModel = new DocumentModel(documentModel);
                Rendition rendition = null;
                try
                {
                    // Any exception is logged and leaves the rendition null, which gives that
                    // document a page count of zero.
                    rendition = DocumentHelper.GetRenditionFromIds(_session, docModel.DocumentID, docModel.RevisionID, docModel.RenditionID);
                }
                catch (Exception e)
                {
                    ErrorViewerWriter.Write(e, null, LogLevel.Error);
                }

                var model = new PagesMetaData
                {
                    Document = docModel
                };

                if (rendition != null)
                {
                    // Page counts are requested for OLE and text renditions as well as other
                    // types.
                    var paramters = new DocumentProperties.QueryParameters
                    {
                        GetPageCountForOLE = true,
                        GetPageCountForText = true
                    };
                    // Only the rendering information is queried, and its page count is copied onto
                    // the model.
                    var docProps = DocumentProperties.GetDocumentProperties(_session, rendition, DocumentProperties.QueryFlags.RenderingInfo, paramters);
                    model.PageCount = docProps.RenderingInfo.PageCount;
                }
                else
                {
                    // incase item doesnt have any pages,this to handle exception in DocumentHelper.GetDataForAllPages method
                    model.PageCount = 0;
                }

                modelList.Add(model.BackingElement);
            }
            return modelList;
        }

        public long GetPacketTemplateID(string packetTemplateName)
        {
            // The name is matched against every template, not only those for a particular document
            // type.
            var template = DocPacketTemplate.AllDocPacketTemplates(_session).Find(packetTemplateName);
            if (template == null)
            {
                throw new ArgumentException($"Document Packet Template '{packetTemplateName}' not found.");
            }

            return template.ID;
        }

        public Document CreatePrimaryDocument(long docTypeID, KeywordList keywords)
        {
            // Looks up the type by id; the name overload below follows the same path after a
            // lookup by name.
            var documentType = DocumentType.FromID(_session, docTypeID);
            if (documentType == null)
            {
                throw new ArgumentException($"Document Type '{docTypeID}' not found.");
            }

            // Builds the storage properties, then stores a blank virtual e-form of that type
            // carrying the given keywords.
            var props = createVirtualEFormStorageProperties(documentType, keywords);
            return createVirtualEForm(props);
        }

        public Document CreatePrimaryDocument(string docTypeName, KeywordList keywords)
        {
            // Looks up the type by name among all document types available to the session.
            var documentType = DocumentType.GetDocumentTypes(_session).Find(docTypeName);
            if (documentType == null)
            {
                throw new ArgumentException($"Document Type '{docTypeName}' not found.");
            }

            var props = createVirtualEFormStorageProperties(documentType, keywords);
            return createVirtualEForm(props);
        }

        public void GetPacketItemsForGeneratedPacket(DocPacket packet, out ElementList packetItemElements, out ElementList templateItemSets)
        {
            ElementList ignored;
            // Re-evaluates the template to get its item sets and the currently evaluated items.
            // The evaluated items, held in ignored, are later used to find each stored item's set
            // and to list the items that were left out. Passing an empty xml string and hitting
            // any rights failure makes this throw, exactly as in GetPacketItems.
            GetPacketItems(packet.DocPacketTemplateID, packet.PrimaryItemID, string.Empty, out ignored,
                out templateItemSets);

            // Reset NumOfCopies because we w6ant to display item set even if only 1 item in the set and in cases of TOC item sets.
            foreach (var itemSet in templateItemSets)
            {
                // Every set's copy count is forced to 1.
                itemSet["NumOfCopies"] = 1;
            }

            // The items actually stored for this generated packet, in stored order.
            var items = DocPacketItem.GetDocPacketItemsForGeneratedPacket(_session, packet.ID);
            var itemSets = packet.Template.ItemSets;

            packetItemElements = new ElementList();

            var tocExists = false;
            foreach (var item in items)
            {
                if (item.IsTableOfContents)
                {
                    // A stored table of contents item is shown using the first table of contents
                    // set of the template.
                    var itemSet = itemSets.FirstOrDefault(set => set.IsTableOfContents);
                    packetItemElements.Add(Utility.CreateTableofContentsModel(itemSet).BackingElement);
                    tocExists = true;
                }
                else
                {
                    var document = Document.FromID(_session, item.ItemNum);

                    var rend = document?.DefaultRenditionOfLatestRevision;

                    //Get the corresponding Element from the backingElements based on the Id
                    var existingElement = ignored.FirstOrDefault(e => e["Id"]?.Equals(rend.DocumentID) ?? false);

                    // Stays null when the document was not among the evaluated items, so the model
                    // is then built without a set.
                    DocPacketTemplateItemSet itemSet = null;
                    if (existingElement != null)
                    {
                        itemSet = itemSets.FirstOrDefault(set =>
                            set.ID.Equals(existingElement["ItemSetID"]));
                    }

                    // The stored page range is carried into the model, so the display matches what
                    // was generated.
                    packetItemElements.Add(Utility.CreatePacketItemModel(rend, rend.Document.DocumentDate, itemSet, item.PageRange)
                                                 .BackingElement);
                }
            }

            // Copied to a local because C# lambdas cannot capture an out parameter, and the
            // predicate below needs the list.
            var elements = packetItemElements;
            // The predicate is true for an evaluated element that is already represented among the
            // stored items. That is a table of contents element when a table of contents was
            // stored, or a non-table of contents element whose Id matches a stored non-table of
            // contents item. The remaining elements form excludedItems.
            ElementList excludedItems = ignored
                .Except(i =>
                {
                    var val = false;
                    if (tocExists && Convert.ToBoolean(i["IsTableOfContents"]))
                    {
                        val = true;
                    }
                    else
                    {
                        val = elements.Any(e => !Convert.ToBoolean(e["IsTableOfContents"]) && e["Id"].Equals(i["Id"]));// This method is also called from Document Packet Status, where there would not be any aligned items
                    }
                    return val;
                }).ToElementList();

            foreach (var item in excludedItems)
            {
                // Elements that were evaluated but not stored are marked as not included, so they
                // can be shown as available but unused.
                item["IsIncluded"] = false;
            }

            // Stored items come first in stored order, followed by the excluded items.
            packetItemElements = packetItemElements.Concat(excludedItems).ToElementList();
        }

        public void GetPacketItemsForAdHocGeneratedPacket(DocPacket packet, out ElementList packetItemElements)
        {
            // An ad hoc packet skips template evaluation and is rebuilt only from the stored
            // items.
            var items = DocPacketItem.GetDocPacketItemsForGeneratedPacket(_session, packet.ID);
            var templateItemSets = packet.Template.ItemSets;

            packetItemElements = new ElementList();

            foreach (var item in items)
            {
                if (item.IsTableOfContents)
                {
                    var itemSet = templateItemSets.FirstOrDefault(set => set.IsTableOfContents);
                    packetItemElements.Add(Utility.CreateTableofContentsModel(itemSet).BackingElement);
                }
                else
                {
                    var document = Document.FromID(_session, item.ItemNum);

                    var rend = document?.DefaultRenditionOfLatestRevision;

                    // No item set is attached to a non-table of contents item in an ad hoc packet,
                    // but its stored page range is kept.
                    packetItemElements.Add(Utility.CreatePacketItemModel(rend, rend.Document.DocumentDate, null, item.PageRange).BackingElement);
                }
            }
        }
        /// <summary>
        /// Enqueues a DocumentPacketJob
        /// </summary>
        /// <param name="template">Template to be used for the document packet job</param>
        /// <param name="primaryDocId">Primary Document Id of the packet</param>
        /// <param name="documentDate">Document date to be used for the generated packet document</param>
        /// <param name="archiveDocType">Archive document type to be used for the generated packet document</param>
        /// <param name="packetItemElements">Elements that describe the constituent documents of the final generated packet</param>
        /// <param name="keywordRecords">Values of the keywords for the archived document</param>
        public void EnqueueDocumentPacketJob(DocPacketTemplate template, long primaryDocId, DateTime documentDate,
            DocumentType archiveDocType, ElementList packetItemElements, KeywordRecordList keywordRecords)
        {


            // If primary item id is 0, no need to check if user has access to it since it will be created by Packet Generator
            // just before/when the packet is created
            if (primaryDocId > 0 && Document.FromID(_session, primaryDocId) == null)
            {
                // A primary document that does not resolve for this user stops the job before
                // anything is built.
                ErrorViewerWriter.WriteMessage($"Current user does not have sufficient rights for document {primaryDocId}");
                throw new ApplicationException("Insufficient Permissions");
            }

            // When there are no items, no per-item check is made and the job is inserted without
            // items.
            var finalPacketItemModelList = packetItemElements.HasItems() ? this.GetFinalPacketItemModels(packetItemElements) : null;

            if (finalPacketItemModelList != null)
            {
                foreach (var finalPacketItemModel in finalPacketItemModelList)
                {
                    // Table of contents entries have no document, so they are skipped. Every other
                    // item must resolve for the current user.
                    if (!finalPacketItemModel.IsTableOfContents && Document.FromID(_session, finalPacketItemModel.ID) == null)
                    {
                        ErrorViewerWriter.WriteMessage($"Current user does not have sufficient rights for document {finalPacketItemModel.ID}");
                        throw new ApplicationException("Insufficient Permissions");
                    }
                }
            }

            // The job records the primary id, which may be 0, along with the template, the
            // requesting user, the archive type and the date.
            var newJob = new DocumentPacketJob(
                                                primaryDocId,
                                                template.ID,
                                                _session.User.ID,
                                                archiveDocType.ID,
                                                documentDate);

            // Select is lazy, so the job items are built only when InsertNewDocumentPacketJob
            // enumerates them.
            var jobItems = finalPacketItemModelList != null
                                ? finalPacketItemModelList.Select(p => new DocumentPacketJobItem(p))
                                : null;

            // For set-type records, every keyword type that has no keyword gets a newly created
            // one, so each set is complete. For example, a set of types A, B and C holding only A
            // gains keywords for B and C. Records of other storage types are left as they are.
            foreach (KeywordRecord keywordRecord in keywordRecords)
            {
                if (keywordRecord.KeywordRecordType.Type == Meldanix.Keywords.KeywordStorageType.Set)
                {
                    foreach (KeywordType keywordType in keywordRecord.KeywordRecordType.KeywordTypes)
                    {
                        if (!keywordRecord.IsKeywordOfTypePresent(keywordType))
                        {
                            var keyword = keywordType.CreateKeyword(_session);
                            keywordRecord.SetKeyword(keyword);
                        }
                    }
                }
            }

            // Flattens the keywords of all records into job keywords, again lazily until
            // insertion.
            var jobKeywords = keywordRecords.Keywords.Select<Meldanix.Common.Core.Keywords.Keyword, DocumentPacketJobKeyword>(k => new DocumentPacketJobKeyword(k));

            Utility.InsertNewDocumentPacketJob(_session, newJob, jobItems, jobKeywords);
        }

        /// <summary>
        /// Gets all DocumentPacketJobs
        /// </summary>
        /// <returns>Element list of DocumentPacketJob elements</returns>
        public ElementList GetPacketJobs()
        {
            IEnumerable<DocumentPacketJob> jobs;

            // Managers, administrators and institutional super users see every job; other users
            // see only their own.
            if (_session.User.IsManagerOrAdministrator || _session.User.Settings.InstitutionalSuperUser)
            {
                jobs = DocumentPacketJob.GetAllDocumentPacketJobs(_session);
            }
            else
            {
                jobs = DocumentPacketJob.GetDocumentPacketJobsForCurrentUser(_session);
            }

            // Each job is enriched with display names by CreateJobElement.
            return jobs.Select(CreateJobElement).ToElementList();
        }

        /// <summary>
        /// Deletes a DocumemntPacketJob
        /// </summary>
        /// <param name="jobs">The ids of the DocumentPacketJobs to be deleted</param>
        public void DeleteDocumentPacketJobs(IEnumerable<long> jobs)
        {
            // An id is deleted only if the job exists, is in Error status, and the user owns it or
            // is privileged. Any other id is skipped without feedback.
            foreach (var jobId in jobs)
            {
                var job = DocumentPacketJob.FromId(_session, jobId);
                if (job != null && job.Status == JobStatus.Error)
                {
                    if (_session.User.ID == job.UserNum || _session.User.IsManagerOrAdministrator || _session.User.Settings.InstitutionalSuperUser)
                    {
                        job.DeleteJobAndRelatedItems(_session);
                    }
                }
            }
        }

        public string GeneratePacketAsync(long templateId, long primaryDocId, ElementList finalPacketElements,
            KeywordRecordList keywordvaluetemplates, DateTime docDate, long archivedDocTypeId = -1,
            string xmlForDocComp = "", bool overrideTemplateSecurity = false)
        {
            // A null element list is passed to the worker as a null page data list.
            List<PageDataCollection> pdcList = null;

            if (finalPacketElements != null)
            {
                pdcList = this.GetPageDataCollection(finalPacketElements);
            }

            // Returns the guid under which the operation is tracked, for use by the polling and
            // retrieval methods below.
            var response = AsyncPacketGenerationWorker.GeneratePacketAsync(_session, templateId, primaryDocId, pdcList,
                keywordvaluetemplates, docDate, archivedDocTypeId, xmlForDocComp, overrideTemplateSecurity);

            return response;
        }


        /// <summary>
        /// Queues Ad Hoc Packet generation
        /// </summary>
        /// <param name="finalPacketElements">The document information of the constituent packet documents</param>
        /// <param name="keywordValueTemplates">The document keyword values</param>
        /// <param name="docDate">Document date used for the final generated packet</param>
        /// <param name="archivedDocTypeId">The document type of the generated packet</param>
        /// <returns>The queued work GUID</returns>
        public string GenerateAdHocPacketAsync(ElementList finalPacketElements,
            KeywordRecordList keywordValueTemplates,
            DateTime docDate, long archivedDocTypeId)
        {
            // Unlike GeneratePacketAsync, there is no null check here; the elements go straight to
            // GetPageDataCollection.
            var pdcList = this.GetPageDataCollection(finalPacketElements);

            return AsyncPacketGenerationWorker.GenerateAdHocPacketAsync(_session, pdcList, keywordValueTemplates, docDate, archivedDocTypeId);
        }

        /// <summary>
        /// Queues Packet Preview async generation
        /// </summary>
        /// <returns>The queued work GUID</returns>
        public string GeneratePacketPreviewAsync(long templateId, long primaryDocId, ElementList finalPacketElements,
            bool overrideTemplateSecurity = false)
        {
            // The preview uses the same page data conversion as generation and also returns a
            // guid.
            var pageData = this.GetPageDataCollection(finalPacketElements);
            var response = AsyncPacketGenerationWorker.GeneratePacketPreview(_session, templateId, primaryDocId, pageData, overrideTemplateSecurity);

            return response;
        }

        public bool IsGenerationComplete(string cacheGuid, out double progress, out bool isCancelled)
        {
            if (string.IsNullOrEmpty(cacheGuid))
            {
                throw new ArgumentException("Parameter cacheGuid is either null or empty.");
            }

            // The session must already hold the document packet cache map. Its absence is treated
            // as an error, not as an operation that is not yet complete.
            if (!_session.Cache.TryGetItem(CacheKey.DocumentPacketCache, out CacheMap cacheMap))
            {
                throw new InvalidOperationException("Document Packet cache not found in current session cache.");
            }

            // Progress and completion are read from the cached operation, and the cancel state
            // comes back through GetIsComplete. An unknown guid throws.
            if (cacheMap.TryGetValue(cacheGuid, out CachedPacketOperation cappedPacketOperation))
            {
                progress = cappedPacketOperation.Progress;

                return cappedPacketOperation.GetIsComplete(out isCancelled);
            }

            throw new InvalidOperationException($"could not locate CachedPacketOperation for guid {cacheGuid}");
        }

        public long? GetGeneratedPacketFromCache(string cacheGuid)
        {
            if (string.IsNullOrEmpty(cacheGuid))
            {
                throw new ArgumentException("Parameter cacheGuid is either null or empty.");
            }

            CacheMap cacheMap = null;
            if (!_session.Cache.TryGetItem(CacheKey.DocumentPacketCache, out cacheMap))
            {
                throw new InvalidOperationException("Document Packet cache not found in current session cache.");
            }

            // Returns null while the operation is unfinished. Once finished, reading the result
            // removes the entry, so the document id can be fetched only once.
            return this.GetResultFromCache<Document>(cacheMap, cacheGuid)?.ID;
        }

        public string GetPacketPreviewFromCache(string cacheGuid)
        {
            if (string.IsNullOrEmpty(cacheGuid))
            {
                throw new ArgumentException("Parameter cacheGuid is either null or empty.");
            }

            if (!_session.Cache.TryGetItem(CacheKey.DocumentPacketCache, out CacheMap cacheMap))
            {
                throw new InvalidOperationException("Document Packet cache not found in current session cache.");
            }

            // The preview result is expected to be a string. Like the packet result, it is removed
            // from the cache when read.
            var resultString = this.GetResultFromCache<string>(cacheMap, cacheGuid);

            return resultString;
        }

        public void CancelPacketOperation(string cacheGuid)
        {
            if (string.IsNullOrEmpty(cacheGuid))
            {
                throw new ArgumentException("Parameter cacheGuid is either null or empty.");
            }

            TraceLogWriter.Write("Cancel requested for packet with guid " + cacheGuid);

            // Only requests cancellation on the cached operation. A missing cache map or guid
            // makes this a silent no-op.
            if (_session.Cache.TryGetItem(CacheKey.DocumentPacketCache, out CacheMap cacheMap) && cacheMap.TryGetValue(cacheGuid, out CachedPacketOperation cappedPacketOperation))
            {
                TraceLogWriter.Write("Attempting to cancel packet with guid " + cacheGuid);
                cappedPacketOperation.RequestCancel();
            }
        }

        public void RemoveCachedOperation(string cacheGuid)
        {
            if (string.IsNullOrEmpty(cacheGuid))
            {
                throw new ArgumentException("Parameter cacheGuid is either null or empty.");
            }

            TraceLogWriter.Write("Attempting to remove cached operation with guid " + cacheGuid);

            // The entry is removed whether or not the operation has finished, and it is disposed
            // when it supports IDisposable.
            if (_session.Cache.TryGetItem(CacheKey.DocumentPacketCache, out CacheMap cacheMap) && cacheMap.TryRemove(cacheGuid, out object removed))
            {
                TraceLogWriter.Write("Successfully removed cached operation with guid " + cacheGuid);
                (removed as IDisposable)?.Dispose();
            }
        }
        #endregion

        #region Private methods
        #region GetGeneratedPacket helper methods
        /// <summary>
        /// Converts each final item into a PageDataCollection with its id, rendition, page range
        /// and table of contents flag, keeping the packet order.
        /// </summary>
        private List<PageDataCollection> GetPageDataCollection(ElementList finalPacketElements)
        {
            var pageDataCollection = new List<PageDataCollection>();

            var finalPacketItemModels = this.GetFinalPacketItemModels(finalPacketElements);

            // Preparing the PageDataCollection list
            foreach (var fpim in finalPacketItemModels)
            {
                pageDataCollection.Add(new PageDataCollection(fpim.ID, fpim.RenditionID, fpim.PageRange, fpim.IsTableOfContents));
            }

            return pageDataCollection;
        }
        #endregion
        /// <summary>
        /// Create a new virtual e-form with the properties of the specified document
        /// </summary>
        /// <param name="props">the properties of the new document</param>
        private Document createVirtualEForm(DocumentStorageProperties props)
        {
            // The document type must be configured with an e-form; without one the method throws
            // instead of storing a document.
            var eform = ElectronicForm.GetElectronicFormRevision(_session, props.DocumentProperties.DocumentType, 0, props.DocumentProperties.DocumentType.RevisionID, 0);
            if (eform == null)
            {
                throw new InvalidOperationException("E-Form not found. Document Packet Generation using this method requires the specified Document Type to be configured with an E-Form.");
            }

            try
            {
                // A minimal html page is stored as the document content, with the htm extension.
                var html = "<html></html>";
                using (var pageData = new PageData(System.Text.Encoding.Default.GetBytes(html), ExtensionString.htm))
                {
                    var storageProvider = new StorageProvider(_session);
                    return storageProvider.StoreNewDocument(pageData, props);
                }
            }
            catch
            {
                // Logs and rethrows with a bare throw, so the caller receives the original
                // exception.
                ErrorViewerWriter.WriteMessage(LogLevel.Error, "An error occurred while creating an e-form for document packets");
                throw;
            }
        }

        private DocumentStorageProperties createVirtualEFormStorageProperties(DocumentType documentType, KeywordList keywords)
        {
            // The nested initializers carry no new keyword, so they set properties on the
            // sub-objects that DocumentStorageProperties already holds rather than creating them.
            return new DocumentStorageProperties
            {
                SystemProperties = {
                    FileType = FileType.GetFileTypesForSystem(_session).Find(FILE_TYPE_NAME)
                },
                DocumentProperties = {
                    DocumentType = documentType
                },
                KeywordProperties = {
                    Keywords = keywords
                }
            };
        }

        /// <summary>
        /// Returns the result of a packet operation from the cache
        /// </summary>
        /// <typeparam name="TResult">The result type needed</typeparam>
        /// <param name="cacheMap">The cache containing the result</param>
        /// <param name="cacheGuid">The key of the result</param>
        private TResult GetResultFromCache<TResult>(CacheMap cacheMap, string cacheGuid) where TResult : class
        {
            // An unknown guid ends in KeyNotFoundException. A known but unfinished operation is
            // logged and returns null, and its entry stays in the cache.
            if (cacheMap.TryGetValue(cacheGuid, out CachedPacketOperation cappedPacketOperation))
            {
                if (cappedPacketOperation.TryGetResult(out object result))
                {
                    try
                    {
                        // The checks run in order: a result of the requested type is returned, a
                        // null result fails, a stored exception is rethrown, and any other type
                        // fails as a mismatch.
                        if (result is TResult toReturn)
                        {
                            return toReturn;
                        }

                        if (result == null)
                        {
                            throw new ApplicationException("Packet Generation failed - result is null.");
                        }

                        if (result is Exception exception)
                        {
                            throw exception;
                        }

                        throw new ApplicationException($"Unexpected object type '{result?.GetType().ToString() ?? "null"}' retrieved from DocumentPacketCache, expected '{typeof(TResult).ToString()}'.");
                    }
                    finally
                    {
                        // Runs for every outcome above, so the entry is removed and disposed after
                        // the first read. A second call for the same guid throws
                        // KeyNotFoundException.
                        cacheMap.TryRemove(cacheGuid, out object removed);
                        (removed as IDisposable)?.Dispose();
                    }
                }

                ErrorViewerWriter.WriteMessage("GetGeneratedPacketFromCache accessed for packet which is not complete - cacheGuid is {0}", cacheGuid);
                return null;
            }

            throw new KeyNotFoundException("Could not locate packet operation with guid " + cacheGuid + " in the Document Packet Cache");
        }

        private Element CreateJobElement(DocumentPacketJob job)
        {
            // Names for the template, the user and the archive type are looked up from the stored
            // ids. Each one that does not resolve becomes an empty string.
            var jobModel = job.ToModel();
            jobModel.TemplateName = DocPacketTemplate.FromID(_session, job.TemplateNum)?.Name ?? string.Empty;
            jobModel.UserName = User.FromID(_session.DataSourceName, job.UserNum)?.DisplayName ?? string.Empty;
            jobModel.ArchiveDocTypeName = DocumentType.FromID(_session, job.ArchiveItemTypeNum)?.NameLocalized ?? string.Empty;

            return jobModel.BackingElement;
        }
        #endregion
    }
}
