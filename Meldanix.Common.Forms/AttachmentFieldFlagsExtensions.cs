namespace Meldanix.Common.Forms
{
    /// <summary>
    /// Converts between an attachment type's source and its source flags.
    /// </summary>
    public static class AttachmentFieldFlagsExtensions
    {
        private const AttachmentFieldFlags SourceFlags = AttachmentFieldFlags.AttachmentFieldStoreSource
            | AttachmentFieldFlags.AttachmentFieldLocalSource | AttachmentFieldFlags.AttachmentFieldNewSource;

        /// <summary>The source the flags name; <see cref="AttachmentSourceType.None"/> when they name none.</summary>
        public static AttachmentSourceType ConvertToAttachmentSourceType(this AttachmentFieldFlags flags)
        {
            if ((flags & AttachmentFieldFlags.AttachmentFieldStoreSource) != 0)
            {
                return AttachmentSourceType.OnBase;
            }
            if ((flags & AttachmentFieldFlags.AttachmentFieldLocalSource) != 0)
            {
                return AttachmentSourceType.LocalUploaded;
            }
            if ((flags & AttachmentFieldFlags.AttachmentFieldNewSource) != 0)
            {
                return AttachmentSourceType.NewAttachment;
            }
            return AttachmentSourceType.None;
        }

        /// <summary>The specified flags with their source flags set to the source.</summary>
        public static AttachmentFieldFlags ConvertToAttachmentFieldFlags(this AttachmentSourceType source, AttachmentFieldFlags flags)
        {
            flags &= ~SourceFlags;
            switch (source)
            {
                case AttachmentSourceType.OnBase:
                    return flags | AttachmentFieldFlags.AttachmentFieldStoreSource;
                case AttachmentSourceType.LocalUploaded:
                    return flags | AttachmentFieldFlags.AttachmentFieldLocalSource;
                case AttachmentSourceType.NewAttachment:
                    return flags | AttachmentFieldFlags.AttachmentFieldNewSource;
                default:
                    return flags;
            }
        }

        /// <summary>
        /// The field flags of an attachment field (its uffield row's flags): the specified flags
        /// with the required flag set as the attachment flags set it.
        /// </summary>
        public static FieldFlags ConvertToFieldFlags(this AttachmentFieldFlags flags, FieldFlags fieldFlags)
        {
            return (flags & AttachmentFieldFlags.Required) != 0
                ? fieldFlags | FieldFlags.FieldRequired
                : fieldFlags & ~FieldFlags.FieldRequired;
        }
    }
}
