using System;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.Core.XML.FormatProvider
{
    /// <summary>
    /// Bit flags, so MultiFormat and AllFormats can be combined with Enabled; Disabled is zero and
    /// cannot be tested with HasFlag.
    /// </summary>
    [Flags]
    public enum XmlPortFlags
    {
        Disabled = 0x00,
        Enabled = 0x01,
        MultiFormat = 0x02,
        AllFormats = 0x04
    }

    /// <summary>
    /// Both IDs are negative so they cannot collide with real port IDs stored as positive numbers.
    /// </summary>
    public enum XmlPortIDs
    {
        /// <summary>
        /// Special case where there is no default xml port
        /// </summary>
        Global = -1,
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        Unknown = -2,
    }

    /// <summary>
    /// Unknown is -1; the archive engine compares format IDs against it to choose the XML file type
    /// and to skip the revision lookup.
    /// </summary>
    public enum XmlFormatIDs
    {
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        Unknown = -1,
    }

    /// <summary>
    /// Legacy is zero, so it is the value present when no other flag is set.
    /// </summary>
    [Flags]
    public enum XmlKeysetProcessor
    {
        Legacy = 0x0,
        NTService = 0x2
    }

    /// <summary>
    /// The numeric values are fixed and may be stored or compared as integers, so new tags must be
    /// added at the end.
    /// </summary>
    public enum XmlTagType
    {
        Identifier = 0,
        Keyword = 1,
        Attribute = 2,
        DocumentDate = 3,
        KeywordGroup = 4,
        AutoFillKeywordSet = 5,
        /// <summary>
        /// Indicates that the xml indicates the Document Type to use.
        /// </summary>
        PrimaryKeyword = 6,
        /// <summary>
        /// Indicates that the xml indicates the document itself.
        /// </summary>
        Document = 7,
        /// <summary>
        /// Indicates that the xml indicates the date format.
        /// </summary>
        DocumentDateFormat = 8,
        /// <summary>
        /// Indicates that the xml indicates the document extension.
        /// </summary>
        DocumentExtension = 9,
    }

    [Flags]
    public enum XmlDocumentFlags
    {
        InfoPath = 0x1,

    }

    public enum XmlErrorCodes
    {
        /// <summary>
        /// The error is unknown.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        Unknown = 1,
        /// <summary>
        /// XML Data Ports has been disabled.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        XmlDataPortsNotEnabled,
        /// <summary>
        /// An exception was thrown while processing an Xml fragment.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        XmlException,
        /// <summary>
        /// The XmlFormatProvider does not know about the format id.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        XmlUnknownFormat,

        /// <summary>
        /// Backup to XmlBackup failed, don't delete the original file.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        XmlStreamBackupFailed,
    }

    /// <summary>
    /// Chooses between returning a placeholder object and throwing when a format ID is not
    /// recognised.
    /// </summary>
    public enum XmlUnknownFormatReturnType
    {
        ReturnUnknownObject = 0x0,
        ThrowXDCUnknownFormatException = 0x1,
    }
}
