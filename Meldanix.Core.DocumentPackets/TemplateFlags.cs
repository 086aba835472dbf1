using System;

namespace Meldanix.Core.DocumentPackets
{
    /// <summary>
    /// Flags that can be set on a document packet (document composition) template.  As of 22.1, this
    /// enum is instantiated in the DocPacketTemplate property dictionary, so that the packet
    /// generation UI has the opportunity
    /// </summary>
    [Flags]
    public enum TemplateFlags : long
    {
        /// <summary>
        /// Indicates the resulting doc packet document should appear in the UI (based on user permissions)
        /// </summary>
        DisplayFinalPacket = 0x00000001,

        /// <summary>
        /// Indicates that the document date key should be used instead of the portfolio date key for
        /// portfolio item retrieval.
        /// </summary>
        UseDateRangeForPortfolioContent = 0x00000002,

        /// <summary>
        /// Document Packet Manager only, indicates that document notes should be included in the packet
        /// </summary>
        IncludeDocumentNotes = 0x00000004,

        /// <summary>
        /// Indicates that if the document (or portfolio item) is already in the manifest it should be ignored
        /// </summary>
        PreventDuplicateDocs = 0x00000008,

        /// <summary>
        /// Indicates that the document packet can be generated from doc comp stroerd procedure
        /// </summary>
        GenerateWithoutScheduler = 0x00000010,

        /// <summary>
        /// Indicates that the document packet can be generated from the doc comp scheduler
        /// </summary>
        GenerateWithScheduler = 0x00000020,

        /// <summary>
        /// Ad Hoc only, indicates that the user has requested a table of contents to be created
        /// </summary>
        AdHocIncludeTableOfContnts = 0x00000040

    }
}
