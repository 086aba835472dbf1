using System;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// The flags of an attachment document type of a form (the ufattachxdoctype row's flags column).
    /// </summary>
    [Flags]
    public enum AttachmentFieldFlags : long
    {
        None = 0,
        Required = 1,
        /// <summary>More than one document may be attached under the type.</summary>
        AllowMultiple = 2,
        MultipleDocuments = AllowMultiple,
        /// <summary>An attached document takes the form's common keywords.</summary>
        CopyMetadata = 4,
        InheritCommonKeywordMappings = CopyMetadata,
        /// <summary>Only the listed document types may be picked.</summary>
        SelectionRestricted = 8,
        AttachmentFieldDefTypesOnly = SelectionRestricted,
        /// <summary>Existing documents may be attached (the OnBase source).</summary>
        AttachmentFieldStoreSource = 16,
        /// <summary>A file uploaded from the user's machine may be attached.</summary>
        AttachmentFieldLocalSource = 32,
        /// <summary>A new document may be created for the attachment.</summary>
        AttachmentFieldNewSource = 64,
        ReadOnly = 128,
        IsCatchAllAttachmentType = 256,
        // What the adapter asks of the field once the form is stored; no source gives their
        // numbers: the next free flags.
        /// <summary>Documents may be attached after the form is first stored.</summary>
        AllowAttach = 512,
        /// <summary>Attached documents may be removed.</summary>
        AllowRemove = 1024,
        /// <summary>The user orders the attachments (their sequence is kept as given).</summary>
        Sortable = 2048
    }
}
