using Meldanix.Common;
using Meldanix.Core.Audit;
using Meldanix.Localization;

namespace Meldanix.Core.DocumentPackets.Audit
{
    /// <summary>
    /// Audit log item that records a document being included in a packet.
    /// Transaction log event id: 262202
    /// </summary>
    public class DocumentIncludedInPacket : StandardDocumentLogItem
    {
        public override TransactionLogEvent LogAction =>
            TransactionLogEvent.AuditDocumentIncludedinPacket;

        /// <summary>
        /// Document Packet Handle
        /// </summary>
        /// <ServerAPI>Excluded</ServerAPI>
        public long PacketHandle { private get => ExtraInfo1; set => ExtraInfo1 = value; }

        /// <summary>
        /// Doc Template ID
        /// </summary>
        /// <ServerAPI>Excluded</ServerAPI>
        public long TemplateID { private get => ExtraInfo2; set => ExtraInfo2 = value; }

        /// <summary>
        /// Primary Document ID
        /// </summary>
        /// <ServerAPI>Excluded</ServerAPI>
        private long _primaryID;
        /// <summary>
        /// Unlike the handle and template, the primary ID has its own field and is not stored in
        /// the ExtraInfo slots, so it is never written to ExtraInfo1 or ExtraInfo2.
        /// </summary>
        public long PrimaryID { private get => _primaryID; set => _primaryID = value; }

        /// <summary>-
        /// Format the log message.
        /// </summary>
        protected sealed override string FormatMessage()
        {
            // The packet handle must be above zero before formatting, because it is the first
            // value in the message and has no fallback text.
            Guard.VerifyArgumentGreaterThanZero(PacketHandle, "Packet Handle not set on Logging object");
            string primaryDocInfo = PrimaryID > 0 ? PrimaryID.ToString() : Strings.GetString("STR_RC_NOT_APPLICABLE", ServerLogLocale);
            // As in the creation entry, a template ID of 1 or less logs as not applicable.
            string templateInfo = TemplateID > 1 ? TemplateID.ToString() : Strings.GetString("STR_RC_NOT_APPLICABLE", ServerLogLocale);
            // No document ID or name is passed here, so this entry can be formatted without a
            // document set.
            return FormatWAbbrev(
                Strings.GetString("STR_RC_LOGX_DOCINCLUDEDINPACKET_NEW", ServerLogLocale),
                PacketHandle, false,
                primaryDocInfo, false,
                templateInfo, false);
        }
    }
}
