using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using Meldanix.Common.Core.Model.DocumentPacket;
using Meldanix.Core.DocumentPackets.Data;
using Meldanix.Core.DocumentPackets.Scheduler;
using Meldanix.Impersonation;
using Meldanix.Keywords;
using Meldanix.Logging;
using Meldanix.PDF;
using FenteLor;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Workflow;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime;
using System.Text;
using System.Threading;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.DocumentPackets;

/// <summary>
/// Contains utility functions for generating document packets based off a template including document packet templates
/// to generate the document packet.
/// </summary>
public static class Utility
{
    /// <summary>
    /// Generates an Ad Hoc DocPacket.
    /// </summary>
    /// <param name="session">The session information to use.</param>
    /// <param name="packetItems">The document packet items including corresponding page ranges.</param>
    /// <param name="archiveDocTypeId">The document type ID that the packet will be archived as.</param>
    /// <param name="packetKeywords">The packet keywords to insert into the archived packet document.</param>
    /// <param name="documentDate">The document date to use.</param>
    /// <param name="cancellationToken">The cancellation token to use.</param>
    /// <param name="progressReporter">The progress reports to use.</param>
    /// <returns>The document packet.</returns>
    public static DocPacket GenerateAdHocPacket(Session session,
        List<PageDataCollection> packetItems,
        long archiveDocTypeId,
        KeywordRecordList packetKeywords,
        DateTime documentDate,
        CancellationToken cancellationToken,
        IProgress<double> progressReporter = null)
    {
        // The ad hoc template comes back null when the session lacks rights to it, so a null here
        // is treated as a permission failure rather than a missing record.
        var template = DocPacketTemplate.GetAdHocTemplate(session);
        if (template == null)
        {
            throw new InvalidOperationException("Insufficient Permissions");
        }

        var packet = new DocPacket(session, template, packetItems);
        var createdDoc = GeneratePacketInternal(session,
            null,
            template,
            archiveDocTypeId,
            packet.GetFinalPacketItems(),
            packetKeywords,
            DocPacketFileType.Pdf,
            documentDate,
            cancellationToken,
            progressReporter);

        packet.SetResult(createdDoc);
        return packet;
    }

    /// <summary>
    /// Generates a DocPacket using an existing template (Doc or XML)
    /// </summary>
    /// <param name="session">The session information to use.</param>
    /// <param name="template">The DocPacketTemplate object.</param>
    /// <param name="primary">The primary document to include in the packet.</param>
    /// <param name="archiveDocTypeId">The document type ID that the packet will be archived as.</param>
    /// <param name="packetKeywords">The packet keywords to insert into the archived packet document.</param>
    /// <param name="fileType">The locator for the file type to use for the document packet.</param>
    /// <param name="documentDate">The document date to use.</param>
    /// <returns>The document packet.</returns>
    public static DocPacket GeneratePacket(Session session, DocPacketTemplate template, IWorkItem primary,
        long archiveDocTypeId, KeywordRecordList packetKeywords, DocPacketFileType fileType, DateTime documentDate)
    {
        var packet = new DocPacket(session, template, primary);
        var createdDoc = GeneratePacketInternal(session, primary, template, archiveDocTypeId,
            packet.GetFinalPacketItems(), packetKeywords, fileType, documentDate, CancellationToken.None, null);

        // Save the results on the packet for consumers of the utility.
        packet.SetResult(createdDoc);
        return packet;
    }

    /// <summary>
    /// Generates a DocPacket using an existing template (Doc or XML)
    /// </summary>
    /// <param name="session">The Session Information</param>
    /// <param name="templateId">The DocPacket Template ID</param>
    /// <param name="primaryDocId">The Primary Document ID</param>
    /// <param name="packetItems">The Portfolio related items of a template</param>
    /// <param name="packetKeywords">The Template Keywords</param>
    /// <param name="documentDate">The document date to use.</param>
    /// <param name="archiveDocTypeId">The archive document type ID.</param>
    /// <param name="xmlForDocComp">The XML for the document composition.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <param name="progressReporter">The progress reporter.</param>
    /// <returns>Created Document Packet</returns>
    public static DocPacket GeneratePacket(Session session,
        long templateId,
        long primaryDocId,
        List<PageDataCollection> packetItems,
        KeywordRecordList packetKeywords,
        DateTime documentDate,
        long archiveDocTypeId,
        string xmlForDocComp,
        CancellationToken cancellationToken,
        IProgress<double> progressReporter = null)
    {
        var packet = new DocPacket(session, templateId, primaryDocId, packetItems, xmlForDocComp);

        // An archive type of -1 means "use the template's own document type"; any other value,
        // including 0, is passed through and validated later when the type is looked up.
        var docTypeForArchive = archiveDocTypeId == -1 ? packet.Template.DocTypeID : archiveDocTypeId;

        var createdDoc = GeneratePacketInternal(
            session,
            packet.Primary,
            packet.Template,
            docTypeForArchive,
            packet.GetFinalPacketItems(),
            packetKeywords,
            packet.Template.FileType,
            documentDate,
            cancellationToken,
            progressReporter);

        // Save the results on the packet for consumers of the utility.
        packet.SetResult(createdDoc);
        return packet;
    }

    /// <summary>
    /// Generate a preview of the document packet to preserve time otherwise spent in viewer generation.
    /// Must preserve user impersonation due to packet generation requiring impersonation in certain instances,
    /// such as query templates for rights groups.
    /// Without wrapping this method in impersonation, get the following error while attempting to generate
    /// a packet preview. "User roles do not have roleview record associated with the alias of Document"
    /// </summary>
    /// <param name="session">The SpecificSession to use for document packet generation.</param>
    /// <param name="templateId">The queued packet's DocPacketTemplate ID.</param>
    /// <param name="primaryDocId">The queued packet's Primary Document ID.</param>
    /// <param name="packetItems">The Portfolio related items of a template</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <param name="progressReporter">The progress reporter.</param>
    public static string GetPacketPreview(Session session,
        long templateId,
        long primaryDocId,
        List<PageDataCollection> packetItems,
        CancellationToken cancellationToken,
        IProgress<double> progressReporter)
    {
        Document primary = primaryDocId > 0 ? Document.FromID(session, primaryDocId) : null;
        DocPacketTemplate preview_template = DocPacketTemplate.FromID(session, templateId);

        // The projection is lazy, so documents are loaded only when ToList runs inside the
        // internal call's argument list.
        var finalPacketItems = packetItems.Select(packetItem =>
        {
            // build the keyword check model
            if (packetItem.IsTableOfContents)
            {
                // We can have a null doc and rendition for the ToC page
                return new FinalPacketItem(null, null, true);
            }

            Document doc = Document.FromID(session, packetItem.DocId);
            // A rendition ID of 0 selects the default rendition of the latest revision; a nonzero
            // ID that is not found on the latest revision yields a null rendition.
            Rendition rend = packetItem.RenditionId == 0
                ? doc.DefaultRenditionOfLatestRevision
                : GetItemRendition(doc, packetItem.RenditionId);
            // The page range string "-1" selects every page; any other string is parsed as an
            // explicit range set.
            var range = packetItem.PageRange == "-1"
                ? PageRangeSet.AllPages()
                : PageRangeSet.FromString(packetItem.PageRange);

            return new FinalPacketItem(rend, range, false);
        });

        return GetPacketPreviewInternal(session, primary, preview_template, finalPacketItems.ToList(), cancellationToken, progressReporter);
    }

    /// <summary>
    /// Rejects an empty packet and a packet whose only item is the table of contents, since neither
    /// has any document pages to combine.
    /// </summary>
    private static void ValidatePacketItems(List<FinalPacketItem> packetItems)
    {
        if (packetItems.Count == 0)
        {
            throw new InvalidOperationException(
                "There are no packet items included in the final packet.");
        }

        // A packet holding a table of contents plus at least one document passes; only the lone
        // table of contents case is refused.
        if (packetItems.Count == 1 && packetItems[0].IsTableOfContents)
        {
            throw new InvalidOperationException(
                "The Document packet cannot contain only the Table of Contents record");
        }
    }

    /// <summary>
    /// Shared by all packet generation paths: validates items, builds the combined PDF, then stores
    /// it as a new document of the archive type with the supplied date and keywords.
    /// </summary>
    private static Document GeneratePacketInternal(Session session,
        IWorkItem primary,
        DocPacketTemplate template,
        long archiveDocTypeId,
        List<FinalPacketItem> packetItems,
        KeywordRecordList packetKeywords,
        DocPacketFileType fileType,
        DateTime documentDate,
        CancellationToken cancellationToken,
        IProgress<double> progressReporter)

    {
        ValidatePacketItems(packetItems);
        DocumentPacketProperties docProp = CreateDocumentPacketProperties(session, primary, template, packetItems);

        // The packet object is disposed once the stored document is returned, so StorePacket must
        // run inside this block.
        using (var docPacket = new DocumentPacket(session, docProp, cancellationToken, progressReporter))
        {
            docPacket.GeneratePacket();

            DocumentStorageProperties storageProp = new DocumentStorageProperties();

            // The archive type is looked up after the packet is generated, so an invalid type ID
            // only fails after the full packet build has run.
            DocumentType archiveDocType = DocumentType.FromID(session, archiveDocTypeId);
            if (archiveDocType == null)
            {
                throw new InvalidOperationException(
                String.Format("Invalid archive document type {0}", archiveDocTypeId));
            }
            storageProp.DocumentProperties.DocumentType = archiveDocType;
            // Only the two packet file types are storable; any other enum value aborts before
            // anything is stored.
            switch (fileType)
            {
                case DocPacketFileType.Pdf:
                    {
                        storageProp.SystemProperties.FileType = FileType.FromID(session.DataSourceName, Meldanix.FileTypes.Pdf);
                        break;
                    }
                case DocPacketFileType.ImageRenderedPdf:
                    {
                        storageProp.SystemProperties.FileType = FileType.FromID(session.DataSourceName, Meldanix.FileTypes.ImageRenderedPdf);
                        break;
                    }
                default:
                    throw new InvalidOperationException(
                        string.Format("Invalid document packets file type {0}", (long)fileType));
            }

            storageProp.SystemProperties.DocumentDate = documentDate;
            storageProp.KeywordProperties.KeywordRecords = packetKeywords;

            // The user working with the document packet has already decided they can archive the document
            // If the user doesn't have permission to View the archive document type (but has the overall privilege to archive this type)
            // Storing the document will fail.
            using (session.Security.OverrideDocumentTypePrivilegeChecks(Meldanix.DocumentPrivilege.View))
            {
                Document createdDoc = docPacket.StorePacket(storageProp);
                return createdDoc;
            }
        }
    }

    /// <summary>
    /// Builds the same packet as archiving would, but registers the result as a pooled streamed
    /// file and returns its ID instead of storing a document.
    /// </summary>
    private static string GetPacketPreviewInternal(Session session,
        IWorkItem primary,
        DocPacketTemplate template,
        List<FinalPacketItem> packetItems,
        CancellationToken cancellationToken,
        IProgress<double> progressReporter)
    {
        ValidatePacketItems(packetItems);

        DocumentPacketProperties docProp = CreateDocumentPacketProperties(session, primary, template, packetItems);

        using (var docPacket = new DocumentPacket(session, docProp, cancellationToken, progressReporter))
        {
            docPacket.GeneratePacket();

            Stream previewStream = docPacket.GetPreview();
            // The preview stream must support Length, since the streamed file is sized from it up
            // front.
            var returnFile = new StreamedFile(previewStream, previewStream.Length);
            StreamService.AddStreamedFileToPool(returnFile);

            return returnFile.Id.ToString();
        }
    }

    /// <summary>
    /// Translates final packet items into generator settings: page collection, header and footer
    /// text, note pages and table of contents size.
    /// </summary>
    private static DocumentPacketProperties CreateDocumentPacketProperties(Session session,
        IWorkItem primary,
        DocPacketTemplate template,
        List<FinalPacketItem> packetItems)
    {
        var docProp = new DocumentPacketProperties
        {
            IncludeTableOfContents = packetItems.Any(item => item.IsTableOfContents)
        };
        List<DocumentPacketObject> allPackets = new List<DocumentPacketObject>();
        if (template.PreventDuplicateDocs)
        {
            HashSet<long> uniqueDocumentIds = new HashSet<long>();
            foreach (var r in packetItems)
            {
                // Table of contents items have no rendition and map to -1, which is never added to
                // the set, so every table of contents item is kept.
                if (!uniqueDocumentIds.Contains(r.Rend?.DocumentID ?? -1))
                {
                    allPackets.Add(new DocumentPacketObject
                    {
                        IsTableOfContentsRecord = r.IsTableOfContents,
                        Rendition = r.Rend,
                        Pages = r.PageRange
                    });

                    if (!r.IsTableOfContents && r.Rend != null)
                    {
                        // Only the first occurrence of a document is kept, whichever rendition or
                        // page range later duplicates ask for; for example items for documents 5,
                        // 7, 5 yield 5 and 7.
                        uniqueDocumentIds.Add(r.Rend.DocumentID);
                    }
                }
                else
                {
                    // Duplicates skipped here are logged only to the trace log; the caller gets no
                    // signal that items were dropped.
                    TraceLogWriter.Write(
                        "Document was not added to the packet. The packet already contains a copy of this document. Document: {0} DocumentID: {1}",
                        r.Rend.Document.NameLocalized, r.Rend.DocumentID);
                }
            }
        }
        else
        {
            allPackets.AddRange(packetItems.Select(item => new DocumentPacketObject
            {
                IsTableOfContentsRecord = item.IsTableOfContents,
                Rendition = item.Rend,
                Pages = item.PageRange
            }));
        }

        docProp.PageCollection = allPackets;
        docProp.StorageType = DocumentPacketStorageType.Binary;
        docProp.HeaderAndFooterList = new List<PDFText>();
        // Header and footer text are expanded against the template name and the primary item,
        // which may be null for ad hoc packets and previews.
        TextFormatter formatter = new TextFormatter(session, template.Name, primary);
        if (StringUtils.IsNotNullOrEmpty(template.HeaderText))
        {
            docProp.HeaderAndFooterList.Add(new PDFText(formatter.ExpandText(template.HeaderText), TextLocation.TopLeft));
        }

        if (StringUtils.IsNotNullOrEmpty(template.FooterText))
        {
            docProp.HeaderAndFooterList.Add(new PDFText(formatter.ExpandText(template.FooterText), TextLocation.BottomLeft));
        }

        docProp.IncludeNotePages = template?.IncludeDocumentNotes ?? false;

        if (docProp.IncludeTableOfContents)
        {
            // The table of contents paper size comes from the first item set flagged as table of
            // contents; a missing set or an undefined size falls back to 0 with a logged message.
            long? paperSize = template.ItemSets.FirstOrDefault(set => set.IsTableOfContents)?.PaperSize;
            if (!paperSize.HasValue)
            {
                ErrorViewerWriter.WriteMessage(
                    $"Could not locate Table of Contents itemset for template {template.ID}, defaulting to papersize 0");
                paperSize = 0;
            }
            else if (!Enum.IsDefined(typeof(TOCPageSize), paperSize))
            {
                ErrorViewerWriter.WriteMessage(
                    $"Invalid paper size {paperSize} encountered for template {template.ID}, defaulting to papersize 0");
                paperSize = 0;
            }

            docProp.TableOfContentsPageSize = (TOCPageSize)paperSize.Value;
        }

        return docProp;
    }
    /// <summary>
    /// Retrieves the <see cref="IWorkItem" /> by the specified id.
    /// </summary>
    /// <param name="session">The SpecificSession to use.</param>
    /// <param name="id">The Id of the requested item.</param>
    /// <returns>
    /// Returns the requested item or <b>null</b> if the item could not be retrieved and
    /// the error was deemed recoverable.
    /// </returns>
    internal static IWorkItem GetItem(Session session, long id)
    {
        Guard.VerifyArgumentNotNull(session, "session");

        IWorkItem item = null;

        try
        {
            item = Document.FromID(session, id);
        }
        catch (Exception e)
        {
            var message = string.Format("Unable to get Document ID {0}", id);
            ReportException(session, message, e, true, false);
        }

        return item;
    }

    /// <summary>
    /// The GetDocument
    /// </summary>
    /// <param name="session">The SpecificSession to use</param>
    /// <param name="id">The Id of the requested document</param>
    /// <returns>The requested document, or null if it could not be retrieved or is not a document</returns>
    internal static Document GetDocument(Session session, long id)
    {
        Guard.VerifyArgumentNotNull(session, "session");
        Document document = null;

        IWorkItem item = GetItem(session, id);
        if (item != null)
        {
            document = item as Document;
            if (document == null)
            {
                ErrorViewerWriter.WriteMessage("Item {0} is not a Document", item.IdentificationStringShort);
            }
        }

        return document;
    }
    /// <summary>
    /// Gets the rendition by the specified doc.
    /// </summary>
    /// <param name="doc">The doc.</param>
    /// <param name="renditionid">The renditionid.</param>
    internal static Rendition GetItemRendition(Document doc, long renditionid)
    {
        Rendition rend = null;

        Revision rev = doc.LatestRevision;
        if (rev == null)
        {
            ErrorViewerWriter.WriteMessage("Doc {0}'{1}' Invalid Latest Revision", doc.ID, doc.Name);
        }
        else
        {
            rend = rev.Renditions.Find(renditionid);
        }

        return rend;
    }

    /// <summary>
    /// Writes a single error viewer entry: the quoted message, the exception type and message, and
    /// optionally the inner exception and stack trace.
    /// </summary>
    internal static void ReportException(Session session, string message, Exception ex, bool doInnerException, bool doStackTrace)
    {
        var mstr = new StringBuilder();
        mstr.AppendFormat("'{0}':", message);
        mstr.AppendLine();

        mstr.AppendFormat("Exception: Type '{0}' Message '{1}'", ex.GetType(), ex.Message);
        if (doInnerException && ex.InnerException != null)
        {
            mstr.AppendLine();
            mstr.AppendFormat("InnerException: Type '{0}' Message '{1}'", ex.InnerException.GetType(), ex.InnerException.Message);
        }

        if (doStackTrace && ex.StackTrace != null)
        {
            mstr.AppendLine();
            mstr.Append("Stack Trace:");
            mstr.AppendLine();
            mstr.Append(ex.StackTrace);
        }

        ErrorViewerWriter.WriteMessage(mstr.ToString());
    }

    /// <summary>
    /// Converts the string to the keyword's data type; an empty string blanks the keyword instead
    /// of being parsed.
    /// </summary>
    internal static void SetKeywordValue(Keyword keyword, string value, Dictionary<string, ICurrencyFormat> currencyFormats)
    {
        // Check the values are not null.
        Guard.VerifyArgumentNotNull(keyword, "keyword");
        Guard.VerifyArgumentNotNull(value, "value");
        Guard.VerifyArgumentNotNull(currencyFormats, "currencyFormats");

        if (value.Length == 0)
        {
            keyword.SetBlank();
            return;
        }

        switch (keyword.KeywordType.DataType)
        {
            case Meldanix.Keywords.KeywordDataType.Date:
                // Date keywords keep only the date part, so "2020-03-04 15:30" is stored as
                // midnight of that day.
                DateTime valdate = Convert.ToDateTime(value).Date;
                keyword.SetValue(valdate);
                break;
            case Meldanix.Keywords.KeywordDataType.DateTime:
                DateTime valdatetime = Convert.ToDateTime(value);
                keyword.SetValue(valdatetime);
                break;
            case Meldanix.Keywords.KeywordDataType.Time:
                // Time keywords expect an integer string; a formatted clock time such as "10:30"
                // fails the conversion and throws.
                keyword.SetValue(Convert.ToInt64(value));
                break;
            case Meldanix.Keywords.KeywordDataType.Float:
                keyword.SetValue(Convert.ToDouble(value));
                break;
            case Meldanix.Keywords.KeywordDataType.LargeNumeric:
                // Any character that is not a Unicode number rejects the value, including a sign
                // or decimal point, so "-5" and "1.5" both throw.
                if (value.Any(c => !char.IsNumber(c)))
                {
                    throw new InvalidCastException(string.Format("Error converting {0} to LargeNumeric", value));
                }

                keyword.SetValue(Convert.ToDecimal(value));
                break;
            case Meldanix.Keywords.KeywordDataType.CurrencyNumeric:
            case Meldanix.Keywords.KeywordDataType.CurrencyBaseNumeric:
                // A value equal to a currency format key switches the keyword to that format
                // before parsing; the same value is then parsed as an amount with that format.
                if (currencyFormats.ContainsKey(value))
                {
                    keyword.TrySetCurrencyFormat(currencyFormats[value]);
                }

                decimal currencyval;
                // Parsing uses the keyword's current currency format, so symbols and separators
                // must match it or an InvalidCastException is thrown.
                if (!Decimal.TryParse(value, NumberStyles.Currency, CurrencyFormatUtility.GetNumberFormatInfo(keyword.CurrencyFormat), out currencyval))
                {
                    throw new InvalidCastException(string.Format("Error converting {0} to {1}, the currency format for the keyword is {2}", value, keyword.KeywordType.DataType.ToString(), keyword.CurrencyFormat.CurrencyName));
                }

                keyword.SetValue(currencyval);
                break;
            default:
                keyword.SetValue(value);
                break;
        }

        // Logs the input beside the stored raw value so conversions such as the dropped time of a
        // Date keyword can be traced.
        TraceLogWriter.Write(
            "SetKeywordValue KT {0} '{1}' DT {2} Value '{3}' -> '{4}'",
            keyword.KeywordType.ID,
            keyword.KeywordType.Name,
            keyword.KeywordType.DataType,
            value,
            keyword.Value.RawValue.ToString());
    }

    public static CacheMap GetDocumentPacketCache(Session session)
    {
        // One CacheMap per session, created on first use and then shared by later calls on the
        // same session.
        return session.Cache.GetOrAddItem(CacheKey.DocumentPacketTemplateItems, () =>
        {
            return new CacheMap();
        });
    }

    #region Model Conversions

    public static PacketTemplateModel ToModel(this DocPacketTemplate template)
    {
        return new PacketTemplateModel
        {
            TemplateName = template.Name,
            TemplateId = template.ID,
            DocumentTypeId = template.DocTypeID,
            FileType = (long)template.FileType,
            HeaderText = template.HeaderText,
            FooterText = template.FooterText,
            Privileges = template.Privileges,
            Flags = template.Flags
        };
    }

    public static PacketItemModel CreatePacketItemModel(Rendition rend, DateTime docDate,
        DocPacketTemplateItemSet itemSet = null, String requestedPageRange = "")
    {
        PacketItemModel model = new PacketItemModel
        {
            Name = rend.Document.NameLocalized,
            Id = rend.DocumentID,
            RevisionId = rend.RevisionID,
            RenditionId = rend.ID,
            Date = docDate,
            InvalidFileType = !DocumentPacket.IsTypeSupported(rend.FileType),
            ImmuneToDateFiltering = true,
            RequestedPageRange = requestedPageRange
        };
        if (itemSet != null)
        {
            model.ItemSetID = itemSet.ID;
            model.ItemSetName = itemSet.Name;
            model.ItemSetSeqNum = itemSet.SeqNum;
            // Only item sets built from portfolio relations or portfolio types are subject to date
            // filtering; items with no item set, or any other set type, are immune.
            model.ImmuneToDateFiltering =
                itemSet.ItemSetType != ItemSetType.PortfolioRelation &&
                itemSet.ItemSetType != ItemSetType.PortfolioType;
        }

        return model;
    }

    public static PacketItemModel CreateTableofContentsModel(DocPacketTemplateItemSet itemSet = null)
    {
        PacketItemModel model = new PacketItemModel
        {
            InvalidFileType = false,
            IsTableOfContents = true,
            ImmuneToDateFiltering = true
        };
        if (itemSet != null)
        {
            model.ItemSetID = itemSet.ID;
            model.ItemSetName = itemSet.Name;
            model.ItemSetSeqNum = itemSet.SeqNum;
        }

        return model;
    }

    public static DocPacketCustomQueryModel ToModel(this DocPacketTemplateCustomQuery docpacketcq, String customQueryName)
    {
        return new DocPacketCustomQueryModel
        {
            TemplateID = docpacketcq.DocPacketTemplateID,
            CustomQueryID = docpacketcq.CustomQueryID,
            Flags = docpacketcq.Flags,
            CustomQueryName = customQueryName
        };
    }

    public static PacketItemSetModel ToModel(this DocPacketTemplateItemSet itemSet)
    {
        return new PacketItemSetModel()
        {
            Name = itemSet.Name,
            ID = itemSet.ID,
            SeqNum = itemSet.SeqNum,
            Required = itemSet.Required,
            NumOfCopies = itemSet.NumCopies,
            ItemSetType = (long)itemSet.ItemSetType,
            ItemSetTypeID = itemSet.ItemSetTypeID
        };
    }

    public static DocumentPacketJobModel ToModel(this DocumentPacketJob docPacketJob)
    {
        var model = new DocumentPacketJobModel
        {
            JobNum = docPacketJob.JobNum,
            UserNum = docPacketJob.UserNum,
            TemplateNum = docPacketJob.TemplateNum,
            ArchiveDocTypeId = docPacketJob.ArchiveItemTypeNum,
            Status = (Int64)docPacketJob.Status,
            DocumentDate = docPacketJob.DocumentDate
        };
        return model;
    }

    /// <summary>
    /// Create a new element using the specified document
    /// </summary>
    /// <param name="doc">The specified document</param>
    /// <returns>New Element</returns>
    public static Element ToElement(this Document doc)
    {
        // A null document yields an element whose ID, name, type and rendition fields are all null
        // instead of throwing.
        var el = new Element
        {
            ["id"] = doc?.ID,
            ["name"] = doc?.NameLocalized,
            ["doctypeid"] = doc?.DocumentTypeID
        };

        // Get the default rendition of the latest revision for the document
        var rendition = doc?.DefaultRenditionOfLatestRevision;

        el["rendid"] = rendition?.ID;
        el["revid"] = rendition?.RevisionID;

        return el;
    }

    #endregion

    #region Job Persistence

    public static long InsertNewDocumentPacketJob(Session session,
       DocumentPacketJob newJob,
       IEnumerable<DocumentPacketJobItem> jobItems,
       IEnumerable<DocumentPacketJobKeyword> jobKeywords)
    {
        var dataAccess = new DocumentPacketDataAccess(session);
        return dataAccess.InsertNewJob(newJob, jobItems, jobKeywords);
    }

    #endregion

    /// <summary>
    /// Gets the datetime keyword value for the specified keyword type on the document. If no keyword
    /// type is specified, will return the document date
    /// </summary>
    /// <param name="doc">The document to query</param>
    /// <param name="keyType">The keyword type to lookup</param>
    public static DateTime? GetDateTimeKeywordValue(Document doc, KeywordType keyType = null)
    {
        // A missing keyword type means the document date is returned instead of a keyword value.
        if (doc == null) { throw new ArgumentNullException(nameof(doc)); }

        try
        {
            if (keyType != null)
            {
                var keyTypeList = new KeywordTypeList();
                keyTypeList.Add(keyType);
                var keywords = doc.GetKeywordsOfType(keyTypeList);
                if (keywords.Any())
                {
                    // When the document has several values of the keyword type, only the first one
                    // returned is used.
                    return keywords.First().GetValue<DateTime>();
                }
                TraceLogWriter.Write("Could not get keyword value for keytype ({0}) {1} on document ({2}) {3}", keyType.ID, keyType.NameLocalized, doc.ID, doc.NameLocalized);
                return null;
            }
            return doc.DocumentDate;
        }
        catch (Exception e)
        {
            ErrorViewerWriter.Write(e, null, LogLevel.Error);
            return null;
        }
    }
}
