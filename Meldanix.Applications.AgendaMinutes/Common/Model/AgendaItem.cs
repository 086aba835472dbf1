/*
 * Models an agenda item of the amagendaitem table. Title, type, number, flags, status, user group
 * and the delete-documents choice are read from and written to the backing element under their
 * column names, passing a default on read; the other properties live only on the object and are
 * not written to the element. It serves as an ISequence, so outline numbering reads its position
 * from SequenceNumber and writes its label into the amnumber column.
 */
using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class AgendaItem : AmModelBase, ISequence {
        public override string TableName {
            get { return "amagendaitem"; }
        }

        public AgendaItem() { }
        /// <summary>
        /// Wraps an existing row so the element-backed properties read and write its values.
        /// </summary>
        public AgendaItem(Meldanix.Types.Element element) {
            SetBackingElement(element);
        }

        protected override string IdColumn {
            get { return "agendaitemnum"; }
        }
        public string Title {
            get { return BackingElement.GetRequestProperty("agendatitle", string.Empty); }
            set { BackingElement.SetProperty("agendatitle", value); }
        }
        public bool IsClosedSession { get; set; }
        public bool IsCurrentUserAnItemOwner { get; set; }
        /// <summary>
        /// Kept only on the object; the section that a joined meeting-link query returns is read
        /// through SectionId2 instead.
        /// </summary>
        public long SectionId { get; set; }
        /// <summary>The item's section as its meeting link (ammeetxagendaitem) holds it: what a
        /// query of items joined to their meeting links returns.</summary>
        public long SectionId2 {
            get { return BackingElement.GetRequestProperty("ammeetxagendaitem.agendasectionnum", 0L); }
        }
        public long MeetingId { get; set; }
        public long SequenceNumber { get; set; }
        public long AgendaItemTypeNum {
            get { return BackingElement.GetRequestProperty("agendaitemtypenum", 0L); }
            set { BackingElement.SetProperty("agendaitemtypenum", value); }
        }
        public long MeetingTypeMeetingCount { get; set; }
        /// <summary>
        /// These start empty so callers can add texts and attachments without a null check.
        /// </summary>
        public AgendaTextCollection AgendaTextList { get; set; } = new AgendaTextCollection();
        public AgendaItemAttachmentCollection SupportingDocumentList { get; set; } = new AgendaItemAttachmentCollection();
        public object Motions { get; set; }
        public object Minutes { get; set; }
        public object RollCalls { get; set; }
        public string Number {
            get { return BackingElement.GetRequestProperty("amnumber", string.Empty); }
            set { BackingElement.SetProperty("amnumber", value); }
        }
        /// <summary>The item's position in its section.</summary>
        public long SeqNumber {
            // Comes from the in-memory SequenceNumber, not from a seqnum column, so it stays 0
            // until SequenceNumber is set.
            get { return SequenceNumber; }
        }
        public bool IsSection { get; set; }
        public long ID {
            // Another name for the base Id; reading and writing it touch the same value.
            get { return Id; }
            set { Id = value; }
        }
        public long Flags {
            get { return BackingElement.GetRequestProperty("flags", 0L); }
            set { BackingElement.SetProperty("flags", value); }
        }
        /// <summary>The item's agenda item status (an amaistatustype id).</summary>
        public long Status {
            get { return BackingElement.GetRequestProperty("status", 0L); }
            set { BackingElement.SetProperty("status", value); }
        }
        public long UnityFormDocumentId { get; set; }
        public long UserGroupID {
            get { return BackingElement.GetRequestProperty("usergroupnum", 0L); }
            set { BackingElement.SetProperty("usergroupnum", value); }
        }
        /// <summary>
        /// Working flags kept on the object only; they are not stored in the element.
        /// </summary>
        public bool IsNewToTree { get; set; }
        public bool IsDirty { get; set; }
        public bool IsReadyForWorkflow { get; set; }
        /// <summary>
        /// Whether deleting the item also deletes its supporting documents, as the request that
        /// deletes it says.
        /// </summary>
        public bool DeleteSupportingDocuments {
            get { return BackingElement.GetRequestProperty("DeleteSupportingDocuments", false); }
            set { BackingElement.SetProperty("DeleteSupportingDocuments", value); }
        }
        /// <summary>True when the item's values are kept in a Unity form document.</summary>
        public bool IsBackedByUnityForm {
            // Only a positive id counts: 0 or any negative value gives false.
            get { return UnityFormDocumentId > 0; }
        }
    }
}
