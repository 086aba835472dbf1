namespace Meldanix.Core.DocumentPackets
{
    /// <summary>
    /// The allowable values of document file types that 
    /// can be part of a Document Packet
    /// </summary>
    public enum DocPacketFileType : long
    {
        /// <summary>
        /// Zero is the default of an unset value; the other members use non-consecutive numbers
        /// that must stay fixed.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Tiff/G4 document
        /// </summary>
        Tiff = 2,

        /// <summary>
        /// Pdf document
        /// </summary>
        Pdf = 16,

        /// <summary>
        /// Image rendered Pdf document
        /// </summary>
        ImageRenderedPdf = 59
    }
}
