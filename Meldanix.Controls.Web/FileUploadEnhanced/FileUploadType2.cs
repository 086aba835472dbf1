using System;

namespace Meldanix.Controls.Web.FileUploadEnhanced
{
    /// <summary>
    ///  Enum representing how the FileUploadDialogEnhanced should behave when OnBase is hosting a 3rd party application
    /// through the virtual directory feature
    /// </summary>
    [Flags]
    public enum FileUploadType2
    {
        /// <summary>
        /// A flags enum whose values up to 32 match FileUploadType.
        /// </summary>
        Default = 0,
        Workflow = 1,
        WorkView = 2,
        StatusView = 4,
        Oracle = 8,
        Scan = 16, // File extension is needed, runs in the FileScan Client Control
        SharePoint = 32,
        /// <summary>
        /// 64 and 128 have no counterpart in FileUploadType.
        /// </summary>
        VirtualPrint = 64, //API only to FolderFileUploadDialog that utilizes FileUploadDialogEnhanced 
        /// <summary>
        /// The next flag added must use 256.
        /// </summary>
        Folders = 128, //Specialized Display Mode for FolderFileUploadDialog that utilizes FileUploadDialogEnhanced 
        FOLDERS = Folders
    }
}
