using System;

namespace Meldanix.DocumentComposition.Shared.Data
{
    /// <summary>
    /// Each value is a single bit, so flags combine freely. For example, ArchiveAsDocx |
    /// ArchiveAsPDF = 0x180, and the three archive formats can be set together. The values must not
    /// be renumbered, because stored flag sets would then read as different options.
    /// </summary>
    [Flags]
    public enum TemplateFlags
    {
        /// <summary>
        /// Save the HTML and reattach to the TYPE that the User specified?
        /// </summary>
        [Obsolete]
        ForceDocumentStorage = 0x0000001,

        /// <summary>
        /// Reattach to the TYPE that the User specified?
        /// </summary>
        ForceDocumentType = 0x0000002,

        /// <summary>
        /// Inherit Keywords from the Source Document?
        /// </summary>
        InheritKeywords = 0x0000004,

        /// <summary>
        /// Disable the OnBase Import dialog
        /// (Auto-Import Documents)
        /// </summary>
        DisableImportDialog = 0x0000008,

        /// <summary>
        /// Force a preview of the HTML
        /// </summary>
        ForcePreview = 0x0000010,

        /// <summary>
        /// This Template is "Send Email"
        /// </summary>
        SendEmail = 0x00000020,

        /// <summary>
        /// DEPRECATED:  
        /// True if this template was converted from <6.0 RTF
        /// </summary>
        ConvertedFromOldDocumentComposition = 0x00000040,

        /// <summary>
        /// True to archive this template as docx
        /// </summary>
        ArchiveAsDocx = 0x00000080,

        /// <summary>
        /// True to archive this template as pdf
        /// </summary>
        ArchiveAsPDF = 0x00000100,

        /// <summary>
        /// True to archive this template as Tiff
        /// </summary>
        ArchiveAsTIFF = 0x00000200,

        /// <summary>
        /// Indicates whether this template is internal for merge unity script 
        /// </summary>
        IsUnityScript = 0x00000400,

        /// <summary>
        /// Indicates whether the templates supports form fields or not.
        /// </summary>
        AllowFormFields = 0x00000800,

        /// <summary>
        /// Set when something goes wrong during saving, such as when trying to save a fragment
        /// that has an existing fragment in the document that is unrelated.
        /// </summary>
        ContainsTemplateReferenceInfiniteLoop = 0x00001000,
		
        /// <summary>
        /// True to view after archiving
        /// </summary>
        ViewAfterArchiving = 0x00002000
    }
}
