using System;

namespace Meldanix.Controls.Web.FileUpload
{
    /// <summary>
    /// Enum representing how the FileUploadDialog should behave when OnBase is hosting a 3rd party application
    /// through the virtual directory feature
    /// </summary>
    [Flags]
    public enum FileUploadType
    {
        /// <summary>
        /// A flags enum, so values combine with bitwise OR; 0 means no special host.
        /// </summary>
        Default = 0,
        Workflow = 1,
        WorkView = 2,
        StatusView = 4,
        Oracle = 8,
        /// <summary>
        /// A power of two, so its bit stays separate from the other flags.
        /// </summary>
        Scan = 16, // File extension is needed, runs in the Filescan Client control
        /// <summary>
        /// The next flag added must use 64.
        /// </summary>
        SharePoint = 32,
        OracleDatabase = Oracle
    }
}
