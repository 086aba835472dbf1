using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix;
using Meldanix.Common;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Core.Audit;
using Meldanix.Core.DocumentPackets.Data;
using Meldanix.Core.DocumentPackets.Audit;
using Microsoft.Extensions.Logging;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.DocumentPackets
{
    /// <summary>
    /// Represents a Document Packet.
    /// </summary>
    public class DocPacket : CoreDataObjectContainerSessionBased<docpacket>,
        IDataIndexedById,
        IEquatable<DocPacket>
    {
        #region Fields

        /// <summary>
        /// Defines the template used to create the document packet.
        /// </summary>
        private DocPacketTemplate _template;
        /// <summary>
        /// The primary work item for this document packet.
        /// </summary>
        private IWorkItem _primary;

        /// <summary>
        /// Document stored when generating the packet.
        /// </summary>
        private Document _packetDocument;

        /// <summary>
        /// Document packet collection.
        /// </summary>
        private DocPacketItemList _packetItems;

        /// <summary>
        /// Packet item collection.
        /// </summary>
        private readonly List<FinalPacketItem> _finalPacketItems;
        /// <summary>
        /// Page range set that covers all pages.
        /// </summary>
        private static readonly PageRangeSet PAGERANGE_ALLPAGES = PageRangeSet.AllPages();
        /// <summary>
        /// String used to indicate all pages.
        /// </summary>
        private static readonly string ALLPAGES_STRING = ((long)-1).ToString();

        #endregion

        /// <summary>
        /// Create a <see cref="DocPacket"/> from the given packet ID.
        /// </summary>
        /// <param name="session">A valid session.</param>
        /// <param name="packetId">ID of the packet.</param>
        /// <returns>The doc packet with the given packet ID.</returns>
        public static DocPacket FromID(Session session, long packetId)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentGreaterThanZero(packetId, "packetId");

            return new DocumentPacketDataAccess(session).GetGeneratedPacket(packetId);
        }

        /// <summary>
        /// Extra XML used in document composition templates.
        /// </summary>
        private string _xmlForDocComp = string.Empty;

        /// <summary>
        /// Parameterless Constructor for Data.  Do not use.
        /// </summary>
        [Obsolete("The parameterless constructor is to be used only by Meldanix.Data", true)]
        public DocPacket()
        {
        }

        /// <summary>
        /// Initializes new instances of the DocPacket class.
        /// </summary>
        /// <param name="session">session</param>
        /// <param name="template">DocPacketTemplate that defines the packet.</param>
        /// <param name="packetItemBasics">List of packet items to overide the packet items on the template.</param>
        public DocPacket(Session session, DocPacketTemplate template, List<PageDataCollection> packetItemBasics)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(template, "template");
            Guard.VerifyArgumentNotNull(packetItemBasics, "packetItemBasics");

            Session = session;
            // Only the template ID is recorded; with a caller list the template's item sets are
            // never read.
            _template = template;
            dataObject.docpackettmplnum = _template.ID;
            dataObject.primaryitemnum = 0;
            _packetItems = new DocPacketItemList();
            // No primary item is looked up here, so the packet records primary item 0 and Primary
            // stays null.
            _finalPacketItems = populateItemCollection(session, packetItemBasics);
        }

        /// <summary>
        /// Constructor used by VBS Script DocPacket Task.
        /// </summary>
        /// <param name="session">session</param>
        /// <param name="templateid">templateId</param>
        /// <param name="primaryitemid">primaryItemId</param>
        /// <param name="packetitembasics">packetItem</param>
        /// <param name="xmlForDocComp">Optional XML for DocComp lookups</param>
        public DocPacket(Session session, long templateid,
            long primaryitemid, List<PageDataCollection> packetitembasics,
            string xmlForDocComp = "")
        {
            Guard.VerifyArgumentNotNull(session, "session");

            this.Session = session;
            //Get the DocPacket Template Object from the templateid
            _template = DocPacketTemplate.FromID(session, templateid);
            // A missing template or primary item is reported with both IDs so a script caller can
            // tell which one was wrong.
            if (_template == null)
            {
                throw new System.InvalidOperationException(
                    string.Format(
                        "DocPacketWrapper: Invalid Template Id {0} (Primary Id {1})",
                        templateid, primaryitemid)
                    );
            }
            //Get the Primary Work Item Object from the primaryitemid
            _primary = Utility.GetItem(session, primaryitemid);
            if (_primary == null)
            {
                throw new System.InvalidOperationException(
                    string.Format(
                        "DocPacketWrapper Template {0}: Invalid Primary Id {1}",
                        Template.ToString(), primaryitemid
                        ));
            }

            // Must be set before the item collection is built, because getAllItems passes it to
            // each template item set.
            _xmlForDocComp = xmlForDocComp;

            dataObject.docpackettmplnum = _template.ID;
            dataObject.primaryitemnum = _primary.ID;

            // The list must exist before populateItemCollection runs, since both overloads add
            // records to it while building the final items.
            _packetItems = new DocPacketItemList();

            // A null list falls back to the template's own item sets; the other constructor
            // rejects a null list outright.
            _finalPacketItems = packetitembasics == null ?
                populateItemCollection(session) :
                populateItemCollection(session, packetitembasics);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DocPacket"/> class.
        /// </summary>
        /// <param name="session">session</param>
        /// <param name="template">The doc packet template to build the packet from.</param>
        /// <param name="primary">The primary item of the packet.</param>
        public DocPacket(Session session, DocPacketTemplate template,
            IWorkItem primary)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(template, "template");
            Guard.VerifyArgumentNotNull(primary, "primary");

            Session = session;
            _template = template;
            _primary = primary;
            dataObject.docpackettmplnum = _template.ID;
            dataObject.primaryitemnum = _primary.ID;
            _packetItems = new DocPacketItemList();
            // Every template item is resolved and permission-checked here, so construction throws
            // if the user lacks rights to any document.
            _finalPacketItems = populateItemCollection(session);
        }

        /// <summary>
        /// ID of the doc packet
        /// </summary>
        public long ID => dataObject.packetitemnum;

        /// <summary>
        /// Checks if the doc packet is the same as another.
        /// </summary>
        /// <param name="other">The DocPacket being compared.</param>
        /// <returns>True if same object, false if not.</returns>
        public bool Equals(DocPacket other)
        {
            // Packets compare by generated document ID only, so two unsaved packets (ID 0) count
            // as equal.
            return (object)other != null && ID.Equals(other.ID);
        }

        /// <summary>
        /// Gets the ID of the Primary Work Item.
        /// </summary>
        public long PrimaryItemID => dataObject.primaryitemnum;

        /// <summary>
        /// Gets the ID of the DocPacketTemplate associated with this DocPacket.
        /// </summary>
        public long DocPacketTemplateID => dataObject.docpackettmplnum;

        /// <summary>
        /// Gets the Date/Time of when this DocPacket was created.
        /// </summary>
        public DateTime Timestamp => dataObject.timestamp;

        /// <summary>
        /// Gets the ID of the Primary Work Item for this document packet.
        /// </summary>
        public IWorkItem Primary
        {
            get
            {
                // Loaded lazily only when a primary ID was stored; a primary ID of 0 leaves this
                // null.
                if (_primary == null && this.PrimaryItemID > 0)
                {
                    _primary = Utility.GetItem(this.Session, this.PrimaryItemID);
                }
                return _primary;
            }
        }


        /// <summary>
        /// Gets the Document object associated with this packet.
        /// </summary>
        public Document PacketDocument
        {
            get
            {
                // The packet's ID is the ID of the generated document, so the same number looks up
                // the stored document.
                if (_packetDocument == null && this.ID > 0)
                {
                    _packetDocument = Document.FromID(this.Session, ID);
                }
                return _packetDocument;
            }
        }

        /// <summary>
        /// Gets the Document Packet Template associated with the Document Packet.
        /// </summary>
        public DocPacketTemplate Template
        {
            get
            {
                if (_template == null && this.DocPacketTemplateID > 0)
                {
                    _template = DocPacketTemplate.FromID(this.Session, this.DocPacketTemplateID);
                }
                return _template;
            }
        }

        /// <summary>
        /// Gets a DocPacketItemList that contains the packet items associated
        /// with this document packet.
        /// </summary>
        public DocPacketItemList PacketItems
        {
            get
            {
                // Only reached for packets loaded from storage; constructed packets already hold
                // the list built during population.
                if (_packetItems == null && ID > 0)
                {
                    var dataAccess = new DocumentPacketDataAccess(Session.DataSourceName);
                    _packetItems = dataAccess.GetPacketItemsForDocPacket(ID);
                }
                return _packetItems;
            }
        }

        /// <summary>
        /// Sets the result of the document packet generation.
        /// </summary>
        /// <param name="generatedPacket">The document packet that was generated.</param>
        internal void SetResult(Document generatedPacket)
        {
            // The generated document's ID becomes the packet ID, and it must be set before persist
            // so items get the right packet ID.
            dataObject.packetitemnum = generatedPacket.ID;
            dataObject.timestamp = generatedPacket.DateStored;
            // Audit entries are written even if the insert failed, because the persist result is
            // not checked here.
            this.persist();
            this.writePacketCreatedLogMessage(this.Session);
            // One inclusion entry is written per non-TOC item, so a document added several times
            // gets several entries.
            this.writeDocIncludedInPacketLogMessages(this.Session);
        }

        /// <summary>
        /// Gets the FinalPacketItemsCollection.
        /// </summary>
        /// <returns>packet items</returns>
        public List<FinalPacketItem> GetFinalPacketItems()
        {
            return _finalPacketItems;
        }

        #region persistence

        /// <summary>
        /// Persists the document packet item to the repository.
        /// </summary>
        /// <returns>True on success, false on failure.</returns>
        private bool persist()
        {
            // The packet row is inserted first; item rows are only inserted when it succeeds, as
            // each item takes this packet's ID.
            bool retVal = new DocumentPacketDataAccess(Session).Insert(this);
            if (!retVal)
            {
                ErrorViewerWriter.WriteMessage(string.Format(
                                        "Failed to insert document packet {0}", ID));
            }
            else
            {
                TraceLogWriter.Write(string.Format(
                    "Inserted document packet with id {0}", ID));
                foreach (DocPacketItem packetItem in PacketItems)
                {
                    packetItem.DocPacketID = this.ID;
                    // A failed item does not stop the loop: the rest are still inserted and the
                    // overall result becomes false.
                    if (!packetItem.Persist())
                    {
                        retVal = false;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Deletes the document packet item from the repository.
        /// </summary>
        /// <returns>True on sucess, false on failure.</returns>
        private bool delete()
        {
            // Item rows are only deleted when the packet row delete succeeds; item failures make
            // the result false without stopping the loop.
            bool retVal = new DocumentPacketDataAccess(Session).Delete(this);

            if (!retVal)
            {
                ErrorViewerWriter.WriteMessage(string.Format(
                                        "Failed to delete document packet with ID {0}",
                                        ID));
            }
            else
            {
                foreach (DocPacketItem packetItem in PacketItems)
                {
                    if (!packetItem.Delete())
                    {
                        retVal = false;
                    }
                }
            }
            return retVal;
        }

        #endregion

        /// <summary>
        /// Writes the Doc Packet Creation Message.
        /// </summary>
        /// <param name="session">Session</param>
        private void writePacketCreatedLogMessage(Session session)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            DocPacketCreated packetcreated = AuditEntry.NewEntry<DocPacketCreated>(session);
            packetcreated.Document = PacketDocument;
            packetcreated.PrimaryID = PrimaryItemID;
            packetcreated.TemplateID = DocPacketTemplateID;
            packetcreated.Save();
        }

        /// <summary>
        /// Writes Doc Packet Inclusion Messages.
        /// </summary>
        /// <param name="session">Session</param>
        private void writeDocIncludedInPacketLogMessages(Session session)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            // Reads the field, not PacketItems, so it audits the items built in this instance.
            foreach (DocPacketItem packetItem in _packetItems)
            {
                if (packetItem.IsTableOfContents == false)
                {
                    DocumentIncludedInPacket incpack = AuditEntry.NewEntry<DocumentIncludedInPacket>(session);
                    incpack.Document = packetItem.Document;
                    // PacketDocument resolves from ID, which SetResult sets before this runs.
                    incpack.PacketHandle = PacketDocument.ID;
                    incpack.TemplateID = DocPacketTemplateID;
                    incpack.PrimaryID = PrimaryItemID;
                    incpack.Save();
                }
            }
        }

        /// <summary>
        /// Populates the item collection with the work items provided on the template.
        /// </summary>
        /// <param name="session">The work session to be used for data access.</param>
        /// <returns>A list of the resulting packet items from data associated with this template.</returns>
        private List<FinalPacketItem> populateItemCollection(Session session)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            var retVal = new List<FinalPacketItem>();
            bool bAccessProblems = false;
            // Sequence numbers count TOC entries and accepted documents only; skipped items leave
            // no gap. For example TOC, doc, skipped, doc gives 0, 1, 2.
            long itemnum = 0;
            foreach (DocPacketWorkItem packetItemData in getAllItems(session))
            {
                if (packetItemData.IsTableOfContents)
                {
                    retVal.Add(FinalPacketItem.TableOfContents);
                    _packetItems.Add(DocPacketItem.CreateTableOfContentsRecord(session, itemnum++));
                    continue;
                }

                // Items that are not documents are traced and skipped rather than failing the
                // packet.
                var doc = packetItemData.WorkItemContent as Document;
                if (doc == null)
                {
                    TraceLogWriter.Write("Invalid Document Packet Item " +
                                    packetItemData.WorkItemContent.IdentificationStringShort);
                    continue;
                }

                Rendition r = null;

                // Any failure to resolve the default rendition is treated like a missing
                // rendition, which counts as an access problem below.
                try
                {
                    r = doc.DefaultRenditionOfLatestRevision;
                }
                catch
                {
                }

                if (r == null ||
                    !packetItemData.WorkItemContent.AccessPermitted(
                    session) ||
                    !packetItemData.WorkItemContent.RuntimeSecurityCheck(session, true))
                {
                    // Access problems are collected rather than thrown at once, so every denied
                    // item is logged before the single exception.
                    bAccessProblems = true;
                    ErrorViewerWriter.Write(0, string.Format(
                        "Current user does not have sufficient rigts to Packet Item {0} '{1}'",
                            doc.ID, doc.NameLocalized), LogLevel.Error);
                    continue;
                }
                // Items with an unsupported file type are skipped quietly and do not fail the
                // packet.
                if (!DocumentPacket.IsTypeSupported(r.FileType))
                {
                    TraceLogWriter.Write(string.Format("Packet Item {0} '{1}' has invalid File Type {2}",
                        doc.ID, doc.NameLocalized, r.FileType.Name));
                    continue;
                }
                // Now we know we have an acceptable input document and rendition, construct the page range set.
                FinalPacketItem fpitem = new FinalPacketItem(r, PAGERANGE_ALLPAGES);
                // for all docs with a default rendition add to FinalPacketItem collection and packetitems collection.
                _packetItems.Add(new DocPacketItem(session, doc, fpitem, itemnum++));
                retVal.Add(fpitem);
            }

            // Throwing here leaves no usable instance, even though the items before this point
            // were already added to _packetItems.
            if (bAccessProblems)
            {
                throw new InvalidOperationException(
                    "The current user does not have sufficient rights to all documents required by the packet");
            }

            return retVal;
        }

        /// <summary>
        /// Overloaded method of populateItemCollection,
        /// populates the item collection based on the given list of
        /// packet base items instead of the ones specified in the template.
        /// </summary>
        /// <param name="session">The work session to be used for data access.</param>
        /// <param name="packetitembasics">packetitems</param>
        /// <returns>The final packet item result.</returns>
        private List<FinalPacketItem> populateItemCollection(Session session, List<PageDataCollection> packetitembasics)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(packetitembasics, "packetitembasics");

            var retVal = new List<FinalPacketItem>();
            long itemnum = 0;
            foreach (var packetItemBasic in packetitembasics)
            {
                if (packetItemBasic.IsTableOfContents)
                {
                    retVal.Add(FinalPacketItem.TableOfContents);
                    _packetItems.Add(DocPacketItem.CreateTableOfContentsRecord(session, itemnum++));
                    continue;
                }

                // Unlike the template overload, a bad document here throws at once instead of
                // being skipped, and no access check is made.
                Document doc = Utility.GetDocument(session, (long)packetItemBasic.DocId);
                if (doc == null)
                {
                    throw new InvalidOperationException(string.Format(
                        "Invalid Document Packet Item Id {0}", packetItemBasic.DocId));
                }

                // At this point we have a valid document. Lets now work on filling out the rendition.
                Rendition r = null;

                try
                {
                    // A rendition ID of 0 selects the latest revision's default rendition; any
                    // lookup failure is turned into the exception below.
                    r = packetItemBasic.RenditionId == 0 ? doc.DefaultRenditionOfLatestRevision :
                        Utility.GetItemRendition(doc, (long)packetItemBasic.RenditionId);
                }
                catch
                {
                }
                if (r == null)
                {
                    throw new InvalidOperationException(
                        string.Format("Could not resolve rendition {0} for packet document {1}",
                        packetItemBasic.RenditionId, packetItemBasic.DocId)
                    );
                }

                // The string "-1" is the stored marker for all pages and maps to the shared
                // all-pages set instead of being parsed.
                var prange = packetItemBasic.PageRange == ALLPAGES_STRING ? PAGERANGE_ALLPAGES : PageRangeSet.FromString(packetItemBasic.PageRange);
                if (prange == null)
                {
                    throw new InvalidOperationException(
                        string.Format("Invalid page range {0} encountered for packet document {1} '{2}'",
                        packetItemBasic.PageRange, doc.ID, doc.NameLocalized));
                }

                var fpitem = new FinalPacketItem(r, prange);
                // for all docs with a default rendition add to FinalPacketItem collection and packetitems collection.
                _packetItems.Add(new DocPacketItem(session, doc, fpitem, itemnum++));
                retVal.Add(fpitem);

            }
            return retVal;
        }

        /// <summary>
        /// Returns a list of the work items in the order declared in the doc packet template.
        /// </summary>
        /// <param name="session">The work session to be used for data access.</param>
        /// <returns>An ordered list of the work items declared on the packet.</returns>
        private IEnumerable<DocPacketWorkItem> getAllItems(Session session)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            var retVal = new List<DocPacketWorkItem>();

            // Item sets are expanded in template order, and that order sets the packet's sequence
            // numbers.
            foreach (DocPacketTemplateItemSet workItemSet in Template.ItemSets)
            {
                if (workItemSet.IsTableOfContents)
                {
                    retVal.Add(DocPacketWorkItem.TableOfContents);
                    continue;
                }

                var workItems = workItemSet.GetItems(session, Primary, _xmlForDocComp);
                // The normal case, and one we should optimize for, is one copy per work item (i.e. no document repeats).
                if (workItemSet.NumCopies == 1)
                {
                    // It's faster to use AddRange if we have a known range of things up front to add.
                    // If the work items we're giving came back from a list, then we know up front how many there are
                    // and AddRange can make use of that to avoid re-enlarging the list's internal array.
                    retVal.AddRange(workItems.Select(wc => new DocPacketWorkItem(wc)));
                }
                else
                {
                    foreach (IWorkItem wc in workItems)
                    {
                        for (int count = 0; count < workItemSet.NumCopies; count++)
                        {
                            retVal.Add(new DocPacketWorkItem(wc));
                        }
                    }
                }
            }

            return retVal;
        }
    }
}
