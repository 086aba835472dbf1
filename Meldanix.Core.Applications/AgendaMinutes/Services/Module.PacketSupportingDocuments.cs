/*
 * Builds the supporting-document part of an agenda packet by walking a section node and its
 * descendants and appending fragments to the packet in tree order. Excluded closed sections and
 * closed items are replaced by blank placeholder pages carrying overlay text, or dropped entirely.
 * Each remaining item contributes its documents in sequence order, as blank header pages or PDF
 * streams, together with overlays and bookmarks. One string list gathers problems along the way:
 * the accessibility check adds reasons for unusable documents, and per-document PDF error handlers
 * add formatted messages. Further helpers insert new attachment links and group legacy field
 * mappings by keyword type.
 */
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Common;
using Meldanix.Core.Applications.AgendaMinutes.Data;
using Meldanix.Core.Applications.AgendaMinutes.DocumentGeneration;
using Meldanix.Core.Applications.AgendaMinutes.MeetingTree;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.PDF;
using Meldanix.Rendering.Convertors;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;
using AgendaItem = Meldanix.Core.Applications.AgendaMinutes.Data.AgendaItem;
using Meeting = Meldanix.Core.Applications.AgendaMinutes.Data.Meeting;
using TextOverlay = Meldanix.Applications.AgendaMinutes.Common.Model.TextOverlay;

namespace Meldanix.Core.Applications.AgendaMinutes.Services
{
    public partial class Module
    {
        /// <summary>
        /// Calls itself for nested sections, passing the same packet, overlays and exception list.
        /// Each call therefore appends to one shared packet, and pdfExceptions collects messages
        /// from the whole tree.
        /// </summary>
        private void AddSupportingDocumentsToPacket(Meeting meeting, TreeNode sectionNode,
            SupportingDocumentList supportingDocuments, Packet packet, GeneratePacketOptions options, TextOverlayItemCollection textOverlays, List<string> pdfExceptions)
        {
            // The two template settings are independent. Closed sections are tested against the
            // first, and closed items are tested only against the second, even when the item sits
            // inside an included section.
            bool excludeClosedSessions = Convert.ToBoolean(options.PacketTemplate.ExcludeClosedSections);
            bool excludeClosedAgendaItems = Convert.ToBoolean(options.PacketTemplate.ExcludeClosedAgendaItems);
            bool addBookmarks = options.PacketTemplate.IncludeBookmarks;
            // An excluded closed section contributes none of its children, and at most a single
            // placeholder page.
            if (sectionNode.IsClosedSession && excludeClosedSessions)
            {
                // The placeholder appears only when a closed-session section header overlay exists
                // and the section has at least one child item. An empty closed section adds
                // nothing.
                if (textOverlays.ContainsOverlayOfType(TextOverlayContexts.SectionClosedSessionHeaderText) && sectionNode.ChildItems.Count() > 0)
                {
                    // This utility has no agenda item, so only section-level text fields are
                    // available to these overlays.
                    TextOverlayUtility utility = new TextOverlayUtility(meeting, sectionNode.Section)
                    {
                        SectionTextFields = GetSectionTextsForOverlays(sectionNode.Section.ID, textOverlays)
                    };
                    PacketFragment fragment = new PacketFragment();
                    BlankPagePacketItem item = new BlankPagePacketItem();
                    // The section header overlays are added first and the footer overlays second.
                    // Both are drawn on the page itself (During).
                    foreach (TextOverlay t in textOverlays.GetOverLaysOfType(TextOverlayContexts.SectionClosedSessionHeaderText))
                    {
                        item.AddOverlay(utility.GenerateOverlayText(t, Meldanix.PDF.TextOverlay.TextOccurrence.During));
                    }
                    foreach (TextOverlay t in textOverlays.GetOverLaysOfType(TextOverlayContexts.AgendaFooterText))
                    {
                        item.AddOverlay(utility.GenerateOverlayText(t, Meldanix.PDF.TextOverlay.TextOccurrence.During));
                    }
                    fragment.Add(item);
                    packet.AddPacketFragment(fragment);
                }
            }
            else
            {
                // Children are visited in order, so packet fragments follow the tree order.
                foreach (var itemNode in sectionNode.Children)
                {
                    // A nested closed section that is excluded is skipped here without recursing.
                    // It therefore gets no placeholder page; only the node passed to the outermost
                    // call can produce one.
                    if (itemNode.IsSection)
                    {
                        if (!itemNode.IsClosedSession || !excludeClosedSessions)
                        {
                            AddSupportingDocumentsToPacket(meeting, itemNode, supportingDocuments, packet, options, textOverlays, pdfExceptions);
                        }
                        continue;
                    }

                    // One utility per item supplies section, item and form field values to every
                    // overlay generated for this item's pages.
                    TextOverlayUtility util = new TextOverlayUtility(meeting, sectionNode.Section, itemNode.AgendaItem)
                    {
                        SectionTextFields = GetSectionTextsForOverlays(sectionNode.Section.ID, textOverlays),
                        ItemTextFields = GetItemTextsForOverlays(itemNode.AgendaItem.ID, textOverlays),
                        UnityFormFields = GetUnityFormFieldValuesForOverlays(itemNode.AgendaItem, textOverlays)
                    };

                    // An excluded closed item is never fetched. It becomes one blank page only if
                    // a closed-session item header overlay exists, and its bookmark is always the
                    // plain title, whatever labeling scheme is set.
                    if (itemNode.IsClosedSession && excludeClosedAgendaItems)
                    {
                        if (textOverlays.ContainsOverlayOfType(TextOverlayContexts.AgendaClosedSessionItemHeaderText))
                        {
                            PacketFragment fragment = new PacketFragment();
                            BlankPagePacketItem item = new BlankPagePacketItem();

                            if (addBookmarks)
                            {
                                item.Bookmark = itemNode.AgendaItem.Title;
                            }

                            foreach (TextOverlay t in textOverlays.GetOverLaysOfType(TextOverlayContexts.AgendaClosedSessionItemHeaderText))
                            {
                                item.AddOverlay(util.GenerateOverlayText(t, Meldanix.PDF.TextOverlay.TextOccurrence.During));
                            }

                            foreach (TextOverlay t in textOverlays.GetOverLaysOfType(TextOverlayContexts.AgendaHeaderText))
                            {
                                item.AddOverlay(util.GenerateOverlayText(t, Meldanix.PDF.TextOverlay.TextOccurrence.During));
                            }

                            foreach (TextOverlay t in textOverlays.GetOverLaysOfType(TextOverlayContexts.AgendaFooterText))
                            {
                                item.AddOverlay(util.GenerateOverlayText(t, Meldanix.PDF.TextOverlay.TextOccurrence.During));
                            }

                            fragment.Add(item);
                            packet.AddPacketFragment(fragment);
                        }
                        continue;
                    }

                    // Stays false until the first packet item for this agenda item has been added.
                    // After that, every later item gets an empty bookmark, so the item appears
                    // once in the bookmark list.
                    bool firstDocForItem = false;
                    // Only this item's documents are kept, sorted ascending. For example, sequence
                    // numbers 2, 0, 1 are emitted in the order 0, 1, 2.
                    IOrderedEnumerable<SupportingDocument> docs = supportingDocuments
                        .Where(doc => doc.AgendaItemId == itemNode.AgendaItem.ID)
                        .OrderBy(doc => doc.SequenceNumber);

                    // need to iterate through all the supporting docs for each agenda item so we can do the bookmarking correctly
                    PacketFragment agendaItemFrag = new PacketFragment();

                    foreach (SupportingDocument supportingDoc in docs)
                    {
                        PacketItem currItem = null;
                        // A header entry has no document to load. It becomes a blank page only
                        // when header overlays exist; otherwise currItem stays null and the entry
                        // is silently skipped.
                        if (FlagUtility.IsFlagSet(supportingDoc.Flags, SupportingDocumentFlags.Header))
                        {
                            if (textOverlays.ContainsOverlayOfType(TextOverlayContexts.SupportingDocumentHeaderText))
                            {
                                currItem = new BlankPagePacketItem();
                                foreach (TextOverlay t in textOverlays.GetOverLaysOfType(TextOverlayContexts.SupportingDocumentHeaderText))
                                {
                                    currItem.AddOverlay(util.GenerateOverlayText(t, Meldanix.PDF.TextOverlay.TextOccurrence.During));
                                }

                            }
                        }
                        else //else add supporting doc to packet
                        {
                            // The id is passed by ref, so whatever value the check leaves in docId
                            // is the one loaded below. The PDF error handler still uses
                            // supportingDoc.DocumentId.
                            long docId = supportingDoc.DocumentId;
                            if (IsDocumentAvailableForPacket(ref docId, pdfExceptions))
                            {
                                Document supportingDocument = Document.FromID(_session, docId);
                                DocumentDataProvider provider = new DocumentDataProvider(_session);

                                // Starts as an empty stream, so a failed fetch in the catch below
                                // still yields a non-null stream for the packet item.
                                Stream supportingDocumentStream = new MemoryStream();
                                // The privilege override lasts only for this block. It covers
                                // annotation and redaction viewing while the content is retrieved
                                // and converted.
                                using (_session.Security.OverrideDocumentTypePrivilegeChecks(new List<Meldanix.DocumentPrivilege>() { DocumentPrivilege.ViewAnnotations, DocumentPrivilege.ViewRedactions }))
                                {
                                    // prepare PDF converter...
                                    if (supportingDocument.DefaultRenditionOfLatestRevision.FileType.FileTypeID == FileTypes.MicrosoftWord
                                        || supportingDocument.DefaultRenditionOfLatestRevision.FileType.FileTypeID == FileTypes.MicrosoftExcel
                                        || supportingDocument.DefaultRenditionOfLatestRevision.FileType.FileTypeID == FileTypes.MicrosoftPowerPoint
                                        )
                                    {
                                        // Word, Excel and PowerPoint files are fetched as raw file
                                        // data and converted to PDF by a converter chosen by
                                        // display type and file type. Failures on this path are
                                        // not caught here and leave the method.
                                        PageData documentFileStream = provider.GetDocument(supportingDocument.DefaultRenditionOfLatestRevision, ContentType.FileData);
                                        supportingDocumentStream = ConverterFactory.GetConverter(supportingDocument.DefaultRenditionOfLatestRevision.FileType.DisplayType, supportingDocument.DefaultRenditionOfLatestRevision.FileType.FileTypeID)
                                                                                                                      .ConvertTo(documentFileStream.Stream, TargetFileType.Pdf, new ConversionProperties());
                                    }
                                    else
                                    {
                                        try
                                        {
                                            // All other types are fetched as Treatment content. If
                                            // that throws, the exception is logged at Information
                                            // level and the empty stream is kept.
                                            PageData docData = provider.GetDocument(supportingDocument.DefaultRenditionOfLatestRevision, ContentType.Treatment);
                                            supportingDocumentStream = docData.Stream;
                                        }
                                        catch (Exception ex)
                                        {
                                            this.WriteTraceMessage($"Exception adding supporting document to packet: {ex.ToString()}.  Document name: {supportingDocument.Name}", LogLevel.Information);
                                        }
                                    }
                                }

                                // The handler ties PDF errors for this item to its section, item
                                // and document, and records them in the shared pdfExceptions list.
                                currItem = new PDFStreamPacketItem(supportingDocumentStream, true);
                                currItem.PdfEexceptionHandler = PdfExceptionHandlerInfo.GetPdfExceptionHandler(_session, sectionNode.Section, itemNode.AgendaItem, supportingDoc, pdfExceptions);
                            }
                        }

                        // A null item comes from an unavailable document or from a header with no
                        // overlays. Such an entry adds no page, does not touch the fragment
                        // overlays and does not use up the bookmark.
                        if (currItem != null)
                        {
                            // handle the normal packet overlays
                            foreach (TextOverlay t in textOverlays.GetOverLaysOfType(TextOverlayContexts.AgendaHeaderText))
                            {
                                currItem.AddOverlay(util.GenerateOverlayText(t, Meldanix.PDF.TextOverlay.TextOccurrence.During));
                            }
                            foreach (TextOverlay t in textOverlays.GetOverLaysOfType(TextOverlayContexts.AgendaFooterText))
                            {
                                currItem.AddOverlay(util.GenerateOverlayText(t, Meldanix.PDF.TextOverlay.TextOccurrence.During));
                            }

                            // since this supporting doc is either a header or an attachment, we need to deal with all of the header/left overlay/body/right overlay themes
                            foreach (TextOverlay t in textOverlays.GetOverLaysOfType(TextOverlayContexts.SupportingDocumentLeftOverlayText))
                            {
                                // Left and right overlays go on the fragment rather than the page,
                                // as Before and After text. Each emitted item adds another set, so
                                // three emitted documents add three sets of each.
                                agendaItemFrag.AddOverlay(util.GenerateOverlayText(t, Meldanix.PDF.TextOverlay.TextOccurrence.Before));
                            }
                            foreach (TextOverlay t in textOverlays.GetOverLaysOfType(TextOverlayContexts.SupportingDocumentRightOverlayText))
                            {
                                agendaItemFrag.AddOverlay(util.GenerateOverlayText(t, Meldanix.PDF.TextOverlay.TextOccurrence.After));
                            }

                            agendaItemFrag.Add(currItem);

                            // handle setting the bookmark on the first packet item of a document (after attachments are effected by bookmark sort order)
                            LabelingScheme labeling = (LabelingScheme)options.PacketTemplate.LabelingScheme;
                            // Example: item number "5", title "Budget", three emitted documents
                            // and the ItemNumber scheme. The first gets "5" and the other two get
                            // "". With bookmarks turned off, all three get "". An unlisted scheme
                            // falls back to the title.
                            switch (labeling)
                            {
                                case LabelingScheme.ItemTitle:
                                    currItem.Bookmark = (firstDocForItem || !addBookmarks) ? string.Empty : itemNode.AgendaItem.Title;
                                    break;
                                case LabelingScheme.ItemNumber:
                                    currItem.Bookmark = (firstDocForItem || !addBookmarks) ? string.Empty : itemNode.AgendaItem.Number;
                                    break;
                                case LabelingScheme.ItemNumberAndText:
                                    // The localized pattern receives the number as argument 0 and
                                    // the title as argument 1.
                                    currItem.Bookmark = (firstDocForItem || !addBookmarks) ? string.Empty : string.Format(Strings.GetString("STR_AM_LABELING_AGENDAITEMNUMBERANDTITLEVALUE"), itemNode.AgendaItem.Number, itemNode.AgendaItem.Title);
                                    break;
                                default:
                                    currItem.Bookmark = (firstDocForItem || !addBookmarks) ? string.Empty : itemNode.AgendaItem.Title;
                                    break;
                            }
                            firstDocForItem = true;
                        }
                    }

                    // The fragment is added even when no document produced an item, so an item
                    // without usable documents still appends an empty fragment.
                    packet.AddPacketFragment(agendaItemFrag);
                }
            }
        }

        /// <summary>
        /// Only Accessible returns true. Deleted, Purged, Unauthorized and Legacy each add a
        /// localized message containing the id. Any other result returns false without a message.
        /// </summary>
        private bool IsDocumentAvailableForPacket(ref long documentId, List<string> pdfExceptions)
        {
            bool isAccessible = false;
            // The id is passed by ref, so the messages below show whatever value the check leaves
            // in it.
            DocumentAccessibilityResult result = AgendaUnityFormsModule.IsDocumentAccessible(ref documentId);
            if (result == DocumentAccessibilityResult.Deleted)
            {
                pdfExceptions.Add(Strings.GetString("STR_AM_PACKET_COMPILE_SUPPORTINGDOCUMENT_DELETED",
                    documentId.ToString()));
            }
            else if (result == DocumentAccessibilityResult.Purged)
            {
                pdfExceptions.Add(Strings.GetString("STR_AM_PACKET_COMPILE_SUPPORTINGDOCUMENT_PURGED",
                    documentId.ToString()));
            }
            else if (result == DocumentAccessibilityResult.Unauthorized)
            {
                pdfExceptions.Add(Strings.GetString("STR_AM_PACKET_COMPILE_SUPPORTINGDOCUMENT_UNAUTHORIZED",
                    documentId.ToString()));
            }
            else if (result == DocumentAccessibilityResult.Legacy)
            {
                pdfExceptions.Add(Strings.GetString("STR_AM_PACKET_COMPILE_SUPPORTINGDOCUMENT_LEGACY",
                    documentId.ToString()));
            }
            else if (result == DocumentAccessibilityResult.Accessible)
            {
                isAccessible = true;
            }
            return isAccessible;
        }

        /// <summary>
        /// Flags is 0, so the link is a plain attachment and never a header entry. The new row is
        /// written directly through ObData, as a separate call from any sequence shift.
        /// </summary>
        public void AddSupportingDocumentToAgendaItem(AgendaItem agendaItem, long documentId, bool asFirstAttachment)
        {
            SupportingDocument docToAdd = new SupportingDocument()
            {
                AgendaItemId = agendaItem.ID,
                DocumentId = documentId,
                Flags = 0,
                AgendaItemDocumentTypeID = Convert.ToInt64(AgendaItemDocumentType.Attachment)
            };
            if (asFirstAttachment)
            {
                docToAdd.SequenceNumber = 0;
                // Existing links are shifted up before the insert, so the new row at 0 is not
                // shifted itself. For example, 0, 1, 2 become 1, 2, 3, and the new document takes
                // 0.
                ObData.IncrementSequenceForAgendaItemSupportingDocuments(agendaItem.ID, 1);
            }
            else
            {

                // Appends after the existing documents, using the next number reported for this
                // agenda item.
                docToAdd.SequenceNumber = AgendaItem.GetNextSupportingDocumentSequenceNumber(_session, agendaItem.ID);

            }
            this.WriteTraceMessage("Attaching supporting document to agenda item. \nDocument Id: " + docToAdd.DocumentId.ToString() + "     Sequence number: " + docToAdd.SequenceNumber.ToString() + "    item id: " + docToAdd.AgendaItemId.ToString());

            ObData.AddSupportingDocumentToAgendaItem(docToAdd); // Goes straight to service/db (no UOW involved when adding supporting doc this way)
        }

        /// <summary>
        /// Groups field mappings by keyword type id, with at most one entry per id.
        /// </summary>
        internal class LegacyAgendaFieldToKeywordMappingList : KeyedCollection<long, LegacyAgendaFieldToKeywordMapping>
        {
            /// <summary>
            /// The first call for an id creates its entry, and later calls append to it. Repeated
            /// field names are kept as separate entries, not merged.
            /// </summary>
            public void AddKeywordMapping(long keywordTypeId, string fieldName, string fieldValue)
            {
                if (!Contains(keywordTypeId))
                {
                    this.Add(new LegacyAgendaFieldToKeywordMapping(keywordTypeId));
                }

                this[keywordTypeId]?.AddFieldMapping(fieldName, fieldValue);
            }

            /// <summary>
            /// The key is KeywordTypeId, which is set only in the constructor, so an entry's key
            /// cannot change while it is in the collection.
            /// </summary>
            protected override long GetKeyForItem(LegacyAgendaFieldToKeywordMapping item)
            {
                return item.KeywordTypeId;
            }
        }

        internal class LegacyAgendaFieldToKeywordMapping
        {
            public long KeywordTypeId { get; private set; }
            public List<AgendaField> AgendaFieldList { get; private set; } = new List<AgendaField>();

            public LegacyAgendaFieldToKeywordMapping(long keywordTypeId)
            {
                this.KeywordTypeId = keywordTypeId;
                this.AgendaFieldList = new List<AgendaField>();
            }

            /// <summary>
            /// Appends in call order and keeps duplicates.
            /// </summary>
            public void AddFieldMapping(string fieldName, string fieldValue)
            {
                this.AgendaFieldList.Add(new AgendaField(fieldName, fieldValue));
            }

            public class AgendaField
            {
                public string FieldName { get; private set; }
                public string FieldValue { get; private set; }
                public AgendaField(string name, string value)
                {
                    this.FieldName = name;
                    this.FieldValue = value;
                }
            }
        }

        /// <summary>
        /// Captures the session, section, item, document and shared exception list for one
        /// supporting document, so that its handler delegate can build a contextual message later.
        /// </summary>
        private class PdfExceptionHandlerInfo
        {
            private Session _session;
            private AgendaSection _agendaSection;
            private AgendaItem _agendaItem;
            private SupportingDocument _supportingDocument;
            private List<string> _exceptions;

            public PdfExceptionHandlerInfo(Session session, AgendaSection section, AgendaItem item, SupportingDocument supportingDocument, List<string> exceptions)
            {
                this._session = session;
                this._agendaSection = section;
                this._agendaItem = item;
                this._supportingDocument = supportingDocument;
                this._exceptions = exceptions;
            }

            /// <summary>
            /// Looks up the document name by the supporting document's own DocumentId on every
            /// call. It then fills the localized pattern with section name, item title, document
            /// name and description, writes the result to the error viewer and appends it to the
            /// shared list.
            /// </summary>
            public void HandleException(string exceptionDescription)
            {
                string documentName = Document.FromID(this._session, this._supportingDocument.DocumentId).NameLocalized;

                string fullExceptionMessage = string.Format(Strings.GetString("STR_RC_AGENDA_PDF_EXCEPTION_INFO"),
                    EscapeCurlyBraces(this._agendaSection.Name),
                    EscapeCurlyBraces(this._agendaItem.Title),
                    EscapeCurlyBraces(documentName),
                    exceptionDescription);

                ErrorViewerWriter.WriteMessage(fullExceptionMessage);
                this._exceptions.Add(fullExceptionMessage);
            }

            /// <summary>
            /// Doubles every brace, so "Budget {Draft}" becomes "Budget {{Draft}}". A null input
            /// throws.
            /// </summary>
            public string EscapeCurlyBraces(string stringToEscape)
            {
                return stringToEscape.Replace(@"{", @"{{").Replace(@"}", @"}}");
            }

            /// <summary>
            /// Each call creates a new info object, and the returned delegate is bound to that
            /// instance's HandleException.
            /// </summary>
            public static PacketItem.PDFExceptionHandler GetPdfExceptionHandler(Session session, AgendaSection section, AgendaItem item, SupportingDocument supportingDocument, List<string> exceptions)
            {
                PdfExceptionHandlerInfo handler = new PdfExceptionHandlerInfo(session, section, item, supportingDocument, exceptions);
                return new PacketItem.PDFExceptionHandler(handler.HandleException);
            }
        }
    }
}
