using System;

namespace Meldanix
{
    /// <summary>
    /// Ties an XSL style to a document type, and through KeywordTypeID and KeywordValue to one
    /// keyset value.
    /// </summary>
    public interface IXmlStyleSheet
    {
        /// <summary>
        /// The document type associated with the style sheet.
        /// </summary>
        long DocumentTypeID { get; }

        /// <summary>
        /// The XSL style ID.
        /// </summary>
        long ID { get; }

        /// <summary>
        /// The revision associated with the style sheet.
        /// </summary>
        long RevisionID { get; }

        /// <summary>
        /// The institution associated with the style sheet.
        /// </summary>
        long Institution { get; }

        /// <summary>
        /// The sequence number associated with the style sheet.
        /// </summary>
        long SequenceID { get; }

        /// <summary>
        /// The style sheet name.
        /// </summary>
        string StyleName { get; }

        /// <summary>
        /// The path to the style sheet.
        /// </summary>
        string StylePath { get; }

        /// <summary>
        /// The path to the backup style sheet.
        /// </summary>
        string BackupStylePath { get; }

        /// <summary>
        /// The style sheet flags.
        /// </summary>
        long Flags { get; }

        /// <summary>
        /// The path to the print style sheet.
        /// </summary>
        string PrintStylePath { get; }

        /// <summary>
        /// The path to the backup print style sheet.
        /// </summary>
        string PrintBkStylePath { get; }

        /// <summary>
        /// The keyword type for the keyset value.
        /// </summary>
        long KeywordTypeID { get; }

        /// <summary>
        /// The keyset value.
        /// </summary>
        string KeywordValue { get; }
    }
}
