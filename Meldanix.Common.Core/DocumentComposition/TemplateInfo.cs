/*
 * Holds one template's settings as settable properties with no logic: identifiers (ID, DocID,
 * ScriptID, TemplateGroupID, DestinationDocTypeID), preview, printing and form-field switches,
 * archive formats and e-mail fields.
 */
using System;

namespace Meldanix.Common.Core.DocumentComposition {
    public class TemplateInfo {
        public string Name { get; set; }
        public bool CanEditPreview { get; set; }
        public bool IsPrintingDisabled { get; set; }
        public bool AllowFormFields { get; set; }
        /// <summary>
        /// Most options from here on are typed object rather than bool or enum, so a reader must
        /// check and convert the stored value's runtime type; nothing here constrains what gets
        /// assigned.
        /// </summary>
        public object ArchiveAsDocx { get; set; }
        public object ArchiveAsPdf { get; set; }
        public object ArchiveAsTiff { get; set; }
        public object ContainsTemplateReferenceInfiniteLoop { get; set; }
        public long DestinationDocTypeID { get; set; }
        public object DisableImportDialog { get; set; }
        public long DocID { get; set; }
        public object EmailBody { get; set; }
        public object EmailRecipients { get; set; }
        public object EmailSender { get; set; }
        public object EmailSubject { get; set; }
        public object ForceDocumentType { get; set; }
        public object ForcePreview { get; set; }
        public long ID { get; set; }
        public object ImageOptions { get; set; }
        public object InheritKeywords { get; set; }
        public bool IsUnityScript { get; set; }
        public object PdfOptions { get; set; }
        public long ScriptID { get; set; }
        public object SendEmail { get; set; }
        public long TemplateGroupID { get; set; }
        public object ViewAfterArchiving { get; set; }
    }
}
