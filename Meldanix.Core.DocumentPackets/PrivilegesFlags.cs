using System;

namespace Meldanix.Core.DocumentPackets
{
    /// <summary>
    /// Defines the possible security/behavior privilege to be associated with
    /// document packet (document composition) packages.
    /// </summary>
    [Flags]
    public enum PrivilegesFlags : long
    {
        /// <summary>
        /// Indicates that no privileges are set, or that no privileges
        /// should be set.
        /// </summary>
        None = 0x00000000,

        /// <summary>
        /// Indicates that the one can change what file type document gets processed
        /// </summary>
        ChangeDefaultFileType = 0x0001,

        /// <summary>
        /// Indicates that the server should expect a UI component
        /// </summary>
        DisplayUI = 0x0002,

        /// <summary>
        /// Indicates that the keywords values can be changed at runtime.  
        /// </summary>
        ChangeKeywordValues = 0x0004,

        /// <summary>
        /// Indicates that the pages within a document can be reordered
        /// </summary>
        ReorderPages = 0x0008,

        /// <summary>
        /// Indicates that the documents within a portfolio can be reordered
        /// </summary>
        ReorderDocuments = 0x0010,

        /// <summary>
        /// Indicates that the doc comp is allowed to pause and adjust keywords (so is interactive)
        /// </summary>
        InteractiveDocComp = 0x0020,

        /// <summary>
        /// Indicates that the document retrieval from the storage device does not take place.
        /// Documents will still be included in the doc packet.
        /// </summary>
        DisableDocRetrieval = 0x0040,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        ClientConfigurable = 0x80,
    }
}
