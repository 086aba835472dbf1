using System;

namespace Meldanix.Core.DocumentPackets
{
    /// <summary>
    /// Flag values that further describes a set of documents that should 
    /// be added to the packet (composition) based on a type relationship
    /// </summary>
    [Flags]
    public enum ItemSetFlags : long
    {
        /// <summary>
        /// Indicates that the portfolio content must be present in order 
        /// to being publishing of the document composition packet.
        /// </summary>
        Required = 0x00000001,

        /// <summary>
        /// Indicates that the portfolio content should be selected based
        /// on a the equivalent keyword between the date range and/or document
        /// date keywords.  In other words, if the date range keyword is Journal.Date
        /// and the content keyword is Document.Date (doc date) this flag means that
        /// the portfolio items selected should use the Document.Date value to get
        /// the matching 
        /// </summary>
        OverrideDateRangeKeyword = 0x00000002
    }
}
