/*
 * Exposes document-packet operations (template lookup, packet item and keyword retrieval, packet
 * generation, job queueing, previews and primary-document creation) as service methods that read
 * request properties and write named response parameters. Most methods validate their inputs,
 * build a DocumentPacketModule over the current Session for that call, delegate to it, and add its
 * results to SoaResponse. Several template-based calls can run under a template-security override,
 * which is enabled only when the request carries a valid AccessToken with the template-security
 * flag. Generation and preview are asynchronous: the start methods return a cache GUID, and the
 * client passes it back to the poll, completion-check and cancel methods. Keyword values for
 * generated packets come from one of three sources, chosen by whether the client posted keywords
 * and whether the template allows changing them.
 */
using System;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Model.DocumentPacket;
using Meldanix.Logging;
using Meldanix.Core;
using Meldanix.Core.DocumentPackets;
using Meldanix.Core.Security;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Keywords;
using Meldanix.Workflow;
using Meldanix.Core.Canvas;
using System.ServiceModel;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// The string in each ServiceMethod attribute can differ from the C# method name
    /// (GetPacketTemplateFromId is declared as GetTemplateFromId, and CreatePrimaryDocumentByName
    /// as CreatePrimaryDocument), so search by that string when tracing a client call to its
    /// handler.
    /// </summary>
    [ServiceClass(typeof(CanvasProvider), "Core\\DocumentPacket")]
    internal class DocumentPacketServiceClass : ServiceClassBase
    {
        [ServiceMethod("GetPacketTemplates")]
        [ServiceParameter("PrimaryDocId", false, ServiceParameterDirection.Input)]
        [ServiceParameter("Templates", true, ServiceParameterDirection.Output)]
        [ServiceParameter("IsPacket", true, ServiceParameterDirection.Output)]
        protected void GetPacketTemplates()
        {
            // PrimaryDocId is declared optional, so an absent value arrives as -1 and goes to
            // Document.FromID unchecked.
            long primaryDocId = GetRequestProperty("PrimaryDocId", -1L);
            DocumentPacketModule packetModule = new(Session);
            Document primaryDoc = Document.FromID(Session, primaryDocId);
            // A null document is reported as a permission error rather than as not-found, so the
            // response does not reveal whether the id exists.
            if (primaryDoc == null)
            {
                throw new ApplicationException("Insufficient Permissions.");
            }
            // Templates are filtered by the primary document's type, so the same template set
            // comes back for any document of that type.
            SoaResponse.AddParameter("Templates", packetModule.GetTemplates(primaryDoc.DocumentTypeID));
            // The same id is looked up again as a DocPacket, so IsPacket tells the client whether
            // the primary document is itself a generated packet.
            bool isPacket = DocPacket.FromID(Session, primaryDocId) != null;
            SoaResponse.AddParameter("IsPacket", isPacket);
        }

        [ServiceMethod("GetAllPacketTemplates")]
        [ServiceParameter("Templates", true, ServiceParameterDirection.Output)]
        protected void GetAllPacketTemplates()
        {
            DocumentPacketModule packetModule = new DocumentPacketModule(Session);
            // Passes -1 where GetPacketTemplates passes a real document type id, so the result is
            // not narrowed to one type.
            SoaResponse.AddParameter("Templates", packetModule.GetTemplates(-1));
        }

        [ServiceMethod("GetAdHocTemplate")]
        [ServiceParameter("AdHocAvailable", true, ServiceParameterDirection.Output)]
        [ServiceParameter("Template", false, ServiceParameterDirection.Output)]
#pragma warning disable S1144 // Unused private types or members should be removed
        protected void GetAdHocTemplate()
#pragma warning restore S1144 // Unused private types or members should be removed
        {
            DocumentPacketModule packetModule = new(Session);
            DocPacketTemplate adHocTemplate = DocPacketTemplate.GetAdHocTemplate(Session);
            // Template is added only when an ad hoc template exists, while AdHocAvailable is
            // always added, so clients must check AdHocAvailable before reading Template.
            if (adHocTemplate != null)
            {
                SoaResponse.AddParameter("Template", adHocTemplate.ToModel().BackingElement);
            }
            SoaResponse.AddParameter("AdHocAvailable", adHocTemplate != null);
        }

        [ServiceMethod("GetTemplatesForDocId")]
        [ServiceParameter("PrimaryDocId", true, ServiceParameterDirection.Input)]
        [ServiceParameter("Templates", true, ServiceParameterDirection.Output)]
        [ServiceParameter("PrimaryDocumentName", true, ServiceParameterDirection.Output)]
        [ServiceParameter("IsPacket", true, ServiceParameterDirection.Output)]
        protected void GetPacketTemplatesForDocId()
        {
            long primaryDocId = GetRequestProperty("PrimaryDocId", -1L);
            // A missing PrimaryDocId defaults to -1 and is rejected here, as is 0, before any
            // module work.
            Guard.VerifyArgumentGreaterThanZero(primaryDocId, "PrimaryDocId");
            DocumentPacketModule packetModule = new(Session);
            string primaryDocumentName;
            // The module looks up the templates and also returns the primary document's name
            // through the out parameter, which is echoed to the client.
            ElementList availablePacketTemplates = packetModule.GetTemplatesForDocId(primaryDocId, out primaryDocumentName);
            SoaResponse.AddParameter("Templates", availablePacketTemplates);
            SoaResponse.AddParameter("PrimaryDocumentName", primaryDocumentName);
            // Same packet test as in GetPacketTemplates: a non-null DocPacket for the primary id
            // means the document is already a packet.
            bool isPacket = DocPacket.FromID(Session, primaryDocId) != null;
            SoaResponse.AddParameter("IsPacket", isPacket);
        }

        [ServiceMethod("GetTemplateFromId")]
        [ServiceParameter("TemplateId", true, ServiceParameterDirection.Input)]
        [ServiceParameter("AccessToken", false, ServiceParameterDirection.Input)]
        [ServiceParameter("Template", true, ServiceParameterDirection.Output)]
        protected void GetPacketTemplateFromId()
        {
            // OverrideTemplateSecurityIfNeccessary returns null when no override applies; a C#
            // using statement accepts null and skips disposal, so the block then runs under normal
            // security.
            using (OverrideTemplateSecurityIfNeccessary())
            {
                long templateId = GetRequestProperty("TemplateId", -1L);
                // Checked inside the override scope, so a bad AccessToken fails first with
                // "Invalid AccessToken" even when TemplateId is also missing.
                Guard.VerifyArgumentGreaterThanZero(templateId, "TemplateId");

                DocumentPacketModule packetModule = new(Session);
                SoaResponse.AddParameter("Template", packetModule.GetTemplateFromId(templateId));
            }
        }

        [ServiceMethod("GetPacketItems")]
        [ServiceParameter("TemplateId", true, ServiceParameterDirection.Input)]
        [ServiceParameter("PrimaryDocId", true, ServiceParameterDirection.Input)]
        [ServiceParameter("XMLForDocComp", false, ServiceParameterDirection.Input)]
        [ServiceParameter("AccessToken", false, ServiceParameterDirection.Input)]
        [ServiceParameter("PacketItems", true, ServiceParameterDirection.Output)]
        [ServiceParameter("PacketItemSets", true, ServiceParameterDirection.Output)]
        [ServiceParameter("PacketKeywords", true, ServiceParameterDirection.Output)]
        [ServiceParameter("CustomQueries", true, ServiceParameterDirection.Output)]
        [ServiceParameter("DocumentPacketDate", true, ServiceParameterDirection.Output)]
        [ServiceParameter("uui", true, ServiceParameterDirection.Output)]
        protected void GetPacketItems()
        {
            // Unlike GetPacketTemplatesForDocId, these ids are not guarded here, so defaults of -1
            // reach the module as they are.
            long templateId = GetRequestProperty("TemplateId", -1L);
            long primaryDocId = GetRequestProperty("PrimaryDocId", -1L);
            string docComparison = GetRequestProperty("XMLForDocComp", string.Empty);
            using (OverrideTemplateSecurityIfNeccessary())
            {
                DocumentPacketModule packetModule = new(Session);
                packetModule.GetPacketItems(templateId, primaryDocId, docComparison, out ElementList packetItems, out ElementList packetItemSets);
                // The uui returned here goes back to the client, which can post it again to
                // GeneratePacketAsync or EnqueueDocumentPacketJob; there it keys the state-store
                // keyword lookup when the template forbids changing keyword values.
                ElementList keywordValues = packetModule.GetPacketKeywords(templateId, primaryDocId, out string uui);
                SoaResponse.AddParameter("PacketKeywords", keywordValues);
                SoaResponse.AddParameter("uui", uui);
                SoaResponse.AddParameter("PacketItems", packetItems);
                SoaResponse.AddParameter("PacketItemSets", packetItemSets);
                SoaResponse.AddParameter("CustomQueries", packetModule.GetCustomQueriesForPacketTemplate(templateId));
                // The data source's clock, not the web server's, supplies the packet date; the
                // generate and enqueue methods fall back to the same clock when the client posts
                // no date.
                SoaResponse.AddParameter("DocumentPacketDate", DataSource.GetDataSourceTime(Session.DataSourceName));
            }
        }

        [ServiceMethod("GetTemplateAndPacketItemsForPacket")]
        [ServiceParameter("PacketID", true, ServiceParameterDirection.Input)]
        [ServiceParameter("Template", true, ServiceParameterDirection.Output)]
        [ServiceParameter("PrimaryDoc", true, ServiceParameterDirection.Output)]
        [ServiceParameter("PacketItems", true, ServiceParameterDirection.Output)]
        [ServiceParameter("PacketItemSets", true, ServiceParameterDirection.Output)]
        [ServiceParameter("PacketKeywords", true, ServiceParameterDirection.Output)]
        [ServiceParameter("CustomQueries", true, ServiceParameterDirection.Output)]
        [ServiceParameter("DocumentPacketDate", true, ServiceParameterDirection.Output)]
        [ServiceParameter("uui", true, ServiceParameterDirection.Output)]
        protected void GetTemplateAndPacketItemsForPacket()
        {
            // The default here is 0 rather than -1, and the guard rejects both a missing and a
            // zero PacketID.
            long packetId = GetRequestProperty("PacketID", 0L);
            Guard.VerifyArgumentGreaterThanZero(packetId, "PacketID");

            // A packet id that does not resolve gets a message naming the id, unlike the generic
            // permission errors below.
            DocPacket docPacket = DocPacket.FromID(Session, packetId);
            if (docPacket == null)
            {
                throw new ApplicationException($"No document packet found for id {packetId}");
            }

            // The packet is loaded again as a Document with the same ID; its type and keyword
            // records drive the keyword lookup in the non-ad-hoc branch.
            Document packetDoc = Document.FromID(Session, docPacket.ID);
            Document primaryDocument = Document.FromID(Session, docPacket.PrimaryItemID);
            DocPacketTemplate packetTemplate = DocPacketTemplate.FromID(Session, docPacket.DocPacketTemplateID);
            // With a null template, packetTemplate?.ID is null and the comparison is false, so
            // isAdHocTemplate is false and the null check below throws.
            bool isAdHocTemplate = (packetTemplate?.ID == DocPacketTemplate.AdHocTemplateID);

            // A missing primary document is tolerated only for ad hoc packets; a missing packet
            // document or template always fails with the generic permission message.
            if ((packetDoc == null) || (!isAdHocTemplate && primaryDocument == null) || packetTemplate == null)
            {
                throw new ApplicationException("Insufficient Permissions");
            }

            DocumentPacketModule packetModule = new(Session);
            ElementList packetItems;
            ElementList packetItemSets;

            // These defaults survive the ad hoc branch, so ad hoc responses carry an empty keyword
            // list and an empty uui.
            ElementList packetKeywords = new();
            string uui = string.Empty;

            if (isAdHocTemplate)
            {
                // there are no keywords for an adhoc packet
                packetModule.GetPacketItemsForAdHocGeneratedPacket(docPacket, out packetItems);
                // Ad hoc packets are read without item sets, so an empty list is sent to keep the
                // response shape the same as for template packets.
                packetItemSets = new ElementList();
            }
            else
            {
                packetModule.GetPacketItemsForGeneratedPacket(docPacket, out packetItems, out packetItemSets);
                // Keyword records are retrieved from the packet document's own records together
                // with the primary item id, then serialized to an element list; the template's
                // CanChangeKeywordValues is passed in and a uui comes back for later round trips.
                packetKeywords = Meldanix.Common.Core.DocumentPackets.KeywordSerializer.KeywordTypeSerializer.ToElementList(
                    DocumentPackageKeywordServiceProvider.Retrieve.GetKeywordRecords(
                        Session, packetDoc.DocumentType, docPacket.PrimaryItemID, packetDoc.KeywordRecords,
                        packetTemplate.CanChangeKeywordValues, out uui));
            }

            SoaResponse.AddParameter("Template", packetTemplate.ToModel().BackingElement);
            SoaResponse.AddParameter("PrimaryDoc", primaryDocument.ToElement());
            SoaResponse.AddParameter("PacketItems", packetItems);
            SoaResponse.AddParameter("PacketItemSets", packetItemSets);
            SoaResponse.AddParameter("PacketKeywords", packetKeywords);
            SoaResponse.AddParameter("uui", uui);
            // Custom queries use the template id stored on the packet, not a client-supplied id.
            SoaResponse.AddParameter("CustomQueries", packetModule.GetCustomQueriesForPacketTemplate(docPacket.DocPacketTemplateID));
            SoaResponse.AddParameter("DocumentPacketDate", DataSource.GetDataSourceTime(Session.DataSourceName));
        }

        [ServiceMethod("GeneratePacketAsync")]
        [ServiceParameter("TemplateId", true, ServiceParameterDirection.Input)]
        [ServiceParameter("PrimaryDocId", true, ServiceParameterDirection.Input)]
        [ServiceParameter("FinalPacketItems", false, ServiceParameterDirection.Input)]
        [ServiceParameter("PacketKeywords", false, ServiceParameterDirection.Input)]
        [ServiceParameter("DocumentPacketDate", false, ServiceParameterDirection.Input)]
        [ServiceParameter("ArchivedDocumentTypeId", false, ServiceParameterDirection.Input)]
        [ServiceParameter("XMLForDocComp", false, ServiceParameterDirection.Input)]
        [ServiceParameter("AccessToken", false, ServiceParameterDirection.Input)]
        [ServiceParameter("uui", false, ServiceParameterDirection.Input)]
        [ServiceParameter("CacheGuid", true, ServiceParameterDirection.Output)]
        protected void GeneratePacketAsync()
        {
            long templateId = GetRequestProperty("TemplateId", -1L);
            long primaryDocId = GetRequestProperty("PrimaryDocId", -1L);
            // A null default is used on purpose: null, unlike an empty list, selects automatic
            // keyword generation below.
            ElementList packetKeywords = GetRequestProperty("PacketKeywords", (ElementList)null);
            // The fallback argument is evaluated before the call, so the data source time is
            // fetched even when the client supplies a date.
            DateTime documentPacketDate = GetRequestProperty("DocumentPacketDate", DataSource.GetDataSourceTime(Session.DataSourceName));
            long archivedDocTypeId = GetRequestProperty("ArchivedDocumentTypeId", -1L);
            string xmlForDocComp = GetRequestProperty("XMLForDocComp", string.Empty);
            string uui = GetRequestProperty("uui", string.Empty);
            ElementList packetItems = GetRequestProperty("FinalPacketItems", new ElementList());

            // Computed before the using block because the flag is also passed to the module; the
            // helper re-reads the AccessToken, so the token is validated twice and an invalid one
            // throws here first.
            bool overrideTemplateSecurity = IsTemplateSecurityOverridden();
            using (OverrideTemplateSecurityIfNeccessary())
            {
                DocPacketTemplate packetTemplate = DocPacketTemplate.FromID(Session, templateId);
                // The template lookup runs under any override; a template that cannot be loaded or
                // is not enabled for app-server generation is logged with its id, while the client
                // sees only a generic permission error.
                if (packetTemplate == null || packetTemplate.CanGenerateWithAppServer == false)
                {
                    ErrorViewerWriter.WriteMessage($"Current user does not have rights to document packaging template {templateId}");
                    throw new ApplicationException("Insufficient permissions");
                }
                // A positive ArchivedDocumentTypeId overrides the template's document type; for
                // example, 0 or the default -1 falls back to packetTemplate.DocTypeID.
                long docTypeId = archivedDocTypeId > 0 ? archivedDocTypeId : packetTemplate.DocTypeID;
                DocumentType docType = GetAndVerifyDocumentType(docTypeId);

                DocumentPacketModule packetModule = new(Session);
                KeywordRecordList customDefKeywordValues = null;

                // determine appropriate keywords
                if (packetKeywords == null)
                {
                    // No keywords were posted, so values are generated from the primary document
                    // and the template's keyword templates, with the template name also passed in.
                    customDefKeywordValues = DocumentPackageKeywordServiceProvider.Create.GetKeywordRecordsAutoGenerate(
                        Session,
                        docType,
                        primaryDocId,
                        packetTemplate.DocPacketKeywordTemplates,
                        packetTemplate.Name);
                }
                else if (packetTemplate.CanChangeKeywordValues)
                {
                    // Posted keywords are used only when the template allows changing them; the
                    // uui goes along with the posted list.
                    customDefKeywordValues = DocumentPackageKeywordServiceProvider.Create.GetKeywordRecordsFromElementList(
                        Session,
                        docType, 
                        primaryDocId,
                        packetKeywords,
                        uui);
                }
                else
                {
                    //pull actualized keywords out of state store
                    customDefKeywordValues = DocumentPackageKeywordServiceProvider.Create.GetKeywordRecordsFromStateStore(Session, uui, docType);
                }

                // determine is we should send packet items
                if (!packetItems.HasItems())
                {
                    // An empty posted list becomes null, so the module receives null rather than
                    // an empty list when the client sent no items.
                    packetItems = null;
                }

                // The override scope ends when this method returns while generation continues
                // under the returned GUID; the override flag is handed to the module separately.
                string cacheGuid = packetModule.GeneratePacketAsync(templateId, primaryDocId, packetItems, customDefKeywordValues, documentPacketDate, archivedDocTypeId, xmlForDocComp, overrideTemplateSecurity);
                SoaResponse.AddParameter("CacheGuid", cacheGuid);
            }
        }

        [ServiceMethod("GenerateAdHocPacketAsync")]
        [ServiceParameter("FinalPacketItems", true, ServiceParameterDirection.Input)]
        [ServiceParameter("PacketKeywords", false, ServiceParameterDirection.Input)]
        [ServiceParameter("DocumentPacketDate", false, ServiceParameterDirection.Input)]
        [ServiceParameter("ArchivedDocumentTypeId", true, ServiceParameterDirection.Input)]
        [ServiceParameter("uui", true, ServiceParameterDirection.Input)]
        [ServiceParameter("CacheGuid", true, ServiceParameterDirection.Output)]
        protected void GenerateAdHocPacketAsync()
        {
            // Ad hoc generation reads no AccessToken and opens no override scope, unlike template
            // generation.
            DateTime documentPacketDate = GetRequestProperty("DocumentPacketDate", DataSource.GetDataSourceTime(Session.DataSourceName));
            long archivedDocTypeId = GetRequestProperty("ArchivedDocumentTypeId", -1L);
            ElementList packetKeywords = GetRequestProperty("PacketKeywords", new ElementList());
            ElementList packetItems = GetRequestProperty("FinalPacketItems", new ElementList());

            // No template type exists to fall back on, so ArchivedDocumentTypeId alone picks the
            // document type; the default -1 fails here unless it resolves to a type.
            DocumentType docType = GetAndVerifyDocumentType(archivedDocTypeId);
            DocPacketTemplate packetTemplate = DocPacketTemplate.GetAdHocTemplate(Session);
            // Failures here throw InvalidOperationException, where template generation throws
            // ApplicationException for the same condition.
            if (packetTemplate == null || packetTemplate.CanGenerateWithAppServer == false)
            {
                throw new InvalidOperationException("Insufficient Permissions");
            }

            DocumentPacketModule packetModule = new(Session);
            string uui = GetRequestProperty("uui", string.Empty);
            // Ad hoc keyword records are always built from the posted list and uui; an absent
            // PacketKeywords gives an empty list, not the auto-generate path.
            KeywordRecordList keywordRecords = DocumentPackageKeywordServiceProvider.Create.GetAdhocKeywordRecords(Session, docType, packetKeywords, uui);

            // Keyword records are already built before this check, yet an empty item list still
            // rejects the request, because an ad hoc packet has no template items to fall back on.
            if (!packetItems.HasItems())
            {
                throw new InvalidOperationException("Invalid number of packet items");
            }
            string cacheGuid = packetModule.GenerateAdHocPacketAsync(packetItems, keywordRecords, documentPacketDate, archivedDocTypeId);
            SoaResponse.AddParameter("CacheGuid", cacheGuid);
        }

        [ServiceMethod("GetPacketJobs")]
        [ServiceParameter("PacketJobs", true, ServiceParameterDirection.Output)]
        [ServiceParameter("IsAdministrator", true, ServiceParameterDirection.Output)]
        protected void GetPacketJobs()
        {
            DocumentPacketModule packetModule = new(Session);
            ElementList packetJobs = packetModule.GetPacketJobs();

            SoaResponse.AddParameter("PacketJobs", packetJobs);
            // Lets the client decide whether to offer administrative job actions: true for
            // managers, administrators or institutional super users.
            SoaResponse.AddParameter("IsAdministrator", Session.User.IsManagerOrAdministrator || Session.User.Settings.InstitutionalSuperUser);
        }

        [ServiceMethod("DeleteDocumentPacketJobs")]
        [ServiceParameter("Jobs", true, ServiceParameterDirection.Input)]
        protected void DeleteDocumentPacketJobs()
        {
            ElementList jobs = GetRequestElementList("Jobs");

            DocumentPacketModule packetModule = new(Session);
            // Select is lazy, so each element's jobNum is converted to a long only as the module
            // enumerates the sequence.
            packetModule.DeleteDocumentPacketJobs(jobs.Select(e => Convert.ToInt64(e["jobNum"])));
        }

        [ServiceMethod("EnqueueDocumentPacketJob")]
        [ServiceParameter("TemplateId", true, ServiceParameterDirection.Input)]
        [ServiceParameter("PrimaryDocId", true, ServiceParameterDirection.Input)]
        [ServiceParameter("FinalPacketItems", false, ServiceParameterDirection.Input)]
        [ServiceParameter("PacketKeywords", false, ServiceParameterDirection.Input)]
        [ServiceParameter("DocumentPacketDate", false, ServiceParameterDirection.Input)]
        [ServiceParameter("ArchivedDocumentTypeId", false, ServiceParameterDirection.Input)]
        [ServiceParameter("uui", false, ServiceParameterDirection.Input)]
        [ServiceParameter("AccessToken", false, ServiceParameterDirection.Input)]
        protected void EnqueueDocumentPacketJob()
        {
            long templateId = GetRequestProperty("TemplateId", -1L);
            long primaryDocId = GetRequestProperty("PrimaryDocId", -1L);
            DateTime documentPacketDate = GetRequestProperty("DocumentPacketDate", DataSource.GetDataSourceTime(Session.DataSourceName));
            long archivedDocTypeId = GetRequestProperty("ArchivedDocumentTypeId", -1L);
            string uui = GetRequestProperty("uui", string.Empty);
            // As in GeneratePacketAsync, null rather than an empty list is what selects automatic
            // keyword generation.
            ElementList packetKeywords = GetRequestProperty("PacketKeywords", (ElementList)null);
            ElementList packetItems = GetRequestProperty("FinalPacketItems", new ElementList());

            using (OverrideTemplateSecurityIfNeccessary())
            {
                DocPacketTemplate packetTemplate = DocPacketTemplate.FromID(Session, templateId);
                // Queueing requires the template's scheduler flag, where immediate generation
                // requires the app-server flag; the same template can allow one and not the other.
                if (packetTemplate == null || packetTemplate.CanGenerateWithScheduler == false)
                {
                    ErrorViewerWriter.WriteMessage($"Current user does not have rights to document packaging template {templateId}");
                    throw new ApplicationException("Insufficient Permissions");
                }

                // Same document-type rule as GeneratePacketAsync: a positive archived type id
                // wins, otherwise the template's type is used.
                long docTypeId = archivedDocTypeId > 0 ? archivedDocTypeId : packetTemplate.DocTypeID;
                DocumentType docType = GetAndVerifyDocumentType(docTypeId);

                KeywordRecordList customDefKeywordValues;

                // determine appropriate keywords
                if (packetKeywords == null)
                {
                    customDefKeywordValues = DocumentPackageKeywordServiceProvider.Create.GetKeywordRecordsAutoGenerate(Session, docType, primaryDocId, packetTemplate.DocPacketKeywordTemplates, packetTemplate.Name);
                }
                else if (packetTemplate.CanChangeKeywordValues)
                {
                    customDefKeywordValues = DocumentPackageKeywordServiceProvider.Create.GetKeywordRecordsFromElementList(Session, docType, primaryDocId, packetKeywords, uui);
                }
                else
                {
                    //pull actualized keywords out of state store
                    customDefKeywordValues = DocumentPackageKeywordServiceProvider.Create.GetKeywordRecordsFromStateStore(Session, uui, docType);
                }

                DocumentPacketModule packetModule = new(Session);
                // Unlike GeneratePacketAsync, an empty item list is passed as it is rather than
                // turned into null, and no override flag is passed to the module.
                packetModule.EnqueueDocumentPacketJob(packetTemplate, primaryDocId, documentPacketDate, docType, packetItems, customDefKeywordValues);
            }
        }

        [ServiceMethod("EnqueueAdHocJob")]
        [ServiceParameter("FinalPacketItems", true, ServiceParameterDirection.Input)]
        [ServiceParameter("PacketKeywords", false, ServiceParameterDirection.Input)]
        [ServiceParameter("DocumentPacketDate", false, ServiceParameterDirection.Input)]
        [ServiceParameter("ArchivedDocumentTypeId", true, ServiceParameterDirection.Input)]
        [ServiceParameter("uui", true, ServiceParameterDirection.Input)]
        protected void EnqueueAdHocDocumentPacketJob()
        {
            DateTime documentPacketDate = GetRequestProperty("DocumentPacketDate", DataSource.GetDataSourceTime(Session.DataSourceName));
            long archivedDocTypeId = GetRequestProperty("ArchivedDocumentTypeId", -1L);
            ElementList packetKeywords = GetRequestProperty("PacketKeywords", new ElementList());
            ElementList packetItems = GetRequestProperty("FinalPacketItems", new ElementList());

            DocumentType docType = GetAndVerifyDocumentType(archivedDocTypeId);
            DocPacketTemplate packetTemplate = DocPacketTemplate.GetAdHocTemplate(Session);
            // The ad hoc template must allow scheduler generation; as in GenerateAdHocPacketAsync,
            // failure throws InvalidOperationException.
            if (packetTemplate == null || packetTemplate.CanGenerateWithScheduler == false)
            {
                throw new InvalidOperationException("Insufficient Permissions");
            }

            string uui = GetRequestProperty("uui", string.Empty);
            KeywordRecordList keywordRecords = DocumentPackageKeywordServiceProvider.Create.GetAdhocKeywordRecords(Session, docType, packetKeywords, uui);

            // Keyword records are built before this check, but an empty item list still rejects
            // the request.
            if (!packetItems.HasItems())
            {
                throw new InvalidOperationException("Invalid number of packet items");
            }
            DocumentPacketModule packetModule = new(Session);
            // 0 is passed as the primary document id, since an ad hoc packet has none.
            packetModule.EnqueueDocumentPacketJob(packetTemplate, 0, documentPacketDate, docType, packetItems, keywordRecords);
        }

        [ServiceMethod("PollForGeneratePacketCompletion")]
        [ServiceParameter("CacheGuid", true, ServiceParameterDirection.Input)]
        [ServiceParameter("Progress", true, ServiceParameterDirection.Output)]
        [ServiceParameter("GenerationComplete", true, ServiceParameterDirection.Output)]
        [ServiceParameter("IsCancelled", false, ServiceParameterDirection.Output)]
        [ServiceParameter("ResultsModel", false, ServiceParameterDirection.Output)]
        protected void PollForGeneratePacketCompletion()
        {
            string guid = GetRequestProperty("CacheGuid", string.Empty);
            // Throws directly rather than using Guard, but the effect matches the other poll
            // methods: a missing or empty GUID is rejected.
            if (string.IsNullOrEmpty(guid))
            {
                throw new ArgumentException("parameter CacheGuid is null or empty");
            }

            DocumentPacketModule packetModule = new(Session);
            // Progress and cancellation come back through out parameters alongside the completion
            // flag.
            bool generationComplete = packetModule.IsGenerationComplete(guid, out double progress, out bool cancelled);
            // "N2" gives two decimals with culture-specific group separators; for example, 45.5
            // becomes "45.50" under an English culture, so clients receive a formatted string, not
            // a number.
            SoaResponse.AddParameter("Progress", progress.ToString("N2"));
            SoaResponse.AddParameter("GenerationComplete", generationComplete);

            if (generationComplete)
            {
                // Cancellation is checked only after completion is reported; a cancelled operation
                // sets IsCancelled and drops its cache entry, so later polls for that GUID cannot
                // use it.
                if (cancelled)
                {
                    SoaResponse.AddParameter("IsCancelled", true);
                    packetModule.RemoveCachedOperation(guid);
                    return;
                }

                // A null id from the cache becomes 0 through GetValueOrDefault, which takes the
                // failure branch below.
                long packetDocId = packetModule.GetGeneratedPacketFromCache(guid).GetValueOrDefault();
                bool userCanViewPacket = false;

                if (packetDocId <= 0)
                {
                    ErrorViewerWriter.WriteMessage($"Document Packet was not successfully generated - id of ({packetDocId}) was retrieved from the cache");
                }
                else
                {
                    try
                    {
                        // verify that the user had rights after packet generation
                        IWorkItem packetDoc = Document.FromID(Session, packetDocId);
                        // Generation may complete under a template override, so the finished
                        // packet is checked against the user's own access before the client is
                        // told it may be opened.
                        userCanViewPacket = (packetDoc != null) && packetDoc.AccessPermitted(Session) && packetDoc.RuntimeSecurityCheck(Session, true);
                    }
                    catch (Exception ex)
                    {
                        // Any exception in the security check is logged and swallowed, leaving
                        // userCanViewPacket false, so the poll still returns a result.
                        ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
                    }
                    finally
                    {
                        // Runs after both success and exception paths, so every case where the
                        // user cannot view the packet is logged with the packet id.
                        if (!userCanViewPacket)
                        {
                            ErrorViewerWriter.WriteMessage($"Document Packet ({packetDocId}) was successfully generated but the current user does not have rights to view it.");
                        }
                    }
                }

                // Sent for every completed, non-cancelled operation, including failures: a failed
                // run gives DocId 0 or less with UserCanViewGeneratedPacket false.
                PacketGenerationResultsModel results = new()
                {
                    DocId = packetDocId,
                    UserCanViewGeneratedPacket = userCanViewPacket
                };

                SoaResponse.AddParameter("ResultsModel", results.BackingElement);
            }
        }

        [ServiceMethod("GetPacketPreviewAsync")]
        [ServiceParameter("FinalPacketItems", true, ServiceParameterDirection.Input)]
        [ServiceParameter("TemplateId", false, ServiceParameterDirection.Input)]
        [ServiceParameter("PrimaryDocId", false, ServiceParameterDirection.Input)]
        [ServiceParameter("AccessToken", false, ServiceParameterDirection.Input)]
        [ServiceParameter("CacheGuid", true, ServiceParameterDirection.Output)]
        protected void GetPacketPreviewAsync()
        {
            // The default template is the ad hoc one, so an omitted TemplateId previews an ad hoc
            // packet, and an omitted PrimaryDocId defaults to 0.
            long templateId = GetRequestProperty("TemplateId", DocPacketTemplate.AdHocTemplateID);//If no template specified, assume Ad-Hoc template
            long primaryDocId = GetRequestProperty("PrimaryDocId", 0L); //If no primary doc, assume 0
            ElementList packetItems = GetRequestProperty("FinalPacketItems", new ElementList());

            // The override scope covers only this template visibility check; preview generation
            // below runs outside it.
            using (OverrideTemplateSecurityIfNeccessary())
            {
                if (DocPacketTemplate.FromID(Session, templateId) == null)
                {
                    throw new ApplicationException("Insufficient permissions.");
                }
            }
            // Re-reads and re-validates the AccessToken so the module can apply the override to
            // asynchronous preview work beyond this method.
            bool overrideTemplateSecurity = IsTemplateSecurityOverridden();

            DocumentPacketModule packetModule = new(Session);
            string cacheGuid = packetModule.GeneratePacketPreviewAsync(templateId, primaryDocId, packetItems, overrideTemplateSecurity);
            SoaResponse.AddParameter("CacheGuid", cacheGuid);
        }

        [ServiceMethod("PollForPacketPreviewCompletion")]
        [ServiceParameter("CacheGuid", true, ServiceParameterDirection.Input)]
        [ServiceParameter("Progress", true, ServiceParameterDirection.Output)]
        [ServiceParameter("GenerationComplete", true, ServiceParameterDirection.Output)]
        [ServiceParameter("IsCancelled", false, ServiceParameterDirection.Output)]
        [ServiceParameter("PreviewGuid", false, ServiceParameterDirection.Output)]
        protected void PollForPacketPreviewCompletion()
        {
            string guid = GetRequestProperty("CacheGuid", string.Empty);
            // Guard rejects a null or empty GUID, matching the explicit check in
            // PollForGeneratePacketCompletion.
            Guard.StringIsNotNullOrEmpty(guid, "CacheGuid");

            DocumentPacketModule packetModule = new(Session);
            bool generationComplete = packetModule.IsGenerationComplete(guid, out double progress, out bool cancelled);
            SoaResponse.AddParameter("Progress", progress.ToString("N2"));
            SoaResponse.AddParameter("GenerationComplete", generationComplete);

            // Follows the same completion and cancellation order as
            // PollForGeneratePacketCompletion, but returns a preview GUID instead of a results
            // model.
            if (generationComplete)
            {
                if (cancelled)
                {
                    SoaResponse.AddParameter("IsCancelled", true);
                    packetModule.RemoveCachedOperation(guid);
                    return;
                }
                // A null preview GUID is sent as an empty string, so clients test for empty rather
                // than null.
                string previewGuid = packetModule.GetPacketPreviewFromCache(guid) ?? string.Empty;
                SoaResponse.AddParameter("PreviewGuid", previewGuid);
            }
        }

        [ServiceMethod("CheckPacketCompletion")]
        [ServiceParameter("CacheGuid", true, ServiceParameterDirection.Input)]
        [ServiceParameter("GenerationComplete", true, ServiceParameterDirection.Output)]
        protected void CheckPacketCompletion()
        {
            string guid = GetRequestProperty("CacheGuid", string.Empty);
            Guard.StringIsNotNullOrEmpty(guid, "CacheGuid");
            // Returns only the completion flag; progress and cancellation are not reported by this
            // method.
            bool generationComplete = CheckGuidForCompletion(guid);
            SoaResponse.AddParameter("GenerationComplete", generationComplete);
        }

        [ServiceMethod("CancelAsyncPacketGeneration")]
        [ServiceParameter("CacheGuid", true, ServiceParameterDirection.Input)]
        protected void CancelAsyncPacketGeneration()
        {
            string guid = GetRequestProperty("CacheGuid", string.Empty);
            Guard.StringIsNotNullOrEmpty(guid, "CacheGuid");

            DocumentPacketModule packetModule = new(Session);
            // Only requests cancellation; the cached operation is removed later, when a poll sees
            // it complete as cancelled.
            packetModule.CancelPacketOperation(guid);
        }

        [ServiceMethod("GetRenditionInformation")]
        [ServiceParameter("Documents", true, ServiceParameterDirection.Input)]
        [ServiceParameter("PacketItemModels", true, ServiceParameterDirection.Output)]
        protected void GetRenditionInformation()
        {
            ElementList documents = GetRequestElementList("Documents");
            // GetRequestElementList may return null, and the null is rejected here before it
            // reaches the module.
            Guard.VerifyArgumentNotNull(documents);

            DocumentPacketModule packetModule = new(Session);
            SoaResponse.AddParameter("PacketItemModels", packetModule.GetRenditionInformation(documents));
        }

        [ServiceMethod("GetPages")]
        [ServiceParameter("DocumentModels", true, ServiceParameterDirection.Input)]
        [ServiceParameter("PageMetaDataModels", true, ServiceParameterDirection.Output)]
        protected void GetPages()
        {
            ElementList packetItems = GetRequestElementList("DocumentModels");
            Guard.VerifyArgumentNotNull(packetItems, "DocumentModels");

            // A present but empty list is rejected separately from a null one, so callers must
            // send at least one document model.
            if (!packetItems.Any())
            {
                throw new ApplicationException($"Parameter {"DocumentModels"} cannot be empty");
            }

            DocumentPacketModule packetModule = new(Session);
            SoaResponse.AddParameter("PageMetaDataModels", packetModule.GetPages(packetItems));
        }

        [ServiceMethod("CreatePrimaryDocumentByID")]
        [ServiceParameter("PrimaryDocTypeId", true, ServiceParameterDirection.Input)]
        [ServiceParameter("PacketKeywords", false, ServiceParameterDirection.Input)]
        [ServiceParameter("PacketDocHandle", true, ServiceParameterDirection.Output)]
        private void CreatePrimaryDocumentByID()
        {
            // A missing type id defaults to 0 and is passed to the module without a guard; a null
            // result from the module is reported below.
            long docTypeID = GetRequestProperty("PrimaryDocTypeId", 0L);

            ElementList items = GetRequestProperty("PacketKeywords", new ElementList());
            // Posted keywords are converted one by one into a keyword list; an absent parameter
            // yields an empty list.
            KeywordList keywordList = getKeywordList(items);

            DocumentPacketModule packetModule = new(Session);
            Document packetDoc = packetModule.CreatePrimaryDocument(docTypeID, keywordList);
            if (packetDoc == null)
            {
                throw new ApplicationException("Unable to create primary document");
            }

            // The new document's ID is returned as the handle.
            SoaResponse.AddParameter("PacketDocHandle", packetDoc.ID);
        }

        [ServiceMethod("CreatePrimaryDocument")]
        [ServiceParameter("PrimaryDocTypeName", true, ServiceParameterDirection.Input)]
        [ServiceParameter("PacketKeywords", false, ServiceParameterDirection.Input)]
        [ServiceParameter("PacketDocHandle", true, ServiceParameterDirection.Output)]
        private void CreatePrimaryDocumentByName()
        {
            // Same flow as CreatePrimaryDocumentByID, but the document type is named; a missing
            // name defaults to an empty string.
            string? docTypeName = GetRequestProperty("PrimaryDocTypeName", string.Empty);

            ElementList? items = GetRequestProperty("PacketKeywords", new ElementList());
            KeywordList keywordList = getKeywordList(items);

            DocumentPacketModule packetModule = new(Session);
            Document packetDoc = packetModule.CreatePrimaryDocument(docTypeName, keywordList);
            if (packetDoc == null)
            {
                throw new ApplicationException("Unable to create primary document");
            }

            SoaResponse.AddParameter("PacketDocHandle", packetDoc.ID);
        }

        [ServiceMethod("GetTemplateIDFromName")]
        [ServiceParameter("TemplateName", true, ServiceParameterDirection.Input)]
        [ServiceParameter("TemplateId", true, ServiceParameterDirection.Output)]
        private void GetTemplateIDFromName()
        {
            string templateName = GetRequestProperty("TemplateName", string.Empty);

            DocumentPacketModule packetModule = new(Session);
            // The name is passed through unchecked, so an empty TemplateName reaches the module as
            // it is.
            long templateId = packetModule.GetPacketTemplateID(templateName);
            SoaResponse.AddParameter("TemplateId", templateId);
        }

        /// <summary>
        /// Builds keywords in posted order, one per element, through KeywordUtility with the
        /// session; an empty element list gives an empty keyword list.
        /// </summary>
        private KeywordList getKeywordList(ElementList items)
        {
            KeywordList keywordList = new();
            foreach (Element item in items)
            {
                keywordList.Add(KeywordUtility.GetKeywordFromElement(Session, item, false));
            }
            return keywordList;
        }

        /// <summary>
        /// Determines if server-side security should be over-ridden for fetching Packet Generation Template information. 
        /// This is used for the Packet Submission page.
        /// </summary>
        /// <exception cref="InvalidOperationException">Thrown if an AccessToken is found but it represents incorrect CoreAccessTokenProduct or CollectionSecurityOverride.</exception>
        private bool IsTemplateSecurityOverridden()
        {
            // Query the AccessToken Parameter. Return if null. If non-null, check and verify the CollectionSecurityOverride.TemplateSecurity flag is set. 
            string accessToken = GetRequestProperty("AccessToken", string.Empty);
            // A missing or empty token just means no override; a supplied token must pass every
            // check below or the request fails, rather than silently falling back to normal
            // security.
            if (!string.IsNullOrEmpty(accessToken))
            {
                // The token must resolve for the current user's ID, the data source, the
                // Applications product and the StateStoreOverride type.
                CoreAccessToken accessTokenObj = CoreAccessTokenManager.GetAccessToken(
                    Session.DataSourceName,
                    accessToken,
                    Session.User.ID,
                    CoreAccessTokenProduct.Applications,
                    CoreAccessTokenType.StateStoreOverride);

                // A null token, context data of another type, or an override without the
                // TemplateSecurity flag all fall through to the error branch.
                if (accessTokenObj?.ContextData is SecurityOverrideContextData securityOverrideContext &&
                    securityOverrideContext.CollectionOverrides.IsFlagSet(CollectionSecurityOverride.TemplateSecurity))
                {
                    return true;
                }
                else
                {
                    // We have an invalid AccessToken
                    ErrorViewerWriter.WriteMessage(Microsoft.Extensions.Logging.LogLevel.Error, "Null CoreAcessToken/ContextData or invalid CollectionSecurityOverride for the supplied AccessToken");
                    throw new InvalidOperationException("Invalid AccessToken");
                }
            }
            return false;
        }

        /// <summary>
        /// Returns a disposable object that will override server-side security. This should be used inside a "using" block. Defaults to null if template security is not overridden.
        /// </summary>
        private IDisposable OverrideTemplateSecurityIfNeccessary()
        {
            // Every caller wraps this in a using block, so the scope returned by the session's
            // security is disposed when the block ends.
            if (!IsTemplateSecurityOverridden())
            {
                return null;
            }
            return Session.Security.OverrideDocumentPackagingTemplateSecurity();
        }

        /// <summary>
        /// Checking if generation guid is complete
        /// </summary>
        /// <param name="cacheGuid">generation guid</param>
        /// <returns>packet generation complete</returns>
        private bool CheckGuidForCompletion(string cacheGuid)
        {
            DocumentPacketModule packetModule = new(Session);
            // Progress and cancellation are discarded; only the completion flag is returned.
            return packetModule.IsGenerationComplete(cacheGuid, out double _, out bool _);
        }

        /// <summary>
        /// Determines if this user can access the document type with the specified id
        /// </summary>
        /// <param name="docTypeID">document type id</param>
        /// <returns>document type object</returns>
        private DocumentType GetAndVerifyDocumentType(long docTypeID)
        {
            // A null type, which the lookup returns when the id does not resolve for this session,
            // is logged with its id, and the caller gets a generic permission error.
            DocumentType docType = DocumentType.FromID(Session, docTypeID);
            if (docType == null)
            {
                ErrorViewerWriter.WriteMessage($"Current user does not have rights to document type {docTypeID}");
                throw new ApplicationException("Insufficient Permissions.");
            }
            return docType;
        }
    }
}
