using Meldanix.Entity;
using System;
using System.Data;

namespace Meldanix.Entity
{
    /// <summary>
    /// Flags used to control the ItemToElement operation
    /// </summary>
    [Flags]
    public enum ItemToElementOptionFlags
    {
        /// <summary>
        /// Bona fide "NULL" flags
        /// </summary>
        None = 0x00,

        /// <summary>
        /// Mark with numeric locale or timezone information
        /// </summary>
        AdjustTimeStampsForClient = 0x01,

        /// <summary>
        /// Convert (TO DIFFERING MIDDLE DATA TIER ONLY!) date-time to local time
        /// and localized (long) string format
        /// </summary>
        FormatDatesForLocale = 0x02,

        /// <summary>
        /// Include BaseType property for derived types
        /// </summary>
        IncludeBaseTypeNameWithExtensions = 0x04,

        /// <summary>
        /// DataSet values should be translated based on existing dataset values
        /// </summary>
        TranslateDataSets = 0x08,

        /// <summary>
        /// BLOBs should be stored in a compressed format (and
        /// a "Compression" property added to them too)
        /// </summary>
        CompressedBinary = 0x10,

        /// <summary>
        /// Stream the item (for queries) rather than be fully materialized.
        /// Using streaming results requires use of a session manager
        /// </summary>
        StreamResults = 0x20,

        /// <summary>
        /// Flags for what you want when going to a Element for display
        /// (e.g. intranetquery)
        /// </summary>
        ForDisplay = AdjustTimeStampsForClient | TranslateDataSets,
    }
}
