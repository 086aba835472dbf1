using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class AgendaItem : AmModelBase {
        public override string TableName {
            get { return "amagendaitem"; }
        }

        public AgendaItem() { }
        public AgendaItem(object arg1) { }
        public string Title { get; set; }
        public bool IsClosedSession { get; set; }
        public bool IsCurrentUserAnItemOwner { get; set; }
        public long SectionId { get; set; }
        public long MeetingId { get; set; }
        public long SequenceNumber { get; set; }
        public long AgendaItemTypeNum { get; set; }
        public int MeetingTypeMeetingCount { get; set; }
        public AgendaTextCollection AgendaTextList { get; set; } = new AgendaTextCollection();
        public AgendaItemAttachmentCollection SupportingDocumentList { get; set; } = new AgendaItemAttachmentCollection();
        public object Motions { get; set; }
        public object Minutes { get; set; }
        public object RollCalls { get; set; }
        public object Number { get; set; }
        public bool IsSection { get; set; }
        public long ID { get; set; }
        public long Flags { get; set; }
        public long UnityFormDocumentId { get; set; }
        public long UserGroupID { get; set; }
        public bool IsNewToTree { get; set; }
        public bool IsDirty { get; set; }
        public bool IsReadyForWorkflow { get; set; }
        /// <summary>True when the item's values are kept in a Unity form document.</summary>
        public bool IsBackedByUnityForm {
            get { return UnityFormDocumentId > 0; }
        }
    }
}
