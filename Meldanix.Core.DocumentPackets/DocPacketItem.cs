using Meldanix;
using FenteLor;
using Meldanix.Core.DocumentPackets.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Workflow;
using Meldanix.Common;
using System;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.DocumentPackets
{
    /// <summary>
    /// Represents the collection of items that make up a DocPacket
    /// </summary>
    public class DocPacketItem : CoreDataObjectContainerSessionBased<docpacketitem>
    {
        #region Fields

        /// <summary>
        /// The document object.
        /// </summary>
        private Document _document;
        /// <summary>
        /// Lock used for instantiation of document object.
        /// </summary>
        private readonly object _lock = new object();

        #endregion

        #region Public Static Methods

        /// <summary>
        /// For a TOC is added in a packet then this method has to be used for creation of packet item
        /// </summary>
        /// <param name="session">session</param>
        /// <param name="seqnum">sequence number</param>
        /// <returns>DocPacketItem object for table of contents</returns>
        public static DocPacketItem CreateTableOfContentsRecord(Session session, long seqnum)
        {
            // TOC records hold no document; every ID column is -1 and the TOC flag is set.
            return new DocPacketItem(session, seqnum);
        }

        /// <summary>
        /// Returns all items in a document packet
        /// </summary>
        /// <param name="session">session</param>
        /// <param name="packetid">packet id of the doc packet</param>
        /// <returns>DocPacketItemList object</returns>
        public static DocPacketItemList GetDocPacketItemsForGeneratedPacket(Session session, long packetid)
        {
            var dataAccess = new DocumentPacketDataAccess(session);
            return dataAccess.GetPacketItemsForDocPacket(packetid);
        }

        #endregion

        #region Visual Basic/Dv.Binding Compatibility

        /// <summary>
        /// Default Constructor for Data.  Do not use.
        /// </summary>
        [Obsolete("The parameterless constructor is to be used only by Meldanix.Data", true)]
        public DocPacketItem()
        {
        }

        /// <summary>
        /// Default table of contents constructor.
        /// </summary>
        /// <param name="session">session</param>
        /// <param name="seqnum">sequence number</param>
        private DocPacketItem(Session session, long seqnum)
        {
            Guard.VerifyArgumentNotNull(session, null);
            // Zero is allowed because packet sequence numbers start at 0.
            Guard.VerifyArgumentGreaterThanEqualZero(seqnum, "seqnum");

            Session = session;
            dataObject.itemnum = -1;
            dataObject.itrevnum = -1;
            dataObject.filetypenum = -1;
            dataObject.seqnum = seqnum;
            // "-1" marks all pages, matching the marker DocPacket compares page ranges against.
            dataObject.pagerange = "-1";
            dataObject.docrevnum = -1;
            dataObject.flags = FlagUtility.SetFlag(dataObject.flags, DocPacketItemFlags.IsTableOfContents, true);
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="DocPacketItem"/> class.
        /// </summary>
        /// <param name="session">session</param>
        /// <param name="item">Work item that is part of a document packet.</param>
        /// <param name="itemrenditionandpages">Final packet item result containing rendition and page range.</param>
        /// <param name="seqnum">Sequence number.</param>
        public DocPacketItem(Session session, IWorkItem item,
            FinalPacketItem itemrenditionandpages, long seqnum)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");

            Session = session;
            dataObject.itemnum = item.ID;
            dataObject.itrevnum = itemrenditionandpages.Rend.RevisionID;
            dataObject.filetypenum = itemrenditionandpages.Rend.FileTypeID;
            dataObject.seqnum = seqnum;
            string pageRange = itemrenditionandpages.PageRange.ToString();
            // An empty page range string is stored as "-1", the all-pages marker, so a stored
            // range is never empty.
            dataObject.pagerange = pageRange == string.Empty ?
                ((long)-1).ToString() : pageRange;
        }

        /// <summary>
        /// Gets document number of the packet item.
        /// </summary>
        public long ItemNum => dataObject.itemnum;

        /// <summary>
        /// Gets or sets the document packet ID of the packet item.
        /// </summary>
        public long DocPacketID
        {
            // Set by DocPacket.persist just before insert; an item saved before that would carry
            // packet ID 0.
            get => dataObject.packetitemnum;
            set => dataObject.packetitemnum = value;
        }

        /// <summary>
        /// Gets revision of the packet item.
        /// </summary>
        public long RevisionID => dataObject.itrevnum;

        /// <summary>
        /// Gets the page range of the packet item.
        /// </summary>
        public string PageRange => dataObject.pagerange;

        /// <summary>
        /// Gets the sequence num of the packet item.
        /// </summary>
        public long SeqNum => dataObject.seqnum;

        /// <summary>
        /// Gets the number of repeats (duplicates) that an item should use when packaging a document packet.
        /// </summary>
        public long NumRepeats => dataObject.numrepeats;

        /// <summary>
        /// Gets or sets flags of the doc packet item.
        /// </summary>
        public long Flags
        {
            get
            {
                return dataObject.flags;
            }

            set
            {
                dataObject.flags = value;
            }
        }

        /// <summary>
        /// Gets whether or not the doc packet template item is set as the table of contents.
        /// </summary>
        public bool IsTableOfContents => FlagUtility.IsFlagSet(Flags, DocPacketItemFlags.IsTableOfContents);

        /// <summary>
        /// Gets the document object for packet item.
        /// </summary>
        public Document Document
        {
            get
            {
                // Double-checked lock so concurrent readers load the document only once.
                if (_document == null)
                {
                    lock (_lock)
                    {
                        if (_document == null)
                        {
                            // Calling this on a TOC record looks up item -1 and throws below;
                            // check IsTableOfContents first.
                            _document = (Document)Utility.GetDocument(Session, ItemNum);

                            if (_document == null)
                            {
                                throw new InvalidOperationException(
                                    string.Format("No Doc Packet Item found for itemnum {0}", ItemNum)
                                    );
                            }
                        }
                    }
                }
                return _document;
            }
        }

        /// <summary>
        /// Persist this packet item to the database.
        /// Packet needs to be persisted to the database before
        /// calling this method.
        /// </summary>
        /// <returns>True on success, false otherwise.</returns>
        internal bool Persist()
        {
            // The packet must already be inserted so that DocPacketID points at an existing
            // packet.
            bool retVal = new DocumentPacketDataAccess(Session).Insert(this);
            if (!retVal)
            {
                ErrorViewerWriter.WriteMessage("Failed to insert Doc Packet Item {0} (Packet {1})",
                    ItemNum, DocPacketID);
            }
            return retVal;
        }

        /// <summary>
        /// Delete this packet item from the database.
        /// </summary>
        /// <returns>True on success, false otherwise</returns>
        internal bool Delete()
        {
            bool retVal = new DocumentPacketDataAccess(Session).Delete(this);
            if (!retVal)
            {
                ErrorViewerWriter.WriteMessage("Failed to delete Doc Packet Item {0} (Packet {1})",
                    ItemNum, DocPacketID);
            }
            return retVal;
        }
    }
}
