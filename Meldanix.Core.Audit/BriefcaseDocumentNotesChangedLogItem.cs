namespace Meldanix.Core.Audit
{
    /// <summary>
    /// Audit record of changing notes within briefcase
    /// </summary>
    public sealed class BriefcaseDocumentNotesChangedLogItem :
        StandardBriefcaseDocumentLogItem
    {
        /// <summary>
        /// The FieldApplication must be defined as the
        /// ExtraInfo1 column of the log item database table.
        /// </summary>
        public BriefcaseDocumentNotesChangedLogItem(Session session, 
            AuditBriefcaseFieldApplication fapp,
            Document document)
                : base(session, fapp, TransactionLogEvent.BriefcaseDocumentNotesChanged, document)
        {
        }

        /// <summary>
        /// Formats the message string and returns a non-translated message
        /// </summary>
        /// <returns>Formatted message text</returns>
        protected override string FormatMessage()
        {
            // This text is fixed English, not looked up through Localization like the other
            // briefcase messages.
            return string.Format("Briefcase: Notes collection was changed on ({0}) '{1}')",
                this.Document.ID, this.Document.NameLocalized);
        }
    }
}
