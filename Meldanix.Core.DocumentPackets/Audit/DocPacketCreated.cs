using Meldanix.Common;
using Meldanix.Core.Audit;
using Meldanix.Localization;

namespace Meldanix.Core.DocumentPackets.Audit
{
    /// <summary>
    /// Audit log item that records the creation of a document packet.
    /// Transaction log event id: 65550
    /// </summary>
    /// <ServerAPI>Included</ServerAPI>
    public class DocPacketCreated : StandardDocumentLogItem
    {
        #region Properties

        /// <summary>
        /// Log Action is TransactionLogEvent.AuditDocPacketCreationCompleted
        /// </summary>
        public override TransactionLogEvent LogAction =>
            TransactionLogEvent.AuditDocPacketCreationCompleted;

        /// <summary>
        /// Primary Doc ID
        /// </summary>
        /// <ServerAPI>Included</ServerAPI>
        public long PrimaryID { private get => ExtraInfo1; set => ExtraInfo1 = value; }

        /// <summary>
        /// Template ID
        /// </summary>
        /// <ServerAPI>Included</ServerAPI>
        public long TemplateID { private get => ExtraInfo2; set => ExtraInfo2 = value; }

        #endregion

        /// <summary>-
        /// Format the log message.
        /// </summary>
        protected sealed override string FormatMessage()
        {
            // Only the document is checked here; PrimaryID and TemplateID may be left unset, in
            // which case they read as zero.
            Guard.VerifyArgumentNotNull(Document, "Document not set on logging object");
            // Any ID of zero or less is logged as the localized not-applicable text instead of a
            // number, so an unset primary document still yields a readable entry.
            string packageDisplayValue = PrimaryID > 0 ? PrimaryID.ToString() : Strings.GetString("STR_RC_NOT_APPLICABLE", ServerLogLocale);
            // The template test is "> 1", not "> 0", so a template ID of 1 also logs as not
            // applicable, e.g. TemplateID = 1 gives the not-applicable text.
            string templateDisplayValue = TemplateID > 1? TemplateID.ToString() : Strings.GetString("STR_RC_NOT_APPLICABLE", ServerLogLocale);
            // Arguments go in pairs of value and flag; only the document name is passed with true,
            // so it alone is treated differently from the IDs.
            return FormatWAbbrev(Strings.GetString("STR_RC_LOGX_DOCPACKETCREATED", ServerLogLocale),
                _document.ID, false,
                _document.Name, true,
                packageDisplayValue, false,
                templateDisplayValue, false);
        }
    }
}
