using System.Collections.Generic;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// One document type that an attachment field of a form takes, as configured on the form
    /// (an attachment document type row).
    /// </summary>
    public class AttachmentType
    {
        public AttachmentType(long attachedDocTypeNum, long documentTypeID, string displayName, string buttonLabel,
            bool allowMultiple, bool required, bool inheritCommonKeywords, AttachmentSourceType source,
            bool readOnly, List<AttachmentMapping> mappedKeywords)
        {
            AttachedDocTypeNum = attachedDocTypeNum;
            DocumentTypeID = documentTypeID;
            DisplayName = displayName;
            ButtonLabel = buttonLabel;
            AllowMultiple = allowMultiple;
            Required = required;
            InheritCommonKeywords = inheritCommonKeywords;
            Source = source;
            ReadOnly = readOnly;
            MappedKeywords = mappedKeywords ?? new List<AttachmentMapping>();
        }

        /// <summary>The attachment document type number (ufattachdtnum).</summary>
        public long AttachedDocTypeNum { get; private set; }
        /// <summary>The document type an attached document is stored as.</summary>
        public long DocumentTypeID { get; private set; }
        public string DisplayName { get; private set; }
        public string ButtonLabel { get; private set; }
        public bool AllowMultiple { get; private set; }
        public bool Required { get; private set; }
        public bool InheritCommonKeywords { get; private set; }
        public AttachmentSourceType Source { get; private set; }
        public bool ReadOnly { get; private set; }
        public List<AttachmentMapping> MappedKeywords { get; private set; }
        /// <summary>True when only the listed document types may be picked for an attachment.</summary>
        public bool IsDocumentTypeRestricted { get; set; }

        /// <summary>True when the type names where its documents come from.</summary>
        public bool HasSource
        {
            get { return Source != AttachmentSourceType.None; }
        }

        /// <summary>True when existing documents may be attached under this type.</summary>
        public bool AllowSourceOnBase
        {
            get { return Source == AttachmentSourceType.OnBase; }
        }

        /// <summary>True when a file from the user's machine may be attached under this type.</summary>
        public bool AllowSourceLocal
        {
            get { return Source == AttachmentSourceType.LocalUploaded; }
        }
    }
}
